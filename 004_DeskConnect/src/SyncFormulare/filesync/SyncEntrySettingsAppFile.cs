/*
 * Synchronizes the local DeskTimer appointment file with a remote file in either DeskTimer XML or
 * iCalendar format, choosing the branch from the format FormatHelper reports for the remote path.
 * StartSynchronization reads both sides into connectors and throws NotChangedException when the
 * relevant side's SyncEntryState is unchanged. It then runs the sync container in the current
 * direction and writes both files back unless SyncPreview is set. When SecureTransfer is on
 * outside preview, a .lck file beside the remote file is created before the run and deleted after
 * it. The static transfer methods copy the file path and iCal options between this object and
 * Settings.Default around the property dialog.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;
using DeskTimer.net.items;
using DeskConnect.Properties;
using DeskConnect.baseform;
using DeskConnect.items.connector.desktimer;
using DeskTimer.net.log;
using DeskConnect.Helper;
using DeskConnect.items;
using DeskTimer.net.exchange.ical;
using DeskConnect.SyncFormulare.tasks;
using DeskTimer.net.exchange.web_service;
using DeskConnect.items.connector.gmail;
using DeskConnect.security;
using DeskConnect.sync;
using DeskTimer.net.exchange;
using DeskConnect.items.connector.ical;
using DeskConnect.synchronize;

namespace DeskConnect.SyncFormulare.filesync
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntrySettingsAppFile))]
    public class SyncEntrySettingsAppFile : SyncEntrySettings
    {
        /// <summary>
        /// Holds the file-specific data returned by Data; it is readonly, so it lives as long as
        /// this object and is only ever changed in place.
        /// </summary>
        private readonly SyncEntryDataAppFile _data = new SyncEntryDataAppFile();

        public SyncEntrySettingsAppFile()
        {
            _data.SyncContainer.SyncName = "AppFile";
        }

        public override SyncEntryData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The synctypedata argument only decides the local path through GetSyncSourceEntryPath;
        /// the direction comes from CurrentSyncType.
        /// </summary>
        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_0;
            SyncEntryData.SyncTypeEnum direction = CurrentSyncType;
            String remotepath = _data.FilePath;
            // Only the results dtxml and ical are handled below; any other result throws inside
            // the try block, so a lock taken here is still released.
            String remoteformat = FormatHelper.GetFileFormat(remotepath);

            String lokalpath = GetSyncSourceEntryPath(synctypedata);

            // haschanged starts true so that an OUT or BOTH run is never rejected as unchanged
            // when there is no local file; state then stays null and LokalState keeps its old
            // value.
            bool haschanged = true;
            SyncEntryState state = null;

            // The lock is taken before the try block, so when LockRemote gives up, the exception
            // leaves without running the finally and no lock file held by someone else is deleted.
            if (!Data.SyncPreview && Data.SecureTransfer)
            {
                if (!LockRemote(remotepath))
                {
                    throw new Exception("Datei " + remotepath + " ist in Bearbeitung. Synchronisierung wird abgebrochen");
                }
            }

            try
            {
                // Both connectors are built on the same KategorieContainer instance.
                KategorieContainer kategoriecontainer = new KategorieContainer();
                DeskTimerAppointmentXmlConnector lokalConnector =
                    new DeskTimerAppointmentXmlConnector(kategoriecontainer);
                lokalConnector.SyncFilter = Data.SyncFilter;

                if (File.Exists(lokalpath))
                {
                    state = new SyncEntryState(lokalpath);
                    // The local snapshot is taken before the file is read and is compared with the
                    // one stored after the previous successful run.
                    haschanged = state.HasChanged(Data.SyncContainer.LokalState);
                    // lese Datei im lock
                    lokalConnector.ReadTermineSecure(lokalpath);
                    Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate6_0,
                            lokalConnector.AppointmentContainer.Count, lokalpath);
                }
                if (remoteformat == "dtxml")
                {
                    DeskTimerAppointmentXmlConnector remoteConnector =
                        new DeskTimerAppointmentXmlConnector(kategoriecontainer);
                    remoteConnector.SyncFilter = Data.SyncFilter;

                    SyncEntryState state2 = new SyncEntryState(remotepath);
                    bool hasremotechanged = state2.HasChanged(Data.SyncContainer.RemoteState);

                    // IN needs a remote change, OUT needs a local change, and BOTH needs either
                    // one; for example, BOTH with an unchanged remote file but a changed local
                    // file goes ahead. NotChangedException is thrown inside the try block, so the
                    // finally still unlocks.
                    if (direction == SyncEntryData.SyncTypeEnum.IN && !hasremotechanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_remote_0); // selber Stand - keine Synchronisierung notwendig
                    }
                    else if (direction == SyncEntryData.SyncTypeEnum.OUT && !haschanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_lokal_0);
                    }
                    else if (direction == SyncEntryData.SyncTypeEnum.BOTH && !hasremotechanged && !haschanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_both_0);
                    }

                    // remote Datei in Lock lesen
                    remoteConnector.ReadTermineSecure(remotepath);
                    // Both connectors get the same SyncModifier, whose SyncDirection is set to
                    // this run's direction before the container syncs.
                    Data.SyncContainer.DesktimerRemoteConnector = lokalConnector;
                    Data.SyncContainer.RemoteConnector = remoteConnector;
                    Data.SyncModifier.SyncDirection = CurrentSyncType;
                    lokalConnector.SyncModifier = Data.SyncModifier;
                    remoteConnector.SyncModifier = Data.SyncModifier;

                    // A direction other than IN, OUT or BOTH runs no sync step but still reaches
                    // the state and write calls below.
                    if (direction == SyncEntryData.SyncTypeEnum.IN)
                    {
                        Data.SyncContainer.SyncRemoteToLocal();
                    } else if (direction == SyncEntryData.SyncTypeEnum.OUT)
                    {
                        Data.SyncContainer.SyncLocalToRemote();
                    } else if (direction == SyncEntryData.SyncTypeEnum.BOTH)
                    {
                        Data.SyncContainer.LocalRemoteTwoWaySync();
                    }


                    // The remote snapshot taken before reading is stored even in preview mode, and
                    // the next run compares against it.
                    Data.SyncContainer.RemoteState.Create(state2);

                    if (!Data.SyncPreview)
                    {
                        remoteConnector.WriteTermineSecure(remotepath);
                    }
                }
                else if (remoteformat == "ical")
                {
                    VEventConnector remoteConnector = new VEventConnector(Sprache.ResourceManager);
                    remoteConnector.SyncFilter = Data.SyncFilter;
                    // With IcalSyncComp set, the connector gets FullEndDaysDiff -1; otherwise it
                    // gets 0.
                    remoteConnector.FullEndDaysDiff = _data.IcalSyncComp ? -1 : 0;
                    remoteConnector.SyncTimeZoneDeactivated = _data.SyncTimeZoneDeactivated;

                    SyncEntryState state2 = new SyncEntryState(remotepath);
                    bool hasremotechanged = state2.HasChanged(Data.SyncContainer.RemoteState);

                    if (direction == SyncEntryData.SyncTypeEnum.IN && !hasremotechanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_remote_0); // selber Stand - keine Synchronisierung notwendig
                    }
                    else if (direction == SyncEntryData.SyncTypeEnum.OUT && !haschanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_lokal_0);
                    }
                    else if (direction == SyncEntryData.SyncTypeEnum.BOTH && !hasremotechanged && !haschanged)
                    {
                        throw new NotChangedException(Sprache.syncmsg_both_0);
                    }

                    // remote Datei in Lock lesen
                    remoteConnector.ReadTermineSecure(remotepath, null, true);
                    Data.SyncContainer.DesktimerRemoteConnector = lokalConnector;
                    Data.SyncContainer.RemoteConnector = remoteConnector;
                    Data.SyncModifier.SyncDirection = CurrentSyncType;
                    lokalConnector.SyncModifier = Data.SyncModifier;
                    remoteConnector.SyncModifier = Data.SyncModifier;

                    if (direction == SyncEntryData.SyncTypeEnum.IN)
                    {
                        Data.SyncContainer.SyncRemoteToLocal();
                    } else if (direction == SyncEntryData.SyncTypeEnum.OUT)
                    {
                        Data.SyncContainer.SyncLocalToRemote();
                    } else if (direction == SyncEntryData.SyncTypeEnum.BOTH)
                    {
                        Data.SyncContainer.LocalRemoteTwoWaySync();
                    }

                    Data.SyncContainer.RemoteState.Create(state2);
                    
                    if (!Data.SyncPreview)
                    {
                        remoteConnector.WriteTermineSecure(remotepath, null);
                    }
                } else
                {
                    throw new Exception(Sprache.global_notsupported + " (" + remotepath + ")");
                }

                Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate7_0,
                       lokalConnector.AppointmentContainer.Count);

                // In preview mode nothing is written and LokalState keeps its old value. Otherwise
                // LokalState is stored from the snapshot taken before reading, and only when the
                // local file existed.
                if (!Data.SyncPreview)
                {
                    if (state != null)
                    {
                        Data.SyncContainer.LokalState.Create(state);
                    }
                    // The local file is written at lokalpath even when it did not exist before the
                    // run.
                    lokalConnector.WriteTermineSecure(lokalpath);
                    Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_0;
                }
            }
            finally
            {
                // The lock is released under the same condition under which it was taken. An
                // exception thrown here replaces any exception from the try block, including
                // NotChangedException.
                if (!Data.SyncPreview && Data.SecureTransfer)
                {
                    if (!UnlockRemote(remotepath))
                    {
                        throw new Exception("Datei " + remotepath + " konnte nicht entsperrt werden. Es muß geprüft werden ob eine Synchronisierung noch möglich ist.");
                    }
                }
            }
        }

        /// <summary>
        /// Stores the shared entry settings through SyncEntrySettingsTransfer first, then this
        /// class's file path and iCal flags, all on Settings.Default.
        /// </summary>
        public static void TransferToSettings(SyncEntrySettingsAppFile source)
        {
            SyncEntrySettingsTransfer.TransferToSettings(source);
            Settings sett = Settings.Default;
            sett.syncentryfile_path = source._data.FilePath;
            sett.syncentry_icalsynccomp = source._data.IcalSyncComp;
            sett.syncentry_synctimezone = source._data.SyncTimeZoneDeactivated;
        }

        /// <summary>
        /// A null dest gets a new instance, and the filled instance is returned, so a caller can
        /// pass null to build one from the settings.
        /// </summary>
        public static SyncEntrySettingsAppFile TransferFromSettings(SyncEntrySettingsAppFile dest)
        {
            Settings sett = Settings.Default;
            if (dest == null)
            {
                dest = new SyncEntrySettingsAppFile();
            }
            SyncEntrySettingsTransfer.TransferFromSettings(dest);
            dest._data.FilePath = sett.syncentryfile_path;
            dest._data.IcalSyncComp = sett.syncentry_icalsynccomp;
            dest._data.SyncTimeZoneDeactivated = sett.syncentry_synctimezone;
            return dest;
        }

        /// <summary>
        /// Pushes the current values into Settings.Default and opens the form on _data. On OK the
        /// values are reloaded from Settings.Default into this instance, so what the settings hold
        /// then becomes the current data; on any other result it returns false without reloading.
        /// </summary>
        public override bool CallPropertyForm(IWin32Window parent)
        {
            TransferToSettings(this);
            AppFileSyncPropertyForm appfilesyncpropertyform = new AppFileSyncPropertyForm(_data);
            if (appfilesyncpropertyform.ShowDialog(parent) == DialogResult.OK)
            {
                TransferFromSettings(this);
                return true;
            } else
            {
                return false;
            }

        }

        /// <summary>
        /// The lock is the file name plus .lck, created with FileMode.CreateNew, which fails while
        /// that file exists; the marker text written into it is only informational.
        /// </summary>
        public static bool LockRemote(String filename)
        {
            // There are six attempts with a 5-second wait after each failure, so a held lock is
            // given up on after about 30 seconds.
            int tryagain = 6;
            while (tryagain > 0)
            {
                try
                {
                    //create the file / set the lock
                    FileStream fs = new FileStream(filename + ".lck", FileMode.CreateNew);
                    // write something to the file so you know where the lock came from        
                    byte[] info = new UTF8Encoding(true).GetBytes("Desk-Timer");
                    fs.Write(info, 0, info.Length);
                    fs.Close();
                    return true;
                }
                catch (Exception)
                {
                    // Any exception counts as a failed attempt, not only an existing lock file.
                    Thread.Sleep(5000); // warte auf ein unlock
                    tryagain--;
                }
            }
            return false;
        }

        /// <summary>
        /// File.Delete raises no error when the lock file is already gone, and any error it does
        /// raise propagates, so this method returns true whenever it returns at all.
        /// </summary>
        public static bool UnlockRemote(String filename)
        {
            File.Delete(filename+".lck");
            return true;
        }
    }
}
