/*
 * Synchronizes the local task file with a task file reached through a URL, and copies this entry's
 * connection settings to and from the application settings. StartSynchronization compares the
 * current local and remote states with the stored ones and throws NotChangedException when nothing
 * relevant changed. Otherwise it optionally locks the remote file and downloads it to a temp file.
 * If the server answers 550 on a writable target, it first creates an empty remote file in a
 * format the user picks. It then reads local and remote tasks through connectors, lets the
 * SyncContainer merge them in the configured direction, and uploads and saves unless this is a
 * preview. CallPropertyForm pushes settings out, shows the dialog on the same data object, and
 * pulls settings back only on OK.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.Properties;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.Utils;
using DeskConnect.synchronize;

namespace DeskConnect.SyncFormulare.UrlSync
{
    /// <summary>
    /// URL-based task sync entry; all per-entry state lives in the private _data object exposed
    /// through Data.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof (SyncEntrySettingsTodoUrl))]
    public class SyncEntrySettingsTodoUrl : SyncEntrySettings
    {
      /// <summary>
      /// The _data field initializer runs before this constructor body, so SyncContainer already
      /// exists when its name is set here.
      /// </summary>
      public SyncEntrySettingsTodoUrl()
        {
            _data.SyncContainer.SyncName = "Url";
        }

        public override SyncEntryData Data 
        {
            get { return _data;}
        }
      
        /// <summary>
        /// Startet die Synchronisierung
        /// </summary>
        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            // The same status text is set again further down after the temp path is built, so the
            // status shows this step even if building the path is slow or fails.
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_1;
            SyncEntryData.SyncTypeEnum currentSyncType = CurrentSyncType;
            ConnectionData connectionData = _data.ConnectionData;

            // VORBEREITUNG ------------------------------
            // lokale Datei temporär aufnehmen
            string localtemppath = Path.Combine(Settings.Default.BaseConfiguration.BasePath, "temp.aufgaben");

            Data.SyncContainer.ProgressStatus = string.Format(Sprache.global_syncstate5_1);

            ISyncEntryState currentlocalstate = null;
            // With no local file the local side counts as changed, so an OUT or BOTH run is never
            // skipped for lack of a local state.
            string localpath = GetSyncSourceEntryPath(synctypedata);
            bool syncneededbecauselokalchanged = true;

            if (File.Exists(localpath))
            {
                currentlocalstate = new SyncEntryState(localpath);
                // Compares the file's current state with the state saved after the last successful
                // run.
                syncneededbecauselokalchanged = currentlocalstate.HasChanged(Data.SyncContainer.LokalState);
                // An OUT run only uploads local data, so an unchanged local file ends the run
                // early with NotChangedException, before any network access.
                if (currentSyncType == SyncEntryData.SyncTypeEnum.OUT && !syncneededbecauselokalchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_lokal_0);
                }
            }

            // initialisiere den Filetransferhelper
            var ftpHelper = new UrlFileTransferHelper
                                {
                                    ResourceManager = Sprache.ResourceManager, 
                                    ProgressIndicator = Data.SyncContainer
                                };

            // VORBEREITUNG ENDE -------------
            if ((currentSyncType == SyncEntryData.SyncTypeEnum.IN ||
                (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH && !syncneededbecauselokalchanged)))
            {
                // für INPUT und BOTH (!syncneeded) den DateQuerystate abfragen
                // damit der Remotezustand überprüft werden kann
                ftpHelper.QueryState = Data.SyncContainer.RemoteState;
            }

            // The lock is taken before the try block, so the finally block only tries to unlock
            // after a lock attempt that succeeded or was skipped; in preview mode no lock is taken
            // at all.
            if (!Data.SyncPreview && Data.SecureTransfer && !ftpHelper.LockRemote(connectionData))
            {
                throw new Exception("Datei " + new Uri(connectionData.Uri).LocalPath + " auf dem FTP-Server ist in Bearbeitung. Synchronisierung wird abgebrochen");
            }
            try
            {
                try
                {
                    // remote Suchen und holen
                    ftpHelper.ReadUrl(connectionData, localtemppath);
                }
                catch (System.Net.WebException e)
                {
                    // Only an FTP 550 reply (file unavailable) on a writable target is treated as
                    // a missing remote file; other web errors and read-only targets rethrow the
                    // original exception unchanged.
                    if ((e.Message.IndexOf("(550)") != -1 || 
                        e.Message.IndexOf(":550)") != -1 || 
                        e.Message.IndexOf(" 550 ") != -1) &&
                        ftpHelper.Writable)
                    {
                        LanguageProperties languageProperties = LanguageProperties.GetInstance();
                        var chooseFormat = new ChooseFormat(SyncEntryType.aufgaben, connectionData.Uri);
                        // Centers the dialog on the parent window: with parent Left 100, Width 800
                        // and dialog width 400, X = 100 + 400 - 200 = 300.
                        chooseFormat.Location = new Point(ParentWindowRectangle.Left + ParentWindowRectangle.Width / 2 - chooseFormat.Size.Width / 2,
                                                          ParentWindowRectangle.Top + ParentWindowRectangle.Height / 2 - chooseFormat.Size.Height / 2);
                        chooseFormat.ShowDialog();

                        if (chooseFormat.Choosen == "dtxml")
                        {
                            // Writes an empty DeskTimer XML task file to the temp path and uploads
                            // it, so the temp file then holds valid, empty remote data that the
                            // code below reads.
                            var serializer = new DeskTimerTodoXmlSerializer();
                            serializer.WriteAufgabenSecure(localtemppath, (TodoContainer)null);
                            try
                            {
                                ftpHelper.WriteUrl(connectionData, localtemppath, Data.SecureTransfer);
                            }
                            catch (System.Net.WebException e2)
                            {
                                string s = string.Format(languageProperties.GetString("filenotfound", "global"), localtemppath);
                                throw new Exception(s, e2);
                            }
                        }
                        else if (chooseFormat.Choosen == "ical")
                        {
                            // Same as the dtxml branch, but the empty file is written in iCal
                            // VTODO format.
                            var serializer = new VTodoConnector();
                            serializer.WriteAufgabenSecure(localtemppath, null);
                            try
                            {
                                ftpHelper.WriteUrl(connectionData, localtemppath, Data.SecureTransfer);
                            }
                            catch (System.Net.WebException e2)
                            {
                                string s = string.Format(languageProperties.GetString("filenotfound", "global"), localtemppath);
                                throw new Exception(s, e2);
                            }                            
                        }
                        else
                        {
                            // Cancelling the dialog or picking no known format rethrows the
                            // original 550 error.
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                // remote state abholen
                ISyncEntryState currentremotestate = ftpHelper.RemoteState;
                // Must come after the download, because ftpHelper.RemoteState describes the file
                // that was just fetched.
                bool syncneededbecauseremotechanged = currentremotestate.HasChanged(Data.SyncContainer.RemoteState);

                // IN is skipped when the remote file is unchanged; BOTH is skipped only when
                // neither side changed. OUT was already decided before the download.
                if (currentSyncType == SyncEntryData.SyncTypeEnum.IN && !syncneededbecauseremotechanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_remote_0);
                }
                else if (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH && !syncneededbecauseremotechanged && !syncneededbecauselokalchanged)
                {
                    throw new NotChangedException(Sprache.syncmsg_both_0);
                }

                // The format is detected from the downloaded file's content or path, not from the
                // connection settings.
                string remotetemppathtype = FormatHelper.GetFileFormat(localtemppath);

                // Category container for the local connector; the dtxml remote connector gets the
                // same container, so both sides resolve categories against one set.
                var lc = new KategorieContainer();

                DeskTimerTodoXmlConnector localconn = new DeskTimerTodoXmlConnector(lc);
                localconn.SyncFilter = Data.SyncFilter;

                // Local einlesen + filtern
                if (File.Exists(localpath))
                {
                    // lokale Daten einlesen  
                    var localdatastream = new FileStream(localpath, FileMode.Open);
                    // Filtering happens inside ReadAufgaben through the SyncFilter set just above,
                    // so only matching tasks are merged.
                    localconn.ReadAufgaben(localdatastream);
                    localdatastream.Close();
                    Data.SyncContainer.ProgressStatus = string.Format(Sprache.global_syncstate6_1, localconn.TodoContainer.Count, localpath);
                }

                if (remotetemppathtype == "dtxml")
                {
                    //remote filtern                    
                    DeskTimerTodoXmlConnector remoteconn = new DeskTimerTodoXmlConnector(lc);
                    remoteconn.SyncFilter = Data.SyncFilter;
                    var localremotetempdatastream = new FileStream(localtemppath, FileMode.Open);
                    remoteconn.ReadAufgaben(localremotetempdatastream);
                    localremotetempdatastream.Close();

                    Data.SyncContainer.DesktimerRemoteConnector = localconn;
                    Data.SyncContainer.RemoteConnector =  remoteconn;

                    // A read-only target always gets remote-to-local, whatever direction is
                    // configured, since local changes could not be uploaded anyway.
                    if (currentSyncType == SyncEntryData.SyncTypeEnum.IN || !ftpHelper.Writable)
                    {
                        Data.SyncContainer.SyncRemoteToLocal();
                    }
                    else if (currentSyncType == SyncEntryData.SyncTypeEnum.OUT)
                    {
                        Data.SyncContainer.SyncLocalToRemote();
                    }
                    else if (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH)
                    {
                        Data.SyncContainer.LocalRemoteTwoWaySync();
                    }

                    // Serializes the merged remote tasks back into the temp file and uploads it;
                    // previews never upload.
                    if (ftpHelper.Writable && !Data.SyncPreview)
                    {
                        remoteconn.WriteAufgabenSecure(localtemppath);
                        ftpHelper.WriteUrl(connectionData, localtemppath, Data.SecureTransfer);
                    }
                }
                else if (remotetemppathtype == "ical")
                {                    
                    VTodoConnector remoteconn = new VTodoConnector();
                    remoteconn.SyncFilter = Data.SyncFilter;

                    var localremotetempdatastream = new FileStream(localtemppath, FileMode.Open);
                    remoteconn.ReadAufgaben(localremotetempdatastream, (TodoContainer)null, true);
                    localremotetempdatastream.Close();

                    Data.SyncContainer.DesktimerRemoteConnector = localconn;
                    Data.SyncContainer.RemoteConnector =  remoteconn;

                    if (currentSyncType == SyncEntryData.SyncTypeEnum.IN || !ftpHelper.Writable)
                    {
                        Data.SyncContainer.SyncRemoteToLocal();
                    }
                    else if (currentSyncType == SyncEntryData.SyncTypeEnum.OUT)
                    {
                        Data.SyncContainer.SyncLocalToRemote();
                    }
                    else if (currentSyncType == SyncEntryData.SyncTypeEnum.BOTH)
                    {
                        Data.SyncContainer.LocalRemoteTwoWaySync();
                    }

                    if (ftpHelper.Writable && !Data.SyncPreview)
                    {
                        remoteconn.WriteAufgabenSecure(localtemppath, null);
                        ftpHelper.WriteUrl(connectionData, localtemppath, Data.SecureTransfer);
                    }
                }
                else
                {
                    // The message shows the temp path that was read, so the unknown content can be
                    // inspected there.
                    throw new Exception(Sprache.global_notsupported + " (" + localtemppath + ")");
                }

                // Reports the number of local tasks after the merge.
                Data.SyncContainer.ProgressStatus = string.Format(Sprache.global_syncstate7_1, localconn.TodoContainer.Count);
                
                if (!Data.SyncPreview)
                {
                    if (currentlocalstate != null) 
                    {
                        // The saved local state is the one taken from the file before this run,
                        // not after the rewrite just below.
                        Data.SyncContainer.LokalState.Create(currentlocalstate);
                    }
                    // The local file is rewritten only outside preview mode, after any upload has
                    // succeeded.
                    localconn.WriteAufgabenSecure(localpath);
                    Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_1;
                }
            }
            finally
            {
                // Runs on success and failure alike; if unlocking fails, this new exception
                // replaces any exception that was already propagating.
                if (!Data.SyncPreview && Data.SecureTransfer && !ftpHelper.UnlockRemote(connectionData))
                {
                    throw new Exception("Die Bearbeitungsdatei " + new Uri(connectionData.Uri).LocalPath + " auf dem FTP-Server konnte nicht gelöscht werden.");
                }
            }
        }

        /// <summary>
        /// Übertrage die Settings von den Syncsettings nach settings
        /// </summary>
        public static void TransferToSettings(SyncEntrySettingsTodoUrl source)
        {
            // Copies the general sync-entry fields first, then the connection fields held in
            // _data.
            SyncEntrySettingsTransfer.TransferToSettings(source);
            ConnectionDataSettingsTransfer.TransferToSettings(source._data.ConnectionData);
        }

        /// <summary>
        /// Übertrage die Settings von den Settings nach syncsettings
        /// </summary>
        public static SyncEntrySettingsTodoUrl TransferFromSettings(SyncEntrySettingsTodoUrl dest)
        {
            // A null destination gets a fresh instance, so callers can use the return value to
            // load settings into a new entry.
            if (dest == null)
            {
                dest = new SyncEntrySettingsTodoUrl();
            }
            SyncEntrySettingsTransfer.TransferFromSettings(dest);
            ConnectionDataSettingsTransfer.TransferFromSettings(dest._data.ConnectionData);
            return dest;
        }

        /// <summary>
        /// Ruft den Property Dialog auf
        /// </summary>
        public override bool CallPropertyForm(IWin32Window parent)
        {
            // Settings are written out first so the dialog works on current values; they are read
            // back only when the dialog returns OK.
            TransferToSettings(this);
            var dialog = new TodoUrlSyncPropertyForm(_data);
            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                TransferFromSettings(this);
                return true;
            }
            return false;
        }

        #region Settings

        /// <summary>
        /// Holds the connection, filter and SyncContainer state that Data returns and the property
        /// dialog edits.
        /// </summary>
        private readonly SyncEntryDataTodoUrl _data = new SyncEntryDataTodoUrl();

        #endregion
    }

}
