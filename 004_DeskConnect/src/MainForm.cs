using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeskConnect.controls;
using DeskConnect.DeskTimerLibrary;
using DeskConnect.desktimerserversync;
using DeskConnect.Properties;
using DeskConnect.SyncFormulare.DeskConnectOnline;
using DeskConnect.SyncFormulare.DeskTimerServerSync;
using DeskConnect.SyncFormulare.filesync;
using DeskConnect.SyncFormulare.GoogleSync;
using DeskConnect.SyncFormulare.OutlookSync;
using DeskConnect.SyncFormulare.UrlSync;
using DeskConnect.synctimer;
using DeskConnect.update;
using DeskTimer.Utils;
using log4net;

namespace DeskConnect
{
	/// <summary>
	/// Hauptfenster: die Liste der Synchronisierungen mit ihren Aktionen, die Warteliste und das
	/// Protokoll. Lädt die Einstellungen beim Erzeugen und speichert sie nach jeder Änderung. Die
	/// Einträge der Warteliste laufen nacheinander in einem eigenen Thread; ein Timer startet die
	/// automatischen Synchronisierungen.
	/// </summary>
	public class MainForm : Form, ISyncEntryEditor, IExit
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private MyListView listView;
		private TextBox textBox_log;
		private TextBox textBox_errors;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripStatusLabel toolStripStatusLabel2;
		private ToolStripStatusLabel toolStripStatusLabel_cancel;
		private ToolStripProgressBar progressBar;
		private ToolStripMenuItem offlineMenuItem;
		private ToolStripButton offlineButton;
		private ToolStripMenuItem[] libraryMenuItems;
		private ToolStripMenuItem standardContextItem;
		private System.Windows.Forms.Timer scheduler;
		private System.Windows.Forms.Timer progresstimer;

		/// <summary>
		/// Also serves as the lock for current and syncrunning, which the sync thread and the UI
		/// thread share.
		/// </summary>
		private readonly List<SyncListEntry> waitlist = new List<SyncListEntry>();
		private SyncListEntry current;
		private bool syncrunning;
		/// <summary>
		/// While set, ListViewItemCheck ignores the checks that RefreshList itself sets.
		/// </summary>
		private bool refreshing;
		/// <summary>
		/// Once set, the sync thread stops before its next entry and OnFormClosing lets the window
		/// close.
		/// </summary>
		private bool shutdown;

