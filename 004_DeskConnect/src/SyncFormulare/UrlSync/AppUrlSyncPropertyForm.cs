/*
 * Provides a tabbed dialog that edits one URL-based appointment sync entry; most controls are
 * data-bound to Settings.Default, so edits land in the settings as soon as a property changes. The
 * connection test starts TestConnect on a worker thread, which downloads the address into a temp
 * file, detects its format and reports through a modal TestConnectionStatus dialog. If the address
 * is reported missing, the user picks a format and GenerateEmptyFiles uploads an empty file,
 * reusing the transfer helper the test created. The category replacement list is kept in
 * Settings.Default.KategorieReplaceConditionList, and its ListView rows are matched to it by
 * position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DeskConnect.items.connector;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.Helper;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.Utils;

namespace DeskConnect.SyncFormulare.UrlSync
{
    public class AppUrlSyncPropertyForm : Form
    {
		#region Felder

		/// <summary>
		/// Sync entry being edited; passed to the SyncEntrySettingsTransfer calls that fill and
		/// save the direction and source combo boxes and build the sync history key.
		/// </summary>
		private readonly SyncEntryDataAppUrl _syncentrydata;
        /// <summary>
        /// Created by TestConnect and reused by GenerateEmptyFiles, so an upload can only follow a
        /// connection test that got as far as creating it.
        /// </summary>
        private UrlFileTransferHelper _urlFileTransferHelper;
        /// <summary>
        /// Modal progress dialog shared between the click handler and the worker thread; the worker
        /// writes Status and sets HasEnded when it finishes.
        /// </summary>
        private TestConnectionStatus _statusform;
        /// <summary>
        /// Set by TestConnect only when the address is reported missing (ResultNumber -1); cleared
        /// before each test so an earlier result cannot trigger the upload prompt.
        /// </summary>
        private TestConnectResult _testConnectResult;
        /// <summary>
        /// Format chosen for the empty file; GenerateEmptyFiles acts only on "dtxml" or "ical", and
        /// any other choice skips the upload.
        /// </summary>
        private string _useFormat = "dtxml";

		#endregion

		#region Konstruktoren / Initialisierung / Destruktoren

		/// <summary>
		/// Builds the controls first, since localization, the extra page and the tooltips all work
		/// on them, then sets up the combo boxes and button states.
		/// </summary>
		public AppUrlSyncPropertyForm(SyncEntryDataAppUrl syncentrydata)
        {
            _syncentrydata = syncentrydata;
            InitializeComponent();

            LanguageProperties lang = LanguageProperties.GetInstance();
            lang.localizeForm(this, "urlsync");

            DeskConnect.Helper.PropertyFormHelper.AddTimerPage(tabControl1);
            DeskConnect.Helper.PropertyFormHelper.initInfoTooltips(this, tabControl1, global::DeskConnect.Properties.Sprache.ResourceManager, toolTip1);

            try
            {
                // The source counts as read-only unless the stored address parses and the helper
                // reports it writable; a malformed address throws here and disables OK.
                bool readOnlySource = true;
                if (global::DeskConnect.Properties.Settings.Default.syncentry_curl != null &&
                    UrlFileTransferHelper.IsWritable(new Uri(global::DeskConnect.Properties.Settings.Default.syncentry_curl)))
                {
                    readOnlySource = false;
                }
                // The read-only flag goes into InitializeSyncType so the direction choices suit
                // the address.
                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", syncentrydata, readOnlySource, false);
                SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata);
            } 
            catch (Exception)
            {
                button_okay.Enabled = false;
            }
            // SetOkayButton builds a Uri from the text box, so invalid text throws; OK is then
            // disabled instead of the dialog failing to open.
            try
            { SetOkayButton(); }
            catch (Exception)
            { button_okay.Enabled = false; }
            // Brings the dependent controls into line with the values just loaded; each helper
            // below is also called from its matching change event.
            EnableAutokategorie();
            EnablePastDays();
            ShowColor();
            RefreshConditionList();
            EnableSecureTransfer();
        }

        #region Events

        /// <summary>
        /// Enables the secure transfer option only when the URL text parses and uses the ftp
        /// scheme; empty or invalid text leaves support false, so the box is disabled.
        /// </summary>
        private void EnableSecureTransfer()
        {
            bool support = false;
            try
            {
                support = new Uri(textBox_icalurl.Text).Scheme == Uri.UriSchemeFtp;
            } 
            catch (Exception)
            {
            }
            checkBox_securetransfer.Enabled = support;
        }

        /// <summary>
        /// Runs the connection test and, if needed, creates the file on the server. ShowDialog
        /// blocks this handler until the status dialog closes, so the test result is read only
        /// after the worker has written it.
        /// </summary>
        private void ButtonReadicalClick(object sender, EventArgs e)
        {
            this._testConnectResult = null;

            this._statusform = new TestConnectionStatus();
            this._statusform.Text = Sprache.global_readapp_title;
            this._statusform.HasEnded = false;
            Thread testthread = new Thread(this.TestConnect);
            testthread.Name = "UrlSyncApp - testConnect";
            // The thread is started before the dialog opens; the worker writes only to the status
            // form, which already exists.
            testthread.Start();

            // in ThreadManager eintragen
            global::DeskConnect.Properties.Settings.Default.ThreadManager.AddThread(testthread);

            this._statusform.ShowDialog();

            // A result of -1 means the read failed with a missing-file error; every other outcome,
            // including a null result after success or a different error, ends here.
            if (this._testConnectResult != null && this._testConnectResult.ResultNumber == -1)
            {
                ConnectionData cd = GetCurrentConnectionData();
                ChooseFormat choosedialog = new ChooseFormat(SyncEntryType.APPLICATION, cd.Uri);
                choosedialog.ShowDialog(this);
                this._useFormat = choosedialog.Choosen;

                // Cancelling or any other choice leaves _useFormat at a value that skips the
                // upload step.
                if (this._useFormat == "dtxml" || this._useFormat == "ical")
                {
                    // A new status dialog is needed, because the first one has already been closed
                    // and shown modally once.
                    this._statusform = new TestConnectionStatus();
                    this._statusform.Text = Sprache.global_readapp_title;
                    this._statusform.HasEnded = false;
                    Thread generatethread = new Thread(this.GenerateEmptyFiles);
                    generatethread.Name = "UrlSyncApp - generateEmptyFiles";
                    generatethread.Start();

                    // in ThreadManager eintragen
                    global::DeskConnect.Properties.Settings.Default.ThreadManager.AddThread(generatethread);

                    this._statusform.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Every outcome ends in status text, and the finally block
        /// always sets HasEnded, even when it returns early or an exception is caught.
        /// </summary>
        private void TestConnect()
        {
            try
            {
                KategorieContainer ktc = new KategorieContainer();
                ConnectionData cd = GetCurrentConnectionData();
                this._statusform.Status = string.Format(Sprache.urlsync_1, cd.Uri);
                // The same temp file under BasePath is used by GenerateEmptyFiles, which
                // overwrites it with the empty file before uploading.
                string temp = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "tempup.termine");

                this._urlFileTransferHelper = new UrlFileTransferHelper();
                // The helper reports progress into the shared status form.
                this._urlFileTransferHelper.Status = this._statusform;
                this._urlFileTransferHelper.ResourceManager = Sprache.ResourceManager;
                try
                {
                    this._urlFileTransferHelper.ReadUrl(cd, temp);
                } 
                catch (WebException we)
                {
                    // The message is checked for three 550 patterns; the bare " 550 " form counts
                    // only when the helper also reports the target writable. Any other
                    // WebException is rethrown to the outer catch and shown as an error.
                    if (we.Message.IndexOf("(550)") != -1 || we.Message.IndexOf(":550)") != -1 || (we.Message.IndexOf(" 550 ") != -1 && this._urlFileTransferHelper.Writable))
                    {
                        this._statusform.Status = "Nicht vorhanden";
                        // CloseOnFinish is set only on this path, so the format dialog can follow
                        // without the user closing the status window.
                        this._statusform.CloseOnFinish = true;
                        this._testConnectResult = new TestConnectResult();
                        this._testConnectResult.Exception = we;
                        this._testConnectResult.ResultNumber = -1;
                        return;
                    }
                    throw;
                }

                // GetFileFormat inspects the downloaded file; only "dtxml" and "ical" are parsed,
                // and any other value is reported as unsupported with the temp path.
                string filetype = FormatHelper.GetFileFormat(temp);

                if (filetype == "dtxml")
                {
                    DeskTimerAppointmentXmlConnector reader = new DeskTimerAppointmentXmlConnector(ktc);
                    SyncFilter filter = new SyncFilter();
                    // The filter is loaded from the current settings, so the count shown reflects
                    // the entry's filter options.
                    SyncFilterSettingsTransfer.TransferFromSettings(filter);
                    reader.SyncFilter = filter;
                    reader.ReadTermineSecure(temp);
                    this._statusform.Status = string.Format(Sprache.global_readapp_xml, reader.AppointmentContainer.Count);
                }
                else if (filetype == "ical")
                {
                    VEventConnector reader = new VEventConnector(Sprache.ResourceManager);
                    SyncFilter filter = new SyncFilter();
                    SyncFilterSettingsTransfer.TransferFromSettings(filter);
                    reader.SyncFilter = filter;
                    // The iCal reader fills a separate container built on the same category
                    // container, while the XML reader keeps its own AppointmentContainer.
                    AppointmentContainer container = new AppointmentContainer(ktc);
                    reader.ReadTermineSecure(temp, container);
                    this._statusform.Status = string.Format(Sprache.global_readapp_ical, container.Count);
                } 
                else
                {
                    this._statusform.Status = Sprache.global_notsupported + " (" + temp + ")";
                }
            }
            catch (Exception exc)
            {
                this._statusform.Status = string.Format(Sprache.global_readapp_error, exc.Message);
            }
            finally
            {
                this._statusform.HasEnded = true;
            }
        }

        /// <summary>
        /// Runs on a worker thread after the format choice: writes an empty file of that format
        /// locally, then uploads it to the address. Any failure is turned into status text.
        /// </summary>
        private void GenerateEmptyFiles()
        {
            // Uses the same temp path as TestConnect; the connection data comes from the settings,
            // which the bound URL text box keeps up to date.
            string temp = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "tempup.termine");
            LanguageProperties props = LanguageProperties.GetInstance();
            ConnectionData cd = GetCurrentConnectionData();

            try
            {
                if (this._useFormat == "dtxml")
                {
                    this._statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_dt;
                    DeskTimerAppointmentXmlSerializer dtwriter = new DeskTimerAppointmentXmlSerializer();
                    // The empty file is written locally first; WriteUrl then uploads that file.
                    dtwriter.WriteTermineSecure(temp);
                    try
                    {
                        // Relies on _urlFileTransferHelper from TestConnect, which is always set
                        // before the -1 result that leads here.
                        this._urlFileTransferHelper.WriteUrl(cd, temp, this.checkBox_securetransfer.Checked);
                        this._statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_dt_angelegt;
                    } 
                    catch (WebException we)
                    {
                        string statustext = string.Format(Sprache.global_errormessage, we.Message);
                        this._statusform.Status = statustext;
                    }
                } 
                else if (this._useFormat == "ical")
                {
                    this._statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_ical;
                    VEventConnector ical = new VEventConnector(Sprache.ResourceManager);
                    // A null container is passed, which writes the file with no appointments.
                    ical.WriteTermineSecure(temp, null);
                    try
                    {
                        this._urlFileTransferHelper.WriteUrl(cd, temp, this.checkBox_securetransfer.Checked);
                        this._statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_ical_angelegt;
                    }
                    catch (WebException we)
                    {
                        string statustext = string.Format(Sprache.global_errormessage, we.Message);
                        this._statusform.Status = statustext;
                    }

                }            
            } 
            catch (Exception ex)
            {
                this._statusform.Status = string.Format(Sprache.global_errormessage, ex.Message);
            }
            finally
            {
                this._statusform.HasEnded = true;
            }
        }

        /// <summary>
        /// Builds connection data from the stored URL, user and password. Cookies are attached only
        /// when the list is non-empty and a URL exists; each is added for that URL, so a malformed
        /// URL throws from new Uri.
        /// </summary>
        private static ConnectionData GetCurrentConnectionData()
        {
            ConnectionData cd = new ConnectionData { Uri = Settings.Default.syncentry_curl,
                User = Settings.Default.syncentry_cuser,
                Password = Settings.Default.syncentry_cpwd
            };
            if (Settings.Default.CookieList.Count > 0 && cd.Uri != null)
            {
                cd.CookieContainer = new CookieContainer();
                Uri url = new Uri(cd.Uri);
                foreach (Cookie cookie in Settings.Default.CookieList)
                {
                    cd.CookieContainer.Add(url, cookie);
                }
            }
            return cd;
        }

        private void ButtonOkayClick(object sender, EventArgs e)
        {
            String syncHistoryKey = this.textBox_icalurl.Text + "|" + SyncEntrySettingsTransfer.GetSyncSourceId(this.comboBox_syncsource, _syncentrydata);

            // Returns true when the entry may be saved; false keeps the form open, and nothing is
            // saved.
            bool isIDValid = SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(this._syncentrydata, syncHistoryKey);
            if (isIDValid)
            {
                SyncEntrySettingsTransfer.SaveSyncType(this.comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(this.comboBox_syncsource, this._syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(this.comboBox_categoriefilter);
            }
            else
            {
                // Resetting DialogResult to None cancels the close that the button's DialogResult
                // would otherwise cause.
                this.DialogResult = DialogResult.None;
            }

        }

        /// <summary>
        /// Opens the connection data editor modally; it works on the shared settings, so nothing is
        /// passed in or read back here.
        /// </summary>
        private static void ButtonConnectionDataClick(object sender, EventArgs e)
        {
            ConnectionDataPropertyForm dform = new ConnectionDataPropertyForm();
            dform.ShowDialog();
        }

        /// <summary>
        /// Checks the address when the text box loses focus. Unsupported schemes disable OK and
        /// show an error; supported ones refresh the buttons and the direction choices for the new
        /// writability.
        /// </summary>
        private void TextBoxIcalurlLeave(object sender, EventArgs e)
        {
            try
            {
                if (this.textBox_icalurl.Text.Length != 0)
                {
                    // A malformed address throws here and goes to the catch, which shows the error
                    // and moves focus back to the box.
                    Uri icalurl = new Uri(this.textBox_icalurl.Text);
                    if (!UrlFileTransferHelper.IsSupported(icalurl))
                    {
                        button_okay.Enabled = false;
                        LanguageProperties lp = LanguageProperties.GetInstance();
                        string title = lp.GetString("error_title", "global");
                        MessageBox.Show(string.Format(Sprache.notsupported, icalurl.Scheme), title);
                    } 
                    else
                    {
                        SetOkayButton();
                        bool readOnlySource = true;
                        if (UrlFileTransferHelper.IsWritable(icalurl))
                        { 
                            readOnlySource = false;
                        }
                        SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", _syncentrydata, readOnlySource, false);
                    }
                }
                else
                {
                    // Empty text is not an error: SetOkayButton disables both OK and test.
                    SetOkayButton();
                }
                EnableSecureTransfer();
            } 
            catch (Exception ex)
            {
                // Fehlermeldung anzeigen
                LanguageProperties lp = LanguageProperties.GetInstance();
                string msg = lp.GetString("errorurl", "urlsync");
                string title = lp.GetString("error_title", "global");
                MessageBox.Show(string.Format(msg, ex.Message), title);

                textBox_icalurl.Focus();
                this.button_okay.Enabled = false;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Category replacements can be edited only when the sync direction index is 0 or 1; for
        /// any other index, including -1 with nothing selected, the info box is shown and all three
        /// buttons are disabled.
        /// </summary>
        private void EnableAutokategorie()
        {
            int selindex = this.comboBox_syncrichtung.SelectedIndex;
            bool enable = (selindex == 0 || selindex == 1);
            this.infobox_modify.Visible = !enable;
            if (enable)
            {
                System.Windows.Forms.ListView.SelectedListViewItemCollection selection = this.listView_switchkategorien.SelectedItems;

                // Edit and clear need a selected row; add needs none.
                bool selected = (selection.Count > 0);
                button_clear.Enabled = selected;
                button_edit.Enabled = selected;
                button_add.Enabled = true;
            }
            else
            {
                button_add.Enabled = false;
                button_clear.Enabled = false;
                button_edit.Enabled = false;
            }
		}

        private void CheckBoxOldCheckedChanged(object sender, EventArgs e)
        {
            EnablePastDays();
        }

        /// <summary>
        /// The past-days count applies only while the past-appointments box is checked.
        /// </summary>
        private void EnablePastDays()
        {
            this.numericUpDown_pastDays.Enabled = this.checkBox_old.Checked;
        }

        private void ComboBoxSyncrichtungSelectedIndexChanged(object sender, EventArgs e)
        {
            EnableAutokategorie();
        }

        /// <summary>
        /// Sets the two buttons by case. Empty URL: both off. Unsupported scheme: both off.
        /// Supported but empty name: test on, OK off. Otherwise both on. An invalid URL throws from
        /// new Uri, so callers catch it.
        /// </summary>
        private void SetOkayButton()
        {
            bool enable = true;
            bool testButton = true;
            if (textBox_icalurl.Text.Length == 0)
            {
                enable = false;
                testButton = false;
            } 
            else
            {
                Uri icalurl = new Uri(this.textBox_icalurl.Text);
                if (!UrlFileTransferHelper.IsSupported(icalurl))
                {
                    enable = false;
                    testButton = false;
                } 
                else if (this.textBox_name.Text.Length == 0)
                {
                    enable = false;
                }
            }
            button_testconnect.Enabled = testButton;
            button_okay.Enabled = enable;
        }

        /// <summary>
        /// Changing the source rebuilds the direction choices from the stored URL's writability, as
        /// the constructor does; a malformed URL disables OK.
        /// </summary>
        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                bool readOnlySource = true;
                if (global::DeskConnect.Properties.Settings.Default.syncentry_curl != null &&
                    UrlFileTransferHelper.IsWritable(new Uri(global::DeskConnect.Properties.Settings.Default.syncentry_curl)))
                {
                    readOnlySource = false;
                }
                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", _syncentrydata, readOnlySource, false);
            }
            catch (Exception)
            {
                button_okay.Enabled = false;
            }
		}

        /// <summary>
        /// Opens the help topic for the selected tab. The designer adds four pages at indexes 0 to
        /// 3 in the order connection, filter, modification, expert; an index with no case opens no
        /// help.
        /// </summary>
        private void ButtonHelpClick(object sender, EventArgs e)
        {
            string topic;

            int tabindex = this.tabControl1.SelectedIndex;
            switch (tabindex)
            {
                case 0:
                    topic = "verbindung3.htm";
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, topic);
                    break;
                case 1:
                    topic = "syncfilter3.htm";
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, topic);
                    break;
                case 2:
                    topic = "modifizierung3.htm";
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, topic);
                    break;
                case 3:
                    topic = "erweitert3.htm";
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, topic);
                    break;
                case 4:
                    topic = "timer3.htm";
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, topic);
                    break;
            }
		}

        /// <summary>
        /// A null argument opens the condition dialog for a new entry. The list is created on first
        /// use and the result is appended, so it becomes the last row after the refresh.
        /// </summary>
        private void ButtonAddClick(object sender, EventArgs e)
        {
            KategorieReplaceConditionForm form = new KategorieReplaceConditionForm(null);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                if (Settings.Default.KategorieReplaceConditionList == null)
                {
                    Settings.Default.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                }
                Settings.Default.KategorieReplaceConditionList.AddLast(form.KategorieReplaceCondition);
                RefreshConditionList();
            }
        }

        /// <summary>
        /// ListView rows are built in list order, so the selected row's Index is the position of
        /// its condition. Example: the third row has Index 2, the loop counts 0, 1, 2 and picks the
        /// third condition.
        /// </summary>
        private void ButtonEditClick(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selection = this.listView_switchkategorien.SelectedItems;

            if (selection.Count == 0)
            {
                MessageBox.Show(Sprache.NoElementSelected, Sprache.NoElementSelected_Title);
                return;
            }

            System.Collections.IEnumerator selectenum = selection.GetEnumerator();
            selectenum.MoveNext();
            // MultiSelect is off, so the first selected item is the only one.
            System.Windows.Forms.ListViewItem itemsel = (System.Windows.Forms.ListViewItem)selectenum.Current;

            KategorieReplaceCondition selcond = null;
            int i = 0;
            foreach (KategorieReplaceCondition condition in Settings.Default.KategorieReplaceConditionList)
            {
                if (itemsel != null)
                {
                    if (i == itemsel.Index)
                    {
                        selcond = condition;
                        break;
                    }
                    i++;
                }
            }
            if (selcond != null)
            {
                KategorieReplaceConditionForm form = new KategorieReplaceConditionForm(selcond);
                if (form.ShowDialog(this) == DialogResult.OK) 
                {
                    if (Settings.Default.KategorieReplaceConditionList == null)
                    {
                        Settings.Default.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                    }
                    // The dialog's result is passed to Create on the existing entry, so the entry
                    // keeps its place in the list.
                    selcond.Create(form.KategorieReplaceCondition);
                    RefreshConditionList();
                }
            }
        }

        /// <summary>
        /// Removes the condition at the selected row's position, found by the same counting as in
        /// ButtonEditClick.
        /// </summary>
        private void ButtonClearClick(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selection = this.listView_switchkategorien.SelectedItems;

            if (selection.Count == 0)
            {
                MessageBox.Show(Sprache.NoElementSelectedClear, Sprache.NoElementSelected_Title);
                return;
            }

            System.Collections.IEnumerator selectenum = selection.GetEnumerator();
            selectenum.MoveNext();
            System.Windows.Forms.ListViewItem itemsel = (System.Windows.Forms.ListViewItem)selectenum.Current;

            int i = 0;
            foreach (KategorieReplaceCondition selcond in Settings.Default.KategorieReplaceConditionList)
            {
                if (itemsel != null)
                {
                    if (i == itemsel.Index)
                    {
                        // Removing while enumerating is followed at once by break, so the
                        // enumerator is not advanced after the list changed.
                        // LinkedList.Remove(value) removes the first node equal to that value.
                        Settings.Default.KategorieReplaceConditionList.Remove(selcond);
                        break;
                    }
                    i++;
                }
            }

            RefreshConditionList();
        }

        /// <summary>
        /// Rebuilds every row from the settings list in order, which keeps row indexes matched to
        /// list positions; a null list gives an empty view.
        /// </summary>
        private void RefreshConditionList()
        {
            this.listView_switchkategorien.Items.Clear();
            if (Settings.Default.KategorieReplaceConditionList != null)
            {
                foreach (KategorieReplaceCondition condition in Settings.Default.KategorieReplaceConditionList)
                {
                    System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                    // Empty names and values get placeholder text, so an empty search text or
                    // empty target still shows as a row.
                    item.Text = string.IsNullOrEmpty(condition.Name) ? "{alle Einträge}" : condition.Name;
                    item.SubItems.Add(string.IsNullOrEmpty(condition.Value) ? "{Kategorie löschen}" : condition.Value);
                    this.listView_switchkategorien.Items.Add(item);
                }
            }

            // Clearing the items drops the selection, so the button states are recalculated.
            EnableAutokategorie();
        }

        /// <summary>
        /// The dialog opens on the stored colour; only OK writes the new one to the settings and
        /// repaints the colour button.
        /// </summary>
        private void ButtonColorClick(object sender, EventArgs e)
        {
            this.colorDialog1.AllowFullOpen = true;
            this.colorDialog1.FullOpen = true;
            this.colorDialog1.AnyColor = true;
            this.colorDialog1.Color = Settings.Default.syncentry_farbe;
            DialogResult dr = this.colorDialog1.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // eine Farbe wurde ausgewählt
                Settings.Default.syncentry_farbe = this.colorDialog1.Color;
                ShowColor();
            }            
		}

        /// <summary>
        /// The button's background serves as the colour preview.
        /// </summary>
        private void ShowColor()
        {
            this.button_color.BackColor = Settings.Default.syncentry_farbe;
        }

        private void ListViewSwitchkategorienSelectedIndexChanged(object sender, EventArgs e)
        {
            this.EnableAutokategorie();
        }

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; disposing is false when called from
			// the finalizer, and then managed objects are left alone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Die benötigte Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppUrlSyncPropertyForm));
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
            this.groupBox_icalurl = new System.Windows.Forms.GroupBox();
            this.checkBox_securetransfer = new System.Windows.Forms.CheckBox();
            this.button_connectionData = new System.Windows.Forms.Button();
            this.button_testconnect = new System.Windows.Forms.Button();
            this.textBox_icalurl = new System.Windows.Forms.TextBox();
            this.label_icalurl = new System.Windows.Forms.Label();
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
            this.groupBox_icalurl.SuspendLayout();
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
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_icalurl);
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
            // 
            // groupBox_icalurl
            // 
            this.groupBox_icalurl.Controls.Add(this.checkBox_securetransfer);
            this.groupBox_icalurl.Controls.Add(this.button_connectionData);
            this.groupBox_icalurl.Controls.Add(this.button_testconnect);
            this.groupBox_icalurl.Controls.Add(this.textBox_icalurl);
            this.groupBox_icalurl.Controls.Add(this.label_icalurl);
            this.groupBox_icalurl.Location = new System.Drawing.Point(6, 109);
            this.groupBox_icalurl.Name = "groupBox_icalurl";
            this.groupBox_icalurl.Size = new System.Drawing.Size(311, 130);
            this.groupBox_icalurl.TabIndex = 15;
            this.groupBox_icalurl.TabStop = false;
            this.groupBox_icalurl.Text = "ICalendar URL";
            // 
            // checkBox_securetransfer
            // 
            this.checkBox_securetransfer.AutoSize = true;
            this.checkBox_securetransfer.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securetransfer;
            this.checkBox_securetransfer.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securetransfer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_securetransfer.Enabled = false;
            this.checkBox_securetransfer.Location = new System.Drawing.Point(10, 107);
            this.checkBox_securetransfer.Name = "checkBox_securetransfer";
            this.checkBox_securetransfer.Size = new System.Drawing.Size(171, 17);
            this.checkBox_securetransfer.TabIndex = 9;
            this.checkBox_securetransfer.Text = "sichere Übertragung aktivieren";
            this.checkBox_securetransfer.UseVisualStyleBackColor = true;
            // 
            // button_connectionData
            // 
            this.button_connectionData.AutoSize = true;
            this.button_connectionData.Location = new System.Drawing.Point(149, 70);
            this.button_connectionData.Name = "button_connectionData";
            this.button_connectionData.Size = new System.Drawing.Size(150, 24);
            this.button_connectionData.TabIndex = 8;
            this.button_connectionData.Text = "Verbindungsdaten";
            this.button_connectionData.UseVisualStyleBackColor = true;
            this.button_connectionData.Click += new System.EventHandler(ButtonConnectionDataClick);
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
            // textBox_icalurl
            // 
            this.textBox_icalurl.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_curl", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_icalurl.Location = new System.Drawing.Point(10, 38);
            this.textBox_icalurl.Name = "textBox_icalurl";
            this.textBox_icalurl.Size = new System.Drawing.Size(289, 20);
            this.textBox_icalurl.TabIndex = 6;
            this.textBox_icalurl.Text = global::DeskConnect.Properties.Settings.Default.syncentry_curl;
            this.textBox_icalurl.Leave += new System.EventHandler(this.TextBoxIcalurlLeave);
            // 
            // label_icalurl
            // 
            this.label_icalurl.AutoSize = true;
            this.label_icalurl.Location = new System.Drawing.Point(7, 22);
            this.label_icalurl.Name = "label_icalurl";
            this.label_icalurl.Size = new System.Drawing.Size(29, 13);
            this.label_icalurl.TabIndex = 5;
            this.label_icalurl.Text = "URL";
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
            this.label_zaehlung.Text = "Termine aus den folgenden Kategorien werden mit aktivierter Terminzählung übernom" +
                "men";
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
            // AppUrlSyncPropertyForm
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
            this.Name = "AppUrlSyncPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronisierung mit einer Url";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_icalurl.ResumeLayout(false);
            this.groupBox_icalurl.PerformLayout();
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

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button button_okay;

		private System.Windows.Forms.Button button_abbruch;

		private System.Windows.Forms.TabControl tabControl1;

		private System.Windows.Forms.TabPage tabPage_syncprop_connection;

		private System.Windows.Forms.GroupBox groupBox_syncname;

		private System.Windows.Forms.Label label_name;

		private System.Windows.Forms.TextBox textBox_name;

		private System.Windows.Forms.GroupBox groupBox_icalurl;

		private System.Windows.Forms.Button button_connectionData;

		private System.Windows.Forms.Button button_testconnect;

		/// <summary>
		/// Bound to syncentry_curl, so GetCurrentConnectionData and the constructor read what the
		/// user typed from the settings rather than from this box.
		/// </summary>
		private System.Windows.Forms.TextBox textBox_icalurl;

		private System.Windows.Forms.Label label_icalurl;

		private System.Windows.Forms.TabPage tabPage_syncprop_sync;

		private System.Windows.Forms.CheckBox checkBox_old;

		private System.Windows.Forms.GroupBox groupBox_notsync;

		private System.Windows.Forms.CheckBox checkBox_notprivat;

		private System.Windows.Forms.CheckBox checkBox_privat;

		private System.Windows.Forms.TabPage tabPage_syncprop_expert;
        private System.Windows.Forms.GroupBox groupBox_syncsource;
        private System.Windows.Forms.ComboBox comboBox_syncsource;
        private System.Windows.Forms.GroupBox groupBox_syncrichtung;
        /// <summary>
        /// Its SelectedIndex controls whether the category replacement buttons on the modification
        /// tab are usable.
        /// </summary>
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
        /// <summary>
        /// Single-selection details view; row order mirrors KategorieReplaceConditionList, which
        /// edit and clear rely on.
        /// </summary>
        private System.Windows.Forms.ListView listView_switchkategorien;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label_farbe;
        private System.Windows.Forms.Button button_color;
        private System.Windows.Forms.ColorDialog colorDialog1;
        /// <summary>
        /// Starts disabled in the designer; EnableSecureTransfer enables it only for ftp addresses.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox_securetransfer;

		#endregion
    } // AppUrlSyncPropertyForm

} // DeskConnect.SyncFormulare.UrlSync
