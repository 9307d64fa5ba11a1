/*
 * Edits the settings of one appointment synchronization entry that is kept in a local file, using
 * a tabbed WinForms dialog. Most controls are data-bound to Properties.Settings.Default with
 * OnPropertyChanged, so edits reach those settings while the dialog is still open. Only the sync
 * direction, source and category filter combo boxes are written back explicitly, by
 * ButtonOkayClick. The path box goes through CheckFilePath, which can create a missing file in one
 * of two formats. The category replacement rules live in a linked list in the settings and are
 * mirrored by position in a ListView, so add, edit and delete rely on the list order and the row
 * order staying equal.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.synchronize;
using DeskTimer.Utils;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;

#endregion

namespace DeskConnect.SyncFormulare.filesync
{
	/// <summary>
	/// Zeigt die Verbindeseigenschaften zu den Filesynchronisierungen an
	/// </summary>
	public class AppFileSyncPropertyForm : Form
	{
        /// <summary>
        /// The entry being edited. It is used to fill the direction, source and category combo
        /// boxes, to build the history key, and to save the chosen source.
        /// </summary>
        private readonly SyncEntryDataAppFile _syncentrydata;

		#region Funktionen

		/// <summary>
		/// The steps must run in this order. InitializeComponent creates the controls that
		/// localization, tooltips and the combo box setup then work on.
		/// </summary>
		public AppFileSyncPropertyForm(SyncEntryDataAppFile syncentrydata)
		{
		    _syncentrydata = syncentrydata;
            InitializeComponent();
            var langprops = LanguageProperties.GetInstance();
            langprops.localizeForm(this, "filesync");
            // The timer page is added before initInfoTooltips runs, so it already sits in
            // tabControl1 at that point. ButtonHelpClick maps tab index 4 to the timer help page.
            PropertyFormHelper.AddTimerPage(tabControl1);

			PropertyFormHelper.initInfoTooltips(this, tabControl1, DeskConnect.Properties.Sprache.ResourceManager, toolTip1);
            // The direction combo is filled here for the "File" entry type, and that must happen
            // before EnableAutokategorie reads its SelectedIndex.
            SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "File", syncentrydata);
            SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata);
			// RefreshConditionList calls EnableAutokategorie again at its end. This call sets the
			// button states before the list is filled.
			EnableAutokategorie();
			SetOkayButton();
            ShowColor();
            RefreshConditionList();
		}

		/// <summary>
		/// Überprüft den angegeben Dateipfad, hier kann aufgrund der Dateiendung ein neue Datei angelegt werden.
		/// </summary>
		/// <returns></returns>
		private bool CheckFilePath()
		{
			// If the file already exists, this returns true and does nothing else. If it does not,
			// the user chooses a format and an empty file of that kind is written.
			string dateiname = textBox_filepath.Text;
			if (!System.IO.File.Exists(dateiname))
			{
				LanguageProperties langprops = LanguageProperties.GetInstance();
				ChooseFormat cf = new ChooseFormat(SyncEntryType.File,dateiname);
				cf.ShowDialog(this);
				try {
					// The choice is a string. "dtxml" writes through the DeskTimer XML serializer
					// and "ical" through VEventConnector with no appointments. Any other value,
					// for example when the dialog is closed without a choice, returns false and no
					// file is written.
					if (cf.Choosen == "dtxml")  {
						DeskTimerAppointmentXmlSerializer serv = new DeskTimerAppointmentXmlSerializer();
						serv.WriteTermineSecure(dateiname);
					}
					else if (cf.Choosen == "ical")  {
						VEventConnector serv = new VEventConnector(Properties.Sprache.ResourceManager);
						serv.WriteTermineSecure(dateiname, null);
					}else return false;
				}catch (Exception ex){
					MessageBox.Show(string.Format(langprops.GetString("global_errormessage"), ex.Message), langprops.GetString("global_error_title"));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Liest die Iteam aus einer Datei
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonReadicalClick(object sender, EventArgs e)
		{
			// This category container is shared by whichever connector reads the file, so
			// categories found while reading are collected in it.
			KategorieContainer katcon = new KategorieContainer();
			try
			{
				string filepath = textBox_filepath.Text;
				// When CheckFilePath returns false, nothing is read and no message is shown beyond
				// the one CheckFilePath may have raised.
				if (CheckFilePath())  {
					// The reader is chosen from FormatHelper's verdict on the path, not from the
					// format picked in ChooseFormat. A type other than "dtxml" or "ical" shows the
					// type error.
					string typ = FormatHelper.GetFileFormat(filepath);
					if (typ == "dtxml")  {
						DeskTimerAppointmentXmlConnector xmlApp = new DeskTimerAppointmentXmlConnector(katcon);
                        // The filter is built from the current settings. Because the controls are
                        // bound, the test read uses the filter values the dialog shows right now.
                        SyncFilter syncFilter = new SyncFilter();
                        SyncFilterSettingsTransfer.TransferFromSettings(syncFilter);
                        xmlApp.SyncFilter = syncFilter;

						xmlApp.ReadTermineSecure(filepath);
						// Shows how many appointments the XML connector loaded into its own
						// container after filtering.
						MessageBox.Show(string.Format(Properties.Sprache.global_readapp_xml, xmlApp.AppointmentContainer.Count));
					}
					else if (typ == "ical")  {
						VEventConnector serv = new VEventConnector(Properties.Sprache.ResourceManager);
                        SyncFilter syncFilter = new SyncFilter();
                        SyncFilterSettingsTransfer.TransferFromSettings(syncFilter);
                        serv.SyncFilter = syncFilter;

                        // The iCal connector fills a container supplied by the caller, so the
                        // count comes from result and not from the connector.
                        DeskTimer.net.items.desktimer.appointment.AppointmentContainer result = new AppointmentContainer(katcon);
						serv.ReadTermineSecure(filepath, result);
						
						MessageBox.Show(string.Format(Properties.Sprache.global_readapp_ical, result.Count));
					}
					else MessageBox.Show(Properties.Sprache.filesync_typeerror);
				}
			}catch (Exception ex){
				// Any read failure is logged and shown with its message. The dialog stays open
				// either way.
				Log.Error("Fehler beim Apptest", ex);
				MessageBox.Show(string.Format(Properties.Sprache.global_readapp_error, ex.Message));
			}
		}

		/// <summary>
		/// Okay Button gedrückt, also Einsellung setzen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonOkayClick(object sender, EventArgs e)
		{
            // The key joins the file path and the source id with a pipe. A path P with source id S
            // gives "P|S".
            var syncHistoryKey = textBox_filepath.Text + "|" + SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);
            // The three combo box selections are saved only when this check returns true.
            if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, syncHistoryKey))
            {
                SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
                SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
                SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
            }
            else
            {
                // The Okay button's DialogResult.OK has already been set on the form when Click
                // runs. Setting None here keeps the dialog open so the user can adjust the entry.
                DialogResult = DialogResult.None;
            }
		}

		/// <summary>
		/// Verbindungsdaten festlegen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonConnectionDataClick(object sender, EventArgs e)
		{
			LanguageProperties langprops = LanguageProperties.GetInstance();

			openFileDialog.FileName = textBox_filepath.Text;
			openFileDialog.Title = langprops.GetString("opentermindialogtitle", "global");
			openFileDialog.Filter = Properties.Sprache.FileFilter_TerminDateien;
			// CheckFileExists is false, so a file that does not exist yet can be chosen. It is not
			// created here, and SetOkayButton keeps Okay disabled until the file exists.
			openFileDialog.CheckFileExists = false;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				textBox_filepath.Text = openFileDialog.FileName;
				SetOkayButton();
			}
		}

		/// <summary>
		/// Textbox verlassen, also überprüfen ob der Pfad passt
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBoxFilepathLeave(object sender, EventArgs e)
		{
			string filepath = textBox_filepath.Text;
			// An empty path only disables Okay. Otherwise CheckFilePath may create the file, and
			// its result is ignored because SetOkayButton checks again whether the file exists.
			if (filepath.Length != 0)
			{
				CheckFilePath();
				SetOkayButton();
			}
			else button_okay.Enabled = false;
		}

		/// <summary>
		/// Okay Button aktivieren bzw deaktivieren
		/// </summary>
		private void SetOkayButton()
		{
			// Okay needs three things: a non-empty path, a file that exists at that path, and a
			// non-empty name. The test button needs only a non-empty path, so a missing file can
			// still be tested and created through CheckFilePath.
			var tempOkay = true;
			if (textBox_filepath.Text.Length == 0)
			{
				tempOkay = false;
				button_testconnect.Enabled = false;
			}
			else
			{
				button_testconnect.Enabled = true;

				if (!System.IO.File.Exists(textBox_filepath.Text))
				{
					tempOkay = false;
				}
				else if (textBox_name.Text.Length == 0)
				{
					tempOkay = false;
				}
			}
			button_okay.Enabled = tempOkay;
		}


		private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e)
		{
		    SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "File", _syncentrydata);
		}

		private void ButtonHelpClick(object sender, EventArgs e)
		{
			// The tab index selects the help page. Indexes 0 to 3 follow the order in which
			// InitializeComponent adds the connection, filter, modification and expert pages, and
			// index 4 is the timer page. Any other index shows no help.
			int ind = tabControl1.SelectedIndex;

			switch(ind)
			{
			    case 0:
			        Help.ShowHelp(this, DeskConnect.Properties.Settings.Default.BaseConfiguration.HelpFilePath, "verbindung5.htm");
			        break;
			    case 1:
			        Help.ShowHelp(this, DeskConnect.Properties.Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter5.htm");
			        break;
			    case 2:
			        Help.ShowHelp(this, DeskConnect.Properties.Settings.Default.BaseConfiguration.HelpFilePath, "modifizierung5.htm");
			        break;
			    case 3:
			        Help.ShowHelp(this, DeskConnect.Properties.Settings.Default.BaseConfiguration.HelpFilePath, "erweitert5.htm");
			        break;
			    case 4:
			        Help.ShowHelp(this, DeskConnect.Properties.Settings.Default.BaseConfiguration.HelpFilePath, "timer5.htm");
			        break;
			}
		}

		#endregion

		#region Kategorierichtlinienumwandlung

		/// <summary>
		/// Kategorierichtlinienumwandlung werden aktiviert oder deaktiviertet, 
		/// auch wird der Springtext konfiguriert
		/// </summary>
		private void EnableAutokategorie()
		{
            int sync = comboBox_syncrichtung.SelectedIndex;
			// Only direction indexes 0 and 1 allow the category replacement rules to be edited.
			// For any other index, including -1 when nothing is selected, all three buttons are
			// disabled and the info picture is shown.
			bool import_export = (sync == 0 || sync == 1) ? true : false;

			this.infobox_modify.Visible = !import_export;

			if (import_export)
			{
				// Buttons setzen
				bool nichtsAusgewaehlt = listView_switchkategorien.SelectedItems.Count == 0;
				this.button_clear.Enabled = !nichtsAusgewaehlt;
				this.button_edit.Enabled = !nichtsAusgewaehlt;
				this.button_add.Enabled = true;
			}
			else // Button deaktivieren
			{
				this.button_add.Enabled = false;
				this.button_clear.Enabled = false;
				this.button_edit.Enabled = false;
			}
		}

		/// <summary>
		/// Auswahl in der ListView geändert, Buttons anpassen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ListViewSwitchkategorienSelectedIndexChanged(object sender, EventArgs e)
		{
			this.EnableAutokategorie();
		}

		/// <summary>
		/// Feuert bei Exportrichtung ändern, bzw Anzeige ändern
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ComboBoxSyncrichtungSelectedIndexChanged(object sender, EventArgs e)
		{
			this.EnableAutokategorie();
		}

		/// <summary>
		/// Hinzufügen Button gedrückt
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonAddClick(object sender, EventArgs e)
		{
			// Passing null opens the condition form for a new rule.
			KategorieReplaceConditionForm krcf = new KategorieReplaceConditionForm(null);
			if (krcf.ShowDialog(this) == DialogResult.OK)
			{
			    // The settings list can be null when no rule has been stored yet, so it is created
			    // on first use.
			    if (Properties.Settings.Default.KategorieReplaceConditionList == null)
			        Properties.Settings.Default.KategorieReplaceConditionList =
			            new System.Collections.Generic.LinkedList<DeskConnect.synchronize.KategorieReplaceCondition>();

			    // New rules go at the end. RefreshConditionList then adds the row last, which
			    // keeps row index and list position equal.
			    Properties.Settings.Default.KategorieReplaceConditionList.AddLast(krcf.KategorieReplaceCondition);

                RefreshConditionList();
			}
		}

		/// <summary>
		/// Eintrag bearbeiten
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonEditClick(object sender, EventArgs e)
		{
            var selectedItems = listView_switchkategorien.SelectedItems;
			if (selectedItems.Count == 0)
			{
				MessageBox.Show(DeskConnect.Properties.Sprache.NoElementSelected, DeskConnect.Properties.Sprache.NoElementSelected_Title);
				return;
			}

            // The ListView allows only one selection, so the first enumerated item is the selected
            // row.
            var it = selectedItems.GetEnumerator();
            it.MoveNext();
            var si = (ListViewItem)it.Current;

			// ListviewItem bestimmen
			if (si != null)
			{
			    KategorieReplaceCondition orkrc = null;
			    var count = 0;

                // The linked list has no indexer, so this walks it and counts up to the row index.
                // It finds the rule only because RefreshConditionList builds the rows in list
                // order.
                foreach (DeskConnect.synchronize.KategorieReplaceCondition krcTemp in Properties.Settings.Default.KategorieReplaceConditionList)
                {
                    if (count == si.Index)
                    {
                        orkrc = krcTemp;
                        break;
                    }
                    count++;
                }


			    if (orkrc != null)
			    {
			        var krcf = new KategorieReplaceConditionForm(orkrc);
			        if (krcf.ShowDialog(this) == DialogResult.OK)
			        {
			            if (Properties.Settings.Default.KategorieReplaceConditionList == null)
			                Properties.Settings.Default.KategorieReplaceConditionList =
			                    new System.Collections.Generic.LinkedList<DeskConnect.synchronize.KategorieReplaceCondition>();

			            // The edited values are passed to Create on the existing rule object. No
			            // list node is added or removed, so the rule keeps its position.
			            orkrc.Create(krcf.KategorieReplaceCondition);

			            RefreshConditionList();
			        }
			    }
			}
		}

		/// <summary>
		/// Lösche einen Eintrag in der Kategorie Substitution
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonClearClick(object sender, EventArgs e)
		{
		    var selectedItems = listView_switchkategorien.SelectedItems;
			if (selectedItems.Count == 0)
			{
				MessageBox.Show(DeskConnect.Properties.Sprache.NoElementSelectedClear, DeskConnect.Properties.Sprache.NoElementSelected_Title);
				return;
			}

            var it = selectedItems.GetEnumerator();
			it.MoveNext();
			ListViewItem si = (ListViewItem)it.Current;

			// ListviewItem bestimmen
			if (si != null)
			{
			    var count = 0;

                // As in editing, the row index is matched by counting through the list in order.
                foreach (DeskConnect.synchronize.KategorieReplaceCondition krcTemp in Properties.Settings.Default.KategorieReplaceConditionList)
                {
                    if (count == si.Index)
                    {
                        // The break right after Remove stops the foreach, because enumerating a
                        // LinkedList further after changing it would throw.
                        Properties.Settings.Default.KategorieReplaceConditionList.Remove(krcTemp);
                        break;
                    }
                    count++;
                }

                RefreshConditionList();
			}
		}

		/// <summary>
		/// Kategorierichtlinienumwandlung ListView befüllen
		/// </summary>
		private void RefreshConditionList()
		{
			// The rows are rebuilt from scratch after every change, so the selection is lost. The
			// EnableAutokategorie call at the end then disables edit and delete again.
			listView_switchkategorien.Items.Clear();
			
			// Neue Listitems properties.settings.KategorieReplaceConditionList
		    if (Properties.Settings.Default.KategorieReplaceConditionList != null)
		    {
		        foreach (DeskConnect.synchronize.KategorieReplaceCondition krc in Properties.Settings.Default.KategorieReplaceConditionList)
		        {
		            ListViewItem lvi = new ListViewItem();
		            // A rule with an empty search text is shown with the localized label for all
		            // entries.
		            lvi.Text = string.IsNullOrEmpty(krc.Name) ? DeskConnect.Properties.Sprache.List_allEntries : krc.Name;

		            // An empty target value is shown as "{Kategorie löschen}", which marks a rule
		            // with no target category.
		            lvi.SubItems.Add(string.IsNullOrEmpty(krc.Value) ? "{Kategorie löschen}" : krc.Value);
		            listView_switchkategorien.Items.Add(lvi);
		        }
		    }
			EnableAutokategorie();
		}
		#endregion

        #region Color
        /// <summary>
        /// Applikationsfarbe ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonColorClick(object sender, EventArgs e)
        {
            this.colorDialog1.AllowFullOpen = true;
            this.colorDialog1.FullOpen = true;
            this.colorDialog1.AnyColor = true;
            // The dialog opens on the stored color. Only OK writes the new color to the settings,
            // and ShowColor repeats it on the button.
            this.colorDialog1.Color = Properties.Settings.Default.syncentry_farbe;

            if (this.colorDialog1.ShowDialog(this) == DialogResult.OK)
            {
                Properties.Settings.Default.syncentry_farbe = this.colorDialog1.Color;
                ShowColor();
            }
        }/// <summary>
        /// Farbe anzeigen
        /// </summary>
        private void ShowColor()
        {
            // The button's background is the only display of the chosen entry color.
            this.button_color.BackColor = Properties.Settings.Default.syncentry_farbe;
        }
        #endregion
        #region Init

        /// <summary>
        /// Ressourcen
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip. The other controls are released through the form's
            // Controls in base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppFileSyncPropertyForm));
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
            this.groupBox_filepath = new System.Windows.Forms.GroupBox();
            this.checkBox_securetransfer = new System.Windows.Forms.CheckBox();
            this.button_browse = new System.Windows.Forms.Button();
            this.button_testconnect = new System.Windows.Forms.Button();
            this.textBox_filepath = new System.Windows.Forms.TextBox();
            this.label_icalurl = new System.Windows.Forms.Label();
            this.tabPage_syncprop_sync = new System.Windows.Forms.TabPage();
            this.groupBox_katfilter_0 = new System.Windows.Forms.GroupBox();
            this.textBox_categories = new System.Windows.Forms.TextBox();
            this.label_categories = new System.Windows.Forms.Label();
            this.comboBox_categoriefilter = new System.Windows.Forms.ComboBox();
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
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.button_help = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage_syncprop_connection.SuspendLayout();
            this.groupBox_syncname.SuspendLayout();
            this.groupBox_filepath.SuspendLayout();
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
            this.button_okay.Location = new System.Drawing.Point(75, 345);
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
            this.button_abbruch.Location = new System.Drawing.Point(166, 345);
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
            this.tabPage_syncprop_connection.Controls.Add(this.groupBox_filepath);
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
            this.textBox_alias.Location = new System.Drawing.Point(197, 43);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(68, 20);
            this.textBox_alias.TabIndex = 7;
            this.textBox_alias.Text = global::DeskConnect.Properties.Settings.Default.syncentry_alias;
            // 
            // label_alias
            // 
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(194, 28);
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
            this.textBox_name.Size = new System.Drawing.Size(183, 20);
            this.textBox_name.TabIndex = 3;
            this.textBox_name.Text = global::DeskConnect.Properties.Settings.Default.syncentry_name;
            // 
            // groupBox_filepath
            // 
            this.groupBox_filepath.Controls.Add(this.checkBox_securetransfer);
            this.groupBox_filepath.Controls.Add(this.button_browse);
            this.groupBox_filepath.Controls.Add(this.button_testconnect);
            this.groupBox_filepath.Controls.Add(this.textBox_filepath);
            this.groupBox_filepath.Controls.Add(this.label_icalurl);
            this.groupBox_filepath.Location = new System.Drawing.Point(6, 109);
            this.groupBox_filepath.Name = "groupBox_filepath";
            this.groupBox_filepath.Size = new System.Drawing.Size(311, 129);
            this.groupBox_filepath.TabIndex = 15;
            this.groupBox_filepath.TabStop = false;
            this.groupBox_filepath.Text = "Pfad zur Termindatei";
            // 
            // checkBox_securetransfer
            // 
            this.checkBox_securetransfer.AutoSize = true;
            this.checkBox_securetransfer.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_securetransfer;
            this.checkBox_securetransfer.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_securetransfer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_securetransfer.Location = new System.Drawing.Point(10, 106);
            this.checkBox_securetransfer.Name = "checkBox_securetransfer";
            this.checkBox_securetransfer.Size = new System.Drawing.Size(171, 17);
            this.checkBox_securetransfer.TabIndex = 10;
            this.checkBox_securetransfer.Text = "sichere Übertragung aktivieren";
            this.checkBox_securetransfer.UseVisualStyleBackColor = true;
            // 
            // button_browse
            // 
            this.button_browse.AutoSize = true;
            this.button_browse.Location = new System.Drawing.Point(156, 70);
            this.button_browse.Name = "button_browse";
            this.button_browse.Size = new System.Drawing.Size(143, 24);
            this.button_browse.TabIndex = 8;
            this.button_browse.Text = "durchsuchen";
            this.button_browse.UseVisualStyleBackColor = true;
            this.button_browse.Click += new System.EventHandler(this.ButtonConnectionDataClick);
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
            // textBox_filepath
            // 
            this.textBox_filepath.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentryfile_path", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_filepath.Location = new System.Drawing.Point(10, 38);
            this.textBox_filepath.Name = "textBox_filepath";
            this.textBox_filepath.Size = new System.Drawing.Size(289, 20);
            this.textBox_filepath.TabIndex = 6;
            this.textBox_filepath.Text = global::DeskConnect.Properties.Settings.Default.syncentryfile_path;
            this.textBox_filepath.Leave += new System.EventHandler(this.TextBoxFilepathLeave);
            // 
            // label_icalurl
            // 
            this.label_icalurl.AutoSize = true;
            this.label_icalurl.Location = new System.Drawing.Point(7, 22);
            this.label_icalurl.Name = "label_icalurl";
            this.label_icalurl.Size = new System.Drawing.Size(60, 13);
            this.label_icalurl.TabIndex = 5;
            this.label_icalurl.Text = "Terminpfad";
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
            this.groupBox_katfilter_0.Controls.Add(this.textBox_categories);
            this.groupBox_katfilter_0.Controls.Add(this.label_categories);
            this.groupBox_katfilter_0.Controls.Add(this.comboBox_categoriefilter);
            this.groupBox_katfilter_0.Location = new System.Drawing.Point(6, 147);
            this.groupBox_katfilter_0.Name = "groupBox_katfilter_0";
            this.groupBox_katfilter_0.Size = new System.Drawing.Size(311, 119);
            this.groupBox_katfilter_0.TabIndex = 4;
            this.groupBox_katfilter_0.TabStop = false;
            this.groupBox_katfilter_0.Text = "groupBox_katfilter";
            // 
            // textBox_categories
            // 
            this.textBox_categories.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_categories", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_categories.Location = new System.Drawing.Point(21, 89);
            this.textBox_categories.Name = "textBox_categories";
            this.textBox_categories.Size = new System.Drawing.Size(259, 20);
            this.textBox_categories.TabIndex = 10;
            this.textBox_categories.Text = global::DeskConnect.Properties.Settings.Default.syncentry_categories;
            // 
            // label_categories
            // 
            this.label_categories.AutoSize = true;
            this.label_categories.Location = new System.Drawing.Point(18, 73);
            this.label_categories.Name = "label_categories";
            this.label_categories.Size = new System.Drawing.Size(172, 13);
            this.label_categories.TabIndex = 11;
            this.label_categories.Text = "Kategorieliste (mit Komma getrennt)";
            // 
            // comboBox_categoriefilter
            // 
            this.comboBox_categoriefilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_categoriefilter.FormattingEnabled = true;
            this.comboBox_categoriefilter.Items.AddRange(new object[] {
            "Folgende Termine aus der Synchronisierung ausschließen",
            "Folgende Termine in die Synchronisierung einbeziehen"});
            this.comboBox_categoriefilter.Location = new System.Drawing.Point(6, 36);
            this.comboBox_categoriefilter.Name = "comboBox_categoriefilter";
            this.comboBox_categoriefilter.Size = new System.Drawing.Size(285, 21);
            this.comboBox_categoriefilter.TabIndex = 12;
            // 
            // groupBox_notsync
            // 
            this.groupBox_notsync.Controls.Add(this.numericUpDown_pastDays);
            this.groupBox_notsync.Controls.Add(this.label_pastdays);
            this.groupBox_notsync.Controls.Add(this.checkBox_old);
            this.groupBox_notsync.Controls.Add(this.checkBox_notprivat);
            this.groupBox_notsync.Controls.Add(this.checkBox_privat);
            this.groupBox_notsync.Location = new System.Drawing.Point(6, 6);
            this.groupBox_notsync.Name = "groupBox_notsync";
            this.groupBox_notsync.Size = new System.Drawing.Size(311, 122);
            this.groupBox_notsync.TabIndex = 3;
            this.groupBox_notsync.TabStop = false;
            this.groupBox_notsync.Text = "folgende Termine nicht synchronisieren";
            // 
            // numericUpDown_pastDays
            // 
            this.numericUpDown_pastDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::DeskConnect.Properties.Settings.Default, "syncentry_pastdays", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericUpDown_pastDays.Location = new System.Drawing.Point(21, 87);
            this.numericUpDown_pastDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_pastDays.Name = "numericUpDown_pastDays";
            this.numericUpDown_pastDays.Size = new System.Drawing.Size(54, 20);
            this.numericUpDown_pastDays.TabIndex = 14;
            this.numericUpDown_pastDays.Value = global::DeskConnect.Properties.Settings.Default.syncentry_pastdays;
            // 
            // label_pastdays
            // 
            this.label_pastdays.AutoSize = true;
            this.label_pastdays.Location = new System.Drawing.Point(81, 89);
            this.label_pastdays.Name = "label_pastdays";
            this.label_pastdays.Size = new System.Drawing.Size(32, 13);
            this.label_pastdays.TabIndex = 13;
            this.label_pastdays.Text = "Tage";
            // 
            // checkBox_old
            // 
            this.checkBox_old.AutoSize = true;
            this.checkBox_old.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_old;
            this.checkBox_old.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_old.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_old", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_old.Location = new System.Drawing.Point(6, 64);
            this.checkBox_old.Name = "checkBox_old";
            this.checkBox_old.Size = new System.Drawing.Size(226, 17);
            this.checkBox_old.TabIndex = 0;
            this.checkBox_old.Text = "vergangene Termine nicht synchronisieren";
            this.checkBox_old.UseVisualStyleBackColor = true;
            // 
            // checkBox_notprivat
            // 
            this.checkBox_notprivat.AutoSize = true;
            this.checkBox_notprivat.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_notprivate;
            this.checkBox_notprivat.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_notprivate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_notprivat.Location = new System.Drawing.Point(6, 41);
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
            this.checkBox_privat.Location = new System.Drawing.Point(6, 19);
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
            this.tabPage_syncprop_modification.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_syncprop_modification.Size = new System.Drawing.Size(323, 301);
            this.tabPage_syncprop_modification.TabIndex = 3;
            this.tabPage_syncprop_modification.Text = "Modifizierung";
            this.tabPage_syncprop_modification.UseVisualStyleBackColor = true;
            // 
            // groupBox_zaehlung
            // 
            this.groupBox_zaehlung.Controls.Add(this.textBox_zaehlung);
            this.groupBox_zaehlung.Controls.Add(this.label_zaehlung);
            this.groupBox_zaehlung.Location = new System.Drawing.Point(6, 197);
            this.groupBox_zaehlung.Name = "groupBox_zaehlung";
            this.groupBox_zaehlung.Size = new System.Drawing.Size(309, 87);
            this.groupBox_zaehlung.TabIndex = 12;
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
            this.label_zaehlung.Text = "Termine aus den folgenden Kategorien werden mit aktivierter Terminzählung übernommen";
            // 
            // groupBox_categories
            // 
            this.groupBox_categories.Controls.Add(this.button_clear);
            this.groupBox_categories.Controls.Add(this.button_edit);
            this.groupBox_categories.Controls.Add(this.button_add);
            this.groupBox_categories.Controls.Add(this.listView_switchkategorien);
            this.groupBox_categories.Controls.Add(this.infobox_modify);
            this.groupBox_categories.Location = new System.Drawing.Point(6, 16);
            this.groupBox_categories.Name = "groupBox_categories";
            this.groupBox_categories.Size = new System.Drawing.Size(306, 139);
            this.groupBox_categories.TabIndex = 8;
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
            this.infobox_modify.Image = global::DeskConnect.Properties.Resources.information2;
            this.infobox_modify.Location = new System.Drawing.Point(271, 19);
            this.infobox_modify.Name = "infobox_modify";
            this.infobox_modify.Size = new System.Drawing.Size(32, 32);
            this.infobox_modify.TabIndex = 8;
            this.infobox_modify.TabStop = false;
            // 
            // checkBox_disablealarm
            // 
            this.checkBox_disablealarm.AutoSize = true;
            this.checkBox_disablealarm.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_disablealarm;
            this.checkBox_disablealarm.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_disablealarm", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_disablealarm.Location = new System.Drawing.Point(12, 161);
            this.checkBox_disablealarm.Name = "checkBox_disablealarm";
            this.checkBox_disablealarm.Size = new System.Drawing.Size(113, 17);
            this.checkBox_disablealarm.TabIndex = 9;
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
            this.checkBox_synctimezone.Location = new System.Drawing.Point(5, 274);
            this.checkBox_synctimezone.Name = "checkBox_synctimezone";
            this.checkBox_synctimezone.Size = new System.Drawing.Size(184, 17);
            this.checkBox_synctimezone.TabIndex = 23;
            this.checkBox_synctimezone.Text = "Anpassung Zeitzone deaktivieren";
            this.checkBox_synctimezone.UseVisualStyleBackColor = true;
            // 
            // checkBox_synccomp
            // 
            this.checkBox_synccomp.AutoSize = true;
            this.checkBox_synccomp.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_icalsynccomp;
            this.checkBox_synccomp.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_icalsynccomp", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_synccomp.Location = new System.Drawing.Point(5, 251);
            this.checkBox_synccomp.Name = "checkBox_synccomp";
            this.checkBox_synccomp.Size = new System.Drawing.Size(277, 17);
            this.checkBox_synccomp.TabIndex = 22;
            this.checkBox_synccomp.Text = "Kompatibilität, wenn ICal-Format ein Tag später endet";
            this.checkBox_synccomp.UseVisualStyleBackColor = true;
            // 
            // groupBox_syncsource
            // 
            this.groupBox_syncsource.Controls.Add(this.comboBox_syncsource);
            this.groupBox_syncsource.Location = new System.Drawing.Point(5, 14);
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
            this.comboBox_syncsource.Location = new System.Drawing.Point(20, 28);
            this.comboBox_syncsource.Name = "comboBox_syncsource";
            this.comboBox_syncsource.Size = new System.Drawing.Size(276, 21);
            this.comboBox_syncsource.TabIndex = 0;
            this.comboBox_syncsource.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSyncsourceSelectedIndexChanged);
            // 
            // groupBox_syncrichtung
            // 
            this.groupBox_syncrichtung.Controls.Add(this.comboBox_syncrichtung);
            this.groupBox_syncrichtung.Controls.Add(this.label_syncrichtung);
            this.groupBox_syncrichtung.Location = new System.Drawing.Point(5, 93);
            this.groupBox_syncrichtung.Name = "groupBox_syncrichtung";
            this.groupBox_syncrichtung.Size = new System.Drawing.Size(310, 83);
            this.groupBox_syncrichtung.TabIndex = 18;
            this.groupBox_syncrichtung.TabStop = false;
            this.groupBox_syncrichtung.Text = "Synchronisierungsrichtung";
            // 
            // comboBox_syncrichtung
            // 
            this.comboBox_syncrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_syncrichtung.FormattingEnabled = true;
            this.comboBox_syncrichtung.Location = new System.Drawing.Point(21, 46);
            this.comboBox_syncrichtung.Name = "comboBox_syncrichtung";
            this.comboBox_syncrichtung.Size = new System.Drawing.Size(283, 21);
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
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(259, 346);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(85, 26);
            this.button_help.TabIndex = 19;
            this.button_help.Text = "Hilfe";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.ButtonHelpClick);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Information";
            // 
            // AppFileSyncPropertyForm
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(348, 377);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppFileSyncPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronisierung mit einer Datei";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_syncprop_connection.ResumeLayout(false);
            this.groupBox_syncname.ResumeLayout(false);
            this.groupBox_syncname.PerformLayout();
            this.groupBox_filepath.ResumeLayout(false);
            this.groupBox_filepath.PerformLayout();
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
        private System.Windows.Forms.GroupBox groupBox_filepath;
        private System.Windows.Forms.Button button_browse;
        private System.Windows.Forms.Button button_testconnect;
        /// <summary>
        /// Bound to the setting syncentryfile_path with OnPropertyChanged, so the setting follows
        /// each keystroke before Leave triggers CheckFilePath.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_filepath;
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
        private System.Windows.Forms.ComboBox comboBox_syncrichtung;
        private System.Windows.Forms.Label label_syncrichtung;
        private System.Windows.Forms.TextBox textBox_alias;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.CheckBox checkBox_synccomp;
        private System.Windows.Forms.ComboBox comboBox_categoriefilter;
        private System.Windows.Forms.Label label_categories;
        private System.Windows.Forms.TextBox textBox_categories;
        private System.Windows.Forms.NumericUpDown numericUpDown_pastDays;
        private System.Windows.Forms.Label label_pastdays;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.TabPage tabPage_syncprop_modification;
        private System.Windows.Forms.GroupBox groupBox_categories;
        private System.Windows.Forms.CheckBox checkBox_disablealarm;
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
        /// The row indexes of this list are used as positions in the KategorieReplaceConditionList
        /// setting.
        /// </summary>
        private System.Windows.Forms.ListView listView_switchkategorien;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label_farbe;
        private System.Windows.Forms.Button button_color;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.CheckBox checkBox_securetransfer;
        #endregion
		#region Logging
		/// <summary>
		/// The logger is named after the declaring type. In this class it records only failures of
		/// the test read.
		/// </summary>
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
	}
}