		public MainForm()
		{
			InitializeComponent();
			LanguageProperties.GetInstance().localizeForm(this, "main", new ToolTip());
			toolStripStatusLabel1.Text = Sprache.main_toolStripStatusLabel1;
			toolStripStatusLabel2.Text = "";
			toolStripStatusLabel_cancel.Text = Sprache.main_toolStripStatusLabel_cancel;
			toolStripStatusLabel_cancel.ToolTipText = Sprache.main_toolStripStatusLabel_cancel_tt;
			standardContextItem.Text = Sprache.main_contextMenuItem_standard;

			try
			{
				// A failed load is reported and the list is still built from whatever the settings
				// hold.
				new SettingsSerializer().LoadSettings(Settings.Default);
			}
			catch (Exception ex)
			{
				Log.Error("Einstellungen konnten nicht geladen werden", ex);
				MessageBox.Show(ex.Message, Sprache.global_error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			RefreshList();
			// Der Sync-Thread meldet sich über BeginInvoke, auch solange das Fenster noch nie gezeigt wurde.
			CreateHandle();
		}

		#region Aufbau

		private void InitializeComponent()
		{
			Text = "DeskConnect";
			Icon = Resources.mainicon;
			Size = new System.Drawing.Size(720, 440);
			StartPosition = FormStartPosition.CenterScreen;

			MenuStrip menuStrip = new MenuStrip();
			ToolStripMenuItem neu = Item("menu_neuToolStripMenuItem", null, null);
			foreach (string[] t in new string[][] {
				new[] { "menu_dateiTermineToolStripMenuItem", "AppFile" }, new[] { "menu_dateiAufgabenToolStripMenuItem", "TodoFile" },
				new[] { "menu_urlTermineToolStripMenuItem", "AppUrl" }, new[] { "menu_uRLToolStripMenuItem1", "TodoUrl" },
				new[] { "menu_outlookTermineToolStripMenuItem", "AppOutlook" }, new[] { "menu_outlookAufgabenToolStripMenuItem", "TodoOutlook" },
				new[] { "menu_googleKlaneToolStripMenuItem", "GoogleCalendar" }, new[] { "menu_deskTimerServerToolStripMenuItem1", "DTServer" },
				new[] { "menu_deskConnectOnlineTermineToolStripMenuItem", "AppDco" }, new[] { "menu_deskConnectOnlineAufgabenToolStripMenuItem", "TodoDco" } })
			{
				string type = t[1];
				neu.DropDownItems.Add(Item(t[0], null, delegate { CallNewEntry(CreateEntry(type)); }));
			}
			offlineMenuItem = Item("menu_offlinemodusAktivierenToolStripMenuItem", null, OfflineClick);
			menuStrip.Items.Add(Item("menu_dateiToolStripMenuItem", null, null, neu,
				Item("menu_bearbeitenToolStripMenuItem", Resources.edit, EditClick),
				Item("menu_löschenToolStripMenuItem", Resources.garbage, DeleteClick),
				Item("menu_historieLöschenToolStripMenuItem", Resources.history_delete, ClearHistoryClick),
				new ToolStripSeparator(),
				Item("menu_einstellungenAufrufenToolStripMenuItem", Resources.preferences_edit, PropertiesClick),
				offlineMenuItem,
				new ToolStripSeparator(),
				Item("menu_beendenToolStripMenuItem", Resources.exit, ExitClick)));
			menuStrip.Items.Add(Item("menu_synchronisierungToolStripMenuItem", null, null,
				Item("menu_startenToolStripMenuItem", Resources.recycle_play, SyncClick),
				Item("menu_startdefaultsync", Resources.selection_recycle, delegate { DoDefaultSync(); }),
				new ToolStripSeparator(),
				Item("menu_activateToolStripMenuItem", null, delegate { SetActive(true); }),
				Item("menu_deactivateToolStripMenuItem", null, delegate { SetActive(false); }),
				Item("menu_alsStandardSetzenToolStripMenuItem", null, delegate { SetDefault(true); }),
				Item("menu_standardZuruecksetzenToolStripMenuItem", null, delegate { SetDefault(false); })));
			libraryMenuItems = new ToolStripMenuItem[4];
			for (int i = 0; i < 4; i++)
			{
				int nr = i + 1;
				libraryMenuItems[i] = Item("menu_viewdesktimerlibrary" + (i == 0 ? "" : "_" + nr), Resources.calendar, delegate { OpenLibrary(nr); });
			}
			menuStrip.Items.Add(Item("menu_view", null, null, libraryMenuItems));
			menuStrip.Items.Add(Item("menu_hilfeToolStripMenuItem", null, null,
				Item("nachUpdatesSuchenToolStripMenuItem", Resources.download, UpdateClick)));

			ToolStrip toolStrip = new ToolStrip();
			toolStrip.Name = "toolStrip1";
			offlineButton = Button("toolButton_offline", Resources.earth_view, OfflineClick);
			toolStrip.Items.AddRange(new ToolStripItem[] {
				Button("toolButton_newselect", Resources.document_plain_new, NewSelectClick),
				Button("toolButton_edit", Resources.edit, EditClick),
				Button("toolButton_clear", Resources.garbage, DeleteClick),
				Button("toolStripButton_clearhistory", Resources.history_delete, ClearHistoryClick),
				new ToolStripSeparator(),
				Button("toolButton_play", Resources.recycle_play, SyncClick),
				Button("toolButton_syncdefaultentries", Resources.selection_recycle, delegate { DoDefaultSync(); }),
				new ToolStripSeparator(),
				Button("toolStripButton_moveUp", Resources.arrow_up_blue, delegate { MoveSelected(-1); }),
				Button("toolStripButton_moveDown", Resources.arrow_down_blue, delegate { MoveSelected(1); }),
				new ToolStripSeparator(),
				Button("toolButton_DeskTimerLibrary", Resources.calendar, delegate { OpenLibrary(1); }),
				Button("toolButton_properties", Resources.preferences_edit, PropertiesClick),
				offlineButton,
				Button("toolButton_exit", Resources.exit, ExitClick) });

			listView = new MyListView();
			listView.Name = "listView";
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.HideSelection = false;
			listView.CheckBoxes = true;
			listView.Columns.Add("", 160);
			listView.Columns.Add("", 140);
			listView.Columns.Add("", 60);
			listView.Columns.Add("", 130);
			listView.Columns.Add("", 190);
			listView.DoubleClick += EditClick;
			listView.ItemCheck += ListViewItemCheck;
			standardContextItem = new ToolStripMenuItem("", null, delegate { SetDefault(!standardContextItem.Checked); });
			listView.ContextMenuStrip = new ContextMenuStrip();
			listView.ContextMenuStrip.Items.Add(standardContextItem);
			listView.ContextMenuStrip.Opening += delegate(object s, System.ComponentModel.CancelEventArgs e)
			{
				e.Cancel = Selected == null;
				standardContextItem.Checked = Selected != null && Selected.Data.SyncTimerData.IsDefaultSync;
			};

			textBox_log = LogBox();
			textBox_errors = LogBox();

			TabControl tabControl = new TabControl();
			tabControl.Dock = DockStyle.Fill;
			tabControl.TabPages.Add(Page("tabPage1", listView));
			tabControl.TabPages.Add(Page("tabPage2", textBox_log));
			tabControl.TabPages.Add(Page("tabPage3", textBox_errors));

			StatusStrip statusStrip = new StatusStrip();
			toolStripStatusLabel1 = new ToolStripStatusLabel();
			toolStripStatusLabel1.Spring = true;
			toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			toolStripStatusLabel2 = new ToolStripStatusLabel();
			progressBar = new ToolStripProgressBar();
			progressBar.Visible = false;
			toolStripStatusLabel_cancel = new ToolStripStatusLabel();
			toolStripStatusLabel_cancel.IsLink = true;
			toolStripStatusLabel_cancel.Visible = false;
			toolStripStatusLabel_cancel.Click += CancelClick;
			statusStrip.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, progressBar, toolStripStatusLabel_cancel, toolStripStatusLabel2 });

			Controls.Add(tabControl);
			Controls.Add(toolStrip);
			Controls.Add(menuStrip);
			Controls.Add(statusStrip);
			MainMenuStrip = menuStrip;

			progresstimer = new System.Windows.Forms.Timer();
			progresstimer.Interval = 500;
			progresstimer.Tick += ProgressTick;
			scheduler = new System.Windows.Forms.Timer();
			scheduler.Interval = 15000;
			scheduler.Tick += delegate { CheckTimers(); };
		}

