using System;
using System.IO;

namespace DeskConnect.Helper
{
    public static class FormatHelper
    {
        /// <summary>
        /// "ical" for an iCalendar file, "dtxml" for a Desk-Timer XML file, else "unknown". The
        /// content decides (downloaded files have no telling name); a missing or empty file is
        /// judged by its extension (.ics/.ical/.vcs, .xml).
        /// </summary>
        public static string GetFileFormat(string path)
        {
            if (File.Exists(path))
            {
                char[] buffer = new char[4096];
                int count;
                using (StreamReader reader = new StreamReader(path, true))
                {
                    count = reader.ReadBlock(buffer, 0, buffer.Length);
                }
                string start = new string(buffer, 0, count).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
                if (start.StartsWith("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase))
                    return "ical";
                if (start.StartsWith("<") && start.IndexOf("<DeskTimer", StringComparison.Ordinal) >= 0)
                    return "dtxml";
                if (start.Length > 0)
                    return "unknown";
            }
            string extension = (Path.GetExtension(path) ?? "").ToLowerInvariant();
            if (extension == ".ics" || extension == ".ical" || extension == ".vcs")
                return "ical";
            if (extension == ".xml")
                return "dtxml";
            return "unknown";
        }
    }
}
