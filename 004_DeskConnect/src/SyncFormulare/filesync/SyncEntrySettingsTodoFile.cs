using System;
using System.IO;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.items.connector;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;

namespace DeskConnect.SyncFormulare.filesync
{
    /// <summary>
    /// To-do synchronization against a file, kept in Desk-Timer XML or iCalendar.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntrySettingsTodoFile))]
    public class SyncEntrySettingsTodoFile : SyncEntrySettings
    {
        private readonly SyncEntryDataTodoFile _data = new SyncEntryDataTodoFile();

        public override SyncEntryData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Synchronises the local todos with the file; unless previewing, both files are written.
        /// With secure transfer the file is locked for the run.
        /// </summary>
        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_1;
            SyncEntryData.SyncTypeEnum direction = CurrentSyncType;
            string remotepath = _data.FilePath;
            string remoteformat = FormatHelper.GetFileFormat(remotepath);
            string localpath = GetSyncSourceEntryPath(synctypedata);
            // Computed once, so the lock and the unlock in finally always use the same condition.
            bool locked = !Data.SyncPreview && Data.SecureTransfer;

            // The lock is taken before anything is read; when it is refused, the run ends before
            // the try, so no unlock is attempted.
            if (locked && !SyncEntrySettingsAppFile.LockRemote(remotepath))
            {
                throw new Exception("Datei " + remotepath + " ist in Bearbeitung. Synchronisierung wird abgebrochen");
            }
            try
            {
                var categories = new KategorieContainer();
                var localconn = new DeskTimerTodoXmlConnector(categories) { SyncFilter = Data.SyncFilter };
                SyncEntryState localstate = null;
                // A missing local file counts as changed, so OUT and BOTH go on.
                bool localchanged = true;
                if (File.Exists(localpath))
                {
                    localstate = new SyncEntryState(localpath);
                    localchanged = localstate.HasChanged(Data.SyncContainer.LokalState);
                    localconn.ReadAufgabenSecure(localpath);
                    Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate6_1, localconn.TodoContainer.Count, localpath);
                }

                // A missing remote file gets an empty state instead of failing, and the compare
                // below runs as usual.
                SyncEntryState remotestate = File.Exists(remotepath) ? new SyncEntryState(remotepath) : new SyncEntryState();
                bool remotechanged = remotestate.HasChanged(Data.SyncContainer.RemoteState);
                if (direction == SyncEntryData.SyncTypeEnum.IN && !remotechanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_remote_1);
                }
                // Unlike the URL sync, all three checks run after the local file is read and while
                // the lock is held.
                if (direction == SyncEntryData.SyncTypeEnum.OUT && !localchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_lokal_1);
                }
                if (direction == SyncEntryData.SyncTypeEnum.BOTH && !remotechanged && !localchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_both_1);
                }

                IRemoteConnector remoteconn;
                // The write is kept for later, so the file is only written after the sync and
                // never in preview.
                Action writeRemote;
                if (remoteformat == "dtxml")
                {
                    var xml = new DeskTimerTodoXmlConnector(categories) { SyncFilter = Data.SyncFilter };
                    // When the file is missing, the connector stays empty and the file is created
                    // by writeRemote.
                    if (File.Exists(remotepath))
                        xml.ReadAufgabenSecure(remotepath);
                    remoteconn = xml;
                    writeRemote = () => xml.WriteAufgabenSecure(remotepath);
                }
                else if (remoteformat == "ical")
                {
                    var ical = new VTodoConnector { SyncFilter = Data.SyncFilter, SyncTimeZoneDeactivated = _data.SyncTimeZoneDeactivated };
                    if (File.Exists(remotepath))
                    {
                        // The using block closes the file again before writeRemote opens it for
                        // writing.
                        using (Stream stream = File.OpenRead(remotepath))
                            ical.ReadAufgaben(stream, null, true);
                    }
                    remoteconn = ical;
                    writeRemote = () => ical.WriteAufgabenSecure(remotepath, null);
                }
                else
                {
                    throw new Exception(Sprache.global_notsupported + " (" + remotepath + ")");
                }

                // Unlike the URL sync, the direction is applied as chosen; the file is always
                // treated as writable.
                Data.SyncContainer.DesktimerRemoteConnector = localconn;
                Data.SyncContainer.RemoteConnector = remoteconn;
                if (direction == SyncEntryData.SyncTypeEnum.IN)
                {
                    Data.SyncContainer.SyncRemoteToLocal();
                }
                else if (direction == SyncEntryData.SyncTypeEnum.OUT)
                {
                    Data.SyncContainer.SyncLocalToRemote();
                }
                else if (direction == SyncEntryData.SyncTypeEnum.BOTH)
                {
                    Data.SyncContainer.LocalRemoteTwoWaySync();
                }

                Data.SyncContainer.RemoteState.Create(remotestate);
                if (!Data.SyncPreview)
                {
                    writeRemote();
                }
                Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate7_1, localconn.TodoContainer.Count);

                if (!Data.SyncPreview)
                {
                    if (localstate != null)
                    {
                        Data.SyncContainer.LokalState.Create(localstate);
                    }
                    // The local file is written last, after the remote file.
                    localconn.WriteAufgabenSecure(localpath);
                    Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_1;
                }
            }
            finally
            {
                if (locked)
                {
                    SyncEntrySettingsAppFile.UnlockRemote(remotepath);
                }
            }
        }

        public static void TransferToSettings(SyncEntrySettingsTodoFile source)
        {
            SyncEntrySettingsTransfer.TransferToSettings(source);
            Settings.Default.syncentryfile_path = source._data.FilePath;
            Settings.Default.syncentry_synctimezone = source._data.SyncTimeZoneDeactivated;
        }

        public static SyncEntrySettingsTodoFile TransferFromSettings(SyncEntrySettingsTodoFile dest)
        {
            if (dest == null)
            {
                dest = new SyncEntrySettingsTodoFile();
            }
            SyncEntrySettingsTransfer.TransferFromSettings(dest);
            dest._data.FilePath = Settings.Default.syncentryfile_path;
            dest._data.SyncTimeZoneDeactivated = Settings.Default.syncentry_synctimezone;
            return dest;
        }

        public override bool CallPropertyForm(IWin32Window parent)
        {
            // The same dialog pattern as the URL entry: settings as the working copy, copied back
            // only on OK.
            TransferToSettings(this);
            var dialog = new TodoFileSyncPropertyForm(_data);
            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                TransferFromSettings(this);
                return true;
            }
            return false;
        }
    }
}
