using System;
using System.IO;

/// <summary>
/// Writes compiled MonoGame .xnb files directly (uncompressed, DesktopGL), for the content that
/// MonoGame's content builder cannot build here. Each layout matches MonoGame 3.8.3's readers
/// (MonoGame.Framework/Content: ContentManager, ContentReader, ContentTypeReaderManager, ContentReaders).
/// </summary>
static class Xnb
{
    // Reader type names: Type.GetType resolves a name with no assembly in MonoGame.Framework itself.
    const string Ns = "Microsoft.Xna.Framework.Content.";

    // Reader list of a Model .xnb; an InstancedModel .xnb appends the game's reader (index 7).
    static readonly string[] ModelReaders =
    {
        Ns + "ModelReader",             // 1
        Ns + "StringReader",            // 2: bone and mesh names
        Ns + "VertexBufferReader",      // 3
        Ns + "VertexDeclarationReader", // 4: read raw inside the vertex buffer (must be in the list)
        Ns + "IndexBufferReader",       // 5
        Ns + "BasicEffectReader",       // 6
    };

    /// <summary>A Texture2D: SurfaceFormat.Color, one level, the RGBA bytes as given (rows top to bottom).</summary>
    public static void Texture(string file, int width, int height, byte[] rgba)
    {
        if (rgba.Length != width * height * 4)
            throw new ArgumentException("rgba must hold width * height * 4 bytes", nameof(rgba));
        Write(file, new[] { Ns + "Texture2DReader" }, 0, w =>
        {
            w.Write7BitEncodedInt(1); // root object: reader 1 (Texture2DReader)
            w.Write(0);               // SurfaceFormat.Color (R, G, B, A bytes; not premultiplied)
            w.Write(width);
            w.Write(height);
            w.Write(1);               // mip level count
            w.Write(rgba.Length);     // level 0: size in bytes
            w.Write(rgba);            // level 0: pixels
        });
    }

    /// <summary>A Model: a 2-unit box centred at the origin, one bone, mesh and part, a grey BasicEffect.</summary>
    public static void Model(string file) =>
        Write(file, ModelReaders, 3, w =>
        {
            WriteModel(w);
            WriteBoxResources(w);
        });

    /// <summary>The game's InstancedModel: its reader wrapping the same box Model as a nested object.</summary>
    public static void InstancedModel(string file) =>
        Write(file, [.. ModelReaders, "Evacuation.InstancedModelReader, Evacuation"], 3, w =>
        {
            w.Write7BitEncodedInt(7); // root object: reader 7 (InstancedModelReader), which reads...
            WriteModel(w);            // ...input.ReadObject<Model>()
            WriteBoxResources(w);
        });

    /// <summary>A Song: the .ogg's file name (relative to the .xnb's folder) and the duration.</summary>
    public static void Song(string file, string oggFileName, int durationMs) =>
        Write(file, new[] { Ns + "SongReader", Ns + "Int32Reader" }, 0, w =>
        {
            w.Write7BitEncodedInt(1); // root object: reader 1 (SongReader)
            w.Write(oggFileName);     // path, resolved against the asset's path
            w.Write7BitEncodedInt(2); // duration, an object: reader 2 (Int32Reader)...
            w.Write(durationMs);      // ...milliseconds
        });

