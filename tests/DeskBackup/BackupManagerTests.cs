using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeskBackup.DeskBackup;
using DeskBackup.Properties;
using DeskTimer.net.Konfiguration;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace DeskTimer.Tests.DeskBackup
{
    /// <summary>
    /// The jobs of DeskBackup as Program joins them, on a configuration folder made here (the status
    /// window closes itself when a job succeeds; run under xvfb-run).
    /// </summary>
    public class BackupManagerTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dt-backup-" + Guid.NewGuid().ToString("N"));
        private readonly string _config;

        public BackupManagerTests()
        {
            _config = Path.Combine(_root, "config");
            // The entries expected at 147 show that Plugins, excluded here, is left out of the
            // archive along with the Backup and log folders.
            Write(_config, "DeskTimer.xml", "<DeskTimerConfiguration><backup><path>Backup</path><exclude><path>Plugins</path></exclude></backup></DeskTimerConfiguration>");
            // CheckBackupArchiv accepts an archive only with this version file; one holding
            // DTVersion100.txt is refused.
            Write(_config, "DTVersion280.txt", "2.80");
            // The restore and migrate tests check for this exact text. Its 22 bytes ("<termine>"
            // 9, "alt" 3, "</termine>" 10) are the size asserted when another handle writes the
            // file.
            Write(_config, "termine.xml", "<termine>alt</termine>");
            Write(Path.Combine(_config, "sub"), "notes.txt", "notes");
            Write(Path.Combine(_config, "Plugins"), "plugin.dll", "plugin");
            Write(Path.Combine(_config, "log"), "DeskBackup.log", "log");
            // Dispose resets this so no later test reads a folder that has been deleted.
            Settings.Default["BasePath"] = _config;
        }

        public void Dispose()
        {
            Settings.Default["BasePath"] = "";
            Directory.Delete(_root, true);
        }

        private static void Write(string folder, string name, string text)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), text);
        }

        private static string[] Entries(string archive)
        {
            // Ordinal order makes the expected arrays fixed: "DTVersion280.txt" sorts before
            // "DeskTimer.xml" because 'T' (0x54) is below 'e' (0x65).
            using (var zip = new ZipFile(archive))
                return zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Runs a job of BackupManager; a window still open after 20 s (the status window stays open
        /// after a failure) or after closeAfter ms (a message) is closed, so the test does not hang.
        /// </summary>
        private static void Run(Action job, int closeAfter = 20000)
        {
            // The timer fires once, on a pool thread, so each form is closed through BeginInvoke
            // on its own thread. Disposing the timer when the job returns cancels it if it has not
            // fired yet.
            using (new System.Threading.Timer(_ => { foreach (var form in Application.OpenForms.Cast<Form>().ToArray()) form.BeginInvoke((MethodInvoker)form.Close); }, null, closeAfter, Timeout.Infinite))
                job();
        }

        private BackupManager Manager()
        {
            return new BackupManager(new ClassicDeskTimerConfiguration(Settings.Default.BaseConfiguration));
        }

        private string BackupArchive()
        {
            // The name carries the date at the time of the call, so Zip and this lookup must run
            // on the same day.
            return Path.Combine(_config, "Backup", "Backup vom " + DateTime.Now.ToString("yyyy.MM.dd") + ".zip");
        }

        [Fact]
        public void BackupPacksTheConfigurationFolderWithoutExcludedBackupAndLogFolders()
        {
            Run(Manager().Zip);

            Assert.Equal(new[] { "DTVersion280.txt", "DeskTimer.xml", "sub/notes.txt", "termine.xml" }, Entries(BackupArchive()));
        }

        [Fact]
        public void UnzipRestoresAChangedFile()
        {
            var manager = Manager();
            Run(manager.Zip);
            File.WriteAllText(Path.Combine(_config, "termine.xml"), "<termine>neu</termine>");

            var restored = false;
            Run(() => restored = manager.Unzip(BackupArchive()));

            Assert.True(restored);
            Assert.Equal("<termine>alt</termine>", File.ReadAllText(Path.Combine(_config, "termine.xml")));
        }

        [Fact]
        public void InstallUnpacksTheDefaultArchiveWithoutConfigurationAndCreatesTheFolders()
        {
            Run(Manager().Zip);
            var dir = Path.Combine(_root, "install") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Install needs no configuration, so the manager is built with null.
            var manager = new BackupManager(null);

            Run(() => manager.Unzip(BackupArchive(), dir, false));
            manager.CreateDeskTimerDirectories(dir);

            Assert.Equal("<termine>alt</termine>", File.ReadAllText(Path.Combine(dir, "termine.xml")));
            Assert.True(Directory.Exists(Path.Combine(dir, "Backup")) && Directory.Exists(Path.Combine(dir, "Plugins")) && Directory.Exists(Path.Combine(dir, "temp")));
        }

        [Fact]
        public void MigrateBringsTheCurrentDataOverTheDefaultData()
        {
            var defaults = Path.Combine(_root, "default.zip");
            // The default archive holds a one-byte termine.xml ("x"), so the assertion at 197 can
            // tell migrated data from default data.
            using (var zip = new ZipOutputStream(File.Create(defaults)))
            {
                zip.PutNextEntry(new ZipEntry("termine.xml"));
                zip.Write(new byte[] { (byte)'x' }, 0, 1);
            }
            var dir = Path.Combine(_root, "migrate") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            var manager = Manager();
            // With DelConfig set, the last assertion expects DoMigrate to leave tempbackup.zip in
            // the old Backup folder.
            manager.DelConfig = true;

            Run(() => manager.Unzip(defaults, dir, false));
            manager.CreateDeskTimerDirectories(dir);
            Run(() => manager.DoMigrate(dir));

            Assert.Equal("<termine>alt</termine>", File.ReadAllText(Path.Combine(dir, "termine.xml")));
            Assert.True(File.Exists(Path.Combine(_config, "Backup", "tempbackup.zip")));
        }

        [Fact]
        public void CheckBackupArchivAcceptsOnlyArchivesWithAKnownVersionFile()
        {
            Run(Manager().Zip);
            // Renaming the version file before the second backup makes old.zip carry
            // DTVersion100.txt.
            File.Move(Path.Combine(_config, "DTVersion280.txt"), Path.Combine(_config, "DTVersion100.txt"));
            var t = new DtBackupZipThread(Manager().ClassicDeskTimerConfiguration.BackupData) { ArchivName = Path.Combine(_root, "old.zip") };
            t.DoBackup();
            var damaged = Path.Combine(_root, "damaged.zip");
            File.WriteAllText(damaged, "kein zip");

            Assert.True(DtBackupZipThread.CheckBackupArchiv(BackupArchive()));
            Assert.False(DtBackupZipThread.CheckBackupArchiv(t.ArchivName));
            // A missing file only gives false, while a file that is no zip throws.
            Assert.False(DtBackupZipThread.CheckBackupArchiv(Path.Combine(_root, "missing.zip")));
            Assert.ThrowsAny<Exception>(() => DtBackupZipThread.CheckBackupArchiv(damaged));
        }

        [Fact]
        public void RestoreRefusesAFileThatIsNoZipArchiveAndKeepsTheData()
        {
            var damaged = Path.Combine(_root, "damaged.zip");
            File.WriteAllText(damaged, "kein zip");

            var restored = true;
            // A failure keeps the status window open, so it is closed after 2 s instead of 20.
            Run(() => restored = Manager().Unzip(damaged), 2000);

            Assert.False(restored);
            Assert.Equal("<termine>alt</termine>", File.ReadAllText(Path.Combine(_config, "termine.xml")));
        }

        [Fact]
        public void BackupWithoutABackupFolderWritesNoArchive()
        {
            // Without a backup element there is no backup folder, and no zip may appear anywhere
            // under _root.
            Write(_config, "DeskTimer.xml", "<DeskTimerConfiguration></DeskTimerConfiguration>");

            Run(Manager().Zip, 2000);

            Assert.Empty(Directory.GetFiles(_root, "*.zip", SearchOption.AllDirectories));
        }

        [Fact]
        public void BackupPacksAFileThatAnotherHandleWrites()
        {
            var t = new DtBackupZipThread(Manager().ClassicDeskTimerConfiguration.BackupData) { ArchivName = Path.Combine(_root, "b.zip") };
            // The open writer allows reading only, and nothing is written, so the packed entry
            // must still be the full 22 bytes.
            using (var writer = new FileStream(Path.Combine(_config, "termine.xml"), FileMode.Open, FileAccess.Write, FileShare.Read))
            {
                t.DoBackup();
            }

            using (var zip = new ZipFile(t.ArchivName))
                Assert.Equal(22, zip.GetEntry("termine.xml").Size);
        }

        [Fact]
        public void BackupLeavesOutAFileItCannotOpenInsteadOfPackingItEmpty()
        {
            var t = new NoWait(Manager().ClassicDeskTimerConfiguration.BackupData) { ArchivName = Path.Combine(_root, "b.zip") };
            // FileShare.None makes opening fail; the file must then be missing from the archive,
            // not packed as an empty entry.
            using (new FileStream(Path.Combine(_config, "termine.xml"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                t.DoBackup();
            }

            Assert.DoesNotContain("termine.xml", Entries(t.ArchivName));
            Assert.Contains("DeskTimer.xml", Entries(t.ArchivName));
        }

        /// <summary>
        /// Skips the 99 waits of 2 s for a file in use.
        /// </summary>
        private class NoWait : DtBackupZipThread
        {
            public NoWait(BackupData backupData) : base(backupData)
            {
            }

            /// <summary>
            /// Never reporting a lock spares up to 99 × 2 s = 198 s of waiting for the file.
            /// </summary>
            protected override bool IsFileLocked(FileInfo file)
            {
                return false;
            }
        }
    }
}
