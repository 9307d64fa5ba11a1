namespace DeskConnect.SyncFormulare.DeskConnectOnline {
    partial class AppDcoSyncPropertyForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppDcoSyncPropertyForm));
            this.button_okay = new System.Windows.Forms.Button();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
            this.label_farbe = new System.Windows.Forms.Label();
            this.button_color = new System.Windows.Forms.Button();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.label_alias = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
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
            this.tabPage_syncprop_sync = new System.Windows.Forms.TabPage();
            this.groupBox_katfilter_0 = new System.Windows.Forms.GroupBox();
            this.comboBox_categoriefilter = new System.Windows.Forms.ComboBox();
            this.label_categories = new System.Windows.Forms.Label();
            this.textBox_categories = new System.Windows.Forms.TextBox();
            this.groupBox_notsync = new System.Windows.Forms.GroupBox();
            this.numericUpDown_pastDays = new System.Windows.Forms.NumericUpDown();
            this.label_pastdays = new System.Windows.Forms.Label();
            this.checkBox_old = new System.Windows.Forms.CheckBox();
            this.checkBox_notprivat = new System.Windows.Forms.CheckBox();
            this.checkBox_privat = new System.Windows.Forms.CheckBox();
            this.tabPage_syncprop_modification = new System.Windows.Forms.TabPage();
            this.groupBox_zaehlung = new System.Windows.Forms.GroupBox();
            this.textBox_zaehlung = new System.Windows.Forms.TextBox();
            this.label_zaehlung = new System.Windows.Forms.Label();
            this.groupBox_categories = new System.Windows.Forms.GroupBox();
            this.button_clear = new System.Windows.Forms.Button();
            this.button_edit = new System.Windows.Forms.Button();
            this.button_add = new System.Windows.Forms.Button();
            this.listView_switchkategorien = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.infobox_modify = new System.Windows.Forms.PictureBox();
            this.checkBox_disablealarm = new System.Windows.Forms.CheckBox();
            this.tabPage_syncprop_expert = new System.Windows.Forms.TabPage();
            this.checkBox_synctimezone = new System.Windows.Forms.CheckBox();
            this.checkBox_synccomp = new System.Windows.Forms.CheckBox();
            this.groupBox_syncsource = new System.Windows.Forms.GroupBox();
            this.comboBox_syncsource = new System.Windows.Forms.ComboBox();
            this.groupBox_syncrichtung = new System.Windows.Forms.GroupBox();
            this.comboBox_syncrichtung = new System.Windows.Forms.ComboBox();
            this.label_syncrichtung = new System.Windows.Forms.Label();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_dco.SuspendLayout();
            this.tabPage_syncprop_sync.SuspendLayout();
            this.groupBox_katfilter_0.SuspendLayout();
            this.groupBox_notsync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_pastDays)).BeginInit();
            this.tabPage_syncprop_modification.SuspendLayout();
            this.groupBox_zaehlung.SuspendLayout();
            this.groupBox_categories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infobox_modify)).BeginInit();
            this.tabPage_syncprop_expert.SuspendLayout();
            this.groupBox_syncsource.SuspendLayout();
            this.groupBox_syncrichtung.SuspendLayout();
            this.SuspendLayout();
            //
            // button_okay
            //
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(70, 345);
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
            this.button_abbruch.Location = new System.Drawing.Point(161, 345);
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
            this.tabControl1.Controls.Add(this.tabPage_syncprop_modification);
            this.tabControl1.Controls.Add(this.tabPage_syncprop_expert);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(331, 327);
            this.tabControl1.TabIndex = 14;
            //
            // tabPage_syncprop_connection
            //
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_dco);
            this.tabPage_syncprop_connection.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_connection.Name = "tabPage_syncprop_connection";
            this.tabPage_syncprop_connection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_connection.Size = new System.Drawing.Size(323, 301);
            this.tabPage_syncprop_connection.TabIndex = 0;
            this.tabPage_syncprop_connection.Text = "Verbindung";
            this.tabPage_syncprop_connection.UseVisualStyleBackColor = true;
            //
            // groupBox_syncname
            //
            this.groupBox_syncname.Controls.Add(this.label_farbe);
            this.groupBox_syncname.Controls.Add(this.button_color);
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
            // label_farbe
            //
            this.label_farbe.AutoSize = true;
            this.label_farbe.Location = new System.Drawing.Point(269, 27);
            this.label_farbe.Name = "label_farbe";
            this.label_farbe.Size = new System.Drawing.Size(34, 13);
            this.label_farbe.TabIndex = 11;
            this.label_farbe.Text = "Farbe";
            //
            // button_color
            //
            this.button_color.Location = new System.Drawing.Point(271, 43);
            this.button_color.Name = "button_color";
            this.button_color.Size = new System.Drawing.Size(28, 20);
            this.button_color.TabIndex = 10;
            this.button_color.UseVisualStyleBackColor = true;
            this.button_color.Click += new System.EventHandler(this.ButtonColorClick);
            //
            // textBox_alias
            //
            this.textBox_alias.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_alias.Location = new System.Drawing.Point(190, 44);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(75, 20);
            this.textBox_alias.TabIndex = 7;
            this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            //
            // label_alias
            //
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(187, 28);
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
            this.textBox_name.Size = new System.Drawing.Size(176, 20);
            this.textBox_name.TabIndex = 3;
            this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            this.textBox_name.Leave += new System.EventHandler(this.TextBoxNameLeave);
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
            this.groupBox_dco.Location = new System.Drawing.Point(6, 109);
            this.groupBox_dco.Name = "groupBox_dco";
            this.groupBox_dco.Size = new System.Drawing.Size(311, 173);
            this.groupBox_dco.TabIndex = 15;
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
            this.button_testconnect.Click += new System.EventHandler(this.ButtonReadicalClick);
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
            // tabPage_syncprop_sync
            //
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_katfilter_0);
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_notsync);
            this.tabPage_syncprop_sync.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_sync.Name = "tabPage_syncprop_sync";
            this.tabPage_syncprop_sync.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_sync.Size = new System.Drawing.Size(323, 301);
            this.tabPage_syncprop_sync.TabIndex = 1;
            this.tabPage_syncprop_sync.Text = "Filter";
            this.tabPage_syncprop_sync.UseVisualStyleBackColor = true;
            //
            // groupBox_katfilter_0
            //
            this.groupBox_katfilter_0.Controls.Add(this.comboBox_categoriefilter);
            this.groupBox_katfilter_0.Controls.Add(this.label_categories);
            this.groupBox_katfilter_0.Controls.Add(this.textBox_categories);
            this.groupBox_katfilter_0.Location = new System.Drawing.Point(7, 157);
            this.groupBox_katfilter_0.Name = "groupBox_katfilter_0";
            this.groupBox_katfilter_0.Size = new System.Drawing.Size(313, 110);
            this.groupBox_katfilter_0.TabIndex = 4;
            this.groupBox_katfilter_0.TabStop = false;
            this.groupBox_katfilter_0.Text = "groupBox1";
            //
            // comboBox_categoriefilter
            //
            this.comboBox_categoriefilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_categoriefilter.FormattingEnabled = true;
            this.comboBox_categoriefilter.Items.AddRange(new object[] {
            "Folgende Termine aus der Synchronisierung ausschließen",
            "Folgende Termine in die Synchronisierung einbeziehen"});
            this.comboBox_categoriefilter.Location = new System.Drawing.Point(6, 31);
            this.comboBox_categoriefilter.Name = "comboBox_categoriefilter";
            this.comboBox_categoriefilter.Size = new System.Drawing.Size(285, 21);
            this.comboBox_categoriefilter.TabIndex = 12;
            //
            // label_categories
            //
            this.label_categories.AutoSize = true;
            this.label_categories.Location = new System.Drawing.Point(6, 62);
            this.label_categories.Name = "label_categories";
            this.label_categories.Size = new System.Drawing.Size(172, 13);
            this.label_categories.TabIndex = 11;
            this.label_categories.Text = "Kategorieliste (mit Komma getrennt)";
            //
            // textBox_categories
            //
            this.textBox_categories.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_categories", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_categories.Location = new System.Drawing.Point(9, 78);
            this.textBox_categories.Name = "textBox_categories";
            this.textBox_categories.Size = new System.Drawing.Size(266, 20);
            this.textBox_categories.TabIndex = 10;
            this.textBox_categories.Text = global::DeskConnect.Properties.Settings.Default.syncentry_categories;
            //
            // groupBox_notsync
            //
            this.groupBox_notsync.Controls.Add(this.numericUpDown_pastDays);
            this.groupBox_notsync.Controls.Add(this.label_pastdays);
            this.groupBox_notsync.Controls.Add(this.checkBox_old);
            this.groupBox_notsync.Controls.Add(this.checkBox_notprivat);
            this.groupBox_notsync.Controls.Add(this.checkBox_privat);
            this.groupBox_notsync.Location = new System.Drawing.Point(7, 16);
            this.groupBox_notsync.Name = "groupBox_notsync";
            this.groupBox_notsync.Size = new System.Drawing.Size(311, 135);
            this.groupBox_notsync.TabIndex = 3;
            this.groupBox_notsync.TabStop = false;
            this.groupBox_notsync.Text = "folgende Termine nicht synchronisieren";
            //
            // numericUpDown_pastDays
            //
            this.numericUpDown_pastDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_pastdays", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDown_pastDays.Location = new System.Drawing.Point(28, 99);
            this.numericUpDown_pastDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_pastDays.Name = "numericUpDown_pastDays";
            this.numericUpDown_pastDays.Size = new System.Drawing.Size(54, 20);
            this.numericUpDown_pastDays.TabIndex = 5;
            this.numericUpDown_pastDays.Value = global::DeskConnect.Properties.Settings.Default.syncentry_pastdays;
            //
            // label_pastdays
            //
            this.label_pastdays.AutoSize = true;
            this.label_pastdays.Location = new System.Drawing.Point(88, 101);
            this.label_pastdays.Name = "label_pastdays";
            this.label_pastdays.Size = new System.Drawing.Size(32, 13);
            this.label_pastdays.TabIndex = 4;
            this.label_pastdays.Text = "Tage";
            //
            // checkBox_old
            //
            this.checkBox_old.AutoSize = true;
            this.checkBox_old.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox_old.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_old.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_old.Location = new System.Drawing.Point(13, 76);
            this.checkBox_old.Name = "checkBox_old";
            this.checkBox_old.Size = new System.Drawing.Size(226, 17);
            this.checkBox_old.TabIndex = 0;
            this.checkBox_old.Text = "vergangene Termine nicht synchronisieren";
            this.checkBox_old.UseVisualStyleBackColor = true;
            this.checkBox_old.CheckedChanged += new System.EventHandler(this.CheckBoxOldCheckedChanged);
            //
            // checkBox_notprivat
            //
            this.checkBox_notprivat.AutoSize = true;
            this.checkBox_notprivat.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_notprivate;
            this.checkBox_notprivat.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_notprivate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_notprivat.Location = new System.Drawing.Point(13, 53);
            this.checkBox_notprivat.Name = "checkBox_notprivat";
            this.checkBox_notprivat.Size = new System.Drawing.Size(78, 17);
            this.checkBox_notprivat.TabIndex = 2;
            this.checkBox_notprivat.Text = "nicht privat";
            this.checkBox_notprivat.UseVisualStyleBackColor = true;
            //
            // checkBox_privat
            //
            this.checkBox_privat.AutoSize = true;
            this.checkBox_privat.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_private;
            this.checkBox_privat.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_private", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_privat.Location = new System.Drawing.Point(13, 30);
            this.checkBox_privat.Name = "checkBox_privat";
            this.checkBox_privat.Size = new System.Drawing.Size(99, 17);
            this.checkBox_privat.TabIndex = 1;
            this.checkBox_privat.Text = "private Termine";
            this.checkBox_privat.UseVisualStyleBackColor = true;
            //
            // tabPage_syncprop_modification
            //
            this.tabPage_syncprop_modification.Controls.Add(this.groupBox_zaehlung);
            this.tabPage_syncprop_modification.Controls.Add(this.groupBox_categories);
            this.tabPage_syncprop_modification.Controls.Add(this.checkBox_disablealarm);
            this.tabPage_syncprop_modification.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_modification.Name = "tabPage_syncprop_modification";
            this.tabPage_syncprop_modification.Size = new System.Drawing.Size(323, 301);
            this.tabPage_syncprop_modification.TabIndex = 3;
            this.tabPage_syncprop_modification.Text = "Modifizierung";
            this.tabPage_syncprop_modification.UseVisualStyleBackColor = true;
            //
            // groupBox_zaehlung
            //
            this.groupBox_zaehlung.Controls.Add(this.textBox_zaehlung);
            this.groupBox_zaehlung.Controls.Add(this.label_zaehlung);
            this.groupBox_zaehlung.Location = new System.Drawing.Point(3, 188);
            this.groupBox_zaehlung.Name = "groupBox_zaehlung";
            this.groupBox_zaehlung.Size = new System.Drawing.Size(309, 87);
            this.groupBox_zaehlung.TabIndex = 13;
            this.groupBox_zaehlung.TabStop = false;
            this.groupBox_zaehlung.Text = "Terminzählung";
            //
            // textBox_zaehlung
            //
            this.textBox_zaehlung.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_zaehlung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_zaehlung.Location = new System.Drawing.Point(6, 61);
            this.textBox_zaehlung.Name = "textBox_zaehlung";
            this.textBox_zaehlung.Size = new System.Drawing.Size(271, 20);
            this.textBox_zaehlung.TabIndex = 1;
            this.textBox_zaehlung.Text = global::DeskConnect.Properties.Settings.Default.syncentry_zaehlung;
            //
            // label_zaehlung
            //
            this.label_zaehlung.Location = new System.Drawing.Point(6, 25);
            this.label_zaehlung.Name = "label_zaehlung";
            this.label_zaehlung.Size = new System.Drawing.Size(294, 33);
            this.label_zaehlung.TabIndex = 0;
            this.label_zaehlung.Text = "Termine aus den folgenden Kategorien werden mit aktivierter Terminzählung übernommen";
            //
            // groupBox_categories
            //
            this.groupBox_categories.Controls.Add(this.button_clear);
            this.groupBox_categories.Controls.Add(this.button_edit);
            this.groupBox_categories.Controls.Add(this.button_add);
            this.groupBox_categories.Controls.Add(this.listView_switchkategorien);
            this.groupBox_categories.Controls.Add(this.infobox_modify);
            this.groupBox_categories.Location = new System.Drawing.Point(3, 18);
            this.groupBox_categories.Name = "groupBox_categories";
            this.groupBox_categories.Size = new System.Drawing.Size(309, 141);
            this.groupBox_categories.TabIndex = 5;
            this.groupBox_categories.TabStop = false;
            this.groupBox_categories.Text = "Kategorien";
            //
            // button_clear
            //
            this.button_clear.Location = new System.Drawing.Point(171, 109);
            this.button_clear.Name = "button_clear";
            this.button_clear.Size = new System.Drawing.Size(75, 23);
            this.button_clear.TabIndex = 19;
            this.button_clear.Text = "Löschen";
            this.button_clear.UseVisualStyleBackColor = true;
            this.button_clear.Click += new System.EventHandler(this.ButtonClearClick);
            //
            // button_edit
            //
            this.button_edit.Location = new System.Drawing.Point(90, 109);
            this.button_edit.Name = "button_edit";
            this.button_edit.Size = new System.Drawing.Size(75, 23);
            this.button_edit.TabIndex = 18;
            this.button_edit.Text = "Bearbeiten";
            this.button_edit.UseVisualStyleBackColor = true;
            this.button_edit.Click += new System.EventHandler(this.ButtonEditClick);
            //
            // button_add
            //
            this.button_add.Location = new System.Drawing.Point(9, 109);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(75, 23);
            this.button_add.TabIndex = 17;
            this.button_add.Text = "Hinzufügen";
            this.button_add.UseVisualStyleBackColor = true;
            this.button_add.Click += new System.EventHandler(this.ButtonAddClick);
            //
            // listView_switchkategorien
            //
            this.listView_switchkategorien.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView_switchkategorien.FullRowSelect = true;
            this.listView_switchkategorien.Location = new System.Drawing.Point(9, 19);
            this.listView_switchkategorien.MultiSelect = false;
            this.listView_switchkategorien.Name = "listView_switchkategorien";
            this.listView_switchkategorien.Size = new System.Drawing.Size(247, 84);
            this.listView_switchkategorien.TabIndex = 16;
            this.listView_switchkategorien.UseCompatibleStateImageBehavior = false;
            this.listView_switchkategorien.View = System.Windows.Forms.View.Details;
            this.listView_switchkategorien.SelectedIndexChanged += new System.EventHandler(this.ListViewSwitchkategorienSelectedIndexChanged);
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "gesuchter Text";
            this.columnHeader1.Width = 120;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "Zielkategorie";
            this.columnHeader2.Width = 120;
            //
            // infobox_modify
            //
            this.infobox_modify.ErrorImage = null;
            this.infobox_modify.Image = global::DeskConnect.Properties.Resources.information2;
            this.infobox_modify.InitialImage = null;
            this.infobox_modify.Location = new System.Drawing.Point(271, 19);
            this.infobox_modify.Name = "infobox_modify";
            this.infobox_modify.Size = new System.Drawing.Size(32, 32);
            this.infobox_modify.TabIndex = 12;
            this.infobox_modify.TabStop = false;
            //
            // checkBox_disablealarm
            //
            this.checkBox_disablealarm.AutoSize = true;
            this.checkBox_disablealarm.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_disablealarm;
            this.checkBox_disablealarm.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_disablealarm", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_disablealarm.Location = new System.Drawing.Point(3, 165);
            this.checkBox_disablealarm.Name = "checkBox_disablealarm";
            this.checkBox_disablealarm.Size = new System.Drawing.Size(113, 17);
            this.checkBox_disablealarm.TabIndex = 7;
            this.checkBox_disablealarm.Text = "Alarm deaktivieren";
            this.checkBox_disablealarm.UseVisualStyleBackColor = true;
            //
            // tabPage_syncprop_expert
            //
            this.tabPage_syncprop_expert.Controls.Add(this.checkBox_synctimezone);
            this.tabPage_syncprop_expert.Controls.Add(this.checkBox_synccomp);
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
            this.checkBox_synctimezone.Location = new System.Drawing.Point(8, 267);
            this.checkBox_synctimezone.Name = "checkBox_synctimezone";
            this.checkBox_synctimezone.Size = new System.Drawing.Size(184, 17);
            this.checkBox_synctimezone.TabIndex = 22;
            this.checkBox_synctimezone.Text = "Anpassung Zeitzone deaktivieren";
            this.checkBox_synctimezone.UseVisualStyleBackColor = true;
            this.checkBox_synctimezone.Visible = false;
            //
            // checkBox_synccomp
            //
            this.checkBox_synccomp.AutoSize = true;
            this.checkBox_synccomp.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_icalsynccomp;
            this.checkBox_synccomp.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_icalsynccomp", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_synccomp.Location = new System.Drawing.Point(8, 244);
            this.checkBox_synccomp.Name = "checkBox_synccomp";
            this.checkBox_synccomp.Size = new System.Drawing.Size(277, 17);
            this.checkBox_synccomp.TabIndex = 21;
            this.checkBox_synccomp.Text = "Kompatibilität, wenn ICal-Format ein Tag später endet";
            this.checkBox_synccomp.UseVisualStyleBackColor = true;
            this.checkBox_synccomp.Visible = false;
            //
            // groupBox_syncsource
            //
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(4, 13);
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
            this.comboBox_syncsource.Size = new System.Drawing.Size(280, 21);
            this.comboBox_syncsource.TabIndex = 0;
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
            //
            // groupBox_syncrichtung
            //
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 96);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 86);
            this.groupBox_syncrichtung.TabIndex = 18;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            //
            // comboBox_syncrichtung
            //
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(20, 52);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(284, 21);
            this.comboBox_syncrichtung.TabIndex = 1;
            this.comboBox_syncrichtung.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncrichtungSelectedIndexChanged);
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
            this.button_help.Location = new System.Drawing.Point(254, 346);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 17;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            //
            // AppDcoSyncPropertyForm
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
            this.Name = "AppDcoSyncPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronisierung mit einer Url";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_dco.ResumeLayout(false);
            this.groupBox_dco.PerformLayout();
            this.tabPage_syncprop_sync.ResumeLayout(false);
            this.groupBox_katfilter_0.ResumeLayout(false);
            this.groupBox_katfilter_0.PerformLayout();
            this.groupBox_notsync.ResumeLayout(false);
            this.groupBox_notsync.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_pastDays)).EndInit();
            this.tabPage_syncprop_modification.ResumeLayout(false);
            this.tabPage_syncprop_modification.PerformLayout();
            this.groupBox_zaehlung.ResumeLayout(false);
            this.groupBox_zaehlung.PerformLayout();
            this.groupBox_categories.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.infobox_modify)).EndInit();
            this.tabPage_syncprop_expert.ResumeLayout(false);
            this.tabPage_syncprop_expert.PerformLayout();
            this.groupBox_syncsource.ResumeLayout(false);
            this.groupBox_syncrichtung.ResumeLayout(false);
            this.groupBox_syncrichtung.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_syncprop_connection;
        private System.Windows.Forms.GroupBox groupBox_syncname;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.GroupBox groupBox_dco;
        private System.Windows.Forms.Button button_testconnect;
        private System.Windows.Forms.Label label_calname;
        private System.Windows.Forms.TabPage tabPage_syncprop_sync;
        private System.Windows.Forms.CheckBox checkBox_old;
        private System.Windows.Forms.GroupBox groupBox_notsync;
        private System.Windows.Forms.CheckBox checkBox_notprivat;
        private System.Windows.Forms.CheckBox checkBox_privat;
        private System.Windows.Forms.TabPage tabPage_syncprop_expert;
        private System.Windows.Forms.GroupBox groupBox_syncsource;
        private System.Windows.Forms.ComboBox comboBox_syncsource;
        private System.Windows.Forms.GroupBox groupBox_syncrichtung;
        private System.Windows.Forms.ComboBox comboBox_syncrichtung;
        private System.Windows.Forms.Label label_syncrichtung;
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.Label label_pastdays;
        private System.Windows.Forms.NumericUpDown numericUpDown_pastDays;
        private System.Windows.Forms.CheckBox checkBox_synccomp;
        private System.Windows.Forms.TabPage tabPage_syncprop_modification;
        private System.Windows.Forms.GroupBox groupBox_categories;
        private System.Windows.Forms.CheckBox checkBox_disablealarm;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox infobox_modify;
        private System.Windows.Forms.GroupBox groupBox_katfilter_0;
        private System.Windows.Forms.GroupBox groupBox_zaehlung;
        private System.Windows.Forms.TextBox textBox_zaehlung;
        private System.Windows.Forms.Label label_zaehlung;
        private System.Windows.Forms.CheckBox checkBox_synctimezone;
        private System.Windows.Forms.Button button_clear;
        private System.Windows.Forms.Button button_edit;
        private System.Windows.Forms.Button button_add;
        private System.Windows.Forms.ListView listView_switchkategorien;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label_farbe;
        private System.Windows.Forms.Button button_color;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.CheckBox checkBox_securetransfer;
        private System.Windows.Forms.Label label_passwort;
        private System.Windows.Forms.Label label_username;
        private System.Windows.Forms.TextBox textBox_passwort;
        private System.Windows.Forms.TextBox textBox_username;
        private System.Windows.Forms.ComboBox comboBox_calendar;
        private System.Windows.Forms.Button button_newcalender;
    }
}
