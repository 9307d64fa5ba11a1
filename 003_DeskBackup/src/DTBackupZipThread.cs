/*
 * Creates and restores zip backups of a configuration folder, and checks an archive for a version
 * marker entry. doBackup gets the backup folder from backupData.Path, creates it, and writes
 * ArchivName by walking DestPath through zipSubdirectory, which skips the backup folder and any
 * directory that backupData reports as excluded. unzipBackupArchiv reads ArchivName back into
 * DestPath, buffering each entry in memory so a failed write can be retried from a message box,
 * and skips entries that resolve outside DestPath. ArchivName must be set before backup, restore
 * or the version test, and generateBackupFilename yields a dated path inside the backup folder for
 * it. Status is optional; when it is set it receives progress text, and SetEnded once either
 * operation finishes.
 */
#region using

using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using DeskTimer.net.Konfiguration;
using log4net;
using ICSharpCode.SharpZipLib.Checksums;
using ICSharpCode.SharpZipLib.Zip;
using DeskBackup.Properties;

#endregion

namespace DeskBackup
{
    public class DTBackupZipThread
    {
        // Definiere eine Klassenmember für die Log4Net-Bibliothek...
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set once in the constructor; it supplies the backup folder path and the exclusion test
        /// used while packing.
        /// </summary>
        private BackupData backupData;
        private StatusForm status;
        private string archivName;
        private string destpath;

        public string ArchivName
        {
            get { return archivName; }
            set { archivName = value; }
        }

        public StatusForm Status
        {
            get { return status; }
            set { status = value; }
        }

        public string DestPath
        {
            // An unset DestPath falls back to the configured base path, which then serves as the
            // folder packed by doBackup, the target of unzipBackupArchiv and the prefix stripped
            // from entry names.
            get {
                if (destpath == null)
                {
                    return Settings.Baseconfiguration.BasePathDeskTimerConfiguration;
                }
                return destpath;
            }
            set { destpath = value; }
        }

        

        public DTBackupZipThread(BackupData backupData)
        {
            this.backupData = backupData;
        }

        /// <summary>
        /// Returns true only when the archive exists and has a top-level entry named "DTVersion"
        /// plus three listed characters plus ".txt". For example, "DTVersion280.txt" gives
        /// Substring(9,3) "280", which is in the list. A missing file returns false without opening
        /// anything.
        /// </summary>
        public Boolean testDeskTimerBackupArchiv()
        {
            log.Debug("testDeskTimerBackupArchiv");
            string filename = ArchivName;
            Boolean isDeskTimerVersionOrig = false;
            if (File.Exists(filename))
            {
                using (ZipInputStream zIn = new ZipInputStream(File.OpenRead(filename)))
                {
                    // Walk the entries in the ZIP file:

                    ZipEntry entry;
                    while ((entry = zIn.GetNextEntry()) != null)
                    {
                        string directoryName = Path.GetDirectoryName(entry.Name);
                        string fileName = Path.GetFileName(entry.Name);

                        // Directory entries have an empty file name and are passed over.
                        if (fileName != String.Empty)
                        {

                            if (entry.Name.StartsWith("DTVersion") && entry.Name.EndsWith(".txt"))
                            {
                                #region DeskTimer Version ermitteln
                                // Any name that starts with "DTVersion" and ends with ".txt" has
                                // at least 13 characters, so this Substring is always in range.
                                // Entries inside subfolders never match, because entry.Name
                                // carries their path.
                                string dtversion = entry.Name.Substring(9, 3);
                                if (dtversion == "28." || dtversion == "280" || dtversion == "274"
                                     || dtversion == "273" || dtversion == "271" || dtversion == "270" || dtversion == "265"
                                    || dtversion == "264" || dtversion == "263" || dtversion == "260" || dtversion == "255"
                                    )
                                {
                                    isDeskTimerVersionOrig = true;
                                    break; //found and break
                                }
                                #endregion
                            }
                        }
                    }
                }
            }

            return isDeskTimerVersionOrig;

        }


