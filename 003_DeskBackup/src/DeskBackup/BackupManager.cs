using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DeskTimer.net.Konfiguration;
using log4net;

namespace DeskBackup.DeskBackup
{
	/// <summary>
	/// Fuehrt Backup, Wiederherstellung, Installation und Migration der Desk-Timer Daten aus. Jede
	/// Arbeit laeuft in einem DtBackupZipThread auf einem eigenen Thread, waehrend ein StatusForm
	/// modal den Fortschritt zeigt.
	/// </summary>
	public class BackupManager
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(BackupManager));
		private const string TempBackup = "tempbackup.zip";
		private readonly ClassicDeskTimerConfiguration _classicDeskTimerConfiguration;
		private string _title = "DeskBackup";

		/// <param name="classicDeskTimerConfiguration">null when no configuration exists yet (install); then only
		/// Unzip(archive, dir, false) and CreateDeskTimerDirectories work</param>
		public BackupManager(ClassicDeskTimerConfiguration classicDeskTimerConfiguration)
		{
			_classicDeskTimerConfiguration = classicDeskTimerConfiguration;
		}

		/// <summary>
		/// The caption of the status window.
		/// </summary>
		public string Title
		{
			set { _title = value; }
		}

		/// <summary>
		/// Set for a migration: the unpacking replaces the current configuration, so Unzip first saves
		/// it as tempbackup.zip in the backup folder, and DoMigrate brings it back.
		/// </summary>
		public bool DelConfig { private get; set; }

		public ClassicDeskTimerConfiguration ClassicDeskTimerConfiguration
		{
			get { return _classicDeskTimerConfiguration; }
		}

		/// <summary>
		/// Restores a backup into the configuration folder.
		/// </summary>
		/// <returns>true when the archive was unpacked</returns>
		public bool Unzip(string archive)
		{
			return Unzip(archive, null, true);
		}

		/// <summary>
		/// Unpacks archive into destDir (null: the configuration folder).
		/// </summary>
		/// <param name="pruefen">true: only a valid Desk-Timer backup (CheckBackupArchiv) is unpacked</param>
		/// <returns>true when the archive was unpacked</returns>
		public bool Unzip(string archive, string destDir, bool pruefen)
		{
			if (string.IsNullOrEmpty(archive) || !File.Exists(archive))
			{
				MessageBox.Show("Das Archiv wurde nicht gefunden: " + archive, _title);
				return false;
			}
			if (pruefen && !IsBackupArchiv(archive))
			{
				MessageBox.Show("Die Datei ist kein gültiges Desk-Timer Backup: " + archive, _title);
				return false;
			}
			if (DelConfig)
			{
				Zip(TempBackupPath());
			}
			var t = new DtBackupZipThread(BackupData()) { ArchivName = archive, DestPath = destDir };
			Log.Info("Entpacke " + archive + " nach " + t.DestPath);
			Run(t, t.UnzipBackupArchiv);
			return true;
		}

		/// <summary>
		/// Creates the subfolders the Desk-Timer works with; the archives hold no empty folders.
		/// </summary>
		public void CreateDeskTimerDirectories(string dir)
		{
			foreach (var folder in new[] { "Backup", "Plugins", "temp" })
			{
				Directory.CreateDirectory(Path.Combine(dir, folder));
			}
		}

		/// <summary>
		/// Brings the data saved before the unpacking (tempbackup.zip, see DelConfig) into dir, over the
		/// default data.
		/// </summary>
		public void DoMigrate(string dir)
		{
			Log.Info("Migriere Daten nach " + dir);
			var t = new DtBackupZipThread(BackupData()) { ArchivName = TempBackupPath(), DestPath = dir };
			Run(t, t.UnzipBackupArchiv);
		}

		/// <summary>
		/// Writes "Backup vom YYYY.MM.DD.zip" into the backup folder.
		/// </summary>
		public void Zip()
		{
			if (HasBackupFolder())
				Zip(new DtBackupZipThread(BackupData()).GenerateBackupFilename());
		}

		public void ZipAs()
		{
			if (!HasBackupFolder())
				return;
			var t = new DtBackupZipThread(BackupData());
			using (var dialog = new SaveFileDialog())
			{
				dialog.Title = "Backup speichern unter...";
				dialog.Filter = "Desk-Timer Backup (*.zip)|*.zip";
				dialog.InitialDirectory = BackupFolder();
				dialog.FileName = Path.GetFileName(t.GenerateBackupFilename());
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					Zip(dialog.FileName);
				}
			}
		}

		/// <summary>
		/// Lets the user choose a backup and restores it.
		/// </summary>
		/// <returns>true when a backup was restored</returns>
		public bool GetBackupFileFromFileDialog()
		{
			using (var dialog = new OpenFileDialog())
			{
				dialog.Title = "Backup zurückspielen";
				dialog.Filter = "Desk-Timer Backup (*.zip)|*.zip";
				dialog.InitialDirectory = BackupFolder();
				return dialog.ShowDialog() == DialogResult.OK && Unzip(dialog.FileName);
			}
		}

		private void Zip(string archive)
		{
			Log.Info("Erzeuge Backup " + archive);
			var t = new DtBackupZipThread(BackupData()) { ArchivName = archive };
			Run(t, t.DoBackup);
		}

		/// <summary>
		/// Shows the status window until the job ends (it closes itself) or the user closes it.
		/// </summary>
		private void Run(DtBackupZipThread t, ThreadStart job)
		{
			using (var status = new StatusForm { Text = _title })
			{
				t.Status = status;
				var thread = new Thread(job);
				status.Shown += (sender, e) => thread.Start();
				status.ShowDialog();
				thread.Join();
			}
		}

		private BackupData BackupData()
		{
			return _classicDeskTimerConfiguration == null ? null : _classicDeskTimerConfiguration.BackupData;
		}

		/// <summary>
		/// A file that is no zip archive, or a damaged one, is no valid backup either.
		/// </summary>
		private static bool IsBackupArchiv(string archive)
		{
			try
			{
				return DtBackupZipThread.CheckBackupArchiv(archive);
			}
			catch (Exception ex)
			{
				Log.Warn("Archiv nicht lesbar: " + archive, ex);
				return false;
			}
		}

		/// <summary>
		/// Without a backup folder in the configuration no archive is written; the window's message says so.
		/// </summary>
		private bool HasBackupFolder()
		{
			if (!string.IsNullOrEmpty(BackupFolder()))
				return true;
			MessageBox.Show("Bitte setzen sie im Desk-Timer in den Einstellungen einen existieren Pfad für das Backup.", _title);
			return false;
		}

		private string BackupFolder()
		{
			return Properties.Settings.Default.BaseConfiguration.ReConvertDeskTimerConfigurationPath(BackupData().Path);
		}

		private string TempBackupPath()
		{
			return Path.Combine(BackupFolder(), TempBackup);
		}
	}
}
