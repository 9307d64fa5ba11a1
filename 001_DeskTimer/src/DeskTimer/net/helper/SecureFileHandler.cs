using System;
using System.IO;

namespace DeskTimer.net.helper
{
    /// <summary>
    /// Saves a file so that a failed write never destroys the last good copy: the content goes to
    /// "file.temp" first, the old file is kept as "file.bak", then the temp file takes its place.
    /// Loading falls back to the .bak copy when the file is missing or can't be read.
    /// </summary>
    public static class SecureFileHandler
    {
        public static bool SaveFileSecure(string filename, ISecureFileHandler handler, object data)
        {
            string tempfile = filename + ".temp";
            string backupfile = filename + ".bak";
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            bool result;
            using (Stream outputstream = new FileStream(tempfile, FileMode.Create))
            {
                result = handler.WriteFile(outputstream, data);
            }
            if (!result)
            {
                File.Delete(tempfile);
                return false;
            }
            if (File.Exists(filename))
            {
                File.Delete(backupfile);
                File.Move(filename, backupfile);
            }
            File.Move(tempfile, filename);
            return true;
        }

        /// <summary>
        /// Returns null when the file was read (or neither it nor a backup exists), else the error text.
        /// </summary>
        public static string LoadFileSecure(string filename, ISecureFileHandler handler, object data)
        {
            string error = null;
            if (File.Exists(filename))
            {
                error = Load(filename, handler, data);
                if (error == null)
                    return null;
            }
            string backupfile = filename + ".bak";
            if (File.Exists(backupfile))
            {
                string backuperror = Load(backupfile, handler, data);
                if (backuperror == null)
                    return null;
                error = (error == null ? "" : error + Environment.NewLine) + backuperror;
            }
            return error;
        }

        private static string Load(string filename, ISecureFileHandler handler, object data)
        {
            try
            {
                using (Stream inputstream = File.OpenRead(filename))
                {
                    return handler.ReadFile(inputstream, data) ? null : "Die Datei " + filename + " konnte nicht gelesen werden.";
                }
            }
            catch (Exception ex)
            {
                return "Die Datei " + filename + " konnte nicht gelesen werden: " + ex.Message;
            }
        }
    }
}
