using System;
using System.Collections.Generic;
using System.IO;

namespace DeskTimer.net.Konfiguration
{
    /// <summary>
    /// The backup settings of DeskTimer.xml: how often, where to, how many, and which folders
    /// (relative to the configuration folder) stay out.
    /// </summary>
    public class BackupData
    {
        private readonly List<string> _excluded = new List<string>();

        public short Repeat { get; set; }
        public string Path { get; set; }
        public short Maxbackups { get; set; }

        public List<string> Excluded
        {
            get { return _excluded; }
        }

        /// <summary>
        /// True when the folder, given relative to the configuration folder ("Plugins",
        /// "\Plugins", "./Plugins/"), is one of the excluded ones; case is ignored.
        /// </summary>
        public bool IsExcluded(string relativePath)
        {
            string folder = Normalize(relativePath);
            foreach (string excluded in _excluded)
            {
                if (String.Equals(Normalize(excluded), folder, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private static string Normalize(string path)
        {
            path = (path ?? String.Empty).Replace('\\', '/');
            while (path.StartsWith("./"))
                path = path.Substring(2);
            return path.Trim('/');
        }
    }
}
