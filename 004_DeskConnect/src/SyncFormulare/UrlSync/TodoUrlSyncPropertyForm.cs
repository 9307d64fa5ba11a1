using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using DeskTimer.Utils;
using DeskConnect.Helper;
using DeskTimer.net.items.desktimer.todo;
using DeskConnect.Properties;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.synchronize;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items;

namespace DeskConnect.SyncFormulare.UrlSync
{
    /// <summary>
    /// Bildschirmmaske für die Synchronisierung von Aufgaben mit einer Url
    /// </summary>
    public class TodoUrlSyncPropertyForm : Form
    {
        #region private Felder

        /// <summary>
        /// Entry being edited; every SyncEntrySettingsTransfer call gets it, so sync type, source
        /// and category filter are initialised from it and saved back to it.
        /// </summary>
        private readonly SyncEntryDataTodoUrl _syncentrydata;
        /// <summary>
        /// Created by TestConnect on the worker thread and reused by GenerateEmptyFiles, so the
        /// upload path depends on a connection test having run first in the same dialog.
        /// </summary>
        private UrlFileTransferHelper _urlFileTransferHelper;
        /// <summary>
        /// Replaced for each background operation; the worker writes Status and sets HasEnded while
        /// the UI thread sits in this form's ShowDialog call.
        /// </summary>
        private TestConnectionStatus _statusform;
        /// <summary>
        /// Stays null unless TestConnect recognised a missing remote file, which sets ResultNumber
        /// to -1; ButtonReadicalClick reads it only after the status dialog returns.
        /// </summary>
        private TestConnectResult _testConnectResult;

        /// <summary>
        /// Format of the empty remote file; it is overwritten with the ChooseFormat result, and
        /// GenerateEmptyFiles writes nothing when it is neither "dtxml" nor "ical".
        /// </summary>
        private string _useFormat = "dtxml";

        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="syncentrydata"></param>
        public TodoUrlSyncPropertyForm(SyncEntryDataTodoUrl syncentrydata)
        {
            _syncentrydata = syncentrydata;

            // Must run before localisation and the helper calls below, which all work on the
            // controls it creates.
            InitializeComponent();

            var lp = LanguageProperties.GetInstance();
            lp.localizeForm(this, "urlsynctodo", null);

            // ButtonHelpClick maps tab index 3, after the three designer tabs, to the timer help
            // page.
            PropertyFormHelper.AddTimerPage(tabControl1);
            PropertyFormHelper.initInfoTooltips(this, tabControl1, Sprache.ResourceManager, toolTip1);

            try
            {
                // The source counts as writable only when a URL is stored and the transfer helper
                // reports it writable. A null URL keeps it read-only, and a malformed one makes
                // new Uri throw, which the catch turns into a disabled OK button.
                bool readOnlySource = true;
                if (Settings.Default.syncentry_curl != null &&
                    UrlFileTransferHelper.IsWritable(new Uri(Settings.Default.syncentry_curl)))
                { readOnlySource = false; }

                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", syncentrydata, readOnlySource, false);

                SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata, (int)SyncEntryType.Todo);
            }
            catch (Exception)
            { button_okay.Enabled = false; }

            EnableSecureTransfer();

            // SetOkayButton throws on a malformed URL; the catch leaves OK disabled instead of
            // failing construction.
            try
            { SetOkayButton(); }
            catch (Exception)
            { button_okay.Enabled = false; }
        }

        private void EnableSecureTransfer()
        {
            // Stays false when the text is not an absolute URI, because the Uri constructor throws
            // and the catch swallows it. The check box is therefore disabled for empty or
            // malformed input as well as for non-FTP schemes.
            bool isftp = false;
            try
            {
                isftp = new Uri(textBox_icalurl.Text).Scheme == Uri.UriSchemeFtp;
            }
            catch (Exception)
            { }

            checkBox_securetransfer.Enabled = isftp;
        }

        //
        // Buttons
        //

