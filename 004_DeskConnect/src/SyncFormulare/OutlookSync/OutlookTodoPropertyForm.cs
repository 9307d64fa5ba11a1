/*
 * Edits the settings of one Outlook task sync entry. Most fields are bound to Settings.Default, so
 * typing in the dialog changes the settings at once, and the handlers here read those settings
 * back. The constructor fills the combo boxes from the entry. The test button runs TestConnect on
 * a worker thread while a status dialog blocks the UI. The folder button opens a chooser and
 * writes its result into the settings. SetOkayButton keeps OK and test enabled only while the
 * folder and name fields are filled, and ButtonOkayClick saves the combo choices or keeps the
 * dialog open.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeskConnect.basedata;
using DeskConnect.GoogleSync;
using DeskConnect.Helper;
using DeskConnect.items.connector.outlook;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.Utils;
using log4net;

namespace DeskConnect.SyncFormulare.OutlookSync {
    public partial class OutlookTodoPropertyForm : Form {
        /// <summary>
        /// Sync entry being edited; passed to the sync type, source and history helpers so they can
        /// read and store per-entry values.
        /// </summary>
        private readonly SyncEntryDataTodoOutlook _syncentrydata;

        private static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Status dialog shared between the UI thread, which shows it modally, and the TestConnect
        /// worker, which writes Status and HasEnded to it.
        /// </summary>
        private TestConnectionStatus _statusform;

        /// <summary>
        /// The steps must run in this order: InitializeComponent creates the controls, and only
        /// then can the form be localized, the timer page added, tooltips set and combos filled.
        /// </summary>
        public OutlookTodoPropertyForm(SyncEntryDataTodoOutlook syncentrydata) {
            _syncentrydata = syncentrydata;

            InitializeComponent();

            // get language properties
            LanguageProperties properties = LanguageProperties.GetInstance();
            // Placed before the timer page is added, so only the designer pages go through this
            // call.
            properties.localizeForm(this, "outlooktodosync", null);

            // add timer property page
            PropertyFormHelper.AddTimerPage(tabControl1);

            // add tooltip initializations
            PropertyFormHelper.initInfoTooltips(this, tabControl1, Sprache.ResourceManager, toolTip1);

            // init combo boxes
            SyncEntrySettingsTransfer.InitializeSyncType(
                comboBox_syncrichtung,
                comboBox_syncsource,
                "Outlook",
                syncentrydata,
                false,
                false);
            // The category filter combo is filled for the task entry type, so its choice belongs
            // to this entry.
            SyncEntrySettingsTransfer.InitializeCategoryFilter(
                comboBox_categoriefilter,
                syncentrydata,
                (int)SyncEntryType.Todo);

            // init enabling buttons
            SetOkayButton();
        }

        /// <summary>
        /// The status form must exist before the thread starts, because TestConnect writes to it
        /// right away. ShowDialog blocks until the user closes it; the worker only sets HasEnded.
        /// </summary>
        private void ButtonTestconnectClick(object sender, EventArgs e) {
            try {
                _statusform = new TestConnectionStatus {Text = Sprache.global_readtodo_title, HasEnded = false};
                Thread thread = new Thread(TestConnect) {Name = "Outlooktodo - testConnect"};
                thread.Start();
                Settings.Default.ThreadManager.AddThread(thread);
                _statusform.ShowDialog();
            }
            catch (Exception ex) {
                Log.Error("Fehler beim Verbindungtest", ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It points the connector at the stored folder, reads the tasks
        /// through the current filter and reports the count. If the stored folder cannot be set, it
        /// falls back to Outlook's default folder and overwrites the three folder settings. Each
        /// failure ends the status dialog with the error message.
        /// </summary>
        private void TestConnect() {
            OutlookTodoConnector outlookconnect = null;
            try {
                _statusform.Status = Sprache.outlooksync_1;

                bool usedefault = false;

                OutlookTodoConnector connect = new OutlookTodoConnector(Sprache.ResourceManager);
                connect.Status = _statusform;
                connect.DisableSecurityCheck = Settings.Default.syncentry_securitycheck;
                outlookconnect = connect;
                try {
                    // falls noch nichts im Property steht, dann muss auch nichts darin gesetzt werden.
                    if (Settings.Default.syncentry_folderid != null) {
                        // Only built when a folder id is stored; the store id goes along so the
                        // folder can be found in the right store.
                        CalendarFolderInfo info = new CalendarFolderInfo
                                                      {
                                                          EntryId = Settings.Default.syncentry_folderid,
                                                          Name = Settings.Default.syncentry_foldername,
                                                          StoreId = Settings.Default.syncentry_storeid
                                                      };
                        outlookconnect.Folder = info;
                    }
                }
                catch (Exception ex) {
                    // A stored folder that can no longer be set is replaced by the default folder;
                    // usedefault then picks the other message text below.
                    if (Settings.Default.syncentry_folderid != null) {
                        usedefault = true;
                        try {
                            // Wenn das geändert wurde muss der Defaultfolder gesetzt sein.
                            outlookconnect.Folder = null;

                            CalendarFolderInfo info = outlookconnect.DefaultFolder;

                            // These writes change the bound folder settings from this worker
                            // thread.
                            Settings.Default.syncentry_folderid = info.EntryId;
                            Settings.Default.syncentry_foldername = info.Name;
                            Settings.Default.syncentry_storeid = info.StoreId;
                        }
                        catch (Exception ex2) {
                            _statusform.HasEnded = true;
                            _statusform.Status = ex2.Message;
                            MessageHelper.ShowError(ex2, "outlooksync");
                            // This early return, and the one below, still run the outer finally,
                            // so the connector is disconnected, but the BeginInvoke at the end is
                            // skipped.
                            return;
                        }
                    }
                    else {
                        _statusform.HasEnded = true;
                        _statusform.Status = ex.Message;
                        MessageHelper.ShowError(ex, "outlooksync");
                        return;
                    }
                }

                _statusform.Status = Sprache.outlooksync_t2;
                try {
                    KategorieContainer kategorieContainer = new KategorieContainer();
                    TodoContainer todos = new TodoContainer(kategorieContainer);
                    SyncFilter filter = new SyncFilter();
                    // The filter is filled from the current settings, so the count reflects the
                    // dialog's unsaved filter choices.
                    SyncFilterSettingsTransfer.TransferFromSettings(filter);
                    outlookconnect.SyncFilter = filter;
                    outlookconnect.ReadAufgaben("default", todos, kategorieContainer);
                    _statusform.Status = string.Format(
                        usedefault
                            ? Sprache.global_readtodooutlooksp
                            : Sprache.global_readtodo,
                        todos.Count);
                }
                catch (Exception ex) {
                    _statusform.Status = ex.Message;
                }
                finally {
                    // Always lets the status dialog know the test is over, whether the read worked
                    // or failed.
                    _statusform.HasEnded = true;
                }
            }
            catch (Exception ex) {
                Log.Error("Fehler beim Verbindungtest", ex);
                _statusform.Status = ex.Message;
                _statusform.HasEnded = true;
            }
            finally {
                if (outlookconnect != null) {
                    outlookconnect.Disconnect();
                }
            }
            // Queued on the UI thread, because the folder settings may have changed and controls
            // must not be touched from this thread.
            BeginInvoke(new MethodInvoker(SetOkayButton));
        }

        /// <summary>
        /// button_okay carries DialogResult.OK, so the form closes after this handler unless
        /// DialogResult is set back to None.
        /// </summary>
        private void ButtonOkayClick(object sender, EventArgs e) {
            // The key joins folder id, store id and selected source id with '|'; for example F1,
            // S1 and 2 give "F1|S1|2". The helper compares it with the entry's stored key.
            string syncHistoryKey = Settings.Default.syncentry_folderid + "|" +
                            Settings.Default.syncentry_storeid + "|" +
                            SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);

            // Test auf Historie
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, syncHistoryKey)) {
                // The three combos are not data bound, so their choices are saved only here, on
                // confirmation.
                SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
            }
            else {
                // Abbrechen falls der User das nicht will.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Opens the folder chooser. If a folder is stored, the connector is first pointed at it
        /// and connected; a failure there is only logged and the chooser still opens. Without a
        /// stored folder, a failure shows an error and ends the handler.
        /// </summary>
        private void Button1Click(object sender, EventArgs e) {
            OutlookTodoConnector outlookconnect = null;
            SelectOutlookCalendar choosecalendar = new SelectOutlookCalendar();
            try {
                OutlookTodoConnector connect = new OutlookTodoConnector(Sprache.ResourceManager);
                connect.Status = _statusform;
                connect.DisableSecurityCheck = Settings.Default.syncentry_securitycheck;
                outlookconnect = connect;
                // falls noch nichts im Property steht, dann muss auch nichts darin gesetzt werden.
                if (Settings.Default.syncentry_folderid != null) {
                    CalendarFolderInfo info = new CalendarFolderInfo
                                                  {
                                                      EntryId = Settings.Default.syncentry_folderid,
                                                      Name = Settings.Default.syncentry_foldername
                                                  };
                    outlookconnect.Folder = info;
                    outlookconnect.InitializeConnect();
                }
            }
            catch (Exception ex) {
                Log.Error("Fehler beim Zugriff auf Outlook", ex);
                if (Settings.Default.syncentry_folderid != null) {
                    Log.Error( "Verbindung mit Originalordner fehlgeschlagen.");
                }
                else {
                    MessageHelper.ShowError(ex, "outlooksync");
                    return;
                }
                
            }


            // The chooser starts from the current folder settings and receives the connector,
            // which may still be null if its constructor threw.
            choosecalendar.OutlookTodoConnector = outlookconnect;
            choosecalendar.CalendarID = Settings.Default.syncentry_folderid;
            choosecalendar.CalendarName = Settings.Default.syncentry_foldername;
            choosecalendar.StoreID = Settings.Default.syncentry_storeid;

            if (choosecalendar.ShowDialog(this) == DialogResult.OK) {
                Properties.Settings.Default.syncentry_foldername = choosecalendar.CalendarName;
                Properties.Settings.Default.syncentry_folderid = choosecalendar.CalendarID;
                Properties.Settings.Default.syncentry_storeid = choosecalendar.StoreID;
                // Mono's binding does not follow the settings' PropertyChanged, so the box reads the name again.
                textBox1.DataBindings["Text"].ReadValue();
            }
            // Runs even when the chooser is cancelled, so the buttons match the folder text.
            SetOkayButton();
        }

        /// <summary>
        /// OK needs both a folder and a name. The test button needs only the folder, because
        /// TestConnect does not use the name.
        /// </summary>
        private void SetOkayButton() {
            bool buttonstatus = true;
            // not ok, wenn Ordner nicht angegeben
            if (textBox1.Text.Length == 0) {
                buttonstatus = false;
            }
                // not ok, wenn name nicht angegeben
            else if (textBox_name.Text.Length == 0) {
                buttonstatus = false;
            }

            // The test button's state is set separately from OK; an empty name disables OK but not
            // the test.
            button_testconnect.Enabled = (textBox1.Text.Length > 0);
            button_okay.Enabled = buttonstatus;
        }

        /// <summary>
        /// The name box has no TextChanged handler, so the buttons are refreshed only when focus
        /// leaves it.
        /// </summary>
        private void TextBoxNameLeave(object sender, EventArgs e) {
            SetOkayButton();
        }

        /// <summary>
        /// Refills the direction combo with the same arguments as the constructor, so the
        /// directions on offer follow the selected source.
        /// </summary>
        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e) {
            SyncEntrySettingsTransfer.InitializeSyncType(
                comboBox_syncrichtung,
                comboBox_syncsource,
                "Outlook",
                _syncentrydata,
                false,
                false);
        }

        /// <summary>
        /// Chooses a help page by tab index. Indices 0 to 2 are the designer's tabs; index 3 is the
        /// page added in the constructor. Any other index shows nothing.
        /// </summary>
        private void ButtonHelpClick(object sender, EventArgs e) {
            int index = tabControl1.SelectedIndex;
            switch (index)
            {
                case 0:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "verbindung6.htm");
                    break;
                case 1:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter6.htm");
                    break;
                case 2:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "erweitert6.htm");
                    break;
                case 3:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "timer6.htm");
                    break;
            }
        }
    }
}
