using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes, at build time, the content that MonoGame's content builder cannot build here, as listed in
/// Content/assets.txt: every texture a transparent blank, every model a plain box, every song a second of
/// silence (Content/silence.ogg), the XACT files with a silent sound for every cue, and each level's colour
/// mask from its layout in Content/ColorMasks.
/// Usage: ContentWriter &lt;the Content folder&gt; &lt;output folder&gt;
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        string source = args[0], output = args[1];
        var cues = new List<string>();
        var loopingCues = new List<string>();
        foreach (string line in File.ReadAllLines(Path.Combine(source, "assets.txt")))
        {
            if (line.Length == 0 || line[0] == '#')
                continue;
            int space = line.IndexOf(' ');
            string type = line.Substring(0, space), name = line.Substring(space + 1), layout = null;
            if (type == "Mask")
            {
                layout = name.Substring(0, name.IndexOf(' '));
                name = name.Substring(layout.Length + 1);
            }
            string file = Path.Combine(output, name.Replace('\\', '/') + ".xnb");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            switch (type)
            {
                case "Texture2D":
                    Xnb.Texture(file, 1, 1, new byte[4]);
                    break;
                case "Mask":
                    WriteMask(file, Path.Combine(source, "ColorMasks", layout + ".txt"));
                    break;
                case "Model":
                    Xnb.Model(file);
                    break;
                case "InstancedModel":
                    Xnb.InstancedModel(file);
                    break;
                case "Song":
                    File.Copy(Path.Combine(source, "silence.ogg"), Path.ChangeExtension(file, ".ogg"), true);
                    Xnb.Song(file, Path.GetFileNameWithoutExtension(file) + ".ogg", 1000);
                    break;
                case "LoopingCue":
                    loopingCues.Add(name);
                    cues.Add(name);
                    break;
                case "Cue":
                    cues.Add(name);
                    break;
            }
        }
        Xact.Write(Path.Combine(output, "Audio"), cues, loopingCues);
    }

    /// <summary>
    /// A colour mask: its width (it is square), then lines of a colour R,G,B and a pixel x z or a rectangle
    /// x0 z0 x1 z1, painted in order over black; '#' starts a comment.
    /// </summary>
    static void WriteMask(string file, string layout)
    {
        int width = 0;
        byte[] rgba = null;
        foreach (string line in File.ReadAllLines(layout))
        {
            string[] words = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (rgba == null)
            {
                width = int.Parse(words[0]);
                rgba = new byte[width * width * 4];
                for (int i = 3; i < rgba.Length; i += 4)
                    rgba[i] = 255;
                continue;
            }
            string[] colour = words[0].Split(',');
            int x0 = int.Parse(words[1]), z0 = int.Parse(words[2]);
            int x1 = words.Length > 3 ? int.Parse(words[3]) : x0, z1 = words.Length > 3 ? int.Parse(words[4]) : z0;
            for (int z = z0; z <= z1; z++)
                for (int x = x0; x <= x1; x++)
                    for (int c = 0; c < 3; c++)
                        rgba[(z * width + x) * 4 + c] = byte.Parse(colour[c]);
        }
        Xnb.Texture(file, width, width, rgba);
    }
}