        /// <summary>
        /// Testet die Verbindung und liest die Aufgaben aus
        /// </summary>
        private void ButtonReadicalClick(object sender, EventArgs e)
        {
            // Cleared so that a result from an earlier test cannot trigger the empty-file prompt.
            _testConnectResult = null;
            _statusform = new TestConnectionStatus
                        {
                            Text = Sprache.global_readtodo_title,
                            HasEnded = false
                        };

            // TestConnect runs off the UI thread; the modal status form below keeps this dialog
            // blocked until the worker sets HasEnded or the form closes.
            var t = new Thread(TestConnect) {Name = "UrlSyncTodo - testConnect"};
            t.Start();

            Settings.Default.ThreadManager.AddThread(t);
            _statusform.ShowDialog();

            // Only TestConnect's missing-file branch sets -1, so success, other errors and
            // unsupported formats all skip the offer to create the file.
            if (_testConnectResult != null && _testConnectResult.ResultNumber == -1)
            {
                // Verbindungsdaten holen
                var condata = GetCurrentConnectionData();

                var frmformat = new ChooseFormat(SyncEntryType.Aufgaben, condata.Uri);
                frmformat.ShowDialog(this);
                _useFormat = frmformat.Choosen;

                // Any other value returned by ChooseFormat creates nothing, though it stays stored
                // in _useFormat.
                if (_useFormat == "dtxml" || _useFormat == "ical")
                {
                    _statusform = new TestConnectionStatus
                                    {
                                        Text = Sprache.global_readapp_title,
                                        HasEnded = false
                                    };
                    // This second worker uploads through the _urlFileTransferHelper created by the
                    // test that just ran.
                    t = new Thread(GenerateEmptyFiles) {Name = "UrlSyncTodo - generateEmptyFiles"};

                    t.Start();
                    Settings.Default.ThreadManager.AddThread(t);
                    _statusform.ShowDialog();
                }
            }

        }

