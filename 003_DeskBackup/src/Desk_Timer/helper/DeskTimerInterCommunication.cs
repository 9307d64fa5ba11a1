using System;
using System.Diagnostics;
using System.IO;
using DeskTimer.net.Konfiguration;
using log4net;

namespace Desk_Timer.helper
{
	/// <summary>
	/// Spricht mit dem Desk-Timer Hauptprogramm DeskTimer.exe, das neben diesem Programm liegt:
	/// startet es und schickt ihm Auftraege, indem es mit einem Verb als Argument gestartet wird
	/// ("wallpaper": Hintergrundbild neu zeichnen, "reload": Termine neu laden).
	/// </summary>
	public class DeskTimerInterCommunication
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DeskTimerInterCommunication));

		/// <summary>
		/// The main program finds the configuration folder itself, the same one as baseconfiguration.
		/// </summary>
		public DeskTimerInterCommunication(BaseConfiguration baseconfiguration)
		{
		}

		/// <summary>
		/// Starts the main program after an installation or migration.
		/// </summary>
		public void StartDeskTimerFirstTime()
		{
			Start("");
		}

		public void WallpaperAktualisieren()
		{
			Send("wallpaper");
		}

		public void SendTermineChangedToDeskAlarm()
		{
			Send("reload");
		}

		/// <summary>
		/// A request that does not arrive is logged only: the restored data stay in place and the
		/// main program reads them at its next start.
		/// </summary>
		private void Send(string verb)
		{
			try
			{
				// Waits until the request is handled, so requests arrive one after the other.
				Start(verb).WaitForExit(10000);
			}
			catch (Exception ex)
			{
				Log.Warn("Desk-Timer nicht erreichbar (" + verb + ")", ex);
			}
		}

		private Process Start(string verb)
		{
			return Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeskTimer.exe"), verb) { UseShellExecute = false });
		}
	}
}
