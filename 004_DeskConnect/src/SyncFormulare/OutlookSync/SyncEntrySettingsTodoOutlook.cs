using System;
using System.Linq;
using System.Reflection;
using DeskConnect.items.connector.outlook;
using DeskConnect.items.connector.desktimer;
using DeskTimer.net.items;
using DeskConnect.synchronize;
using System.IO;
using DeskConnect.Properties;
using System.Xml.Serialization;
using System.Windows.Forms;
using DeskConnect.Helper;
using log4net;

namespace DeskConnect.SyncFormulare.OutlookSync
{
    [Serializable]
    [XmlInclude(typeof(SyncEntrySettingsTodoOutlook))]
    public class SyncEntrySettingsTodoOutlook : SyncEntrySettings
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly SyncEntryDataTodoOutlook _data = new SyncEntryDataTodoOutlook();

        public SyncEntrySettingsTodoOutlook()
        {
            _data.SyncContainer.SyncName = "Outlook";
        }
        
        public override SyncEntryData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The order matters: read the local file and compare its state, sync, then store the state
        /// and write the file. The last step is skipped in preview.
        /// </summary>
        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_1;
            SyncEntryData.SyncTypeEnum CurSyncType = CurrentSyncType;
            
            KategorieContainer kategorieContainer = new KategorieContainer();
            DeskTimerTodoXmlConnector desktimerconnector = new DeskTimerTodoXmlConnector(kategorieContainer);

            string syncSourceEntryPath = GetSyncSourceEntryPath(synctypedata);

            desktimerconnector.SyncFilter = Data.SyncFilter;

            // With no local file this stays true, so an OUT sync still runs.
            bool isLocalChanged = true;
            SyncEntryState syncState = null;

            if (File.Exists(syncSourceEntryPath))
            {
                syncState = new SyncEntryState(syncSourceEntryPath);
                isLocalChanged = syncState.HasChanged(_data.SyncContainer.LokalState);
                Stream syncstream = new FileStream(syncSourceEntryPath, FileMode.Open);
                desktimerconnector.ReadAufgaben(syncstream);
                syncstream.Close();
                Data.SyncContainer.ProgressStatus = string.Format(Sprache.global_syncstate6_1, desktimerconnector.TodoContainer.Count, syncSourceEntryPath);
                Log.Debug(string.Format(@"{0} Aufgaben von {1} eingelesen", desktimerconnector.TodoContainer.Count, syncSourceEntryPath));
            }

            // An OUT sync with an unchanged local file stops here, before Outlook is contacted.
            if (CurSyncType == SyncEntryData.SyncTypeEnum.OUT && isLocalChanged == false)
            {
                throw new NotChangedException(Sprache.syncmsg_lokal_0);
            }

            try
            {
                OutlookTodoConnector outlookconnector = null;
                try
                {
                    // The default profile is passed as an empty string; otherwise ProfileName is
                    // null.
                    outlookconnector = new OutlookTodoConnector(Sprache.ResourceManager)
                                       {
                                           Folder = _data.CalendarFolderInfo,
                                           SyncFilter = _data.SyncFilter,
                                           ProfileName = _data.UseDefaultProfile ? "" : null, 
                                           DisableSecurityCheck = _data.DisableSecurityCheck
                                       };

                    Data.SyncContainer.DesktimerRemoteConnector = desktimerconnector;
                    
                    Data.SyncContainer.RemoteConnector = outlookconnector;

                    if (CurSyncType == SyncEntryData.SyncTypeEnum.IN)
                    {
                        Data.SyncContainer.SyncRemoteToLocal();
                    }
                    else if (CurSyncType == SyncEntryData.SyncTypeEnum.OUT)
                    {
                        Data.SyncContainer.SyncLocalToRemote();
                    }
                    else if (CurSyncType == SyncEntryData.SyncTypeEnum.BOTH)
                    {
                        Data.SyncContainer.LocalRemoteTwoWaySync();
                    }
                }
                finally
                {
                    // Disconnect also runs when the sync throws or is aborted.
                    if (outlookconnector != null)
                    {
                        outlookconnector.Disconnect();
                    }
                }
            }
            catch (UserAbortException)
            {
                // A user abort is rethrown only in preview. Otherwise it is swallowed, and the
                // code below stores the state and writes the file.
                if (Data.SyncPreview)
                {
                    throw;
                }
            }

            Data.SyncContainer.ProgressStatus = string.Format(Sprache.global_syncstate7_1, desktimerconnector.TodoContainer.Count);
            
            if (!Data.SyncPreview)
            {
                // Wenn bis hierher gekommen wird, dann ist der Sync OK (es gab keinen Abbruch)
                // wenn eine Datei vorhanden ist, dann diese als neuen Status speichern
                if (syncState != null)
                {
                    // syncState is null when no file existed, and then the previous local state is
                    // kept.
                    Data.SyncContainer.LokalState.Create(syncState);
                }
                // Wenn der Sync erfolgreich war, dann Änderungen schreiben
                desktimerconnector.WriteAufgabenSecure(syncSourceEntryPath);
                Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_1;
            }
        }


        /// <summary>
        /// This copies values into Settings.Default only; no Save is called here.
        /// </summary>
        public static void TransferToSettings(SyncEntrySettingsTodoOutlook source)
        {
            SyncEntrySettingsTransfer.TransferToSettings(source);

            Settings settings = Settings.Default;

            settings.syncentry_foldername = source._data.CalendarFolderInfo.Name;
            settings.syncentry_folderid = source._data.CalendarFolderInfo.EntryId;
            settings.syncentry_storeid = source._data.CalendarFolderInfo.StoreId;

            settings.syncentry_usedefaultprofile = source._data.UseDefaultProfile;
            settings.syncentry_securitycheck = source._data.DisableSecurityCheck;
        }

        /// <summary>
        /// A null dest gets a new instance. The method returns dest, filled from Settings.
        /// </summary>
        public static SyncEntrySettingsTodoOutlook TransferFromSettings(SyncEntrySettingsTodoOutlook dest)
        {
            Settings settings = Settings.Default;

            if (dest == null)
            {
                dest = new SyncEntrySettingsTodoOutlook();
            }

            SyncEntrySettingsTransfer.TransferFromSettings(dest);

            dest._data.CalendarFolderInfo.Name = settings.syncentry_foldername;
            dest._data.CalendarFolderInfo.EntryId = settings.syncentry_folderid;
            dest._data.CalendarFolderInfo.StoreId = settings.syncentry_storeid;

            dest._data.UseDefaultProfile = settings.syncentry_usedefaultprofile;
            dest._data.DisableSecurityCheck = settings.syncentry_securitycheck;
            return dest;
        }

        /// <summary>
        /// Anzeige des Dialog für die Eenstellung des Syncs  
        /// </summary>
        public override bool CallPropertyForm(IWin32Window parent)
        {
            // After OK, every field is read back from Settings. Copying the current values there
            // first keeps fields the form does not change.
            TransferToSettings(this);

            OutlookTodoPropertyForm propform;
            try
            {
                propform = new OutlookTodoPropertyForm(_data);
            }
            catch (Exception ex)
            {
                // If the form cannot be created, an error is shown and false is returned with
                // nothing changed.
                MessageHelper.ShowError(ex, "outlooksync");
                return false;
            }

            if (propform.ShowDialog(parent) == DialogResult.OK)
            {
                TransferFromSettings(this);
                return true;
            }
            return false;
        }
    }
}
