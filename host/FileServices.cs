using System;
using System.IO;
using DaltaNor.DependencyObjects;

namespace DaltaNor.Host
{
    /// <summary>
    /// Storage of this machine: the folder named by DALTANOR_HOME (default ~/DaltaNor) stands for
    /// the phone's external storage; the app's own storage is its "internal" sub-folder.
    /// </summary>
    public class FileServices : IFileServices
    {
        public static string Home
        {
            get
            {
                var home = Environment.GetEnvironmentVariable("DALTANOR_HOME");
                if (string.IsNullOrEmpty(home))
                    home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DaltaNor");
                Directory.CreateDirectory(home);
                return home;
            }
        }

        public string ExternalStoragePath => Home;

        public string InternalStoragePath => Directory.CreateDirectory(Path.Combine(Home, "internal")).FullName;

        public bool FileExist(string path) => File.Exists(path);

        /// <summary>
        /// The SD card stand-in: the folder named by DALTANOR_SDCARD; none ("") when it is unset.
        /// </summary>
        public string sdCardPath() => Environment.GetEnvironmentVariable("DALTANOR_SDCARD") ?? "";
    }
}
