/*
 * Provides the dialog for editing one Google Calendar sync entry, whose designer-bound controls
 * read and write Settings.Default directly as the user types or ticks. The constructor fills the
 * combo boxes and the category-replacement list from the settings and the given entry data;
 * SetOkayButton then gates OK, calendar browsing and the connection test on required text fields.
 * The connection test runs ReadTermine on a worker thread while a modal status form shows
 * progress, sharing _statusform between both threads. OK saves the combo selections only after
 * SyncEntrySettingsTransfer accepts the sync history key; otherwise the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeskConnect.items.connector.google;
using DeskConnect.Properties;
using DeskConnect.Helper;

namespace DeskConnect.SyncFormulare.GoogleSync {
	public partial class GoogleCalendarPropertyForm : Form {
		/// <summary>
		/// Entry data used when the combo boxes are set up and saved and when the sync history key
		/// is checked.
		/// </summary>
		private readonly SyncEntryDataGoogleCalendar _syncentrydata;
		/// <summary>
		/// Status form shared by the click handler, which shows it modally, and the worker thread,
		/// which writes Status and HasEnded to it.
		/// </summary>
		private Helper.TestConnectionStatus _statusform;

		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// _syncentrydata is assigned before anything else so later setup calls can read it.
		/// SetOkayButton runs after all controls are filled so the buttons match the values loaded
		/// from the settings.
		/// </summary>
		public GoogleCalendarPropertyForm(SyncEntryDataGoogleCalendar syncentrydata) {
			_syncentrydata = syncentrydata;
			InitializeComponent();
			DeskTimer.Utils.LanguageProperties sprache = DeskTimer.Utils.LanguageProperties.GetInstance();
			sprache.localizeForm(this, "googlesync", null);

			Helper.PropertyFormHelper.AddTimerPage(tabControl1);

			Helper.PropertyFormHelper.initInfoTooltips(this, tabControl1, Properties.Sprache.ResourceManager, toolTip1);

			SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "GoogleCalendar", syncentrydata, false, false);
			SyncEntrySettingsTransfer.InitializeCategoryFilter(comboBox_categoriefilter, syncentrydata);

			SetOkayButton();
			RefreshConditionList();

			ShowColor();
		}

		/// <summary>
		/// The worker thread is started before ShowDialog blocks, so TestConnect may already be
		/// writing to _statusform before the dialog appears.
		/// </summary>
		private void ButtonTestconnectClick(object sender, EventArgs e) {
			_statusform = new Helper.TestConnectionStatus();
			_statusform.Text = Properties.Sprache.googlesync_title;
			_statusform.HasEnded = false;

			System.Threading.Thread testthread = new System.Threading.Thread(TestConnect);
			testthread.Name = "Google - testConnect";
			testthread.Start();
			// The thread is registered with the application's ThreadManager after it has started.
			Settings.Default.ThreadManager.AddThread(testthread);
			_statusform.ShowDialog();
		}

		/// <summary>
		/// Runs on the worker thread and reads credentials and the calendar id from
		/// Settings.Default, which the bound text boxes have already updated.
		/// </summary>
		private void TestConnect() {
			_statusform.Status = Properties.Sprache.googlesync_1;

			GoogleCalendarConnector googleCalendarConnector =
				new GoogleCalendarConnector(Properties.Sprache.ResourceManager) {
					                                                                Username = Settings.Default.googlecal_user,
					                                                                Password = Settings.Default.googlecal_pwd,
					                                                                CalendarId = Settings.Default.syncentry_folderid
					                                                                };

			try {
				DeskTimer.net.items.KategorieContainer katContainer;
				DeskTimer.net.items.desktimer.appointment.AppointmentContainer appcontainer;
				synchronize.SyncFilter filter;

				katContainer = new DeskTimer.net.items.KategorieContainer();
				appcontainer = new DeskTimer.net.items.desktimer.appointment.AppointmentContainer(katContainer);
				filter = new synchronize.SyncFilter();
				// The filter is loaded from the current settings so the test read applies the same
				// filter as this entry.
				DeskConnect.Helper.SyncFilterSettingsTransfer.TransferFromSettings(filter);

				googleCalendarConnector.SyncFilter = filter;

				googleCalendarConnector.Status = _statusform;
				_statusform.Status = Properties.Sprache.googlesync_2;
				googleCalendarConnector.ReadTermine("default", appcontainer, katContainer);
				// Reports the number of appointments read, for example 12 when the calendar
				// returned twelve entries.
				_statusform.Status = string.Format(Properties.Sprache.googlesync_3, appcontainer.Count);
				// SetOkayButton touches controls, so it is queued onto the UI thread instead of
				// being called from the worker.
				BeginInvoke(new MethodInvoker(SetOkayButton));
			} catch (Exception ex) {
				// When an inner exception exists, its message comes first, then " / " and the
				// outer message.
				_statusform.Status = (ex.InnerException == null) ?
					string.Format(Properties.Sprache.googlesync_error, ex.Message) :
					string.Format(Properties.Sprache.googlesync_error, ex.InnerException.Message + " / " + ex.Message);
			} finally {
				// Runs on success and on failure, so the status form always learns that the test
				// has ended.
				_statusform.HasEnded = true;
			}
		}

		private void ButtonOkayClick(object sender, EventArgs e) {
			// The key joins folder id, store id and sync source id with "|", for example
			// "abc|s1|3".
			string syncHistoryKey = Settings.Default.syncentry_folderid + "|" + Settings.Default.syncentry_storeid + "|" +
			                        SyncEntrySettingsTransfer.GetSyncSourceId(comboBox_syncsource, _syncentrydata);
			if (SyncEntrySettingsTransfer.QueryIfSyncHistoryKeyChanged(_syncentrydata, syncHistoryKey)) {
				SyncEntrySettingsTransfer.SaveSyncType(comboBox_syncrichtung);
				SyncEntrySettingsTransfer.SaveSyncSource(comboBox_syncsource, _syncentrydata);
				SyncEntrySettingsTransfer.SaveSyncCategory(comboBox_categoriefilter);
			} else {
				// button_okay has DialogResult.OK in the designer; resetting it to None keeps the
				// dialog open when the key check does not pass, and nothing is saved.
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}

		/// <summary>
		/// The connector gets only the username and password here, with no calendar id, because the
		/// user is about to pick the calendar.
		/// </summary>
		private void ButtonChoosecalClick(object sender, EventArgs e) {
			DeskConnect.GoogleSync.SelectGoogleCalendar selectGoogleCalendar;
			GoogleCalendarConnector googleCalendarConnector;
			try {
				selectGoogleCalendar = new DeskConnect.GoogleSync.SelectGoogleCalendar();
				googleCalendarConnector =
					new GoogleCalendarConnector(Properties.Sprache.ResourceManager) {
						                                                                Username = Settings.Default.googlecal_user,
						                                                                Password = Settings.Default.googlecal_pwd
						                                                                };
			} catch (Exception ex) {
				Log.Error("Fehler beim Zugriff auf den Google Kalender", ex);
				DeskConnect.Helper.MessageHelper.ShowError(ex, "googlesync");
				// Returning early skips SetOkayButton, so button states stay as they were.
				return;
			}
			selectGoogleCalendar.GoogleCalendarConnector = googleCalendarConnector;
			selectGoogleCalendar.CalendarName = Settings.Default.syncentry_foldername;
			selectGoogleCalendar.CalendarID = Settings.Default.syncentry_folderid;

			// Name and id are written to the settings only when the selection dialog returns OK.
			if (selectGoogleCalendar.ShowDialog(this) == DialogResult.OK) {
				Settings.Default.syncentry_foldername = selectGoogleCalendar.CalendarName;
				Settings.Default.syncentry_folderid = selectGoogleCalendar.CalendarID;
				// Mono's binding does not follow the settings' PropertyChanged, so the box is re-read.
				textBox_calendarname.DataBindings[0].ReadValue();
			}

			SetOkayButton();
		}

		/// <summary>
		/// OK needs non-empty name, user, calendar name and password. Browsing and testing need
		/// only user and password. For example, with user and password filled but no calendar
		/// chosen, OK stays disabled while both other buttons are enabled.
		/// </summary>
		private void SetOkayButton() {
			bool boolOK = true;

			if (textBox_name.Text.Length == 0) {
				boolOK = false;
			} else if (textBox_googleuser.Text.Length == 0) {
				boolOK = false;
			} else if (textBox_calendarname.Text.Length == 0) {
				boolOK = false;
			} else if (textBox_googlepassword.Text.Length == 0) {
				boolOK = false;
			}

			button_okay.Enabled = boolOK;

			button_choosecal.Enabled = (textBox_googleuser.Text.Length > 0 && textBox_googlepassword.Text.Length > 0);
			button_testconnect.Enabled = (textBox_googleuser.Text.Length > 0 && textBox_googlepassword.Text.Length > 0);
		}

		/// <summary>
		/// The three Leave handlers recheck the buttons only when focus leaves a box, not on every
		/// keystroke.
		/// </summary>
		private void TextBoxNameLeave(object sender, EventArgs e) {
			SetOkayButton();
		}

		private void TextBoxGoogleuserLeave(object sender, EventArgs e) {
			SetOkayButton();
		}

		private void TextBoxGooglepasswordLeave(object sender, EventArgs e) {
			SetOkayButton();
		}

		/// <summary>
		/// Runs the constructor's InitializeSyncType call again against the newly selected source.
		/// </summary>
		private void ComboBoxSyncsourceSelectedIndexChanged(object sender, EventArgs e) {
			SyncEntrySettingsTransfer.InitializeSyncType(comboBox_syncrichtung, comboBox_syncsource, "GoogleCalendar", _syncentrydata, false, false);
		}

		/// <summary>
		/// The designer creates four pages at indexes 0 to 3. Index 4 exists only if a page is
		/// appended later, as AddTimerPage may do. Any other index opens no help.
		/// </summary>
		private void ButtonHelpClick(object sender, EventArgs e) {
			int tabselected = tabControl1.SelectedIndex;

			switch (tabselected) {
				case 0:
					Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "verbindung4.htm");
					break;
				case 1:
					Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "syncfilter4.htm");
					break;
				case 2:
					Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "modifizierung4.htm");
					break;
				case 3:
					Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "erweitert4.htm");
					break;
				case 4:
					Help.ShowHelp(this, Settings.Default.BaseConfiguration.HelpFilePath, "timer4.htm");
					break;
			}

			return;
		}

		/// <summary>
		/// The dialog starts from the stored colour, and the setting changes only on OK.
		/// </summary>
		private void ButtonColorClick(object sender, EventArgs e) {
			colorDialog1.AllowFullOpen = true;
			colorDialog1.FullOpen = true;
			colorDialog1.AnyColor = true;
			colorDialog1.Color = Settings.Default.syncentry_farbe;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK) {
				Settings.Default.syncentry_farbe = colorDialog1.Color;
				ShowColor();
			}
		}

		/// <summary>
		/// Shows the stored colour as the background of the colour button, which has no text.
		/// </summary>
		private void ShowColor() {
			button_color.BackColor = Settings.Default.syncentry_farbe;
		}

		private void ComboBoxSyncrichtungSelectedIndexChanged(object sender, EventArgs e) {
			EnableAutokategorie();
		}

		/// <summary>
		/// Only direction index 0 allows editing category replacements. Any other index, including
		/// -1 when nothing is selected, disables all three buttons and shows the info picture. With
		/// index 0, Add is always enabled, while Edit and Clear need a selected row.
		/// </summary>
		private void EnableAutokategorie() {
			int richtung = comboBox_syncrichtung.SelectedIndex;
			bool mitKategoriezuweisung = false;
			switch (richtung) {
				case 0:
					mitKategoriezuweisung = true;
					infobox_modify_google.Visible = false;
					break;
				default:
					mitKategoriezuweisung = false;
					infobox_modify_google.Visible = true;
					break;
			}

			if (mitKategoriezuweisung) {
				ListView.SelectedListViewItemCollection listviewitem = listView_switchkategorien.SelectedItems;
				bool show = (listviewitem.Count == 0) ? false : true;

				button_clear.Enabled = show;
				button_edit.Enabled = show;
				button_add.Enabled = true;
			} else {
				button_add.Enabled = false;
				button_clear.Enabled = false;
				button_edit.Enabled = false;
			}
		}

		/// <summary>
		/// The condition list in the settings is created on first use, so a null list is valid
		/// before any condition has been added.
		/// </summary>
		private void ButtonAddClick(object sender, EventArgs e) {
			synchronize.KategorieReplaceConditionForm kategorieReplaceConditionForm =
				new DeskConnect.synchronize.KategorieReplaceConditionForm(null);

			if (kategorieReplaceConditionForm.ShowDialog(this) == DialogResult.OK) {
				if (Settings.Default.KategorieReplaceConditionList == null) {
					Settings.Default.KategorieReplaceConditionList =
						new LinkedList<global::DeskConnect.synchronize.KategorieReplaceCondition>();
				}
				Settings.Default.KategorieReplaceConditionList.AddLast(kategorieReplaceConditionForm.KategorieReplaceCondition);
				RefreshConditionList();
			}
		}

		/// <summary>
		/// Finds the condition by counting linked-list nodes up to the selected row's Index. This
		/// works because RefreshConditionList adds rows in list order.
		/// </summary>
		private void ButtonEditClick(object sender, EventArgs e) {
			ListView.SelectedListViewItemCollection listviewitem = listView_switchkategorien.SelectedItems;
			if (listviewitem.Count == 0) {
				MessageBox.Show(Properties.Sprache.NoElementSelected, Properties.Sprache.NoElementSelected_Title);
				return;
			}
		    var enumerator = listviewitem.GetEnumerator();
		    enumerator.MoveNext();
            ListViewItem listviewItem = (ListViewItem)enumerator.Current;
			synchronize.KategorieReplaceCondition kategorieReplaceCondition = null;
			int i = 0;
			foreach (synchronize.KategorieReplaceCondition item in Settings.Default.KategorieReplaceConditionList) {
				if (listviewItem != null) {
					if (i == listviewItem.Index) {
						kategorieReplaceCondition = item;
						break;
					}
					i++;
				}
			}

			if (kategorieReplaceCondition != null) {
				synchronize.KategorieReplaceConditionForm kategorieReplaceConditionForm =
					new DeskConnect.synchronize.KategorieReplaceConditionForm(kategorieReplaceCondition);

				if (kategorieReplaceConditionForm.ShowDialog(this) == DialogResult.OK) {
					if (Settings.Default.KategorieReplaceConditionList == null) {
						Settings.Default.KategorieReplaceConditionList =
							new LinkedList<global::DeskConnect.synchronize.KategorieReplaceCondition>();
					}
					// The found object stays in the list. The dialog's result is passed to its
					// Create, and the view is then rebuilt.
					kategorieReplaceCondition.Create(kategorieReplaceConditionForm.KategorieReplaceCondition);
					RefreshConditionList();
				}
			}
		}

		/// <summary>
		/// Removes the list node at the selected row's position.
		/// </summary>
		private void ButtonClearClick(object sender, EventArgs e) {
			ListView.SelectedListViewItemCollection listviewitem = listView_switchkategorien.SelectedItems;
			if (listviewitem.Count == 0) {
				MessageBox.Show(Properties.Sprache.NoElementSelectedClear, Properties.Sprache.NoElementSelected_Title);
				return;
			}
		    var enumerator = listviewitem.GetEnumerator();
		    enumerator.MoveNext();
            ListViewItem listviewItem = (ListViewItem)enumerator.Current;
			if (listviewItem != null) {
				int i = 0;
				foreach (synchronize.KategorieReplaceCondition kategorieReplaceCondition in Settings.Default.KategorieReplaceConditionList) {
					if (i == listviewItem.Index) {
						Settings.Default.KategorieReplaceConditionList.Remove(kategorieReplaceCondition);
						// Leaving the loop right after Remove is required, because continuing to
						// enumerate a LinkedList after changing it throws
						// InvalidOperationException.
						break;
					}
					i++;
				}
			}

			RefreshConditionList();
		}

		/// <summary>
		/// Rebuilds the list view from the settings list in order. An empty Name is shown as
		/// List_allEntries, and an empty Value as List_clearCategories.
		/// </summary>
		private void RefreshConditionList() {
			listView_switchkategorien.Items.Clear();
			if (Settings.Default.KategorieReplaceConditionList != null) {
				foreach (synchronize.KategorieReplaceCondition kategorieReplaceCondition in Settings.Default.KategorieReplaceConditionList) {
					ListViewItem listviewItem = new ListViewItem {
						                                             Text =
							                                             string.IsNullOrEmpty(kategorieReplaceCondition.Name)
								                                             ? Properties.Sprache.List_allEntries
								                                             : kategorieReplaceCondition.Name
						                                             };
					listviewItem.SubItems.Add(string.IsNullOrEmpty(kategorieReplaceCondition.Value)
						                          ? Properties.Sprache.List_clearCategories
						                          : kategorieReplaceCondition.Value);
					listView_switchkategorien.Items.Add(listviewItem);
				}
			}
			// Items.Clear drops any selection, so the button states are recomputed afterwards.
			EnableAutokategorie();
		}

		private void ListViewSwitchkategorienSelectedIndexChanged(object sender, EventArgs e) {
			EnableAutokategorie();
		}
	}
}
