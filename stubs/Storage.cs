// Host stand-in for XNA's storage (Microsoft.Xna.Framework.Storage), which the Xbox 360 gave the games and no
// package serves: the one local storage device, always connected and chosen at once, whose containers are
// folders of real files under a SavedGames folder in the user's home, as XNA kept them on Windows.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        /// <summary>
        /// The folder that holds one folder per container.
        /// </summary>
        public static string SavesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames");

        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return new StandInAsyncResult(callback, state).Complete(new StorageDevice(), true);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((StandInAsyncResult)result).Answer;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(SavesFolder, displayName);
            Directory.CreateDirectory(folder);
            return new StandInAsyncResult(callback, state).Complete(new StorageContainer(folder), true);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((StandInAsyncResult)result).Answer;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        public void Dispose()
        {
        }
    }
}
