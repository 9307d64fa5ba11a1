/*
 * Edits the settings of one sync entry against DeskConnect-Online. Most fields are bound straight
 * to Properties.Settings.Default, so the handlers here mainly keep buttons enabled to match the
 * input and fill the calendar list. Test and create-calendar both run TestConnect on a worker
 * thread while a modal TestConnectionStatus dialog blocks the UI. The worker logs in, rebuilds
 * _calendar from the server reply, can upload an empty appointment file as a new calendar, and
 * logs out. ShowCalendars then moves _calendar into the combo box. Okay writes the chosen calendar
 * and the sync type, source and category filter, but only after SyncEntrySettingsTransfer accepts
 * the changed sync-history key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DeskConnect.Helper;

namespace DeskConnect.SyncFormulare.DeskConnectOnline {
    public partial class AppDcoSyncPropertyForm : Form {
        #region Konstruktor

        /// <summary>
        /// Calendar names from the last successful login, plus any calendar just created.
        /// ShowCalendars turns this list into combo box items.
        /// </summary>
        private readonly List<String> _calendar = new List<String>();
        /// <summary>
        /// Sync entry being edited. It is passed to SyncEntrySettingsTransfer for sync type and
        /// source, and its SecureTransfer flag is used for the upload.
        /// </summary>
        private readonly SyncEntryDataAppDco _syncentrydata;

        /// <summary>
        /// The order matters: InitializeComponent must create the controls before localization and
        /// the extra timer page run. The sync-direction combo must be filled before
        /// EnableAutokategorie reads its SelectedIndex.
        /// </summary>
        public AppDcoSyncPropertyForm(SyncEntryDataAppDco syncentrydata) {
            _syncentrydata = syncentrydata;

            InitializeComponent();

            DeskTimer.Utils.LanguageProperties localMan = DeskTimer.Utils.LanguageProperties.GetInstance();

            localMan.localizeForm(this, "dcosync", null);

            Helper.PropertyFormHelper.AddTimerPage(tabControl1);

            Helper.PropertyFormHelper.initInfoTooltips(this, tabControl1, Properties.Sprache.ResourceManager, toolTip1);

            // If the sync type or category filter cannot be initialized, Okay is disabled instead
            // of letting the exception reach the caller.
            try {
                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DCO", syncentrydata, false, false);
                SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata);
            } catch (Exception) {
                button_okay.Enabled = false;
            }

            EnableAutokategorie();
            EnablePastDays();
            ShowColor();

            RefreshConditionList();

            EnableSecureTransfer();

            textBox_passwort.UseSystemPasswordChar = true;

            // Seeds the list with the saved calendar name so the saved choice shows and can be
            // kept without running a connection test first.
            if (Properties.Settings.Default.syncentry_calname != null) {
                _calendar.Add(Properties.Settings.Default.syncentry_calname);
            }
            ShowCalendars();

            SetOkayButton();

            _testerfolgreich = false;
        }

        #endregion

        /// <summary>
        /// Rebuilds the combo from _calendar, and clearing it also drops the designer's placeholder
        /// item. Selection rules: with _calendar ["default","work"], a saved name "work" selects
        /// index 1; no saved name selects "default" at index 0; a saved name that is not listed
        /// falls back to index 0. If _calendar is empty, only the saved name is shown. If there is
        /// no saved name either, the combo is left empty, SelectedIndex stays -1, and SetOkayButton
        /// keeps Okay disabled.
        /// </summary>
        private void ShowCalendars() {
            comboBox_calendar.Items.Clear();
            if (_calendar.Count != 0) {
                for (int i = 0; i < _calendar.Count; i++) {
                    comboBox_calendar.Items.Add(_calendar[i]);
                    if (_calendar[i] == Properties.Settings.Default.syncentry_calname) {
                        comboBox_calendar.SelectedIndex = i;
                    } else if (_calendar[i] == "default" && Properties.Settings.Default.syncentry_calname == null) {
                        comboBox_calendar.SelectedIndex = i;
                    }
                }
                if (comboBox_calendar.SelectedIndex < 0) {
                    comboBox_calendar.SelectedIndex = 0;
                }
                comboBox_calendar.Enabled = true;
            } else if (Properties.Settings.Default.syncentry_calname != null) {
                comboBox_calendar.Items.Add(Properties.Settings.Default.syncentry_calname);
                comboBox_calendar.SelectedIndex = 0;
                comboBox_calendar.Enabled = true;
            }

            // Creating a calendar needs a session, so the button is enabled only after a
            // successful login.
            button_newcalender.Enabled = _testerfolgreich;
            SetOkayButton();
        }

        private void EnableSecureTransfer() {
            checkBox_securetransfer.Enabled = true;
        }

        /// <summary>
        /// Clearing _testconnectKalendar makes TestConnect only log in and list calendars, without
        /// creating one. ShowDialog blocks until the status form is closed, and the worker then
        /// refreshes the combo with whatever it put into _calendar.
        /// </summary>
        private void ButtonReadicalClick(object sender, EventArgs e) {
            _statusform = new Helper.TestConnectionStatus {
                Text = Properties.Sprache.global_readapp_title,
                HasEnded = false
            };

            _testconnectKalendar = null;

            Thread t = new Thread(TestConnect) {
                Name = "DCOSyncApp - testConnect"
            };
            t.Start();
            // Registers the worker with the application's thread manager so it is tracked with the
            // other background threads.
            Properties.Settings.Default.ThreadManager.AddThread(t);

            _statusform.ShowDialog();

            ShowCalendars();
        }

        /// <summary>
        /// Worker-thread body shared by the test and create-calendar buttons. It reports progress
        /// only through _statusform.Status and sets HasEnded in finally, so the dialog is told the
        /// work ended whatever the outcome. It logs in, parses the calendar list, can post an empty
        /// calendar, and logs out with the session id.
        /// </summary>
        private void TestConnect() {
            try {
                Helper.ConnectionData connectionData = new Helper.ConnectionData {
                    Uri = Properties.Settings.Default.DeskConnectLink
                };

                _statusform.Status = String.Format(Properties.Sprache.urlsync_1, connectionData.Uri);

                String tmpFile = Path.Combine(Properties.Settings.Default.BaseConfiguration.BasePath, "tempup.termine");

                // The ISO-8859-1 encoding set here is also used below to decode the server's
                // reply.
                _urlFileTransferHelper = new Helper.UrlFileTransferHelper {
                    Encoding = System.Text.Encoding.GetEncoding("ISO-8859-1"),
                    Status = _statusform,
                    ResourceManager = Properties.Sprache.ResourceManager
                };

                NameValueCollection requestParameter = new NameValueCollection();

                _statusform.Status = "Anmeldeversuch am DeskConnect-Online: " + Properties.Settings.Default.DeskConnectLink + "...";
                requestParameter.Clear();
                requestParameter.Add("action", "login");
                requestParameter.Add("user", Properties.Settings.Default.syncentry_user);
                // The password is not sent as typed but as the MD5 hash from Convert2Md5, under
                // the parameter name passwordenc.
                requestParameter.Add("passwordenc", DeskTimer.net.helper.TextHelper.Convert2Md5(Properties.Settings.Default.syncentry_pwd));

                MemoryStream memStream = new MemoryStream();
                _urlFileTransferHelper.ReadUrl(connectionData, memStream, requestParameter);

                memStream.Seek(0, SeekOrigin.Begin);
                StreamReader streamReader = new StreamReader(memStream, _urlFileTransferHelper.Encoding);

                String result = streamReader.ReadToEnd();

                // A successful login reply is "id", then the session id, then one calendar name
                // per CRLF-separated line.
                if (result.StartsWith("id")) {
                    String sid = result.Substring("id".Length);

                    _calendar.Clear();
                    Boolean kalenderExists = false;
                    Int32 pos = sid.IndexOf("\r\n");
                    // If the reply has no line break, the calendar list stays empty and everything
                    // after "id" is used as the session id.
                    if (pos != -1) {
                        sid = sid.Substring(0, pos);
                        // The offset 4 skips the 2-character "id" prefix plus the 2-character
                        // CRLF, because pos was found in sid, which already lacks the prefix.
                        // Example: "id42\r\nA\r\nB" gives sid "42", pos 2, and result.Substring(6)
                        // is "A\r\nB". The loop adds "A", then the final line adds "B".
                        result = result.Substring(4 + pos);

                        while ((pos = result.IndexOf("\r\n")) != -1) {
                            String entry = result.Substring(0, pos);
                            _calendar.Add(entry);
                            result = result.Substring(pos + 2);
                            if (entry == _testconnectKalendar) {
                                kalenderExists = true;
                            }
                        }

                        _calendar.Add(result);
                        if (result == _testconnectKalendar) {
                            kalenderExists = true;
                        }
                    }

                    Boolean noChange = false;
                    String extraStatus = null;
                    // The calendar to create already exists on the server, so the user is asked
                    // before it is overwritten with an empty file. Answering No skips the upload
                    // and only reports the count.
                    if (kalenderExists) {
                        if (MessageBox.Show(Properties.Sprache.ClearOverwriteOnServer, Properties.Sprache.ClearOverwriteOnServer_title, MessageBoxButtons.YesNo) == DialogResult.No) {
                            noChange = true;
                            extraStatus = "Keine Änderungen vorgenommen, " + _calendar.Count + " Kalender verfügbar";
                        }
                    }

                    // Create mode: an empty appointment container is serialized to tempup.termine
                    // in the base path and posted under the new calendar name with the session id.
                    if (_testconnectKalendar != null && !noChange) {
                        DeskTimer.net.items.KategorieContainer categories = new DeskTimer.net.items.KategorieContainer();
                        DeskTimer.net.items.desktimer.appointment.AppointmentContainer emptyAppointments = new DeskTimer.net.items.desktimer.appointment.AppointmentContainer(categories);

                        _statusform.Status = "Leere Termindatei initialisieren...";
                        DeskTimer.net.items.desktimer.serializer.DeskTimerAppointmentXmlSerializer xmlSerializer = new DeskTimer.net.items.desktimer.serializer.DeskTimerAppointmentXmlSerializer();
                        xmlSerializer.WriteTermineSecure(tmpFile, emptyAppointments);

                        requestParameter.Clear();
                        requestParameter.Add("sid", sid);
                        requestParameter.Add("action", "post");
                        requestParameter.Add("filename", _testconnectKalendar);

                        _urlFileTransferHelper.WriteUrl(connectionData, tmpFile, _syncentrydata.SecureTransfer, requestParameter);

                        // The reply starts with "error" or "saved", both 5 characters long, so
                        // Substring(5) gives the message or the saved calendar name. A saved name
                        // is added to _calendar so ShowCalendars can offer it.
                        String erg = _urlFileTransferHelper.GetFirstChars();
                        if (erg.StartsWith("error")) {
                            extraStatus = "Datei konnte nicht angelegt werden: " + erg.Substring(5);
                        } else if (erg.StartsWith("saved")) {
                            _calendar.Add(erg.Substring(5));
                            extraStatus = "Kalender wurde erfolgreich angelegt";
                        }
                    } else {
                        extraStatus = "Verbindung erfolgreich, " + _calendar.Count + " Kalender verfügbar";
                    }

                    // Logout runs after both the test and the create branch, ending the session id
                    // obtained above.
                    requestParameter.Clear();
                    requestParameter.Add("action", "logout");
                    requestParameter.Add("sid", sid);

                    _urlFileTransferHelper.ReadUrl(connectionData, memStream, requestParameter);

                    _statusform.Status = extraStatus;
                    // Set only on a successful login. ShowCalendars reads it to enable the
                    // create-calendar button.
                    _testerfolgreich = true;
                } else {
                    // The reply "failed" must match exactly, while the other server codes are
                    // matched by prefix. Any reply not recognized is shown in full.
                    if (result == "failed") {
                        _statusform.Status = "Fehler bei der Anmeldung. Bitte Benutzerdaten und Kennwort prüfen";
                    } else if (result.StartsWith("toomanytries")) {
                        _statusform.Status = "Fehler bei der Anmeldung: Sie haben heute zu viele Versuche benötigt. Versuchen Sie es am nächsten Tag wieder.";
                    } else if (result.StartsWith("locked")) {
                        _statusform.Status = "Ihr Account ist gesperrt. Bitte setzten sie sich mit dem Desk-Timer Support in Verbindung.";
                    } else if (result.StartsWith("inuse")) {
                        _statusform.Status = "Der Account wird gerade benutzt. Bitte später nochmal probieren.";
                    } else if (result.StartsWith("error")) {
                        _statusform.Status = "Fehler bei der Anmeldung: " + result.Substring("error".Length);
                    } else {
                        _statusform.Status = "Fehler beim Anmelden: " + result;
                    }
                }
            } catch (WebException ex) {
                _statusform.Status = "Fehler bei der Verbindung: " + ex.Message;
            } catch (Exception ex) {
                _statusform.Status = String.Format(Properties.Sprache.global_readapp_error, ex.Message);
            } finally {
                _statusform.HasEnded = true;
            }
        }

        private void ButtonOkayClick(object sender, EventArgs e) {
            // Mono raises no TextChanged when a drop-down list's selection changes, so the binding would not store the calendar.
            Properties.Settings.Default.syncentry_calname = (string)comboBox_calendar.SelectedItem;
            // Key built from user, calendar and sync source id, e.g. "user1|work|<source id>".
            // Comparing it with the entry's history lets SyncEntrySettingsTransfer decide whether
            // this change may be saved.
            string SyncHistoryKey = textBox_username.Text + "|" + comboBox_calendar.SelectedItem + "|" + SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, SyncHistoryKey)) {
                SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
            } else {
                // The Okay button's DialogResult.OK would close the form, so resetting it to None
                // keeps the dialog open when the key change was refused. Nothing is saved in that
                // case.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Category replacement is only offered for sync directions 0 and 1. For the other
        /// directions the info picture is shown instead and all three list buttons are disabled.
        /// Edit and delete also need a selected row.
        /// </summary>
        private void EnableAutokategorie() {
            int pos = comboBox_syncrichtung.SelectedIndex;
            var enable = (pos == 0 || pos == 1);

            infobox_modify.Visible = !enable;

            if (enable) {
                var selected = listView_switchkategorien.SelectedItems;
                Boolean showElements = !(selected.Count == 0);
                button_clear.Enabled = showElements;
                button_edit.Enabled = showElements;
                button_add.Enabled = true;
            } else {
                button_add.Enabled = false;
                button_clear.Enabled = false;
                button_edit.Enabled = false;
            }
        }

        private void CheckBoxOldCheckedChanged(object sender, EventArgs e) {
            EnablePastDays();
        }

        private void EnablePastDays() {
            numericUpDown_pastDays.Enabled = checkBox_old.Checked;
        }

        private void ComboBoxSyncrichtungSelectedIndexChanged(object sender, EventArgs e) {
            EnableAutokategorie();
        }

        /// <summary>
        /// Test needs a non-blank user and password after trimming. Okay also needs a non-blank
        /// name and a selected calendar. It is re-evaluated when a text box loses focus, not on
        /// every keystroke.
        /// </summary>
        private void SetOkayButton() {
            Boolean okay = false;
            Boolean connecttest = false;

            if (textBox_passwort.Text.Trim().Length != 0 && textBox_username.Text.Trim().Length != 0) {
                connecttest = true;
            }
            if (textBox_name.Text.Trim().Length != 0 && textBox_passwort.Text.Trim().Length != 0 && textBox_username.Text.Trim().Length != 0 && comboBox_calendar.SelectedIndex >= 0) {
                okay = true;
            }

            button_testconnect.Enabled = connecttest;
            button_okay.Enabled = okay;
        }

        /// <summary>
        /// Changing the source re-fills the direction combo for "DCO". A failure disables Okay,
        /// just as in the constructor.
        /// </summary>
        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e) {
            try {
                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "DCO", _syncentrydata, false, false);
            } catch (Exception) {
                button_okay.Enabled = false;
            }
        }

        /// <summary>
        /// Maps the selected tab to a help page. Indices 0 to 3 are the four designer tabs in their
        /// added order, and index 4 is a fifth tab that exists only after AddTimerPage. Any other
        /// index shows no help.
        /// </summary>
        private void ButtonHelpClick(object sender, EventArgs e) {
            int i = tabControl1.SelectedIndex;
            switch (i) {
                default:
                    return;

                case 0:
                    Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "verbindung10.htm");
                    return;

                case 1:
                    Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter10.htm");
                    return;

                case 2:
                    Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "modifizierung10.htm");
                    return;

                case 3:
                    Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "erweitert10.htm");
                    return;

                case 4:
                    Help.ShowHelp(this, Properties.Settings.Default.BaseConfiguration.HelpFilePath, "timer10.htm");
                    return;
            }
        }

        /// <summary>
        /// The list is created on the first add because the setting can be null. It is redrawn so
        /// the new row appears at the end, matching AddLast.
        /// </summary>
        private void ButtonAddClick(object sender, EventArgs e) {
            synchronize.KategorieReplaceConditionForm kategorieReplaceForm = new synchronize.KategorieReplaceConditionForm(null);
            if (kategorieReplaceForm.ShowDialog(this) == DialogResult.OK) {
                if (Properties.Settings.Default.KategorieReplaceConditionList == null) {
                    Properties.Settings.Default.KategorieReplaceConditionList = new LinkedList<synchronize.KategorieReplaceCondition>();
                }
                Properties.Settings.Default.KategorieReplaceConditionList.AddLast(kategorieReplaceForm.KategorieReplaceCondition);
                RefreshConditionList();
            }
        }

        /// <summary>
        /// Finds the condition by walking the linked list to the row's index. This works because
        /// RefreshConditionList adds one row per node in list order.
        /// </summary>
        private void ButtonEditClick(object sender, EventArgs e) {
            var selected = listView_switchkategorien.SelectedItems;
            if (selected.Count == 0) {
                MessageBox.Show(Properties.Sprache.NoElementSelected, Properties.Sprache.NoElementSelected_Title);
                return;
            }

            IEnumerator elements = selected.GetEnumerator();
            elements.MoveNext();
            ListViewItem item = elements.Current as ListViewItem;
            if (item != null) {
                synchronize.KategorieReplaceCondition KategorieReplaceCondition = null;
                Int32 i = 0;
                foreach (var kategorieReplace in Properties.Settings.Default.KategorieReplaceConditionList) {
                    if (i == item.Index) {
                        KategorieReplaceCondition = kategorieReplace;
                        break;
                    }
                    i++;
                }
                if (KategorieReplaceCondition != null) {
                    synchronize.KategorieReplaceConditionForm kategorieReplaceForm = new synchronize.KategorieReplaceConditionForm(KategorieReplaceCondition);
                    if (kategorieReplaceForm.ShowDialog(this) == DialogResult.OK) {
                        if (Properties.Settings.Default.KategorieReplaceConditionList == null) {
                            Properties.Settings.Default.KategorieReplaceConditionList = new LinkedList<synchronize.KategorieReplaceCondition>();
                        }

                        // Create is called on the existing node with the dialog's result, so the
                        // entry keeps its place in the list and the row indices stay aligned.
                        KategorieReplaceCondition.Create(kategorieReplaceForm.KategorieReplaceCondition);
                        RefreshConditionList();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the node whose position equals the selected row's index.
        /// </summary>
        private void ButtonClearClick(object sender, EventArgs e) {
            var selected = listView_switchkategorien.SelectedItems;
            if (selected.Count == 0) {
                MessageBox.Show(Properties.Sprache.NoElementSelectedClear, Properties.Sprache.NoElementSelected_Title);
                return;
            }

            IEnumerator elements = selected.GetEnumerator();
            elements.MoveNext();
            ListViewItem item = elements.Current as ListViewItem;
            if (item != null) {
                Int32 i = 0;
                foreach (var kategorieReplace in Properties.Settings.Default.KategorieReplaceConditionList) {
                    if (i == item.Index) {
                        Properties.Settings.Default.KategorieReplaceConditionList.Remove(kategorieReplace);
                        // The break is required: changing a LinkedList while its foreach
                        // enumerator is active makes the next MoveNext throw
                        // InvalidOperationException.
                        break;
                    }
                    i++;
                }

                RefreshConditionList();
            }
        }

        /// <summary>
        /// An empty Name is shown as the all-entries text, and an empty Value as "{Kategorie
        /// löschen}". Clearing the items drops the selection, so button states are recomputed at
        /// the end.
        /// </summary>
        private void RefreshConditionList() {
            listView_switchkategorien.Items.Clear();

            if (Properties.Settings.Default.KategorieReplaceConditionList != null) {
                foreach (var kategorieReplace in Properties.Settings.Default.KategorieReplaceConditionList) {
                    var item = new ListViewItem {
                        Text = String.IsNullOrEmpty(kategorieReplace.Name) ? Properties.Sprache.List_allEntries : kategorieReplace.Name,
                    };
                    item.SubItems.Add(String.IsNullOrEmpty(kategorieReplace.Value) ? "{Kategorie löschen}" : kategorieReplace.Value);
                    listView_switchkategorien.Items.Add(item);
                }
            }

            EnableAutokategorie();
        }

        /// <summary>
        /// The dialog opens on the current color. The setting and the button's background change
        /// only when the user confirms with OK.
        /// </summary>
        private void ButtonColorClick(object sender, EventArgs e) {
            colorDialog1.AllowFullOpen = true;
            colorDialog1.FullOpen = true;
            colorDialog1.AnyColor = true;
            colorDialog1.Color = Properties.Settings.Default.syncentry_farbe;
            if (colorDialog1.ShowDialog(this) == DialogResult.OK) {
                Properties.Settings.Default.syncentry_farbe = colorDialog1.Color;
                ShowColor();
            }
        }

        private void ShowColor() {
            button_color.BackColor = Properties.Settings.Default.syncentry_farbe;
        }

        private void TextBoxNameLeave(object sender, EventArgs e) {
            SetOkayButton();
        }

        /// <summary>
        /// Status dialog shared with the worker thread, which writes Status and HasEnded to it.
        /// </summary>
        Helper.TestConnectionStatus _statusform;

        Helper.UrlFileTransferHelper _urlFileTransferHelper;
        Boolean _testerfolgreich;
        /// <summary>
        /// Name of the calendar to create. Null means TestConnect only tests the connection and
        /// lists calendars.
        /// </summary>
        String _testconnectKalendar;

        /// <summary>
        /// Creating a calendar reuses TestConnect with _testconnectKalendar set. A null or blank
        /// name from the dialog starts nothing.
        /// </summary>
        private void ButtonNewcalenderClick(object sender, EventArgs e) {
            AddCalendar addCalendar = new AddCalendar();
            if (addCalendar.ShowDialog(this) == DialogResult.OK) {
                _testconnectKalendar = addCalendar.CalendarName;

                if (_testconnectKalendar != null) {
                    if (_testconnectKalendar.Trim().Length > 0) {
                        _statusform = new Helper.TestConnectionStatus {
                            Text = Properties.Sprache.global_readapp_title,
                            HasEnded = false
                        };

                        Thread t = new Thread(TestConnect) {
                            Name = "DCOSyncApp - Erzeuge " + _testconnectKalendar
                        };
                        t.Start();
                        Properties.Settings.Default.ThreadManager.AddThread(t);

                        _statusform.ShowDialog();

                        ShowCalendars();
                    }
                }
            }
        }

        private void TextBoxUsernameLeave(object sender, EventArgs e) {
            SetOkayButton();
        }

        private void TextBoxPasswortLeave(object sender, EventArgs e) {
            SetOkayButton();
        }

        /// <summary>
        /// Selecting or deselecting a row decides whether edit and delete are enabled.
        /// </summary>
        private void ListViewSwitchkategorienSelectedIndexChanged(object sender, EventArgs e) {
            EnableAutokategorie();
        }
    }
}
