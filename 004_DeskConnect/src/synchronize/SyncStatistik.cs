/*
 * Shows a preview of a pending synchronization as a dialog, with counts of unchanged, changed,
 * deleted, added and filtered entries on the remote side and the local side, plus conflicts and
 * entries held on black or white lists. The caller sets Data, and optionally ResourceManager and
 * RemoteName, before showing the form. The Load handler then localizes the captions through
 * SetText and fills the counts through ShowCount. Each Info button opens a detail dialog on one of
 * Data's lists, may write the user's edits back into that list and into a black or white list, and
 * then calls ShowCount so the numbers match the data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;


namespace DeskConnect.synchronize
{
    /// <summary>
    /// The OK and Cancel buttons carry DialogResult values, so a caller using ShowDialog learns
    /// which one closed the form. The data lists are edited in place, so changes made through the
    /// Info dialogs stay in Data whichever button is pressed.
    /// </summary>
    public class SyncStatistik : Form
    {
        /// <summary>
        /// Designer container, released in Dispose. InitializeComponent never assigns it, so it
        /// stays null unless components are added later.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button button_okay;
        private Button button_abbruch;
        private GroupBox groupBox_remote;
        private GroupBox groupBox_lokal;
        private GroupBox groupBox_problem;
        private Button button_rnotchanged;
        private TextBox textBox_rnotchanged;
        private Label label_rfiltered;
        private Label label_radd;
        private Label label_rcleared;
        private Label label_rchanged;
        private Label label_rnotchanged;
        private TextBox textBox_rchanged;
        private Button button_rchanged;
        private TextBox textBox_rcleared;
        private Button button_rcleared;
        private TextBox textBox_radd;
        private Button button_radd;
        private TextBox textBox_rfiltered;
        private Button button_rfiltered;
        private TextBox textBox_lfiltered;
        private Label label_lnotchanged;
        private Button button_lfiltered;
        private Label label_lchanged;
        private TextBox textBox_ladd;
        private Label label_lcleared;
        private Button button_ladd;
        private Label label_ladd;
        private TextBox textBox_lcleared;
        private Label label_lfiltered;
        private Button button_lcleared;
        private TextBox textBox_lnotchanged;
        private TextBox textBox_lchanged;
        private Button button_lnotchanged;
        private Button button_lchanged;
        private TextBox textBox_conflikt;
        private Label label_conflikt;
        private Button button_conflikt;
        private GroupBox groupBox_info;
        private TextBox textBox_sync;
        private Label label_sync;
        private TextBox textBox_lunbekannt;
        private Label label_lunbekannt;
        private Button button_lunbekannt;
        private Button button_runbekannt;
        private TextBox textBox_runbekannt;
        private Label label_runbekannt;
        private Button button_resync;
        
        /// <summary>
        /// Fills the {1} placeholder in captions that SetText builds for the remote side.
        /// </summary>
        string m_remotename;
        public string RemoteName
        {
            get { return m_remotename; }
            set { m_remotename = value; }
        }

        /// <summary>
        /// Source of localized captions. When it is null, Load keeps the texts set in
        /// InitializeComponent.
        /// </summary>
        System.Resources.ResourceManager m_resourcemanager;
        public System.Resources.ResourceManager ResourceManager
        {
            get { return m_resourcemanager; }
            set { m_resourcemanager = value; }
        }

        /// <summary>
        /// Must be set before the form loads, because Load and ShowCount read it without a null
        /// check.
        /// </summary>
        SyncStatistikData m_syncdata;
        public SyncStatistikData Data
        {
            get { return m_syncdata; }
            set { m_syncdata = value; }
        }

        /// <summary>
        /// Only builds the controls. Data is read later, in the Load handler.
        /// </summary>
        public SyncStatistik()
        {
            InitializeComponent();
        }

        #region OnForm

        private void SyncStatistik_Load(object sender, EventArgs e)
        {
            // Each call passes a key and a side flag. The flag matters only for resource texts
            // that contain a {1} placeholder.
            if (m_resourcemanager != null)
            {
                SetText(label_rnotchanged, "notchanged", true);
                SetText(label_lnotchanged, "notchanged", false);
                SetText(button_rnotchanged, "infobutton", false);
                SetText(button_lnotchanged, "infobutton", false);

                SetText(label_rchanged, "changed", true);
                SetText(label_lchanged, "changed", false);
                SetText(button_rchanged, "infobutton", false);
                SetText(button_lchanged, "infobutton", false);

                SetText(label_rcleared, "cleared", true);
                SetText(label_lcleared, "cleared", false);
                SetText(button_rcleared, "infobutton", false);
                SetText(button_lcleared, "infobutton", false);

                SetText(label_radd, "add", true);
                SetText(label_ladd, "add", false);
                SetText(button_radd, "infobutton", false);
                SetText(button_ladd, "infobutton", false);

                SetText(label_rfiltered, "filtered", true);
                SetText(label_lfiltered, "filtered", false);
                SetText(button_rfiltered, "infobutton", false);
                SetText(button_lfiltered, "infobutton", false);

                SetText(label_conflikt, "problem", true);
                SetText(label_lunbekannt, "unbekanntlokal", true);
                SetText(label_runbekannt, "unbekanntremote", false);
                SetText(button_conflikt, "infobutton", false);
                SetText(button_lunbekannt, "infobutton", false);
                SetText(button_runbekannt, "infobutton", false);

                SetText(groupBox_remote, "grouptitleremote", true);
                SetText(groupBox_lokal, "grouptitlelokal", false);
                SetText(groupBox_problem, "groupproblemtitle", true);

                SetText(groupBox_info, "infotitle", true);
                SetText(label_sync, "lastsync", true);
                SetText(button_resync, "resync", true);

                SetText(this, "title", true);
            }

            // Runs even without a resource manager, so Data is needed in every case.
            ShowCount();
            textBox_sync.Text = Data.LastSync;
        }
        /// <summary>
        /// zeigt die eintragsanzahl an
        /// </summary>
        void ShowCount()
        {
            textBox_rnotchanged.Text = Data.RemoteListNotChangedEntries.Count.ToString();
            button_rnotchanged.Enabled = !(Data.RemoteListNotChangedEntries.Count == 0);
            textBox_lnotchanged.Text = Data.LocalListNotChanged.Count.ToString();
            button_lnotchanged.Enabled = !(Data.LocalListNotChanged.Count == 0);

            textBox_rchanged.Text = Data.RemoteListChangedEntries.Count.ToString();
            button_rchanged.Enabled = !(Data.RemoteListChangedEntries.Count == 0);
            textBox_lchanged.Text = Data.LocalListChanged.Count.ToString();
            button_lchanged.Enabled = !(Data.LocalListChanged.Count == 0);

            textBox_rcleared.Text = Data.RemoteListDeletedEntries.Count.ToString();
            button_rcleared.Enabled = !(Data.RemoteListDeletedEntries.Count == 0);
            textBox_lcleared.Text = Data.LocalListDeletedEntries.Count.ToString();
            button_lcleared.Enabled = !(Data.LocalListDeletedEntries.Count == 0);

            textBox_radd.Text = Data.RemoteListNewEntries.Count.ToString();
            button_radd.Enabled = !(Data.RemoteListNewEntries.Count == 0);
            textBox_ladd.Text = Data.LocalListNewEntries.Count.ToString();
            button_ladd.Enabled = !(Data.LocalListNewEntries.Count == 0);

            textBox_rfiltered.Text = Data.RemoteListFilteredEntries.Count.ToString();
            button_rfiltered.Enabled = !(Data.RemoteListFilteredEntries.Count == 0);
            textBox_lfiltered.Text = Data.LocalListFilteredEntries.Count.ToString();
            button_lfiltered.Enabled = !(Data.LocalListFilteredEntries.Count == 0);

            textBox_conflikt.Text = Data.ConfliktCount.ToString();
            button_conflikt.Enabled = !(Data.ConfliktCount == 0);

            textBox_runbekannt.Text = (Data.RemoteBlacklist.Count + Data.RemoteWhitelist.Count).ToString();
            button_runbekannt.Enabled = !((Data.RemoteBlacklist.Count + Data.RemoteWhitelist.Count) == 0);
            textBox_lunbekannt.Text = (Data.LocalBlacklist.Count + Data.LocalWhitelist.Count).ToString();
            button_lunbekannt.Enabled = !((Data.LocalBlacklist.Count + Data.LocalWhitelist.Count) == 0);
        }

        #endregion

        /// <summary>
        /// Looks up "sprev_" plus the key and leaves the control's text unchanged when the resource
        /// is missing. A "{0}" in the text is filled from "sprev_type_" plus the integer value of
        /// Data.SyncSyncEntryType. A "{1}" is filled with RemoteName when remote is true, otherwise
        /// with a fixed local name. For example, key "changed" with a type value of 2 reads
        /// "sprev_changed" and "sprev_type_2", then formats both into the caption. Data is read
        /// only on the {0} path.
        /// </summary>
        void SetText(Control ctrl, string kuerzel, bool remote)
        {
            string text = m_resourcemanager.GetString("sprev_" + kuerzel);

            if (text != null)
            {
                if (text.IndexOf("{0}") != -1)
                {
                    string s = m_resourcemanager.GetString("sprev_type_" + (int)Data.SyncSyncEntryType);

                    // A text with {1} but no {0} is never formatted, so its braces stay in the
                    // caption.
                    if (text.IndexOf("{1}") != -1)
                    {
                        if (remote)
                        {
                            text = string.Format(text, s, m_remotename);
                        }
                        else
                        {
                            text = string.Format(text, s, "Desk-Timer");
                        }
                    }
                    else
                    {
                        text = string.Format(text, s);
                    }
                }

                ctrl.Text = text;
            }
        }

        #region Btn_Action

        private void button_rnotchanged_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.RemoteListNotChangedEntries, true, false, false);
        }
        /// <summary>
        /// Opens the plain text dialog. Its result is not checked, and the count argument is not
        /// read here.
        /// </summary>
        private void ShowInfo(string text, int count)
        {
            SyncStatistikInfo info = new SyncStatistikInfo();
            info.ResourceManager = ResourceManager;
            info.InfoText = text;
            info.ShowDialog();
        }
        /// <summary>
        /// The dialog works on a copy, so Cancel leaves the Data list untouched. On OK, the
        /// original list object is cleared and refilled rather than replaced, so Data keeps the
        /// same instance. Entries the user picked are then appended to the remote or local black or
        /// white list, chosen by the remote flag. Appending does not check for entries already
        /// present, so picking the same entry twice gives a duplicate.
        /// </summary>
        private void ShowInfo(LinkedList<SyncStatistikEntry> list, bool remote, bool enableblack, bool enablewhite)
        {
            LinkedList<SyncStatistikEntry> localList = new LinkedList<SyncStatistikEntry>(list);

            SyncStatistikInfoList info = new SyncStatistikInfoList(localList);
            info.ResourceManager = ResourceManager;
            info.BlackListEnabled = enableblack;
            info.WhiteListEnabled = enablewhite;

            // Any result other than OK, including closing the window, discards the edits made to
            // the copy.
            if (info.ShowDialog() == DialogResult.OK)
            {
                //copy list
                list.Clear();

                foreach (SyncStatistikEntry entry in localList)
                {
                    list.AddLast(entry);
                }

                //add entrys to whiteliste or blackliste
                if (info.BlackListEntries != null && info.BlackListEntries.Count > 0)
                {
                    LinkedList<SyncStatistikEntry> newList = remote ? m_syncdata.RemoteBlacklist : m_syncdata.LocalBlacklist;

                    foreach (SyncStatistikEntry entry in info.BlackListEntries)
                    {
                        newList.AddLast(entry);
                    }
                }

                if (info.WhiteListEntries != null && info.WhiteListEntries.Count > 0)
                {
                    LinkedList<SyncStatistikEntry> newList = remote ? m_syncdata.RemoteWhitelist : m_syncdata.LocalWhitelist;

                    foreach (SyncStatistikEntry entry in info.WhiteListEntries)
                    {
                        newList.AddLast(entry);
                    }
                }
            }

            // Runs after every dialog, whatever its result, so the counts and the enabled state of
            // the Info buttons follow any change to the lists.
            ShowCount();
        }

        private void button_rchanged_Click(object sender, EventArgs e)
        {
            // The blacklist option is offered only when Data.RemoteToLocalSync is true. The
            // whitelist option is always off from these list buttons.
            ShowInfo(m_syncdata.RemoteListChangedEntries, true, m_syncdata.RemoteToLocalSync, false);
        }

        private void button_rcleared_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.RemoteListDeletedEntries, true, false, false);
        }

        /// <summary>
        /// Joins the Text of each entry, each followed by a line break. Entries "A" and "B" give
        /// "A", newline, "B", newline, and an empty list gives an empty string.
        /// </summary>
        string getInfoText(LinkedList<SyncStatistikEntry> list)
        {
            LinkedList<SyncStatistikEntry>.Enumerator en = list.GetEnumerator();

            StringBuilder s = new StringBuilder();

            while (en.MoveNext())
            {
                s.AppendLine(en.Current.Text);
            }

            return s.ToString();
        }
        private void button_radd_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.RemoteListNewEntries, false, m_syncdata.LocalToRemoteSync, false);
        }

        private void button_rfiltered_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.RemoteListFilteredEntries, true, false, false);
        }

        private void button_lnotchanged_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.LocalListNotChanged, false, false, false);
        }

        private void button_lchanged_Click(object sender, EventArgs e)
        {
            // The blacklist option here depends on Data.LocalToRemoteSync.
            ShowInfo(m_syncdata.LocalListChanged, false, m_syncdata.LocalToRemoteSync, false);
        }

        private void button_lcleared_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.LocalListDeletedEntries, false, false, false);
        }

        private void button_ladd_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.LocalListNewEntries, true, m_syncdata.RemoteToLocalSync, false);
        }

        private void button_lfiltered_Click(object sender, EventArgs e)
        {
            ShowInfo(m_syncdata.LocalListFilteredEntries, false, false, false);
        }

        private void button_conflikt_Click(object sender, EventArgs e)
        {
            // Conflicts are shown only as prepared text, not as an editable list.
            ShowInfo(m_syncdata.ConfliktInfo, m_syncdata.ConfliktCount);
        }

        /// <summary>
        /// Shows the remote black and white lists with both options enabled. It passes the Data
        /// lists themselves rather than copies made here, so any change the dialog makes to them
        /// reaches Data directly, and ShowCount then updates the total.
        /// </summary>
        private void button_runbekannt_Click(object sender, EventArgs e)
        {
            SyncStatistikInfoList info = new SyncStatistikInfoList();
            info.BlackListEnabled = true;
            info.WhiteListEnabled = true;
            info.WhiteListEntries = m_syncdata.RemoteWhitelist;
            info.BlackListEntries = m_syncdata.RemoteBlacklist;
            info.ResourceManager = ResourceManager;
            info.ShowDialog();
            ShowCount();
        }

        /// <summary>
        /// Same as the remote handler, but works on the local black and white lists.
        /// </summary>
        private void button_lunbekannt_Click(object sender, EventArgs e)
        {
            SyncStatistikInfoList info = new SyncStatistikInfoList();
            info.BlackListEnabled = true;
            info.WhiteListEnabled = true;
            info.WhiteListEntries = m_syncdata.LocalWhitelist;
            info.BlackListEntries = m_syncdata.LocalBlacklist;
            info.ResourceManager = ResourceManager;
            info.ShowDialog();
            ShowCount();
        }
        #endregion

        /// <summary>
        /// Releases the designer container when it exists, then lets Form release its window and
        /// child controls.
        /// </summary>
        protected override  void Dispose(bool disposing)
{
	  if( disposing && components != null )
	  {
	    components.Dispose();
	  }
	  base.Dispose(disposing);
}

		/// <summary>
		/// Builds the three groups of label, count box and Info button, the conflict and info
		/// groups, and the buttons. OK and Abbruch set the dialog result. The resync button is
		/// hidden. StartPosition is Manual, so the caller decides where the form appears. Load is
		/// wired to SyncStatistik_Load here, and the icon comes from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncStatistik));
      this.button_okay = new System.Windows.Forms.Button();
      this.button_abbruch = new System.Windows.Forms.Button();
      this.groupBox_remote = new System.Windows.Forms.GroupBox();
      this.button_runbekannt = new System.Windows.Forms.Button();
      this.textBox_rfiltered = new System.Windows.Forms.TextBox();
      this.textBox_runbekannt = new System.Windows.Forms.TextBox();
      this.button_rfiltered = new System.Windows.Forms.Button();
      this.label_runbekannt = new System.Windows.Forms.Label();
      this.textBox_radd = new System.Windows.Forms.TextBox();
      this.button_radd = new System.Windows.Forms.Button();
      this.textBox_rcleared = new System.Windows.Forms.TextBox();
      this.button_rcleared = new System.Windows.Forms.Button();
      this.textBox_rchanged = new System.Windows.Forms.TextBox();
      this.button_rchanged = new System.Windows.Forms.Button();
      this.button_rnotchanged = new System.Windows.Forms.Button();
      this.textBox_rnotchanged = new System.Windows.Forms.TextBox();
      this.label_rfiltered = new System.Windows.Forms.Label();
      this.label_radd = new System.Windows.Forms.Label();
      this.label_rcleared = new System.Windows.Forms.Label();
      this.label_rchanged = new System.Windows.Forms.Label();
      this.label_rnotchanged = new System.Windows.Forms.Label();
      this.groupBox_lokal = new System.Windows.Forms.GroupBox();
      this.button_lunbekannt = new System.Windows.Forms.Button();
      this.textBox_lunbekannt = new System.Windows.Forms.TextBox();
      this.textBox_lfiltered = new System.Windows.Forms.TextBox();
      this.label_lunbekannt = new System.Windows.Forms.Label();
      this.label_lnotchanged = new System.Windows.Forms.Label();
      this.button_lfiltered = new System.Windows.Forms.Button();
      this.label_lchanged = new System.Windows.Forms.Label();
      this.textBox_ladd = new System.Windows.Forms.TextBox();
      this.label_lcleared = new System.Windows.Forms.Label();
      this.button_ladd = new System.Windows.Forms.Button();
      this.label_ladd = new System.Windows.Forms.Label();
      this.textBox_lcleared = new System.Windows.Forms.TextBox();
      this.label_lfiltered = new System.Windows.Forms.Label();
      this.button_lcleared = new System.Windows.Forms.Button();
      this.textBox_lnotchanged = new System.Windows.Forms.TextBox();
      this.textBox_lchanged = new System.Windows.Forms.TextBox();
      this.button_lnotchanged = new System.Windows.Forms.Button();
      this.button_lchanged = new System.Windows.Forms.Button();
      this.groupBox_problem = new System.Windows.Forms.GroupBox();
      this.textBox_conflikt = new System.Windows.Forms.TextBox();
      this.label_conflikt = new System.Windows.Forms.Label();
      this.button_conflikt = new System.Windows.Forms.Button();
      this.groupBox_info = new System.Windows.Forms.GroupBox();
      this.textBox_sync = new System.Windows.Forms.TextBox();
      this.label_sync = new System.Windows.Forms.Label();
      this.button_resync = new System.Windows.Forms.Button();
      this.groupBox_remote.SuspendLayout();
      this.groupBox_lokal.SuspendLayout();
      this.groupBox_problem.SuspendLayout();
      this.groupBox_info.SuspendLayout();
      this.SuspendLayout();
      // 
      // button_okay
      // 
      this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button_okay.Location = new System.Drawing.Point(196, 517);
      this.button_okay.Name = "button_okay";
      this.button_okay.Size = new System.Drawing.Size(75, 23);
      this.button_okay.TabIndex = 0;
      this.button_okay.Text = "Okay";
      this.button_okay.UseVisualStyleBackColor = true;
      // 
      // button_abbruch
      // 
      this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_abbruch.Location = new System.Drawing.Point(277, 517);
      this.button_abbruch.Name = "button_abbruch";
      this.button_abbruch.Size = new System.Drawing.Size(75, 23);
      this.button_abbruch.TabIndex = 1;
      this.button_abbruch.Text = "Abbruch";
      this.button_abbruch.UseVisualStyleBackColor = true;
      // 
      // groupBox_remote
      // 
      this.groupBox_remote.Controls.Add(this.button_runbekannt);
      this.groupBox_remote.Controls.Add(this.textBox_rfiltered);
      this.groupBox_remote.Controls.Add(this.textBox_runbekannt);
      this.groupBox_remote.Controls.Add(this.button_rfiltered);
      this.groupBox_remote.Controls.Add(this.label_runbekannt);
      this.groupBox_remote.Controls.Add(this.textBox_radd);
      this.groupBox_remote.Controls.Add(this.button_radd);
      this.groupBox_remote.Controls.Add(this.textBox_rcleared);
      this.groupBox_remote.Controls.Add(this.button_rcleared);
      this.groupBox_remote.Controls.Add(this.textBox_rchanged);
      this.groupBox_remote.Controls.Add(this.button_rchanged);
      this.groupBox_remote.Controls.Add(this.button_rnotchanged);
      this.groupBox_remote.Controls.Add(this.textBox_rnotchanged);
      this.groupBox_remote.Controls.Add(this.label_rfiltered);
      this.groupBox_remote.Controls.Add(this.label_radd);
      this.groupBox_remote.Controls.Add(this.label_rcleared);
      this.groupBox_remote.Controls.Add(this.label_rchanged);
      this.groupBox_remote.Controls.Add(this.label_rnotchanged);
      this.groupBox_remote.Location = new System.Drawing.Point(8, 12);
      this.groupBox_remote.Name = "groupBox_remote";
      this.groupBox_remote.Size = new System.Drawing.Size(344, 190);
      this.groupBox_remote.TabIndex = 2;
      this.groupBox_remote.TabStop = false;
      this.groupBox_remote.Text = "\'\' Report";
      // 
      // button_runbekannt
      // 
      this.button_runbekannt.Location = new System.Drawing.Point(286, 161);
      this.button_runbekannt.Name = "button_runbekannt";
      this.button_runbekannt.Size = new System.Drawing.Size(50, 23);
      this.button_runbekannt.TabIndex = 38;
      this.button_runbekannt.Text = "Info";
      this.button_runbekannt.UseVisualStyleBackColor = true;
      this.button_runbekannt.Click += new System.EventHandler(this.button_runbekannt_Click);
      // 
      // textBox_rfiltered
      // 
      this.textBox_rfiltered.Location = new System.Drawing.Point(229, 135);
      this.textBox_rfiltered.Name = "textBox_rfiltered";
      this.textBox_rfiltered.Size = new System.Drawing.Size(45, 20);
      this.textBox_rfiltered.TabIndex = 14;
      // 
      // textBox_runbekannt
      // 
      this.textBox_runbekannt.Location = new System.Drawing.Point(229, 162);
      this.textBox_runbekannt.Name = "textBox_runbekannt";
      this.textBox_runbekannt.Size = new System.Drawing.Size(45, 20);
      this.textBox_runbekannt.TabIndex = 37;
      // 
      // button_rfiltered
      // 
      this.button_rfiltered.Location = new System.Drawing.Point(285, 133);
      this.button_rfiltered.Name = "button_rfiltered";
      this.button_rfiltered.Size = new System.Drawing.Size(53, 23);
      this.button_rfiltered.TabIndex = 13;
      this.button_rfiltered.Text = "Info";
      this.button_rfiltered.UseVisualStyleBackColor = true;
      this.button_rfiltered.Click += new System.EventHandler(this.button_rfiltered_Click);
      // 
      // label_runbekannt
      // 
      this.label_runbekannt.Location = new System.Drawing.Point(9, 163);
      this.label_runbekannt.Name = "label_runbekannt";
      this.label_runbekannt.Size = new System.Drawing.Size(214, 19);
      this.label_runbekannt.TabIndex = 36;
      this.label_runbekannt.Text = "Unbekannt";
      this.label_runbekannt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBox_radd
      // 
      this.textBox_radd.Location = new System.Drawing.Point(229, 106);
      this.textBox_radd.Name = "textBox_radd";
      this.textBox_radd.Size = new System.Drawing.Size(45, 20);
      this.textBox_radd.TabIndex = 12;
      // 
      // button_radd
      // 
      this.button_radd.Location = new System.Drawing.Point(285, 104);
      this.button_radd.Name = "button_radd";
      this.button_radd.Size = new System.Drawing.Size(53, 23);
      this.button_radd.TabIndex = 11;
      this.button_radd.Text = "Info";
      this.button_radd.UseVisualStyleBackColor = true;
      this.button_radd.Click += new System.EventHandler(this.button_radd_Click);
      // 
      // textBox_rcleared
      // 
      this.textBox_rcleared.Location = new System.Drawing.Point(229, 77);
      this.textBox_rcleared.Name = "textBox_rcleared";
      this.textBox_rcleared.Size = new System.Drawing.Size(45, 20);
      this.textBox_rcleared.TabIndex = 10;
      // 
      // button_rcleared
      // 
      this.button_rcleared.Location = new System.Drawing.Point(285, 75);
      this.button_rcleared.Name = "button_rcleared";
      this.button_rcleared.Size = new System.Drawing.Size(53, 23);
      this.button_rcleared.TabIndex = 9;
      this.button_rcleared.Text = "Info";
      this.button_rcleared.UseVisualStyleBackColor = true;
      this.button_rcleared.Click += new System.EventHandler(this.button_rcleared_Click);
      // 
      // textBox_rchanged
      // 
      this.textBox_rchanged.Location = new System.Drawing.Point(229, 48);
      this.textBox_rchanged.Name = "textBox_rchanged";
      this.textBox_rchanged.Size = new System.Drawing.Size(45, 20);
      this.textBox_rchanged.TabIndex = 8;
      // 
      // button_rchanged
      // 
      this.button_rchanged.Location = new System.Drawing.Point(285, 46);
      this.button_rchanged.Name = "button_rchanged";
      this.button_rchanged.Size = new System.Drawing.Size(53, 23);
      this.button_rchanged.TabIndex = 7;
      this.button_rchanged.Text = "Info";
      this.button_rchanged.UseVisualStyleBackColor = true;
      this.button_rchanged.Click += new System.EventHandler(this.button_rchanged_Click);
      // 
      // button_rnotchanged
      // 
      this.button_rnotchanged.Location = new System.Drawing.Point(285, 17);
      this.button_rnotchanged.Name = "button_rnotchanged";
      this.button_rnotchanged.Size = new System.Drawing.Size(53, 23);
      this.button_rnotchanged.TabIndex = 6;
      this.button_rnotchanged.Text = "Info";
      this.button_rnotchanged.UseVisualStyleBackColor = true;
      this.button_rnotchanged.Click += new System.EventHandler(this.button_rnotchanged_Click);
      // 
      // textBox_rnotchanged
      // 
      this.textBox_rnotchanged.Location = new System.Drawing.Point(229, 19);
      this.textBox_rnotchanged.Name = "textBox_rnotchanged";
      this.textBox_rnotchanged.Size = new System.Drawing.Size(45, 20);
      this.textBox_rnotchanged.TabIndex = 5;
      // 
      // label_rfiltered
      // 
      this.label_rfiltered.Location = new System.Drawing.Point(6, 133);
      this.label_rfiltered.Name = "label_rfiltered";
      this.label_rfiltered.Size = new System.Drawing.Size(219, 23);
      this.label_rfiltered.TabIndex = 4;
      this.label_rfiltered.Text = "Termine gefiltert";
      this.label_rfiltered.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_radd
      // 
      this.label_radd.Location = new System.Drawing.Point(6, 104);
      this.label_radd.Name = "label_radd";
      this.label_radd.Size = new System.Drawing.Size(219, 23);
      this.label_radd.TabIndex = 3;
      this.label_radd.Text = "Termine nach \'\' übernehmen";
      this.label_radd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_rcleared
      // 
      this.label_rcleared.Location = new System.Drawing.Point(6, 75);
      this.label_rcleared.Name = "label_rcleared";
      this.label_rcleared.Size = new System.Drawing.Size(219, 23);
      this.label_rcleared.TabIndex = 2;
      this.label_rcleared.Text = "Termine werden in \'\' gelöscht";
      this.label_rcleared.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_rchanged
      // 
      this.label_rchanged.Location = new System.Drawing.Point(4, 46);
      this.label_rchanged.Name = "label_rchanged";
      this.label_rchanged.Size = new System.Drawing.Size(219, 23);
      this.label_rchanged.TabIndex = 1;
      this.label_rchanged.Text = "Termine werden in \'\' geändert";
      this.label_rchanged.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_rnotchanged
      // 
      this.label_rnotchanged.Location = new System.Drawing.Point(4, 17);
      this.label_rnotchanged.Name = "label_rnotchanged";
      this.label_rnotchanged.Size = new System.Drawing.Size(219, 23);
      this.label_rnotchanged.TabIndex = 0;
      this.label_rnotchanged.Text = "Termine werden nicht verändert";
      this.label_rnotchanged.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // groupBox_lokal
      // 
      this.groupBox_lokal.Controls.Add(this.button_lunbekannt);
      this.groupBox_lokal.Controls.Add(this.textBox_lunbekannt);
      this.groupBox_lokal.Controls.Add(this.textBox_lfiltered);
      this.groupBox_lokal.Controls.Add(this.label_lunbekannt);
      this.groupBox_lokal.Controls.Add(this.label_lnotchanged);
      this.groupBox_lokal.Controls.Add(this.button_lfiltered);
      this.groupBox_lokal.Controls.Add(this.label_lchanged);
      this.groupBox_lokal.Controls.Add(this.textBox_ladd);
      this.groupBox_lokal.Controls.Add(this.label_lcleared);
      this.groupBox_lokal.Controls.Add(this.button_ladd);
      this.groupBox_lokal.Controls.Add(this.label_ladd);
      this.groupBox_lokal.Controls.Add(this.textBox_lcleared);
      this.groupBox_lokal.Controls.Add(this.label_lfiltered);
      this.groupBox_lokal.Controls.Add(this.button_lcleared);
      this.groupBox_lokal.Controls.Add(this.textBox_lnotchanged);
      this.groupBox_lokal.Controls.Add(this.textBox_lchanged);
      this.groupBox_lokal.Controls.Add(this.button_lnotchanged);
      this.groupBox_lokal.Controls.Add(this.button_lchanged);
      this.groupBox_lokal.Location = new System.Drawing.Point(8, 208);
      this.groupBox_lokal.Name = "groupBox_lokal";
      this.groupBox_lokal.Size = new System.Drawing.Size(344, 192);
      this.groupBox_lokal.TabIndex = 3;
      this.groupBox_lokal.TabStop = false;
      this.groupBox_lokal.Text = "Desk-Timer Report";
      // 
      // button_lunbekannt
      // 
      this.button_lunbekannt.Location = new System.Drawing.Point(288, 161);
      this.button_lunbekannt.Name = "button_lunbekannt";
      this.button_lunbekannt.Size = new System.Drawing.Size(50, 23);
      this.button_lunbekannt.TabIndex = 35;
      this.button_lunbekannt.Text = "Info";
      this.button_lunbekannt.UseVisualStyleBackColor = true;
      this.button_lunbekannt.Click += new System.EventHandler(this.button_lunbekannt_Click);
      // 
      // textBox_lunbekannt
      // 
      this.textBox_lunbekannt.Location = new System.Drawing.Point(231, 162);
      this.textBox_lunbekannt.Name = "textBox_lunbekannt";
      this.textBox_lunbekannt.Size = new System.Drawing.Size(45, 20);
      this.textBox_lunbekannt.TabIndex = 34;
      // 
      // textBox_lfiltered
      // 
      this.textBox_lfiltered.Location = new System.Drawing.Point(231, 134);
      this.textBox_lfiltered.Name = "textBox_lfiltered";
      this.textBox_lfiltered.Size = new System.Drawing.Size(45, 20);
      this.textBox_lfiltered.TabIndex = 29;
      // 
      // label_lunbekannt
      // 
      this.label_lunbekannt.Location = new System.Drawing.Point(11, 163);
      this.label_lunbekannt.Name = "label_lunbekannt";
      this.label_lunbekannt.Size = new System.Drawing.Size(214, 19);
      this.label_lunbekannt.TabIndex = 33;
      this.label_lunbekannt.Text = "Unbekannt";
      this.label_lunbekannt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_lnotchanged
      // 
      this.label_lnotchanged.Location = new System.Drawing.Point(6, 16);
      this.label_lnotchanged.Name = "label_lnotchanged";
      this.label_lnotchanged.Size = new System.Drawing.Size(219, 23);
      this.label_lnotchanged.TabIndex = 15;
      this.label_lnotchanged.Text = "Termine werden nicht verändert";
      this.label_lnotchanged.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // button_lfiltered
      // 
      this.button_lfiltered.Location = new System.Drawing.Point(287, 132);
      this.button_lfiltered.Name = "button_lfiltered";
      this.button_lfiltered.Size = new System.Drawing.Size(53, 23);
      this.button_lfiltered.TabIndex = 28;
      this.button_lfiltered.Text = "Info";
      this.button_lfiltered.UseVisualStyleBackColor = true;
      this.button_lfiltered.Click += new System.EventHandler(this.button_lfiltered_Click);
      // 
      // label_lchanged
      // 
      this.label_lchanged.Location = new System.Drawing.Point(6, 45);
      this.label_lchanged.Name = "label_lchanged";
      this.label_lchanged.Size = new System.Drawing.Size(219, 23);
      this.label_lchanged.TabIndex = 16;
      this.label_lchanged.Text = "Termine werden in \'\' geändert";
      this.label_lchanged.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBox_ladd
      // 
      this.textBox_ladd.Location = new System.Drawing.Point(231, 105);
      this.textBox_ladd.Name = "textBox_ladd";
      this.textBox_ladd.Size = new System.Drawing.Size(45, 20);
      this.textBox_ladd.TabIndex = 27;
      // 
      // label_lcleared
      // 
      this.label_lcleared.Location = new System.Drawing.Point(8, 74);
      this.label_lcleared.Name = "label_lcleared";
      this.label_lcleared.Size = new System.Drawing.Size(219, 23);
      this.label_lcleared.TabIndex = 17;
      this.label_lcleared.Text = "Termine werden in \'\' gelöscht";
      this.label_lcleared.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // button_ladd
      // 
      this.button_ladd.Location = new System.Drawing.Point(287, 103);
      this.button_ladd.Name = "button_ladd";
      this.button_ladd.Size = new System.Drawing.Size(53, 23);
      this.button_ladd.TabIndex = 26;
      this.button_ladd.Text = "Info";
      this.button_ladd.UseVisualStyleBackColor = true;
      this.button_ladd.Click += new System.EventHandler(this.button_ladd_Click);
      // 
      // label_ladd
      // 
      this.label_ladd.Location = new System.Drawing.Point(8, 103);
      this.label_ladd.Name = "label_ladd";
      this.label_ladd.Size = new System.Drawing.Size(219, 23);
      this.label_ladd.TabIndex = 18;
      this.label_ladd.Text = "Termine nach \'\' übernehmen";
      this.label_ladd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBox_lcleared
      // 
      this.textBox_lcleared.Location = new System.Drawing.Point(231, 76);
      this.textBox_lcleared.Name = "textBox_lcleared";
      this.textBox_lcleared.Size = new System.Drawing.Size(45, 20);
      this.textBox_lcleared.TabIndex = 25;
      // 
      // label_lfiltered
      // 
      this.label_lfiltered.Location = new System.Drawing.Point(8, 132);
      this.label_lfiltered.Name = "label_lfiltered";
      this.label_lfiltered.Size = new System.Drawing.Size(219, 23);
      this.label_lfiltered.TabIndex = 19;
      this.label_lfiltered.Text = "Termine gefiltert";
      this.label_lfiltered.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // button_lcleared
      // 
      this.button_lcleared.Location = new System.Drawing.Point(287, 74);
      this.button_lcleared.Name = "button_lcleared";
      this.button_lcleared.Size = new System.Drawing.Size(53, 23);
      this.button_lcleared.TabIndex = 24;
      this.button_lcleared.Text = "Info";
      this.button_lcleared.UseVisualStyleBackColor = true;
      this.button_lcleared.Click += new System.EventHandler(this.button_lcleared_Click);
      // 
      // textBox_lnotchanged
      // 
      this.textBox_lnotchanged.Location = new System.Drawing.Point(231, 18);
      this.textBox_lnotchanged.Name = "textBox_lnotchanged";
      this.textBox_lnotchanged.Size = new System.Drawing.Size(45, 20);
      this.textBox_lnotchanged.TabIndex = 20;
      // 
      // textBox_lchanged
      // 
      this.textBox_lchanged.Location = new System.Drawing.Point(231, 47);
      this.textBox_lchanged.Name = "textBox_lchanged";
      this.textBox_lchanged.Size = new System.Drawing.Size(45, 20);
      this.textBox_lchanged.TabIndex = 23;
      // 
      // button_lnotchanged
      // 
      this.button_lnotchanged.Location = new System.Drawing.Point(287, 16);
      this.button_lnotchanged.Name = "button_lnotchanged";
      this.button_lnotchanged.Size = new System.Drawing.Size(53, 23);
      this.button_lnotchanged.TabIndex = 21;
      this.button_lnotchanged.Text = "Info";
      this.button_lnotchanged.UseVisualStyleBackColor = true;
      this.button_lnotchanged.Click += new System.EventHandler(this.button_lnotchanged_Click);
      // 
      // button_lchanged
      // 
      this.button_lchanged.Location = new System.Drawing.Point(287, 45);
      this.button_lchanged.Name = "button_lchanged";
      this.button_lchanged.Size = new System.Drawing.Size(53, 23);
      this.button_lchanged.TabIndex = 22;
      this.button_lchanged.Text = "Info";
      this.button_lchanged.UseVisualStyleBackColor = true;
      this.button_lchanged.Click += new System.EventHandler(this.button_lchanged_Click);
      // 
      // groupBox_problem
      // 
      this.groupBox_problem.Controls.Add(this.textBox_conflikt);
      this.groupBox_problem.Controls.Add(this.label_conflikt);
      this.groupBox_problem.Controls.Add(this.button_conflikt);
      this.groupBox_problem.Location = new System.Drawing.Point(8, 406);
      this.groupBox_problem.Name = "groupBox_problem";
      this.groupBox_problem.Size = new System.Drawing.Size(344, 49);
      this.groupBox_problem.TabIndex = 4;
      this.groupBox_problem.TabStop = false;
      this.groupBox_problem.Text = "Problemfälle";
      // 
      // textBox_conflikt
      // 
      this.textBox_conflikt.Location = new System.Drawing.Point(232, 21);
      this.textBox_conflikt.Name = "textBox_conflikt";
      this.textBox_conflikt.Size = new System.Drawing.Size(45, 20);
      this.textBox_conflikt.TabIndex = 32;
      // 
      // label_conflikt
      // 
      this.label_conflikt.Location = new System.Drawing.Point(4, 20);
      this.label_conflikt.Name = "label_conflikt";
      this.label_conflikt.Size = new System.Drawing.Size(219, 21);
      this.label_conflikt.TabIndex = 30;
      this.label_conflikt.Text = "Termine in Desk-Timer und \'\' geändert";
      this.label_conflikt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // button_conflikt
      // 
      this.button_conflikt.Location = new System.Drawing.Point(288, 19);
      this.button_conflikt.Name = "button_conflikt";
      this.button_conflikt.Size = new System.Drawing.Size(53, 23);
      this.button_conflikt.TabIndex = 31;
      this.button_conflikt.Text = "Info";
      this.button_conflikt.UseVisualStyleBackColor = true;
      this.button_conflikt.Click += new System.EventHandler(this.button_conflikt_Click);
      // 
      // groupBox_info
      // 
      this.groupBox_info.Controls.Add(this.textBox_sync);
      this.groupBox_info.Controls.Add(this.label_sync);
      this.groupBox_info.Location = new System.Drawing.Point(8, 461);
      this.groupBox_info.Name = "groupBox_info";
      this.groupBox_info.Size = new System.Drawing.Size(343, 45);
      this.groupBox_info.TabIndex = 5;
      this.groupBox_info.TabStop = false;
      this.groupBox_info.Text = "Infos";
      // 
      // textBox_sync
      // 
      this.textBox_sync.Location = new System.Drawing.Point(229, 18);
      this.textBox_sync.Name = "textBox_sync";
      this.textBox_sync.Size = new System.Drawing.Size(106, 20);
      this.textBox_sync.TabIndex = 35;
      // 
      // label_sync
      // 
      this.label_sync.Location = new System.Drawing.Point(6, 16);
      this.label_sync.Name = "label_sync";
      this.label_sync.Size = new System.Drawing.Size(219, 23);
      this.label_sync.TabIndex = 33;
      this.label_sync.Text = "letzte Synchronisierung";
      this.label_sync.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // button_resync
      // 
      this.button_resync.Location = new System.Drawing.Point(8, 517);
      this.button_resync.Name = "button_resync";
      this.button_resync.Size = new System.Drawing.Size(127, 23);
      this.button_resync.TabIndex = 6;
      this.button_resync.Text = "Vorschau wiederholen";
      this.button_resync.UseVisualStyleBackColor = true;
      this.button_resync.Visible = false;
      // 
      // SyncStatistik
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(361, 544);
      this.Controls.Add(this.button_resync);
      this.Controls.Add(this.groupBox_info);
      this.Controls.Add(this.groupBox_problem);
      this.Controls.Add(this.groupBox_lokal);
      this.Controls.Add(this.groupBox_remote);
      this.Controls.Add(this.button_abbruch);
      this.Controls.Add(this.button_okay);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SyncStatistik";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Synchronisierungsvorschau";
      this.Load += new System.EventHandler(this.SyncStatistik_Load);
      this.groupBox_remote.ResumeLayout(false);
      this.groupBox_remote.PerformLayout();
      this.groupBox_lokal.ResumeLayout(false);
      this.groupBox_lokal.PerformLayout();
      this.groupBox_problem.ResumeLayout(false);
      this.groupBox_problem.PerformLayout();
      this.groupBox_info.ResumeLayout(false);
      this.groupBox_info.PerformLayout();
      this.ResumeLayout(false);

		}
	}
}
