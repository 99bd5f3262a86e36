// Stand-in for the EasyStorage save library, which no registry serves. Only the members the game
// calls. Saves are plain files in a folder named after the container under the local application
// data folder (on Linux $XDG_DATA_HOME, else ~/.local/share). Nothing here is removable, so the
// device is always there: the canceled and disconnected events never fire.
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language { English }

    public enum SaveDeviceEventResponse { Nothing, Force }

    public delegate void FileAction(Stream stream);

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public static class EasyStorageSettings
    {
        public static void SetSupportedLanguages(params Language[] languages) { }
    }

    public interface ISaveDevice
    {
        void Save(string fileName, FileAction saveAction);
        void Load(string fileName, FileAction loadAction);
        void Delete(string fileName);
        bool FileExists(string fileName);
        string[] GetFiles();
    }

    public class SharedSaveDevice : GameComponent, ISaveDevice
    {
        readonly string containerName;
        string folder;

        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public SharedSaveDevice(string containerName) : base(null)
        {
            this.containerName = containerName;
        }

        /// <summary>The only device is the local data folder, so it is chosen at once.</summary>
        public void PromptForDevice()
        {
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), containerName);
            Directory.CreateDirectory(folder);
        }

        public void Save(string fileName, FileAction saveAction)
        {
            using (FileStream stream = File.Create(Path.Combine(folder, fileName)))
                saveAction(stream);
        }

        public void Load(string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(folder, fileName)))
                loadAction(stream);
        }

        public void Delete(string fileName)
        {
            File.Delete(Path.Combine(folder, fileName));
        }

        public bool FileExists(string fileName)
        {
            return File.Exists(Path.Combine(folder, fileName));
        }

        public string[] GetFiles()
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).ToArray();
        }
    }
}
