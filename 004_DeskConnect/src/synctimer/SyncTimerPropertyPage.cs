/*
 * A WinForms settings page whose checkboxes, radio buttons, time picker and number boxes are bound
 * to Settings.Default with OnPropertyChanged, so each edit is written straight into the setting.
 * The constructor builds the controls. Load and both checkbox CheckedChanged handlers then run
 * setButtons, which keeps the two group boxes enabled in step with their checkboxes.
 */
using System;
using System.Windows.Forms;

namespace DeskConnect.synctimer
{
    public class SyncTimerPropertyPage : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private DateTimePicker dateTime_sync;
        private CheckBox checkBox_autosyncactive;
        private NumericUpDown numericUpDown_intervall;
        private RadioButton radioButton_time;
        private RadioButton radioButton_minintervall;
        private Label label_min;
        private GroupBox groupBox_syncart;
        private CheckBox checkBox_startup;
        private CheckBox checkBox_autosyncdtclose;
        private CheckBox checkBox_defaultsync;
        private GroupBox groupBox_intervall;
        private NumericUpDown numericUpDownDays;
        private RadioButton radioButton_days;
        private Label label_days;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each bound control receives its stored value twice: once by direct assignment and once
        /// through its binding. A stored interval outside 2–3600 makes the Value assignment throw.
        /// </summary>
        private void InitializeComponent()
        {
            this.dateTime_sync = new System.Windows.Forms.DateTimePicker();
            this.numericUpDown_intervall = new System.Windows.Forms.NumericUpDown();
            this.label_min = new System.Windows.Forms.Label();
            this.groupBox_syncart = new System.Windows.Forms.GroupBox();
            this.radioButton_minintervall = new System.Windows.Forms.RadioButton();
            this.radioButton_time = new System.Windows.Forms.RadioButton();
            this.checkBox_startup = new System.Windows.Forms.CheckBox();
            this.checkBox_autosyncactive = new System.Windows.Forms.CheckBox();
            this.checkBox_autosyncdtclose = new System.Windows.Forms.CheckBox();
            this.checkBox_defaultsync = new System.Windows.Forms.CheckBox();
            this.groupBox_intervall = new System.Windows.Forms.GroupBox();
            this.label_days = new System.Windows.Forms.Label();
            this.numericUpDownDays = new System.Windows.Forms.NumericUpDown();
            this.radioButton_days = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_intervall)).BeginInit();
            this.groupBox_syncart.SuspendLayout();
            this.groupBox_intervall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).BeginInit();
            this.SuspendLayout();
            // 
            // dateTime_sync
            // 
            this.dateTime_sync.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.dateTime_sync.CustomFormat = "HH:mm";
            this.dateTime_sync.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_tuhrzeit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dateTime_sync.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTime_sync.Location = new System.Drawing.Point(111, 21);
            this.dateTime_sync.Name = "dateTime_sync";
            this.dateTime_sync.ShowUpDown = true;
            this.dateTime_sync.Size = new System.Drawing.Size(60, 20);
            this.dateTime_sync.TabIndex = 2;
            this.dateTime_sync.Value = global::DeskConnect.Properties.Settings.Default.syncentry_tuhrzeit;
            // 
            // numericUpDown_intervall
            // 
            this.numericUpDown_intervall.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.numericUpDown_intervall.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_tintervall", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDown_intervall.Location = new System.Drawing.Point(111, 57);
            this.numericUpDown_intervall.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numericUpDown_intervall.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDown_intervall.Name = "numericUpDown_intervall";
            this.numericUpDown_intervall.Size = new System.Drawing.Size(60, 20);
            this.numericUpDown_intervall.TabIndex = 8;
            this.numericUpDown_intervall.Value = global::DeskConnect.Properties.Settings.Default.syncentry_tintervall;
            // 
            // label_min
            // 
            this.label_min.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label_min.AutoSize = true;
            this.label_min.Location = new System.Drawing.Point(177, 61);
            this.label_min.Name = "label_min";
            this.label_min.Size = new System.Drawing.Size(45, 13);
            this.label_min.TabIndex = 11;
            this.label_min.Text = "Minuten";
            // 
            // groupBox_syncart
            // 
            this.groupBox_syncart.AutoSize = true;
            this.groupBox_syncart.Controls.Add(this.label_min);
            this.groupBox_syncart.Controls.Add(this.radioButton_minintervall);
            this.groupBox_syncart.Controls.Add(this.radioButton_time);
            this.groupBox_syncart.Controls.Add(this.numericUpDown_intervall);
            this.groupBox_syncart.Controls.Add(this.dateTime_sync);
            this.groupBox_syncart.Location = new System.Drawing.Point(39, 138);
            this.groupBox_syncart.Name = "groupBox_syncart";
            this.groupBox_syncart.Size = new System.Drawing.Size(247, 96);
            this.groupBox_syncart.TabIndex = 12;
            this.groupBox_syncart.TabStop = false;
            this.groupBox_syncart.Text = "Intervall";
            // 
            // radioButton_minintervall
            // 
            this.radioButton_minintervall.AutoSize = true;
            this.radioButton_minintervall.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_tisintervall;
            this.radioButton_minintervall.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_tisintervall", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButton_minintervall.Location = new System.Drawing.Point(13, 57);
            this.radioButton_minintervall.Name = "radioButton_minintervall";
            this.radioButton_minintervall.Size = new System.Drawing.Size(62, 17);
            this.radioButton_minintervall.TabIndex = 10;
            this.radioButton_minintervall.TabStop = true;
            this.radioButton_minintervall.Text = "Intervall";
            this.radioButton_minintervall.UseVisualStyleBackColor = true;
            // 
            // radioButton_time
            // 
            this.radioButton_time.AutoSize = true;
            this.radioButton_time.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_tisuhrzeit;
            this.radioButton_time.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_tisuhrzeit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButton_time.Location = new System.Drawing.Point(13, 21);
            this.radioButton_time.Name = "radioButton_time";
            this.radioButton_time.Size = new System.Drawing.Size(58, 17);
            this.radioButton_time.TabIndex = 9;
            this.radioButton_time.Text = "Uhrzeit";
            this.radioButton_time.UseVisualStyleBackColor = true;
            // 
            // checkBox_startup
            // 
            this.checkBox_startup.AutoSize = true;
            this.checkBox_startup.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_tsynconstartup;
            this.checkBox_startup.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_tsynconstartup", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_startup.Location = new System.Drawing.Point(19, 20);
            this.checkBox_startup.Name = "checkBox_startup";
            this.checkBox_startup.Size = new System.Drawing.Size(177, 17);
            this.checkBox_startup.TabIndex = 13;
            this.checkBox_startup.Text = "Beim Starten vom DeskConnect";
            this.checkBox_startup.UseVisualStyleBackColor = true;
            this.checkBox_startup.CheckedChanged += new System.EventHandler(this.checkBox_startup_CheckedChanged);
            // 
            // checkBox_autosyncactive
            // 
            this.checkBox_autosyncactive.AutoSize = true;
            this.checkBox_autosyncactive.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_tautosync;
            this.checkBox_autosyncactive.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_tautosync", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_autosyncactive.Location = new System.Drawing.Point(19, 115);
            this.checkBox_autosyncactive.Name = "checkBox_autosyncactive";
            this.checkBox_autosyncactive.Size = new System.Drawing.Size(174, 17);
            this.checkBox_autosyncactive.TabIndex = 4;
            this.checkBox_autosyncactive.Text = "Automatische Synchronisierung";
            this.checkBox_autosyncactive.UseVisualStyleBackColor = true;
            this.checkBox_autosyncactive.CheckedChanged += new System.EventHandler(this.checkBox_autosyncactive_CheckedChanged);
            // 
            // checkBox_autosyncdtclose
            // 
            this.checkBox_autosyncdtclose.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_tdtchange;
            this.checkBox_autosyncdtclose.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_tdtchange", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_autosyncdtclose.Location = new System.Drawing.Point(19, 249);
            this.checkBox_autosyncdtclose.Name = "checkBox_autosyncdtclose";
            this.checkBox_autosyncdtclose.Size = new System.Drawing.Size(242, 38);
            this.checkBox_autosyncdtclose.TabIndex = 14;
            this.checkBox_autosyncdtclose.Text = "Automatisch, wenn im Desk-Timer Termine geändert wurden";
            this.checkBox_autosyncdtclose.UseVisualStyleBackColor = true;
            // 
            // checkBox_defaultsync
            // 
            this.checkBox_defaultsync.AutoSize = true;
            this.checkBox_defaultsync.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_defaultsync;
            this.checkBox_defaultsync.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_defaultsync", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_defaultsync.Location = new System.Drawing.Point(19, 305);
            this.checkBox_defaultsync.Name = "checkBox_defaultsync";
            this.checkBox_defaultsync.Size = new System.Drawing.Size(186, 17);
            this.checkBox_defaultsync.TabIndex = 15;
            this.checkBox_defaultsync.Text = "Teil der Standardsynchronisierung";
            this.checkBox_defaultsync.UseVisualStyleBackColor = true;
            // 
            // groupBox_intervall
            // 
            this.groupBox_intervall.Controls.Add(this.label_days);
            this.groupBox_intervall.Controls.Add(this.numericUpDownDays);
            this.groupBox_intervall.Controls.Add(this.radioButton_days);
            this.groupBox_intervall.Location = new System.Drawing.Point(40, 43);
            this.groupBox_intervall.Name = "groupBox_intervall";
            this.groupBox_intervall.Size = new System.Drawing.Size(246, 52);
            this.groupBox_intervall.TabIndex = 16;
            this.groupBox_intervall.TabStop = false;
            this.groupBox_intervall.Text = "Intervall";
            // 
            // label_days
            // 
            this.label_days.AutoSize = true;
            this.label_days.Location = new System.Drawing.Point(183, 24);
            this.label_days.Name = "label_days";
            this.label_days.Size = new System.Drawing.Size(32, 13);
            this.label_days.TabIndex = 2;
            this.label_days.Text = "Tage";
            // 
            // numericUpDownDays
            // 
            this.numericUpDownDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_dintervall", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDownDays.Location = new System.Drawing.Point(110, 19);
            this.numericUpDownDays.Name = "numericUpDownDays";
            this.numericUpDownDays.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownDays.TabIndex = 1;
            this.numericUpDownDays.Value = global::DeskConnect.Properties.Settings.Default.syncentry_dintervall;
            // 
            // radioButton_days
            // 
            this.radioButton_days.AutoSize = true;
            this.radioButton_days.Checked = true;
            this.radioButton_days.Location = new System.Drawing.Point(12, 19);
            this.radioButton_days.Name = "radioButton_days";
            this.radioButton_days.Size = new System.Drawing.Size(41, 17);
            this.radioButton_days.TabIndex = 0;
            this.radioButton_days.TabStop = true;
            this.radioButton_days.Text = "alle";
            this.radioButton_days.UseVisualStyleBackColor = true;
            // 
            // SyncTimerPropertyPage
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox_intervall);
            this.Controls.Add(this.checkBox_defaultsync);
            this.Controls.Add(this.checkBox_autosyncdtclose);
            this.Controls.Add(this.checkBox_startup);
            this.Controls.Add(this.groupBox_syncart);
            this.Controls.Add(this.checkBox_autosyncactive);
            this.Name = "SyncTimerPropertyPage";
            this.Size = new System.Drawing.Size(340, 327);
            this.Load += new System.EventHandler(this.SyncTimerPropertyPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_intervall)).EndInit();
            this.groupBox_syncart.ResumeLayout(false);
            this.groupBox_syncart.PerformLayout();
            this.groupBox_intervall.ResumeLayout(false);
            this.groupBox_intervall.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public SyncTimerPropertyPage()
        {
            InitializeComponent();
        }

        private void checkBox_autosyncactive_CheckedChanged(object sender, EventArgs e)
        {
            setButtons();
        }


        /// <summary>
        /// The time/interval group is enabled only while automatic sync is checked, and the days
        /// group only while the startup box is checked.
        /// </summary>
        private void setButtons()
        {
            bool isCheck = checkBox_autosyncactive.Checked;

            groupBox_syncart.Enabled = isCheck;

            isCheck = checkBox_startup.Checked;

            groupBox_intervall.Enabled = isCheck;
        }

        /// <summary>
        /// The CheckedChanged handlers are attached after the initial Checked values are set, so
        /// Load applies the enabled states once at startup.
        /// </summary>
        private void SyncTimerPropertyPage_Load(object sender, EventArgs e)
        {
            setButtons();
        }

        private void checkBox_startup_CheckedChanged(object sender, EventArgs e)
        {   
                setButtons();
        }

    }
}
