/*
 * Edits a to-do file sync entry in a tabbed dialog whose text boxes and check boxes are bound to
 * the application settings. The constructor builds and localizes the controls, adds a timer page,
 * fills the direction, source and category-filter combos from the entry, and then sets the Okay
 * button state. The path box, browse button and test button all go through CheckFilePath, which
 * offers to create a missing file in a chosen format, and through SetOkayButton, which enables
 * Okay only when the file exists and a name is given. Okay saves the combo choices only if the
 * sync history key check passes; otherwise the dialog stays open.
 */
#region

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.Utils;
using log4net;
using Sprache = DeskConnect.Properties.Sprache;

#endregion

namespace DeskConnect.SyncFormulare.filesync
{
    public partial class TodoFileSyncPropertyForm : Form
    {
        /// <summary>
        /// Class-wide logger; used to record read failures from the connection test.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region setter, getter

        /// <summary>
        /// The entry handed in by the caller, read when the direction and source combos are filled
        /// and when the Okay handler builds and checks the history key.
        /// </summary>
        public SyncEntryDataTodoFile Syncentrydata;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="syncentrydata"></param>
        public TodoFileSyncPropertyForm(SyncEntryDataTodoFile syncentrydata)
        {
            Syncentrydata = syncentrydata;

            // Must run before the localization and helper calls below, because they work on
            // controls that exist only after this call.
            InitializeComponent();

            LanguageProperties langprops = LanguageProperties.GetInstance();
            langprops.localizeForm(this, "filesynctodo", null);

            // The designer defines three pages (indices 0 to 2); the help handler's case 3 expects
            // this page to follow them.
            PropertyFormHelper.AddTimerPage(tabControl1);


            // Tooltips initialisieren
            PropertyFormHelper.initInfoTooltips(this, tabControl1, Sprache.ResourceManager, toolTip1);


            // Synchronisierungstyp setzen
            SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "FileTodo", syncentrydata, false, false);

            // Filterkategorie
            SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata, (int)SyncEntryType.Todo);

