/*
 * Edits a to-do sync entry for DeskConnect-Online in a modal dialog. Most fields are two-way bound
 * to Properties.Settings.Default. Sync direction, source and category filter are loaded and saved
 * through SyncEntrySettingsTransfer. Both the test and the new-calendar buttons run TestConnect on
 * a worker thread while a modal TestConnectionStatus shows progress; TestConnect logs in, rebuilds
 * _calendar from the server reply, optionally uploads an empty to-do file as a new calendar, then
 * logs out. Once the status dialog closes, ShowCalendars refreshes the calendar list, and
 * SetOkayButton enables Okay and Test based on the required fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using DeskConnect.Helper;

using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.helper;
using DeskTimer.Utils;

namespace DeskConnect.SyncFormulare.DeskConnectOnline
{
	public class TodoDcoSyncPropertyForm : Form
	{
		private IContainer components;
		private Button button_okay;
		private Button button_abbruch;
		private TabControl tabControl1;
		private TabPage tabPage_syncprop_connection;
		private GroupBox groupBox_syncname;
		private Label label_name;
		private TextBox textBox_name;
		private TabPage tabPage_syncprop_sync;
		private CheckBox checkBox_finished_todo;
		private GroupBox groupBox_notsync_todo;
		private CheckBox checkBox_notprivat_todo;
		private CheckBox checkBox_privat_todo;
		private TabPage tabPage_syncprop_expert;
		private GroupBox groupBox_syncsource;
		private ComboBox comboBox_syncsource;
		private GroupBox groupBox_syncrichtung;
		private ComboBox comboBox_syncrichtung;
		private Label label_syncrichtung;
		/// <summary>
		/// Calendar names offered in comboBox_calendar: seeded with the saved name in the
		/// constructor, replaced by the server list in TestConnect, and read by ShowCalendars.
		/// </summary>
		private readonly List<string> _calendar = new List<string>();
		private TextBox textBox_alias;
		private Label label_alias;
		private GroupBox groupBox_katfilter_1;
		private ComboBox comboBox_categoriefilter;
		private Label label_categories;
		private TextBox textBox_categories;
		private Button button_help;

		/// <summary>
		/// Supplies the sync type and source setup, the SecureTransfer flag for uploads, and the
		/// history-key check in ButtonOkayClick.
		/// </summary>
		private readonly SyncEntryDataTodoDco _syncentrydata;

		private UrlFileTransferHelper _urlFileTransferHelper;
		private TestConnectionStatus _statusform;
		private ToolTip toolTip1;
		private CheckBox checkBox_synctimezone;
		private GroupBox groupBox_dco;
		private Button button_newcalender;
		private ComboBox comboBox_calendar;
		private TextBox textBox_passwort;
		private TextBox textBox_username;
		private Label label_passwort;
		private Label label_username;
		private CheckBox checkBox_securetransfer;
		private Button button_testconnect;
		private Label label_calname;
		/// <summary>
		/// Set true only after a login reply starting with "id"; ShowCalendars uses it to enable
		/// the new-calendar button.
		/// </summary>
		private bool _testerfolgreich;
		/// <summary>
		/// Name of a calendar to create during TestConnect; null means a plain test that only logs
		/// in and lists calendars.
		/// </summary>
		private string _testconnectKalendar;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TodoDcoSyncPropertyForm));
			this.button_okay = new System.Windows.Forms.Button();
			this.button_abbruch = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
			this.groupBox_dco = new System.Windows.Forms.GroupBox();
			this.button_newcalender = new System.Windows.Forms.Button();
			this.comboBox_calendar = new System.Windows.Forms.ComboBox();
			this.textBox_passwort = new System.Windows.Forms.TextBox();
			this.textBox_username = new System.Windows.Forms.TextBox();
			this.label_passwort = new System.Windows.Forms.Label();
			this.label_username = new System.Windows.Forms.Label();
			this.checkBox_securetransfer = new System.Windows.Forms.CheckBox();
			this.button_testconnect = new System.Windows.Forms.Button();
			this.label_calname = new System.Windows.Forms.Label();
			this.groupBox_syncname = new System.Windows.Forms.GroupBox();
			this.textBox_alias = new System.Windows.Forms.TextBox();
			this.label_alias = new System.Windows.Forms.Label();
			this.label_name = new System.Windows.Forms.Label();
			this.textBox_name = new System.Windows.Forms.TextBox();
			this.tabPage_syncprop_sync = new System.Windows.Forms.TabPage();
			this.groupBox_katfilter_1 = new System.Windows.Forms.GroupBox();
			this.comboBox_categoriefilter = new System.Windows.Forms.ComboBox();
			this.label_categories = new System.Windows.Forms.Label();
			this.textBox_categories = new System.Windows.Forms.TextBox();
			this.groupBox_notsync_todo = new System.Windows.Forms.GroupBox();
			this.checkBox_finished_todo = new System.Windows.Forms.CheckBox();
			this.checkBox_notprivat_todo = new System.Windows.Forms.CheckBox();
			this.checkBox_privat_todo = new System.Windows.Forms.CheckBox();
			this.tabPage_syncprop_expert = new System.Windows.Forms.TabPage();
			this.checkBox_synctimezone = new System.Windows.Forms.CheckBox();
			this.groupBox_syncsource = new System.Windows.Forms.GroupBox();
			this.comboBox_syncsource = new System.Windows.Forms.ComboBox();
			this.groupBox_syncrichtung = new System.Windows.Forms.GroupBox();
			this.comboBox_syncrichtung = new System.Windows.Forms.ComboBox();
			this.label_syncrichtung = new System.Windows.Forms.Label();
			this.button_help = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage_syncprop_connection.SuspendLayout();
			this.groupBox_dco.SuspendLayout();
			this.groupBox_syncname.SuspendLayout();
			this.tabPage_syncprop_sync.SuspendLayout();
			this.groupBox_katfilter_1.SuspendLayout();
			this.groupBox_notsync_todo.SuspendLayout();
			this.tabPage_syncprop_expert.SuspendLayout();
			this.groupBox_syncsource.SuspendLayout();
			this.groupBox_syncrichtung.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_okay
			// 
			this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_okay.Location = new System.Drawing.Point(74, 345);
			this.button_okay.Name = "button_okay";
			this.button_okay.Size = new System.Drawing.Size(85, 27);
			this.button_okay.TabIndex = 8;
			this.button_okay.Text = "Okay";
			this.button_okay.UseVisualStyleBackColor = true;
			this.button_okay.Click += new System.EventHandler(this.ButtonOkayClick);
			// 
			// button_abbruch
			// 
			this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_abbruch.Location = new System.Drawing.Point(165, 345);
			this.button_abbruch.Name = "button_abbruch";
			this.button_abbruch.Size = new System.Drawing.Size(87, 26);
			this.button_abbruch.TabIndex = 9;
			this.button_abbruch.Text = "Abbruch";
			this.button_abbruch.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage_syncprop_connection);
			this.tabControl1.Controls.Add(this.tabPage_syncprop_sync);
			this.tabControl1.Controls.Add(this.tabPage_syncprop_expert);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(331, 327);
			this.tabControl1.TabIndex = 14;
			// 
			// tabPage_syncprop_connection
			// 
			this.tabPage_syncprop_connection.Controls.Add(this.groupBox_dco);
			this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
			this.tabPage_syncprop_connection.Location = new System.Drawing.Point(4, 22);
			this.tabPage_syncprop_connection.Name = "tabPage_syncprop_connection";
			this.tabPage_syncprop_connection.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_syncprop_connection.Size = new System.Drawing.Size(323, 301);
			this.tabPage_syncprop_connection.TabIndex = 0;
			this.tabPage_syncprop_connection.Text = "Verbindung";
			this.tabPage_syncprop_connection.UseVisualStyleBackColor = true;
			// 
			// groupBox_dco
			// 
			this.groupBox_dco.Controls.Add(this.button_newcalender);
			this.groupBox_dco.Controls.Add(this.comboBox_calendar);
			this.groupBox_dco.Controls.Add(this.textBox_passwort);
			this.groupBox_dco.Controls.Add(this.textBox_username);
			this.groupBox_dco.Controls.Add(this.label_passwort);
			this.groupBox_dco.Controls.Add(this.label_username);
			this.groupBox_dco.Controls.Add(this.checkBox_securetransfer);
			this.groupBox_dco.Controls.Add(this.button_testconnect);
			this.groupBox_dco.Controls.Add(this.label_calname);
			this.groupBox_dco.Location = new System.Drawing.Point(6, 110);
			this.groupBox_dco.Name = "groupBox_dco";
			this.groupBox_dco.Size = new System.Drawing.Size(311, 173);
			this.groupBox_dco.TabIndex = 16;
			this.groupBox_dco.TabStop = false;
			this.groupBox_dco.Text = "DeskConnect-Online Zugangsdaten";
			// 
			// button_newcalender
			// 
			this.button_newcalender.Enabled = false;
			this.button_newcalender.Location = new System.Drawing.Point(8, 114);
			this.button_newcalender.Name = "button_newcalender";
			this.button_newcalender.Size = new System.Drawing.Size(144, 23);
			this.button_newcalender.TabIndex = 18;
			this.button_newcalender.Text = "Neuen Kalender anlegen";
			this.button_newcalender.UseVisualStyleBackColor = true;
			this.button_newcalender.Click += new System.EventHandler(this.ButtonNewcalenderClick);
			// 
			// comboBox_calendar
			// 
			this.comboBox_calendar.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_calname", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.comboBox_calendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_calendar.Enabled = false;
			this.comboBox_calendar.FormattingEnabled = true;
			this.comboBox_calendar.Items.AddRange(new object[] {
			"verfügbare Kalender holen"});
			this.comboBox_calendar.Location = new System.Drawing.Point(87, 81);
			this.comboBox_calendar.Name = "comboBox_calendar";
			this.comboBox_calendar.Size = new System.Drawing.Size(212, 21);
			this.comboBox_calendar.TabIndex = 17;
			this.comboBox_calendar.Text = global::DeskConnect.Properties.Settings.Default.syncentry_calname;
			// 
			// textBox_passwort
			// 
			this.textBox_passwort.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_pwd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.textBox_passwort.Location = new System.Drawing.Point(87, 50);
			this.textBox_passwort.Name = "textBox_passwort";
			this.textBox_passwort.Size = new System.Drawing.Size(212, 20);
			this.textBox_passwort.TabIndex = 13;
			this.textBox_passwort.Text = global::DeskConnect.Properties.Settings.Default.syncentry_pwd;
			this.textBox_passwort.Leave += new System.EventHandler(this.TextBoxPasswortLeave);
			// 
			// textBox_username
			// 
			this.textBox_username.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_user", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.textBox_username.Location = new System.Drawing.Point(87, 22);
			this.textBox_username.Name = "textBox_username";
			this.textBox_username.Size = new System.Drawing.Size(212, 20);
			this.textBox_username.TabIndex = 12;
			this.textBox_username.Text = global::DeskConnect.Properties.Settings.Default.syncentry_user;
			this.textBox_username.Leave += new System.EventHandler(this.TextBoxUsernameLeave);
			// 
			// label_passwort
			// 
			this.label_passwort.AutoSize = true;
			this.label_passwort.Location = new System.Drawing.Point(6, 53);
			this.label_passwort.Name = "label_passwort";
			this.label_passwort.Size = new System.Drawing.Size(50, 13);
			this.label_passwort.TabIndex = 11;
			this.label_passwort.Text = "Passwort";
			// 
			// label_username
			// 
			this.label_username.AutoSize = true;
			this.label_username.Location = new System.Drawing.Point(6, 25);
			this.label_username.Name = "label_username";
			this.label_username.Size = new System.Drawing.Size(75, 13);
			this.label_username.TabIndex = 10;
			this.label_username.Text = "Benutzername";
			// 
			// checkBox_securetransfer
			// 
			this.checkBox_securetransfer.AutoSize = true;
			this.checkBox_securetransfer.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securetransfer;
			this.checkBox_securetransfer.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securetransfer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkBox_securetransfer.Enabled = false;
			this.checkBox_securetransfer.Location = new System.Drawing.Point(8, 150);
			this.checkBox_securetransfer.Name = "checkBox_securetransfer";
			this.checkBox_securetransfer.Size = new System.Drawing.Size(171, 17);
			this.checkBox_securetransfer.TabIndex = 16;
			this.checkBox_securetransfer.Text = "sichere Übertragung aktivieren";
			this.checkBox_securetransfer.UseVisualStyleBackColor = true;
			this.checkBox_securetransfer.Visible = false;
			// 
			// button_testconnect
			// 
			this.button_testconnect.AutoSize = true;
			this.button_testconnect.Location = new System.Drawing.Point(196, 114);
			this.button_testconnect.Name = "button_testconnect";
			this.button_testconnect.Size = new System.Drawing.Size(103, 23);
			this.button_testconnect.TabIndex = 15;
			this.button_testconnect.Text = "Verbindung testen";
			this.button_testconnect.UseVisualStyleBackColor = true;
			this.button_testconnect.Click += new System.EventHandler(this.ButtonTestconnectClick);
			// 
			// label_calname
			// 
			this.label_calname.AutoSize = true;
			this.label_calname.Location = new System.Drawing.Point(6, 81);
			this.label_calname.Name = "label_calname";
			this.label_calname.Size = new System.Drawing.Size(75, 13);
			this.label_calname.TabIndex = 5;
			this.label_calname.Text = "Kalendername";
			// 
			// groupBox_syncname
			// 
			this.groupBox_syncname.Controls.Add(this.textBox_alias);
			this.groupBox_syncname.Controls.Add(this.label_alias);
			this.groupBox_syncname.Controls.Add(this.label_name);
			this.groupBox_syncname.Controls.Add(this.textBox_name);
			this.groupBox_syncname.Location = new System.Drawing.Point(6, 6);
			this.groupBox_syncname.Name = "groupBox_syncname";
			this.groupBox_syncname.Size = new System.Drawing.Size(309, 80);
			this.groupBox_syncname.TabIndex = 14;
			this.groupBox_syncname.TabStop = false;
			this.groupBox_syncname.Text = "Sync Name";
			// 
			// textBox_alias
			// 
			this.textBox_alias.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.textBox_alias.Location = new System.Drawing.Point(216, 44);
			this.textBox_alias.Name = "textBox_alias";
			this.textBox_alias.Size = new System.Drawing.Size(81, 20);
			this.textBox_alias.TabIndex = 7;
			this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
			// 
			// label_alias
			// 
			this.label_alias.AutoSize = true;
			this.label_alias.Location = new System.Drawing.Point(213, 28);
			this.label_alias.Name = "label_alias";
			this.label_alias.Size = new System.Drawing.Size(29, 13);
			this.label_alias.TabIndex = 6;
			this.label_alias.Text = "Alias";
			// 
			// label_name
			// 
			this.label_name.AutoSize = true;
			this.label_name.Location = new System.Drawing.Point(6, 28);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(35, 13);
			this.label_name.TabIndex = 2;
			this.label_name.Text = "Name";
			// 
			// textBox_name
			// 
			this.textBox_name.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.textBox_name.Location = new System.Drawing.Point(8, 44);
			this.textBox_name.Name = "textBox_name";
			this.textBox_name.Size = new System.Drawing.Size(202, 20);
			this.textBox_name.TabIndex = 3;
			this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
			this.textBox_name.Leave += new System.EventHandler(this.TextBoxNameLeave);
			// 
			// tabPage_syncprop_sync
			// 
			this.tabPage_syncprop_sync.Controls.Add(this.groupBox_katfilter_1);
			this.tabPage_syncprop_sync.Controls.Add(this.groupBox_notsync_todo);
			this.tabPage_syncprop_sync.Location = new System.Drawing.Point(4, 22);
			this.tabPage_syncprop_sync.Name = "tabPage_syncprop_sync";
			this.tabPage_syncprop_sync.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_syncprop_sync.Size = new System.Drawing.Size(323, 301);
			this.tabPage_syncprop_sync.TabIndex = 1;
			this.tabPage_syncprop_sync.Text = "Filter";
			this.tabPage_syncprop_sync.UseVisualStyleBackColor = true;
			// 
			// groupBox_katfilter_1
			// 
			this.groupBox_katfilter_1.Controls.Add(this.comboBox_categoriefilter);
			this.groupBox_katfilter_1.Controls.Add(this.label_categories);
			this.groupBox_katfilter_1.Controls.Add(this.textBox_categories);
			this.groupBox_katfilter_1.Location = new System.Drawing.Point(7, 118);
			this.groupBox_katfilter_1.Name = "groupBox_katfilter_1";
			this.groupBox_katfilter_1.Size = new System.Drawing.Size(310, 111);
			this.groupBox_katfilter_1.TabIndex = 14;
			this.groupBox_katfilter_1.TabStop = false;
			this.groupBox_katfilter_1.Text = "Kategoriefilter";
			// 
			// comboBox_categoriefilter
			// 
			this.comboBox_categoriefilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_categoriefilter.FormattingEnabled = true;
			this.comboBox_categoriefilter.Items.AddRange(new object[] {
			"Folgende Termine aus der Synchronisierung ausschließen",
			"Folgende Termine in die Synchronisierung einbeziehen"});
			this.comboBox_categoriefilter.Location = new System.Drawing.Point(9, 19);
			this.comboBox_categoriefilter.Name = "comboBox_categoriefilter";
			this.comboBox_categoriefilter.Size = new System.Drawing.Size(285, 21);
			this.comboBox_categoriefilter.TabIndex = 12;
			// 
			// label_categories
			// 
			this.label_categories.AutoSize = true;
			this.label_categories.Location = new System.Drawing.Point(6, 52);
			this.label_categories.Name = "label_categories";
			this.label_categories.Size = new System.Drawing.Size(267, 13);
			this.label_categories.TabIndex = 11;
			this.label_categories.Text = "Termine mit folgenden Kategorien (mit Komma getrennt)";
			// 
			// textBox_categories
			// 
			this.textBox_categories.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_categories", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.textBox_categories.Location = new System.Drawing.Point(9, 78);
			this.textBox_categories.Name = "textBox_categories";
			this.textBox_categories.Size = new System.Drawing.Size(277, 20);
			this.textBox_categories.TabIndex = 10;
			this.textBox_categories.Text = global::DeskConnect.Properties.Settings.Default.syncentry_categories;
			// 
			// groupBox_notsync_todo
			// 
			this.groupBox_notsync_todo.Controls.Add(this.checkBox_finished_todo);
			this.groupBox_notsync_todo.Controls.Add(this.checkBox_notprivat_todo);
			this.groupBox_notsync_todo.Controls.Add(this.checkBox_privat_todo);
			this.groupBox_notsync_todo.Location = new System.Drawing.Point(6, 6);
			this.groupBox_notsync_todo.Name = "groupBox_notsync_todo";
			this.groupBox_notsync_todo.Size = new System.Drawing.Size(311, 87);
			this.groupBox_notsync_todo.TabIndex = 3;
			this.groupBox_notsync_todo.TabStop = false;
			this.groupBox_notsync_todo.Text = "folgende Aufgaben nicht synchronisieren";
			// 
			// checkBox_finished_todo
			// 
			this.checkBox_finished_todo.AutoSize = true;
			this.checkBox_finished_todo.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
			this.checkBox_finished_todo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_finished_todo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkBox_finished_todo.Location = new System.Drawing.Point(6, 19);
			this.checkBox_finished_todo.Name = "checkBox_finished_todo";
			this.checkBox_finished_todo.Size = new System.Drawing.Size(217, 17);
			this.checkBox_finished_todo.TabIndex = 0;
			this.checkBox_finished_todo.Text = "erledigte Aufgaben nicht synchronisieren";
			this.checkBox_finished_todo.UseVisualStyleBackColor = true;
			// 
			// checkBox_notprivat_todo
			// 
			this.checkBox_notprivat_todo.AutoSize = true;
			this.checkBox_notprivat_todo.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_notprivate;
			this.checkBox_notprivat_todo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_notprivate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkBox_notprivat_todo.Location = new System.Drawing.Point(6, 64);
			this.checkBox_notprivat_todo.Name = "checkBox_notprivat_todo";
			this.checkBox_notprivat_todo.Size = new System.Drawing.Size(78, 17);
			this.checkBox_notprivat_todo.TabIndex = 2;
			this.checkBox_notprivat_todo.Text = "nicht privat";
			this.checkBox_notprivat_todo.UseVisualStyleBackColor = true;
			// 
			// checkBox_privat_todo
			// 
			this.checkBox_privat_todo.AutoSize = true;
			this.checkBox_privat_todo.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_private;
			this.checkBox_privat_todo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_private", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkBox_privat_todo.Location = new System.Drawing.Point(6, 42);
			this.checkBox_privat_todo.Name = "checkBox_privat_todo";
			this.checkBox_privat_todo.Size = new System.Drawing.Size(107, 17);
			this.checkBox_privat_todo.TabIndex = 1;
			this.checkBox_privat_todo.Text = "private Aufgaben";
			this.checkBox_privat_todo.UseVisualStyleBackColor = true;
			// 
			// tabPage_syncprop_expert
			// 
			this.tabPage_syncprop_expert.Controls.Add(this.checkBox_synctimezone);
			this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncsource);
			this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncrichtung);
			this.tabPage_syncprop_expert.Location = new System.Drawing.Point(4, 22);
			this.tabPage_syncprop_expert.Name = "tabPage_syncprop_expert";
			this.tabPage_syncprop_expert.Size = new System.Drawing.Size(323, 301);
			this.tabPage_syncprop_expert.TabIndex = 2;
			this.tabPage_syncprop_expert.Text = "Erweitert";
			this.tabPage_syncprop_expert.UseVisualStyleBackColor = true;
			// 
			// checkBox_synctimezone
			// 
			this.checkBox_synctimezone.AutoSize = true;
			this.checkBox_synctimezone.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_synctimezone;
			this.checkBox_synctimezone.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_synctimezone", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkBox_synctimezone.Location = new System.Drawing.Point(23, 260);
			this.checkBox_synctimezone.Name = "checkBox_synctimezone";
			this.checkBox_synctimezone.Size = new System.Drawing.Size(184, 17);
			this.checkBox_synctimezone.TabIndex = 23;
			this.checkBox_synctimezone.Text = "Anpassung Zeitzone deaktivieren";
			this.checkBox_synctimezone.UseVisualStyleBackColor = true;
			this.checkBox_synctimezone.Visible = false;
			// 
			// groupBox_syncsource
			// 
			this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
			this.groupBox_syncsource.Location = new System.Drawing.Point(4, 15);
			this.groupBox_syncsource.Name = "groupBox_syncsource";
			this.groupBox_syncsource.Size = new System.Drawing.Size(309, 64);
			this.groupBox_syncsource.TabIndex = 20;
			this.groupBox_syncsource.TabStop = false;
			this.groupBox_syncsource.Text = "Synchronisierungsquelle";
			// 
			// comboBox_syncsource
			// 
			this.comboBox_syncsource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_syncsource.FormattingEnabled = true;
			this.comboBox_syncsource.Location = new System.Drawing.Point(19, 28);
			this.comboBox_syncsource.Name = "comboBox_syncsource";
			this.comboBox_syncsource.Size = new System.Drawing.Size(277, 21);
			this.comboBox_syncsource.TabIndex = 0;
			this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
			// 
			// groupBox_syncrichtung
			// 
			this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
			this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
			this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 96);
			this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
			this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 90);
			this.groupBox_syncrichtung.TabIndex = 18;
			this.groupBox_syncrichtung.TabStop = false;
			this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
			// 
			// comboBox_syncrichtung
			// 
			this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_syncrichtung.FormattingEnabled = true;
			this.comboBox_syncrichtung.Location = new System.Drawing.Point(19, 54);
			this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
			this.comboBox_syncrichtung.Size = new System.Drawing.Size(277, 21);
			this.comboBox_syncrichtung.TabIndex = 1;
			// 
			// label_syncrichtung
			// 
			this.label_syncrichtung.AutoSize = true;
			this.label_syncrichtung.Location = new System.Drawing.Point(17, 27);
			this.label_syncrichtung.Name = "label_syncrichtung";
			this.label_syncrichtung.Size = new System.Drawing.Size(50, 13);
			this.label_syncrichtung.TabIndex = 0;
			this.label_syncrichtung.Text = "Richtung";
			// 
			// button_help
			// 
			this.button_help.Location = new System.Drawing.Point(258, 346);
			this.button_help.Name = "button_help";
			this.button_help.Size = new System.Drawing.Size(85, 26);
			this.button_help.TabIndex = 21;
			this.button_help.Text = "Hilfe";
			this.button_help.UseVisualStyleBackColor = true;
			this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
			// 
			// TodoDcoSyncPropertyForm
			// 
			this.AcceptButton = this.button_okay;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_abbruch;
			this.ClientSize = new System.Drawing.Size(347, 375);
			this.Controls.Add(this.button_help);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.button_abbruch);
			this.Controls.Add(this.button_okay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TodoDcoSyncPropertyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Synchronisierung mit einer Url";
			this.tabControl1.ResumeLayout(false);
			this.tabPage_syncprop_connection.ResumeLayout(false);
			this.groupBox_dco.ResumeLayout(false);
			this.groupBox_dco.PerformLayout();
			this.groupBox_syncname.ResumeLayout(false);
			this.groupBox_syncname.PerformLayout();
			this.tabPage_syncprop_sync.ResumeLayout(false);
			this.groupBox_katfilter_1.ResumeLayout(false);
			this.groupBox_katfilter_1.PerformLayout();
			this.groupBox_notsync_todo.ResumeLayout(false);
			this.groupBox_notsync_todo.PerformLayout();
			this.tabPage_syncprop_expert.ResumeLayout(false);
			this.tabPage_syncprop_expert.PerformLayout();
			this.groupBox_syncsource.ResumeLayout(false);
			this.groupBox_syncrichtung.ResumeLayout(false);
			this.groupBox_syncrichtung.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Besonderer Konstruktor
		/// </summary>
		public TodoDcoSyncPropertyForm(SyncEntryDataTodoDco syncentrydata)
		{
			_syncentrydata = syncentrydata;
			
			InitializeComponent();

			LanguageProperties.GetInstance().localizeForm(this, "dcosynctodo", null);
			
			PropertyFormHelper.AddTimerPage(tabControl1);
			PropertyFormHelper.initInfoTooltips(this, tabControl1, Properties.Sprache.ResourceManager, toolTip1);

			// --- Register sync source and type ---
			try {
				// If either initialization throws, Okay is disabled here, but SetOkayButton below
				// recomputes button_okay.Enabled from the fields and calendar selection.
				SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DCO", syncentrydata, false, false);
				SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata, (int)SyncEntryType.Todo);
			} catch (Exception) {
				button_okay.Enabled = false;
			}
			
			//--Transfer Sicherheit--
			EnableSecureTransfer();
			SetOkayButton();
			
			//---Passwort verstecken
			textBox_passwort.UseSystemPasswordChar = true;
			
			// Seeds the list with the saved calendar so it can be shown and selected before any
			// server contact.
			if (Properties.Settings.Default.syncentry_calname != null)	
				_calendar.Add(Properties.Settings.Default.syncentry_calname);
			
			ShowCalendars();
			SetOkayButton();
			_testerfolgreich = false;
		}

		private void EnableSecureTransfer()
		{
			checkBox_securetransfer.Enabled = true;
		}

		/// <summary>
		/// Rebuilds the items from _calendar, which also drops the designer's placeholder item. It
		/// selects the entry equal to the saved name, or "default" when no name is saved; a later
		/// match replaces an earlier one. For example, ["a","default"] with no saved name selects
		/// index 1.
		/// </summary>
		private void ShowCalendars()
		{
			comboBox_calendar.Items.Clear();
			if (_calendar.Count != 0) {
				for (int i = 0; i < _calendar.Count; i++) {
					comboBox_calendar.Items.Add(_calendar[i]);
					if (_calendar[i] == Properties.Settings.Default.syncentry_calname) {
						comboBox_calendar.SelectedIndex = i;
					} else if (_calendar[i] == "default" && Properties.Settings.Default.syncentry_calname == null) {
						comboBox_calendar.SelectedIndex = i;
					}
				}
				// Items.Clear leaves SelectedIndex at -1, so -1 here means nothing matched; the
				// first entry is then chosen.
				if (comboBox_calendar.SelectedIndex < 0)
					comboBox_calendar.SelectedIndex = 0;
				// Damit man ein Kalendar bekommt
				comboBox_calendar.Enabled = true;
			} else {
				// With no list, the saved name is still offered so Okay can stay enabled without a
				// test.
				if (Properties.Settings.Default.syncentry_calname != null) {
					comboBox_calendar.Items.Add(Properties.Settings.Default.syncentry_calname);
					comboBox_calendar.SelectedIndex = 0;
					comboBox_calendar.Enabled = true;
				}
			}
			button_newcalender.Enabled = _testerfolgreich;

			SetOkayButton();
		}

		
		/// <summary>
		/// Testconnection
		/// </summary>
		void TestConnect()
		{
			// Runs on the worker thread and reports only through _statusform.Status; the finally
			// block sets HasEnded on every path, including after exceptions.
			try {

				//--Statusbalken Zum Testen
				ConnectionData cd = new ConnectionData { Uri = Properties.Settings.Default.DeskConnectLink };
				
				_statusform.Status = string.Format(Properties.Sprache.urlsync_1, cd.Uri);

				// --- Convert desk-timer file to syncentry tempfile ---
				string upFile = Path.Combine(Properties.Settings.Default.BaseConfiguration.BasePath, "tempup.aufgaben");

				// --- Alle Daten zusammentragen ---
				_urlFileTransferHelper = new UrlFileTransferHelper { Encoding = System.Text.Encoding.GetEncoding("ISO-8859-1"), Status = _statusform, ResourceManager = Properties.Sprache.ResourceManager };
				var par = new NameValueCollection();
							
				_statusform.Status = "Anmeldeversuch am DeskConnect-Online: " + Properties.Settings.Default.DeskConnectLink + "...";
				par.Clear();
				par.Add("action","login");
				par.Add("type", "todo");
				par.Add("user", Properties.Settings.Default.syncentry_user );
				// The password is sent as the Convert2Md5 result in "passwordenc", not as typed.
				par.Add("passwordenc", TextHelper.Convert2Md5(Properties.Settings.Default.syncentry_pwd));

				MemoryStream ms = new MemoryStream();
				_urlFileTransferHelper.ReadUrl(cd, ms, par);
				ms.Seek(0, SeekOrigin.Begin);
				StreamReader sr = new StreamReader(ms, _urlFileTransferHelper.Encoding);

				string s = sr.ReadToEnd();
				// A successful reply is "id", the session id, CRLF, then calendar names separated
				// by CRLF; anything else is handled as a login failure below.
				if (s.StartsWith("id")) {
					string sid = s.Substring(2); 
					// Kalendarliste emfangen
					_calendar.Clear();
					bool found = false;
					int nl = sid.IndexOf("\r\n");
					if (nl != -1) {
						sid = sid.Substring(0, nl);
						// nl indexes sid, which starts two characters into s, so nl + 4 skips "id"
						// and the CRLF. For "id42\r\nA\r\nB": sid becomes "42", s becomes
						// "A\r\nB", the loop adds "A" and the line after it adds "B".
						s = s.Substring(nl + 4);
						while ((nl = s.IndexOf("\r\n")) != -1) {
							_calendar.Add(s.Substring(0, nl));
							if (s.Substring(0, nl) == _testconnectKalendar)
								found = true;
							s = s.Substring(nl + 2);
						}
						_calendar.Add(s);
						if (s == _testconnectKalendar)
							found = true;
					}
					// aufgaben Datei erzeugen?
					bool dontMakeEmptyFile = false;
					string faktext = null;
					
					// found means the requested name already exists on the server; answering No
					// keeps the server file and skips the upload.
					if ((found)) {
						if (MessageBox.Show(Properties.Sprache.ClearOverwriteOnServer, Properties.Sprache.ClearOverwriteOnServer_title, MessageBoxButtons.YesNo) == DialogResult.No) {
							dontMakeEmptyFile = true;
							faktext = "Keine Änderungen vorgenommen, " + _calendar.Count + " Kalender verfügbar";
						}
					}
					
					if (_testconnectKalendar != null && !dontMakeEmptyFile) {

						KategorieContainer kc = new KategorieContainer();
						TodoContainer temptodo = new TodoContainer(kc);
						_statusform.Status = "Leere Aufgabendatei initialisieren...";
						DeskTimerTodoXmlSerializer desktimerserializer = new DeskTimerTodoXmlSerializer();
						desktimerserializer.WriteAufgabenSecure(upFile, temptodo);
						// erstelle Kalendar im Desk-Timer Online

						par.Clear();
						par.Add("sid", sid);
						par.Add("action", "post");
						par.Add("type", "todo");
						par.Add("filename", _testconnectKalendar);

						_urlFileTransferHelper.WriteUrl(cd, upFile, _syncentrydata.SecureTransfer, par);
						string sxtmp = _urlFileTransferHelper.GetFirstChars();
						// "error" is followed by a reason text and "saved" by the stored name,
						// which is appended so ShowCalendars can offer it.
						if (sxtmp.StartsWith("error")) {
							faktext = "Datei konnte nicht angelegt werden: " + sxtmp.Substring("error".Length);
						} else if (sxtmp.StartsWith("saved")) {
							_calendar.Add(sxtmp.Substring("saved".Length));
							faktext = "Kalender wurde erfolgreich angelegt";
						}
					} else {
						faktext = "Verbindung erfolgreich, " + _calendar.Count + " Kalender verfügbar";
					}

					// Verbindung trennen
					par.Clear();
					par.Add("action", "logout");
					par.Add("sid", sid);
					// Logs out with the same session id and reuses the stream; the logout reply is
					// not read.
					_urlFileTransferHelper.ReadUrl(cd, ms, par);
					_statusform.Status = faktext;
					_testerfolgreich = true;
				} else {
					// "failed" must match the whole reply; the other codes are matched as
					// prefixes, and unknown replies are shown verbatim.
					if (s == "failed") {
						_statusform.Status = "Fehler bei der Anmeldung. Bitte Benutzerdaten und Kennwort prüfen";
					} else if (s.StartsWith("toomanytries")) {
						_statusform.Status = "Fehler bei der Anmeldung: Sie haben heute zu viele Versuche benötigt. Versuchen Sie es am nächsten Tag wieder.";
					} else if (s.StartsWith("locked")) {
						_statusform.Status = "Ihr Account ist gesperrt. Bitte setzten sie sich mit dem Desk-Timer Support in Verbindung.";
					} else if (s.StartsWith("inuse")) {
						_statusform.Status = "Der Account wird gerade benutzt. Bitte später nochmal probieren.";
					} else if (s.StartsWith("error")) {
						_statusform.Status = "Fehler bei der Anmeldung: " + s.Substring("error".Length);
					} else {
						_statusform.Status = "Fehler beim Anmelden: " + s;
					}
				}
			} catch (System.Net.WebException wex) {
				_statusform.Status = "Fehler bei der Verbindung: " + wex.Message;
			} catch (Exception ex) {
				_statusform.Status = string.Format(Properties.Sprache.global_readapp_error, ex.Message);
			} finally {
				_statusform.HasEnded = true;
			}
		}

		void ButtonOkayClick(object sender, EventArgs e)
		{
			// Mono raises no TextChanged when a drop-down list's selection changes, so the binding would not store the calendar.
			Properties.Settings.Default.syncentry_calname = (string)comboBox_calendar.SelectedItem;
			// The key is "username|calendar|source id". When QueryIfSyncHistoryKeyChanged returns
			// false, DialogResult.None overrides the button's OK result and keeps the dialog open.
			string historyKey = textBox_username.Text + "|" + comboBox_calendar.SelectedItem + "|" + SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);

			if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, historyKey)) {
				SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
				SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
				SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
			} else {
				DialogResult = DialogResult.None;
			}
		}
		void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				// Rebuilds the direction choices for the newly selected source.
				SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DCO", _syncentrydata, false, false);
			} catch (Exception) {
				button_okay.Enabled = false;
			}
		}
		
		void ButtonHelpClick(object sender, EventArgs e)
		{
			// Each tab index maps to a help page; index 3 is the page added by
			// PropertyFormHelper.AddTimerPage, and any other index shows no help.
			int seited = tabControl1.SelectedIndex;
			switch (seited) {
				case 0:
					//verbindung
					Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "verbindung10.htm");
					break;
				case 1:
					//syncfilter
					Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter10.htm");
					break;
				case 2:
					//erweitert
					Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "erweitert10.htm");
					break;
				case 3:
					//timer
					Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "timer10.htm");
					break;
			}
		}
		
		/// <summary>
		/// Okay Button Status
		/// </summary>
		void SetOkayButton()
		{
			// Test needs a user name and a password that are non-blank after trimming. Okay
			// additionally needs a sync name and a selected calendar. This runs on Leave of those
			// boxes, not on every keystroke.
			bool aktivieren = false;
			bool testen = false;

			if (textBox_passwort.Text.Trim().Length != 0 && textBox_username.Text.Trim().Length != 0) {
				testen = true;
			}
			if((textBox_name.Text.Trim().Length != 0) && (textBox_passwort.Text.Trim().Length != 0) && (textBox_username.Text.Trim().Length != 0) && (comboBox_calendar.SelectedIndex >= 0)){
				aktivieren = true;
			}
			
			button_testconnect.Enabled = testen;
			button_okay.Enabled = aktivieren;
		}
		
		/// <summary>Testetst die Verbindung</summary>
		void ButtonTestconnectClick(object sender, EventArgs e)
		{
			// A fresh status form per run, because TestConnect writes to _statusform. Clearing the
			// name makes this a plain test.
			_statusform = new TestConnectionStatus { Text = Properties.Sprache.global_readapp_title, HasEnded = false };
			_testconnectKalendar = null;
			// ---- Hilfsavformular
			#region TestConnectionStatus
			Thread testthread = new Thread(TestConnect) { Name = "DCOSyncTodo - testConnect" };
			testthread.Start();
			Properties.Settings.Default.ThreadManager.AddThread(testthread);
			// ShowDialog blocks this handler, so ShowCalendars runs only after the status dialog
			// closes.
			_statusform.ShowDialog();
			#endregion
			
			ShowCalendars();
		}
		
		void TextBoxUsernameLeave(object sender, EventArgs e)
		{
			SetOkayButton();
		}
		
		void TextBoxPasswortLeave(object sender, EventArgs e)
		{
			SetOkayButton();
		}
		
		void ButtonNewcalenderClick(object sender, EventArgs e)
		{
			AddCalendar addcal = new AddCalendar();
			if (addcal.ShowDialog(this) == DialogResult.OK) {
				_testconnectKalendar = addcal.CalendarName;
				// A blank or whitespace-only name does nothing; otherwise TestConnect logs in
				// again and creates the calendar under this name.
				if (_testconnectKalendar != null && _testconnectKalendar.Trim().Length > 0) {
					//testverbindung mit erzeugung des neuen kalendars
					_statusform = new TestConnectionStatus { Text = Properties.Sprache.global_readapp_title, HasEnded = false };
					#region TestConnectionStatus
					Thread testthread = new Thread(TestConnect) { Name = "DCOSyncTodo - Erzeuge " + _testconnectKalendar };
					testthread.Start();
					Properties.Settings.Default.ThreadManager.AddThread(testthread);
					_statusform.ShowDialog();
					#endregion
					ShowCalendars();
				}
			}
		}

		void TextBoxNameLeave(object sender, EventArgs e)
		{
			SetOkayButton();
		}
	}
}
