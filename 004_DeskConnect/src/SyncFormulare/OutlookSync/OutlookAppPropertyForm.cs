/*
 * Lets the user edit one Outlook sync entry, whose values live in Settings.Default. Most controls
 * are bound to those settings in the designer, so this code handles the rest: choosing the
 * calendar folder, a connection test, the category replace list, the color swatch, and which
 * buttons are enabled. The connection test runs on a worker thread while a modal status dialog is
 * open; the two share the _statusform field, and the worker hands SetOkayButton back to the UI
 * thread when it ends. The replace conditions are a LinkedList in settings, and the list view is
 * rebuilt from it in list order, so a row index is also a list position.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using log4net;
using DeskConnect.basedata;
using DeskConnect.Helper;
using DeskConnect.items.connector.outlook;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.Utils;

namespace DeskConnect.SyncFormulare.OutlookSync {
    public partial class OutlookAppPropertyForm : Form {
        /// <summary>
        /// The sync entry is stored before InitializeComponent so the handlers and the
        /// SyncEntrySettingsTransfer calls below can use it. The direction and source combos are
        /// filled before the enabling methods run, because EnableAutokategorie reads
        /// comboBox_syncrichtung.SelectedIndex.
        /// </summary>
        public OutlookAppPropertyForm(SyncEntryDataAppOutlook syncentrydata) {
            _syncentrydata = syncentrydata;
            InitializeComponent();
            LanguageProperties LP = LanguageProperties.GetInstance();
            LP.localizeForm(this, "outlooksync", null);
            // Neue TimerPage-Seite hinzufügen
            PropertyFormHelper.AddTimerPage(tabControl1);

            // Tooltip-Texte initialisieren
            PropertyFormHelper.initInfoTooltips(this, tabControl1, global::DeskConnect.Properties.Sprache.ResourceManager, toolTip1);

            //init SyncType
            SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Outlook", syncentrydata, false, false);

            //init Category filter
            SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata);

            // Sets the first enabled states from the bound values. RefreshConditionList fills the
            // list view and calls EnableAutokategorie again, which now sees the loaded rows.
            EnablePastDays();
            EnableAutokategorie();
            SetOkayButton();
            RefreshConditionList();

            ShowColor();
        }

        /// <summary>
        /// _statusform must be assigned before the thread starts, because TestConnect writes to it.
        /// ShowDialog blocks this handler while the worker runs, and the worker reports progress by
        /// setting Status and HasEnded on the dialog.
        /// </summary>
        private void ButtonTestconnectClick(object sender, EventArgs e) {
            try {
                _statusform = new TestConnectionStatus();
                _statusform.Text = Sprache.global_readapp_title;
                _statusform.HasEnded = false;

                Thread t = new Thread(TestConnect);
                t.Name = "Outlookapp - testConnect";
                t.Start();
                // Registering the thread lets the application's ThreadManager keep track of it.
                Settings.Default.ThreadManager.AddThread(t);

                _statusform.ShowDialog();
            } catch (Exception ex) {
                Log.Error("Fehler beim Verbindungtest", ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread and works in three stages: bind the stored folder, read
        /// appointments with the current filter settings, and report the result on the status
        /// dialog. Paths that fail while binding the folder set HasEnded, show the error and return
        /// early.
        /// </summary>
        private void TestConnect() {
            OutlookAppointmentConnector outlookApp = null;
            try {
                _statusform.Status = Sprache.outlooksync_1;
                bool defaultFolderSet = false;
                outlookApp = new OutlookAppointmentConnector(Sprache.ResourceManager)
                    {
                        Status = this._statusform,
                        DisableSecurityCheck = Settings.Default.syncentry_securitycheck
                    };
                // A stored folder id means the user chose a folder before, so the connector is
                // pointed at that folder with its name and store id.
                try {
                    if (Settings.Default.syncentry_folderid != null) {
                        CalendarFolderInfo source = new CalendarFolderInfo();
                        source.EntryId = Settings.Default.syncentry_folderid;
                        source.Name = Settings.Default.syncentry_foldername;
                        source.StoreId = Settings.Default.syncentry_storeid;
                        outlookApp.Folder = source;
                    }
                } catch (Exception ex) {
                    // If binding the stored folder fails, the test falls back to Outlook's default
                    // folder and writes that folder's id, name and store id into the settings.
                    // defaultFolderSet later selects a different result message. If even the
                    // default folder fails, the error is shown and the test ends.
                    if (Settings.Default.syncentry_folderid != null) {
                        defaultFolderSet = true;
                        try {
                            outlookApp.Folder = null;
                            CalendarFolderInfo defcal = outlookApp.DefaultFolder;
                            Settings.Default.syncentry_folderid = defcal.EntryId;
                            Settings.Default.syncentry_foldername = defcal.Name;
                            Settings.Default.syncentry_storeid = defcal.StoreId;
                        } catch (Exception ex2) {
                            this._statusform.HasEnded = true;
                            this._statusform.Status = ex2.Message;
                            MessageHelper.ShowError(ex2, "outlooksync");
                            return;
                        }
                    } else {
                        this._statusform.HasEnded = true;
                        this._statusform.Status = ex.Message;
                        MessageHelper.ShowError(ex, "outlooksync");
                        return;
                    }
                }

                this._statusform.Status = Sprache.outlooksync_2;


                try {

                    // The appointments are read into fresh, empty containers, so only the count is
                    // kept. The filter is built from the current settings, so the count reflects
                    // the filter options on the SyncFilter tab.
                    KategorieContainer cat = new KategorieContainer();
                    AppointmentContainer cont = new AppointmentContainer(cat);

                    // Setze Filter-Optionen

                    SyncFilter filter = new SyncFilter();
                    SyncFilterSettingsTransfer.TransferFromSettings(filter);
                    outlookApp.SyncFilter = filter;

                    outlookApp.ReadTermine("default", cont, cat);
                    // For example, 12 appointments read after a fallback to the default folder
                    // produce outlooksync_3b formatted with 12.
                    _statusform.Status = String.Format(defaultFolderSet ? Sprache.outlooksync_3b : Sprache.outlooksync_3a, cont.Count);
                } catch (Exception exc) {
                    // A read error is only shown as status text. It is not logged, and the test
                    // still ends normally.
                    _statusform.Status = exc.Message;
                }
                _statusform.HasEnded = true;
            } catch (Exception ex) {
                Log.Error("Fehler beim Verbindungtest", ex);
                _statusform.Status = ex.Message;
                _statusform.HasEnded = true;
            } finally {
                // Disconnect also runs on the early returns above.
                if (outlookApp != null) {
                    outlookApp.Disconnect();
                }
            }
            // SetOkayButton touches controls, so it is queued on the UI thread. BeginInvoke does
            // this without blocking the worker. The early returns skip this line.
            BeginInvoke((MethodInvoker)SetOkayButton);
        }

        private void ButtonOkayClick(object sender, EventArgs e) {
            // The key joins folder id, store id and source id with "|", for example "A|B|C". It is
            // passed to QueryIfSyncHistoryKeyChanged together with the entry.
            string syncKey = Settings.Default.syncentry_folderid + "|" + Settings.Default.syncentry_storeid + "|" + SyncEntrySettingsTransfer.GetSyncSourceId(this.comboBox_syncsource, _syncentrydata);
            // Only the combo selections are saved here. The other fields are already written to
            // the settings by their bindings.
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, syncKey)) {
                SyncEntrySettingsTransfer.SaveSyncType(this.comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(this.comboBox_syncsource, _syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(this.comboBox_categoriefilter);
            } else {
                // button_okay has DialogResult.OK, so clicking it would close the form. Setting
                // None keeps the form open when the query returns false.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Opens the folder chooser. If a folder is already stored, the chooser gets a connector
        /// that is already connected to it. If connecting to the stored folder fails, the error is
        /// only logged and the chooser still opens. If no folder is stored and the connector cannot
        /// be created, the error is shown and the chooser is not opened.
        /// </summary>
        private void Button1Click(object sender, EventArgs e) {
            OutlookAppointmentConnector outlookApp = null;
            DeskConnect.GoogleSync.SelectOutlookCalendar calendarForm = new DeskConnect.GoogleSync.SelectOutlookCalendar();
            try {
                outlookApp = new OutlookAppointmentConnector(Sprache.ResourceManager)
                {
                    Status = this._statusform,
                    DisableSecurityCheck = Settings.Default.syncentry_securitycheck
                };
                //aktuelle Zuordnung holen
                if (Settings.Default.syncentry_folderid != null) {
                    CalendarFolderInfo source = new CalendarFolderInfo();
                    source.EntryId = Settings.Default.syncentry_folderid;
                    source.Name = Settings.Default.syncentry_foldername;
                    source.StoreId = Settings.Default.syncentry_storeid;
                    outlookApp.Folder = source;
                    outlookApp.InitializeConnect();
                }
            } catch (Exception exception) {
                Log.Error("Fehler beim Zugriff auf Outlook", exception);
                if (Settings.Default.syncentry_folderid != null) {
                    Log.Error("Verbindung mit zugewiesenen Ordner fehlgeschlagen.");
                } else {
                    MessageHelper.ShowError(exception, "outlooksync");
                    return;
                }
            }
            calendarForm.OutlookAppointmentConnector = outlookApp;
            calendarForm.CalendarID = Settings.Default.syncentry_folderid;
            calendarForm.CalendarName = Settings.Default.syncentry_foldername;
            calendarForm.StoreID = Settings.Default.syncentry_storeid;
            // The folder's name, id and store id are taken from the chooser only when it returns OK.
            if (calendarForm.ShowDialog(this) == DialogResult.OK) {
                Settings.Default.syncentry_foldername = calendarForm.CalendarName;
                Settings.Default.syncentry_folderid = calendarForm.CalendarID;
                Settings.Default.syncentry_storeid = calendarForm.StoreID;
                // Mono's binding does not follow the settings' PropertyChanged, so the box reads the name again.
                textBox1.DataBindings["Text"].ReadValue();
            }
            // Called on every close of the chooser, because a newly chosen folder name can enable
            // Okay and Test.
            SetOkayButton();
        }

        private void ComboBoxSyncrichtungSelectedIndexChanged(object sender, EventArgs e) {
            EnableAutokategorie();
        }

        /// <summary>
        /// Category replacing is editable only for the bidirectional and onlydesktimer directions.
        /// For any other direction the info image is shown and all three list buttons are disabled.
        /// Edit and Clear also need a selected row, and MultiSelect is off, so there is at most
        /// one.
        /// </summary>
        private void EnableAutokategorie() {
            SyncEntryType type = (SyncEntryType)comboBox_syncrichtung.SelectedIndex;
            if (type == SyncEntryType.bidirectional || type == SyncEntryType.onlydesktimer) {
                infobox_modify.Visible = false;
                System.Windows.Forms.ListView.SelectedListViewItemCollection selected = listView_switchkategorien.SelectedItems;
                bool itemsSelected = (selected.Count != 0);
                button_clear.Enabled = itemsSelected;
                button_edit.Enabled = itemsSelected;
                button_add.Enabled = true;
            } else {
                infobox_modify.Visible = true;
                button_add.Enabled = false;
                button_clear.Enabled = false;
                button_edit.Enabled = false;
            }
        }

        private void CheckBoxOldCheckedChanged(object sender, EventArgs e) {
            EnablePastDays();
        }

        /// <summary>
        /// The past-days count only matters when past appointments are excluded, so it follows
        /// checkBox_old.
        /// </summary>
        private void EnablePastDays() {
            numericUpDown_pastDays.Enabled = checkBox_old.Checked;
        }

        /// <summary>
        /// Okay needs both a folder name and a sync name, while Test needs only the folder. For
        /// example, folder "Kalender" with an empty name gives Okay disabled and Test enabled. The
        /// name box calls this on Leave, so typing alone does not update Okay until focus moves
        /// away.
        /// </summary>
        private void SetOkayButton() {
            bool enable = true;
            if (textBox1.Text.Length == 0) {
                enable = false;
            } else if (textBox_name.Text.Length == 0) {
                enable = false;
            }
            button_okay.Enabled = enable;
            button_testconnect.Enabled = (textBox1.Text.Length > 0);
        }

        private void TextBoxNameLeave(object sender, EventArgs e) {
            SetOkayButton();
        }

        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e) {
            // Changing the source refills the direction combo, since the choices offered for
            // direction depend on the source.
            SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Outlook", _syncentrydata, false, false);
        }

        private void ButtonHelpClick(object sender, EventArgs e) {
            // Tab index 4 is mapped to the timer help page. For any index not listed, no help is
            // shown.
            int t = this.tabControl1.SelectedIndex;
            switch (t) {
                case 0:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "verbindung.htm");
                    break;
                case 1:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter.htm");
                    break;
                case 2:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "modifizierung.htm");
                    break;
                case 3:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "erweitert.htm");
                    break;
                case 4:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "timer.htm");
                    break;
            }
        }

        private void ListViewSwitchkategorienSelectedIndexChanged(object sender, EventArgs e) {
            EnableAutokategorie();
        }

        private void ButtonAddClick(object sender, EventArgs e) {
            // A null argument opens the condition dialog for a new, empty condition.
            KategorieReplaceConditionForm catForm = new KategorieReplaceConditionForm(null);
            if (catForm.ShowDialog(this) == DialogResult.OK) {
                // The list is created on the first add. Appending at the end keeps list order
                // equal to view order after the refresh.
                if (Settings.Default.KategorieReplaceConditionList == null) {
                    Settings.Default.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                }
                Settings.Default.KategorieReplaceConditionList.AddLast(catForm.KategorieReplaceCondition);
                RefreshConditionList();
            }
        }

        private void ButtonEditClick(object sender, EventArgs e) {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selected = listView_switchkategorien.SelectedItems;
            if (selected.Count == 0) {
                MessageBox.Show(Sprache.NoElementSelected, Sprache.NoElementSelected_Title);
                return;
            }
            System.Collections.IEnumerator selEnum = selected.GetEnumerator();
            selEnum.MoveNext();
            ListViewItem item = selEnum.Current as ListViewItem;
            if (item != null) {
                KategorieReplaceCondition kat = null;
                int pos = 0;
                // LinkedList has no indexer, so the list is walked while counting until pos equals
                // the row index. For example, row 2 is the third node. This relies on
                // RefreshConditionList adding rows in list order.
                foreach (KategorieReplaceCondition cat in Settings.Default.KategorieReplaceConditionList) {
                    if (pos == item.Index) {
                        kat = cat;
                        break;
                    }
                    pos++;
                }

                if (kat != null) {
                    KategorieReplaceConditionForm catForm = new KategorieReplaceConditionForm(kat);
                    if (catForm.ShowDialog(this) == DialogResult.OK) {
                        if (Settings.Default.KategorieReplaceConditionList == null) {
                            Settings.Default.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                        }
                        // The dialog's result is copied into the existing node, so the condition
                        // keeps its position in the list.
                        kat.Create(catForm.KategorieReplaceCondition);
                        RefreshConditionList();
                    }
                }
            }
        }

        private void ButtonClearClick(object sender, EventArgs e) {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selected = listView_switchkategorien.SelectedItems;
            if (selected.Count == 0) {
                MessageBox.Show(Sprache.NoElementSelectedClear, Sprache.NoElementSelected_Title);
                return;
            }
            System.Collections.IEnumerator selEnum = selected.GetEnumerator();
            selEnum.MoveNext();
            ListViewItem item = selEnum.Current as ListViewItem;
            if (item != null) {
                int pos = 0;
                // Same position walk as in ButtonEditClick. The loop breaks right after Remove,
                // because continuing a foreach over a LinkedList after changing it throws.
                foreach (KategorieReplaceCondition cat in Settings.Default.KategorieReplaceConditionList) {
                    if (pos == item.Index) {
                        Settings.Default.KategorieReplaceConditionList.Remove(cat);
                        break;
                    }
                    pos++;
                }
                RefreshConditionList();
            }

        }

        private void RefreshConditionList() {
            // Clearing the items drops the selection, so the EnableAutokategorie call at the end
            // disables Edit and Clear until a row is selected again.
            listView_switchkategorien.Items.Clear();
            if (Settings.Default.KategorieReplaceConditionList != null) {
                foreach (KategorieReplaceCondition cat in Settings.Default.KategorieReplaceConditionList) {
                    ListViewItem it = new ListViewItem();
                    // An empty search text is shown as List_allEntries, and an empty target as
                    // "{Kategorie löschen}".
                    it.Text = string.IsNullOrEmpty(cat.Name) ? Sprache.List_allEntries : cat.Name;
                    it.SubItems.Add(string.IsNullOrEmpty(cat.Value) ? "{Kategorie löschen}" : cat.Value);
                    this.listView_switchkategorien.Items.Add(it);
                }
            }
            EnableAutokategorie();
        }

        /// <summary>
        /// Handles the Click event of the button_color control.
        /// </summary>
        private void ButtonColorClick(object sender, EventArgs e) {
            colorDialog1.AllowFullOpen = true;
            colorDialog1.FullOpen = true;
            colorDialog1.AnyColor = true;
            // The dialog opens on the current color. The setting and the swatch change only when
            // the dialog returns OK.
            colorDialog1.Color = Settings.Default.syncentry_farbe;
            if (colorDialog1.ShowDialog(this) == DialogResult.OK) {
                Settings.Default.syncentry_farbe = colorDialog1.Color;
                ShowColor();
            }

        }

        /// <summary>
        /// Shows the color.
        /// </summary>
        private void ShowColor() {
            // The color button's background serves as the swatch for the stored color.
            button_color.BackColor = Settings.Default.syncentry_farbe;
        }

        /// <summary>
        /// Der TeststatusDialog
        /// </summary>
        private TestConnectionStatus _statusform;

        /// <summary>
        /// The logger is named after this form's type, obtained through reflection.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