    /// <summary>Header, reader list and shared-resource count, then the content; patches the file size.</summary>
    static void Write(string file, string[] readers, int sharedResourceCount, Action<BinaryWriter> content)
    {
        var stream = new MemoryStream();
        using (var w = new BinaryWriter(stream))
        {
            w.Write("XNBd"u8);              // magic 'X','N','B' and platform 'd' (DesktopGL)
            w.Write((byte)5);               // XNB format version (MonoGame accepts 4 and 5)
            w.Write((byte)0);               // flags: Reach, no compression (0x01 HiDef is ignored by MonoGame)
            w.Write(0);                     // file size in bytes, patched below
            w.Write7BitEncodedInt(readers.Length);
            foreach (var reader in readers)
            {
                w.Write(reader);            // reader type name (7-bit length + UTF-8)
                w.Write(0);                 // reader version
            }
            w.Write7BitEncodedInt(sharedResourceCount);
            content(w);                     // root object, then the shared resources
            w.Seek(6, SeekOrigin.Begin);
            w.Write((int)stream.Length);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file))!);
        File.WriteAllBytes(file, stream.ToArray());
    }

    /// <summary>The box Model as an object (ModelReader); its buffers and effect are shared resources 1-3.</summary>
    static void WriteModel(BinaryWriter w)
    {
        w.Write7BitEncodedInt(1);          // object: reader 1 (ModelReader)
        w.Write(1u);                       // bone count
        w.Write7BitEncodedInt(2);          // bone 0 name: reader 2 (StringReader)...
        w.Write("Root");                   // ...the name
        foreach (var m in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
            w.Write(m);                    // bone 0 transform: identity
        w.Write((byte)0);                  // bone 0 parent: none (bone references are a byte, index + 1)
        w.Write(0u);                       // bone 0 child count
        w.Write(1);                        // mesh count
        w.Write7BitEncodedInt(2);          // mesh name: reader 2 (StringReader)...
        w.Write("Box");                    // ...the name
        w.Write((byte)1);                  // mesh parent bone: bone 0
        w.Write(0f); w.Write(0f); w.Write(0f);
        w.Write(MathF.Sqrt(3));            // bounding sphere: centre, radius
        w.Write7BitEncodedInt(0);          // mesh tag: null
        w.Write(1);                        // mesh part count
        w.Write(0);                        // part: vertex offset
        w.Write(24);                       // part: vertex count
        w.Write(0);                        // part: start index
        w.Write(12);                       // part: primitive (triangle) count
        w.Write7BitEncodedInt(0);          // part tag: null
        w.Write7BitEncodedInt(1);          // part vertex buffer: shared resource 1
        w.Write7BitEncodedInt(2);          // part index buffer: shared resource 2
        w.Write7BitEncodedInt(3);          // part effect: shared resource 3
        w.Write((byte)1);                  // root bone: bone 0
        w.Write7BitEncodedInt(0);          // model tag: null
    }

    /// <summary>The shared resources of the box: vertex buffer, index buffer, BasicEffect.</summary>
    static void WriteBoxResources(BinaryWriter w)
    {
        w.Write7BitEncodedInt(3);          // shared resource 1: reader 3 (VertexBufferReader)
        w.Write(32);                       // declaration: vertex stride (VertexPositionNormalTexture)
        w.Write(3);                        // declaration: element count
        foreach (var (offset, format, usage) in new[] { (0, 2, 0), (12, 2, 3), (24, 1, 2) })
        {
            w.Write(offset);               // element offset
            w.Write(format);               // VertexElementFormat: Vector3 = 2, Vector2 = 1
            w.Write(usage);                // VertexElementUsage: Position = 0, Normal = 3, TextureCoordinate = 2
            w.Write(0);                    // usage index
        }
        w.Write(24u);                      // vertex count
        for (int face = 0; face < 6; face++)
        {
            var n = new float[3];          // outward normal: +X, -X, +Y, -Y, +Z, -Z
            n[face / 2] = face % 2 == 0 ? 1 : -1;
            var s = new float[3];          // one side direction, s, and the other, t = n x s
            s[(face / 2 + 2) % 3] = 1;
            var t = new[] { n[1] * s[2] - n[2] * s[1], n[2] * s[0] - n[0] * s[2], n[0] * s[1] - n[1] * s[0] };
            foreach (var (a, b) in new[] { (-1, -1), (-1, 1), (1, 1), (1, -1) })
            {
                for (int i = 0; i < 3; i++) w.Write(n[i] + a * s[i] + b * t[i]); // position
                for (int i = 0; i < 3; i++) w.Write(n[i]);                       // normal
                w.Write((a + 1) / 2f); w.Write((b + 1) / 2f);                    // texture coordinate
            }
        }
        w.Write7BitEncodedInt(5);          // shared resource 2: reader 5 (IndexBufferReader)
        w.Write(true);                     // 16-bit indices
        w.Write(36 * 2);                   // data size in bytes
        for (int face = 0; face < 6; face++)
            foreach (var i in new[] { 0, 1, 2, 0, 2, 3 })
                w.Write((ushort)(face * 4 + i)); // clockwise seen from outside: XNA's front faces
        w.Write7BitEncodedInt(6);          // shared resource 3: reader 6 (BasicEffectReader)
        w.Write("");                       // texture: external reference, none
        w.Write(0.8f); w.Write(0.8f); w.Write(0.8f); // diffuse colour: light grey
        w.Write(0f); w.Write(0f); w.Write(0f);       // emissive colour
        w.Write(0f); w.Write(0f); w.Write(0f);       // specular colour
        w.Write(16f);                      // specular power
        w.Write(1f);                       // alpha
        w.Write(false);                    // vertex colours off
    }
}
