using System;
using System.Windows.Forms;
using DeskConnect.Properties;

namespace DeskConnect
{
	/// <summary>
	/// Läuft, solange DeskConnect läuft: das Symbol im Infobereich mit seinem Menü (jetzt
	/// synchronisieren, öffnen, Offline-Modus, beenden). Das Hauptfenster wird nur versteckt, nicht
	/// geschlossen; es startet hier seine Zeitsteuerung.
	/// </summary>
	public class DeskConnectApplicationContext : ApplicationContext
	{
		private readonly MainForm mainform;
		private readonly NotifyIcon notifyicon;
		private readonly ToolStripMenuItem offlineitem;

		public DeskConnectApplicationContext(MainForm mainform)
		{
			this.mainform = mainform;

			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripItem dosync = menu.Items.Add(Sprache.traybar_dosync, null, DoDefaultSync);
			dosync.ToolTipText = Sprache.traybar_dosync_tt;
			menu.Items.Add(Sprache.traybar_start, null, delegate { ShowConfig(); }).Font = new System.Drawing.Font(menu.Font, System.Drawing.FontStyle.Bold);
			offlineitem = new ToolStripMenuItem(Sprache.traybar_offline, null, delegate { mainform.SetOfflineMode(!Settings.Default.offlinemodusaktiv); });
			menu.Items.Add(offlineitem);
			menu.Items.Add(new ToolStripSeparator());
			menu.Items.Add(Sprache.traybar_exit, null, ExitClick);
			menu.Opening += delegate { offlineitem.Checked = Settings.Default.offlinemodusaktiv; };

			notifyicon = new NotifyIcon();
			notifyicon.Icon = Resources.mainicon;
			notifyicon.Text = "DeskConnect";
			notifyicon.ContextMenuStrip = menu;
			notifyicon.DoubleClick += delegate { ShowConfig(); };
			notifyicon.Visible = true;

			mainform.StartScheduler();
		}

		/// <summary>
		/// Runs every active entry that is part of the default sync (the "sync" verb, the tray menu).
		/// </summary>
		public void DoDefaultSync(object sender, EventArgs e)
		{
			mainform.DoDefaultSync();
		}

		public void ShowConfig()
		{
			mainform.Show();
			if (mainform.WindowState == FormWindowState.Minimized)
			{
				mainform.WindowState = FormWindowState.Normal;
			}
			mainform.Activate();
		}

		/// <summary>
		/// Opens the window at the entry with this id or name ("show x").
		/// </summary>
		public void ShowConfig(string entry)
		{
			ShowConfig();
			mainform.SelectItem(entry);
		}

		public void HideIcon()
		{
			notifyicon.Visible = false;
		}

		private void ExitClick(object sender, EventArgs e)
		{
			if (MessageBox.Show(Sprache.traybar_exit_confirmation, Sprache.traybar_exit_confirmation_title,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				mainform.DoShutdown();
			}
		}
	}
}
