/*
 * Keeps one entry type's sync state and the two relative file paths it owns. DeleteFiles joins
 * each non-null path to a caller-given base directory and removes that file with its .bak and
 * .temp siblings, skipping any that are absent. IsNewFile reports whether a path matches neither
 * stored path.
 */
using System;
using System.IO;
using DeskTimer.net.items;

namespace DeskConnect
{
    public class SyncTypeData
    {
        public SyncEntryType SyncSyncEntryType { get; set; }

        /// <summary>
        /// Starts true, so a new entry counts as active until set otherwise.
        /// </summary>
        private bool _active = true;
        public bool Active
        {
            get { return _active; }
            set { this._active = value; }
        }

        public string Id { get; set; }
        public DateTime LastSync { get; set; }
        public string SyncHistoryPath { get; set; }
        public string LocalFilePath { get; set; }

        public void DeleteFiles(string basepath)
        {
            if (SyncHistoryPath != null)
            {
                string path = Path.Combine(basepath, SyncHistoryPath);
                DeleteFile(path);
                DeleteFile(path + ".bak");
                DeleteFile(path + ".temp");
            }

            if (LocalFilePath != null)
            {
                string path = Path.Combine(basepath, LocalFilePath);
                DeleteFile(path);
                DeleteFile(path + ".bak");
                DeleteFile(path + ".temp");
            }
        }

        private static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public bool IsNewFile(string file)
        {
            // Exact, case-sensitive comparison; a null file matches a null stored path, so it
            // returns false.
            if (LocalFilePath == file) return false;
            if (SyncHistoryPath == file) return false;
            return true;
        }
    }
}