        private void TestConnect()
        {
            var catcontainer = new KategorieContainer();

            try
            {
                //
                // Daten lesen
                //
                var condata = GetCurrentConnectionData();

                _statusform.Status = string.Format(Sprache.urlsync_1, condata.Uri);

                // Every test uses the same download target under the base path.
                var filename = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "temp.aufgaben");

                _urlFileTransferHelper = new UrlFileTransferHelper
                    {
                        Status = _statusform,
                        ResourceManager = Sprache.ResourceManager
                    };

                try
                {
                    _urlFileTransferHelper.ReadUrl(condata, filename);
                }
                catch (WebException ex)
                {
                    // A 550 status found in the message as "(550)", ":550)" or " 550 " means the
                    // file is absent. The bare " 550 " form counts only when the helper reports
                    // the target writable. Any other WebException is rethrown to the outer catch
                    // and shown as a read error.
                    if (ex.Message.IndexOf("(550)") != -1 || ex.Message.IndexOf(":550)") != -1 ||
                        (ex.Message.IndexOf(" 550 ") != -1 && _urlFileTransferHelper.Writable))
                    {
                        _statusform.Status = "Nicht vorhanden";
                        // Returning below still runs the finally block, so HasEnded is set and the
                        // status form can close.
                        _statusform.CloseOnFinish = true;
                        _testConnectResult = new TestConnectResult()
                                                {
                                                    Exception = ex,
                                                    ResultNumber = -1
                                                };

                        return;
                    }

                    throw;
                }

                //
                // Daten einlesen
                //
                var filetype = FormatHelper.GetFileFormat(filename);

                if (filetype == "dtxml")
                {
                    var todocon = new DeskTimerTodoXmlConnector(catcontainer);

                    var syncfilter = new SyncFilter();
                    // Filter values are copied from the settings before reading, the same way as
                    // in the iCalendar branch.
                    SyncFilterSettingsTransfer.TransferFromSettings(syncfilter);
                    todocon.SyncFilter = syncfilter;

                    // FileMode.Open needs the downloaded file to exist; a failure here reaches the
                    // outer catch.
                    using (var resultfile = new FileStream(filename, FileMode.Open))
                    {
                        todocon.ReadAufgaben(resultfile);
                        resultfile.Close();
                    }

                    _statusform.Status = string.Format(Sprache.global_readtodo_xml, todocon.TodoContainer.Count);
                }
                else if (filetype == "ical")
                {
                    var todocon = new VTodoConnector();

                    var tempcontainer = new TodoContainer(catcontainer);
                    
                    var syncfilter = new SyncFilter();
                    SyncFilterSettingsTransfer.TransferFromSettings(syncfilter);
                    todocon.SyncFilter = syncfilter;

                    using (var resultfile = new FileStream(filename, FileMode.Open))
                    {
                        todocon.ReadAufgaben(resultfile, tempcontainer);
                        resultfile.Close();
                    }

                    _statusform.Status = string.Format(Sprache.global_readtodo_ical, tempcontainer.Count);
                }
                else
                {
                    _statusform.Status = Sprache.global_notsupported + " (" + filename + ")";
                }
            }
            catch (Exception ex)
            {
                // Every failure, including rethrown WebExceptions, becomes a status message
                // instead of escaping the worker thread.
                _statusform.Status = string.Format(Sprache.global_readtodo_error, ex.Message);
            }
            finally
            {
                // Signals the status form whichever branch returned or threw.
                _statusform.HasEnded = true;
            }
        }

        /// <summary>
        /// Static and reads only settings, so it gives the same result on the UI thread and on the
        /// workers.
        /// </summary>
        private static ConnectionData GetCurrentConnectionData()
        {
            var connectionData = new ConnectionData
            {
                Uri = Settings.Default.syncentry_curl,
                User = Settings.Default.syncentry_cuser,
                Password = Settings.Default.syncentry_cpwd
            };

            // Cookies are attached only when some exist and a URL is set, each added under that
            // one URI; a malformed URL makes new Uri throw to the caller.
            if (Settings.Default.CookieList.Count > 0 && connectionData.Uri != null)
            {
                connectionData.CookieContainer = new CookieContainer();
                var curi = new Uri(connectionData.Uri);

                foreach (Cookie cookie in Settings.Default.CookieList)
                {
                    connectionData.CookieContainer.Add(curi, cookie);
                }
            }
            return connectionData;
        }

        /// <summary>
        /// Wird beim betätigen der OK-Taste ausgelöst.
        /// Schliest die Maske und überträgt die Änderungen.
        /// </summary>
        private void ButtonOkayClick(object sender, EventArgs e)
        {
            // The key is the URL text, a "|" and the sync source id, so changing either counts as
            // a key change.
            var syncHistoryKey = textBox_icalurl.Text + "|" +
                                 SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);

            // The combo box choices are saved only when QueryIfSyncHistoryKeyChanged returns true.
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, syncHistoryKey))
            {
                SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
            }
            else
            {
                // Overrides the DialogResult.OK set on the button so the form stays open for
                // further edits.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Zeigt den Dialog zum einstellen der Verbindungsdaten an
        /// </summary>
        private static void ButtonConnectionDataClick(object sender, EventArgs e)
        {
            // Changes no controls here; later reads go through GetCurrentConnectionData, which
            // reads the settings again.
            var connectionDataPropertyForm = new ConnectionDataPropertyForm();
            connectionDataPropertyForm.ShowDialog();
        }
        
        private void TextBoxIcalurlLeave(object sender, EventArgs e)
        {
            try
            {
                // An empty URL skips parsing; SetOkayButton then disables both the OK and the test
                // button.
                if (textBox_icalurl.Text.Length != 0)
                {
                    var tmpUri = new Uri(textBox_icalurl.Text);
                    // An unsupported scheme disables OK and names the scheme in the message; the
                    // test button keeps its previous state.
                    if (!UrlFileTransferHelper.IsSupported(tmpUri))
                    {
                        button_okay.Enabled = false;
                        var lp = LanguageProperties.GetInstance();
                        var msgbox_title = lp.GetString("error_title", "global");
                        MessageBox.Show(string.Format("{0} wird nicht unterstützt", tmpUri.Scheme), msgbox_title);
                    }
                    else
                    {
                        SetOkayButton();

                        bool readOnlySource = true;
                        // Writability is judged from the text box URI, which the binding keeps
                        // equal to the stored setting.
                        if (UrlFileTransferHelper.IsWritable(tmpUri))
                        { readOnlySource = false; }

                        SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", _syncentrydata, readOnlySource, false);
                    }
                }
                else
                {
                    SetOkayButton();
                }

                // Not reached when parsing throws, so after a malformed URL the secure transfer
                // check box keeps its previous state.
                EnableSecureTransfer();
            }
            catch (Exception exception)
            {
                var lp = LanguageProperties.GetInstance();
                var msgbox_text = lp.GetString("errorurl", "urlsync");
                var msgbox_title = lp.GetString("error_title", "global");

                // Shows the parsing message, returns focus to the URL box and disables OK until a
                // valid URL is entered.
                MessageBox.Show(string.Format(msgbox_text, exception.Message), msgbox_title);

                textBox_icalurl.Focus();
                button_okay.Enabled = false;
            }
        }

        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the direction choices for the newly selected source, judging
                // writability the same way as the constructor.
                bool readOnlySource = true;
                if (Settings.Default.syncentry_curl != null &&
                    UrlFileTransferHelper.IsWritable(new Uri(Settings.Default.syncentry_curl)))
                { readOnlySource = false; }

                SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "Url", _syncentrydata, readOnlySource, false);
            }
            catch (Exception)
            { button_okay.Enabled = false; }
        }

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            // Indices 0 to 2 are the designer tabs and 3 is the timer tab; any other index shows
            // no help.
            var selected = tabControl1.SelectedIndex;
            switch (selected)
            {
                case 0:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "verbindung8.htm");
                    break;
                case 1:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter8.htm");
                    break;
                case 2:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "erweitert8.htm");
                    break;
                case 3:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "timer8.htm");
                    break;
            }
        }

        #region private Methode

        /// <summary>
        /// Prüft den Status vom Test-Verbindungsbutton und Okaybutton und setzt diese
        /// </summary>
        private void SetOkayButton()
        {
            // Empty or unsupported URL disables both buttons; a supported URL with an empty name
            // enables only the test button; otherwise both are enabled.
            bool istCorrect = true;
            bool testButtonStatus = true;

            if (textBox_icalurl.Text.Length == 0)
            {
                istCorrect = false;
                testButtonStatus = false;
            }
            else
            {
                // Throws on text that is not an absolute URI. Callers catch that exception and
                // disable OK.
                var tmpUri = new Uri(textBox_icalurl.Text);
                if (!UrlFileTransferHelper.IsSupported(tmpUri))
                {
                    istCorrect = false;
                    testButtonStatus = false;
                }
                else if (textBox_name.Text.Length == 0)
                {
                    istCorrect = false;
                }
            }

            button_testconnect.Enabled = testButtonStatus;
            button_okay.Enabled = istCorrect;
        }

        private void GenerateEmptyFiles()
        {
            // Upload source under the base path, separate from TestConnect's download target.
            var filename = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "tempup.termine");
            var lp = LanguageProperties.GetInstance();

            var connectionData = GetCurrentConnectionData();

            try
            {
                if (_useFormat == "dtxml")
                {
                    _statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_dt;

                    // Datei schreiben
                    var exporter = new DeskTimerTodoXmlSerializer();
                    // No container is passed, and this method relies on that to produce the empty
                    // file before uploading it.
                    exporter.WriteAufgabenSecure(filename, (TodoContainer)null);

                    try
                    {
                        // Secure transfer is used only when the box is checked, and
                        // EnableSecureTransfer lets the user check it only for FTP URLs.
                        _urlFileTransferHelper.WriteUrl(connectionData, filename, checkBox_securetransfer.Checked);
                        _statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_dt_angelegt;
                    }
                    catch (WebException webException)
                    {
                        // Upload failures are reported in the status form instead of being thrown,
                        // and finally still sets HasEnded.
                        var message = string.Format(Sprache.global_errormessage, webException.Message);
                        _statusform.Status = message;
                    }
                }
                else if (_useFormat == "ical")
                {
                    _statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_ical;

                    var exporter = new VTodoConnector();

                    exporter.WriteAufgabenSecure(filename, null);

                    try
                    {
                        _urlFileTransferHelper.WriteUrl(connectionData, filename, checkBox_securetransfer.Checked);
                        _statusform.Status = Sprache.AppUrlSyncPropertyForm_GenerateEmptyFiles_ical_angelegt;
                    }
                    catch (WebException webException)
                    {
                        var message = string.Format(Sprache.global_errormessage, webException.Message);
                        _statusform.Status = message;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while writing the local file end up here.
                _statusform.Status = string.Format(Sprache.global_errormessage, ex.Message);
            }
            finally
            {
                // Lets the status form finish whatever happened above.
                _statusform.HasEnded = true;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The designer gives it DialogResult.OK, which ButtonOkayClick resets to None when the
        /// change is rejected.
        /// </summary>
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
        /// Bound to syncentry_curl with OnPropertyChanged, so Settings.Default sees every edit; the
        /// constructor and the worker threads read the URL from there.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_icalurl;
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
        private System.Windows.Forms.GroupBox groupBox_katfilter_1;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBox_synctimezone;
        /// <summary>
        /// Starts disabled; EnableSecureTransfer enables it for FTP URLs only.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox_securetransfer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components such as the tooltip only on explicit disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TodoUrlSyncPropertyForm));
            this.button_okay = new System.Windows.Forms.Button();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_syncprop_connection = new System.Windows.Forms.TabPage();
            this.groupBox_syncname = new System.Windows.Forms.GroupBox();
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
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_icalurl.SuspendLayout();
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
            this.button_okay.Location = new System.Drawing.Point(74, 345);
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
            this.button_abbruch.Location = new System.Drawing.Point(165, 345);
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
            // groupBox_icalurl
            // 
            this.groupBox_icalurl.Controls.Add(this.checkBox_securetransfer);
            this.groupBox_icalurl.Controls.Add(this.button_connectionData);
            this.groupBox_icalurl.Controls.Add(this.button_testconnect);
            this.groupBox_icalurl.Controls.Add(this.textBox_icalurl);
            this.groupBox_icalurl.Controls.Add(this.label_icalurl);
            this.groupBox_icalurl.Location = new System.Drawing.Point(6, 109);
            this.groupBox_icalurl.Name = "groupBox_icalurl";
            this.groupBox_icalurl.Size = new System.Drawing.Size(311, 134);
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
            this.checkBox_securetransfer.Location = new System.Drawing.Point(10, 111);
            this.checkBox_securetransfer.Name = "checkBox_securetransfer";
            this.checkBox_securetransfer.Size = new System.Drawing.Size(171, 17);
            this.checkBox_securetransfer.TabIndex = 10;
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
            this.button_testconnect.Click += new System.EventHandler(ButtonReadicalClick);
            // 
            // textBox_icalurl
            // 
            this.textBox_icalurl.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_curl", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_icalurl.Location = new System.Drawing.Point(10, 38);
            this.textBox_icalurl.Name = "textBox_icalurl";
            this.textBox_icalurl.Size = new System.Drawing.Size(289, 20);
            this.textBox_icalurl.TabIndex = 6;
            this.textBox_icalurl.Text = global::DeskConnect.Properties.Settings.Default.syncentry_curl;
            this.textBox_icalurl.Leave += new System.EventHandler(TextBoxIcalurlLeave);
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
            this.groupBox_katfilter_1.Location = new System.Drawing.Point(7, 118);
            this.groupBox_katfilter_1.Name = "groupBox_katfilter_1";
            this.groupBox_katfilter_1.Size = new System.Drawing.Size(310, 111);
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
            this.groupBox_notsync_todo.Size = new System.Drawing.Size(311, 87);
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
            this.checkBox_finished_todo.Location = new System.Drawing.Point(6, 19);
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
            this.checkBox_notprivat_todo.Location = new System.Drawing.Point(6, 64);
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
            this.checkBox_privat_todo.Location = new System.Drawing.Point(6, 42);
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
            this.checkBox_synctimezone.Location = new System.Drawing.Point(23, 260);
            this.checkBox_synctimezone.Name = "checkBox_synctimezone";
            this.checkBox_synctimezone.Size = new System.Drawing.Size(184, 17);
            this.checkBox_synctimezone.TabIndex = 23;
            this.checkBox_synctimezone.Text = "Anpassung Zeitzone deaktivieren";
            this.checkBox_synctimezone.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncsource
            // 
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(4, 15);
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
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(ComboBoxSyncsourceSelectedIndexChanged);
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(4, 96);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 90);
            this.groupBox_syncrichtung.TabIndex = 18;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(19, 54);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(277, 21);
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
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(258, 346);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 21;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // TodoUrlSyncPropertyForm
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
            this.Name = "TodoUrlSyncPropertyForm";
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
    }
}