        public void doBackup()
        {
            try
            {

            log.Debug("doBackup");
            MDC.Set("position", "backup");


            String filename = ArchivName;
            String destpath = DestPath;

            String backuppath = Settings.Baseconfiguration.ReConvertDeskTimerConfigurationPath(backupData.Path);
            if (this.Status != null)
            {
                this.Status.ShowStatus("Erzeuge Backuppfad: " + backuppath);
            }
            // The folder is created before the zip file, so File.Create succeeds when ArchivName
            // lies inside it, as the name from generateBackupFilename does.
            Directory.CreateDirectory(backuppath);

            using (ZipOutputStream s = new ZipOutputStream(File.Create(filename)))
            {
                s.SetLevel(9); // 0 - store only to 9 - means best compression
                if (this.Status != null)
                {
                    this.Status.ShowStatus("Packe Verzeichnis: " + destpath);
                }

                // The skip prefix is Path.GetDirectoryName(backuppath). With "C:\cfg\bak\" this is
                // "C:\cfg\bak", so that folder and everything below it, including the archive
                // being written, is left out.
                zipSubdirectory(s, destpath, Path.GetDirectoryName(backuppath));
                // Finish writes the central directory; without it the archive cannot be read.
                s.Finish();
                s.Close();
            }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers cannot tell a failed backup from a
                // good one; only the finally block still ends the status display.
                log.Error("Fehler beim Packen", ex);
                Console.WriteLine("Exception during processing {0}", ex);
            }
            finally
            {
                if (this.Status != null)
                {
                    this.Status.SetEnded();
                }
            }
        }

