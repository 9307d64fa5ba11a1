/*
 * Application entry point. A CommunicationForm first decides through InitializeAndCheck whether
 * this instance goes on; if not, it is closed. Only the first argument selects the mode.
 * "updatecheck" shows the update dialog and may launch the setup. "syncback" quits early when
 * offline or when no sync entry runs automatically. Otherwise the code configures a rolling
 * log4net file, builds MainForm and DeskConnectApplicationContext, hands both to the communication
 * form, optionally opens the configuration or runs one sync, and then runs the message loop. Any
 * exception is logged and shown, and the tray icon is hidden.
 */
using System;
using System.Windows.Forms;
using DeskConnect.update;
using System.Reflection;
using log4net;
using log4net.Repository.Hierarchy;
using DeskConnect.Properties;
using log4net.Config;
using System.Diagnostics;

namespace DeskConnect.net
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(String[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Kept in a static field so the form stays referenced while the application runs.
			commform = new CommunicationForm();

			if (commform.InitializeAndCheck(args))
			{
				// Each flag needs an exact match on args[0]; the "show" prefix is checked
				// separately further down.
				bool syncnow = (args != null && args.Length > 0 && args[0] == "sync");
				bool mustquit = (args != null && args.Length > 0 && args[0] == "quit");
				bool syncback = (args != null && args.Length > 0 && args[0] == "syncback");
				bool updatecheck = (args != null && args.Length > 0 && args[0] == "updatecheck");

				if (updatecheck)
				{
					// On Yes with a setup path, the setup is started. Main then returns without
					// opening the main window.
					CheckUpdate m = new CheckUpdate();
					// Entsprechend der Abfrage im Updater arbeiten
					if (m.ShowDialog() == DialogResult.Yes)
					{
						if (m.StartSetupPath != null)
						{
							Process.Start(m.StartSetupPath);
						}
					}
				}
				else
				{
					MainForm mainform = null;
					if (syncback)
					{
						// Falls offline, dann direkt raus...
						// Falls kein Kanal auf automatisch gestellt ist, dann auch sofort raus...
						if (Settings.Default.offlinemodusaktiv)
						{
							// Offline Modus
							mustquit = true;
						}
						else
						{
							// Alles vorher normal laden und dann gleich danach sofort raus...
							// aber nur, wenn auch ein Sync durchgeführt wird...
							// Dieser syncback wird ja auch durchgeführt, wenn z.B. DeskTimer neue Eintraege hat.
							mustquit = true;
							// Built here so that the check below and the later run share one
							// MainForm instead of creating a second one.
							mainform = new MainForm();
							foreach (SyncEntrySettings settings in Settings.Default.SyncSettings)
							{
								// One entry with DT update, interval or time sync is enough to
								// keep running. If none of the three is set on any entry, mustquit
								// stays true and Main returns.
								if (settings.Data.SyncTimerData.IsDTUpdateSync || settings.Data.SyncTimerData.IsSyncIntervall || settings.Data.SyncTimerData.IsSyncTime )
								{
									mustquit = false;
								}
							}
						}
					}

					if (!mustquit)
					{
						Hierarchy hierarchy =
							(Hierarchy) LogManager.GetRepository();
						Logger root = hierarchy.Root;
						root.Level = log4net.Core.Level.Warn;

						log4net.Appender.RollingFileAppender appender = new log4net.Appender.RollingFileAppender();
						appender.Layout = new log4net.Layout.PatternLayout("%d{dd.MM.yyyy HH:mm:ss} [%thread] %-5level - %message [%logger, %X{position}]%newline");
						appender.File = Settings.Default.BaseConfiguration.LogPath;
						appender.AppendToFile = true;
						// The file rolls at 1,000,000 bytes and keeps 5 backups. StaticLogFileName
						// keeps writing to the same LogPath name.
						appender.MaximumFileSize = "1000000";
						appender.MaxSizeRollBackups = 5;
						appender.StaticLogFileName = true;
						appender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;

						// ActivateOptions must run after all properties are set and before the
						// appender is attached.
						appender.ActivateOptions();
						BasicConfigurator.Configure(hierarchy, appender);

						root.Level = log4net.Core.Level.Warn;

						log4net.ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
						// The "position" value fills %X{position} in the layout pattern above.
						MDC.Set("position", "Startup");
						log.Debug("DeskConnect wird gestartet");

						if (mainform == null)
						{
							mainform = new MainForm();
						}
						// The communication form gets both the window and the context, so requests
						// reaching it can act on this instance.
						DeskConnectApplicationContext context = new DeskConnectApplicationContext(mainform);
						commform.DeskConnectWindow = mainform;
						commform.DeskConnectApplicationContext = context;
						try
						{
							// Any first argument starting with "show" opens the configuration; an
							// optional second argument is passed to ShowConfig.
							if (args != null && args.Length >= 1 && args[0].StartsWith("show"))
							{
								if (args.Length > 1)
								{
									context.ShowConfig(args[1]);
								}
								else
								{
									context.ShowConfig();
								}
							}
							else
							{
								if (syncnow)
								{
									// Mit Sound einmal ausfuehren!
									context.DoDefaultSync(null, null);
								}
							}
							// Blocks until the context exits; the icon is hidden afterwards so it
							// does not stay in the tray.
							Application.Run(context);
							context.HideIcon();
						}
						catch (System.SystemException ex)
						{
							// Both catch blocks do the same thing: log, show the message plus the
							// inner exception's message when there is one, and hide the icon.
							if (ex.InnerException == null)
							{
								log.Error("Allgemeiner Fehler", ex);
								MessageBox.Show("Programm wird wegen Fehler beendet:\r\n\r\n  " + ex.Message);
								if (context != null)
								{
									context.HideIcon();
								}
							}
							else
							{
								log.Error("Allgemeiner Fehler", ex);
								MessageBox.Show("Programm wird wegen Fehler beendet:\r\n\r\n  " +
												ex.Message + "\r\n\r\n  " + ex.InnerException.Message);
								if (context != null)
								{
									context.HideIcon();
								}
							}
						}
						catch (Exception ex)
						{
							if (ex.InnerException == null)
							{
								log.Error("Allgemeiner Fehler", ex);
								MessageBox.Show("Programm wird wegen Fehler beendet:\r\n\r\n  " + ex.Message);
								if (context != null)
								{
									context.HideIcon();
								}
							}
							else
							{
								log.Error("Allgemeiner Fehler", ex);
								MessageBox.Show("Programm wird wegen Fehler beendet:\r\n\r\n  " +
												ex.Message + "\r\n\r\n  " + ex.InnerException.Message);
								
								if (context != null)
								{
									context.HideIcon();
								}

							}
						}
					}
				}
			}
			else
			{
				// This instance does not continue: the form is closed and the reference cleared,
				// and Main returns.
				commform.Close();
				commform = null;
			}
		}

		/// <summary>
		/// Finds another process with the same process name and main module name, excluding this
		/// one by Id. Returns the first match, or null.
		/// </summary>
		public static Process RunningInstance()
		{
			Process[] RunningProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
			String ModuleName = Process.GetCurrentProcess().MainModule.ModuleName;

			for (int i = 0; i < RunningProcesses.Length; i++)
			{
				if (RunningProcesses[i].Id != Process.GetCurrentProcess().Id &&
					(RunningProcesses[i].MainModule.ModuleName == ModuleName))
					return RunningProcesses[i];
			}
			return null;
		}


		/// <summary>
		/// Die Handle für den einzigen Zugriff auf DeskConnect Hauptfenster
		/// (Taskitem im Bar) aus einer (anderen) DeskConnect-Instanz
		/// </summary>
		private static CommunicationForm commform;
	}






}
