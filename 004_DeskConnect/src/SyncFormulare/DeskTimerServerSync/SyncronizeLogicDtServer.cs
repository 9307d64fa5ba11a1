using System;
using DeskConnect.Helper;

namespace DeskConnect.SyncFormulare.DeskTimerServerSync {
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncronizeLogicDtServer))]
    public class SyncronizeLogicDtServer : SyncEntrySettings {
        /// <summary>
        /// Holds the sync container, filter, credentials and server user list. Data returns this
        /// same instance, so the base class and this class work on one object.
        /// </summary>
        private readonly DeskConnect.desktimerserversync.SyncEntryDataDTServer _data = new DeskConnect.desktimerserversync.SyncEntryDataDTServer();

        public SyncronizeLogicDtServer() {
            _data.SyncContainer.SyncName = "Desk-Timer Server";
        }

        public override SyncEntryData Data => _data;

        override internal void StartSynchronization(SyncTypeData synctypedata) {
            // Read once, so every direction check below sees the same value.
            SyncEntryData.SyncTypeEnum syncType = this.CurrentSyncType;
            if (synctypedata.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.Termine) {
                Data.SyncContainer.ProgressStatus = Properties.Sprache.global_syncstate5_0;
                // Termine
                // Dateien die Syncronisiert werden sollen
                DeskTimer.net.items.KategorieContainer container = new DeskTimer.net.items.KategorieContainer();
                // The local connector and the later remote client are built on the same container
                // instance.
                items.connector.desktimer.DeskTimerAppointmentXmlConnector desktimerTermineContainer = new items.connector.desktimer.DeskTimerAppointmentXmlConnector(container);
                desktimerTermineContainer.SyncFilter = Data.SyncFilter;
                items.connector.IConnector desktimerconnector = desktimerTermineContainer;  // Desk-Timer

                // islocalchange starts true, so a missing local file counts as a local change, and
                // the local file is only read when it exists.
                string localpath = this.GetSyncSourceEntryPath(synctypedata);
                bool islocalchange = true;
                bool loaddestpath = false;

                // First get status from Lokal-System
                synchronize.SyncEntryState localstate = null;
                // Only if lokal-file exists check if file has changed
                if (System.IO.File.Exists(localpath)) {
                    localstate = new synchronize.SyncEntryState(localpath);
                    // Compares the file's current state with LokalState saved from the last run.
                    islocalchange = localstate.HasChanged(Data.SyncContainer.LokalState);
                    loaddestpath = true;
                    // An outgoing sync with an unchanged local file has nothing to upload, so it
                    // stops here.
                    if (syncType == SyncEntryData.SyncTypeEnum.OUT && !islocalchange) {
                        throw new NotChangedException(Properties.Sprache.syncmsg_lokal_0);
                    }
                }
                if (islocalchange) {
                    // Any change on either side marks the sync container to be saved.
                    Data.SyncContainer.DoSaveSyncContainer = true;
                }

                // The server connector gets the shared data and the resource manager, and acts for
                // the currently selected sync location.
                desktimerserversync.DeskTimerServerConnect connector = new desktimerserversync.DeskTimerServerConnect(_data, Properties.Sprache.ResourceManager);
                connector.CurrentUser = this.CurrentSyncLocation;
                desktimerserversync.DeskTimerServerConnect connectorstatus = connector; // Server

                // Get status from Server
                bool isremotechange = true;
                // Status is only inspected when CheckTerminChange returns true. Otherwise
                // isremotechange stays true and the sync goes on as if the server had changed.
                if (connectorstatus.CheckTerminChange(_data.SyncContainer.RemoteState)) {
                    // For an incoming sync an unchanged server means nothing to fetch, so it
                    // stops.
                    if (connectorstatus.Status == "NOTCHANGED") {
                        isremotechange = false;
                        if (syncType == SyncEntryData.SyncTypeEnum.IN) {
                            throw new NotChangedException(Properties.Sprache.syncmsg_remote_0);
                        }
                    } else if (connectorstatus.Status != "OKAY") {
                        // Any status other than NOTCHANGED or OKAY aborts the whole sync.
                        throw new Exception("Fehler beim Prüfen ob Termine geändert wurden: " + connectorstatus.Status);
                    } else {
                        // Get state from server
                        connectorstatus.SetStateFromResult(Data.SyncContainer.RemoteState);
                    }
                }
                if (isremotechange) {
                    Data.SyncContainer.DoSaveSyncContainer = true;
                }

                // Wenn nix geändert, dann Fehler
                if (syncType == SyncEntryData.SyncTypeEnum.BOTH && !isremotechange && !islocalchange) {
                    throw new NotChangedException(Properties.Sprache.syncmsg_both_0);
                }


                // Only if lokal-file exists load into connector, else only remote will be loaded
                if (loaddestpath) {
                    desktimerconnector.ReadTermineSecure(localpath);
                    Data.SyncContainer.ProgressStatus = string.Format(Properties.Sprache.global_syncstate6_0, desktimerconnector.AppointmentContainer.Count, localpath);
                }

                // Load Termine from server
                items.connector.desktimer.DeskTimerAppointmentXmlConnector remoteclient = new items.connector.desktimer.DeskTimerAppointmentXmlConnector(container);
                remoteclient.SyncFilter = Data.SyncFilter;
                items.connector.IConnector remoteconnector = remoteclient;// Sychned
                // ReadTermine downloads the server appointments, and DestPath then names the
                // downloaded file that the remote client reads.
                if (!connectorstatus.ReadTermine()) {
                    throw new Exception("Termine konnten nicht heruntergeladen werden: " + connectorstatus.Status);
                }
                string remotepath = connectorstatus.DestPath;
                remoteconnector.ReadTermineSecure(remotepath);

                // The sync container needs both connectors before any of the Sync methods below is
                // called.
                Data.SyncContainer.DesktimerRemoteConnector = desktimerconnector;
                Data.SyncContainer.RemoteConnector = remoteconnector;

                // Prepare Useraccess for the specific user
                bool hasUserRights = true;
                // Only a DTServerAppUser can lose write rights here. Any other location keeps
                // hasUserRights true. Example: a DTServerAppUser without ReadWrite on a two-way
                // sync gets SyncRemoteToLocal.
                if (this.CurrentSyncLocation is DeskConnect.DeskTimerServerSync.DTServerAppUser user) {
                    hasUserRights = user.RightsAppointment == DeskConnect.DeskTimerServerSync.DTServerAppUser.RIGHTS.ReadWrite;
                }
                // Synchronisieren
                if (syncType == SyncEntryData.SyncTypeEnum.IN || !hasUserRights) {
                    Data.SyncContainer.SyncRemoteToLocal();
                } else if (syncType == SyncEntryData.SyncTypeEnum.OUT) {
                    Data.SyncContainer.SyncLocalToRemote();
                } else if (syncType == SyncEntryData.SyncTypeEnum.BOTH) {
                    Data.SyncContainer.LocalRemoteTwoWaySync();
                }

                // Stores the local state taken before the merge as the new baseline.
                if (localstate != null) {
                    // Save State
                    Data.SyncContainer.LokalState.Create(localstate);
                }


                // A preview stops after the merge, so no file, server or history is written.
                if (!Data.SyncPreview) {

                    // Server
                    connectorstatus.SourcePath = Properties.Settings.Default.BaseConfiguration.ReConvertPath("./servernew.xml");
                    connectorstatus.UpdatedSourcePath = Properties.Settings.Default.BaseConfiguration.ReConvertPath("./serverupdated.xml");
                    // The upload runs whenever the user has write rights, whatever the direction.
                    if (hasUserRights) {
                        // Write new Termine for the server
                        remoteclient.WriteTermineSecure(connectorstatus.SourcePath, Data.SyncContainer.SyncStatistikData.RemoteListNewEntries);
                        // Write changed Termine for the server
                        remoteclient.WriteTermineSecure(connectorstatus.UpdatedSourcePath, Data.SyncContainer.SyncStatistikData.RemoteListChangedEntries);


                        // localstate now describes the downloaded server file and is passed to the
                        // transfer together with the deleted entries. DestPath is cleared before
                        // the call.
                        localstate = new synchronize.SyncEntryState(connectorstatus.DestPath);
                        connectorstatus.DestPath = null;
                        // When the transfer fails, the error is only reported through
                        // ProgressError and nothing is thrown, so the reload and the local write
                        // below still run.
                        if (connectorstatus.TransferTermine(localstate, Data.SyncContainer.SyncStatistikData.RemoteListDeletedEntries)) {
                            Data.SyncContainer.ProgressStatus = string.Format(Properties.Sprache.global_syncstate7_0, desktimerconnector.AppointmentContainer.Count);
                            // Get state from server
                            connectorstatus.SetStateFromResult(Data.SyncContainer.RemoteState);
                        } else {
                            // Uses the STATUS value of the transfer's frame data, or a fixed
                            // German text when that value is null.
                            string status = (string)connectorstatus.Rahmendaten["STATUS"];
                            if (status == null) {
                                status = "Fehler unbekannt";
                            }
                            Data.SyncContainer.ProgressError = string.Format(Properties.Sprache.global_syncstate7_2, status);
                        }
                    }
                    // Clear all data and reload server-data so deleted entries will be all reloaded correctly
                    remoteclient.AppointmentContainer.Clear();
                    remoteclient.ReadTermineSecure(connectorstatus.DestPath);

                    // Lokal
                    remoteclient.WriteTermineSecure(localpath);
                    Data.SyncContainer.LokalState = new synchronize.SyncEntryState(localpath);

                    // Only the mappingsinformations should be loaded and save
                    Data.SyncContainer.ClearSyncContainer(false);
                    // Create mapping for every Termin from remoteclient, because afterwards the remote data has changed
                    foreach (DeskTimer.net.items.desktimer.appointment.Appointment termin in remoteclient.AppointmentContainer.Termine) {
                        Data.SyncContainer.AddNewMappingEntry(termin.Id, termin.Geaendert, termin.Id, termin.Geaendert);
                    }

                    // The history file path is relative to the configured base path.
                    string historypath = System.IO.Path.Combine(Properties.Settings.Default.BaseConfiguration.BasePath, synctypedata.SyncHistoryPath);
                    Data.SyncContainer.WriteSync(historypath);
                }
            } else if (synctypedata.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.Todos) {
                Data.SyncContainer.ProgressStatus = Properties.Sprache.global_syncstate5_1;
                // Todos
                // Dateien die Syncronisiert werden sollen
                DeskTimer.net.items.KategorieContainer container = new DeskTimer.net.items.KategorieContainer();
                items.connector.desktimer.DeskTimerTodoXmlConnector desktimerTodoContainer = new items.connector.desktimer.DeskTimerTodoXmlConnector(container);
                desktimerTodoContainer.SyncFilter = Data.SyncFilter;
                items.connector.IConnector desktimerconnector = desktimerTodoContainer;  // Desk-Timer

                string localpath = this.GetSyncSourceEntryPath(synctypedata);
                bool islocalchange = true;
                bool loaddestpath = false;

                // First get status from Lokal-System
                synchronize.SyncEntryState localstate = null;
                // Only if lokal-file exists check if file has changed
                if (System.IO.File.Exists(localpath)) {
                    localstate = new synchronize.SyncEntryState(localpath);
                    islocalchange = localstate.HasChanged(Data.SyncContainer.LokalState);
                    loaddestpath = true;
                    if (syncType == SyncEntryData.SyncTypeEnum.OUT && !islocalchange) {
                        throw new NotChangedException(Properties.Sprache.syncmsg_lokal_1);
                    }
                }
                if (islocalchange == true) {
                    Data.SyncContainer.DoSaveSyncContainer = true;
                }

                desktimerserversync.DeskTimerServerConnect connector = new desktimerserversync.DeskTimerServerConnect(_data, Properties.Sprache.ResourceManager);
                connector.CurrentUser = this.CurrentSyncLocation;
                desktimerserversync.DeskTimerServerConnect connectorstatus = connector; // Server

                // Get status from Server
                bool isremotechange = true;
                if (connectorstatus.CheckAufgabenChange(_data.SyncContainer.RemoteState)) {
                    if (connectorstatus.Status == "NOTCHANGED") {
                        isremotechange = false;
                        // Example: the server answers NOTCHANGED and the local file has changed,
                        // so an incoming sync goes on instead of aborting.
                        if (syncType == SyncEntryData.SyncTypeEnum.IN && !islocalchange == true) {
                            throw new NotChangedException(Properties.Sprache.syncmsg_remote_1);
                        }
                    } else if (connectorstatus.Status != "OKAY") {
                        // Any status other than NOTCHANGED or OKAY aborts the sync.
                        throw new Exception("Aufgaben konnten nicht heruntergeladen werden: " + connectorstatus.Status);
                    } else {
                        // Get state from server
                        connectorstatus.SetStateFromResult(Data.SyncContainer.RemoteState);
                    }
                }
                if (isremotechange) {
                    Data.SyncContainer.DoSaveSyncContainer = true;
                }

                // Wenn nix geändert, dann Fehler
                if (syncType == SyncEntryData.SyncTypeEnum.BOTH && !isremotechange && !islocalchange) {
                    // Both sides are unchanged on a two-way sync, so there is nothing to merge.
                    throw new NotChangedException(Properties.Sprache.syncmsg_both_1);
                }



                // Only if lokal-file exists load into connector, else only remote will be loaded
                if (loaddestpath) {
                    // The finally block closes the stream even when ReadAufgaben throws.
                    System.IO.Stream destStream = null;
                    try {
                        destStream = new System.IO.FileStream(localpath, System.IO.FileMode.Open);
                        desktimerconnector.ReadAufgaben(destStream);
                    } finally {
                        if (destStream != null) {
                            destStream.Close();
                        }
                    }
                    Data.SyncContainer.ProgressStatus = string.Format(Properties.Sprache.global_syncstate6_1, desktimerconnector.TodoContainer.Count, localpath);
                }

                // Load Todos from server
                items.connector.desktimer.DeskTimerTodoXmlConnector remoteclient = new items.connector.desktimer.DeskTimerTodoXmlConnector(container);
                remoteclient.SyncFilter = Data.SyncFilter;
                items.connector.IConnector remoteconnector = remoteclient;// Sychned

                if (!connectorstatus.ReadAufgaben()) {
                    throw new Exception("Aufgaben konnten nicht heruntergeladen werden");
                }
                string remotepath = connectorstatus.DestPath;
                remoteconnector.ReadAufgabenSecure(remotepath);

                Data.SyncContainer.DesktimerRemoteConnector = desktimerconnector;
                Data.SyncContainer.RemoteConnector = remoteconnector;


                bool hasUserRights = !(this.CurrentSyncLocation is DeskConnect.DeskTimerServerSync.DTServerTodoUser todouser) || todouser.RightsTodo == DeskConnect.DeskTimerServerSync.DTServerTodoUser.RIGHTS.ReadWrite;
                // Synchronisieren
                if (syncType == SyncEntryData.SyncTypeEnum.IN || !hasUserRights) {
                    Data.SyncContainer.SyncRemoteToLocal();
                } else if (syncType == SyncEntryData.SyncTypeEnum.OUT) {
                    Data.SyncContainer.SyncLocalToRemote();
                } else if (syncType == SyncEntryData.SyncTypeEnum.BOTH) {
                    Data.SyncContainer.LocalRemoteTwoWaySync();
                }

                if (localstate != null) {
                    // Save State
                    Data.SyncContainer.LokalState.Create(localstate);
                }


                // A preview skips every write below.
                if (!Data.SyncPreview) {

                    // Server
                    connectorstatus.SourcePath = Properties.Settings.Default.BaseConfiguration.ReConvertPath("./servernew.xml");
                    connectorstatus.UpdatedSourcePath = Properties.Settings.Default.BaseConfiguration.ReConvertPath("./serverupdated.xml");
                    // Both conditions are needed: incoming syncs and users without write rights
                    // upload nothing.
                    if (syncType != SyncEntryData.SyncTypeEnum.IN && hasUserRights) {
                        // Write new Aufgaben for the server
                        remoteclient.WriteAufgabenSecure(connectorstatus.SourcePath, Data.SyncContainer.SyncStatistikData.RemoteListNewEntries);
                        // Write changed Aufgaben for the server
                        remoteclient.WriteAufgabenSecure(connectorstatus.UpdatedSourcePath, Data.SyncContainer.SyncStatistikData.RemoteListChangedEntries);

                        // Destpath wird sichergestellt, dass es mit dem geupdateten Path befürllt wird
                        localstate = new synchronize.SyncEntryState(connectorstatus.DestPath);
                        connectorstatus.DestPath = null;
                        // A failed transfer is only reported through ProgressError, and the local
                        // rewrite below still runs.
                        if (connectorstatus.TransferAufgaben(localstate, Data.SyncContainer.SyncStatistikData.RemoteListDeletedEntries)) {
                            Data.SyncContainer.ProgressStatus = string.Format(Properties.Sprache.global_syncstate7_1, desktimerconnector.TodoContainer.Count);
                            // Get state from server
                            connectorstatus.SetStateFromResult(Data.SyncContainer.RemoteState);
                        } else {
                            string status = (string)connectorstatus.Rahmendaten["STATUS"];
                            if (status == null) {
                                status = "Fehler unbekannt";
                            }
                            Data.SyncContainer.ProgressError = string.Format(Properties.Sprache.global_syncstate7_3, status);
                        }
                    }
                    // Clear all data and reload server-data so deleted entries will be all reloaded correctly
                    remoteclient.TodoContainer.Clear();
                    remoteclient.ReadAufgabenSecure(connectorstatus.DestPath);

                    // Lokal
                    remoteclient.WriteAufgabenSecure(localpath);
                    // A new local baseline is taken from the rewritten file.
                    Data.SyncContainer.LokalState = new synchronize.SyncEntryState(localpath);

                    // Only the mappingsinformations should be loaded and save
                    Data.SyncContainer.ClearSyncContainer(false);
                    // Create mapping for every Aufgabe from remoteclient, because afterwards the remote data has changed
                    foreach (DeskTimer.net.items.desktimer.todo.Todo aufgabe in remoteclient.TodoContainer.Aufgaben) {
                        Data.SyncContainer.AddNewMappingEntry(aufgabe.Id, aufgabe.Geaendert, aufgabe.Id, aufgabe.Geaendert);
                    }

                    string historypath = System.IO.Path.Combine(Properties.Settings.Default.BaseConfiguration.BasePath, synctypedata.SyncHistoryPath);
                    Data.SyncContainer.WriteSync(historypath);
                }
            }
        }

        /// <summary>
        /// The base settings are written first, then the server fields. The stored user list is
        /// cleared and refilled, so it ends up holding exactly this object's users.
        /// </summary>
        public static void TransferToSettings(SyncronizeLogicDtServer source) {
            SyncEntrySettingsTransfer.TransferToSettings(source);           

            // Dienstspezifische Informationen abfüllen
            Properties.Settings s = Properties.Settings.Default;
            s.dtserver_user = source._data.User;
            s.dtserver_pwd = source._data.Password;
            s.dtserver_url = source._data.URL;
            s.dtserver_port = source._data.Port;
            
            s.DTServerUser.Clear();
            foreach(DeskConnect.DeskTimerServerSync.DTServerUser user in source._data.Users) {
                s.DTServerUser.AddLast(user);
            }
        }

        /// <summary>
        /// Lädt die Informationen aus den Programm-Einstellungen
        /// </summary>
        public static SyncronizeLogicDtServer TransferFromSettings(SyncronizeLogicDtServer dest) {
            // A null dest gets a new instance, and the return value hands it back to the caller.
            Properties.Settings s = Properties.Settings.Default;
            if (dest == null) {
                dest = new SyncronizeLogicDtServer();
            }

            SyncEntrySettingsTransfer.TransferFromSettings(dest);

            // Dienstspezifische Informationen abfüllen
            dest._data.User = s.dtserver_user;
            dest._data.Password = s.dtserver_pwd;
            dest._data.URL = s.dtserver_url;
            dest._data.Port = s.dtserver_port;
            
            // The users are cleared before copying, so repeated loads do not duplicate them.
            dest._data.Users.Clear();
            foreach(DeskConnect.DeskTimerServerSync.DTServerUser user in s.DTServerUser) {
                dest._data.Users.AddLast(user);
            }

            return dest;

        }

        /// <summary>
        /// Writes the current data to the settings before the dialog opens. On OK the data is
        /// reloaded from the settings and true is returned. On cancel nothing is reloaded.
        /// </summary>
        public override bool CallPropertyForm(System.Windows.Forms.IWin32Window parent) {
            TransferToSettings(this);
            DTServerPropertyForm prop = new DTServerPropertyForm(_data);
            if (prop.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK) {                
                TransferFromSettings(this);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when both paths count as new for the entry's own sync types and for
        /// every server user's sync types. The loop stops at the first user for whom a path is not
        /// new. With a null or empty user list, only the entry's own checks apply.
        /// </summary>
        public override bool IsNewFile(string historypath, string localfilepath) {
            bool isnew = true;
            if (!Data.SyncTypes.IsNewFile(historypath)) {
                isnew = false;
            } else if (!Data.SyncTypes.IsNewFile(localfilepath)) {
                isnew = false;
            } else if (_data.Users != null && _data.Users.Count > 0) {
                foreach (DeskConnect.DeskTimerServerSync.DTServerUser user in _data.Users) {
                    if (!user.SyncTypes.IsNewFile(historypath)) {
                        isnew = false;
                        break;
                    }
                    if (!user.SyncTypes.IsNewFile(localfilepath)) {
                        isnew = false;
                        break;
                    }
                }
            }
            return isnew;
        }


    }
}