            // Evaluated once at the end, so Okay starts disabled if the bound path is empty, the
            // file is missing or the name is empty.
            SetOkayButton();
        }

        #endregion


        #region Eventhandling: Leseaufgaben

        /// <summary>
        /// Leseaufgaben
        /// </summary>
        private void ButtonReadicalClick(object sender, EventArgs e)
        {
            //Todocontainer in Lesefunktion übergeben 
            KategorieContainer container = new KategorieContainer();
            // Declared outside the try so the catch block can close the stream if reading the iCal
            // file throws after it was opened.
            Stream inputStream = null;

            try
            {
                string path = textBox_filepath.Text;
                // If the file is missing, the user is asked for a format and an empty file is
                // created; if that is declined or fails, nothing is read and no count is shown.
                if (CheckFilePath())
                {
                    // The returned format picks the reader: "dtxml" and "ical" are handled,
                    // anything else gets a not-supported message.
                    string iFormat = FormatHelper.GetFileFormat(path);

                    if (iFormat == "dtxml")
                    {
                        DeskTimerTodoXmlConnector desktimer = new DeskTimerTodoXmlConnector(container);

                        // Filter setzen
                        SyncFilter syncfilter = new SyncFilter();
                        // The test read uses the filter settings currently saved, so the shown
                        // count is produced with the same filter the sync uses.
                        SyncFilterSettingsTransfer.TransferFromSettings(syncfilter);
                        desktimer.SyncFilter = syncfilter;

                        desktimer.ReadAufgabenSecure(path);
                        MessageBox.Show(string.Format(Sprache.global_readtodo_xml, desktimer.TodoContainer.Count), Sprache.global_readtodo_title);
                    }
                    else if (iFormat == "ical")
                    {
                        TodoContainer todocontainer = new TodoContainer(container);

                        VTodoConnector vtodo = new VTodoConnector();

                        // Filter setzen
                        SyncFilter syncfilter = new SyncFilter();
                        SyncFilterSettingsTransfer.TransferFromSettings(syncfilter);
                        vtodo.SyncFilter = syncfilter;

                        // FileMode.Open throws if the file vanished since the check; that lands in
                        // the catch below.
                        inputStream = new FileStream(path, FileMode.Open);

                        //--- Aufgaben einlesen ---
                        vtodo.ReadAufgaben(inputStream, todocontainer);

                        inputStream.Close();
                        // Cleared after closing so the catch block does not close the same stream
                        // a second time if the message box call throws.
                        inputStream = null;

                        MessageBox.Show(string.Format(Sprache.global_readtodo_ical, todocontainer.Count), Sprache.global_readtodo_title);
                    }
                    else
                    {
                        MessageBox.Show(string.Format("{0} ({1})", Sprache.global_notsupported, path), Sprache.global_readtodo_title);
                    }
                }
            }
            catch (Exception ex)
            {
                if (inputStream != null)
                    inputStream.Close();

                // Failures are logged with the exception and reported with its message; the dialog
                // stays open.
                Log.Error("Fehler beim Apptest", ex);

                MessageBox.Show(string.Format(Sprache.global_readtodo_error, ex.Message));
            }
        }

        #endregion

        #region Eventhandling
        /// <summary>
        /// Daten übergeben
        /// </summary>
        private void ButtonOkayClick(object sender, EventArgs e)
        {
            // Key joins the path and the selected source id with a pipe, e.g. path C:\a.ics with
            // id 5 gives "C:\a.ics|5".
            string syncHistoryKey = textBox_filepath.Text + "|" +
                SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, Syncentrydata);

            // Only when this returns true are direction, source and category filter saved; the
            // bound text boxes and check boxes have already written to settings as they changed.
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(Syncentrydata, syncHistoryKey))
            {
                // Synctype
                SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);

                // Sync source
                SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, Syncentrydata);

                // Categoriefilter
                SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
            }
            else
            {
                // button_okay carries DialogResult.OK, which would close the form after this
                // handler; resetting it to None keeps the form open.
                DialogResult = DialogResult.None; //Form schliesst nicht
            }
        }

        /// <summary>
        /// Durchsucht Verzeichnis um den Pfad zur Sync-Datei anzugeben
        /// </summary>
        private void ButtonConnectionDataClick(object sender, EventArgs e)
        {
            var languageptr = LanguageProperties.GetInstance();
            // Starts the dialog at the current path; CheckFileExists is off so a file that does
            // not exist yet can be named and created later.
            openFileDialog.FileName = textBox_filepath.Text;
            openFileDialog.Title = languageptr.GetString("opentermindialogtitle", "global");
            openFileDialog.Filter = Sprache.FileFilter_TerminDateien;
            openFileDialog.CheckFileExists = false;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBox_filepath.Text = openFileDialog.FileName;
                // Okay stays disabled for a new file until CheckFilePath creates it on leaving the
                // box or testing.
                SetOkayButton();
            }
        }

        /// <summary>
        /// spezielle Syncdatei wird angelegt, wenn noch nicht vorhanden
        /// </summary>
        private void TextBoxFilepathLeave(object sender, EventArgs e)
        {
            string syncfile = textBox_filepath.Text;
            // An empty path skips CheckFilePath, which would otherwise offer to create a file with
            // an empty name.
            if (syncfile.Length > 0)
            {
                // The result is ignored; SetOkayButton rechecks existence, so Okay enables only if
                // the file now exists.
                CheckFilePath();
                SetOkayButton();
            }
            else
            {
                button_okay.Enabled = false;
            }

        }

        #endregion

        #region Buttons und Anzeigen steuern
        /// <summary>
        /// Button Okay setzen - je nach Ermöglichung Import
        /// </summary>    
        private void SetOkayButton()
        {
            // zunächst positiv 
            bool button_okay_state = true;

            // anschliessend Prüfung ausführen //
            // ist alles ausgefüllt
            if (textBox_filepath.Text.Length == 0)
            {
                button_okay_state = false;
                // Testing needs only a non-empty path, since the test itself can create a missing
                // file.
                button_testconnect.Enabled = false;
            }
            else
            {
                button_testconnect.Enabled = true;

                if (!File.Exists(textBox_filepath.Text))
                    button_okay_state = false;
            }
            // The sync name is required as well, regardless of the path.
            if (textBox_name.Text.Length == 0)
            {
                button_okay_state = false;
            }

            // Zustand auf Formular setzen //
            button_okay.Enabled = button_okay_state;
        }

        /// <summary>
        /// Filepfad prüfen
        /// </summary>
        private bool CheckFilePath()
        {
            string file = textBox_filepath.Text;
            // An existing file passes at once; its format is not checked here.
            if (!File.Exists(file))
            {
                KategorieContainer kategorien = new KategorieContainer();
                TodoContainer container = new TodoContainer(kategorien);
                LanguageProperties langprops = LanguageProperties.GetInstance();
                // The user picks the format; "dtxml" or "ical" writes an empty to-do container as
                // the new file, any other choice returns false and creates nothing.
                ChooseFormat dateiformat = new ChooseFormat(SyncEntryType.ToDo, file);
                dateiformat.ShowDialog(this);
                try
                {
                    if (dateiformat.Choosen == "dtxml")
                    {
                        DeskTimerTodoXmlSerializer xml = new DeskTimerTodoXmlSerializer();
                        xml.WriteAufgabenSecure(file, container);
                    }
                    else if (dateiformat.Choosen == "ical")
                    {
                        VTodoConnector vtodo = new VTodoConnector();
                        vtodo.WriteAufgabenSecure(file, container);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // A write failure is reported and counts as an unusable path.
                    MessageBox.Show(string.Format(langprops.GetString("global_errormessage"), ex.Message), langprops.GetString("global_error_title"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Wenn Datei ausgewählt wird löst dieses Event eine Änderung bei Richtung+Quelle aus
        /// </summary>
        private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the direction combo with the same arguments as the constructor whenever
            // another source is selected.
            SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "FileTodo", Syncentrydata, false, false);
        }
        #endregion

        #region Hilfe

        private void ButtonHelpClick(object sender, EventArgs e)
        {
            // The selected tab picks the help topic; an index outside 0 to 3 shows no help.
            int tabindex = tabControl1.SelectedIndex;
            switch (tabindex)
            {
                case 0:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "verbindung7.htm");
                    break;
                case 1:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter7.htm");
                    break;
                case 2:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "erweitert7.htm");
                    break;
                case 3:
                    Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "timer7.htm");
                    break;
            }
        }
        #endregion
    }
}
