/*
 * Entry point for a desktop backup tool. It loads the base configuration, builds a BackupManager
 * and an inter-process helper, then dispatches on the first command-line argument. With no
 * argument or an unknown one, it opens the MainMenu GUI. Otherwise it runs install/migrate, unzip,
 * backup-as or backup without a window. The order matters: the configuration must exist before the
 * manager is built, and logging is initialised before dispatch. A failure at any stage is shown in
 * a message box, logged where possible, and ends Main.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace DeskBackup
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            DeskTimer.net.Konfiguration.ClassicDeskTimerConfiguration ClassicDeskTimerConfiguration = null;
            Desk_Timer.helper.DeskTimerInterCommunication dc;
            DeskBackup.BackupManager Backupmanager;
            string parameter = null;
            log4net.ILog logger = null;

            try
            {
                ClassicDeskTimerConfiguration = new DeskTimer.net.Konfiguration.ClassicDeskTimerConfiguration(Properties.Settings.Default.BaseConfiguration);

            }
            catch (Exception Ex)
            {
                // A configuration failure is tolerated only for exactly two arguments starting
                // with "install"; the configuration then stays null and is still handed to the
                // BackupManager constructor below.
                if (args.Length != 2 || !args[0].Equals("install"))
                {
                    MessageBox.Show("Es ist ein Fehler aufgetreten: " + Ex.Message, "DeskBackup Start");
                    InitLogging();
                    logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                    logger.Error("Fehler beim Aufruf von DeskBackup", Ex);
                    return;
                }
            }
            try
            {
                // dc is created here so the unzip branch can use it; if either constructor throws,
                // Main reports, logs and returns before any command runs.
                dc = new Desk_Timer.helper.DeskTimerInterCommunication(Properties.Settings.Default.BaseConfiguration);
                Backupmanager = new DeskBackup.BackupManager(ClassicDeskTimerConfiguration);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Es ist ein Fehler aufgetreten: " + Ex.Message, "DeskBackup Start");
                InitLogging();
                logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                logger.Error("Fehler beim Aufruf von DeskBackup", Ex);
                return;

            }

            try
            {
                InitLogging();
                logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                // With no arguments, parameter stays null and the GUI starts.
                if (args != null && args.Length > 0)
                {
                    parameter = args[0];
                }
                if (parameter == null)
                {
                    StartGui(Backupmanager);
                }
                else if (parameter.StartsWith("migrate") || parameter.StartsWith("install"))
                {
                    string NewDeskbackupDir = null;
                    bool del = false;
                    // Only "migrate" sets del, which drives both DelConfig and the later DoMigrate
                    // call; matching uses StartsWith, so any argument beginning with "migrate"
                    // qualifies.
                    if (parameter.StartsWith("migrate"))
                    {
                        Backupmanager.Title = "Desk-Timer Datenmigration...";
                        del=true;
                    }
                    else
                    {
                        Backupmanager.Title = "Desk-Timer Dateninstallation...";                            
                    }
                    if (args.Length > 1)
                    {
                        // Quote characters become spaces and are then trimmed, so an argument like
                        // "D:\Desk" (with quotes) ends up as D:\Desk.
                        NewDeskbackupDir = args[1].Replace('"', ' ').Trim();
                    }
                    // A missing or blank directory argument falls back to
                    // BasePathDeskTimerConfiguration.
                    if (NewDeskbackupDir == null || NewDeskbackupDir == "")
                        NewDeskbackupDir = Properties.Settings.Default.BaseConfiguration.BasePathDeskTimerConfiguration;
                    // A trailing separator is appended when absent, so D:\Desk becomes D:\Desk\
                    // before it is combined with other paths.
                    if (!NewDeskbackupDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                        NewDeskbackupDir = NewDeskbackupDir + System.IO.Path.DirectorySeparatorChar;
                    Backupmanager.DelConfig = del;
                    System.IO.Directory.CreateDirectory(NewDeskbackupDir);
                    // The default archive is extracted into the target first, so directory
                    // creation and migration work on the unpacked data.
                    Backupmanager.Unzip(Properties.Settings.Default.BaseConfiguration.DefaultZipPath, NewDeskbackupDir, false);
                    Backupmanager.CreateDeskTimerDirectories(NewDeskbackupDir);

                    if (del)
                    {
                        Backupmanager.DoMigrate(NewDeskbackupDir);
                    }
                    dc = new Desk_Timer.helper.DeskTimerInterCommunication(Properties.Settings.Default.BaseConfiguration);
                    dc.StartDeskTimerFirstTime();   // Desk-Timer wird gestartet.
                }
                else if (parameter.StartsWith("unzip"))
                {
                    // Without a second argument, dt stays empty and is passed to Unzip as is.
                    string dt = "";
                    Backupmanager.Title = "Desk-Timer Dateninstallation...";
                    if (args.Length > 1)
                    {
                        dt = args[1].Replace('"', ' ').Trim();
                    }
                    // The wallpaper is refreshed only when Unzip reports success.
                    if (Backupmanager.Unzip(dt))
                    {                            
                        dc.WallpaperAktualisieren();
                    }
                }
                else if (parameter.StartsWith("backupas"))
                {
                    // "backupas" is tested before "backup" because it also starts with "backup"
                    // and would otherwise be sent to Zip.
                    Backupmanager.ZipAs();
                }
                else if (parameter.StartsWith("backup") || parameter.StartsWith("zip"))
                {
                    Backupmanager.Zip();
                }
                else
                {
                    StartGui(Backupmanager);
                }
            }
            catch (Exception e)
            {
                // The null check covers an exception thrown before the logger assignment above.
                if (logger != null)
                {
                    logger.Error("Unbearbeitete Ausnahmebedingung", e);
                }
                MessageBox.Show("Es ist ein Fehler aufgetreten: " + e.Message, "unerwarteter Fehler");
            }
        }

        /// <summary>
        /// Configures the default log4net hierarchy: root level Info and one size-based rolling
        /// file at LogPath. The file keeps at most 1,000,000 bytes with five numbered backups. Any
        /// error is shown in a message box and swallowed, so Main continues without file logging.
        /// </summary>
        private static void InitLogging()
        {
            try
            {
                log4net.Repository.Hierarchy.Hierarchy h = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
                log4net.Repository.Hierarchy.Logger root = h.Root;
                root.Level = log4net.Core.Level.Info;

                // Each entry holds date, thread, level padded to five characters, message, logger
                // name, and the MDC value "position".
                String layout = "%d{dd.MM.yyyy HH:mm:ss} [%thread] %-5level - %message [%logger, %X{position}]%newline";

                log4net.Appender.RollingFileAppender roller = new log4net.Appender.RollingFileAppender
                {
                    Layout = new log4net.Layout.PatternLayout(layout),
                    File = Properties.Settings.Default.BaseConfiguration.LogPath,
                    AppendToFile = true,
                    MaxFileSize = 1000000,
                    MaxSizeRollBackups = 5,
                    StaticLogFileName = true,
                    RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size
                };
                // ActivateOptions applies the properties set above and must run before the
                // appender is attached by Configure.
                roller.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(h, roller);
                log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                // Sets the thread's "position" context value that the %X{position} pattern prints.
                log4net.MDC.Set("position", "Startup");
                logger.Debug("DeskBackup wird gestartet");
            }
            catch (Exception e)
            {
                MessageBox.Show("Es ist ein Fehler beim schreiben in die Log-Datei aufgetreten: " + e.Message + "\r\n\r\n" + e.StackTrace, "Fehler Logger Initialisierung");
            }



        }

        /// <summary>
        /// Visual styles must be enabled before any form is created; Run blocks until the MainMenu
        /// window closes.
        /// </summary>
        private static void StartGui(DeskBackup.BackupManager backupmanager)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainMenu(backupmanager));
        }
    }
}