		private static ToolStripMenuItem Item(string name, System.Drawing.Image image, EventHandler click, params ToolStripItem[] children)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(name, image, click);
			item.Name = name;
			item.DropDownItems.AddRange(children);
			return item;
		}

		private static ToolStripButton Button(string name, System.Drawing.Image image, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton(null, image, click, name);
			button.DisplayStyle = ToolStripItemDisplayStyle.Image;
			return button;
		}

		private static TextBox LogBox()
		{
			TextBox box = new TextBox();
			box.Multiline = true;
			box.ReadOnly = true;
			box.ScrollBars = ScrollBars.Both;
			box.WordWrap = false;
			box.Dock = DockStyle.Fill;
			return box;
		}

		private static TabPage Page(string name, params Control[] controls)
		{
			TabPage page = new TabPage();
			page.Name = name;
			page.Controls.AddRange(controls);
			return page;
		}

		#endregion

		#region Liste

		/// <summary>
		/// The entry of the first selected row, or null when nothing is selected.
		/// </summary>
		private SyncEntrySettings Selected
		{
			get { return listView.SelectedItems.Count > 0 ? (SyncEntrySettings)listView.SelectedItems[0].Tag : null; }
		}

		/// <summary>
		/// An entry is active when one of its sync types is.
		/// </summary>
		internal static bool IsActive(SyncEntrySettings entry)
		{
			foreach (SyncTypeData synctype in entry.Data.SyncTypes.Values)
			{
				if (synctype.Active)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// DateTime.MinValue when no type has synced yet; TimeText shows that as empty.
		/// </summary>
		private static DateTime LastSync(SyncEntrySettings entry)
		{
			DateTime last = DateTime.MinValue;
			foreach (SyncTypeData synctype in entry.Data.SyncTypes.Values)
			{
				if (synctype.LastSync > last)
				{
					last = synctype.LastSync;
				}
			}
			return last;
		}

		/// <summary>
		/// Art des Eintrags aus dem Namen seiner Datenklasse, z.B. SyncEntryDataTodoFile: "Datei (Aufgaben)".
		/// </summary>
		private static string TypeText(SyncEntrySettings entry)
		{
			string name = entry.Data.GetType().Name.Replace("SyncEntryData", "");
			string kind = name.StartsWith("App") ? name.Substring(3) : name.StartsWith("Todo") ? name.Substring(4) : name;
			// DTServer and Dco use other resource names. A kind without a resource is shown as it
			// is.
			string text = Sprache.ResourceManager.GetString(kind == "DTServer" ? "global_DeskTimerServer" : kind == "Dco" ? "global_DeskConnectOnline" : "global_" + kind) ?? kind;
			if (kind != name)
			{
				text += " (" + (name.StartsWith("App") ? Sprache.sprev_type_0 : Sprache.sprev_type_1) + ")";
			}
			return text;
		}

		private static string TimeText(DateTime time)
		{
			if (time == DateTime.MinValue)
			{
				return "";
			}
			if (time.Date == DateTime.Today)
			{
				return time.ToShortTimeString();
			}
			if (time.Date == DateTime.Today.AddDays(1))
			{
				return Sprache.global_tomorrow + " " + time.ToShortTimeString();
			}
			return time.ToShortDateString() + " " + time.ToShortTimeString();
		}

		private static string DirectionText(SyncEntrySettings entry)
		{
			SyncEntryData.SyncTypeEnum type = entry.Data.SyncType;
			// Any value other than IN and OUT is shown as "both".
			return type == SyncEntryData.SyncTypeEnum.IN ? Sprache.syncrichtung_in_short :
				type == SyncEntryData.SyncTypeEnum.OUT ? Sprache.syncrichtung_out_short : Sprache.syncrichtung_both_short;
		}

		/// <summary>
		/// Running or waiting, part of the default sync, the next automatic sync.
		/// </summary>
		private string StateText(SyncEntrySettings entry, DateTime nextsync)
		{
			List<string> state = new List<string>();
			// Locked because the sync thread changes current and the wait list.
			lock (waitlist)
			{
				if (current != null && current.SyncEntrySettings == entry)
				{
					state.Add(Sprache.global_issyncing_title);
				}
				else if (waitlist.Exists(e => e.SyncEntrySettings == entry))
				{
					state.Add(Sprache.main_waitlist);
				}
			}
			if (entry.Data.SyncTimerData.IsDefaultSync)
			{
				state.Add(Sprache.global_default);
			}
			if (nextsync != DateTime.MinValue)
			{
				state.Add(Sprache.main_nextsync + " " + TimeText(nextsync));
			}
			return String.Join(", ", state.ToArray());
		}

		/// <summary>
		/// Baut die Liste, die Warteliste und die Menüzustände neu auf; die Auswahl bleibt erhalten.
		/// </summary>
		internal void RefreshList()
		{
			SyncEntrySettings selected = Selected;
			// Set before any item is added, since setting Checked raises ItemCheck.
			refreshing = true;
			listView.BeginUpdate();
			listView.Items.Clear();
			// The earliest next sync of the active background entries; MaxValue means none and
			// leaves the label empty.
			DateTime next = DateTime.MaxValue;
			foreach (SyncEntrySettings entry in Settings.Default.SyncSettings)
			{
				SyncTimerData timer = entry.Data.SyncTimerData;
				DateTime nextsync = timer.IsBackgroundSync ? timer.NextAutoSync : DateTime.MinValue;
				ListViewItem item = new ListViewItem(new string[] { entry.Data.Name, TypeText(entry), DirectionText(entry), TimeText(LastSync(entry)), StateText(entry, nextsync) });
				item.Tag = entry;
				item.Checked = IsActive(entry);
				// Selection is restored by reference, so a removed entry leaves nothing selected.
				item.Selected = entry == selected;
				listView.Items.Add(item);
				if (IsActive(entry) && nextsync != DateTime.MinValue && nextsync < next)
				{
					next = nextsync;
				}
			}
			listView.EndUpdate();
			refreshing = false;

			bool offline = Settings.Default.offlinemodusaktiv;
			offlineMenuItem.Checked = offline;
			offlineButton.Image = offline ? Resources.sync_offline : Resources.earth_view;
			offlineButton.ToolTipText = offline ? Sprache.main_toolButton_online_tt : Sprache.main_toolButton_offline_tt;
			toolStripStatusLabel2.Text = offline ? Sprache.synctimer_offline :
				next == DateTime.MaxValue ? "" : Sprache.main_nextsync + " " + TimeText(next);

			string[] paths = { Settings.Default.LibraryPath, Settings.Default.LibraryPath2, Settings.Default.LibraryPath3, Settings.Default.LibraryPath4 };
			string[] names = { null, Settings.Default.LibraryName2, Settings.Default.LibraryName3, Settings.Default.LibraryName4 };
			for (int i = 0; i < 4; i++)
			{
				libraryMenuItems[i].Visible = !String.IsNullOrEmpty(paths[i]);
				// The first library keeps its menu text; the others take their configured name
				// when one is set.
				if (i > 0 && !String.IsNullOrEmpty(names[i]))
				{
					libraryMenuItems[i].Text = names[i];
				}
			}
		}

		private void ListViewItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!refreshing)
			{
				// NewValue is the state after the click; the item's Checked still holds the old
				// one here.
				SetActive((SyncEntrySettings)listView.Items[e.Index].Tag, e.NewValue == CheckState.Checked);
				SaveSettings();
				// The rebuild is delayed until the check event has finished, because it clears the
				// items the event is changing.
				BeginInvoke(new MethodInvoker(RefreshList));
			}
		}

		/// <summary>
		/// Selects the entry with this sync id or name.
		/// </summary>
		public bool SelectItem(string id)
		{
			foreach (ListViewItem item in listView.Items)
			{
				SyncEntrySettings entry = (SyncEntrySettings)item.Tag;
				// The first matching entry wins.
				if (entry.Data.ContainsSyncId(id) || entry.Data.Name == id)
				{
					listView.SelectedItems.Clear();
					item.Selected = true;
					item.EnsureVisible();
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Einträge bearbeiten

		/// <summary>
		/// A new entry of the type named like its data class without "SyncEntryData".
		/// </summary>
		internal static SyncEntrySettings CreateEntry(string type)
		{
			switch (type)
			{
				case "AppFile": return new SyncEntrySettingsAppFile();
				case "TodoFile": return new SyncEntrySettingsTodoFile();
				case "AppUrl": return new SyncEntrySettingsAppUrl();
				case "TodoUrl": return new SyncEntrySettingsTodoUrl();
				case "AppOutlook": return new SyncEntrySettingsAppOutlook();
				case "TodoOutlook": return new SyncEntrySettingsTodoOutlook();
				case "GoogleCalendar": return new SyncEntrySettingsGoogleCalendar();
				case "DTServer": return new SyncronizeLogicDtServer();
				case "AppDco": return new SyncEntrySettingsAppDco();
				case "TodoDco": return new SyncEntrySettingsTodoDco();
			}
			// An unknown type gives null, which CallNewEntry ignores.
			return null;
		}

		/// <summary>
		/// Opens the entry's property form; on OK the entry is added, saved, and offered for its first sync.
		/// </summary>
		public void CallNewEntry(SyncEntrySettings destsettings)
		{
			if (destsettings == null || !destsettings.CallPropertyForm(this))
			{
				return;
			}
			destsettings.Data.CheckIds();
			Settings.Default.SyncSettings.Add(destsettings);
			SaveSettings();
			RefreshList();
			SelectItem(destsettings.Data.Name);

			FirstSyncForm firstsync = new FirstSyncForm(new SyncEntrySettings[] { destsettings });
			if (firstsync.ShowDialog(this) == DialogResult.OK)
			{
				foreach (SyncListEntry e in firstsync.SyncList)
				{
					AddToWaitlist(e);
				}
			}
		}

		public void CallEdit(SyncEntrySettings se)
		{
			// An entry that is running or waiting cannot be edited; IsInWaitlist tells the user
			// so.
			if (se != null && !IsInWaitlist(se) && se.CallPropertyForm(this))
			{
				se.Data.CheckIds();
				SaveSettings();
				RefreshList();
			}
		}

		/// <summary>
		/// When it returns true it has already shown the message.
		/// </summary>
		private bool IsInWaitlist(SyncEntrySettings entry)
		{
			lock (waitlist)
			{
				if ((current != null && current.SyncEntrySettings == entry) || waitlist.Exists(e => e.SyncEntrySettings == entry))
				{
					MessageBox.Show(this, Sprache.global_issyncing, Sprache.global_issyncing_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return true;
				}
			}
			return false;
		}

		private void NewSelectClick(object sender, EventArgs e)
		{
			SelectTypeForm select = new SelectTypeForm();
			if (select.ShowDialog(this) == DialogResult.OK)
			{
				CallNewEntry(CreateEntry(select.SelectedType));
			}
		}

		private void EditClick(object sender, EventArgs e)
		{
			CallEdit(Selected);
		}

		private void DeleteClick(object sender, EventArgs e)
		{
			SyncEntrySettings entry = Selected;
			if (entry == null)
			{
				MessageBox.Show(this, Sprache.msgbox_loeschen_nothing, Sprache.msgbox_loeschen_title);
				return;
			}
			// An entry cannot be deleted while another entry uses one of its sync types as its
			// source.
			foreach (SyncEntrySettings other in Settings.Default.SyncSettings)
			{
				if (other != entry && !String.IsNullOrEmpty(other.Data.SyncSource) && entry.Data.ContainsSyncId(other.Data.SyncSource))
				{
					MessageBox.Show(this, Sprache.msgbox_loeschen_dtsubentry, Sprache.msgbox_loeschen_title);
					return;
				}
			}
			string question = String.Format(entry.Data is SyncEntryDataDTServer ? Sprache.msgbox_loeschen_dtserver : Sprache.msgbox_loeschen, entry.Data.Name);
			if (!IsInWaitlist(entry) && MessageBox.Show(this, question, Sprache.msgbox_loeschen_title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The entry's files go first, then the entry itself, then the settings are saved
				// without it.
				entry.Data.DeleteFiles(Settings.Default.BaseConfiguration.BasePath);
				Settings.Default.SyncSettings.Remove(entry);
				SaveSettings();
				RefreshList();
			}
		}

		/// <summary>
		/// Deletes the sync history, so the next sync compares both sides anew.
		/// </summary>
		private void ClearHistoryClick(object sender, EventArgs e)
		{
			SyncEntrySettings entry = Selected;
			if (entry != null && !IsInWaitlist(entry) &&
				MessageBox.Show(this, String.Format(Sprache.global_clearhistory, entry.Data.Name), Sprache.global_clearhistory_title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				entry.Data.DeleteSyncHistory(Settings.Default.BaseConfiguration.BasePath);
				SaveSettings();
				RefreshList();
				MessageBox.Show(this, String.Format(Sprache.global_syncentry_historydel, entry.Data.Name), Sprache.global_syncentry_historydel_title);
			}
		}

		private static void SetActive(SyncEntrySettings entry, bool active)
		{
			foreach (SyncTypeData synctype in entry.Data.SyncTypes.Values)
			{
				synctype.Active = active;
			}
		}

		private void SetActive(bool active)
		{
			if (Selected != null)
			{
				SetActive(Selected, active);
				SaveSettings();
				RefreshList();
			}
		}

		private void SetDefault(bool isdefault)
		{
			if (Selected != null)
			{
				Selected.Data.SyncTimerData.IsDefaultSync = isdefault;
				SaveSettings();
				RefreshList();
			}
		}

		/// <summary>
		/// Moves the selected entry one place up (-1) or down (1); the file keeps this order.
		/// </summary>
		private void MoveSelected(int step)
		{
			SyncEntrySettings entry = Selected;
			if (entry != null && MoveEntry(Settings.Default.SyncSettings, entry, step))
			{
				SaveSettings();
				RefreshList();
			}
		}

		/// <summary>
		/// Returns false for an entry not in the list or a move past either end, e.g. index 0 with
		/// step -1. Example: in [A, B, C], moving B down removes it to give [A, C], then inserts it
		/// at 2 to give [A, C, B].
		/// </summary>
		public static bool MoveEntry(List<SyncEntrySettings> list, SyncEntrySettings entry, int step)
		{
			int index = list.IndexOf(entry);
			if (index < 0 || index + step < 0 || index + step >= list.Count)
			{
				return false;
			}
			list.RemoveAt(index);
			list.Insert(index + step, entry);
			return true;
		}

		#endregion

		#region Einstellungen

		/// <summary>
		/// Failures are reported, not thrown, so callers go on and refresh the list.
		/// </summary>
		internal void SaveSettings()
		{
			try
			{
				new SettingsSerializer().SaveSettings(Settings.Default);
			}
			catch (Exception ex)
			{
				Log.Error("Einstellungen konnten nicht gespeichert werden", ex);
				MessageBox.Show(this, Sprache.global_configsave_failed + "\r\n" + ex.Message, Sprache.global_error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		internal void SetOfflineMode(bool offline)
		{
			Settings.Default.offlinemodusaktiv = offline;
			SaveSettings();
			RefreshList();
		}

		private void OfflineClick(object sender, EventArgs e)
		{
			SetOfflineMode(!Settings.Default.offlinemodusaktiv);
		}

		private void PropertiesClick(object sender, EventArgs e)
		{
			if (new PropertiesForm().ShowDialog(this) == DialogResult.OK)
			{
				SaveSettings();
				RefreshList();
			}
		}

		private void OpenLibrary(int nr)
		{
			string path = nr == 1 ? Settings.Default.LibraryPath : nr == 2 ? Settings.Default.LibraryPath2 : nr == 3 ? Settings.Default.LibraryPath3 : Settings.Default.LibraryPath4;
			if (!String.IsNullOrEmpty(path))
			{
				new DeskTimerLibraryMain(this, path).ShowDialog(this);
				RefreshList();
			}
		}

		private void UpdateClick(object sender, EventArgs e)
		{
			CheckUpdate update = new CheckUpdate();
			// Setup starts only when the user chose Yes and a setup path exists.
			if (update.ShowDialog(this) == DialogResult.Yes && update.StartSetupPath != null)
			{
				Process.Start(update.StartSetupPath);
			}
		}

		#endregion

		#region Synchronisierung

		/// <summary>
		/// Puts the entry into the wait list unless it is already there or offline mode is on.
		/// The entries run one after another in one worker thread.
		/// </summary>
		private void AddToWaitlist(SyncListEntry entry)
		{
			// In offline mode nothing is queued; only the status line says why.
			if (Settings.Default.offlinemodusaktiv)
			{
				toolStripStatusLabel1.Text = Sprache.synctimer_offline;
				return;
			}
			entry.SyncEntrySettings.ParentWindowRectangle = Bounds;
			lock (waitlist)
			{
				// The running entry counts as well, so one entry is never queued twice.
				if ((current != null && current.SyncEntrySettings == entry.SyncEntrySettings) || waitlist.Exists(e => e.SyncEntrySettings == entry.SyncEntrySettings))
				{
					toolStripStatusLabel1.Text = String.Format(Sprache.main_alreadyinwaitlist, entry.SyncEntrySettings.Data.Name);
					return;
				}
				waitlist.Add(entry);
				// syncrunning is set under the same lock as the Add, so only one sync thread runs.
				// RunWaitlist clears it under that lock when the list is empty, so a later Add
				// starts a new thread.
				if (!syncrunning)
				{
					syncrunning = true;
					Thread thread = new Thread(RunWaitlist);
					thread.Name = "main - sync";
					thread.IsBackground = true;
					thread.SetApartmentState(ApartmentState.STA);
					thread.Start();
					Settings.Default.ThreadManager.AddThread(thread);
				}
			}
			toolStripStatusLabel_cancel.Visible = progressBar.Visible = true;
			progresstimer.Start();
			RefreshList();
		}

		private void Enqueue(SyncEntrySettings entry, bool auto)
		{
			SyncListEntry e = new SyncListEntry();
			e.SyncEntrySettings = entry;
			e.AutoSync = auto;
			e.SyncDirection = SyncEntryData.SyncTypeEnum.UNKNOWN;
			AddToWaitlist(e);
		}

		private void RunWaitlist()
		{
			while (true)
			{
				lock (waitlist)
				{
					// On shutdown the loop ends before the next entry; CancelClick has already
					// aborted the running one.
					if (waitlist.Count == 0 || shutdown)
					{
						current = null;
						syncrunning = false;
						return;
					}
					// First in, first out.
					current = waitlist[0];
					waitlist.RemoveAt(0);
				}
				SyncEntrySettings entry = current.SyncEntrySettings;
				// Cleared so an earlier cancel does not stop this run.
				entry.Abort = false;
				entry.SyncWithPreview = current.SyncWithPreview;
				entry.IsAutoSync = current.AutoSync;
				entry.CurrentSyncType = current.SyncDirection;
				try
				{
					entry.DoSynchronization();
				}
				finally
				{
					// Reset even when the sync throws.
					entry.CurrentSyncType = SyncEntryData.SyncTypeEnum.UNKNOWN;
				}
				try
				{
					// The results are handled on the UI thread. InvalidOperationException means
					// the window has no handle any more.
					BeginInvoke(new Action<SyncEntrySettings>(SyncDone), entry);
				}
				catch (InvalidOperationException)
				{
					// Fenster schon geschlossen
				}
			}
		}

		private void SyncDone(SyncEntrySettings entry)
		{
			textBox_log.AppendText(entry.Data.SyncContainer.ProgressStatusBuffer.ToString());
			textBox_errors.AppendText(entry.Data.SyncContainer.ProgressErrorBuffer.ToString());
			SaveSettings();
			RefreshList();
		}

		private void ProgressTick(object sender, EventArgs e)
		{
			// current is read once, because the sync thread may set it to null between the check
			// and the use.
			SyncListEntry running = current;
			if (running != null)
			{
				synchronize.SyncContainer container = running.SyncEntrySettings.Data.SyncContainer;
				toolStripStatusLabel1.Text = container.ProgressStatus;
				// Maximum is at least 1 and Value is clamped into 0..Maximum; e.g. 150 of 100
				// shows a full bar.
				progressBar.Maximum = (int)Math.Max(1, container.MaxProgressValue);
				progressBar.Value = (int)Math.Min(progressBar.Maximum, Math.Max(0, container.CurrentProgressValue));
			}
			else if (!syncrunning)
			{
				progresstimer.Stop();
				toolStripStatusLabel_cancel.Visible = progressBar.Visible = false;
				toolStripStatusLabel1.Text = Sprache.main_toolStripStatusLabel1;
			}
		}

		private void CancelClick(object sender, EventArgs e)
		{
			lock (waitlist)
			{
				// Waiting entries are dropped. The running one is only flagged and stops where it
				// checks Abort.
				waitlist.Clear();
				if (current != null)
				{
					current.SyncEntrySettings.Abort = true;
				}
			}
			RefreshList();
		}

		private void SyncClick(object sender, EventArgs e)
		{
			if (Selected != null)
			{
				Enqueue(Selected, false);
			}
		}

		/// <summary>
		/// Runs every active entry that is part of the default sync.
		/// </summary>
		public void DoDefaultSync()
		{
			foreach (SyncEntrySettings entry in Settings.Default.SyncSettings.ToArray())
			{
				if (IsActive(entry) && entry.Data.SyncTimerData.IsDefaultSync)
				{
					Enqueue(entry, true);
				}
			}
		}

		/// <summary>
		/// "syncback": Desk-Timer changed its data; runs the active entries set to follow it.
		/// </summary>
		public void DoDeskTimerChangeSync()
		{
			foreach (SyncEntrySettings entry in Settings.Default.SyncSettings.ToArray())
			{
				if (IsActive(entry) && entry.Data.SyncTimerData.IsDTUpdateSync)
				{
					Enqueue(entry, true);
				}
			}
		}

		/// <summary>
		/// Runs the entries that sync on start (when their last sync is at least the given number
		/// of days ago) and starts the timer for the automatic syncs.
		/// </summary>
		internal void StartScheduler()
		{
			foreach (SyncEntrySettings entry in Settings.Default.SyncSettings.ToArray())
			{
				SyncTimerData timer = entry.Data.SyncTimerData;
				// With 0 days the entry syncs on every start, with 3 days only when its last sync
				// is at least 3 days old. An entry never synced always runs.
				if (IsActive(entry) && timer.IsSyncOnStartup && LastSync(entry).AddDays(timer.SyncIntervallStartup) <= DateTime.Now)
				{
					Enqueue(entry, true);
				}
			}
			// From now on CheckTimers runs every 15 seconds.
			scheduler.Start();
		}

		/// <summary>
		/// Starts every active automatic entry whose next sync time has come and sets its next time.
		/// </summary>
		private void CheckTimers()
		{
			foreach (SyncEntrySettings entry in Settings.Default.SyncSettings.ToArray())
			{
				SyncTimerData timer = entry.Data.SyncTimerData;
				if (IsActive(entry) && timer.IsBackgroundSync && (timer.IsSyncTime || timer.IsSyncIntervall))
				{
					// The next time is moved on right after queuing, so the entry is not queued
					// again on the next tick. MinValue means no time has been computed yet; it is
					// computed then without a sync.
					if (timer.NextAutoSync != DateTime.MinValue && timer.NextAutoSync <= DateTime.Now)
					{
						Enqueue(entry, true);
						// The time moves on even when Enqueue refused the entry (offline or
						// already queued).
						SyncTimerDataHelper.initNextAutoSync(timer);
					}
					else if (timer.NextAutoSync == DateTime.MinValue)
					{
						SyncTimerDataHelper.initNextAutoSync(timer);
					}
				}
			}
			RefreshList();
		}

		#endregion

		#region Beenden

		/// <summary>
		/// Ends DeskConnect: stops the running sync, saves the settings and ends the message loop.
		/// </summary>
		public void DoShutdown()
		{
			// Set first, so OnFormClosing lets the close through and RunWaitlist stops at its next
			// entry.
			shutdown = true;
			scheduler.Stop();
			// Aborts the running sync and empties the wait list. Application.Exit does not wait
			// for the sync thread, which is a background thread.
			CancelClick(this, EventArgs.Empty);
			SaveSettings();
			Application.Exit();
		}

		private void ExitClick(object sender, EventArgs e)
		{
			if (MessageBox.Show(this, Sprache.traybar_exit_confirmation, Sprache.traybar_exit_confirmation_title,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				DoShutdown();
			}
		}

		/// <summary>
		/// Closing the window only hides it; DeskConnect keeps running in the tray.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Other reasons, such as Windows ending or Application.Exit, close the window.
			if (!shutdown && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		#endregion
	}
}
