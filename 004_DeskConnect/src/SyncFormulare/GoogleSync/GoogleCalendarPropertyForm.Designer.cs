namespace DeskConnect.SyncFormulare.GoogleSync
{
	partial class GoogleCalendarPropertyForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkBox_securitycheck;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_syncprop_connection;
        private System.Windows.Forms.GroupBox groupBox_syncname;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.GroupBox groupBox_gcalauth;
        private System.Windows.Forms.Button button_testconnect;
        private System.Windows.Forms.TextBox textBox_googlepassword;
        private System.Windows.Forms.Label label_googlepassword;
        private System.Windows.Forms.Label label_googleuser;
        private System.Windows.Forms.TextBox textBox_googleuser;
        private System.Windows.Forms.TabPage tabPage_syncprop_sync;
        private System.Windows.Forms.GroupBox groupBox_notsync;
        private System.Windows.Forms.CheckBox checkBox_old;
        private System.Windows.Forms.CheckBox checkBox_notprivat;
        private System.Windows.Forms.CheckBox checkBox_privat;
        private System.Windows.Forms.TabPage tabPage_syncprop_expert;
        private System.Windows.Forms.GroupBox groupBox_syncsource;
        private System.Windows.Forms.ComboBox comboBox_syncsource;
        private System.Windows.Forms.GroupBox groupBox_syncrichtung;
        private System.Windows.Forms.ComboBox comboBox_syncrichtung;
        private System.Windows.Forms.Label label_syncrichtung;
        private System.Windows.Forms.GroupBox groupBox_folder;
        private System.Windows.Forms.Label label_calendar_name;
        private System.Windows.Forms.Button button_choosecal;
        private System.Windows.Forms.TextBox textBox_calendarname;
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.NumericUpDown numericUpDown_pastDays;
        private System.Windows.Forms.Label label_pastdays;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox_katfilter_0;
        private System.Windows.Forms.Label label_farbe;
        private System.Windows.Forms.Button button_color;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.GroupBox groupBox_outlookfolder;
        private System.Windows.Forms.CheckBox checkBox_defaultprofile;
        private System.Windows.Forms.Button button_choosefolder;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label_folder;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.TabPage tabPage_syncprop_modification;
        private System.Windows.Forms.GroupBox groupBox_zaehlung;
        private System.Windows.Forms.TextBox textBox_zaehlung;
        private System.Windows.Forms.Label label_zaehlung;
        private System.Windows.Forms.GroupBox groupBox_categories;
        private System.Windows.Forms.Button button_clear;
        private System.Windows.Forms.Button button_edit;
        private System.Windows.Forms.Button button_add;
        private System.Windows.Forms.ListView listView_switchkategorien;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.PictureBox infobox_modify_google;
        private System.Windows.Forms.CheckBox checkBox_disablealarm;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ColorDialog colorDialog1;
		
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleCalendarPropertyForm));
            this.button_abbruch = new System.Windows.Forms.Button();
            this.button_okay = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.groupBox_folder = new System.Windows.Forms.GroupBox();
            this.button_choosecal = new System.Windows.Forms.Button();
            this.textBox_calendarname = new System.Windows.Forms.TextBox();
            this.label_calendar_name = new System.Windows.Forms.Label();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
            this.label_farbe = new System.Windows.Forms.Label();
            this.button_color = new System.Windows.Forms.Button();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.label_alias = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.groupBox_gcalauth = new System.Windows.Forms.GroupBox();
            this.button_testconnect = new System.Windows.Forms.Button();
            this.textBox_googlepassword = new System.Windows.Forms.TextBox();
            this.label_googlepassword = new System.Windows.Forms.Label();
            this.label_googleuser = new System.Windows.Forms.Label();
            this.textBox_googleuser = new System.Windows.Forms.TextBox();
            this.tabPage_syncprop_sync = new System.Windows.Forms.TabPage();
            this.groupBox_katfilter_0 = new System.Windows.Forms.GroupBox();
            this.textBox_categories = new System.Windows.Forms.TextBox();
            this.comboBox_categoriefilter = new System.Windows.Forms.ComboBox();
            this.label_categories = new System.Windows.Forms.Label();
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
            this.infobox_modify_google = new System.Windows.Forms.PictureBox();
            this.checkBox_disablealarm = new System.Windows.Forms.CheckBox();
            this.tabPage_syncprop_expert = new System.Windows.Forms.TabPage();
            this.groupBox_syncrichtung = new System.Windows.Forms.GroupBox();
            this.comboBox_syncrichtung = new System.Windows.Forms.ComboBox();
            this.label_syncrichtung = new System.Windows.Forms.Label();
            this.groupBox_syncsource = new System.Windows.Forms.GroupBox();
            this.comboBox_syncsource = new System.Windows.Forms.ComboBox();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.groupBox_outlookfolder = new System.Windows.Forms.GroupBox();
            this.checkBox_defaultprofile = new System.Windows.Forms.CheckBox();
            this.button_choosefolder = new System.Windows.Forms.Button();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label_folder = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBox_securitycheck = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_folder.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_gcalauth.SuspendLayout();
            this.tabPage_syncprop_sync.SuspendLayout();
            this.groupBox_katfilter_0.SuspendLayout();
            this.groupBox_notsync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_pastDays)).BeginInit();
            this.tabPage_syncprop_modification.SuspendLayout();
            this.groupBox_zaehlung.SuspendLayout();
            this.groupBox_categories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infobox_modify_google)).BeginInit();
            this.tabPage_syncprop_expert.SuspendLayout();
            this.groupBox_syncrichtung.SuspendLayout();
            this.groupBox_syncsource.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox_outlookfolder.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_abbruch
            // 
            this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_abbruch.Location = new System.Drawing.Point(163, 343);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(87, 26);
            this.button_abbruch.TabIndex = 11;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            // 
            // button_okay
            // 
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(72, 343);
            this.button_okay.Name = "button_okay";
            this.button_okay.Size = new System.Drawing.Size(85, 27);
            this.button_okay.TabIndex = 10;
            this.button_okay.Text = "Okay";
            this.button_okay.UseVisualStyleBackColor = true;
            this.button_okay.Click += new System.EventHandler(this.ButtonOkayClick);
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
            this.tabControl1.Size = new System.Drawing.Size(334, 325);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage_syncprop_connection
            // 
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_folder);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_gcalauth);
            this.tabPage_syncprop_connection.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_connection.Name = "tabPage_syncprop_connection";
            this.tabPage_syncprop_connection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_connection.Size = new System.Drawing.Size(326, 299);
            this.tabPage_syncprop_connection.TabIndex = 0;
            this.tabPage_syncprop_connection.Text = "Verbindung";
            this.tabPage_syncprop_connection.UseVisualStyleBackColor = true;
            // 
            // groupBox_folder
            // 
            this.groupBox_folder.Controls.Add(this.button_choosecal);
            this.groupBox_folder.Controls.Add(this.textBox_calendarname);
            this.groupBox_folder.Controls.Add(this.label_calendar_name);
            this.groupBox_folder.Location = new System.Drawing.Point(6, 223);
            this.groupBox_folder.Name = "groupBox_folder";
            this.groupBox_folder.Size = new System.Drawing.Size(309, 70);
            this.groupBox_folder.TabIndex = 15;
            this.groupBox_folder.TabStop = false;
            this.groupBox_folder.Text = "Kalender";
            // 
            // button_choosecal
            // 
            this.button_choosecal.Location = new System.Drawing.Point(208, 34);
            this.button_choosecal.Name = "button_choosecal";
            this.button_choosecal.Size = new System.Drawing.Size(82, 23);
            this.button_choosecal.TabIndex = 2;
            this.button_choosecal.Text = "durchsuchen";
            this.button_choosecal.UseVisualStyleBackColor = true;
            this.button_choosecal.Click += new System.EventHandler(this.ButtonChoosecalClick);
            // 
            // textBox_calendarname
            // 
            this.textBox_calendarname.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_foldername", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_calendarname.Location = new System.Drawing.Point(7, 34);
            this.textBox_calendarname.Name = "textBox_calendarname";
            this.textBox_calendarname.ReadOnly = true;
            this.textBox_calendarname.Size = new System.Drawing.Size(182, 20);
            this.textBox_calendarname.TabIndex = 1;
            this.textBox_calendarname.Text = global::DeskConnect.Properties.Settings.Default.syncentry_foldername;
            // 
            // label_calendar_name
            // 
            this.label_calendar_name.AutoSize = true;
            this.label_calendar_name.Location = new System.Drawing.Point(4, 18);
            this.label_calendar_name.Name = "label_calendar_name";
            this.label_calendar_name.Size = new System.Drawing.Size(105, 13);
            this.label_calendar_name.TabIndex = 0;
            this.label_calendar_name.Text = "Name des Kalenders";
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
            this.groupBox_syncname.Size = new System.Drawing.Size(309, 74);
            this.groupBox_syncname.TabIndex = 13;
            this.groupBox_syncname.TabStop = false;
            this.groupBox_syncname.Text = "Sync Name";
            // 
            // label_farbe
            // 
            this.label_farbe.AutoSize = true;
            this.label_farbe.Location = new System.Drawing.Point(273, 27);
            this.label_farbe.Name = "label_farbe";
            this.label_farbe.Size = new System.Drawing.Size(34, 13);
            this.label_farbe.TabIndex = 11;
            this.label_farbe.Text = "Farbe";
            // 
            // button_color
            // 
            this.button_color.Location = new System.Drawing.Point(275, 43);
            this.button_color.Name = "button_color";
            this.button_color.Size = new System.Drawing.Size(28, 20);
            this.button_color.TabIndex = 10;
            this.button_color.UseVisualStyleBackColor = true;
            this.button_color.Click += new System.EventHandler(this.ButtonColorClick);
            // 
            // textBox_alias
            // 
            this.textBox_alias.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_alias.Location = new System.Drawing.Point(195, 44);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(74, 20);
            this.textBox_alias.TabIndex = 7;
            this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            // 
            // label_alias
            // 
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(192, 28);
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
            this.textBox_name.Location = new System.Drawing.Point(7, 44);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(182, 20);
            this.textBox_name.TabIndex = 3;
            this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            this.textBox_name.Leave += new System.EventHandler(this.TextBoxNameLeave);
            // 
            // groupBox_gcalauth
            // 
            this.groupBox_gcalauth.Controls.Add(this.button_testconnect);
            this.groupBox_gcalauth.Controls.Add(this.textBox_googlepassword);
            this.groupBox_gcalauth.Controls.Add(this.label_googlepassword);
            this.groupBox_gcalauth.Controls.Add(this.label_googleuser);
            this.groupBox_gcalauth.Controls.Add(this.textBox_googleuser);
            this.groupBox_gcalauth.Location = new System.Drawing.Point(6, 96);
            this.groupBox_gcalauth.Name = "groupBox_gcalauth";
            this.groupBox_gcalauth.Size = new System.Drawing.Size(309, 121);
            this.groupBox_gcalauth.TabIndex = 14;
            this.groupBox_gcalauth.TabStop = false;
            this.groupBox_gcalauth.Text = "Google Kalender Authentifizierung";
            // 
            // button_testconnect
            // 
            this.button_testconnect.Location = new System.Drawing.Point(195, 82);
            this.button_testconnect.Name = "button_testconnect";
            this.button_testconnect.Size = new System.Drawing.Size(95, 21);
            this.button_testconnect.TabIndex = 9;
            this.button_testconnect.Text = "Testverbindung";
            this.button_testconnect.UseVisualStyleBackColor = true;
            this.button_testconnect.Click += new System.EventHandler(this.ButtonTestconnectClick);
            // 
            // textBox_googlepassword
            // 
            this.textBox_googlepassword.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "googlecal_pwd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_googlepassword.Location = new System.Drawing.Point(7, 82);
            this.textBox_googlepassword.Name = "textBox_googlepassword";
            this.textBox_googlepassword.Size = new System.Drawing.Size(182, 20);
            this.textBox_googlepassword.TabIndex = 10;
            this.textBox_googlepassword.Text = global::DeskConnect.Properties.Settings.Default.googlecal_pwd;
            this.textBox_googlepassword.UseSystemPasswordChar = true;
            this.textBox_googlepassword.Leave += new System.EventHandler(this.TextBoxGooglepasswordLeave);
            // 
            // label_googlepassword
            // 
            this.label_googlepassword.AutoSize = true;
            this.label_googlepassword.Location = new System.Drawing.Point(4, 66);
            this.label_googlepassword.Name = "label_googlepassword";
            this.label_googlepassword.Size = new System.Drawing.Size(50, 13);
            this.label_googlepassword.TabIndex = 7;
            this.label_googlepassword.Text = "Passwort";
            // 
            // label_googleuser
            // 
            this.label_googleuser.AutoSize = true;
            this.label_googleuser.Location = new System.Drawing.Point(4, 21);
            this.label_googleuser.Name = "label_googleuser";
            this.label_googleuser.Size = new System.Drawing.Size(113, 13);
            this.label_googleuser.TabIndex = 5;
            this.label_googleuser.Text = "Benutzername (E-Mail)";
            // 
            // textBox_googleuser
            // 
            this.textBox_googleuser.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "googlecal_user", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_googleuser.Location = new System.Drawing.Point(7, 37);
            this.textBox_googleuser.Name = "textBox_googleuser";
            this.textBox_googleuser.Size = new System.Drawing.Size(283, 20);
            this.textBox_googleuser.TabIndex = 6;
            this.textBox_googleuser.Text = global::DeskConnect.Properties.Settings.Default.googlecal_user;
            this.textBox_googleuser.Leave += new System.EventHandler(this.TextBoxGoogleuserLeave);
            // 
            // tabPage_syncprop_sync
            // 
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_katfilter_0);
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_notsync);
            this.tabPage_syncprop_sync.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_sync.Name = "tabPage_syncprop_sync";
            this.tabPage_syncprop_sync.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_sync.Size = new System.Drawing.Size(326, 299);
            this.tabPage_syncprop_sync.TabIndex = 1;
            this.tabPage_syncprop_sync.Text = "Filter";
            this.tabPage_syncprop_sync.UseVisualStyleBackColor = true;
            // 
            // groupBox_katfilter_0
            // 
            this.groupBox_katfilter_0.Controls.Add(this.textBox_categories);
            this.groupBox_katfilter_0.Controls.Add(this.comboBox_categoriefilter);
            this.groupBox_katfilter_0.Controls.Add(this.label_categories);
            this.groupBox_katfilter_0.Location = new System.Drawing.Point(9, 159);
            this.groupBox_katfilter_0.Name = "groupBox_katfilter_0";
            this.groupBox_katfilter_0.Size = new System.Drawing.Size(310, 127);
            this.groupBox_katfilter_0.TabIndex = 18;
            this.groupBox_katfilter_0.TabStop = false;
            this.groupBox_katfilter_0.Text = "Folgende Termine synchronisieren";
            // 
            // textBox_categories
            // 
            this.textBox_categories.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_categories", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_categories.Location = new System.Drawing.Point(23, 86);
            this.textBox_categories.Name = "textBox_categories";
            this.textBox_categories.Size = new System.Drawing.Size(259, 20);
            this.textBox_categories.TabIndex = 15;
            this.textBox_categories.Text = global::DeskConnect.Properties.Settings.Default.syncentry_categories;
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
            this.comboBox_categoriefilter.TabIndex = 17;
            // 
            // label_categories
            // 
            this.label_categories.AutoSize = true;
            this.label_categories.Location = new System.Drawing.Point(20, 70);
            this.label_categories.Name = "label_categories";
            this.label_categories.Size = new System.Drawing.Size(172, 13);
            this.label_categories.TabIndex = 16;
            this.label_categories.Text = "Kategorieliste (mit Komma getrennt)";
            // 
            // groupBox_notsync
            // 
            this.groupBox_notsync.Controls.Add(this.numericUpDown_pastDays);
            this.groupBox_notsync.Controls.Add(this.label_pastdays);
            this.groupBox_notsync.Controls.Add(this.checkBox_old);
            this.groupBox_notsync.Controls.Add(this.checkBox_notprivat);
            this.groupBox_notsync.Controls.Add(this.checkBox_privat);
            this.groupBox_notsync.Location = new System.Drawing.Point(9, 18);
            this.groupBox_notsync.Name = "groupBox_notsync";
            this.groupBox_notsync.Size = new System.Drawing.Size(311, 125);
            this.groupBox_notsync.TabIndex = 17;
            this.groupBox_notsync.TabStop = false;
            this.groupBox_notsync.Text = "folgende Termine nicht synchronisieren";
            // 
            // numericUpDown_pastDays
            // 
            this.numericUpDown_pastDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_pastdays", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDown_pastDays.Location = new System.Drawing.Point(23, 94);
            this.numericUpDown_pastDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_pastDays.Name = "numericUpDown_pastDays";
            this.numericUpDown_pastDays.Size = new System.Drawing.Size(54, 20);
            this.numericUpDown_pastDays.TabIndex = 19;
            this.numericUpDown_pastDays.Value = global::DeskConnect.Properties.Settings.Default.syncentry_pastdays;
            // 
            // label_pastdays
            // 
            this.label_pastdays.AutoSize = true;
            this.label_pastdays.Location = new System.Drawing.Point(83, 96);
            this.label_pastdays.Name = "label_pastdays";
            this.label_pastdays.Size = new System.Drawing.Size(32, 13);
            this.label_pastdays.TabIndex = 18;
            this.label_pastdays.Text = "Tage";
            // 
            // checkBox_old
            // 
            this.checkBox_old.AutoSize = true;
            this.checkBox_old.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox_old.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_old.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_old.Location = new System.Drawing.Point(6, 67);
            this.checkBox_old.Name = "checkBox_old";
            this.checkBox_old.Size = new System.Drawing.Size(226, 17);
            this.checkBox_old.TabIndex = 0;
            this.checkBox_old.Text = "vergangene Termine nicht synchronisieren";
            this.checkBox_old.UseVisualStyleBackColor = true;
            // 
            // checkBox_notprivat
            // 
            this.checkBox_notprivat.AutoSize = true;
            this.checkBox_notprivat.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_notprivate;
            this.checkBox_notprivat.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_notprivate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_notprivat.Location = new System.Drawing.Point(6, 44);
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
            this.checkBox_privat.Location = new System.Drawing.Point(6, 22);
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
            this.tabPage_syncprop_modification.Size = new System.Drawing.Size(326, 299);
            this.tabPage_syncprop_modification.TabIndex = 3;
            this.tabPage_syncprop_modification.Text = "Modifizierung";
            this.tabPage_syncprop_modification.UseVisualStyleBackColor = true;
            // 
            // groupBox_zaehlung
            // 
            this.groupBox_zaehlung.Controls.Add(this.textBox_zaehlung);
            this.groupBox_zaehlung.Controls.Add(this.label_zaehlung);
            this.groupBox_zaehlung.Location = new System.Drawing.Point(3, 186);
            this.groupBox_zaehlung.Name = "groupBox_zaehlung";
            this.groupBox_zaehlung.Size = new System.Drawing.Size(309, 87);
            this.groupBox_zaehlung.TabIndex = 11;
            this.groupBox_zaehlung.TabStop = false;
            this.groupBox_zaehlung.Text = "Terminzählung";
            // 
            // textBox_zaehlung
            // 
            this.textBox_zaehlung.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_zaehlung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_zaehlung.Location = new System.Drawing.Point(9, 61);
            this.textBox_zaehlung.Name = "textBox_zaehlung";
            this.textBox_zaehlung.Size = new System.Drawing.Size(268, 20);
            this.textBox_zaehlung.TabIndex = 1;
            this.textBox_zaehlung.Text = global::DeskConnect.Properties.Settings.Default.syncentry_zaehlung;
            // 
            // label_zaehlung
            // 
            this.label_zaehlung.Location = new System.Drawing.Point(6, 25);
            this.label_zaehlung.Name = "label_zaehlung";
            this.label_zaehlung.Size = new System.Drawing.Size(294, 33);
            this.label_zaehlung.TabIndex = 0;
            this.label_zaehlung.Text = "Termine aus den folgenden Kategorien werden mit aktivierter Terminzählung übernom" +
    "men (mit Komma getrennt)";
            // 
            // groupBox_categories
            // 
            this.groupBox_categories.Controls.Add(this.button_clear);
            this.groupBox_categories.Controls.Add(this.button_edit);
            this.groupBox_categories.Controls.Add(this.button_add);
            this.groupBox_categories.Controls.Add(this.listView_switchkategorien);
            this.groupBox_categories.Controls.Add(this.infobox_modify_google);
            this.groupBox_categories.Location = new System.Drawing.Point(3, 14);
            this.groupBox_categories.Name = "groupBox_categories";
            this.groupBox_categories.Size = new System.Drawing.Size(309, 143);
            this.groupBox_categories.TabIndex = 6;
            this.groupBox_categories.TabStop = false;
            this.groupBox_categories.Text = "Kategorien umwandeln";
            // 
            // button_clear
            // 
            this.button_clear.Location = new System.Drawing.Point(177, 112);
            this.button_clear.Name = "button_clear";
            this.button_clear.Size = new System.Drawing.Size(75, 23);
            this.button_clear.TabIndex = 15;
            this.button_clear.Text = "Löschen";
            this.button_clear.UseVisualStyleBackColor = true;
            this.button_clear.Click += new System.EventHandler(this.ButtonClearClick);
            // 
            // button_edit
            // 
            this.button_edit.Location = new System.Drawing.Point(96, 112);
            this.button_edit.Name = "button_edit";
            this.button_edit.Size = new System.Drawing.Size(75, 23);
            this.button_edit.TabIndex = 14;
            this.button_edit.Text = "Bearbeiten";
            this.button_edit.UseVisualStyleBackColor = true;
            this.button_edit.Click += new System.EventHandler(this.ButtonEditClick);
            // 
            // button_add
            // 
            this.button_add.Location = new System.Drawing.Point(15, 112);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(75, 23);
            this.button_add.TabIndex = 13;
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
            this.listView_switchkategorien.Location = new System.Drawing.Point(15, 22);
            this.listView_switchkategorien.MultiSelect = false;
            this.listView_switchkategorien.Name = "listView_switchkategorien";
            this.listView_switchkategorien.Size = new System.Drawing.Size(247, 84);
            this.listView_switchkategorien.TabIndex = 12;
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
            // infobox_modify_google
            // 
            this.infobox_modify_google.Image = global::DeskConnect.Properties.Resources.information2;
            this.infobox_modify_google.Location = new System.Drawing.Point(268, 28);
            this.infobox_modify_google.Name = "infobox_modify_google";
            this.infobox_modify_google.Size = new System.Drawing.Size(32, 32);
            this.infobox_modify_google.TabIndex = 11;
            this.infobox_modify_google.TabStop = false;
            // 
            // checkBox_disablealarm
            // 
            this.checkBox_disablealarm.AutoSize = true;
            this.checkBox_disablealarm.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_disablealarm;
            this.checkBox_disablealarm.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_disablealarm", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_disablealarm.Location = new System.Drawing.Point(12, 163);
            this.checkBox_disablealarm.Name = "checkBox_disablealarm";
            this.checkBox_disablealarm.Size = new System.Drawing.Size(113, 17);
            this.checkBox_disablealarm.TabIndex = 10;
            this.checkBox_disablealarm.Text = "Alarm deaktivieren";
            this.checkBox_disablealarm.UseVisualStyleBackColor = true;
            // 
            // tabPage_syncprop_expert
            // 
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncrichtung);
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncsource);
            this.tabPage_syncprop_expert.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_expert.Name = "tabPage_syncprop_expert";
            this.tabPage_syncprop_expert.Size = new System.Drawing.Size(326, 299);
            this.tabPage_syncprop_expert.TabIndex = 2;
            this.tabPage_syncprop_expert.Text = "Experten";
            this.tabPage_syncprop_expert.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(7, 98);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(305, 86);
            this.groupBox_syncrichtung.TabIndex = 22;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(20, 49);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(279, 21);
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
            // groupBox_syncsource
            // 
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(7, 19);
            this.groupBox_syncsource.Name = "groupBox_syncsource";
            this.groupBox_syncsource.Size = new System.Drawing.Size(309, 64);
            this.groupBox_syncsource.TabIndex = 21;
            this.groupBox_syncsource.TabStop = false;
            this.groupBox_syncsource.Text = "Synchronisierungsquelle";
            // 
            // comboBox_syncsource
            // 
            this.comboBox_syncsource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncsource.FormattingEnabled = true;
            this.comboBox_syncsource.Location = new System.Drawing.Point(20, 28);
            this.comboBox_syncsource.Name = "comboBox_syncsource";
            this.comboBox_syncsource.Size = new System.Drawing.Size(276, 21);
            this.comboBox_syncsource.TabIndex = 0;
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
            // 
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(257, 343);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 16;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.checkBox_securitycheck);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox_outlookfolder);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(330, 289);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Verbindung";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBox2);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(309, 85);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sync Name";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(274, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Farbe";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(276, 44);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(28, 20);
            this.button1.TabIndex = 8;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox1.Location = new System.Drawing.Point(195, 44);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(74, 20);
            this.textBox1.TabIndex = 7;
            this.textBox1.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(197, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Alias";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Name";
            // 
            // textBox2
            // 
            this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox2.Location = new System.Drawing.Point(6, 44);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(183, 20);
            this.textBox2.TabIndex = 3;
            this.textBox2.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            // 
            // groupBox_outlookfolder
            // 
            this.groupBox_outlookfolder.Controls.Add(this.checkBox_defaultprofile);
            this.groupBox_outlookfolder.Controls.Add(this.button_choosefolder);
            this.groupBox_outlookfolder.Controls.Add(this.textBox3);
            this.groupBox_outlookfolder.Controls.Add(this.label_folder);
            this.groupBox_outlookfolder.Controls.Add(this.button2);
            this.groupBox_outlookfolder.Location = new System.Drawing.Point(6, 109);
            this.groupBox_outlookfolder.Name = "groupBox_outlookfolder";
            this.groupBox_outlookfolder.Size = new System.Drawing.Size(309, 103);
            this.groupBox_outlookfolder.TabIndex = 14;
            this.groupBox_outlookfolder.TabStop = false;
            this.groupBox_outlookfolder.Text = "Outlook Ordner";
            // 
            // checkBox_defaultprofile
            // 
            this.checkBox_defaultprofile.AutoSize = true;
            this.checkBox_defaultprofile.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_usedefaultprofile;
            this.checkBox_defaultprofile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_defaultprofile.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_usedefaultprofile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_defaultprofile.Location = new System.Drawing.Point(24, 50);
            this.checkBox_defaultprofile.Name = "checkBox_defaultprofile";
            this.checkBox_defaultprofile.Size = new System.Drawing.Size(202, 17);
            this.checkBox_defaultprofile.TabIndex = 15;
            this.checkBox_defaultprofile.Text = "Verwende das Outlook Standardprofil";
            this.checkBox_defaultprofile.UseVisualStyleBackColor = true;
            // 
            // button_choosefolder
            // 
            this.button_choosefolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_choosefolder.AutoSize = true;
            this.button_choosefolder.Location = new System.Drawing.Point(208, 73);
            this.button_choosefolder.Name = "button_choosefolder";
            this.button_choosefolder.Size = new System.Drawing.Size(95, 23);
            this.button_choosefolder.TabIndex = 13;
            this.button_choosefolder.Text = "Ordner wählen...";
            this.button_choosefolder.UseVisualStyleBackColor = true;
            // 
            // textBox3
            // 
            this.textBox3.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_foldername", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox3.Location = new System.Drawing.Point(66, 24);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new System.Drawing.Size(238, 20);
            this.textBox3.TabIndex = 12;
            this.textBox3.Text = global::DeskConnect.Properties.Settings.Default.syncentry_foldername;
            // 
            // label_folder
            // 
            this.label_folder.AutoSize = true;
            this.label_folder.Location = new System.Drawing.Point(21, 27);
            this.label_folder.Name = "label_folder";
            this.label_folder.Size = new System.Drawing.Size(39, 13);
            this.label_folder.TabIndex = 10;
            this.label_folder.Text = "Ordner";
            // 
            // button2
            // 
            this.button2.AutoSize = true;
            this.button2.Location = new System.Drawing.Point(66, 73);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(95, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "Testverbindung";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // checkBox_securitycheck
            // 
            this.checkBox_securitycheck.AutoSize = true;
            this.checkBox_securitycheck.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securitycheck;
            this.checkBox_securitycheck.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securitycheck", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_securitycheck.Location = new System.Drawing.Point(12, 249);
            this.checkBox_securitycheck.Name = "checkBox_securitycheck";
            this.checkBox_securitycheck.Size = new System.Drawing.Size(314, 17);
            this.checkBox_securitycheck.TabIndex = 15;
            this.checkBox_securitycheck.Text = "Outlook Sicherheitsabfrage für Synchronisierung deaktivieren";
            this.checkBox_securitycheck.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(330, 289);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "SyncFilter";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.textBox4);
            this.groupBox2.Location = new System.Drawing.Point(6, 163);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(311, 111);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox1";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Folgende Termine aus der Synchronisierung ausschließen",
            "Folgende Termine in die Synchronisierung einbeziehen"});
            this.comboBox1.Location = new System.Drawing.Point(6, 28);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(277, 21);
            this.comboBox1.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(178, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Kategorienliste (mit Komma getrennt)";
            // 
            // textBox4
            // 
            this.textBox4.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_categories", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox4.Location = new System.Drawing.Point(16, 77);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(263, 20);
            this.textBox4.TabIndex = 3;
            this.textBox4.Text = global::DeskConnect.Properties.Settings.Default.syncentry_categories;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.numericUpDown1);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.checkBox1);
            this.groupBox3.Controls.Add(this.checkBox2);
            this.groupBox3.Controls.Add(this.checkBox3);
            this.groupBox3.Location = new System.Drawing.Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(311, 140);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "folgende Termine nicht synchronisieren";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_pastdays", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDown1.Location = new System.Drawing.Point(30, 97);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(54, 20);
            this.numericUpDown1.TabIndex = 7;
            this.numericUpDown1.Value = global::DeskConnect.Properties.Settings.Default.syncentry_pastdays;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(90, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Tage";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox1.Location = new System.Drawing.Point(16, 74);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(226, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "vergangene Termine nicht synchronisieren";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_notprivate;
            this.checkBox2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_notprivate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox2.Location = new System.Drawing.Point(16, 51);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(78, 17);
            this.checkBox2.TabIndex = 2;
            this.checkBox2.Text = "nicht privat";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_private;
            this.checkBox3.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_private", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox3.Location = new System.Drawing.Point(16, 28);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(99, 17);
            this.checkBox3.TabIndex = 1;
            this.checkBox3.Text = "private Termine";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.groupBox5);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(330, 289);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Erweitert";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.comboBox2);
            this.groupBox4.Location = new System.Drawing.Point(4, 13);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(311, 64);
            this.groupBox4.TabIndex = 21;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Synchronisierungsquelle";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(18, 28);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(278, 21);
            this.comboBox2.TabIndex = 0;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.comboBox3);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Location = new System.Drawing.Point(4, 96);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(311, 92);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Synchronisierungsrichtung";
            // 
            // comboBox3
            // 
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Location = new System.Drawing.Point(18, 53);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(287, 21);
            this.comboBox3.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Richtung";
            // 
            // GoogleCalendarPropertyForm
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(353, 377);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GoogleCalendarPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GoogleCalendarPropertyForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_folder.ResumeLayout(false);
            this.groupBox_folder.PerformLayout();
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_gcalauth.ResumeLayout(false);
            this.groupBox_gcalauth.PerformLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.infobox_modify_google)).EndInit();
            this.tabPage_syncprop_expert.ResumeLayout(false);
            this.groupBox_syncrichtung.ResumeLayout(false);
            this.groupBox_syncrichtung.PerformLayout();
            this.groupBox_syncsource.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox_outlookfolder.ResumeLayout(false);
            this.groupBox_outlookfolder.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