        private void zipSubdirectory(ZipOutputStream s, string source, string backuppath )
        {
            log.Debug("zipSubdirectory " + source);

            // The prefix test ignores case, and it also matches sibling folders whose names merely
            // start with the same text, such as "C:\cfg\bak2".
            if ( source.ToLower().StartsWith (backuppath.ToLower() ) )
            {
                // don't archive the current Backup Files...
                return;
            }
            // name the files relative to the basepath and don't relative to c: or d: and so on ...
            string destpath = DestPath;

            string[] filenames = Directory.GetFiles(source);
            
            // One buffer is reused for every file copied in this call.
            byte[] buffer = new byte[4096];

            string datapath = source; // path to the files....

            // Entries are named relative to DestPath, so the archive does not hold drive letters.
            // For example, with DestPath "C:\cfg", source "C:\cfg\sub" becomes "sub". The top
            // folder becomes "", so its files are stored by name only.
            if (datapath.StartsWith(destpath)) datapath = datapath.Substring(destpath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            foreach (string file in filenames)
            {
                // Using GetFileName makes the result compatible with XP
                // as the resulting path is not absolute.
                ZipEntry entry = new ZipEntry(Path.Combine(datapath, Path.GetFileName (file)));

                // Setup the entry data as required.

                // Crc and size are handled by the library for seakable streams
                // so no need to do them here.

                // Could also use the last write time or similar for the file.
                entry.DateTime = DateTime.Now;
                // PutNextEntry must come before the entry's data is written, because each Write
                // goes to the most recently opened entry.
                s.PutNextEntry(entry);

                if (this.Status != null)
                {
                    this.Status.ShowStatus("Packe Datei: "+ Path.GetFileName (file) + " (" +file + ")");
                }
                using (FileStream fs = File.OpenRead(file))
                {
                    int sourceBytes;
                    do
                    {
                        // The loop ends after a read returns 0. The final Write of zero bytes adds
                        // nothing.
                        sourceBytes = fs.Read(buffer, 0, buffer.Length);
                        s.Write(buffer, 0, sourceBytes);
                    }
                    while (sourceBytes > 0);
                }
            }

            // Recurse all sub directories.
            string[] directories = Directory.GetDirectories(source);
            // Each subdirectory is checked for exclusion, then packed by a recursive call that
            // passes backuppath along unchanged.
            for (int idir = 0; idir < directories.Length; idir++)
            {
                datapath = directories[idir];


                if (this.Status != null)
                {
                    this.Status.ShowStatus("Packe Verzeichnis: " + datapath);
                }

                // Unlike the entry-name step above, the leading separator is kept here, so
                // IsExcluded gets "\sub" for "C:\cfg\sub". This prefix test is case-sensitive.
                if (datapath.StartsWith(destpath))
                    datapath = datapath.Substring(destpath.Length);

                // An excluded directory is skipped together with everything beneath it.
                if (!backupData.IsExcluded (datapath ) )
                {
                    zipSubdirectory(s, directories[idir], backuppath);
                }
            }
        }

        public String generateBackupFilename()
        {
            DateTime n = DateTime.Now;

            // Month and day are zero-padded to two digits, so the third month and fifth day give
            // ".03.05". Two backups made on the same day get the same name, and File.Create in
            // doBackup overwrites the earlier one.
            String filename = "Backup vom " + n.Year + "." + ((n.Month <= 9) ? ("0" + n.Month) : (n.Month.ToString()));
            filename += "." + ((n.Day <= 9) ? ("0" + n.Day) : ((n.Day.ToString())));
            filename += ".zip";
         
            String backuppath = Settings.Baseconfiguration.ReConvertDeskTimerConfigurationPath(backupData.Path);

            return Path.Combine  (backuppath, filename);
        }


        
        public void unzipBackupArchiv()
        {
            try
            {
            MDC.Set("position", "unzip");
            log.Debug("unzipBackupArchiv");
            String filename = ArchivName;
            String destpath = DestPath;

            
            if (this.Status != null)
            {
                this.Status.ShowStatus("Entpacke Archiv: " + filename);
            }


            // When retry is set, the loop condition short-circuits and GetNextEntry is not called,
            // so the same entry runs again. entryBytes keeps the data already read, because the
            // zip stream cannot be rewound to read that entry a second time.
            Boolean retry = false;
            byte[] entryBytes = null;
            using (ZipInputStream zIn = new ZipInputStream(File.OpenRead(filename)))
            {
                // Walk the entries in the ZIP file:

                ZipEntry entry = null;
                while (retry ||(entry = zIn.GetNextEntry()) != null)
                {
                    // Fresh entries clear the buffer. Retries keep it, so the write is repeated
                    // from memory.
                    if (!retry) entryBytes = null;
                    retry = false;

                    String directoryName = Path.GetDirectoryName(entry.Name);
                    String fileName = Path.GetFileName(entry.Name);
                    try
                    {
                        // The entry path is resolved to a full path first, so names containing
                        // ".." are judged by where they actually land.
                        String entryFullPath = Path.GetFullPath(Path.Combine(destpath, entry.Name));
                        if (!IsInsideFolder(destpath, entryFullPath))
                        {
                            log.Warn("Eintrag außerhalb des Zielverzeichnisses übersprungen: " + entry.Name);
                            // Rejected entries are logged and skipped without stopping the
                            // restore.
                            continue;
                        }

                        if (directoryName.Length > 0)
                        {
                            // Subfolders from the entry name are created before the file is
                            // written. CreateDirectory does nothing when the folder already
                            // exists.
                            Directory.CreateDirectory(Path.Combine (destpath, directoryName));
                        }

                        if (fileName != String.Empty)
                        {
                            String filedestname = Path.Combine(destpath, entry.Name);

                            if (this.Status != null)
                            {
                                this.Status.ShowStatus("Entpacke Datei: "+ entry.Name + " nach "+ filedestname);
                            }

                            if (entryBytes == null)
                            {
                                using (MemoryStream entryBuffer = new MemoryStream())
                                {
                                    int size = 2048;
                                    byte[] data = new byte[2048];
                                    while (true)
                                    {
                                        size = zIn.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            entryBuffer.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    entryBytes = entryBuffer.ToArray();
                                }
                            }
                            // File.Create overwrites an existing file with the archived content.
                            using (FileStream streamWriter = File.Create(filedestname))
                            {
                                streamWriter.Write(entryBytes, 0, entryBytes.Length);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Retry repeats the entry from memory. Abort rethrows, so the outer catch
                        // logs the error, ends the status and extracts nothing further. Ignore
                        // falls through to the next entry.
                        DialogResult re = MessageBox.Show ("Folgender Fehler ist aufgetreten\r\n\r\n"+ ex.Message + "\r\n\r\nSie können den Fehler ignorieren, nochmal versuchen oder abbrechen."
                            , "Fehler bei der Migration", MessageBoxButtons.AbortRetryIgnore);
                        if (re == DialogResult.Retry)
                        {
                            // Redo..
                            retry = true;
                        }
                        else if (re == DialogResult.Abort || re == DialogResult.Cancel )
                        {
                            // Abbruch
                            throw ex;
                        }
                        // ignore...
                    }
                    
                }

                // Closing is also done by the using block, so this second close has no further
                // effect.
                zIn.Close();
            }
            
            }
            catch (Exception ex)
            {
                // As in doBackup, failures are only logged, and callers get no signal.
                log.Error("Fehler beim Auspacken", ex);
                Console.WriteLine("Exception during processing {0}", ex);
            }
            finally
            {
                if (this.Status != null)
                {
                    this.Status.SetEnded();
                }
            }

        }

        /// <summary>
        /// A separator is appended to the base so that "C:\cfg2\x" is not treated as inside
        /// "C:\cfg". The comparison ignores case, and an empty base means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string fullPath)
        {
            string baseFull = Path.GetFullPath(String.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        
    }
}
