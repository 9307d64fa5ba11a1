using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.items.connector;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.serializer;

namespace DeskConnect.SyncFormulare.UrlSync
{
    /// <summary>
    /// Appointment synchronization against a file at a URL, kept in Desk-Timer XML or iCalendar.
    /// Only ftp addresses can be written; from http(s) the appointments are only read.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntrySettingsAppUrl))]
    public class SyncEntrySettingsAppUrl : SyncEntrySettings
    {
        private readonly SyncEntryDataAppUrl _data = new SyncEntryDataAppUrl();

        public override SyncEntryData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Downloads the remote file to temp.termine, synchronises it with the local appointments
        /// and, unless previewing, uploads it again (ftp) and writes the local file.
        /// </summary>
        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_0;
            SyncEntryData.SyncTypeEnum currentSyncType = CurrentSyncType;
            ConnectionData connectionData = _data.ConnectionData;
            string remotetemppath = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "temp.termine");
            string localpath = GetSyncSourceEntryPath(synctypedata);

            SyncEntryState localstate = null;
            // Without a local file there is no stored state to compare against, so it counts as
            // changed and OUT never stops here.
            bool localchanged = true;
            if (File.Exists(localpath))
            {
                localstate = new SyncEntryState(localpath);
                localchanged = localstate.HasChanged(Data.SyncContainer.LokalState);
                // Only OUT can be decided before the download; IN and BOTH also need the remote
                // state.
                if (currentSyncType == SyncEntryData.SyncTypeEnum.OUT && !localchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_lokal_0);
                }
            }

            var transfer = new UrlFileTransferHelper { ResourceManager = Sprache.ResourceManager, ProgressIndicator = Data.SyncContainer };
            // Lets the helper skip the download when the remote file is as it was.
            if (currentSyncType == SyncEntryData.SyncTypeEnum.IN || (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH && !localchanged))
            {
                transfer.QueryState = Data.SyncContainer.RemoteState;
            }

            // The lock is only taken for real runs with secure transfer, and the finally block
            // repeats this exact condition to release it. A refused lock throws before the try, so
            // no unlock is attempted.
            if (!Data.SyncPreview && Data.SecureTransfer && !transfer.LockRemote(connectionData))
            {
                throw new Exception("Datei " + new Uri(connectionData.Uri).LocalPath + " auf dem FTP-Server ist in Bearbeitung. Synchronisierung wird abgebrochen");
            }
            // Every failure after the lock passes through the finally below.
            try
            {
                try
                {
                    transfer.ReadUrl(connectionData, remotetemppath);
                }
                catch (WebException e)
                {
                    // FTP 550: the file does not exist yet; it is created in the format the user
                    // chooses.
                    bool notfound = e.Message.IndexOf("(550)") != -1 || e.Message.IndexOf(":550)") != -1 || e.Message.IndexOf(" 550 ") != -1;
                    // Other errors, and a missing file at an address that cannot be written, end
                    // the run.
                    if (!notfound || !transfer.Writable)
                        throw;
                    // Afterwards the temp file holds the new empty file in the chosen format, so
                    // the format check below finds it.
                    CreateRemoteFile(transfer, connectionData, remotetemppath);
                }

                SyncEntryState remotestate = transfer.RemoteState;
                // Compared with the remote state stored after the last run.
                bool remotechanged = remotestate.HasChanged(Data.SyncContainer.RemoteState);
                if (currentSyncType == SyncEntryData.SyncTypeEnum.IN && !remotechanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_remote_0);
                }
                // BOTH stops only when neither side has changed.
                if (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH && !remotechanged && !localchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_both_0);
                }

                // Both sides resolve categories against one container.
                var categories = new KategorieContainer();
                var localconn = new DeskTimerAppointmentXmlConnector(categories) { SyncFilter = Data.SyncFilter, SyncModifier = Data.SyncModifier };
                // Set before any connector reads or syncs, so the modifier knows the direction.
                Data.SyncModifier.SyncDirection = currentSyncType;
                if (File.Exists(localpath))
                {
                    localconn.ReadTermineSecure(localpath);
                    Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate6_0, localconn.AppointmentContainer.Count, localpath);
                }

                // The format is taken from the downloaded temp file, not from the address.
                string format = FormatHelper.GetFileFormat(remotetemppath);
                if (format == "dtxml")
                {
                    var remoteconn = new DeskTimerAppointmentXmlConnector(categories) { SyncFilter = Data.SyncFilter, SyncModifier = Data.SyncModifier };
                    remoteconn.ReadTermineSecure(remotetemppath);
                    // Passing Writable lets a read-only source be synchronised only inward,
                    // whatever the direction.
                    Synchronize(localconn, remoteconn, currentSyncType, transfer.Writable);
                    if (transfer.Writable && !Data.SyncPreview)
                    {
                        remoteconn.WriteTermineSecure(remotetemppath);
                        transfer.WriteUrl(connectionData, remotetemppath, Data.SecureTransfer);
                    }
                }
                else if (format == "ical")
                {
                    // With IcalSyncComp, FullEndDaysDiff -1 moves all-day ends one day back: an
                    // event on day D with DTEND D+1 ends on D locally.
                    var remoteconn = new VEventConnector(Sprache.ResourceManager)
                                         {
                                             SyncFilter = Data.SyncFilter,
                                             SyncModifier = Data.SyncModifier,
                                             FullEndDaysDiff = _data.IcalSyncComp ? -1 : 0,
                                             SyncTimeZoneDeactivated = _data.SyncTimeZoneDeactivated
                                         };
                    remoteconn.ReadTermineSecure(remotetemppath, null, true);
                    Synchronize(localconn, remoteconn, currentSyncType, transfer.Writable);
                    if (transfer.Writable && !Data.SyncPreview)
                    {
                        remoteconn.WriteTermineSecure(remotetemppath, null);
                        transfer.WriteUrl(connectionData, remotetemppath, Data.SecureTransfer);
                    }
                }
                else
                {
                    throw new Exception(Sprache.global_notsupported + " (" + connectionData.Uri + ")");
                }

                // Reached only when no upload above threw, so a failed upload keeps the previous
                // remote state.
                Data.SyncContainer.RemoteState.Create(remotestate);
                Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate7_0, localconn.AppointmentContainer.Count);

                // The local file is written last, so a failed upload leaves it untouched.
                if (!Data.SyncPreview)
                {
                    // Null when there was no local file, so there is no state to store.
                    if (localstate != null)
                    {
                        Data.SyncContainer.LokalState.Create(localstate);
                    }
                    localconn.WriteTermineSecure(localpath);
                    Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_0;
                }
            }
            finally
            {
                // Same condition as for taking the lock.
                if (!Data.SyncPreview && Data.SecureTransfer && !transfer.UnlockRemote(connectionData))
                {
                    throw new Exception("Die Bearbeitungsdatei " + new Uri(connectionData.Uri).LocalPath + " auf dem FTP-Server konnte nicht gelöscht werden.");
                }
            }
        }

        /// <summary>
        /// A source that cannot be written is only read.
        /// </summary>
        private void Synchronize(IDesktimerConnector local, IRemoteConnector remote, SyncEntryData.SyncTypeEnum type, bool writable)
        {
            Data.SyncContainer.DesktimerRemoteConnector = local;
            Data.SyncContainer.RemoteConnector = remote;
            // A source that cannot be written is forced to remote-to-local, even for OUT or BOTH.
            if (type == SyncEntryData.SyncTypeEnum.IN || !writable)
            {
                Data.SyncContainer.SyncRemoteToLocal();
            }
            else if (type == SyncEntryData.SyncTypeEnum.OUT)
            {
                Data.SyncContainer.SyncLocalToRemote();
            }
            else if (type == SyncEntryData.SyncTypeEnum.BOTH)
            {
                Data.SyncContainer.LocalRemoteTwoWaySync();
            }
        }

        private void CreateRemoteFile(UrlFileTransferHelper transfer, ConnectionData connectionData, string path)
        {
            var chooseFormat = new ChooseFormat(SyncEntryType.Event, connectionData.Uri);
            // Centres the dialog on the parent: with parent Left 100, Width 800 and dialog width
            // 400, Left = 100 + 400 - 200 = 300.
            chooseFormat.Location = new Point(ParentWindowRectangle.Left + ParentWindowRectangle.Width / 2 - chooseFormat.Size.Width / 2,
                                              ParentWindowRectangle.Top + ParentWindowRectangle.Height / 2 - chooseFormat.Size.Height / 2);
            chooseFormat.ShowDialog();
            if (chooseFormat.Choosen == "dtxml")
            {
                new DeskTimerAppointmentXmlSerializer().WriteTermineSecure(path);
            }
            else if (chooseFormat.Choosen == "ical")
            {
                new VEventConnector(Sprache.ResourceManager).WriteTermineSecure(path, null);
            }
            else
            {
                // Any other result, including closing the dialog, aborts the whole run.
                throw new UserAbortException();
            }
            // Uploaded right away, so the remote file exists before the sync writes it again.
            transfer.WriteUrl(connectionData, path, Data.SecureTransfer);
        }

        /// <summary>
        /// Copies this entry into the application settings, which the property dialog works on.
        /// </summary>
        public static void TransferToSettings(SyncEntrySettingsAppUrl source)
        {
            SyncEntrySettingsTransfer.TransferToSettings(source);
            ConnectionDataSettingsTransfer.TransferToSettings(source._data.ConnectionData);
            Settings.Default.syncentry_icalsynccomp = source._data.IcalSyncComp;
            Settings.Default.syncentry_synctimezone = source._data.SyncTimeZoneDeactivated;
        }

        /// <summary>
        /// With a null dest a new entry is created and returned.
        /// </summary>
        public static SyncEntrySettingsAppUrl TransferFromSettings(SyncEntrySettingsAppUrl dest)
        {
            if (dest == null)
            {
                dest = new SyncEntrySettingsAppUrl();
            }
            SyncEntrySettingsTransfer.TransferFromSettings(dest);
            ConnectionDataSettingsTransfer.TransferFromSettings(dest._data.ConnectionData);
            dest._data.IcalSyncComp = Settings.Default.syncentry_icalsynccomp;
            dest._data.SyncTimeZoneDeactivated = Settings.Default.syncentry_synctimezone;
            return dest;
        }

        /// <summary>
        /// The dialog works on the settings; on OK they are taken into this entry.
        /// </summary>
        public override bool CallPropertyForm(IWin32Window parent)
        {
            // The dialog edits the settings; on Cancel they are not copied back, and this entry
            // stays as it was.
            TransferToSettings(this);
            var dialog = new AppUrlSyncPropertyForm(_data);
            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                TransferFromSettings(this);
                return true;
            }
            return false;
        }
    }
}
