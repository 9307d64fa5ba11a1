/*
 * Syncs DeskTimer appointments with an Outlook calendar folder for one entry, and moves the
 * entry's Outlook settings to and from Settings.Default around its property dialog.
 * StartSynchronization reads the local appointment file and hands a local and an Outlook connector
 * to the shared SyncContainer. It then runs the sync in the chosen direction and, outside preview,
 * writes the file back and records its state. An unchanged file in outbound mode ends the pass
 * early through NotChangedException.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DeskConnect.Properties;
using DeskConnect.Ressources;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.outlook;
using DeskConnect.Helper;
using DeskConnect.synchronize;
using log4net;
using DeskTimer.net.items;

namespace DeskConnect.SyncFormulare.OutlookSync
{
	/// <summary>
	/// Marked for serialization so the entry can be stored with its Outlook data.
	/// </summary>
	[XmlInclude(typeof(SyncEntrySettingsAppOutlook))]
	[Serializable]
	public class SyncEntrySettingsAppOutlook : SyncEntrySettings
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// One data object for the instance's lifetime. Data returns it, and the transfer methods
		/// and the dialog work on it directly.
		/// </summary>
		private readonly SyncEntryDataAppOutlook _data = new SyncEntryDataAppOutlook();

		public SyncEntrySettingsAppOutlook()
		{
			_data.SyncContainer.SyncName = "Outlook";
		}

		public override SyncEntryData Data
		{
			get { return _data; }
		}

		internal override void StartSynchronization(SyncTypeData synctypedata)
		{
			Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_0;

			// Read once; CurrentSyncType falls back to the configured type when no override is
			// set.
			SyncEntryData.SyncTypeEnum syncDirection = CurrentSyncType;
			KategorieContainer localKategorieContainer = new KategorieContainer();
			DeskTimerAppointmentXmlConnector localAppointmentConnector =
				new DeskTimerAppointmentXmlConnector(localKategorieContainer);

			string dksourcepath = GetSyncSourceEntryPath(synctypedata);
			
			localAppointmentConnector.SyncFilter = Data.SyncFilter;

			// A missing file counts as changed, so an outbound sync still runs, and localState
			// stays null so no state is recorded.
			bool hasLocalFileChanged = true;
			SyncEntryState localState = null;
			if (System.IO.File.Exists(dksourcepath))
			{
				localState = new SyncEntryState(dksourcepath);
				hasLocalFileChanged = localState.HasChanged(Data.SyncContainer.LokalState);

				localAppointmentConnector.ReadTermineSecure(dksourcepath);

				Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate6_0,
				                                                  localAppointmentConnector.AppointmentContainer.Count, dksourcepath);
				Log.Debug(String.Format("{0} Termine von {1} eingelesen",
				                        localAppointmentConnector.AppointmentContainer.Count, dksourcepath));
			}

			// For local-to-Outlook only, a file unchanged since the last recorded state ends the
			// pass. The base loop catches this and marks the pass done.
			if (syncDirection == SyncEntryData.SyncTypeEnum.OUT && !hasLocalFileChanged)
			{
				throw new NotChangedException(Sprache.syncmsg_lokal_0);
			}

			try
			{
				OutlookAppointmentConnector remoteOutlookAppointmentConnector = null;
				try
				{
				    remoteOutlookAppointmentConnector = new OutlookAppointmentConnector(Sprache.ResourceManager)
				                                          {
				                                              Folder = _data.CalendarFolderInfo,
				                                              SyncFilter = _data.SyncFilter,
				                                              ProfileName = _data.UseDefaultProfile ? "" : null,
				                                              DisableSecurityCheck = _data.DisableSecurityCheck
				                                          };
				    Data.SyncContainer.DesktimerRemoteConnector = localAppointmentConnector;
					Data.SyncContainer.RemoteConnector = remoteOutlookAppointmentConnector;

					// Both connectors share one SyncModifier whose direction matches this pass.
					_data.SyncModifier.SyncDirection = CurrentSyncType;
					localAppointmentConnector.SyncModifier = _data.SyncModifier;
					remoteOutlookAppointmentConnector.SyncModifier = _data.SyncModifier;

					// Any other direction value runs no sync, yet outside preview the file is
					// still written below.
					if (syncDirection == SyncEntryData.SyncTypeEnum.IN)
					{

						Data.SyncContainer.SyncRemoteToLocal();
					}
					else if (syncDirection == SyncEntryData.SyncTypeEnum.OUT)
					{

						Data.SyncContainer.SyncLocalToRemote();
					}
					else if (syncDirection == SyncEntryData.SyncTypeEnum.BOTH)
					{
						localAppointmentConnector.SyncFilter = _data.SyncFilter;
						Data.SyncContainer.LocalRemoteTwoWaySync();
					}
				}
				finally
				{
					// Runs on success, abort or error, so the Outlook connection is always
					// released.
					if (remoteOutlookAppointmentConnector != null)
						remoteOutlookAppointmentConnector.Disconnect();
				}
			}
			catch (UserAbortException)
			{
				// In preview an abort propagates and ends the whole run. In a real sync it is
				// swallowed, and the code below still records state and writes the local file.
				if (Data.SyncPreview) throw;
			}

			Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate7_0,
			                                                  localAppointmentConnector.AppointmentContainer.Count);

			// The state is recorded and the file written only outside preview, so a preview leaves
			// both untouched.
			if (!Data.SyncPreview)
			{
				if (localState != null)
				{
                    Data.SyncContainer.LokalState.Create(localState);
				}

				localAppointmentConnector.WriteTermineSecure(dksourcepath);

				Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_0;
			}
		}

		/// <summary>
		/// Copies the base fields and then the Outlook fields into Settings.Default;
		/// TransferFromSettings does the reverse.
		/// </summary>
		public static void TransferToSettings(SyncEntrySettingsAppOutlook source)
		{
			SyncEntrySettingsTransfer.TransferToSettings(source);

			Settings settings = Settings.Default;
			// Outlook
			settings.syncentry_foldername = source._data.CalendarFolderInfo.Name;
			settings.syncentry_folderid = source._data.CalendarFolderInfo.EntryId;
			settings.syncentry_storeid = source._data.CalendarFolderInfo.StoreId;
			settings.syncentry_usedefaultprofile = source._data.UseDefaultProfile;
			settings.syncentry_securitycheck = source._data.DisableSecurityCheck;
		}

		public static SyncEntrySettingsAppOutlook TransferFromSettings(SyncEntrySettingsAppOutlook dest)
		{
			Settings settings = Settings.Default;

			// A null dest gets a new instance, which is filled and returned.
			if (dest == null)
				dest = new SyncEntrySettingsAppOutlook();

			SyncEntrySettingsTransfer.TransferFromSettings(dest);
			// Outlook
			dest._data.CalendarFolderInfo.Name = settings.syncentry_foldername;
			dest._data.CalendarFolderInfo.EntryId = settings.syncentry_folderid;
			dest._data.CalendarFolderInfo.StoreId = settings.syncentry_storeid;
			dest._data.UseDefaultProfile = settings.syncentry_usedefaultprofile;
			dest._data.DisableSecurityCheck = settings.syncentry_securitycheck;

			return dest;
		}

		/// <summary>
		/// Pushes this entry's values into Settings.Default before the dialog and reads them back
		/// only on OK; the form also receives _data itself. If creating the form throws, the error
		/// is shown and false is returned.
		/// </summary>
		public override bool CallPropertyForm(IWin32Window parent)
		{
			TransferToSettings(this);
			OutlookAppPropertyForm syncEntryPropertyForm;
			try
			{
				syncEntryPropertyForm = new OutlookAppPropertyForm(_data);
			}
			catch (Exception e)
			{
				MessageHelper.ShowError(e, "outlooksync");
				return false;
			}
			if (syncEntryPropertyForm.ShowDialog(parent) == DialogResult.OK)
			{
				TransferFromSettings(this);
				return true;
			}
			return false;
		}
	}
}
