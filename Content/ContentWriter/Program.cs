using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes, at build time, the content that MonoGame's content builder cannot build here, as listed in
/// Content/assets.txt: every texture a transparent blank, every model a plain box, every song a second of
/// silence (Content/silence.ogg), and the XACT files with a silent sound for every cue.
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
            string type = line.Substring(0, space), name = line.Substring(space + 1);
            string file = Path.Combine(output, name.Replace('\\', '/') + ".xnb");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            switch (type)
            {
                case "Texture2D":
                    Xnb.Texture(file, 1, 1, new byte[4]);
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
}
