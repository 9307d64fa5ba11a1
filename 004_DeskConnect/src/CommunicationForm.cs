using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DeskConnect.Properties;

namespace DeskConnect
{
	/// <summary>
	/// Unsichtbares Fenster der laufenden DeskConnect-Instanz. Ein weiterer Start übergibt ihm sein
	/// Verb (kein Verb, show, sync, quit, syncback) und endet. Unter Windows geht das Verb als
	/// registrierte Nachricht "DeskConnectSync" (Native) an dieses Fenster; unter Mono fehlt
	/// user32.dll, dort geht es über eine Verbindung auf 127.0.0.1, deren Port in einer Datei im
	/// BasePath steht.
	/// </summary>
	public class CommunicationForm : Form
	{
		/// <summary>
		/// Wert der Nachricht (wParam) bzw. das gesendete Byte.
		/// </summary>
		internal enum Verb { NONE = 0, SHOW = 1, SYNC = 2, QUIT = 3, SYNCBACK = 4 }

		private Verb startverb;
		private uint wm_deskconnect;
		private TcpListener listener;
		private MainForm mainform;
		private DeskConnectApplicationContext context;

		public MainForm DeskConnectWindow
		{
			set { mainform = value; }
		}

		/// <summary>
		/// Ohne Verb zeigt die erste Instanz ihr Fenster, mit syncback synchronisiert sie die
		/// Einträge für Desk-Timer-Änderungen, wie bei einem übergebenen Verb. show und sync führt
		/// Program selbst aus.
		/// </summary>
		public DeskConnectApplicationContext DeskConnectApplicationContext
		{
			set
			{
				context = value;
				if (startverb == Verb.NONE || startverb == Verb.SYNCBACK)
				{
					Receive(startverb);
				}
			}
		}

		private static bool IsMono
		{
			get { return Type.GetType("Mono.Runtime") != null; }
		}

		private static string PortFile
		{
			get { return Path.Combine(Settings.Default.BaseConfiguration.BasePath, "DeskConnect.port"); }
		}

		/// <summary>
		/// Returns false when a running instance took the verb over, so this process ends.
		/// updatecheck always runs in its own process. For syncback and updatecheck the settings
		/// are loaded here, since Program reads the offline mode and the proxy before any window
		/// exists; with the other verbs MainForm loads them.
		/// </summary>
		public bool InitializeAndCheck(string[] args)
		{
			string arg = (args != null && args.Length > 0) ? args[0] : "";
			startverb = arg.StartsWith("show") ? Verb.SHOW : arg == "sync" ? Verb.SYNC : arg == "quit" ? Verb.QUIT : arg == "syncback" ? Verb.SYNCBACK : Verb.NONE;

			if (arg != "updatecheck" && HandOver())
			{
				return false;
			}
			if (startverb == Verb.SYNCBACK || arg == "updatecheck")
			{
				try
				{
					new SettingsSerializer().LoadSettings(Settings.Default);
				}
				catch (Exception)
				{
					// MainForm lädt noch einmal und meldet den Fehler.
				}
			}
			return true;
		}

		/// <summary>
		/// Gives the verb to a running instance; if there is none, this instance gets ready to
		/// receive the verbs of later starts.
		/// </summary>
		private bool HandOver()
		{
			if (IsMono)
			{
				if (SendLocal(startverb))
				{
					return true;
				}
				if (startverb != Verb.QUIT)
				{
					ListenLocal();
				}
				return false;
			}

			try
			{
				Process other = DeskConnect.net.Program.RunningInstance();
				if (other != null)
				{
					new Native(other).ShowMinimizedZeroMainWindow((int)startverb);
					return true;
				}
				wm_deskconnect = Native.RegisterWindowMessage("DeskConnectSync");
				CreateHandle();
			}
			catch (Exception)
			{
				// Kein Zugriff auf den anderen Prozess oder kein user32.dll: diese Instanz läuft.
			}
			return false;
		}

		protected override void WndProc(ref Message m)
		{
			if (wm_deskconnect != 0 && m.Msg == (int)wm_deskconnect)
			{
				// BeginInvoke, damit SendMessage des anderen Prozesses sofort zurückkehrt.
				BeginInvoke(new Action<Verb>(Receive), (Verb)(int)m.WParam);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Führt das Verb eines weiteren Starts in dieser Instanz aus.
		/// </summary>
		private void Receive(Verb verb)
		{
			if (context == null || mainform == null)
			{
				return;
			}
			switch (verb)
			{
				case Verb.SYNC:
					context.DoDefaultSync(this, EventArgs.Empty);
					break;
				case Verb.QUIT:
					mainform.DoShutdown();
					break;
				case Verb.SYNCBACK:
					mainform.DoDeskTimerChangeSync();
					break;
				default:
					context.ShowConfig();
					break;
			}
		}

		/// <summary>
		/// Sends the verb to the instance whose port is in the port file. The instance answers with
		/// the same byte; a missing file, a closed port or another answer mean there is none.
		/// </summary>
		private static bool SendLocal(Verb verb)
		{
			try
			{
				int port = int.Parse(File.ReadAllText(PortFile));
				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 3000;
					stream.WriteByte((byte)verb);
					return stream.ReadByte() == (int)verb;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void ListenLocal()
		{
			try
			{
				listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				Directory.CreateDirectory(Path.GetDirectoryName(PortFile));
				File.WriteAllText(PortFile, ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
				CreateHandle();
				listener.BeginAcceptTcpClient(AcceptLocal, null);
			}
			catch (Exception)
			{
				// Ohne Übergabe läuft diese Instanz trotzdem.
			}
		}

		private void AcceptLocal(IAsyncResult ar)
		{
			try
			{
				using (TcpClient client = listener.EndAcceptTcpClient(ar))
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 3000;
					int verb = stream.ReadByte();
					if (verb >= 0)
					{
						stream.WriteByte((byte)verb);
						BeginInvoke(new Action<Verb>(Receive), (Verb)verb);
					}
				}
			}
			catch (Exception)
			{
				// Abgebrochene Verbindung: weiter warten.
			}
			try
			{
				listener.BeginAcceptTcpClient(AcceptLocal, null);
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
