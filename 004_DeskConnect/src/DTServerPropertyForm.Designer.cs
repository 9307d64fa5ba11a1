namespace DeskConnect
{
    partial class DTServerPropertyForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTServerPropertyForm));
            this.button_abbruch = new System.Windows.Forms.Button();
            this.button_okay = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.label_alias = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.groupBox_dtserverauth = new System.Windows.Forms.GroupBox();
            this.label_port = new System.Windows.Forms.Label();
            this.textBox_port = new System.Windows.Forms.TextBox();
            this.label_url = new System.Windows.Forms.Label();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.button_testconnect = new System.Windows.Forms.Button();
            this.textBox_dtserverpassword = new System.Windows.Forms.TextBox();
            this.label_dtserverpassword = new System.Windows.Forms.Label();
            this.label_dtserveruser = new System.Windows.Forms.Label();
            this.textBox_dtserveruser = new System.Windows.Forms.TextBox();
            this.tabPage_usergroups = new System.Windows.Forms.TabPage();
            this.button_editalias = new System.Windows.Forms.Button();
            this.label_usergroups = new System.Windows.Forms.Label();
            this.button_aktualize = new System.Windows.Forms.Button();
            this.listView_user = new DeskConnect.controls.MyListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.imageList_caltodo = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_syncprop_sync = new System.Windows.Forms.TabPage();
            this.groupBox_notsync = new System.Windows.Forms.GroupBox();
            this.checkBox_old = new System.Windows.Forms.CheckBox();
            this.checkBox_notprivat = new System.Windows.Forms.CheckBox();
            this.checkBox_privat = new System.Windows.Forms.CheckBox();
            this.tabPage_syncprop_expert = new System.Windows.Forms.TabPage();
            this.groupBox_syncsource = new System.Windows.Forms.GroupBox();
            this.comboBox_syncsource = new System.Windows.Forms.ComboBox();
            this.groupBox_syncrichtung = new System.Windows.Forms.GroupBox();
            this.comboBox_syncrichtung = new System.Windows.Forms.ComboBox();
            this.label_syncrichtung = new System.Windows.Forms.Label();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label_farbe = new System.Windows.Forms.Label();
            this.button_color = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_dtserverauth.SuspendLayout();
            this.tabPage_usergroups.SuspendLayout();
            this.tabPage_syncprop_sync.SuspendLayout();
            this.groupBox_notsync.SuspendLayout();
            this.tabPage_syncprop_expert.SuspendLayout();
            this.groupBox_syncsource.SuspendLayout();
            this.groupBox_syncrichtung.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_abbruch
            // 
            this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_abbruch.Location = new System.Drawing.Point(163, 332);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(87, 26);
            this.button_abbruch.TabIndex = 15;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            // 
            // button_okay
            // 
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(72, 331);
            this.button_okay.Name = "button_okay";
            this.button_okay.Size = new System.Drawing.Size(85, 27);
            this.button_okay.TabIndex = 14;
            this.button_okay.Text = "Okay";
            this.button_okay.UseVisualStyleBackColor = true;
            this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_syncprop_connection);
            this.tabControl1.Controls.Add(this.tabPage_usergroups);
            this.tabControl1.Controls.Add(this.tabPage_syncprop_sync);
            this.tabControl1.Controls.Add(this.tabPage_syncprop_expert);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(333, 314);
            this.tabControl1.TabIndex = 17;
            // 
            // tabPage_syncprop_connection
            // 
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_dtserverauth);
            this.tabPage_syncprop_connection.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_connection.Name = "tabPage_syncprop_connection";
            this.tabPage_syncprop_connection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_connection.Size = new System.Drawing.Size(325, 288);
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
            this.groupBox_syncname.Location = new System.Drawing.Point(6, 8);
            this.groupBox_syncname.Name = "groupBox_syncname";
            this.groupBox_syncname.Size = new System.Drawing.Size(309, 80);
            this.groupBox_syncname.TabIndex = 17;
            this.groupBox_syncname.TabStop = false;
            this.groupBox_syncname.Text = "Sync Name";
            // 
            // textBox_alias
            // 
            this.textBox_alias.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_alias.Location = new System.Drawing.Point(194, 45);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(67, 20);
            this.textBox_alias.TabIndex = 5;
            this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            // 
            // label_alias
            // 
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(191, 29);
            this.label_alias.Name = "label_alias";
            this.label_alias.Size = new System.Drawing.Size(29, 13);
            this.label_alias.TabIndex = 4;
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
            this.textBox_name.Location = new System.Drawing.Point(6, 44);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(182, 20);
            this.textBox_name.TabIndex = 3;
            this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            this.textBox_name.Leave += new System.EventHandler(this.textBox_name_Leave);
            // 
            // groupBox_dtserverauth
            // 
            this.groupBox_dtserverauth.Controls.Add(this.label_port);
            this.groupBox_dtserverauth.Controls.Add(this.textBox_port);
            this.groupBox_dtserverauth.Controls.Add(this.label_url);
            this.groupBox_dtserverauth.Controls.Add(this.textBox_url);
            this.groupBox_dtserverauth.Controls.Add(this.button_testconnect);
            this.groupBox_dtserverauth.Controls.Add(this.textBox_dtserverpassword);
            this.groupBox_dtserverauth.Controls.Add(this.label_dtserverpassword);
            this.groupBox_dtserverauth.Controls.Add(this.label_dtserveruser);
            this.groupBox_dtserverauth.Controls.Add(this.textBox_dtserveruser);
            this.groupBox_dtserverauth.Location = new System.Drawing.Point(6, 102);
            this.groupBox_dtserverauth.Name = "groupBox_dtserverauth";
            this.groupBox_dtserverauth.Size = new System.Drawing.Size(309, 176);
            this.groupBox_dtserverauth.TabIndex = 18;
            this.groupBox_dtserverauth.TabStop = false;
            this.groupBox_dtserverauth.Text = "DeskTimerServer Authentifizierung";
            // 
            // label_port
            // 
            this.label_port.AutoSize = true;
            this.label_port.Location = new System.Drawing.Point(219, 31);
            this.label_port.Name = "label_port";
            this.label_port.Size = new System.Drawing.Size(26, 13);
            this.label_port.TabIndex = 7;
            this.label_port.Text = "Port";
            // 
            // textBox_port
            // 
            this.textBox_port.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "dtserver_port", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_port.Location = new System.Drawing.Point(222, 47);
            this.textBox_port.Name = "textBox_port";
            this.textBox_port.Size = new System.Drawing.Size(67, 20);
            this.textBox_port.TabIndex = 8;
            this.textBox_port.Text = global::DeskConnect.Properties.Settings.Default.dtserver_port;
            this.textBox_port.Leave += new System.EventHandler(this.textBox_port_Leave);
            // 
            // label_url
            // 
            this.label_url.AutoSize = true;
            this.label_url.Location = new System.Drawing.Point(6, 31);
            this.label_url.Name = "label_url";
            this.label_url.Size = new System.Drawing.Size(29, 13);
            this.label_url.TabIndex = 5;
            this.label_url.Text = "URL";
            // 
            // textBox_url
            // 
            this.textBox_url.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "dtserver_url", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_url.Location = new System.Drawing.Point(6, 47);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.Size = new System.Drawing.Size(196, 20);
            this.textBox_url.TabIndex = 6;
            this.textBox_url.Text = global::DeskConnect.Properties.Settings.Default.dtserver_url;
            this.textBox_url.Leave += new System.EventHandler(this.textBox_url_Leave);
            // 
            // button_testconnect
            // 
            this.button_testconnect.Location = new System.Drawing.Point(208, 140);
            this.button_testconnect.Name = "button_testconnect";
            this.button_testconnect.Size = new System.Drawing.Size(95, 21);
            this.button_testconnect.TabIndex = 13;
            this.button_testconnect.Text = "Testverbindung";
            this.button_testconnect.UseVisualStyleBackColor = true;
            this.button_testconnect.Click += new System.EventHandler(this.button_testconnect_Click_1);
            // 
            // textBox_dtserverpassword
            // 
            this.textBox_dtserverpassword.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "dtserver_pwd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_dtserverpassword.Location = new System.Drawing.Point(6, 141);
            this.textBox_dtserverpassword.Name = "textBox_dtserverpassword";
            this.textBox_dtserverpassword.PasswordChar = '*';
            this.textBox_dtserverpassword.Size = new System.Drawing.Size(182, 20);
            this.textBox_dtserverpassword.TabIndex = 12;
            this.textBox_dtserverpassword.Text = global::DeskConnect.Properties.Settings.Default.dtserver_pwd;
            // 
            // label_dtserverpassword
            // 
            this.label_dtserverpassword.AutoSize = true;
            this.label_dtserverpassword.Location = new System.Drawing.Point(6, 125);
            this.label_dtserverpassword.Name = "label_dtserverpassword";
            this.label_dtserverpassword.Size = new System.Drawing.Size(50, 13);
            this.label_dtserverpassword.TabIndex = 11;
            this.label_dtserverpassword.Text = "Passwort";
            // 
            // label_dtserveruser
            // 
            this.label_dtserveruser.AutoSize = true;
            this.label_dtserveruser.Location = new System.Drawing.Point(6, 80);
            this.label_dtserveruser.Name = "label_dtserveruser";
            this.label_dtserveruser.Size = new System.Drawing.Size(75, 13);
            this.label_dtserveruser.TabIndex = 9;
            this.label_dtserveruser.Text = "Benutzername";
            // 
            // textBox_dtserveruser
            // 
            this.textBox_dtserveruser.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "dtserver_user", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_dtserveruser.Location = new System.Drawing.Point(6, 96);
            this.textBox_dtserveruser.Name = "textBox_dtserveruser";
            this.textBox_dtserveruser.Size = new System.Drawing.Size(283, 20);
            this.textBox_dtserveruser.TabIndex = 10;
            this.textBox_dtserveruser.Text = global::DeskConnect.Properties.Settings.Default.dtserver_user;
            this.textBox_dtserveruser.Leave += new System.EventHandler(this.textBox_dtserveruser_Leave);
            // 
            // tabPage_usergroups
            // 
            this.tabPage_usergroups.Controls.Add(this.button_editalias);
            this.tabPage_usergroups.Controls.Add(this.label_usergroups);
            this.tabPage_usergroups.Controls.Add(this.button_aktualize);
            this.tabPage_usergroups.Controls.Add(this.listView_user);
            this.tabPage_usergroups.Location = new System.Drawing.Point(4, 22);
            this.tabPage_usergroups.Name = "tabPage_usergroups";
            this.tabPage_usergroups.Size = new System.Drawing.Size(325, 288);
            this.tabPage_usergroups.TabIndex = 3;
            this.tabPage_usergroups.Text = "Benutzer";
            this.tabPage_usergroups.UseVisualStyleBackColor = true;
            // 
            // button_editalias
            // 
            this.button_editalias.Enabled = false;
            this.button_editalias.Location = new System.Drawing.Point(159, 253);
            this.button_editalias.Name = "button_editalias";
            this.button_editalias.Size = new System.Drawing.Size(75, 23);
            this.button_editalias.TabIndex = 3;
            this.button_editalias.Text = "Alias ändern";
            this.button_editalias.UseVisualStyleBackColor = true;
            this.button_editalias.Click += new System.EventHandler(this.listView_user_DoubleClick);
            // 
            // label_usergroups
            // 
            this.label_usergroups.AutoSize = true;
            this.label_usergroups.Location = new System.Drawing.Point(15, 12);
            this.label_usergroups.Name = "label_usergroups";
            this.label_usergroups.Size = new System.Drawing.Size(183, 13);
            this.label_usergroups.TabIndex = 2;
            this.label_usergroups.Text = "Für den Benutzer verfügbare Termine";
            // 
            // button_aktualize
            // 
            this.button_aktualize.Location = new System.Drawing.Point(242, 253);
            this.button_aktualize.Name = "button_aktualize";
            this.button_aktualize.Size = new System.Drawing.Size(75, 23);
            this.button_aktualize.TabIndex = 1;
            this.button_aktualize.Text = "Aktualisieren";
            this.button_aktualize.UseVisualStyleBackColor = true;
            this.button_aktualize.Click += new System.EventHandler(this.button_aktualize_Click);
            // 
            // listView_user
            // 
            this.listView_user.CheckBoxes = true;
            this.listView_user.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView_user.FullRowSelect = true;
            this.listView_user.Location = new System.Drawing.Point(18, 39);
            this.listView_user.Name = "listView_user";
            this.listView_user.Size = new System.Drawing.Size(299, 208);
            this.listView_user.SmallImageList = this.imageList_caltodo;
            this.listView_user.TabIndex = 0;
            this.listView_user.UseCompatibleStateImageBehavior = false;
            this.listView_user.View = System.Windows.Forms.View.Details;
            this.listView_user.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_user_ItemChecked);
            this.listView_user.DoubleClick += new System.EventHandler(this.listView_user_DoubleClick);
            this.listView_user.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_user_ItemCheck);
            this.listView_user.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_user_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Benutzer";
            this.columnHeader1.Width = 106;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Rechte";
            this.columnHeader2.Width = 111;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Filter";
            this.columnHeader3.Width = 101;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Alias";
            // 
            // imageList_caltodo
            // 
            this.imageList_caltodo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_caltodo.ImageStream")));
            this.imageList_caltodo.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_caltodo.Images.SetKeyName(0, "calendar.png");
            this.imageList_caltodo.Images.SetKeyName(1, "checkbox.png");
            // 
            // tabPage_syncprop_sync
            // 
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_notsync);
            this.tabPage_syncprop_sync.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_sync.Name = "tabPage_syncprop_sync";
            this.tabPage_syncprop_sync.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_sync.Size = new System.Drawing.Size(325, 288);
            this.tabPage_syncprop_sync.TabIndex = 1;
            this.tabPage_syncprop_sync.Text = "Synchronisierung";
            this.tabPage_syncprop_sync.UseVisualStyleBackColor = true;
            // 
            // groupBox_notsync
            // 
            this.groupBox_notsync.Controls.Add(this.checkBox_old);
            this.groupBox_notsync.Controls.Add(this.checkBox_notprivat);
            this.groupBox_notsync.Controls.Add(this.checkBox_privat);
            this.groupBox_notsync.Location = new System.Drawing.Point(4, 6);
            this.groupBox_notsync.Name = "groupBox_notsync";
            this.groupBox_notsync.Size = new System.Drawing.Size(311, 112);
            this.groupBox_notsync.TabIndex = 21;
            this.groupBox_notsync.TabStop = false;
            this.groupBox_notsync.Text = "folgende Termine nicht synchronisieren";
            // 
            // checkBox_old
            // 
            this.checkBox_old.AutoSize = true;
            this.checkBox_old.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox_old.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_old.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_old.Location = new System.Drawing.Point(17, 30);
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
            this.checkBox_notprivat.Location = new System.Drawing.Point(17, 75);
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
            this.checkBox_privat.Location = new System.Drawing.Point(17, 53);
            this.checkBox_privat.Name = "checkBox_privat";
            this.checkBox_privat.Size = new System.Drawing.Size(99, 17);
            this.checkBox_privat.TabIndex = 1;
            this.checkBox_privat.Text = "private Termine";
            this.checkBox_privat.UseVisualStyleBackColor = true;
            // 
            // tabPage_syncprop_expert
            // 
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncsource);
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncrichtung);
            this.tabPage_syncprop_expert.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_expert.Name = "tabPage_syncprop_expert";
            this.tabPage_syncprop_expert.Size = new System.Drawing.Size(325, 288);
            this.tabPage_syncprop_expert.TabIndex = 2;
            this.tabPage_syncprop_expert.Text = "Erweitert";
            this.tabPage_syncprop_expert.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncsource
            // 
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(5, 17);
            this.groupBox_syncsource.Name = "groupBox_syncsource";
            this.groupBox_syncsource.Size = new System.Drawing.Size(309, 64);
            this.groupBox_syncsource.TabIndex = 22;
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
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.comboBox_syncsource_SelectedIndexChanged);
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 99);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 79);
            this.groupBox_syncrichtung.TabIndex = 21;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(20, 43);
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
            this.button_help.Location = new System.Drawing.Point(256, 332);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 18;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.button_help_Click);
            // 
            // label_farbe
            // 
            this.label_farbe.AutoSize = true;
            this.label_farbe.Location = new System.Drawing.Point(273, 29);
            this.label_farbe.Name = "label_farbe";
            this.label_farbe.Size = new System.Drawing.Size(34, 13);
            this.label_farbe.TabIndex = 11;
            this.label_farbe.Text = "Farbe";
            // 
            // button_color
            // 
            this.button_color.Location = new System.Drawing.Point(275, 45);
            this.button_color.Name = "button_color";
            this.button_color.Size = new System.Drawing.Size(28, 20);
            this.button_color.TabIndex = 10;
            this.button_color.UseVisualStyleBackColor = true;
            this.button_color.Click += new System.EventHandler(this.button_color_Click);
            // 
            // DTServerPropertyForm
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(353, 362);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DTServerPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DTServerropertyForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_dtserverauth.ResumeLayout(false);
            this.groupBox_dtserverauth.PerformLayout();
            this.tabPage_usergroups.ResumeLayout(false);
            this.tabPage_usergroups.PerformLayout();
            this.tabPage_syncprop_sync.ResumeLayout(false);
            this.groupBox_notsync.ResumeLayout(false);
            this.groupBox_notsync.PerformLayout();
            this.tabPage_syncprop_expert.ResumeLayout(false);
            this.groupBox_syncsource.ResumeLayout(false);
            this.groupBox_syncrichtung.ResumeLayout(false);
            this.groupBox_syncrichtung.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_syncprop_connection;
        private System.Windows.Forms.GroupBox groupBox_syncname;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.GroupBox groupBox_dtserverauth;
        private System.Windows.Forms.Label label_port;
        private System.Windows.Forms.TextBox textBox_port;
        private System.Windows.Forms.Label label_url;
        private System.Windows.Forms.TextBox textBox_url;
        private System.Windows.Forms.Button button_testconnect;
        private System.Windows.Forms.TextBox textBox_dtserverpassword;
        private System.Windows.Forms.Label label_dtserverpassword;
        private System.Windows.Forms.Label label_dtserveruser;
        private System.Windows.Forms.TextBox textBox_dtserveruser;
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
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.TabPage tabPage_usergroups;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button button_aktualize;
        private DeskConnect.controls.MyListView listView_user;
        private System.Windows.Forms.Label label_usergroups;
        private System.Windows.Forms.ImageList imageList_caltodo;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button_editalias;
        private System.Windows.Forms.Label label_farbe;
        private System.Windows.Forms.Button button_color;
        private System.Windows.Forms.ColorDialog colorDialog1;
    }
}
