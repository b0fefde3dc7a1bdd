using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes the three XACT files the game opens in Game1.Load2 (global settings .xgs, sound bank .xsb,
/// in-memory wave bank .xwb), which only Microsoft's XACT tool builds. Every cue plays one short silent
/// wave. Layouts follow MonoGame 3.8.3's parsers (MonoGame.Framework/Audio/Xact: AudioEngine, AudioCategory,
/// SoundBank, XactSound, XactClip, WaveBank) and the XACT 3 binary format (content version 46, little-endian,
/// Windows). CRCs and last-modified times are left 0: no reader checks them.
/// </summary>
static class Xact
{
    const ushort ContentVersion = 46;  // XACT 3 content version (first u16 after the magic of each file)
    const byte Volume0dB = 0xB4;       // XACT volume byte for 0 dB (linear 1.0)
    const ushort DefaultCategory = 1;  // index of "Default" in the .xgs category table below
    const string WaveBankName = "Wave Bank";   // the .xsb refers to the .xwb by this bank name
    const string SoundBankName = "Sound Bank";
    const int SampleRate = 22050, Samples = 2205; // the silent wave: 16-bit mono PCM, 0.1 s

    public static void Write(string audioDirectory, IList<string> cueNames, ICollection<string> loopingCues)
    {
        Directory.CreateDirectory(audioDirectory);
        WriteSettings(Path.Combine(audioDirectory, "EvacuationSounds.xgs"));
        WriteWaveBank(Path.Combine(audioDirectory, "Wave Bank.xwb"));
        WriteSoundBank(Path.Combine(audioDirectory, "Sound Bank.xsb"), cueNames, loopingCues);
    }

    /// <summary>Global settings: XACT's default categories and variables; no RPC curves, no DSP (reverb) preset.</summary>
    static void WriteSettings(string file)
    {
        // Categories: name, parent (0xFFFF: none), visibility (bit 0 background music, bit 1 public).
        var categories = new (string Name, ushort Parent, byte Visibility)[]
        {
            ("Global", 0xFFFF, 0x02), ("Default", 0, 0x02), ("Music", 0, 0x03),
        };
        // Variables: flags (1 public, 2 read-only, 4 cue instance (else global), 8 reserved), initial, min, max.
        // Distance and OrientationAngle are the cue variables MonoGame's Cue.Apply3D looks up.
        var variables = new (string Name, byte Flags, float Init, float Min, float Max)[]
        {
            ("SpeedOfSound", 0x01, 343.5f, 0, 1000000),
            ("ReleaseTime", 0x0E, 0, 0, 15000),
            ("AttackTime", 0x0E, 0, 0, 15000),
            ("NumCueInstances", 0x0E, 0, 0, 1024),
            ("Distance", 0x05, 0, 0, float.MaxValue),
            ("DopplerPitchScalar", 0x05, 1, 0, 4),
            ("OrientationAngle", 0x05, 0, -180, 180),
        };

        using var w = new BinaryWriter(File.Create(file));
        w.Write(new byte[77]); // header, written last

        uint catsOffset = Pos(w);
        foreach (var c in categories)
        {
            w.Write((byte)0xFF);     // max instances (0xFF: no limit; MonoGame compares the playing count with it)
            w.Write((ushort)0);      // fade in, ms
            w.Write((ushort)0);      // fade out, ms
            w.Write((byte)0);        // bits 0-2 crossfade type, bits 3+ max-instance behaviour
            w.Write(c.Parent);       // parent category index
            w.Write(Volume0dB);      // volume
            w.Write(c.Visibility);
        }
        uint varsOffset = Pos(w);
        foreach (var v in variables)
        {
            w.Write(v.Flags);
            w.Write(v.Init);
            w.Write(v.Min);
            w.Write(v.Max);
        }
        uint catNamesOffset = Pos(w);
        var catNameOffsets = new uint[categories.Length];
        for (int i = 0; i < categories.Length; i++) { catNameOffsets[i] = Pos(w); Cstr(w, categories[i].Name); }
        uint varNamesOffset = Pos(w);
        var varNameOffsets = new uint[variables.Length];
        for (int i = 0; i < variables.Length; i++) { varNameOffsets[i] = Pos(w); Cstr(w, variables[i].Name); }
        uint catNameIndexOffset = NameIndex(w, catNameOffsets);
        uint varNameIndexOffset = NameIndex(w, varNameOffsets);

        w.Seek(0, SeekOrigin.Begin);
        Ascii(w, "XGSF");                          // magic
        w.Write(ContentVersion);                   // content (tool) version
        w.Write((ushort)42);                       // .xgs format version (MonoGame and FAudio expect 42)
        w.Write((ushort)0);                        // crc (unchecked)
        w.Write(0L);                               // last modified (FILETIME)
        w.Write((byte)3);                          // platform: 3 = Windows
        w.Write((ushort)categories.Length);        // category count
        w.Write((ushort)variables.Length);         // variable count
        w.Write((ushort)0);                        // unknown table 1 count (none)
        w.Write((ushort)0);                        // unknown table 2 count (none)
        w.Write((ushort)0);                        // RPC curve count
        w.Write((ushort)0);                        // DSP preset count (MonoGame then needs no reverb parameters)
        w.Write((ushort)0);                        // DSP parameter count
        w.Write(catsOffset);                       // categories
        w.Write(varsOffset);                       // variables
        w.Write(uint.MaxValue);                    // unknown table 1 (none)
        w.Write(catNameIndexOffset);               // category name index: u32 name offset, u16 0xFFFF each
        w.Write(uint.MaxValue);                    // unknown table 2 (none)
        w.Write(varNameIndexOffset);               // variable name index
        w.Write(catNamesOffset);                   // category names, NUL-terminated, in category order
        w.Write(varNamesOffset);                   // variable names, NUL-terminated, in variable order
        w.Write(uint.MaxValue);                    // RPC curves (none)
        w.Write(uint.MaxValue);                    // DSP presets (none)
        w.Write(uint.MaxValue);                    // DSP parameters (none)
    }

    /// <summary>In-memory wave bank "Wave Bank" holding one wave: 0.1 s of 16-bit mono 22050 Hz PCM silence.</summary>
    static void WriteWaveBank(string file)
    {
        const int dataBytes = Samples * 2;
        using var w = new BinaryWriter(File.Create(file));
        w.Write(new byte[52]); // header, written last

        uint bankDataOffset = Pos(w);
        w.Write(0);                    // flags: 0 = in-memory (TYPE_BUFFER; 1 would be streaming), no entry names, not compact
        w.Write(1);                    // entry count
        Fixed(w, WaveBankName, 64);    // bank name: MonoGame registers the bank under it, the .xsb looks it up
        w.Write(24);                   // entry metadata size (MonoGame needs >= 24 or it overrides the wave length)
        w.Write(64);                   // entry name size
        w.Write(4);                    // alignment of wave data, bytes
        w.Write(0);                    // compact format (unused: not compact)
        w.Write(0L);                   // build time (FILETIME)
        uint bankDataLength = Pos(w) - bankDataOffset;

        uint metaOffset = Pos(w);
        // Mini wave format, bits: 0-1 tag (0 PCM), 2-4 channels, 5-22 sample rate, 23-30 block align,
        // 31 bits per sample (1 = 16-bit). MonoGame reads PCM as 16-bit and uses block align for the duration.
        uint format = 0u | (1u << 2) | ((uint)SampleRate << 5) | (2u << 23) | (1u << 31);
        w.Write((uint)Samples << 4);   // bits 0-3 flags, 4-31 duration in samples
        w.Write(format);
        w.Write(0);                    // play region: offset in the wave data segment
        w.Write(dataBytes);            // play region: length, bytes
        w.Write(0);                    // loop region: start sample (no loop region;
        w.Write(0);                    // loop region: length       looping cues loop through their event)
        uint metaLength = Pos(w) - metaOffset;

        uint dataOffset = Pos(w);      // 4-aligned (52 + 96 + 24)
        w.Write(new byte[dataBytes]);  // silence

        w.Seek(0, SeekOrigin.Begin);
        Ascii(w, "WBND");              // magic
        w.Write((uint)ContentVersion); // content version
        w.Write(44u);                  // header version (MonoGame skips it for versions >= 42)
        w.Write(bankDataOffset); w.Write(bankDataLength); // segment 0: bank data
        w.Write(metaOffset); w.Write(metaLength);         // segment 1: entry metadata
        w.Write(dataOffset); w.Write(0);                  // segment 2: seek tables (none)
        w.Write(dataOffset); w.Write(0);                  // segment 3: entry names (none)
        w.Write(dataOffset); w.Write(dataBytes);          // segment 4: wave data
    }

    /// <summary>
    /// Sound bank: one simple cue per name, in the given order (MonoGame names simple cues by their index in the
    /// name table). Two shared sounds on category "Default": a simple sound that plays wave 0 of "Wave Bank" once,
    /// and, for the looping cues, a complex sound whose one track has one Play Wave event with loop count 255
    /// (MonoGame sets IsLooped for it, so the cue plays until stopped and can be paused and resumed).
    /// </summary>
    static void WriteSoundBank(string file, IList<string> cueNames, ICollection<string> loopingCues)
    {
        using var w = new BinaryWriter(File.Create(file));
        w.Write(new byte[138]); // header, written last

        uint waveBankNamesOffset = Pos(w);
        Fixed(w, WaveBankName, 64);    // wave bank 0

        // Sound 0: simple, plays once.
        uint onceSound = Pos(w);
        w.Write((byte)0x00);           // flags: bit 0 complex, bits 1-3 RPCs, bit 4 DSP
        w.Write(DefaultCategory);      // category index
        w.Write(Volume0dB);            // volume
        w.Write((short)0);             // pitch (MonoGame: value / 1000 octaves)
        w.Write((byte)0);              // priority
        w.Write((ushort)12);           // length of this entry
        w.Write((ushort)0);            // wave index in the wave bank
        w.Write((byte)0);              // wave bank index

        // Sound 1: complex, one track looping forever.
        uint loopSound = Pos(w);
        w.Write((byte)0x01);           // flags: complex
        w.Write(DefaultCategory);      // category index
        w.Write(Volume0dB);            // volume
        w.Write((short)0);             // pitch
        w.Write((byte)0);              // priority
        w.Write((ushort)36);           // length of this entry, its track's events included
        w.Write((byte)1);              // track (clip) count
        w.Write(Volume0dB);            // track 0: volume
        w.Write(Pos(w) + 8);           // track 0: offset of its event list (right after this track)
        w.Write((ushort)0);            // track 0: filter flags and Q (bit 0 enabled)
        w.Write((ushort)0);            // track 0: filter frequency
        w.Write((byte)1);              // event count
        w.Write(1u);                   // event info: bits 0-4 type (1 Play Wave), bits 5-20 timestamp ms (0)
        w.Write((ushort)0);            // random offset, ms
        w.Write((byte)0xFF);           // separator
        w.Write((byte)0);              // play-wave flags (play release, pan, center speaker)
        w.Write((ushort)0);            // wave index
        w.Write((byte)0);              // wave bank index
        w.Write((byte)255);            // loop count: 255 = forever
        w.Write((ushort)0);            // pan angle, 1/100 degree
        w.Write((ushort)0);            // pan arc, 1/100 degree

        uint simpleCuesOffset = Pos(w);
        foreach (var name in cueNames)
        {
            w.Write((byte)0x04);       // flags: single sound
            w.Write(loopingCues.Contains(name) ? loopSound : onceSound); // sound offset
        }

        uint cueNamesOffset = Pos(w);
        var nameOffsets = new uint[cueNames.Count];
        for (int i = 0; i < cueNames.Count; i++) { nameOffsets[i] = Pos(w); Cstr(w, cueNames[i]); }
        uint cueNamesLength = Pos(w) - cueNamesOffset;
        uint cueNameIndexOffset = NameIndex(w, nameOffsets);

        w.Seek(0, SeekOrigin.Begin);
        Ascii(w, "SDBK");                          // magic
        w.Write(ContentVersion);                   // content (tool) version
        w.Write((ushort)43);                       // .xsb format version (MonoGame and FAudio expect 43)
        w.Write((ushort)0);                        // crc (unchecked)
        w.Write(0L);                               // last modified (FILETIME)
        w.Write((byte)1);                          // platform: 1 = Windows
        w.Write((ushort)cueNames.Count);           // simple cue count
        w.Write((ushort)0);                        // complex cue count
        w.Write((ushort)0);                        // unknown
        w.Write((ushort)cueNames.Count);           // total cue count
        w.Write((byte)1);                          // wave bank count
        w.Write((ushort)2);                        // sound count
        w.Write((ushort)cueNamesLength);           // cue name table length, bytes
        w.Write((ushort)0);                        // unknown
        w.Write(simpleCuesOffset);                 // simple cues: u8 flags, u32 sound offset each
        w.Write(uint.MaxValue);                    // complex cues (none)
        w.Write(cueNamesOffset);                   // cue names, NUL-terminated, simple cues first
        w.Write(uint.MaxValue);                    // unknown
        w.Write(uint.MaxValue);                    // variation tables (none)
        w.Write(uint.MaxValue);                    // transition tables (none)
        w.Write(waveBankNamesOffset);              // wave bank names, 64 bytes each
        w.Write(uint.MaxValue);                    // cue name hash table (none; no reader uses it)
        w.Write(cueNameIndexOffset);               // cue name index: u32 name offset, u16 0xFFFF each
        w.Write(onceSound);                        // sounds
        Fixed(w, SoundBankName, 64);               // sound bank name
    }

    static uint Pos(BinaryWriter w) => (uint)w.BaseStream.Position;

    static void Ascii(BinaryWriter w, string s) { foreach (char c in s) w.Write((byte)c); }

    static void Cstr(BinaryWriter w, string s) { Ascii(w, s); w.Write((byte)0); }

    static void Fixed(BinaryWriter w, string s, int size) { Ascii(w, s); w.Write(new byte[size - s.Length]); }

    /// <summary>Name index: per name, u32 offset of the name and u16 0xFFFF (next in hash chain: none).</summary>
    static uint NameIndex(BinaryWriter w, uint[] nameOffsets)
    {
        uint offset = Pos(w);
        foreach (uint o in nameOffsets) { w.Write(o); w.Write((ushort)0xFFFF); }
        return offset;
    }
}
