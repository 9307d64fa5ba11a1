/*
 * Edits the settings of one DeskTimerServer sync entry. The connection fields, name, alias and
 * filter check boxes are bound two-way to Properties.Settings.Default, so typing writes straight
 * into the settings. The constructor localizes the form, adds the timer page, fills the source and
 * direction combo boxes, lists the stored server users and enables the buttons. Test connection
 * and refresh each run on a worker thread while a modal TestConnectionStatus dialog is open; the
 * worker reports through statusform and sets HasEnded when it finishes. The OK button saves the
 * combo boxes only when the sync history check agrees, and keeps the form open otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DeskTimer.Categories;
using DeskTimer.Settings;
using DeskTimer.Utils;
using DeskConnect.desktimerserversync;
using DeskConnect.Helper;
using DeskConnect.DeskTimerServerSync;
using System.Threading;
using System.Reflection;
using log4net;

namespace DeskConnect
{
    public partial class DTServerPropertyForm : Form
    {
        /// <summary>
        /// Entry being edited; passed to the helper when filling and saving the combo boxes and
        /// when building the sync history key.
        /// </summary>
        SyncEntryDataDTServer syncentrydata = null;
        private static readonly ILog log = LogManager.GetLogger(
              MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by the refresh worker thread and read by button_aktualize_Click after the status
        /// dialog closes. If no refresh has succeeded yet it is null, and ShowUserList then only
        /// empties the list view.
        /// </summary>
        LinkedList<DTServerUser> usersfromserver;

        /// <summary>
        /// Shared between a click handler, which shows it modally, and its worker thread, which
        /// writes Status and sets HasEnded. A new instance is created for each test or refresh.
        /// </summary>
        private TestConnectionStatus statusform;

        public DTServerPropertyForm(SyncEntryDataDTServer syncentrydata)
        {
            // Stored before InitializeComponent so that the helper calls below can pass it on.
            this.syncentrydata = syncentrydata;
            InitializeComponent();
            LanguageProperties lp = LanguageProperties.GetInstance();
            // Localization and the helpers below act on the controls InitializeComponent has just
            // created, so they must come after it.
            lp.localizeForm(this, "dtserversync", null);

            PropertyFormHelper.AddTimerPage(tabControl1);

            PropertyFormHelper.initInfoTooltips(this, tabControl1, Properties.Sprache.ResourceManager, toolTip1);

            //controls füllen
            DeskConnect.Helper.SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DeskTimerServer", syncentrydata,false,true);

            // Fills the list from the users kept in the settings; no server call is made when the
            // form opens.
            ShowUserList(Properties.Settings.Default.DTServerUser);

            ShowColor();

            // Sets the starting enabled state of Test and OK from the bound values. After this it
            // is rechecked only when one of the four checked text boxes loses focus.
            SetOkayButton();
        }

        /// <summary>
        /// Runs before the form closes with the OK result that the button's DialogResult sets.
        /// </summary>
        private void button_okay_Click(object sender, EventArgs e)
        {
            // Joins URL, user and sync source id with "|"; for example URL "srv", user "u1" and
            // source id "s" give "srv|u1|s".
            String syncHistoryKey = textBox_url.Text + "|" + textBox_dtserveruser.Text + "|" + DeskConnect.Helper.SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, syncentrydata);
            // The helper compares the key with the entry; only when it returns true are the
            // direction and the source saved.
            if (DeskConnect.Helper.SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(syncentrydata, syncHistoryKey))
            {
                DeskConnect.Helper.SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
                DeskConnect.Helper.SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, syncentrydata);
            }
            else
            {
                // Replaces the OK result from the button so the form stays open and nothing is
                // saved.
                this.DialogResult = DialogResult.None;
            }
        }


        /// <summary>
        /// Starts testConnect on a worker thread, registers it with the ThreadManager, and then
        /// blocks in the modal status dialog until that dialog closes.
        /// </summary>
        private void button_testconnect_Click_1(object sender, EventArgs e)
        {
            statusform = new TestConnectionStatus();
            statusform.Text = DeskConnect.Properties.Sprache.global_readapp_title;
            statusform.HasEnded = false;

            Thread thread = new Thread(new ThreadStart(this.testConnect));
            thread.Start();
            thread.Name = "DTServer - testConnect";
            Properties.Settings.Default.ThreadManager.AddThread(thread);
            statusform.ShowDialog();
        }

        /// <summary>
        /// Builds a temporary entry from the current text box values rather than from
        /// syncentrydata, so unsaved edits are tested. The syncentrydata object is left unchanged.
        /// </summary>
        private void testConnect()
        {
            try
            {
                SyncEntryDataDTServer newentrydata = new SyncEntryDataDTServer();
                newentrydata.Password = textBox_dtserverpassword.Text; ;
                newentrydata.User = textBox_dtserveruser.Text;
                newentrydata.URL = textBox_url.Text;
                newentrydata.Port = textBox_port.Text;

                statusform.Status = DeskConnect.Properties.Sprache.dtserversync_init;

                DeskConnect.desktimerserversync.DeskTimerServerConnect dtserver = new DeskTimerServerConnect(newentrydata, DeskConnect.Properties.Sprache.ResourceManager);
                dtserver.StatusForm = statusform;

                // CheckUser decides which result text is shown; dtserver.Status supplies the
                // detail in both cases.
                if (dtserver.CheckUser())
                {
                    statusform.Status = String.Format(DeskConnect.Properties.Sprache.dtserversync_result, dtserver.Status);
                }
                else
                {
                    statusform.Status = String.Format(DeskConnect.Properties.Sprache.dtserversync_resultfailed, dtserver.Status);
                }
            }
            finally
            {
                // Set in finally so the status dialog learns the worker has ended even when the
                // connection throws.
                statusform.HasEnded = true;
            }
        }

        /// <summary>
        /// Follows the same thread and dialog pattern as the test. The list is rebuilt only after
        /// the dialog closes, on the UI thread.
        /// </summary>
        private void button_aktualize_Click(object sender, EventArgs e)
        {
            statusform = new TestConnectionStatus();
            statusform.Text = DeskConnect.Properties.Sprache.global_readapp_title;
            statusform.HasEnded = false;

            Thread thread = new Thread(new ThreadStart(this.aktualizeConnect));
            thread.Name = "DTServer - aktualizeConnect";
            thread.Start();
            Properties.Settings.Default.ThreadManager.AddThread(thread);
            statusform.ShowDialog();

            // If the refresh failed, usersfromserver keeps its earlier value, so the list shows
            // the previous result or nothing.
            ShowUserList(this.usersfromserver);
        }

        /// <summary>
        /// Asks the server for the users and merges them into the stored user list.
        /// </summary>
        private void aktualizeConnect()
        {
            try
            {
                SyncEntryDataDTServer newentrydata = new SyncEntryDataDTServer();
                newentrydata.Password = textBox_dtserverpassword.Text; ;
                newentrydata.User = textBox_dtserveruser.Text;
                newentrydata.URL = textBox_url.Text;
                newentrydata.Port = textBox_port.Text;

                statusform.Status = DeskConnect.Properties.Sprache.dtserversync_init;

                DeskConnect.desktimerserversync.DeskTimerServerConnect dtserver = new DeskTimerServerConnect(newentrydata, DeskConnect.Properties.Sprache.ResourceManager);
                dtserver.StatusForm = statusform;

                if (dtserver.GetAvailableUsers())
                {
                    // Collects stored users that have no counterpart on the server; their files
                    // are removed after the list is replaced.
                    LinkedList<DTServerUser> deleteList = new LinkedList<DTServerUser>();
                    usersfromserver = dtserver.Users;

                    //vorhandene alias-Namen müssen übernommen werden

                    foreach (DTServerUser oldUser in Properties.Settings.Default.DTServerUser)
                    {
                        bool repalced = false;
                        foreach (DTServerUser newUser in usersfromserver)
                        {
                            if (oldUser.Name == newUser.Name && 
                                ((oldUser.SyncTypes.TodoSyncType != null && newUser.SyncTypes.TodoSyncType != null) ||
                                (oldUser.SyncTypes.TodoSyncType == null && newUser.SyncTypes.TodoSyncType == null)) &&
                                 ((oldUser.SyncTypes.AppointmentSyncType != null && newUser.SyncTypes.AppointmentSyncType != null) ||
                                (oldUser.SyncTypes.AppointmentSyncType == null && newUser.SyncTypes.AppointmentSyncType == null)))
                            {
                                // Keeps the stored alias and the whole stored SyncTypes object, so
                                // active flags set earlier carry over to the server's user object.
                                newUser.Alias = oldUser.Alias;
                                newUser.SyncTypes = oldUser.SyncTypes;
                                repalced = true;
                                break;
                            }
                        }

                        // A stored user with no match is queued for file deletion.
                        if (!repalced)
                        {
                            deleteList.AddLast(oldUser);
                        }
                    }

                    // The stored list becomes exactly the server list, in server order; users that
                    // were not matched drop out here.
                    Properties.Settings.Default.DTServerUser.Clear();
                    foreach (DTServerUser newUser in usersfromserver)
                    {
                        Properties.Settings.Default.DTServerUser.AddLast(newUser);
                    }

                    // Runs only after the list is replaced, removing files under BasePath for
                    // users that are no longer present.
                    foreach (DTServerUser deleteUser in deleteList)
                    {
                        //überflüssige Dateien löschen
                        deleteUser.DeleteFiles(Properties.Settings.Default.BaseConfiguration.BasePath);
                    }

                    statusform.Status = String.Format(DeskConnect.Properties.Sprache.dtserversync_result, dtserver.Status);
                }
                else
                {
                    statusform.Status = String.Format(DeskConnect.Properties.Sprache.dtserversync_resultfailed, dtserver.Status);
                }
            }
            finally
            {
                statusform.HasEnded = true;
            }
        }

        public void ShowUserList(LinkedList<DTServerUser> userlist)
        {
            listView_user.Items.Clear();

            if (userlist != null)
            {
                foreach (DTServerUser s in userlist)
                {
                    try
                    {
                        if (s is DTServerAppUser)
                        {
                            DTServerAppUser user = s as DTServerAppUser;

                            if (user.RightsAppointment != DTServerAppUser.RIGHTS.None)
                            {

                                ListViewItem item = new ListViewItem(user.Name);
                                item.SubItems.Add(user.getRightsAsString(user.RightsAppointment));
                                item.SubItems.Add(user.getCategoryFilterAsString(user.CategoryFilterAppointments));
                                item.SubItems.Add(user.Alias);

                                item.ImageIndex = 0;
                                // The Tag holds the user object itself, so the alias and check
                                // handlers change that object directly.
                                item.Tag = user;


                                item.Checked = user.Active;

                                listView_user.Items.Add(item);
                            }
                            user.CheckIds();

                        }
                        else if (s is DTServerTodoUser)
                        {
                            DTServerTodoUser user = s as DTServerTodoUser;

                            if (user.RightsTodo != DTServerTodoUser.RIGHTS.None)
                            {

                                ListViewItem item = new ListViewItem(user.Name);
                                item.SubItems.Add(user.getRightsAsString(user.RightsTodo));
                                item.SubItems.Add("");
                                item.SubItems.Add(user.Alias);

                                item.ImageIndex = 1;
                                item.Tag = user;

                                item.Checked = user.Active;

                                listView_user.Items.Add(item);
                            }
                            user.CheckIds();

                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Fehler beim Auflisten der Benutzer", ex);
                        MessageBox.Show(String.Format(DeskConnect.Properties.Sprache.global_error, ex.Message), DeskConnect.Properties.Sprache.global_error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }



        }

        /// <summary>
        /// Also wired to the "Alias ändern" button. It edits the first selected row's user and, on
        /// OK, writes the new alias into every row whose Tag is that same object.
        /// </summary>
        private void listView_user_DoubleClick(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection list = listView_user.SelectedItems;
            if (list != null && list.Count > 0)
            {
                DTServerUser user = ((DTServerUser)list[0].Tag);
                if (user != null)
                {
                    QueryAlias dlgQueryAlias = new QueryAlias(user.Alias);
                    DialogResult result = dlgQueryAlias.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        user.Alias = dlgQueryAlias.Alias;
                        //Liste updaten
                        for (int i = 0; i < listView_user.Items.Count; i++)
                        {
                            // Tag is an object, so == compares references, not names.
                            if (listView_user.Items[i].Tag == user)
                            {
                                if (listView_user.Items[i].SubItems.Count >= 3)
                                {
                                    listView_user.Items[i].SubItems[3].Text = user.Alias;
                                }
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// OK - Button aktiviert = true
        /// </summary>
        private bool SetOkayButton()
        {
            // Checks URL, name and user in that order, then the port. The port must be non-empty
            // and parse as Int32: "8080" and even "-1" pass, while "80a" fails.
            bool ready = true;
            if (textBox_url.Text.Length == 0)
            {
                ready = false;
            }
            else if (textBox_name.Text.Length == 0)
            {
                ready = false;
            }
            else if (textBox_dtserveruser.Text.Length == 0)
            {
                ready = false;
            }
            else
            {
                int tmp = 0;
                if (textBox_port.Text.Length == 0 || !Int32.TryParse(textBox_port.Text, out tmp))
                {
                    ready = false;
                }
            }

            // Test and OK share one condition, so both are enabled or both are disabled.
            button_testconnect.Enabled = ready;
            button_okay.Enabled = ready;
            return ready;
        }

        private void textBox_name_Leave(object sender, EventArgs e)
        {
            // Each of these four Leave handlers only rechecks readiness; no other event updates
            // the buttons.
            SetOkayButton();
        }

        private void textBox_url_Leave(object sender, EventArgs e)
        {
            SetOkayButton();
        }

        private void textBox_dtserveruser_Leave(object sender, EventArgs e)
        {
            SetOkayButton();
        }

        private void textBox_port_Leave(object sender, EventArgs e)
        {
            SetOkayButton();
        }





        #region ComboBoxen handler

        private void comboBox_syncsource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the direction choices for the newly chosen source with the same arguments
            // the constructor uses.
            DeskConnect.Helper.SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DeskTimerServer", syncentrydata, false, true);
        }


        #endregion

        private void listView_user_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item != null)
            {
                DTServerUser user = (DTServerUser)e.Item.Tag;
                if (user != null && e.Item != null)
                {
                    if (user.SyncTypes.AppointmentSyncType != null)
                    {
                        user.SyncTypes.AppointmentSyncType.Active = e.Item.Checked;
                    }
                    else if (user.SyncTypes.TodoSyncType != null)
                    {
                        user.SyncTypes.TodoSyncType.Active = e.Item.Checked;
                    }
                }
            }

        }



        /// <summary>
        /// Maps the selected tab to a help page. The designer's four tabs use indexes 0 to 3, and
        /// index 4 covers a fifth tab.
        /// </summary>
        private void button_help_Click(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                case 0: Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "verbindung2.htm"); break;
                case 1: Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "benutzer.htm"); break;
                case 2: Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter2.htm"); break;
                case 3: Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "erweitert2.htm"); break;
                case 4: Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "timer2.htm"); break;
            }
        }

        private void listView_user_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The alias button works only with a selection, because the shared handler reads
            // SelectedItems.
            this.button_editalias.Enabled = listView_user.SelectedItems.Count > 0;
        }

        /// <summary>
        /// WinForms raises ItemCheck before the state changes, so item.Checked here still holds the
        /// old value. ItemChecked runs afterwards and stores the new value.
        /// </summary>
        private void listView_user_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = listView_user.Items[e.Index];
            if (item != null)
            {
                DTServerUser user = (DTServerUser)item.Tag;
                if (user != null && item != null)
                {
                    if (user.SyncTypes.AppointmentSyncType != null)
                    {
                        user.SyncTypes.AppointmentSyncType.Active = item.Checked;
                    }
                    else if (user.SyncTypes.TodoSyncType != null)
                    {
                        user.SyncTypes.TodoSyncType.Active = item.Checked;
                    }
                }
            }

        }

        /// <summary>
        /// Opens the full color picker preset to the stored color. On OK it writes the color
        /// straight into the settings, before the form's own OK, and repaints the swatch; Cancel
        /// leaves the setting unchanged.
        /// </summary>
        private void button_color_Click(object sender, EventArgs e)
        {
            colorDialog1.AllowFullOpen = true;
            colorDialog1.FullOpen = true;
            colorDialog1.AnyColor = true;
            colorDialog1.Color = DeskConnect.Properties.Settings.Default.syncentry_farbe;

            if (colorDialog1.ShowDialog(this) == DialogResult.OK)
            {
                DeskConnect.Properties.Settings.Default.syncentry_farbe = this.colorDialog1.Color;
                ShowColor();
            }
        }

        private void ShowColor()
        {
            // The button's background serves as the preview of the stored entry color.
            this.button_color.BackColor = DeskConnect.Properties.Settings.Default.syncentry_farbe;
        }
    }
}
