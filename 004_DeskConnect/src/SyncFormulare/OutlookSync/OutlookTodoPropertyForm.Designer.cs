namespace DeskConnect.SyncFormulare.OutlookSync {
    partial class OutlookTodoPropertyForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncFormulare.OutlookSync.OutlookTodoPropertyForm));
            this.button_abbruch = new System.Windows.Forms.Button();
            this.button_okay = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.checkBox_securitycheck = new System.Windows.Forms.CheckBox();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.label_alias = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.groupBox_outlookfolder = new System.Windows.Forms.GroupBox();
            this.checkBox_defaultprofile = new System.Windows.Forms.CheckBox();
            this.button_choosefolder = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label_folder = new System.Windows.Forms.Label();
            this.button_testconnect = new System.Windows.Forms.Button();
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
            this.groupBox_syncsource = new System.Windows.Forms.GroupBox();
            this.comboBox_syncsource = new System.Windows.Forms.ComboBox();
            this.groupBox_syncrichtung = new System.Windows.Forms.GroupBox();
            this.comboBox_syncrichtung = new System.Windows.Forms.ComboBox();
            this.label_syncrichtung = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_outlookfolder.SuspendLayout();
            this.tabPage_syncprop_sync.SuspendLayout();
            this.groupBox_katfilter_1.SuspendLayout();
            this.groupBox_notsync_todo.SuspendLayout();
            this.tabPage_syncprop_expert.SuspendLayout();
            this.groupBox_syncsource.SuspendLayout();
            this.groupBox_syncrichtung.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_abbruch
            // 
            this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_abbruch.Location = new System.Drawing.Point(172, 328);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(87, 26);
            this.button_abbruch.TabIndex = 11;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            // 
            // button_okay
            // 
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(81, 328);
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
            this.tabControl1.Controls.Add(this.tabPage_syncprop_expert);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(338, 310);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage_syncprop_connection
            // 
            this.tabPage_syncprop_connection.Controls.Add(this.checkBox_securitycheck);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_outlookfolder);
            this.tabPage_syncprop_connection.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_connection.Name = "tabPage_syncprop_connection";
            this.tabPage_syncprop_connection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_connection.Size = new System.Drawing.Size(330, 284);
            this.tabPage_syncprop_connection.TabIndex = 0;
            this.tabPage_syncprop_connection.Text = "Verbindung";
            this.tabPage_syncprop_connection.UseVisualStyleBackColor = true;
            // 
            // checkBox_securitycheck
            // 
            this.checkBox_securitycheck.AutoSize = true;
            this.checkBox_securitycheck.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securitycheck;
            this.checkBox_securitycheck.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securitycheck", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_securitycheck.Location = new System.Drawing.Point(3, 240);
            this.checkBox_securitycheck.Name = "checkBox_securitycheck";
            this.checkBox_securitycheck.Size = new System.Drawing.Size(314, 17);
            this.checkBox_securitycheck.TabIndex = 17;
            this.checkBox_securitycheck.Text = "Outlook Sicherheitsabfrage für Synchronisierung deaktivieren";
            this.checkBox_securitycheck.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncname
            // 
            this.groupBox_syncname.Controls.Add(this.textBox_alias);
            this.groupBox_syncname.Controls.Add(this.label_alias);
            this.groupBox_syncname.Controls.Add(this.label_name);
            this.groupBox_syncname.Controls.Add(this.textBox_name);
            this.groupBox_syncname.Location = new System.Drawing.Point(6, 6);
            this.groupBox_syncname.Name = "groupBox_syncname";
            this.groupBox_syncname.Size = new System.Drawing.Size(309, 85);
            this.groupBox_syncname.TabIndex = 13;
            this.groupBox_syncname.TabStop = false;
            this.groupBox_syncname.Text = "Sync Name";
            // 
            // textBox_alias
            // 
            this.textBox_alias.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_alias", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_alias.Location = new System.Drawing.Point(220, 44);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(81, 20);
            this.textBox_alias.TabIndex = 7;
            this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            // 
            // label_alias
            // 
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(217, 28);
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
            this.textBox_name.Location = new System.Drawing.Point(6, 44);
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(195, 20);
            this.textBox_name.TabIndex = 3;
            this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            this.textBox_name.Leave += new System.EventHandler(this.TextBoxNameLeave);
            // 
            // groupBox_outlookfolder
            // 
            this.groupBox_outlookfolder.Controls.Add(this.checkBox_defaultprofile);
            this.groupBox_outlookfolder.Controls.Add(this.button_choosefolder);
            this.groupBox_outlookfolder.Controls.Add(this.textBox1);
            this.groupBox_outlookfolder.Controls.Add(this.label_folder);
            this.groupBox_outlookfolder.Controls.Add(this.button_testconnect);
            this.groupBox_outlookfolder.Location = new System.Drawing.Point(6, 107);
            this.groupBox_outlookfolder.Name = "groupBox_outlookfolder";
            this.groupBox_outlookfolder.Size = new System.Drawing.Size(309, 116);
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
            this.checkBox_defaultprofile.Location = new System.Drawing.Point(21, 58);
            this.checkBox_defaultprofile.Name = "checkBox_defaultprofile";
            this.checkBox_defaultprofile.Size = new System.Drawing.Size(202, 17);
            this.checkBox_defaultprofile.TabIndex = 14;
            this.checkBox_defaultprofile.Text = "Verwende das Outlook Standardprofil";
            this.checkBox_defaultprofile.UseVisualStyleBackColor = true;
            // 
            // button_choosefolder
            // 
            this.button_choosefolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_choosefolder.AutoSize = true;
            this.button_choosefolder.Location = new System.Drawing.Point(206, 81);
            this.button_choosefolder.Name = "button_choosefolder";
            this.button_choosefolder.Size = new System.Drawing.Size(95, 23);
            this.button_choosefolder.TabIndex = 13;
            this.button_choosefolder.Text = "Ordner wählen...";
            this.button_choosefolder.UseVisualStyleBackColor = true;
            this.button_choosefolder.Click += new System.EventHandler(this.Button1Click);
            // 
            // textBox1
            // 
            this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_foldername", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox1.Location = new System.Drawing.Point(63, 25);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(238, 20);
            this.textBox1.TabIndex = 12;
            this.textBox1.Text = global::DeskConnect.Properties.Settings.Default.syncentry_foldername;
            // 
            // label_folder
            // 
            this.label_folder.AutoSize = true;
            this.label_folder.Location = new System.Drawing.Point(18, 28);
            this.label_folder.Name = "label_folder";
            this.label_folder.Size = new System.Drawing.Size(39, 13);
            this.label_folder.TabIndex = 10;
            this.label_folder.Text = "Ordner";
            // 
            // button_testconnect
            // 
            this.button_testconnect.AutoSize = true;
            this.button_testconnect.Location = new System.Drawing.Point(63, 81);
            this.button_testconnect.Name = "button_testconnect";
            this.button_testconnect.Size = new System.Drawing.Size(95, 23);
            this.button_testconnect.TabIndex = 9;
            this.button_testconnect.Text = "Testverbindung";
            this.button_testconnect.UseVisualStyleBackColor = true;
            this.button_testconnect.Click += new System.EventHandler(this.ButtonTestconnectClick);
            // 
            // tabPage_syncprop_sync
            // 
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_katfilter_1);
            this.tabPage_syncprop_sync.Controls.Add(this.groupBox_notsync_todo);
            this.tabPage_syncprop_sync.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_sync.Name = "tabPage_syncprop_sync";
            this.tabPage_syncprop_sync.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_sync.Size = new System.Drawing.Size(330, 284);
            this.tabPage_syncprop_sync.TabIndex = 1;
            this.tabPage_syncprop_sync.Text = "Filter";
            this.tabPage_syncprop_sync.UseVisualStyleBackColor = true;
            // 
            // groupBox_katfilter_1
            // 
            this.groupBox_katfilter_1.Controls.Add(this.comboBox_categoriefilter);
            this.groupBox_katfilter_1.Controls.Add(this.label_categories);
            this.groupBox_katfilter_1.Controls.Add(this.textBox_categories);
            this.groupBox_katfilter_1.Location = new System.Drawing.Point(7, 120);
            this.groupBox_katfilter_1.Name = "groupBox_katfilter_1";
            this.groupBox_katfilter_1.Size = new System.Drawing.Size(310, 104);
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
            this.groupBox_notsync_todo.Size = new System.Drawing.Size(311, 108);
            this.groupBox_notsync_todo.TabIndex = 4;
            this.groupBox_notsync_todo.TabStop = false;
            this.groupBox_notsync_todo.Text = "folgende Aufgaben nicht synchronisieren";
            // 
            // checkBox_finished_todo
            // 
            this.checkBox_finished_todo.AutoSize = true;
            this.checkBox_finished_todo.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox_finished_todo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_finished_todo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_finished_todo.Location = new System.Drawing.Point(16, 30);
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
            this.checkBox_notprivat_todo.Location = new System.Drawing.Point(16, 75);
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
            this.checkBox_privat_todo.Location = new System.Drawing.Point(16, 53);
            this.checkBox_privat_todo.Name = "checkBox_privat_todo";
            this.checkBox_privat_todo.Size = new System.Drawing.Size(107, 17);
            this.checkBox_privat_todo.TabIndex = 1;
            this.checkBox_privat_todo.Text = "private Aufgaben";
            this.checkBox_privat_todo.UseVisualStyleBackColor = true;
            // 
            // tabPage_syncprop_expert
            // 
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncsource);
            this.tabPage_syncprop_expert.Controls.Add(this.groupBox_syncrichtung);
            this.tabPage_syncprop_expert.Location = new System.Drawing.Point(4, 22);
            this.tabPage_syncprop_expert.Name = "tabPage_syncprop_expert";
            this.tabPage_syncprop_expert.Size = new System.Drawing.Size(330, 284);
            this.tabPage_syncprop_expert.TabIndex = 2;
            this.tabPage_syncprop_expert.Text = "Erweitert";
            this.tabPage_syncprop_expert.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncsource
            // 
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(4, 12);
            this.groupBox_syncsource.Name = "groupBox_syncsource";
            this.groupBox_syncsource.Size = new System.Drawing.Size(311, 64);
            this.groupBox_syncsource.TabIndex = 21;
            this.groupBox_syncsource.TabStop = false;
            this.groupBox_syncsource.Text = "Synchronisierungsquelle";
            // 
            // comboBox_syncsource
            // 
            this.comboBox_syncsource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncsource.FormattingEnabled = true;
            this.comboBox_syncsource.Location = new System.Drawing.Point(18, 28);
            this.comboBox_syncsource.Name = "comboBox_syncsource";
            this.comboBox_syncsource.Size = new System.Drawing.Size(278, 21);
            this.comboBox_syncsource.TabIndex = 0;
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 82);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(311, 85);
            this.groupBox_syncrichtung.TabIndex = 1;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(18, 47);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(287, 21);
            this.comboBox_syncrichtung.TabIndex = 3;
            // 
            // label_syncrichtung
            // 
            this.label_syncrichtung.AutoSize = true;
            this.label_syncrichtung.Location = new System.Drawing.Point(15, 30);
            this.label_syncrichtung.Name = "label_syncrichtung";
            this.label_syncrichtung.Size = new System.Drawing.Size(50, 13);
            this.label_syncrichtung.TabIndex = 2;
            this.label_syncrichtung.Text = "Richtung";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(73, 24);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(226, 21);
            this.comboBox1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Richtung";
            // 
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(265, 328);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 15;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // OutlookTodoPropertyForm
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(356, 366);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OutlookTodoPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OutlookPropertyForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.tabPage_syncprop_connection.PerformLayout();
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_outlookfolder.ResumeLayout(false);
            this.groupBox_outlookfolder.PerformLayout();
            this.tabPage_syncprop_sync.ResumeLayout(false);
            this.groupBox_katfilter_1.ResumeLayout(false);
            this.groupBox_katfilter_1.PerformLayout();
            this.groupBox_notsync_todo.ResumeLayout(false);
            this.groupBox_notsync_todo.PerformLayout();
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
        private System.Windows.Forms.GroupBox groupBox_outlookfolder;
        private System.Windows.Forms.Label label_folder;
        private System.Windows.Forms.Button button_testconnect;
        private System.Windows.Forms.TabPage tabPage_syncprop_sync;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox_notsync_todo;
        private System.Windows.Forms.CheckBox checkBox_finished_todo;
        private System.Windows.Forms.CheckBox checkBox_notprivat_todo;
        private System.Windows.Forms.CheckBox checkBox_privat_todo;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button_choosefolder;
        private System.Windows.Forms.TabPage tabPage_syncprop_expert;
        private System.Windows.Forms.GroupBox groupBox_syncsource;
        private System.Windows.Forms.ComboBox comboBox_syncsource;
        private System.Windows.Forms.GroupBox groupBox_syncrichtung;
        private System.Windows.Forms.ComboBox comboBox_syncrichtung;
        private System.Windows.Forms.Label label_syncrichtung;
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.GroupBox groupBox_katfilter_1;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBox_defaultprofile;
        private System.Windows.Forms.CheckBox checkBox_securitycheck;
    }
}
