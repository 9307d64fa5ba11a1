using System;
using System.IO;
using System.Reflection;

namespace DeskTimer.net.Konfiguration
{
    /// <summary>
    /// The folders and files of the desk-calendar suite. All programs of the suite share the base
    /// folder (DeskTimer.xml, the appointment files, DeskConnect.xml, the sync histories); folder
    /// paths end with a separator.
    /// </summary>
    public class BaseConfiguration
    {
        private readonly string _basePath;

        /// <summary>
        /// The base folder "DeskTimer" in the user's application data folder.
        /// </summary>
        public BaseConfiguration()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DeskTimer"))
        {
        }

        public BaseConfiguration(string basePath)
        {
            _basePath = basePath.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        }

        public string BasePath
        {
            get { return _basePath; }
        }

        /// <summary>
        /// The folder of DeskTimer.xml, which the paths stored in it are relative to.
        /// </summary>
        public string BasePathDeskTimerConfiguration
        {
            get { return _basePath; }
        }

        public string DeskConnectConfigXmlPath
        {
            get { return Path.Combine(_basePath, "DeskConnect.xml"); }
        }

        /// <summary>
        /// The log file of the running program.
        /// </summary>
        public string LogPath
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly();
                return Path.Combine(Path.Combine(_basePath, "log"), (program == null ? "DeskTimer" : program.GetName().Name) + ".log");
            }
        }

        /// <summary>
        /// The archive with the default data that a new installation is unpacked from; it lies
        /// beside the program.
        /// </summary>
        public string DefaultZipPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default.zip"); }
        }

        public string HelpFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeskTimer.chm"); }
        }

        /// <summary>
        /// Turns a path stored in DeskTimer.xml ("./termine.xml", "Backup\") into a full path in
        /// the configuration folder; a rooted path stays as it is.
        /// </summary>
        public string ReConvertDeskTimerConfigurationPath(string path)
        {
            return Convert(BasePathDeskTimerConfiguration, path);
        }

        /// <summary>
        /// Turns a path relative to the base folder ("./server.xml") into a full path.
        /// </summary>
        public string ReConvertPath(string path)
        {
            return Convert(BasePath, path);
        }

        private static string Convert(string folder, string path)
        {
            if (String.IsNullOrEmpty(path))
                return path;
            path = path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            string current = "." + Path.DirectorySeparatorChar;
            while (path.StartsWith(current))
                path = path.Substring(current.Length);
            return Path.IsPathRooted(path) ? path : Path.Combine(folder, path);
        }

        /// <summary>
        /// The date as the suite shows it in messages.
        /// </summary>
        public static string GetDate(DateTime date)
        {
            return date.ToString("dd.MM.yyyy");
        }
    }
}
