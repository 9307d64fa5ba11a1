/*
 * Loads a library of predefined URL sync entries from a local file or a URL, lists them, and turns
 * a chosen one into a sync entry through the editor that opened the form. The constructor runs
 * LoadLibraryData on a worker thread and blocks in a modal status dialog until that thread reports
 * it has ended. Only then are the controls built and the list filled from dtlibrary_entrylist. An
 * entry whose Id is already a sync id in Settings.SyncSettings is shown grey. Applying such an
 * entry opens the existing settings for editing instead of creating new ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using DeskTimer.Utils;
using System.Reflection;
using log4net;
using DeskConnect.Helper;
using DeskConnect.SyncFormulare.UrlSync;

namespace DeskConnect.DeskTimerLibrary
{
    /// <summary>
    /// Main form used to display and handle the library entries.
    /// </summary>
    public class DeskTimerLibraryMain : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_apply;
        private System.Windows.Forms.Label label_info;
        private System.Windows.Forms.TextBox textBox_url;
        private System.Windows.Forms.Label label_ul;
        private System.Windows.Forms.TextBox textBox_description;
        private System.Windows.Forms.GroupBox groupBox_info;
        private System.Windows.Forms.Label label_description;
        private System.Windows.Forms.ListView listView_library;
        private System.Windows.Forms.ColumnHeader columnHeader0;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        /// <summary>
        /// One logger per class, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// actual editor instance
        /// </summary>
        private ISyncEntryEditor isyncentryeditor;

        /// <summary>
        /// List of the DeskTimer library entries.
        /// </summary>
        private LinkedList<DTLibraryEntry> dtlibrary_entrylist;

        /// <summary>
        /// Call feedback status form.
        /// </summary>
        private TestConnectionStatus statusform;

        /// <summary>
        /// Helper to load the library file.
        /// </summary>
        private UrlFileTransferHelper urlconn;

        /// <summary>
        /// Url where to load the library
        /// </summary>
        private string libraryurl;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeskTimerLibraryMain));
            this.button_apply = new System.Windows.Forms.Button();
            this.label_info = new System.Windows.Forms.Label();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.label_ul = new System.Windows.Forms.Label();
            this.textBox_description = new System.Windows.Forms.TextBox();
            this.groupBox_info = new System.Windows.Forms.GroupBox();
            this.label_description = new System.Windows.Forms.Label();
            this.listView_library = new System.Windows.Forms.ListView();
            this.columnHeader0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox_info.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_apply
            // 
            this.button_apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_apply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_apply.ImageIndex = 3;
            this.button_apply.Location = new System.Drawing.Point(6, 236);
            this.button_apply.Name = "button_apply";
            this.button_apply.Size = new System.Drawing.Size(135, 23);
            this.button_apply.TabIndex = 4;
            this.button_apply.Text = "Übernehmen";
            this.button_apply.UseVisualStyleBackColor = true;
            this.button_apply.Click += new System.EventHandler(this.button_apply_Click);
            // 
            // label_info
            // 
            this.label_info.AutoSize = true;
            this.label_info.Location = new System.Drawing.Point(0, 9);
            this.label_info.Name = "label_info";
            this.label_info.Size = new System.Drawing.Size(29, 13);
            this.label_info.TabIndex = 8;
            this.label_info.Text = "label";
            // 
            // textBox_url
            // 
            this.textBox_url.Location = new System.Drawing.Point(7, 47);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.ReadOnly = true;
            this.textBox_url.Size = new System.Drawing.Size(134, 20);
            this.textBox_url.TabIndex = 3;
            // 
            // label_ul
            // 
            this.label_ul.AutoSize = true;
            this.label_ul.Location = new System.Drawing.Point(10, 25);
            this.label_ul.Name = "label_ul";
            this.label_ul.Size = new System.Drawing.Size(20, 13);
            this.label_ul.TabIndex = 2;
            this.label_ul.Text = "Url";
            // 
            // textBox_description
            // 
            this.textBox_description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_description.Location = new System.Drawing.Point(6, 92);
            this.textBox_description.Multiline = true;
            this.textBox_description.Name = "textBox_description";
            this.textBox_description.ReadOnly = true;
            this.textBox_description.Size = new System.Drawing.Size(135, 140);
            this.textBox_description.TabIndex = 1;
            // 
            // groupBox_info
            // 
            this.groupBox_info.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_info.Controls.Add(this.button_apply);
            this.groupBox_info.Controls.Add(this.textBox_url);
            this.groupBox_info.Controls.Add(this.label_ul);
            this.groupBox_info.Controls.Add(this.textBox_description);
            this.groupBox_info.Controls.Add(this.label_description);
            this.groupBox_info.Location = new System.Drawing.Point(444, 25);
            this.groupBox_info.Name = "groupBox_info";
            this.groupBox_info.Size = new System.Drawing.Size(149, 265);
            this.groupBox_info.TabIndex = 7;
            this.groupBox_info.TabStop = false;
            this.groupBox_info.Text = "groupBox_info";
            // 
            // label_description
            // 
            this.label_description.AutoSize = true;
            this.label_description.Location = new System.Drawing.Point(6, 76);
            this.label_description.Name = "label_description";
            this.label_description.Size = new System.Drawing.Size(35, 13);
            this.label_description.TabIndex = 0;
            this.label_description.Text = "label1";
            // 
            // listView_library
            // 
            this.listView_library.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_library.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2});
            this.listView_library.FullRowSelect = true;
            this.listView_library.HideSelection = false;
            this.listView_library.Location = new System.Drawing.Point(3, 25);
            this.listView_library.MultiSelect = false;
            this.listView_library.Name = "listView_library";
            this.listView_library.Size = new System.Drawing.Size(435, 265);
            this.listView_library.TabIndex = 6;
            this.listView_library.UseCompatibleStateImageBehavior = false;
            this.listView_library.View = System.Windows.Forms.View.Details;
            this.listView_library.SelectedIndexChanged += new System.EventHandler(this.listView_library_SelectedIndexChanged);
            this.listView_library.DoubleClick += new System.EventHandler(this.listView_library_DoubleClick);
            // 
            // columnHeader0
            // 
            this.columnHeader0.Text = "Name";
            this.columnHeader0.Width = 160;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "letzte Aktualisierung";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Benutzer";
            this.columnHeader2.Width = 150;
            // 
            // DeskTimerLibraryMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(603, 302);
            this.Controls.Add(this.label_info);
            this.Controls.Add(this.groupBox_info);
            this.Controls.Add(this.listView_library);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DeskTimerLibraryMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DeskTimerLibraryMain";
            this.groupBox_info.ResumeLayout(false);
            this.groupBox_info.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Creates a instance of the library main form.
        /// </summary>
        /// <param name="isyncentryeditor">
        /// Editor which created (opened) this view.
        /// </param>
        /// <param name="libraryurl">
        /// Url to the library file.
        /// </param>
        public DeskTimerLibraryMain(ISyncEntryEditor isyncentryeditor, string libraryurl)
        {
            this.libraryurl = libraryurl;
            this.isyncentryeditor = isyncentryeditor;

            // The status form must exist before the thread starts, because the thread writes to it
            // at once.
            statusform = new TestConnectionStatus();

            statusform.Text = Properties.Sprache.library_loadlibrary;
            statusform.HasEnded = false;

            Thread thread = new Thread(new ThreadStart(LoadLibraryData));
            thread.Name = "main - loadLibrary";
            thread.Start();

            // The loader thread is registered with the application's thread manager.
            Properties.Settings.Default.ThreadManager.AddThread(thread);

            // Blocks until the status form closes. On success the loader sets CloseOnFinish and
            // HasEnded; on failure it sets only HasEnded and shows the error message.
            statusform.ShowDialog();
            statusform.Close();

            // The controls are created only after loading, so RefreshLibraryList must come after
            // this call.
            InitializeComponent();

            LanguageProperties lprop = LanguageProperties.GetInstance();
            lprop.localizeForm(this, "library", null);

            label_info.Text = String.Format(Properties.Sprache.library_label_info_info, libraryurl);

            RefreshLibraryList();
        }

        /// <summary>
        /// Load the library file in a new thread and set the results into the library list.
        /// </summary>
        private void LoadLibraryData()
        {
            try
            {
                // With a null or empty URL nothing is read and dtlibrary_entrylist stays null.
                if (libraryurl != null && libraryurl.Length > 0)
                {

                    // A path that exists on disk is read directly. Any other value is treated as a
                    // URL, downloaded to a file, and then parsed.
                    if (File.Exists(libraryurl))
                    {
                        Stream input = null;
                        try
                        {
                            this.statusform.Status = "";
                            input = new FileStream(libraryurl, FileMode.Open, FileAccess.Read);
                            DTLibrarySerializer libserializer = new DTLibrarySerializer();
                            this.dtlibrary_entrylist = libserializer.ReadEntries(input);

                            this.statusform.CloseOnFinish = true;
                            this.statusform.HasEnded = true;
                        }
                        finally
                        {
                            if (input != null)
                                input.Close();
                        }
                    }
                    else
                    {
                        ConnectionData conndata = new ConnectionData();

                        conndata.Uri = libraryurl;
                        statusform.Status = String.Format(DeskConnect.Properties.Sprache.urlsync_1, conndata.Uri);

                        // The download always goes to "temp.library" under the base path, so each
                        // load overwrites the previous one.
                        string outputfilepath = Path.Combine(
                            Properties.Settings.Default.BaseConfiguration.BasePath, "temp.library");

                        this.urlconn = new UrlFileTransferHelper();

                        // The helper reports its progress to the same status form.
                        this.urlconn.Status = this.statusform;
                        this.urlconn.ResourceManager = Properties.Sprache.ResourceManager;

                        Stream input = null;
                        try
                        {
                            this.urlconn.ReadUrl(conndata, outputfilepath);

                            input = new FileStream(outputfilepath, FileMode.Open);
                            DTLibrarySerializer libserializer = new DTLibrarySerializer();

                            this.dtlibrary_entrylist = libserializer.ReadEntries(input);

                            this.statusform.CloseOnFinish = true;
                            this.statusform.HasEnded = true;
                        }
                        finally
                        {
                            if (input != null)
                                input.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Fehler beim Abfragen der Library " + libraryurl, e);
                this.statusform.Status = e.Message;
                this.statusform.HasEnded = true;
            }
        }

        /// <summary>
        /// Refresh the library list.
        /// </summary>
        public void RefreshLibraryList()
        {
            // Rebuilds every row from dtlibrary_entrylist, so it can be called again after the
            // settings change.
            this.listView_library.Items.Clear();

            if (this.dtlibrary_entrylist != null)
            {
                ListViewItem item;

                foreach (DTLibraryEntry library_entry in this.dtlibrary_entrylist)
                {
                    item = new ListViewItem(library_entry.Name);
                    

                    // DateTime.MinValue stands for no change date and is shown as "--".
                    if (library_entry.Changed == DateTime.MinValue)
                        item.SubItems.Add("--");
                    else
                        item.SubItems.Add(library_entry.Changed.ToShortDateString());

                    item.SubItems.Add(library_entry.Author);
                    item.Tag = library_entry;
                    // Image 0 marks events and image 1 marks every other type.
                    item.ImageIndex = (library_entry.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.Event) ? 0 : 1;

                    // Every settings entry is checked. A row turns grey as soon as any non-null
                    // entry holds the library Id as a sync id.
                    foreach (SyncEntrySettings entrysettings in Properties.Settings.Default.SyncSettings)
                    {
                        if (entrysettings != null && 
                            entrysettings.Data.ContainsSyncId(library_entry.Id))
                        {
                            item.BackColor = System.Drawing.Color.LightGray;
                        }
                    }

                    this.listView_library.Items.Add(item);
                }
            }

            // Clearing the items drops the selection, so this disables and empties the detail
            // panel.
            ShowSelectedDetails();
        }

        /// <summary>
        /// Shows the URL and description of the selected row, or disables and empties the panel
        /// when nothing is selected.
        /// </summary>
        private void ShowSelectedDetails()
        {
            ListView.SelectedListViewItemCollection items = this.listView_library.SelectedItems;

            if (items.Count == 0)
            {
                this.groupBox_info.Enabled = false;
                this.textBox_url.Text = "";
                this.textBox_description.Text = "";
                return;
            }
            this.groupBox_info.Enabled = true;

            // MultiSelect is false, so this loop runs at most once.
            foreach (ListViewItem item in items)
            {
                DTLibraryEntry entry = (DTLibraryEntry)item.Tag;

                this.textBox_url.Text = entry.Url;
                this.textBox_description.Text = entry.Description;

                // SelectItem is called on every selection change; the apply button is disabled
                // when it returns true for the entry's Id.
                this.button_apply.Enabled = !isyncentryeditor.SelectItem(entry.Id);
            }
        }

        void listView_library_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedDetails();
        }

        void applyDeskTimerLibraryItem()
        {
            // update the sync entry editors
            ListView.SelectedListViewItemCollection items = this.listView_library.SelectedItems;
            if (items.Count > 0)
            {
                this.groupBox_info.Enabled = true;

                foreach (ListViewItem item in items)
                {
                    DTLibraryEntry entry = (DTLibraryEntry)item.Tag;
                    
                    // This stays true only when no settings entry already uses this library Id.
                    bool applymodified = true;
                    
                    foreach (SyncEntrySettings aentrysettings in Properties.Settings.Default.SyncSettings)
                    {
                        if (aentrysettings != null && aentrysettings.Data.ContainsSyncId(entry.Id))
                        {
                            applymodified = false;
                            break;
                        }
                    }

                    if (applymodified) 
                    {
                        // Events become SyncEntrySettingsAppUrl, which also copies IcalSyncComp;
                        // every other type becomes SyncEntrySettingsTodoUrl.
                        if (entry.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.Event)
                        {
                            SyncEntrySettingsAppUrl entrysettings = new SyncEntrySettingsAppUrl();
                            SyncEntryDataAppUrl sedata =
                                entrysettings.Data as SyncEntryDataAppUrl;

                            sedata.Alias = entry.Alias;
                            sedata.Name = entry.Name;
                            sedata.IcalSyncComp = entry.IcalSyncComp;
                            sedata.ConnectionData.User = entry.User;
                            sedata.ConnectionData.Password = entry.Password;
                            sedata.ConnectionData.Uri = entry.Url;
                            // The library Id becomes the entry's sync id, by which the row greys.
                            sedata.SyncTypes.AppointmentSyncType.Id = entry.Id;
                            
                            isyncentryeditor.CallNewEntry(entrysettings);
                        }
                        else
                        {
                            SyncEntrySettingsTodoUrl entrysettings =
                                new SyncEntrySettingsTodoUrl();

                            SyncEntryDataTodoUrl sedata =
                                entrysettings.Data as SyncEntryDataTodoUrl;

                            sedata.Alias = entry.Alias;
                            sedata.Name = entry.Name;
                            sedata.ConnectionData.User = entry.User;
                            sedata.ConnectionData.Password = entry.Password;
                            sedata.ConnectionData.Uri = entry.Url;
                            sedata.SyncTypes.TodoSyncType.Id = entry.Id;
                            
                            isyncentryeditor.CallNewEntry(entrysettings);
                        }

                        // The list is rebuilt so that its greying matches the settings after
                        // CallNewEntry.
                        RefreshLibraryList();
                    }
                    else
                    {
                        // The existing settings are looked up by the same Id that made
                        // applymodified false.
                        SyncEntrySettings entrysettings = 
                            Properties.Settings.Default.GetSyncEntryById(entry.Id);
                        
                        isyncentryeditor.SelectItem(entry.Id);
                        isyncentryeditor.CallEdit(entrysettings);
                    }



                }
            }
        }

        void listView_library_DoubleClick(object sender, EventArgs e)
        {
            applyDeskTimerLibraryItem();
        }

        void button_apply_Click(object sender, EventArgs e)
        {
            applyDeskTimerLibraryItem();
        }

        /// <summary>
        /// Enables apply only when the first selected row is not grey, which means its Id is not
        /// yet in the sync settings.
        /// </summary>
        void enableButtons()
        {
            ListView.SelectedListViewItemCollection items = this.listView_library.SelectedItems;

            bool enable = false;
            if (items.Count > 0)
            {
                enable = !(items[0].BackColor == System.Drawing.Color.LightGray);
            }

            this.button_apply.Enabled = enable;
        }
    }
}
