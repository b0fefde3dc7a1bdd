// Stand-in for Microsoft.Xna.Framework.Storage, XNA's Xbox 360 storage device, which MonoGame does not
// have. A container is a real folder, <the user's local data folder>/<title name> (on Linux
// $XDG_DATA_HOME or ~/.local/share), so what the game saves is there on its next start.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        public void Dispose()
        {
        }
    }
}
