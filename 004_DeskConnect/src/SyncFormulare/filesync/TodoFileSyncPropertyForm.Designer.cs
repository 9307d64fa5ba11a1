namespace DeskConnect.SyncFormulare.filesync
{
    partial class TodoFileSyncPropertyForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaiste Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TodoFileSyncPropertyForm));
            this.button_okay = new System.Windows.Forms.Button();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.label_alias = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.groupBox_filepath = new System.Windows.Forms.GroupBox();
            this.button_browse = new System.Windows.Forms.Button();
            this.button_testconnect = new System.Windows.Forms.Button();
            this.textBox_filepath = new System.Windows.Forms.TextBox();
            this.label_icalurl = new System.Windows.Forms.Label();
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
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.checkBox_securetransfer = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_filepath.SuspendLayout();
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
            this.button_okay.Location = new System.Drawing.Point(75, 345);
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
            this.button_abbruch.Location = new System.Drawing.Point(166, 345);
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
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_syncname);
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_filepath);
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
            // 
            // groupBox_filepath
            // 
            this.groupBox_filepath.Controls.Add(this.checkBox_securetransfer);
            this.groupBox_filepath.Controls.Add(this.button_browse);
            this.groupBox_filepath.Controls.Add(this.button_testconnect);
            this.groupBox_filepath.Controls.Add(this.textBox_filepath);
            this.groupBox_filepath.Controls.Add(this.label_icalurl);
            this.groupBox_filepath.Location = new System.Drawing.Point(6, 109);
            this.groupBox_filepath.Name = "groupBox_filepath";
            this.groupBox_filepath.Size = new System.Drawing.Size(311, 134);
            this.groupBox_filepath.TabIndex = 15;
            this.groupBox_filepath.TabStop = false;
            this.groupBox_filepath.Text = "Pfad zur Aufgabendatei";
            // 
            // button_browse
            // 
            this.button_browse.AutoSize = true;
            this.button_browse.Location = new System.Drawing.Point(156, 70);
            this.button_browse.Name = "button_browse";
            this.button_browse.Size = new System.Drawing.Size(143, 24);
            this.button_browse.TabIndex = 8;
            this.button_browse.Text = "durchsuchen";
            this.button_browse.UseVisualStyleBackColor = true;
            this.button_browse.Click += new System.EventHandler(this.ButtonConnectionDataClick);
            // 
            // button_testconnect
            // 
            this.button_testconnect.AutoSize = true;
            this.button_testconnect.Location = new System.Drawing.Point(10, 70);
            this.button_testconnect.Name = "button_testconnect";
            this.button_testconnect.Size = new System.Drawing.Size(103, 23);
            this.button_testconnect.TabIndex = 7;
            this.button_testconnect.Text = "Verbindung testen";
            this.button_testconnect.UseVisualStyleBackColor = true;
            this.button_testconnect.Click += new System.EventHandler(this.ButtonReadicalClick);
            // 
            // textBox_filepath
            // 
            this.textBox_filepath.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentryfile_path", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_filepath.Location = new System.Drawing.Point(10, 38);
            this.textBox_filepath.Name = "textBox_filepath";
            this.textBox_filepath.Size = new System.Drawing.Size(289, 20);
            this.textBox_filepath.TabIndex = 6;
            this.textBox_filepath.Text = global::DeskConnect.Properties.Settings.Default.syncentryfile_path;
            this.textBox_filepath.Leave += new System.EventHandler(this.TextBoxFilepathLeave);
            // 
            // label_icalurl
            // 
            this.label_icalurl.AutoSize = true;
            this.label_icalurl.Location = new System.Drawing.Point(7, 22);
            this.label_icalurl.Name = "label_icalurl";
            this.label_icalurl.Size = new System.Drawing.Size(74, 13);
            this.label_icalurl.TabIndex = 5;
            this.label_icalurl.Text = "Aufgabenpfad";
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
            this.groupBox_katfilter_1.Location = new System.Drawing.Point(6, 133);
            this.groupBox_katfilter_1.Name = "groupBox_katfilter_1";
            this.groupBox_katfilter_1.Size = new System.Drawing.Size(310, 109);
            this.groupBox_katfilter_1.TabIndex = 13;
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
            this.groupBox_notsync_todo.Size = new System.Drawing.Size(311, 109);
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
            this.checkBox_finished_todo.Location = new System.Drawing.Point(9, 29);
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
            this.checkBox_notprivat_todo.Location = new System.Drawing.Point(9, 74);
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
            this.checkBox_privat_todo.Location = new System.Drawing.Point(9, 52);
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
            this.checkBox_synctimezone.Location = new System.Drawing.Point(23, 262);
            this.checkBox_synctimezone.Name = "checkBox_synctimezone";
            this.checkBox_synctimezone.Size = new System.Drawing.Size(184, 17);
            this.checkBox_synctimezone.TabIndex = 23;
            this.checkBox_synctimezone.Text = "Anpassung Zeitzone deaktivieren";
            this.checkBox_synctimezone.UseVisualStyleBackColor = true;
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
            this.comboBox_syncsource.Size = new System.Drawing.Size(277, 21);
            this.comboBox_syncsource.TabIndex = 0;
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 93);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 87);
            this.groupBox_syncrichtung.TabIndex = 18;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(20, 47);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(276, 21);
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
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(258, 346);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 20;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // checkBox_securetransfer
            // 
            this.checkBox_securetransfer.AutoSize = true;
            this.checkBox_securetransfer.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securetransfer;
            this.checkBox_securetransfer.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securetransfer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_securetransfer.Location = new System.Drawing.Point(10, 111);
            this.checkBox_securetransfer.Name = "checkBox_securetransfer";
            this.checkBox_securetransfer.Size = new System.Drawing.Size(171, 17);
            this.checkBox_securetransfer.TabIndex = 10;
            this.checkBox_securetransfer.Text = "sichere Übertragung aktivieren";
            this.checkBox_securetransfer.UseVisualStyleBackColor = true;
            // 
            // TodoFileSyncPropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 377);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TodoFileSyncPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronisierung mit einer Datei";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_filepath.ResumeLayout(false);
            this.groupBox_filepath.PerformLayout();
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

        #endregion

        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_syncprop_connection;
        private System.Windows.Forms.GroupBox groupBox_syncname;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.GroupBox groupBox_filepath;
        private System.Windows.Forms.Button button_browse;
        private System.Windows.Forms.Button button_testconnect;
        private System.Windows.Forms.TextBox textBox_filepath;
        private System.Windows.Forms.Label label_icalurl;
        private System.Windows.Forms.TabPage tabPage_syncprop_sync;
        private System.Windows.Forms.CheckBox checkBox_finished_todo;
        private System.Windows.Forms.GroupBox groupBox_notsync_todo;
        private System.Windows.Forms.CheckBox checkBox_notprivat_todo;
        private System.Windows.Forms.CheckBox checkBox_privat_todo;
        private System.Windows.Forms.TabPage tabPage_syncprop_expert;
        private System.Windows.Forms.GroupBox groupBox_syncsource;
        private System.Windows.Forms.ComboBox comboBox_syncsource;
        private System.Windows.Forms.GroupBox groupBox_syncrichtung;
        private System.Windows.Forms.ComboBox comboBox_syncrichtung;
        private System.Windows.Forms.Label label_syncrichtung;
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.GroupBox groupBox_katfilter_1;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBox_synctimezone;
        private System.Windows.Forms.CheckBox checkBox_securetransfer;
    }
}
