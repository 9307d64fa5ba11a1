/*
 * Packs the Desk-Timer data folder into a zip backup, checks whether a zip holds a known version
 * marker, and unpacks an archive back into that folder. Callers set ArchivName, and optionally
 * DestPath and Status, before calling DoBackup or UnzipBackupArchiv, because both read these
 * properties instead of taking arguments. DoBackup walks the folder tree through the recursive
 * ZipSubdirectory, waits on locked files, and then checks the result with CheckBackupArchiv.
 * Unpacking holds each entry in memory, so a failed write can be retried from a dialog without
 * reading the zip stream again. Status is optional, and every use of it is null-checked.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DeskTimer.net.Konfiguration;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using log4net;

namespace DeskBackup.DeskBackup
{
	public class DtBackupZipThread
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Supplies the backup folder path (Path) and the exclusion test used while walking
		/// subfolders.
		/// </summary>
		private readonly BackupData _backupData;
		/// <summary>
		/// Full path of the zip to write, test or unpack. DoBackup, TestDeskTimerBackupArchiv and
		/// UnzipBackupArchiv all read it.
		/// </summary>
		public String ArchivName { get; set; }
		public StatusForm Status { get; set; }
		private String _destpath;
		public String DestPath
		{
			// A null value falls back to the configured base folder. That folder is what DoBackup
			// zips and where unpacking writes.
			get { return _destpath ?? Properties.Settings.Default.BaseConfiguration.BasePathDeskTimerConfiguration; }
			set { _destpath = value; }
		}

		public DtBackupZipThread(BackupData backupData)
		{
			_backupData = backupData;
		}

		public bool TestDeskTimerBackupArchiv()
		{
			Log.Debug("testDeskTimerBackupArchiv");

			// Checks whatever ArchivName holds at call time, so set it first.
			return CheckBackupArchiv(ArchivName);
		}

		/// <summary>
		/// Prueft ob das Zip-Archiv <paramref name="backuparchiv"/> ein korrektes Desk-Timer Backup ist.
		/// </summary>
		/// <param name="backuparchiv"></param>
		/// <returns></returns>
		public static bool CheckBackupArchiv(string backuparchiv)
		{
			var ret = false;
			if (File.Exists(backuparchiv))
			{
				using (var s = new ZipInputStream(File.OpenRead(backuparchiv)))
				{
					ZipEntry entry;
					while ((entry = s.GetNextEntry()) != null)
					{
						String fileName = Path.GetFileName(entry.Name);
						if (fileName != String.Empty)
						{
							// Entry names include their folder, so only a marker file at the top
							// level of the archive can match.
							if (entry.Name.StartsWith("DTVersion") && entry.Name.EndsWith(".txt"))
							{
								// Takes the three characters after the nine-character "DTVersion"
								// prefix. The shortest name that passes the test, "DTVersion.txt",
								// has 13 characters, so this cannot run past the end; there it
								// yields ".tx", which is not in the list.
								var version = entry.Name.Substring(9, 3);
								string[] versions = { "28.", "280", "274", "273", "271", "270", "265", "264", "263", "260", "255" };
								if (Array.IndexOf(versions, version) >= 0)
								{
									// One listed marker is enough, and the rest of the archive is
									// not read. A missing file or an archive with no such entry
									// returns false.
									ret = true;
									break;
								}
							}
						}
					}
				}
			}
			return ret;
		}

		public void DoBackup()
		{
			try
			{
				Log.Debug("doBackup");

				// Setze ZIP Thema
				log4net.MDC.Set("position", "backup");

				// hole daten
				var name = ArchivName;
				var destpath = DestPath;
				// Resolves the backup folder from _backupData. It is created here and then left
				// out of the zip, so archives never contain earlier archives.
				var fullconfigpath = Properties.Settings.Default.BaseConfiguration.ReConvertDeskTimerConfigurationPath(_backupData.Path);

				if (Status != null)
				{
					Status.ShowStatus("Erzeuge Backuppfad: " + fullconfigpath);
				}

				// Backuppfad erzeugen
				Directory.CreateDirectory(fullconfigpath);

				// File.Create overwrites an existing archive of the same name.
				using (ZipOutputStream s = new ZipOutputStream(File.Create(name)))
				{
					// Max level
					s.SetLevel(9);

					if (Status != null)
					{
						Status.ShowStatus("Packe Verzeichnis: " + destpath);
					}

					// destpath zippen
					ZipSubdirectory(s, destpath, fullconfigpath.TrimEnd(Path.DirectorySeparatorChar), 0);

					s.Finish();
					s.Close();
				}

				if (Status != null)
				{
					Status.ShowStatus("Prüfe erzeugte Backupdatei " + name);
				}

				// hardcode, hier wird die pruefung auf gueltiges Backup uebersprungen
				// da bei diesem backup keine Plugins vorhanden sind.
				if (!name.EndsWith("tempbackup.zip"))
				{
					// The stream is already closed here, so the finished file is reopened and
					// scanned for the version marker.
					if (TestDeskTimerBackupArchiv() == false)
					{
						Log.Error("Fehler beim Packen. Die Archivdatei ist nicht gültig.");

						if (Status != null)
						{
							Status.ShowStatus("Es ist ein Fehler beim Erstellen des Backups aufgetreten. Die Datei ist nicht gültig.");
						}
					}
					else
					{
						if (Status != null)
						{
							Status.SetEnded();
						}
					}
				}
				else
				{
					if (Status != null)
					{
						Status.SetEnded();
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, including one from File.Create or from the check, ends the run
				// here, and Status only shows the message.
				Log.Error("Fehler beim Packen", ex);
				Console.WriteLine("Exception during processing {0}", ex);

				if (Status != null)
				{
					Status.ShowStatus("Es ist ein Fehler beim Packen aufgetreten: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Adds the files of source, then recurses into its subfolders; level is the depth below
		/// DestPath, starting at 0. Entry names are paths relative to DestPath. A failure on one
		/// file or folder is logged and skipped, so the rest is still packed.
		/// </summary>
		private void ZipSubdirectory(ZipOutputStream s, string source, string backuppath, int level)
		{
			if (string.IsNullOrEmpty(source))
			{
				Log.Error("Sourcepfad ist leer (" + backuppath + ")");
				return;
			}

			Log.Debug("zipSubdirectory " + source);

			// not our backup
			if (!String.IsNullOrEmpty(backuppath))
			{
				// Case-insensitive prefix test, so any folder at or below the backup folder is
				// skipped.
				if (source.ToLower().StartsWith(backuppath.ToLower()))
				{
					return;
				}
			}

			var destpath = DestPath;

			if (string.IsNullOrEmpty(destpath))
			{
				Log.Error("Basispfad ist leer: " + destpath);
				return;
			}

			String[] files = Directory.GetFiles(source);
			var buffer = new byte[4096];

			// Relativen zum Destpath verzeichnispfad ermitteln
			String relativeSourcePath = source;
			if (relativeSourcePath.StartsWith(destpath))
			{
				relativeSourcePath = relativeSourcePath.Substring(destpath.Length);
			}

			foreach (String file in files)
			{
				try
				{
					String filename = Path.GetFileName(file);
					if (!string.IsNullOrEmpty(filename))
					{
						var entry = new ZipEntry(Path.Combine(relativeSourcePath, filename));

						// setzte aktuelles Datum als Erstellungsdatum
						entry.DateTime = DateTime.Now;

						if (Status != null)
						{
							Status.ShowStatus("Packe Datei: " + filename + " (" + file + ")");
						}

						// hole fileinfo vorm kopieren
						var info = new FileInfo(file);

						// Probes up to 99 times (i runs from 1 to 99) and sleeps 2 s after each
						// locked probe. A file that stays locked holds up the walk for about 198
						// s, and then the open is tried anyway.
						const int maxWait = 100;
						for (var i = 1; i < maxWait; i++)
						{
							if (!IsFileLocked(info))
							{
								break;
							}

							if (Status != null)
							{
								Status.ShowStatus("Datei in Benutzung. Warte 2s. " + i + ". Versuch (von " + maxWait + ").: " + filename + " (" + file + ")");
							}

							Thread.Sleep(2000);
						}

						using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							// The entry is opened only once the file is open. If opening fails, the
							// catch below logs it and the file is left out instead of packed empty.
							s.PutNextEntry(entry);
							int sourceBytes;
							do
							{
								sourceBytes = fileStream.Read(buffer, 0, buffer.Length);
								s.Write(buffer, 0, sourceBytes);
							}
							while (sourceBytes > 0);
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(file))
						{
							if (Status != null)
							{
								Status.ShowStatus("Ungültige Datei: " + filename);
							}

							Log.Error("Ungültige Datei: " + filename);
						}
					}
				}
				catch (Exception ex)
				{
					Log.Error("Fehler beim komprimieren von Datei " + file, ex);
				}
			}

			String[] directories = Directory.GetDirectories(source);

			for (var i = 0; i < directories.Length; i++)
			{
				try
				{
					relativeSourcePath = directories[i];

					if (Status != null)
					{
						Status.ShowStatus("Packe Verzeichnis: " + relativeSourcePath);
					}

					if (relativeSourcePath.StartsWith(destpath))
						relativeSourcePath = relativeSourcePath.Substring(destpath.Length);

					// The exclusion test gets the path relative to DestPath, not the full path.
					if (_backupData.IsExcluded(relativeSourcePath))
					{
						continue;
					}

					// backup verzeichnis enthaelt das backup, macht keinen sinn das mit zu kopieren, oder?
					// wir haben das "Backup" Verzeichnis, sonst ist das Backup doppelt gezippt
					if (level == 0 && relativeSourcePath.ToLower() == "backup")
					{
						// Because of the level check, a folder named backup deeper in the tree is
						// still packed.
						continue;
					}
					// The log folder holds the programs' open log files, which a restore could not
					// overwrite.
					if (directories[i] == Path.GetDirectoryName(Properties.Settings.Default.BaseConfiguration.LogPath))
						continue;
					// backuppath is passed on unchanged, so the skip test applies at every depth.
					ZipSubdirectory(s, directories[i], backuppath, level + 1);
				}
				catch (Exception ex)
				{
					Log.Error("Fehler beim komprimieren von Ordner" + relativeSourcePath, ex);
				}
			}
		}

		private static bool IsInsideDirectory(string basePath, string entryName)
		{
			// An empty base is resolved as the current directory.
			var fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
			if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				// The appended separator stops a sibling such as "C:\dtx" from passing as inside
				// "C:\dt".
				fullBase += Path.DirectorySeparatorChar;
			}
			// GetFullPath collapses ".." segments, so an entry "..\x.txt" under "C:\dt\" resolves
			// to "C:\x.txt" and fails the prefix test. A rooted entry name replaces the base in
			// Path.Combine and is judged the same way.
			var fullPath = Path.GetFullPath(Path.Combine(fullBase, entryName));
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Locked means a read open that lets others read and write fails with an IOException, i.e.
		/// another process holds the file exclusively. The probe stream is closed at once.
		/// </summary>
		protected virtual bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;

			try
			{
				stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}

			//file is not locked
			return false;
		}

		public String GenerateBackupFilename()
		{
			var now = DateTime.Now;

			// Month and day are zero-padded to two digits, so month 3 and day 7 give ".03.07.zip".
			// The "Backup vom" prefix matches the file filter in MainMenu.
			var backup = "Backup vom " + now.Year + ".";
			if (now.Month <= 9)
				backup += "0";
			backup += now.Month;
			backup += ".";
			if (now.Day <= 9)
				backup += "0";
			backup += now.Day;
			backup += ".zip";

			var fullconfigpath = Properties.Settings.Default.BaseConfiguration.ReConvertDeskTimerConfigurationPath(_backupData.Path);
			// Places the name in the backup folder, the same folder DoBackup leaves out of the
			// zip.
			return Path.Combine(fullconfigpath, backup);
		}

		public void UnzipBackupArchiv()
		{
			try
			{
				// Setze ZIP Thema
				log4net.MDC.Set("position", "unzip");

				Log.Debug("unzipBackupArchiv");

				var name = ArchivName;
				var destpath = DestPath;

				if (Status != null)
				{
					Status.ShowStatus("Entpacke Archiv: " + name);
				}

				// While true, the loop body runs again for the same entry without advancing the
				// stream.
				bool retry = false;
				using (var s = new ZipInputStream(File.OpenRead(name)))
				{
					ZipEntry entry = null;
					byte[] entryData = null;
					// Short-circuit evaluation skips GetNextEntry on a retry, so entry stays the
					// one that failed.
					while (retry || (entry = s.GetNextEntry()) != null)
					{
						if (!retry)
						{
							// Cached bytes are dropped only for a new entry. On a retry, the bytes
							// read before the failure are reused, because the zip stream cannot
							// deliver them again.
							entryData = null;
						}
						retry = false;
						var directoryName = Path.GetDirectoryName(entry.Name);
						var fileName = Path.GetFileName(entry.Name);
						try
						{
							// Eintraege ausserhalb des Zielverzeichnisses werden uebersprungen
							if (!IsInsideDirectory(destpath, entry.Name))
							{
								Log.Error("Ungültiger Eintrag im Archiv: " + entry.Name);
								if (Status != null)
								{
									Status.ShowStatus("Ungültiger Eintrag im Archiv: " + entry.Name);
								}
								// continue goes to the loop condition with retry false, so this
								// entry is skipped and the next one is read.
								continue;
							}

							// create directory
							if (!string.IsNullOrEmpty(directoryName))
							{
								Directory.CreateDirectory(Path.Combine(destpath, directoryName));
							}

							if (fileName != String.Empty)
							{
								// decompress file content
								String filepath = Path.Combine(destpath, entry.Name);
								if (Status != null)
								{
									Status.ShowStatus("Entpacke Datei: " + entry.Name + " nach " + filepath);
								}

								// The whole entry is read into memory before the target file is
								// created.
								if (entryData == null)
								{
									using (var entryBuffer = new MemoryStream())
									{
										var data = new byte[2048];
										while (true)
										{
											var size = s.Read(data, 0, data.Length);

											if (size > 0)
											{
												entryBuffer.Write(data, 0, size);
											}
											else
											{
												break;
											}
										}
										entryData = entryBuffer.ToArray();
									}
								}

								// File.Create truncates an existing file, so restored files
								// replace the current ones.
								using (var streamWriter = File.Create(filepath))
								{
									streamWriter.Write(entryData, 0, entryData.Length);
								}
							}
						}
						catch (Exception ex)
						{
							DialogResult ret = MessageBox.Show("Folgender Fehler ist aufgetreten" + "\r\n\r\n" + ex.Message + "\r\n\r\n" + "Sie können den Fehler ignorieren, nochmal versuchen oder abbrechen.", "Fehler bei der Migration", MessageBoxButtons.AbortRetryIgnore);

							// Ignore leaves retry false, which skips the entry and goes on. Abort
							// rethrows to the outer catch, which logs the error.
							if (ret == DialogResult.Retry)
							{
								retry = true;
							}
							else if (ret == DialogResult.Abort || ret == DialogResult.Cancel)
							{
								// pass trough
								throw;
							}
						}
					}
					s.Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error("Fehler beim Auspacken", ex);
				Console.WriteLine("Exception during processing {0}", ex);
			}
			finally
			{
				// Runs after success, abort or any other failure.
				if (Status != null)
				{
					Status.SetEnded();
				}
			}
		}
	}
}
