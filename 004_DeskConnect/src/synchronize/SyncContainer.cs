/*
 * Keeps a table of mappings that pair a local entry id with a remote entry id and the last change
 * time seen on each side. It stores that table, the sync states and the black and white lists as
 * XML, and runs one-way or two-way synchronisation through the two connectors. A sync run checks
 * both connectors, connects, and builds a table of remote originals and their dependents. It then
 * walks one or both sides, comparing change times with the mappings, and finally deletes the
 * counterparts of mappings whose Status or RemoteStatus flag stayed 0. The statistics object must
 * exist before any sync call. Progress and errors are appended to two text buffers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.IO;

using DeskTimer.net.helper;
using DeskTimer.net.Connectors;
using DeskConnect.items.connector;
using DeskConnect.Properties;

namespace DeskConnect.synchronize
{
    /// <summary>
    /// Implements IProgressIndicator through the members in the last regions, which a progress
    /// display can poll while a sync runs, and ISecureFileHandler through ReadFile and WriteFile,
    /// which lead into the private stream overloads of ReadSync and WriteSync.
    /// </summary>
    public class SyncContainer : IProgressIndicator, ISecureFileHandler
    {
        /// <summary>
        /// Result of comparing a stored mapping timestamp with an entry's current change time; the
        /// numeric values match the -1/0/1 described on the lookup methods. A change time equal to
        /// DateTime.MinValue is never reported as NotChanged.
        /// </summary>
        public enum SyncStatus
        {
            Changed   = 1,
            NotChanged= 0,
            NotFound  =-1
        };

        /// <summary>
        /// The whole mapping table, searched linearly by the lookup methods. Several mappings can
        /// share one local Id, because the sync passes give each dependent remote entry its own
        /// mapping pointing at the original's local entry. The passes use Status and RemoteStatus
        /// as per-run flags: 0 means that side was not reached in this run, 1 handled, 2 filtered.
        /// </summary>
        private readonly LinkedList<SyncEntryMapping> _syncEntryMappingList = new LinkedList<SyncEntryMapping>();
        private String _syncname = "";
        /// <summary>
        /// Starts true so a display polling IsFinished before any run sees no work in progress;
        /// each sync method sets it false at its start and back to true on every exit path it
        /// handles.
        /// </summary>
        private bool _progressIsFinished = true;
        private bool _error = false;
        /// <summary>
        /// Progress range for the display: the transfer passes set the maximum to the number of
        /// entries they walk and the current value to the position reached, and every finish path
        /// sets current equal to maximum.
        /// </summary>
        private long _progressMaxValue;
        private long _progressCurrentValue;
        /// <summary>
        /// Last formatted status line, including the date, time and sync name prefix that the
        /// ProgressStatus setter adds.
        /// </summary>
        private String _progessCurrentStatus = "";
        /// <summary>
        /// Both buffers are created on first use by the ProgressStatusBuffer and
        /// ProgressErrorBuffer getters; ProgressError writes each error line into both.
        /// </summary>
        private StringBuilder _progressStatusBuffer;
        private StringBuilder _progressErrorBuffer;

        /// <summary>
        /// Last sync date and length per side, written as LocalState and RemoteState in the XML and
        /// reset to DateTime.MinValue and 0 by ClearSyncContainer(true) before a load.
        /// </summary>
        private SyncEntryState _lokalState = new SyncEntryState();
        private SyncEntryState _remoteState = new SyncEntryState();
        /// <summary>
        /// The four filter tables map an ID to itself; the passes test membership with the indexer,
        /// which returns null for an absent key. A white-listed ID is synchronised even when the
        /// connector filter or the black list would drop it.
        /// </summary>
        private Hashtable _localblacklist = new Hashtable();
        private Hashtable _localwhitelist = new Hashtable();
        private Hashtable _remotewhitelist = new Hashtable();
        private Hashtable _remoteblacklist = new Hashtable();
        /// <summary>
        /// The two connectors; CheckSyncReady refuses to start a run while either of them is null.
        /// </summary>
        private IRemoteConnector _remoteConnector = null;
        private IDesktimerConnector _desktimerRemoteConnector = null;
        private ResourceManager _resourcemanager = null;
        private SyncStatistikData _syncstatistik = null;
        /// <summary>
        /// Name of the entry being processed with a ' (remote)' or ' (local)' suffix; reset to null
        /// when a run ends or aborts.
        /// </summary>
        private string _currentsyncentry = null;
        /// <summary>
        /// Length of the status buffer just before the last line was appended, so
        /// OverwriteProgressStatus can cut exactly that line off again.
        /// </summary>
        private int _laststatusbufferlength = 0;
        /// <summary>
        /// Per-run count of entries that failed; reset to 0 at the start of each sync method and
        /// used at the end to choose between the success message and the 'finished with errors'
        /// message.
        /// </summary>
        private int _errorcount = 0;

        /// <summary>
        /// Polled at the top of each loop iteration in both transfer passes; once true the pass
        /// throws UserAbortException, which the sync method reports and rethrows to its caller.
        /// </summary>
        public bool Abort { get; set; }


        /// <summary>
        /// Supplies SyncSyncEntryType, which is copied into the statistics and appended as a number
        /// to resource keys for the new-entry, delete and conflict messages, so each entry type can
        /// have its own texts; it must be set before a sync run and before the first read of
        /// SyncStatistikData.
        /// </summary>
        public SyncTypeData SyncTypeData { get; set; }

        /// <summary>
        /// Set to true by the cleanup steps whenever they delete an entry after a pass, telling the
        /// caller that the mapping table changed; only the constructor sets it back to false.
        /// </summary>
        public bool DoSaveSyncContainer { get; set; }

        /// <summary>
        /// When true, a run only previews: the passes still compare, fill the statistics and adjust
        /// the mapping table in memory, but skip every connector call that adds, converts, applies
        /// or removes entries, and no conflict dialog is shown.
        /// </summary>
        public bool SyncPreview { get; set; }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public SyncContainer()
        {
            // A new container starts not aborted and with nothing to save.
            Abort = false;
            DoSaveSyncContainer = false;
        }

        /// <summary>
        /// SyncEntry Daten der lokalen Seite
        /// Dieser State speichert die Synchronisations-Daten der
        /// lokalen Seite
        /// </summary>
        public SyncEntryState LokalState
        {
            get { return _lokalState; }
            set { _lokalState = value; }
        }
        /// <summary>
        /// SyncEntry Daten der RemoteSide
        /// Dieser State speichert die Synchronisations-Daten der
        /// RemoteSeite
        /// </summary>
        public SyncEntryState RemoteState
        {
            get { return _remoteState; }
            set { _remoteState = value; }
        }

        /// <summary>
        /// Da der aktuelle Eintrag des Sync-Vorgangs
        /// </summary>
        public string CurrentSyncEntry
        {
            // Read-only; only the sync passes set the backing field.
            get { return _currentsyncentry; }
        }

        /// <summary>
        /// Resource Manager setzen
        /// </summary>
        public ResourceManager ResourceManager
        {
            // When no manager is set, every message falls back to the default text passed with its
            // key.
            get { return _resourcemanager; }
            set { _resourcemanager = value; }
        }
        /// <summary>
        /// Liste der gefilterten IDs auf der lokalen Seite
        /// Schlüssel  : ID
        /// Wert       : ID
        /// </summary>
        public Hashtable LocalBlackList
        {
            get { return _localblacklist; }
            // The setters replace the table object itself; ClearBlackWhiteList and ParseIds then
            // work on whichever table is set at that moment.
            set { this._localblacklist = value; }
        }
        /// <summary>
        /// Liste der erlaubten IDs auf der lokalen Seite
        /// Schlüssel  : ID
        /// Wert       : ID
        /// </summary>
        public Hashtable LocalWhiteList
        {
            get { return _localwhitelist; }
            set { this._localwhitelist = value; }
        }
        /// <summary>
        /// Liste der gefilterten IDs auf der Remote Seite
        /// Schlüssel  : ID
        /// Wert       : ID
        /// </summary>
        public Hashtable RemoteBlackList
        {
            get { return _remoteblacklist; }
            set { this._remoteblacklist = value; }
        }
        /// <summary>
        /// Liste der erlaubten IDs auf der Remote Seite
        /// Schlüssel  : ID
        /// Wert       : ID
        /// </summary>
        public Hashtable RemoteWhiteList
        {
            get { return _remotewhitelist; }
            set { this._remotewhitelist = value; }
        }


        /// <summary>
        /// Created lazily on first access with the entry type from SyncTypeData, so SyncTypeData
        /// must not be null then. ReadSync replaces it with a fresh instance after a load, and the
        /// sync methods read the backing field directly, so one of these two must have run before a
        /// sync starts.
        /// </summary>
        public SyncStatistikData SyncStatistikData
        {
            get
            {
                if(_syncstatistik == null)
                {
                    _syncstatistik = new SyncStatistikData();
                    _syncstatistik.SyncSyncEntryType = SyncTypeData.SyncSyncEntryType;
                }
                return _syncstatistik;
            }
        }
        /// <summary>
        /// Resource String aus Resourcemanager
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public string GetResourceString(string key, string defaultvalue)
        {
            // The cast selects the params overload with a null array, which returns the text
            // without calling String.Format, so braces in the text stay as they are.
            return GetResourceString(key,defaultvalue,(string []) null);
        }
        public string GetResourceString(string key, string defaultvalue,string para1)
        {
            return GetResourceString(key,defaultvalue,new string []{para1});
        }
        public string GetResourceString(string key, string defaultvalue,string para1,string para2)
        {
            return GetResourceString(key,defaultvalue,new string []{para1,para2});
        }
        /// <summary>
        /// Looks the key up in the resource manager, falling back to defaultvalue when there is no
        /// manager or the key is missing, then formats. Example: with no entry for syncmsg_error1
        /// and the parameter 'Mail', the default "Fehler bei Initialisierung von '{0}'" becomes
        /// "Fehler bei Initialisierung von 'Mail'". A format item beyond the given parameters makes
        /// String.Format throw FormatException.
        /// </summary>
        public string GetResourceString(string key, string defaultvalue,params string []para)
        {
            string str = null;
            if(_resourcemanager != null)
             str = _resourcemanager.GetString(key);
            if(str == null)
             str = defaultvalue;
            // Without parameters the text is returned unformatted.
            if(para == null || para.Length == 0)
                return str;
            if(para.Length == 1)
                return String.Format(str,para[0]);
            if(para.Length == 2)
                return String.Format(str,para[0],para[1]);
            // Three or more parameters reach String.Format as one object array, since a string
            // array converts to object[].
            return String.Format(str,para);
        }

        #region Properties

        /// <summary>
        /// Name des Synchronisationseintrags
        /// </summary>
        public String SyncName
        {
            // The name appears in the prefix of every status line and in the start and end
            // messages of each run.
            get { return _syncname; }
            set { _syncname = value; }
        }

        /// <summary>
        /// RemoteConnector-Instanz für die Remote-Seite
        /// </summary>
        public IRemoteConnector RemoteConnector
        {
            set { _remoteConnector= value; }
            get {return _remoteConnector;}
        }
        /// <summary>
        /// DesktimerConnector-Instanz für die lokale Seite
        /// </summary>
        public IDesktimerConnector DesktimerRemoteConnector
        {
            set { _desktimerRemoteConnector= value; }
            get {return _desktimerRemoteConnector;}
        }
        /// <summary>
        /// Prüft ob alle Werte für den Synchronisationsvorgang gesetzt
        /// wurden.
        /// </summary>
        /// <returns></returns>
        private bool CheckSyncReady()
        {
            // Both connectors must be set. On failure the message goes to the status and error
            // buffers and the progress is shown as finished, so the display stops waiting; the
            // calling sync method then throws outside its try block, so none of its catch handlers
            // run.
            bool ok = true;
            if(_remoteConnector == null)
                ok = false;
            else if(_desktimerRemoteConnector == null)
                ok = false;
            
            if(!ok)
            {
                String msg = GetResourceString("syncmsg_error1","Fehler bei Initialisierung von '{0}'",_syncname);
                this.ProgressError = msg;
                Log.Error("Fehler bei Initialisierung von '"+_syncname+"'");
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
            }
            return ok;
        }
        #endregion


        #region MappingEntries-Operations
        /// <summary>
        /// Liefert eine Enumeration der Mapping-Einträge
        /// </summary>
        public IEnumerator<SyncEntryMapping> Entries
        {
            get
            {
                // Each call returns a new enumerator starting at the head. The cleanup loops fetch
                // a new one after they change the table, because a LinkedList enumerator throws
                // InvalidOperationException on MoveNext once the list has been modified.
                return _syncEntryMappingList.GetEnumerator();
            }
        }
        /// <summary>
        /// Anzahl der Einträge
        /// </summary>
        public int Count
        {
            get
            {
                // Counts all mappings, dependent ones and those marked not to be saved included.
                return _syncEntryMappingList.Count;
            }
        }
        /// <summary>
        /// Prüfen auf Existens der ID und des letzten Änderungsdatums.
        /// Durchsucht die Mapping-Entries nach der angegeben ID.
        /// Anschließend wird geprüft ob diese noch mit dem angegeben Datum übereinstimmt.
        /// Entweder wurde der Eintrag dann nicht gefunden oder das letzte Änderungsdatum
        /// stimmt nicht mehr überein.
        /// </summary>
        /// <param name="id">ID des Eintrags</param>
        /// <param name="changed">letzte Änderung des Eintrags</param>
        /// <returns>-1: nicht gefunden,1:geändert,0: nicht geändert</returns>
        public SyncStatus GetEntryStatus(string id, DateTime changed)
        {
            // Returns the status of the first mapping whose local Id matches, original or
            // dependent. Example: a stored Changed of 10:00:00 and a passed time of 10:00:00 give
            // NotChanged, 10:00:05 gives Changed, and a mapping whose Changed was reset to
            // DateTime.MinValue by RemoveEntry always gives Changed.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && entry.Id == id)
                {
                    // A MinValue change time means the entry carries no usable time, so it is
                    // never reported as unchanged.
                    if(entry.Changed == changed  && changed != DateTime.MinValue)
                    {
                        return SyncStatus.NotChanged;
                    }
                    else
                    {
                        return SyncStatus.Changed;
                    }
                }
            }
            return SyncStatus.NotFound;
        }
        /// <summary>
        /// Prüfen mit Änderungsdatum. 
        /// </summary>
        /// <param name="entry">DesktimerSync-Eintrag der geprüft werden soll (kann null sein, dann SyncStatus.NotFound)</param>
        /// <param name="changed">letzte Änderung des Eintrags</param>
        /// <returns>-1: nicht gefunden,1:geändert,0: nicht geändert</returns>
        public SyncStatus GetEntryStatus(SyncEntryMapping entry, DateTime changed)
        {
            // Same comparison on a mapping the caller already holds, which saves the linear
            // search.
            if(entry == null)
                return SyncStatus.NotFound;

            if(entry.Changed == changed  && changed != DateTime.MinValue)
            {
                return SyncStatus.NotChanged;
            }
            else
            {
                return SyncStatus.Changed;
            }
        }
        /// <summary>
        /// Prüfen auf Existens der ID und des letzten Änderungsdatums der remote-ID und dem
        /// Remote-Änderungsdatum
        /// Durchsucht die Mapping-Entries nach der angegeben Remote-ID.
        /// Anschließend wird geprüft ob diese noch mit dem angegeben Datum übereinstimmt.
        /// Entweder wurde der Eintrag dann nicht gefunden oder das letzte Änderungsdatum
        /// stimmt nicht mehr überein.
        /// </summary>
        /// <param name="id">ID des Eintrags</param>
        /// <param name="changed">letzte Änderung des Eintrags</param>
        /// <returns></returns>
        public SyncStatus GetRemoteEntryStatus(string id, DateTime changed)
        {
            // Remote counterpart of GetEntryStatus: matches on RemoteId, compares RemoteChanged,
            // and again takes the first match.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && entry.RemoteId == id)
                {
                    if(entry.RemoteChanged == changed && changed != DateTime.MinValue)
                    {
                        return SyncStatus.NotChanged;
                    }
                    else
                    {
                        return SyncStatus.Changed;
                    }
                }
            }
            return SyncStatus.NotFound;
        }

        /// <summary>
        /// Prüft auf Existens und des letzten Änderungsdatums der remote-ID und dem
        /// Remote-Änderungsdatum des aktuellen Eintrags
        /// </summary>
        /// <param name="entry">DesktimerSync-Eintrag</param>
        /// <param name="remote">Eintrag der RemoteSeite</param>
        /// <param name="depenendchangedoriginalentries">Liste der bereits ermittelten geänderten Originaleinträge </param>
        /// <returns>Status SyncStatus.Changed,SyncStatus.NotFound,NotChanged</returns>
        /// <remarks>
        /// Achtung der Eintrag muss in der Liste ausfindig zu machen sein.
        /// </remarks>
        public SyncStatus GetRemoteEntryStatus(IRemoteConnector remotesync,SyncEntryMapping entry, ISyncEntry remote, Hashtable depenendchangedoriginalentries)
        {
            // Compares the remote entry's change time, cut to whole seconds, with the mapping's
            // RemoteChanged, then also checks the entries that depend on this original. NotFound
            // comes back only when the mapping or the remote entry is null.
            if(entry == null || remote == null)
                return SyncStatus.NotFound;

            //MilliSeconds auf 0 setzen
            DateTime remoteDate = remote.Changed;
            // Times read back from the XML file carry no fractional seconds, since WriteSync
            // writes them with ToLongTimeString; cutting the milliseconds here makes a remote time
            // of 10:15:30.250 equal to a stored 10:15:30.
            remoteDate = remoteDate.AddMilliseconds(-remoteDate.Millisecond);
            if(entry.RemoteChanged == remoteDate && remoteDate != DateTime.MinValue)
            {
                // Even when the original itself is unchanged, a dependent that changed or no
                // longer exists makes the original count as Changed. Each dependent is checked
                // with a null table, so only one level is followed. Example: an original with two
                // dependents, one of them deleted on the remote side, returns Changed because
                // GetEntry yields null for it.
                if(depenendchangedoriginalentries != null && depenendchangedoriginalentries.ContainsKey(entry.RemoteId))
                 {
                    LinkedList<String> originaldepend = (LinkedList<String>)depenendchangedoriginalentries[entry.RemoteId];
                    foreach(string origid in originaldepend)
                     {
                        SyncEntryMapping m = GetRemoteMappingEntry(origid);
                        ISyncEntry rem = remotesync.GetEntry(origid);
                        SyncStatus s = GetRemoteEntryStatus(remotesync,m,rem,null);
                        if(s == SyncStatus.Changed || s == SyncStatus.NotFound)
                          return SyncStatus.Changed;
                    }
                 }
                return SyncStatus.NotChanged;
            }
            else
            {
                return SyncStatus.Changed;
            }

        }
        /// <summary>
        /// Prüft auf Existens und des letzten Änderungsdatums der remote-ID und dem
        /// Remote-Änderungsdatum des aktuellen Eintrags und liefert diesen gegebenenfalls
        /// zurück (oder null wenn nicht gefunden)
        /// </summary>
        /// <param name="remoteid">RemoteId des gesuchten Eintrags</param>
        /// <returns>SyncEntryMapping oder null</returns>
        public SyncEntryMapping GetRemoteMappingEntry(string remoteid)
        {
            // First mapping with this RemoteId, original or dependent; null when there is none.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && entry.RemoteId == remoteid)
                    return entry;
            }
            return null;
        }
        /// <summary>
        /// Prüft auf Existens der ID des aktuellen Eintrags und liefert diesen gegebenenfalls
        /// zurück (oder null wenn nicht gefunden)
        /// </summary>
        /// <param name="id">Id des gesuchten Eintrags</param>
        /// <returns>SyncEntryMapping oder null</returns>
        public SyncEntryMapping GetLocalMappingEntry(string id)
        {
            // Requires IsOriginalEntry as well as a matching Id, since the sync passes give
            // dependent mappings the same local Id as the mapping of their original.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && entry.Id == id && entry.IsOriginalEntry())
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Löscht die aktuell gespeicherten Einträge im Synccontainer (Mappings) 
        /// </summary>
        public void ClearSyncContainer(bool clearstate)
        {
            // Empties the mapping table; with clearstate the last sync dates also go back to
            // DateTime.MinValue and the lengths to 0. ReadSync calls it with true before loading.
            _syncEntryMappingList.Clear();
            if(clearstate)
            {
                _lokalState.LastSyncDate = DateTime.MinValue;
                _lokalState.Length = 0;
                _remoteState.LastSyncDate = DateTime.MinValue;
                _remoteState.Length = 0;
            }
        }
        /// <summary>
        /// Löscht Schwarz und Weiße Listen
        /// </summary>
        public void ClearBlackWhiteList()
        {
            // Clears the four tables in place, so any reference obtained earlier through the list
            // properties sees them empty too.
            this.LocalBlackList.Clear();
            this.LocalWhiteList.Clear();
            this.RemoteBlackList.Clear();
            this.RemoteWhiteList.Clear();
        }

        /// <summary>
        /// Einen Eintrag in die Mapping-Tabelle einfügen
        /// </summary>
        /// <param name="id"></param>
        /// <param name="changed"></param>
        public SyncEntryMapping AddNewLocalMappingEntry(string id, DateTime changed)
        {
            // A local-only mapping: RemoteId is the empty string, which RemoveEntry reads as 'no
            // remote counterpart' and which makes WriteSync leave the mapping out of the file
            // until a remote id is filled in.
            SyncEntryMapping entry = new SyncEntryMapping{Id = id, Changed = changed, RemoteId = "", RemoteChanged = DateTime.MinValue};
            _syncEntryMappingList.AddLast(entry);
            return entry;
        }
        /// <summary>
        /// Einen Eintrag komplett in die Mapping-Tabelle einfügen
        /// </summary>
        /// <param name="id"></param>
        /// <param name="changed"></param>
        /// <param name="rid"></param>
        /// <param name="rchanged"></param>
        public SyncEntryMapping AddNewMappingEntry(string id, DateTime changed, string rid, DateTime rchanged)
        {
            // Appends without checking for an existing mapping with the same ids; callers look one
            // up first when they need to update instead.
            SyncEntryMapping entry = new SyncEntryMapping{Id = id, Changed = changed, RemoteId = rid, RemoteChanged = rchanged};
            _syncEntryMappingList.AddLast(entry);
            return entry;
        }
        /// <summary>
        /// Einen Eintrag aus der Mapping-Tabelle entfernen
        /// </summary>
        /// <param name="id"></param>
        public void RemoveEntry(string id)
        {
            // Handles every mapping with this local Id. A mapping without a remote id is unlinked
            // and the walk restarts from the head, since the enumerator cannot continue after a
            // removal. A mapping with a remote id stays in the table for the rest of the run but
            // is marked not to be saved and gets Changed = DateTime.MinValue, so GetEntryStatus
            // then reports it as Changed.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && entry.Id == id)
                {
                    if(entry.RemoteId == "")
                    {
                        _syncEntryMappingList.Remove(enumerator.Current);
                        enumerator = _syncEntryMappingList.GetEnumerator();
                    }
                    else
                    {
                        entry.DontSaveEntry = true;
                        entry.Changed = DateTime.MinValue;
                    }
                }
            }
        }
        /// <summary>
        /// Einen Eintrag aus der Mapping-Tabelle entfernen
        /// </summary>
        /// <param name="id"></param>
        public void RemoveRemoteEntry(string id)
        {
            // Matches the mapping of this remote id and every dependent mapping whose
            // RemoteOriginalId is this id, so removing an original also drops its dependents.
            // Mappings without a local Id are unlinked, with a restart of the walk. Others are
            // kept but marked not to be saved, with RemoteChanged reset to DateTime.MinValue and
            // RemoteStatus 1, so the cleanup loops that act on RemoteStatus 0 leave them alone.
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if((entry != null && entry.RemoteId == id) || (entry != null && entry.RemoteOriginalId == id))
                {
                    if(entry.Id == "")
                    {
                        _syncEntryMappingList.Remove(enumerator.Current);
                        enumerator = _syncEntryMappingList.GetEnumerator();
                    }
                    else
                    {
                        entry.DontSaveEntry = true;
                        entry.RemoteStatus = 1;
                        entry.RemoteChanged = DateTime.MinValue;
                    }
                }
            }
        }
        #endregion

        #region read-write Sync-File
        /// <summary>
        /// Speichert die Synchronisations-Mappings
        /// </summary>
        /// <param name="file">Speicheranzgabe</param>
        public bool WriteSync(String file)
        {
            // Hands this container, as ISecureFileHandler, to SecureFileHandler.SaveFileSecure and
            // returns its result; WriteFile below is the interface method that leads into the
            // stream overload.
            return SecureFileHandler.SaveFileSecure(file,this,null);
        }
        /// <summary>
        /// Speichert die Synchronisations-Mappings
        /// </summary>
        /// <param name="outputstream">Ausgabestrom</param>
        private bool WriteSync(Stream outputstream)
        {
            // Writes UTF-8, indented by three spaces. The writer is flushed at the end but not
            // closed, so the stream stays with the caller.
            XmlTextWriter xmlwriter = new XmlTextWriter(outputstream,Encoding.UTF8);
            xmlwriter.Formatting = Formatting.Indented;
            xmlwriter.Indentation = 3;
            xmlwriter.IndentChar = ' ';

            // WriteStartDocument(true) adds standalone="yes" to the XML declaration.
            xmlwriter.WriteStartDocument(true);
            // The root name must match the string ReadSync checks, character for character; a file
            // with any other root element is rejected on load.
            xmlwriter.WriteStartElement("DeskTimerSnyc");
            xmlwriter.WriteAttributeString("version", "1.0");

            xmlwriter.WriteStartElement("LocalState");
            // Dates are written as short date plus long time in the current culture, without
            // fractional seconds, and ReadSync parses them back with DateTime.Parse or TryParse in
            // the current culture.
            xmlwriter.WriteElementString("Date", this.LokalState.LastSyncDate.ToShortDateString() + " " + this.LokalState.LastSyncDate.ToLongTimeString());
            xmlwriter.WriteElementString("Length", this.LokalState.Length.ToString());
            xmlwriter.WriteEndElement();

            xmlwriter.WriteStartElement("RemoteState");
            xmlwriter.WriteElementString("Date", this.RemoteState.LastSyncDate.ToShortDateString() + " " + this.RemoteState.LastSyncDate.ToLongTimeString());
            xmlwriter.WriteElementString("Length", this.RemoteState.Length.ToString());
            xmlwriter.WriteEndElement();

            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                // Only mappings that have both ids and are not marked DontSaveEntry are written,
                // so local-only mappings and those marked by RemoveEntry or RemoveRemoteEntry
                // disappear from the file on the next save.
                if(entry != null && !string.IsNullOrEmpty(entry.Id) && !string.IsNullOrEmpty(entry.RemoteId) && !entry.DontSaveEntry)
                {
                    xmlwriter.WriteStartElement("Entry");
                    if(entry.Id != "")
                    {
                        xmlwriter.WriteAttributeString("lid",entry.Id);
                        xmlwriter.WriteAttributeString("lch", entry.Changed.ToShortDateString() + " " + entry.Changed.ToLongTimeString());
                    }
                    if(entry.RemoteId!= "")
                    {
                        xmlwriter.WriteAttributeString("rid",entry.RemoteId);
                        xmlwriter.WriteAttributeString("rch", entry.RemoteChanged.ToShortDateString() + " " + entry.RemoteChanged.ToLongTimeString());
                    }
                    // roid is written only for dependent mappings; on load a mapping without it
                    // gets an empty RemoteOriginalId.
                    if(!entry.IsOriginalEntry())
                    {
                        xmlwriter.WriteAttributeString("roid",entry.RemoteOriginalId);
                    }
                    xmlwriter.WriteEndElement();
                }
            }
            
            //BlackWhitelist schreiben
            WriteSyncStatistikEntryList(xmlwriter,"LocalBlackList",LocalBlackList);
            // The four lists follow the entries; ReadSync recognises them by element name, so
            // their order in the file does not matter.
            WriteSyncStatistikEntryList(xmlwriter,"LocalWhiteList",LocalWhiteList);
            WriteSyncStatistikEntryList(xmlwriter,"RemoteBlackList",RemoteBlackList);
            WriteSyncStatistikEntryList(xmlwriter,"RemoteWhiteList",RemoteWhiteList);

            
            xmlwriter.WriteEndElement();
            xmlwriter.WriteEndDocument();
            // Flush pushes the buffered output into the stream before the caller takes it back;
            // the method returns true, and write failures surface as exceptions.
            xmlwriter.Flush();

            return true;
        }
        /// <summary>
        /// Schreibt einen Synceintrag Synchronisationsinformationen
        /// </summary>
        /// <param name="blackwhitetable"></param>
        private static void WriteSyncStatistikEntryList(XmlTextWriter xmlwriter,string name,Hashtable blackwhitetable)
        {
            // Writes the keys only, since each value equals its key, in the Hashtable's
            // enumeration order. Keys are cast to string, so a non-string key throws
            // InvalidCastException. An empty table becomes an empty element, which ReadSync skips,
            // leaving the table as ClearBlackWhiteList left it.
            xmlwriter.WriteStartElement(name);
            IEnumerator enumerator = blackwhitetable.Keys.GetEnumerator();
            while(enumerator.MoveNext())
            {
                string id = (string)enumerator.Current;    
                xmlwriter.WriteElementString("ID",id);
            }
            xmlwriter.WriteEndElement();
        }
        /// <summary>
        /// Einlesen der Mapping- und Synchronisationsinformationen aus einer Datei
        /// </summary>
        /// <param name="filename"></param>
        public bool ReadSync(String filename,bool ignoreblackwhitelist)
        {
            // Loads through SecureFileHandler.LoadFileSecure with the ignoreblackwhitelist flag as
            // its data object; a non-null string it returns is logged as an error, and the method
            // returns true whenever it does not throw.
            string error = SecureFileHandler.LoadFileSecure(filename,this,ignoreblackwhitelist);
            if(error != null)
                Log.Error(error);
            return true;
        }
        /// <summary>
        /// Einlesen der Mapping- und Synchronisationsinformationen aus einer Datei
        /// </summary>
        /// <param name="inputstream"></param>
        private bool ReadSync(Stream inputstream,bool ignoreblackwhitelist)
        {
            // With XmlResolver set to null the reader does not resolve external DTDs or entities
            // referenced in the file.
            XmlTextReader xmlreader = new XmlTextReader(inputstream);
            xmlreader.XmlResolver = null;
            // The first element must be the root; any other first element aborts the load.
            bool root = true;
            try
            {
                while(xmlreader.Read())
                {
                    if(xmlreader.NodeType == XmlNodeType.Element)
                    {
                        if(root)
                        {
                            if(xmlreader.Name == "DeskTimerSnyc")
                            {
                                root = false;
                                // Clearing happens only once the root element is recognised, so a
                                // file with the wrong root leaves the current table untouched. A
                                // load that fails later leaves a partly filled table. With
                                // ignoreblackwhitelist the lists in memory (chosen in the preview)
                                // are kept and the stored ones are not read.
                                this.ClearSyncContainer(true);
                                if(!ignoreblackwhitelist)
                                    this.ClearBlackWhiteList();
                            }
                            else
                            {
                                 // The assignment writes the message, with its prefix, to the
                                 // status buffer, and its value, the unprefixed message, becomes
                                 // the exception text. This is not an XmlException, so it leaves
                                 // the method without being wrapped.
                                 throw new Exception(this.ProgressStatus = GetResourceString("syncmsg_error2","Dies ist keine gültige Desk-Timer Synchronisationsdatei"));
                            }
                        }
                        else if(xmlreader.Name == "Entry")
                        {
                            // Missing lid, rid and roid attributes become empty strings, which the
                            // lookups and WriteSync treat as 'no id on that side'.
                            SyncEntryMapping entry = new SyncEntryMapping();
                            String str = xmlreader.GetAttribute("lid");
                            entry.Id = str != null ? str : "";
                            str = xmlreader.GetAttribute("rid");
                            entry.RemoteId = str != null ? str : "";
                            str = xmlreader.GetAttribute("roid");
                            entry.RemoteOriginalId = str != null ? str : "";
                            // A missing lch leaves Changed at DateTime.MinValue, so GetEntryStatus
                            // reports the local side as Changed on the next run; an unparsable one
                            // aborts the load with the raw text in the message.
                            str = xmlreader.GetAttribute("lch");
                            if(str != null)
                            {
                                try
                                {
                                    entry.Changed = DateTime.Parse(str);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(this.ProgressError = GetResourceString("syncmsg_error3","Fehlerhafte Datums-formatierung: {0}",str),ex);
                                }
                            }
                            else
                            {
                                entry.Changed = DateTime.MinValue;
                            }
                            // rch follows the same rule for the remote side's RemoteChanged.
                            str = xmlreader.GetAttribute("rch");
                            if(str != null)
                            {
                                try
                                {
                                    entry.RemoteChanged = DateTime.Parse(str);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(this.ProgressError = GetResourceString("syncmsg_error3","Fehlerhafte Datums-formatierung: {0}",str),ex);
                                }
                            }
                            else
                            {
                                entry.RemoteChanged = DateTime.MinValue;
                            }
                            // Mappings are appended in file order, which decides which mapping the
                            // first-match lookups find when ids repeat.
                            _syncEntryMappingList.AddLast(entry);
                        }
                        else if(!ignoreblackwhitelist && xmlreader.Name == "LocalBlackList" && !xmlreader.IsEmptyElement)
                             ParseIds(xmlreader,this.LocalBlackList,"LocalBlackList");
                        else if(!ignoreblackwhitelist && xmlreader.Name == "RemoteBlackList" && !xmlreader.IsEmptyElement)
                            ParseIds(xmlreader,this.RemoteBlackList,"RemoteBlackList");
                        else if(!ignoreblackwhitelist && xmlreader.Name == "LocalWhiteList" && !xmlreader.IsEmptyElement)
                            ParseIds(xmlreader,this.LocalWhiteList,"LocalWhiteList");
                        else if(!ignoreblackwhitelist && xmlreader.Name == "RemoteWhiteList" && !xmlreader.IsEmptyElement)
                            ParseIds(xmlreader,this.RemoteWhiteList,"RemoteWhiteList");
                        else if(xmlreader.Name == "LocalState")
                            ParseState(xmlreader,LokalState);
                        else if(xmlreader.Name == "RemoteState")
                            ParseState(xmlreader,RemoteState);
                    }
                }
                // A successful load resets the statistics; unlike the SyncStatistikData getter
                // this tolerates a null SyncTypeData and then leaves the entry type unset.
                _syncstatistik = new SyncStatistikData();
                if(this.SyncTypeData != null)
                    _syncstatistik.SyncSyncEntryType = this.SyncTypeData.SyncSyncEntryType;
            return true;
        }
        catch(XmlException ex1)
        {
            // Wraps XML syntax errors with the reader's line and position, for example ' [Pos:
            // 12,5]' after the parser's message, and records the result as an error.
            string pos = " [Pos: "+xmlreader.LineNumber+","+xmlreader.LinePosition+"]";
            string msg = ex1.Message + pos;
            throw new Exception(this.ProgressError = GetResourceString("syncmsg_error4","Fehlerhaft formatierte XML-Datei: {0}",msg),ex1);
        }
        }
        /// <summary>
        /// ParseHelper Black/WhiteListen
        /// </summary>
        /// <param name="xmlreader"></param>
        /// <param name="blackwhitetable"></param>
        /// <param name="endelement"></param>
        private static void ParseIds(XmlReader xmlreader,Hashtable blackwhitetable,string endelement)
        {
            // Clears the target table, then adds the text of each ID element until the end element
            // with the given name. Hashtable.Add throws ArgumentException for an ID listed twice;
            // that exception is no XmlException and leaves ReadSync without being wrapped.
            blackwhitetable.Clear();
            while(xmlreader.Read())
            {
                if(xmlreader.NodeType == XmlNodeType.Element)
                {
                    if(xmlreader.Name == "ID")
                    {
                        String str = xmlreader.ReadString();
                        blackwhitetable.Add(str,str);
                    }
                }
                else if(xmlreader.NodeType == XmlNodeType.EndElement  && xmlreader.Name ==  endelement)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Parse Helper für Sync-Status
        /// </summary>
        /// <param name="xmlreader"></param>
        /// <param name="dest"></param>
        private static void ParseState(XmlReader xmlreader,SyncEntryState dest)
        {
            // An empty LocalState or RemoteState element leaves dest as it was, which after
            // ClearSyncContainer(true) means DateTime.MinValue and 0.
            if(xmlreader.IsEmptyElement)
                return;
            while(xmlreader.Read())
            {
                if(xmlreader.NodeType == XmlNodeType.Element)
                {
                    if(xmlreader.Name == "Date")
                    {
                        if(xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                            DateTime date;
                            // TryParse keeps the previous value when the text is not a date, and
                            // the same holds for a Length that is not a number, so a bad value
                            // does not fail the load.
                            if(DateTime.TryParse(xmlreader.ReadString(),out date))
                            {
                                dest.LastSyncDate = date;
                            }
                        }
                    }
                    else if(xmlreader.Name == "Length")
                    {
                        if(xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                            long length;
                            if(Int64.TryParse(xmlreader.ReadString(),out length))
                            {
                                dest.Length = length;
                            }
                        }
                    }
                }
                else if(xmlreader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops at the end of either state element; the name checked is not tied to
                    // the element that was opened.
                    if(xmlreader.Name == "LocalState" || xmlreader.Name == "RemoteState")
                        break;
                }
            }
        }

        #endregion

        #region SyncLogik

        #region RemoteToLocal
        /// <summary>
        /// Synchronisiert die Remote-Side auf der lokalen Seite.
        /// Führt den Sync-Vorgang von der Remote-Seite aus auf
        /// der lokalen Seite durch.
        /// </summary>
        public void SyncRemoteToLocal()
        {
            // Flags the statistics for this direction; _syncstatistik must already exist, so
            // ReadSync or the SyncStatistikData getter has to run before this method.
            this._syncstatistik.RemoteToLocalSync = true;
            this._syncstatistik.LocalToRemoteSync = false;
            this._progressIsFinished = false;
            this.ProgressStatus = GetResourceString("syncmsg_remote1","Initialisierung RemoteToLocal '{0}'",_syncname);
            Log.Info("Initialisierung RemoteToLocal '"+_syncname+"'");
            this._errorcount = 0;
            this._currentsyncentry = null;
            // Bumps the progress value before the transfer pass resets it to the index it reaches.
            this.CurrentProgressValue ++;
            // A missing connector ends the run with an exception thrown outside the try block,
            // after CheckSyncReady has already reported it.
            if(!this.CheckSyncReady())
                throw new Exception(GetResourceString("syncmsg_error5","Synchronisierung kann nicht durchgeführt werden. Bitte die Properties setzen."));

            try
            {
                IRemoteConnector remotesync = _remoteConnector;
                IDesktimerConnector dtremotesync = _desktimerRemoteConnector;
              
                // When InitializeConnect returns false, the else branch reports the failure and
                // marks the progress finished without touching any entry.
                if(remotesync.InitializeConnect())
                {    
                    // The table of remote originals and their dependents is built once, before any
                    // entry changes, and handed to every step of this run.
                    Hashtable depenendchangedoriginalentries = SearchDependendOriginalEntries(remotesync);
                    Remote2Localtransfer(remotesync,dtremotesync,depenendchangedoriginalentries,false);
                            
                    ProgressStatus = GetResourceString("syncmsg_remote2","Bereinigung der nicht bearbeiteten Einträge");
                    Log.Debug("Bereinigung der nicht bearbeiteten Einträge");

                    //Allle bisher ungeprüften Einträge löschen
                    for(int i=0;i < dtremotesync.EntryCount;i++)
                    {
                        // After the pass, each local entry without an original mapping is listed
                        // in the statistics as not synchronised; this direction does not push
                        // local entries.
                        ISyncEntry entry = dtremotesync.GetEntry(i);
                        if(entry != null)
                        {
                            SyncEntryMapping entrymapping = GetLocalMappingEntry(entry.Id);
                            if(entrymapping == null)
                            {
                                string[] para2 = new string[]{entry.Name,GetResourceString("global_lognosync","wird nicht synchronisiert"),""} ;
                                SetLocalDate(entry,para2);
                                SyncStatistikData.AddLocalNotChanged(entry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                            }
                        }
                        else
                        {
                            Log.Error("Remote Entry Nr: "+i+" nicht gefunden. ("+dtremotesync.EntryCount+")");
                        }
                    }

                    // Cleanup: an original mapping with a remote id whose RemoteStatus is still 0
                    // was not reached by the pass, so its remote entry no longer appears and the
                    // local entry is deleted. If IsRemoteFiltered reports the remote id, the local
                    // entry is kept and counted as unchanged instead.
                    IEnumerator<SyncEntryMapping> enumerator = Entries;
                    while(enumerator != null && enumerator.MoveNext())
                     {
                        SyncEntryMapping entrymapping = enumerator.Current;
                        if(entrymapping != null && entrymapping.RemoteStatus == 0 
                            && entrymapping.IsOriginalEntry() && !string.IsNullOrEmpty(entrymapping.RemoteId))
                         {
                            bool deleteall = true;
                            if(this._syncstatistik.IsRemoteFiltered(entrymapping.RemoteId))
                             {
                                deleteall = false;
                                ISyncEntry entry = dtremotesync.GetEntry(entrymapping.Id);
                                entrymapping.Status = 1;
                                if(entry == null)
                                    Log.Error("Eintrag: "+entrymapping.Id+" wurde nicht gefunden.");
                                else
                                {
                                    string[] para2 = new string[]{entry.Name,"",""} ;
                                    SetLocalDate(entry,para2);
                                    SyncStatistikData.AddLocalNotChanged(entrymapping.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                                }
                                // RemoteStatus 1 keeps the restarted walk from picking this
                                // mapping again.
                                entrymapping.RemoteStatus = 1;
                             }

                            if(deleteall)
                             {
                                DeleteLocalEntry(dtremotesync,entrymapping);
                                entrymapping.RemoteStatus = 1;

                                this.ProgressStatus = GetResourceString("syncmsg_remote3","lokal gelöscht: {0}",entrymapping.Id);
                                Log.Debug("lokal gelöscht: "+entrymapping.Id);
                                this.DoSaveSyncContainer = true;
                             }
                            // Restarts from the head after every qualifying mapping, because
                            // DeleteLocalEntry can unlink mappings and invalidate the enumerator.
                            enumerator = Entries;
                         }
                    }
                    // Per-entry failures do not stop the pass; their count decides which closing
                    // message is written.
                    if(this._errorcount == 0)
                    {
                        this.ProgressStatus = GetResourceString("syncmsg_remote4","RemoteToLocal erfolgreich beendet '{0}'",_syncname);
                        Log.Info("RemoteToLocal erfolgreich beendet '"+_syncname+"'");
                    }
                    else
                    {
                        this.ProgressError = this.GetResourceString("syncmsg_tw3","Beendet mit {0} Fehlern '{1}'",_errorcount.ToString(),_syncname);
                        Log.Info("Beendet mit "+ _errorcount+" Fehlern '"+_syncname+"'");
                    }
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                }
                else
                {
                    this.ProgressError = GetResourceString("syncmsg_error1","Fehler bei Initialisierung von '{0}'",_syncname);
                    Log.Debug(" Fehler bei Initialisierung.");
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                }
            }
        
            catch (UserAbortException)
            {
                this.ProgressError = GetResourceString("syncmsg_user_canceled","Synchronisierung wurde durch Benutzer abgebrochen");
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                throw;
            }

            catch (ConnectFailedException ex)
            {
                // In this direction the connection failure text goes through ProgressStatus, so it
                // appears in the status buffer but not in the error buffer.
                this.ProgressStatus = GetResourceString("syncmsg_error9","Fehler bei nach innen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._error = true;
                this._currentsyncentry = null;
                throw;
            }

            catch (InvalidItemException ex)
            {
                this.ProgressStatus = GetResourceString("syncmsg_error9","Fehler bei nach innen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                this._error = true;
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and swallowed with HasError set; the mapping table
                // keeps whatever changes were made before it occurred.
                Log.Error("Fehler bei nach innen Sync von '"+_syncname+"'",ex);
                this.ProgressStatus = GetResourceString("syncmsg_error9","Fehler bei nach innen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._error = true;
            }
            this._currentsyncentry = null;
        }
        /// <summary>
        /// Führt die eigentliche Synchronisation durch Änderungstransfer
        /// von Remote nach Lokal durch
        /// </summary>
        /// <param name="remotesync"></param>
        /// <param name="dtremotesync"></param>
        /// <param name="depenendchangedoriginalentries">Liste aller Originaleinträge die von geänderten anderen Einträgen abhängig sind. </param>
        private void Remote2Localtransfer(IRemoteConnector remotesync,IDesktimerConnector dtremotesync,Hashtable depenendchangedoriginalentries, bool twoway)
        {
            //Synchronisieren starten (RemoteToDesktimer)
            ProgressStatus = GetResourceString("syncmsg_remote5","Beginne Transfer zu lokal");
            Log.Debug("Beginne Transfer zu lokal");
            SyncEntryMapping entrymapping;
            // deleteentries collects remote ids whose remote entry is to be deleted because the
            // local side lost it in a two-way run; those deletions run after the loop. The other
            // lists gather ids per outcome within this pass.
            LinkedList<String> deleteentries = new LinkedList<String>();
            LinkedList<String> deleteentriesremote = new LinkedList<String>();
            LinkedList<string> remotechanged = new LinkedList<String>();
            LinkedList<String> remotenew = new LinkedList<String>();
            LinkedList<string> localchanged = new LinkedList<String>();
            LinkedList<String> localnew = new LinkedList<String>();
            // Once the user ticks the option to apply the choice to further conflicts, bAll stays
            // true and later conflicts in this pass reuse button without showing the dialog. Both
            // are local to the pass, so the local pass of a two-way run asks again.
            bool bAll = false;
            ConflictSync.ButtonPressed button = ConflictSync.ButtonPressed.NONE;
            // Only the entries read from the remote side are walked: one this pass adds there
            // (keep both) is already handled.
            int remotecount = remotesync.EntryCount;
            this._progressMaxValue = remotecount;

            // Entries are fetched by index, and each iteration has its own try, so one failing
            // entry is counted and the loop goes on.
            for(int i=0;i < remotecount;i++)
             {
                // The abort check sits outside the per-entry try, so UserAbortException is not
                // caught by the handlers below.
                if(this.Abort)
                    throw new UserAbortException(GetResourceString("syncmsg_user_canceled","Benutzerabbruch"));
                this._progressCurrentValue = i;
                ISyncEntry remote = null;
                try
                {
                    remote = remotesync.GetEntry(i);
                    if(remote != null)
                     {
                        this._currentsyncentry = remote.Name +" (remote)" ;
                        // A missing key makes the Hashtable indexer return null, so this is a
                        // membership test.
                        bool isInWhiteList = RemoteWhiteList[remote.Id] != null;
                        string filtertext = null;

                        // Dependent remote entries are not synchronised on their own; they are
                        // converted together with their original through the dependency table.
                        if(!remote.IsOriginalEntry())
                            continue;

                        entrymapping = GetRemoteMappingEntry(remote.Id);
                        ProgressStatus = GetResourceString("syncmsg_remote6","Synchronisiere: {0}",remote.Name);
                        Log.Debug("Synchronisiere: "+remote.Name);
                        // Filter order: the white list wins over both the connector filter and the
                        // black list, and an entry passing the filter is still dropped when
                        // black-listed. Example: an id on both lists is synchronised, while an id
                        // only on the black list goes to the branch that records it as
                        // black-listed.
                        if(isInWhiteList || remotesync.CheckFilter(remote))
                        {
                            if(isInWhiteList || RemoteBlackList[remote.Id] == null)
                            {
                                if(isInWhiteList)
                                {
                                    string[] para2 = new string[]{remote.Name,"",""} ;
                                    SetLocalDate(remote,para2);
                                    this._syncstatistik.AddToRemoteWhiteList(remote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                                }
                                if(entrymapping == null)
                                {
                                    //noch kein Eintrag vorhanden, also Neu aufnehmen
                                    SyncStatus statesync = SyncStatus.NotFound;
                                    // Creates the local entry and its mapping. In preview no
                                    // mapping is created and null comes back, which is why the id
                                    // is added to localnew only outside preview.
                                    entrymapping = Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,remote,depenendchangedoriginalentries);
                                    if(!this.SyncPreview)
                                        localnew.AddLast(entrymapping.Id);
                                    // The resource key carries the entry type as a number, so with
                                    // a type value of 1 it is 'syncmsg_remote7_1'; a missing key
                                    // falls back to the default text.
                                    this.ProgressStatus = GetResourceString("syncmsg_remote7_"+(int)this.SyncTypeData.SyncSyncEntryType,"Neuer Termin lokal: {0}",remote.Name);
                                    Log.Debug("Neuer Eintrag: "+this.SyncTypeData.SyncSyncEntryType+" / "+ remote.Name);
                                }
                                else
                                {
                                    // statesync compares the remote entry and its dependents with
                                    // the mapping; statedtsync compares the local entry and is
                                    // NotFound when the local entry no longer exists.
                                    SyncStatus statesync = GetRemoteEntryStatus(remotesync,entrymapping,remote,depenendchangedoriginalentries);
                                    ISyncEntry dtsyncentry = dtremotesync.GetEntry(entrymapping.Id);
                                    SyncStatus statedtsync = dtsyncentry == null ? SyncStatus.NotFound : GetEntryStatus(entrymapping.Id,dtsyncentry.Changed);
                                    // Remote side unchanged. Two-way: a changed local entry is
                                    // pushed, a missing local entry gets its remote entry queued
                                    // for deletion, and unchanged on both sides only fills the
                                    // statistics. One-way: the local side is brought to the remote
                                    // state according to statedtsync, so a locally edited entry is
                                    // overwritten and a locally deleted one is created again.
                                    if(statesync == SyncStatus.NotChanged)
                                     {
                                        if(twoway)
                                        {    
                                            if(statedtsync == SyncStatus.Changed)
                                            {
                                                Local2RemoteStatusAction(remotesync,entrymapping,statedtsync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                remotechanged.AddLast(entrymapping.RemoteId);
                                                entrymapping.Status = 1;
                                            }
                                            else if(statedtsync == SyncStatus.NotFound)
                                            {
                                                deleteentries.AddLast(entrymapping.RemoteId);
                                                // The local mapping is dropped or marked at once;
                                                // the remote deletion itself waits for the loop
                                                // after the pass.
                                                RemoveEntry(entrymapping.Id);
                                                entrymapping.Status = 1;
                                            }
                                            else if(statedtsync == SyncStatus.NotChanged)
                                            {
                                                entrymapping.Status = 1;
                                                string[] para2 = new string[]{dtsyncentry.Name,"",""} ;
                                                SetLocalDate(dtsyncentry,para2);
                                                SyncStatistikData.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));

                                                para2 = new string[]{remote.Name,"",""} ;
                                                SetLocalDate(remote,para2);
                                                SyncStatistikData.AddRemoteNotChanged(remote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));

                                            }
                                        }
                                        else
                                        {
                                         Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statedtsync,remote,depenendchangedoriginalentries);
                                         entrymapping.Status = 1;
                                        }
                                        // Marks the remote side handled, which keeps the cleanup
                                        // in the calling method from deleting the local entry.
                                        entrymapping.RemoteStatus = 1;
                                     }
                                    else if(statesync == SyncStatus.NotFound)
                                     {
                                        // deleteentriesremote records the local id; the local
                                        // entry is deleted at once and every mapping for the
                                        // remote id is dropped or marked.
                                        deleteentriesremote.AddLast(entrymapping.Id);
                                        DeleteLocalEntry(dtremotesync,entrymapping);
                                        RemoveRemoteEntry(entrymapping.RemoteId);
                                        entrymapping.Status = 1;
                                     }
                                    else if(statesync == SyncStatus.Changed)
                                        {
                                       // Remote side changed. Two-way: an unchanged local entry
                                       // takes the remote state, a missing local entry lets the
                                       // deletion win and the remote entry is deleted after the
                                       // loop, and changes on both sides are a conflict. One-way:
                                       // the remote state is pulled, re-creating the local entry
                                       // if it was deleted.
                                       if(twoway)
                                       {
                                            if(statedtsync == SyncStatus.NotChanged)
                                            {
                                                Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,remote,depenendchangedoriginalentries);
                                                localchanged.AddLast(entrymapping.RemoteId);
                                            }
                                            else if(statedtsync == SyncStatus.NotFound)
                                            {
                                                deleteentries.AddLast(entrymapping.RemoteId);
                                            }
                                            else if(statedtsync == SyncStatus.Changed)
                                            {
                                                //Konfliktauflösung
                                                _syncstatistik.ConfliktCount++;
                                                // The conflict is counted and the local name
                                                // appended to the conflict info even in preview,
                                                // where no dialog is shown and neither entry is
                                                // changed.
                                                _syncstatistik.ConfliktInfo += dtsyncentry.Name;
                                            if(!this.SyncPreview)
                                            {
                                                // The resource key again carries the entry type as a
                                                // number; the six parameters are the local name,
                                                // date and time, then the remote name, date and
                                                // time.
                                                string msg = GetResourceString("syncmsg_conflict_"+(int)this.SyncTypeData.SyncSyncEntryType,
                                                    "lokaler Termin '{0}' {1}  {2} und \r\nentfernter Termin '{3}' {4} {5} haben sich \r\nseit der letzten Synchronisierung geändert. Wählen Sie nun aus welcher Termin überschrieben \r\n, bzw. welcher Termin bestehen bleiben soll.",
                                                    dtsyncentry.Name,dtsyncentry.Changed.ToShortDateString(),dtsyncentry.Changed.ToShortTimeString(),
                                                    remote.Name,remote.Changed.ToShortDateString(),remote.Changed.ToShortTimeString());

                                                ConflictSync conflictsync = new ConflictSync();
                                                conflictsync.ResourceManager = this.ResourceManager;
                                                conflictsync.SyncSyncEntryType = this.SyncTypeData.SyncSyncEntryType;

                                                // The dialog is localised for every conflict but
                                                // shown only while bAll is false.
                                                conflictsync.LokalizeDialog(msg,_syncname);
                                                if(!bAll)
                                                 {
                                                    conflictsync.ShowDialog();
                                                    button = conflictsync.PressedButton;
                                                    bAll = conflictsync.UseFurther;
                                                }
                                                // Any button value not listed leaves both entries as
                                                // they are; the flags set after the switch still
                                                // mark the mapping handled, so the cleanup deletes
                                                // neither side.
                                                switch(button)
                                                 {
                                                case ConflictSync.ButtonPressed.USELOCAL:
                                                    // Local wins: passing Changed makes
                                                    // Local2RemoteStatusAction overwrite the remote
                                                    // entry with the local one.
                                                    Local2RemoteStatusAction(remotesync,entrymapping,SyncStatus.Changed,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                    remotechanged.AddLast(entrymapping.RemoteId);
                                                    break;
                                                case ConflictSync.ButtonPressed.USEREMOTE:
                                                    // Remote wins: the remote state is converted into
                                                    // the existing local entry.
                                                    Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,remote,depenendchangedoriginalentries);
                                                    localchanged.AddLast(entrymapping.RemoteId);
                                                    break;
                                                // Keeps both versions. The local entry is pushed as
                                                // a new remote entry, and the remote entry is added
                                                // as a new local entry with its own mapping. The
                                                // original mapping is marked handled, so the local
                                                // pass does not ask again; then the new mapping
                                                // replaces entrymapping for the rest of this step.
                                                case ConflictSync.ButtonPressed.USEBOTH:
                                                    Local2RemoteStatusAction(remotesync,entrymapping,SyncStatus.NotFound,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                    remotenew.AddLast(entrymapping.RemoteId);
                                                    entrymapping.Status = 1;
                                                    entrymapping.RemoteStatus = 1;
                                                    entrymapping = Remote2LocalStatusAction(remotesync,dtremotesync,null,SyncStatus.NotFound,remote,depenendchangedoriginalentries);
                                                    if(!this.SyncPreview)
                                                        localnew.AddLast(entrymapping.Id);
                                                    break;
                                                    
                                                case ConflictSync.ButtonPressed.USELASTCHANGED:
                                                        //Datum der letzten Änderung entscheidet:
                                                        if(dtsyncentry.Changed.CompareTo(remote.Changed) > 0)
                                                        {
                                                            // The later change time wins, and on equal times the
                                                            // remote entry wins, because the local one must be
                                                            // strictly later. Example: local 10:05:00 against
                                                            // remote 10:05:00 takes the remote entry.
                                                            Local2RemoteStatusAction(remotesync,entrymapping,statesync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                            remotechanged.AddLast(entrymapping.Id);
                                                        }
                                                        else
                                                        {
                                                            Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,remote,depenendchangedoriginalentries);
                                                            localchanged.AddLast(entrymapping.RemoteId);
                                                        }
                                                        break;

                                                    }
                                                }
                                            }
                                            // Whatever the outcome, the deferred deletion
                                            // included, both flags mark the current mapping
                                            // handled so neither cleanup touches it; after USEBOTH
                                            // this is the new mapping.
                                            entrymapping.Status = 1;
                                            entrymapping.RemoteStatus = 1;
                                       }
                                       else
                                       {
                                           // One-way with a changed remote entry: the remote state
                                           // is pulled, and Remote2LocalStatusAction sets both
                                           // flags itself.
                                           Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,remote,depenendchangedoriginalentries);
                                       }
                                    }
                                }
                            }
                            else
                            {
                                // Black-listed entry; the label shown as the reason comes from the
                                // resource sprev_group2.
                                string[] para = new string[]{remote == null ? "" : remote.Name,GetResourceString("sprev_group2","BlackList"),""} ;
                                    SetRemoteDate(remote,para);

                                ProgressStatus = GetResourceString("syncmsg_filter","Eintrag wurde gefiltert {0} ({2} - {1})",para);
                                Log.Debug("Eintrag wurde gefiltert: "+para[0]+" / "+para[1]);
                                // RemoteStatus 2 keeps the mapping out of the cleanup, which only
                                // acts on 0, so a filtered remote entry does not cause its local
                                // entry to be deleted.
                                if(entrymapping != null)
                                    entrymapping.RemoteStatus = 2;
                                this._syncstatistik.AddToRemoteBlackList(remote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                            }
                        }
                        else 
                        {
                            // The connector's FilterComment is localised through the key 'filter_'
                            // plus the comment, and a {0} in the result is replaced by the remote
                            // id; with no comment the reason shows as '?'.
                            if(filtertext == null)
                                filtertext = remotesync.FilterComment;
                            if(filtertext != null)
                             {
                                filtertext = GetResourceString("filter_"+filtertext,filtertext);
                                if(filtertext.IndexOf("{0}") != -1)
                                 {
                                    filtertext = string.Format(filtertext,remote.Id);
                                 }
                             }
                            else
                             {
                                filtertext = "?";
                             }
                            string[] para = {remote == null ? "" : remote.Name,filtertext,""} ;
                                SetRemoteDate(remote,para);
                      
                            ProgressStatus = GetResourceString("syncmsg_filter","Eintrag wurde gefiltert {0} ({2} - {1})",para);
                            Log.Debug("Eintrag wurde gefiltert: "+para[0]+" / "+para[1]);
                            if(entrymapping != null)
                                entrymapping.RemoteStatus = 2;
                            this._syncstatistik.AddRemoteFiltered(remote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                        }
                       }
                      else
                       {
                        Log.Error("Remote Entry Nr. "+i+ " nicht gefunden");
                       }
                    }
 
                catch(SyncNotSupported nsse)
                {
                    // An entry the connector cannot synchronise is recorded in the statistics with
                    // the exception message, counted as an error, and the loop goes on.
                    if(remote != null && remote.Id != null)
                        this.SyncStatistikData.AddRemoteFiltered(remote.Id,nsse.Message);

                    string outstr = remote == null ? "[unbekannt?]" : remote.Name;
                        Log.Error("Synchronisierung wird nicht unterstützt: "+outstr,nsse);
                        ProgressError = GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",outstr+":"+nsse.Message);
                        _errorcount++;
                    }
                catch (Exception ex)
                    {
                        // Same for any other failure; the inner exception's message is appended
                        // after ', Auslöser: ' so the cause shows in the error line.
                        if(remote != null && remote.Id != null)
                            this.SyncStatistikData.AddRemoteFiltered(remote.Id,ex.Message);

                        string outstr = remote == null ? "[unbekannt?]" : remote.Name;
                        string outstrex = ex.Message;
                        if(ex.InnerException != null)
                            outstrex = outstrex + ", Auslöser: "+ex.InnerException.Message ;

                        Log.Error("SYNCFEHLER: "+outstr,ex);
                        ProgressError = GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",outstr+":"+outstrex);
                        _errorcount++;
                    }
              }

                //Remote Einträge löschen
                foreach(string delid in deleteentries)
                     {
                    // Deferred remote deletions: the mapping is found by remote id; a failure is
                    // counted, and the mapping is marked handled either way, so the local-side
                    // cleanup does not act on it again.
                    entrymapping = GetRemoteMappingEntry(delid);
                    if(entrymapping != null)
                    {
                        try
                        {
                            DeleteRemoteEntry(remotesync,entrymapping.RemoteId,depenendchangedoriginalentries);
                            ProgressStatus = GetResourceString("syncmsg_remote9_"+(int)this.SyncTypeData.SyncSyncEntryType,"Entfernter Eintrag {0} wurde gelöscht",entrymapping.Id);
                            Log.Debug("Entfernter Eintrag "+entrymapping.Id+" wurde gelöscht");
                        }catch(Exception ex)
                        {
                        string outstr = entrymapping == null ? "[unbekannt?]" : entrymapping.RemoteId;
                        _errorcount++;
                        Log.Error("SYNCFEHLER: "+outstr,ex);
                        ProgressError = GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",outstr+":"+ex.Message);
                        }
                        entrymapping.Status = 1;
                     
                    }
                    else
                    {
                            // A collected id without a mapping is reported as an error without
                            // raising the error count.
                            ProgressError = GetResourceString("syncmsg_remote10_"+(int)this.SyncTypeData.SyncSyncEntryType,"Entfernter Eintrag für das Löschen nicht gefunden: {0}",delid);
                       Log.Debug("Entfernter Eintrag für das Löschen nicht gefunden: {0}"+delid);
                      }
                }
        }


        //helper
        private Hashtable SearchDependendOriginalEntries(IRemoteConnector remotesync)
            {
            // Maps each remote original id to the list of its dependent remote ids, from two
            // sources: stored mappings with a RemoteOriginalId, and the remote entries that
            // currently have an original. Example: a stored mapping B with original A and a
            // current remote entry C with original A give A → [B, C]. Since stored mappings count,
            // a dependent deleted on the remote side still appears, and GetRemoteEntryStatus then
            // sees it as missing.
            Hashtable retval = new Hashtable() ;
            //Originale suchen
            IEnumerator<SyncEntryMapping> enumerator = _syncEntryMappingList.GetEnumerator();
            while(enumerator.MoveNext())
            {
                SyncEntryMapping entry = enumerator.Current;
                if(entry != null && !string.IsNullOrEmpty(entry.RemoteOriginalId))
                 {
                    LinkedList<string> depend;
                    if(!retval.ContainsKey(entry.RemoteOriginalId))
                     {
                        depend = new LinkedList<string>();
                        retval.Add(entry.RemoteOriginalId,depend);
                     }
                    else
                     {
                        depend =(LinkedList<string>)retval[entry.RemoteOriginalId];
                     }
                        
                    // Contains keeps each dependent id once even when it comes from both sources.
                    if(!depend.Contains(entry.RemoteId))
                        depend.AddLast(entry.RemoteId);
                 }
            }
            //Abhängige Einträge suchen
            for(int i=0;i < remotesync.EntryCount;i++)
             {
                try
                 {
                    // A remote entry that fails to load is written to the console and skipped, so
                    // its dependency is not recorded from this source.
                    ISyncEntry remote = remotesync.GetEntry(i);
                    if(remote != null && !remote.IsOriginalEntry())
                     {
                        LinkedList<string> depend;
                        if(!retval.ContainsKey(remote.OriginalId))
                         {
                            depend = new LinkedList<string>();
                            retval.Add(remote.OriginalId,depend);
                         }
                        else
                         {
                            depend =(LinkedList<string>)retval[remote.OriginalId];
                         }
                        
                        if(!depend.Contains(remote.Id))
                            depend.AddLast(remote.Id);
                      }
                  }
                catch(Exception e)
                  {
                     Console.WriteLine(Sprache.global_error,e.StackTrace);
                  }
               }
            return retval;
       }


       
        /// <summary>
        /// Aktion von Remote nach lokal je nach Status durchführen
        /// Lokaler Eintrag wird geändert oder neu eingefügt oder bleibt unverändert.
        /// </summary>
        /// <param name="remotesync">Remoteconnector</param>
        /// <param name="dtremotesync">Desktimerconnector</param>
        /// <param name="entry">zugehöriger Mappingeintrag, wenn nicht vorhanden null</param>
        /// <param name="status">Remote-Status des Remote-Eintrags</param>
        /// <param name="syncentryremote">geladener Selection-Data-Eintrag</param>
        /// <param name="depenendChangedOriginalEntries">Liste der Änderungen der Originaleinträge</param>
        /// <returns>Aktualisierter Mapping-Eintrag</returns>
        /// <remarks>
        /// Achtung Syncstati beziehen sich auf die remote-Seite, d.h. wenn der Eintrag in der lokalen Datenbank geändert ist  
        /// (also auch nicht mehr vorhanden ist), dann ist dies  SyncStatus.Changed.
        /// Wird der Eintrag auf der Remote-Seite als geändert zurückgeliefert so wird dies als 
        /// SyncStatus.NotChanged zurückgeliefert.
        /// </remarks>
        private SyncEntryMapping Remote2LocalStatusAction(IRemoteConnector remotesync,IDesktimerConnector dtremotesync,SyncEntryMapping entry,SyncStatus status,ISyncEntry syncentryremote,Hashtable depenendChangedOriginalEntries)
        {
            // Applies the remote entry to the local side according to status, which here describes
            // the local side: Changed updates or re-creates, NotFound adds, anything else only
            // updates statistics. entry must be non-null for Changed and for the last case; the
            // mapping in use afterwards is returned.
            if(remotesync == null)
                throw new NullReferenceException("Remotesnyc darf nicht null sein");
            if(dtremotesync == null)
                throw new NullReferenceException("DTRemoteSync darf nicht null sein");
            if(syncentryremote == null)
                throw new NullReferenceException("syncentryremote darf nicht null sein");

            if(status == SyncStatus.Changed)
             {
                // The local entry is looked up again; if it has gone, the old mappings for both
                // ids are dropped and the remote entry is added as a new local entry.
                ISyncEntry dtsync = dtremotesync.GetEntry(entry.Id);

                if(dtsync == null)
                //nicht mehr da, also löschen
                 {
                    RemoveEntry(entry.Id);
                    RemoveRemoteEntry(entry.RemoteId);
                    string[] para = new string[]{syncentryremote.Name,"",""} ;
                    SetRemoteDate(syncentryremote,para);
                    ProgressStatus = GetResourceString("syncmsg_addlocal","Lokal hinzugefügt {0} ({2} - {1})",para);
                    Log.Debug("Lokal hinzugefügt: "+ syncentryremote.Name);
                    para = new string[]{syncentryremote.Name,"",""} ;
                    SetRemoteDate(syncentryremote,para);
                    this._syncstatistik.AddRemoteNotChanged(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));

                    if(!this.SyncPreview)
                    {
                    //neuen Eintrag einfügen
                    dtsync = dtremotesync.AddNewEntry(remotesync,syncentryremote);
                    // ApplyConversion commits the new local entry; the mapping then records its id
                    // and change time so the next run compares against them.
                    dtremotesync.ApplyConversion(dtsync);
                    entry = AddNewMappingEntry(dtsync.Id,dtsync.Changed,syncentryremote.Id,syncentryremote.Changed);
                    // Dependents of this original are converted into the same local entry, and
                    // each gets or refreshes its own mapping on the local id with the original's
                    // remote id as RemoteOriginalId; a dependent that no longer loads loses its
                    // mapping, and a failed conversion is logged and counted.
                    if(depenendChangedOriginalEntries.ContainsKey(syncentryremote.Id))
                     {
                        LinkedList<String> depends = (LinkedList<string>)depenendChangedOriginalEntries[syncentryremote.Id];
                        foreach(string remoteid in depends)
                         {
                            ISyncEntry subentry = remotesync.GetEntry(remoteid);
                            if(subentry != null)
                            {
                                if(remotesync.ConvertToDeskTimer(subentry,dtsync))
                                {
                                    SyncEntryMapping remmap = GetRemoteMappingEntry(subentry.Id);
                                    if(remmap == null)
                                    {
                                        remmap = AddNewMappingEntry(dtsync.Id,dtsync.Changed,subentry.Id,subentry.Changed);
                                        remmap.RemoteOriginalId = syncentryremote.Id;
                                    }
                                     else
                                     {
                                            remmap.Changed = dtsync.Changed;
                                        remmap.RemoteChanged = subentry.Changed;
                                     }
                                        remmap.RemoteStatus = 1;
                                        remmap.Status = 1;
                                }
                                else
                                {
                                    Log.Error("Fehler beim Konvertieren des Untereintrags für "+dtsync.Name);
                                    _errorcount++;
                                }
                            }
                            else
                            {
                                RemoveRemoteEntry(remoteid);
                            }
                         }
                     }
                    }
                    // Counted as a new local entry even in preview, where nothing is written.
                    this._syncstatistik.AddLocalNew(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                }
                else
                 {
                    string[] para = new string[]{dtsync.Name,"",""} ;
                    SetRemoteDate(syncentryremote,para);
                    ProgressStatus = GetResourceString("syncmsg_changedlocal","lokal geändert {0} ({2} - {1})",para);
                    Log.Debug("lokal geändert: "+dtsync.Name);
                    para = new string[]{syncentryremote.Name,"",""} ;
                    SetRemoteDate(syncentryremote,para);
                    this._syncstatistik.AddRemoteNotChanged(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));

                    // Outside preview the remote entry is converted into the existing local entry;
                    // when ConvertToDeskTimer returns false, ApplyConversion is not called and the
                    // mapping keeps its old times, while the statistics still count the entry as
                    // changed.
                    if(!this.SyncPreview && remotesync.ConvertToDeskTimer(syncentryremote,dtsync))
                     {
                            dtremotesync.ApplyConversion(dtsync);
                            // The mapping takes the local change time read after ApplyConversion
                            // and the remote change time, so both sides compare as unchanged on
                            // the next run unless one of them is edited again.
                            entry.Changed = dtsync.Changed;
                            entry.Id = dtsync.Id;
                            entry.RemoteChanged = syncentryremote.Changed;
                            if(depenendChangedOriginalEntries.ContainsKey(syncentryremote.Id))
                             {
                                LinkedList<String> depends = (LinkedList<string>)depenendChangedOriginalEntries[syncentryremote.Id];
                                foreach(string remoteid in depends)
                                 {
                                    ISyncEntry subentry = remotesync.GetEntry(remoteid);
                                    if(subentry != null)
                                    {
                                        if(remotesync.ConvertToDeskTimer(subentry,dtsync))
                                        {
                                            SyncEntryMapping remmap = GetRemoteMappingEntry(subentry.Id);
                                            if(remmap == null)
                                            {
                                                remmap = AddNewMappingEntry(dtsync.Id,dtsync.Changed,subentry.Id,subentry.Changed);
                                                remmap.RemoteOriginalId = syncentryremote.Id;
                                            }
                                            else
                                            {
                                                remmap.Changed = dtsync.Changed;
                                                remmap.RemoteChanged = subentry.Changed;
                                            }
                                            remmap.RemoteStatus = 1;
                                            remmap.Status = 1;
                                        }
                                        else
                                        {
                                            Log.Error("Fehler beim Konvertieren des Untereintrags für "+dtsync.Name);
                                            _errorcount++;
                                        }
                                    }
                                    else
                                        RemoveRemoteEntry(remoteid);
                                }
                              }
                     }
                     this._syncstatistik.AddLocalChanged(entry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                }
                // Both sides are handled for this mapping, which keeps it out of every cleanup.
                entry.RemoteStatus = 1;
                entry.Status = 1;
              return entry;
            }
            else if(status == SyncStatus.NotFound)
             {
                string[] para = new string[]{syncentryremote.Name,"",""} ;
                SetRemoteDate(syncentryremote,para);
                ProgressStatus = GetResourceString("syncmsg_addlocal","lokal hinzugefügt {0} ({2} - {1})",para);
                Log.Debug("lokal hinzugefügt: "+ syncentryremote.Name);
                para = new string[]{syncentryremote.Name,"",""} ;
                SetRemoteDate(syncentryremote,para);
                this._syncstatistik.AddRemoteNotChanged(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));

                if(!this.SyncPreview)
                {
                //ursprünglichen Eintrag in die Mapping-DT einfügen
                ISyncEntry syncentrylocal = dtremotesync.AddNewEntry(remotesync,syncentryremote);
                //Eintrag konvertieren auf DT-Format
                dtremotesync.ApplyConversion(syncentrylocal);
                //Mapping für die Lokalenseite erzeugen an lokalen Eintrag
                entry = AddNewMappingEntry(syncentrylocal.Id,syncentrylocal.Changed,syncentryremote.Id,syncentryremote.Changed);
                // The new mapping is marked handled on both sides at once; in preview nothing is
                // created and the mapping passed in, null for a new entry, is returned.
                entry.RemoteStatus = 1;
                entry.Status = 1;
                if(depenendChangedOriginalEntries.ContainsKey(syncentryremote.Id))
                 {
                    LinkedList<String> depends = (LinkedList<string>)depenendChangedOriginalEntries[syncentryremote.Id];
                    foreach(string remoteid in depends)
                     {
                        ISyncEntry subentry = remotesync.GetEntry(remoteid);
                        if(subentry != null)
                        {
                            if(remotesync.ConvertToDeskTimer(subentry,syncentrylocal))
                            {
                                SyncEntryMapping remmap = GetRemoteMappingEntry(subentry.Id);
                                if(remmap == null)
                                {
                                    remmap = AddNewMappingEntry(syncentrylocal.Id,syncentrylocal.Changed,subentry.Id,subentry.Changed);
                                    remmap.RemoteOriginalId = syncentryremote.Id;
                                }
                                else
                                {
                                    remmap.Changed = syncentrylocal.Changed;
                                    remmap.RemoteChanged = subentry.Changed;
                                }
                                    remmap.RemoteStatus = 1;
                                    remmap.Status = 1;
                            }
                            else
                            {
                                Log.Error("Fehler beim Konvertieren des Untereintrags für "+syncentrylocal.Name);
                                _errorcount++;
                            }
                        }
                        else
                            RemoveRemoteEntry(remoteid);
                     }
                 }
                 }
                // The new local entry is counted in the statistics in preview as well.
                if(entry == null)
                    this._syncstatistik.AddLocalNew(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                else
                  this._syncstatistik.AddLocalNew(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                  
            }
            else
            {
                // Any other status: nothing is written, both sides are counted as unchanged and
                // the mapping is marked handled; entry must not be null here.
                string[] para = new string[]{syncentryremote.Name,"",""} ;
                SetRemoteDate(syncentryremote,para);
                this._syncstatistik.AddLocalNotChanged(entry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                para = new string[]{syncentryremote.Name,"",""} ;
                SetRemoteDate(syncentryremote,para);
                this._syncstatistik.AddRemoteNotChanged(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));

                entry.RemoteStatus = 1;
                entry.Status = 1;
            }

            return entry;
        }

        /// <summary>
        /// Setzt das Start und Enddatum eines Synceintrags
        /// </summary>
        /// <param name="syncentryremote"></param>
        /// <param name="para"></param>
        private static void SetRemoteDate(ISyncEntry syncentryremote, string[] para)
        {
            // Fills para[2], the {2} slot of the format '{2} - {0} ({1})', with the entry's start
            // date, or 'start - end' when the end falls on another day; without a start date
            // para[2] keeps what the caller set. Example: start and end on the same day give a
            // single date, so the line reads 'date - name (label)'.
            if(syncentryremote.EntryStart != DateTime.MinValue)
            {
                para[2] = syncentryremote.EntryStart.ToShortDateString();
                if(syncentryremote.EntryEnd != DateTime.MinValue)
                {
                    if(para[2] != syncentryremote.EntryEnd.ToShortDateString())
                        para[2] = para[2] + " - " + syncentryremote.EntryEnd.ToShortDateString();
                }
            }
        }
        #endregion


        #region LocalToRemote
        ///<summary>
        /// Synchronisiert die lokale Side auf der remote Seite.
        /// Führt den Sync-Vorgang von der lokalen Seite auf
        /// der Remote Seite aus.
        /// </summary>
        public void SyncLocalToRemote()
        {
            // Same structure as SyncRemoteToLocal with the directions swapped; _syncstatistik must
            // already exist.
            this._syncstatistik.RemoteToLocalSync = false;
            this._syncstatistik.LocalToRemoteSync = true;
            this._progressIsFinished = false;
            this.ProgressStatus = GetResourceString("syncmsg_local1","Initialisierung LocalToRemote '{0}'",_syncname);
            Log.Info("Initialisierung LocalToRemote '"+_syncname+"'");
            this._currentsyncentry = null;
            this.CurrentProgressValue ++;
            this._errorcount = 0;
            
            if(!this.CheckSyncReady())
                throw new Exception(GetResourceString("syncmsg_error5","Synchronisierung kann nicht durchgeführt werden. Bitte die Properties setzen."));   

            try
            {
                IRemoteConnector remotesync = _remoteConnector;
                IDesktimerConnector dtremotesync = _desktimerRemoteConnector;
                if(remotesync.InitializeConnect())
                {
                    Hashtable depenendchangedoriginalentries = SearchDependendOriginalEntries(remotesync);
                    // twoway is false, so remote changes do not come back to the local side in
                    // this run.
                    Local2Remotetransfer(remotesync,dtremotesync,depenendchangedoriginalentries,false);
                    //alle bisher nicht geprüften Einträge löschen
                    for(int i=0;i < remotesync.EntryCount;i++)
                    {
                        // Remote originals without a mapping are listed as not synchronised; this
                        // direction does not pull them.
                        ISyncEntry entry = remotesync.GetEntry(i);
                        if(entry != null)
                        {
                            SyncEntryMapping entrymapping = GetRemoteMappingEntry(entry.Id);
                            if(entrymapping == null && entry.IsOriginalEntry())
                            {
                                string[] para2 = new string[]{entry.Name,GetResourceString("global_lognosync","wird nicht synchronisiert"),""} ;
                                SetLocalDate(entry,para2);
                                SyncStatistikData.AddRemoteNotChanged(entry.Id,this.GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                             }
                         }
                    }

                    // Cleanup: an original mapping with a local id whose Status is still 0 was not
                    // reached by the local pass, so its local entry no longer appears and the
                    // remote entry is deleted. If IsLocalFiltered reports the local id, the remote
                    // entry is kept and counted as unchanged instead.
                    IEnumerator<SyncEntryMapping> enumerator = Entries;
                    while(enumerator != null && enumerator.MoveNext())
                     {
                        SyncEntryMapping entrymapping = enumerator.Current;
                        if(entrymapping != null && entrymapping.Status == 0 
                            && !string.IsNullOrEmpty(entrymapping.Id) && entrymapping.IsOriginalEntry())
                         {
                            bool deleteall = true;
                            if(this._syncstatistik.IsLocalFiltered(entrymapping.Id))
                             {
                                deleteall = false;
                                ISyncEntry entry = remotesync.GetEntry(entrymapping.RemoteId);
                                if(entry == null)
                                    Log.Error("Eintrag: "+entrymapping.RemoteId+" wurde nicht gefunden.");
                                else
                                {
                                    entrymapping.Status = 1;
                                    string[] para2 = new string[]{entry.Name,"",""} ;
                                    SetLocalDate(entry,para2);
                                    SyncStatistikData.AddRemoteNotChanged(entry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                                }
                                entrymapping.Status = 1;
                             }

                            if(deleteall)
                             {
                                DeleteRemoteEntry(remotesync,entrymapping.RemoteId,depenendchangedoriginalentries);
                                entrymapping.Status = 1;

                                this.ProgressStatus = GetResourceString("syncmsg_local5","remote gelöscht: {0}",entrymapping.Id);
                                Log.Debug("remote gelöscht: "+entrymapping.Id);
                             this.DoSaveSyncContainer = true;
                             }
                            // Each qualifying mapping restarts the walk; Status 1, set in both
                            // branches above, keeps it from qualifying again.
                            enumerator = Entries;
                         }
                    }
                    if(_errorcount == 0)
                    {
                        this.ProgressStatus = GetResourceString("syncmsg_local2","LocalToRemote erfolgreich beendet '{0}'",_syncname);
                        Log.Info("LocalToRemote erfolgreich beendet '"+_syncname+"'");
                    }
                    else
                    {
                        this.ProgressError = this.GetResourceString("syncmsg_tw3","Beendet mit {0} Fehlern '{1}'",_errorcount.ToString(),_syncname);
                        Log.Info("Beendet mit "+ _errorcount+" Fehlern '"+_syncname+"'");
                    }
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                }
                else
                {
                    // Here the initialisation failure goes through ProgressStatus and HasError is
                    // not set.
                    this.ProgressStatus = GetResourceString("syncmsg_error1","Fehler beim Initialisieren von '{0}'",_syncname);
                    Log.Debug("Fehler beim Initialisieren von '"+_syncname+"'");
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                }
            }

            catch (UserAbortException)
            {
                this.ProgressError = GetResourceString("syncmsg_user_canceled","Synchronisierung wurde durch Benutzer abgebrochen");
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                throw;
            }

            catch (ConnectFailedException ex)
            {
                // Connection and invalid-item failures are reported as errors, set HasError and
                // are rethrown; other exceptions below are logged and swallowed.
                this.ProgressError = GetResourceString("syncmsg_error8","Fehler bei nach außen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                this._error = true;
                throw;
            }
            catch (InvalidItemException ex)
            {
                this.ProgressError = GetResourceString("syncmsg_error8","Fehler bei nach außen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                this._error = true;
                throw;
            }

            catch(Exception ex)
            {
                Log.Error("Fehler bei nach außen Sync von '"+_syncname+"'",ex);
                this.ProgressError = GetResourceString("syncmsg_error8","Fehler bei nach außen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._error = true;
            }
            this._currentsyncentry = null;
        }

        /// <summary>
        /// Führt die eigentliche Synchronisation durch Änderungstransfer
        /// von Lokal nach Remote durch
        /// </summary>
        /// <param name="remotesync"></param>
        /// <param name="dtremotesync"></param>
        private void Local2Remotetransfer(IRemoteConnector remotesync,IDesktimerConnector dtremotesync,Hashtable depenendchangedoriginalentries,bool twoway)
        {
            //Synchronisieren starten (DesktimerToRemote)
            ProgressStatus = GetResourceString("syncmsg_local3","Lokale Einträge synchronisieren");
            Log.Debug("Lokale Einträge synchronisieren");
            SyncEntryMapping entrymapping;
            // deleteentriesremote collects local ids whose remote entry has gone in a two-way run;
            // those local entries are deleted after the loop. deleteentries is filled where the
            // remote deletion happens at once.
            LinkedList<String> deleteentries = new LinkedList<String>();
            LinkedList<String> deleteentriesremote = new LinkedList<String>();

            LinkedList<string> remotechanged = new LinkedList<String>();
            LinkedList<String> remotenew = new LinkedList<String>();
            LinkedList<string> localchanged = new LinkedList<String>();
            LinkedList<String> localnew = new LinkedList<String>();
            bool bAll = false;
            ConflictSync.ButtonPressed button = ConflictSync.ButtonPressed.NONE;
            // Progress runs over the local entries; current is advanced at the end of each
            // iteration, after failures too.
            this._progressMaxValue = dtremotesync.EntryCount;
            this._progressCurrentValue = 0;

            // The bound is read on every iteration, so local entries added while the pass runs are
            // visited too.
            for(int i=0;i < dtremotesync.EntryCount;i++)
             {
                if(this.Abort)
                    throw new UserAbortException(GetResourceString("syncmsg_user_canceled","Benutzerabbruch"));

                ISyncEntry dtsyncentry = null;
                try
                    {
                    dtsyncentry = dtremotesync.GetEntry(i);
                    
                    // Only entries without a mapping or with a mapping not yet handled (Status 0)
                    // are processed; in a two-way run this skips everything the remote pass
                    // already settled.
                    entrymapping = GetLocalMappingEntry(dtsyncentry.Id);
                    if(entrymapping == null || entrymapping.Status == 0)
                    {

                     ProgressStatus = GetResourceString("syncmsg_local4","Synchronisiere: {0}",dtsyncentry.Name);
                        Log.Debug("Synchronisiere: "+dtsyncentry.Name);
                        this._currentsyncentry = dtsyncentry.Name +" (local)" ;
                    // Same filter order as the remote pass: white list, then connector filter,
                    // then black list.
                    bool isInWhiteList = LocalWhiteList[dtsyncentry.Id] != null;
                        if(isInWhiteList || dtremotesync.CheckFilter(dtsyncentry))
                        {
                            if(isInWhiteList || LocalBlackList[dtsyncentry.Id] == null)
                            {
                                if(isInWhiteList)
                                {
                                    string[] para = {dtsyncentry.Name,"",""} ;
                                    SetLocalDate(dtsyncentry,para);
                                    this._syncstatistik.AddToLocalWhiteList(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                                }
                                if(entrymapping == null)
                                {
                                    //noch kein Eintrag vorhanden, also Neu aufnehmen
                                    entrymapping =  AddNewLocalMappingEntry(dtsyncentry.Id,dtsyncentry.Changed);
                                    SyncStatus state = SyncStatus.NotFound;
                                    Local2RemoteStatusAction(remotesync,entrymapping,state,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                    entrymapping.Status = 1;
                                    entrymapping.RemoteStatus = 1;
                                    remotenew.AddLast(entrymapping.RemoteId);
                                }
                                else if(entrymapping.Status == 0)
                                {
                                    // The local side is compared with the mapping itself; the
                                    // remote entry is fetched by the mapping's RemoteId and counts
                                    // as NotFound when it no longer exists.
                                    SyncStatus statedtsync = GetEntryStatus(entrymapping,dtsyncentry.Changed);
                                    ISyncEntry syncentryremote = remotesync.GetEntry(entrymapping.RemoteId);
                                    SyncStatus statesync = syncentryremote != null ? GetRemoteEntryStatus(remotesync,entrymapping,syncentryremote,depenendchangedoriginalentries) : SyncStatus.NotFound;
                                    // Local side unchanged. Two-way: a missing remote entry drops
                                    // the remote mapping and queues the local entry for deletion,
                                    // a changed remote entry is pulled, and unchanged on both
                                    // sides only fills the statistics. One-way:
                                    // Local2RemoteStatusAction gets the remote status, so a
                                    // changed remote entry is overwritten from the local one and a
                                    // missing one is created again.
                                    if(statedtsync == SyncStatus.NotChanged)
                                     {
                                        if(twoway)
                                        {
                                            if(statesync == SyncStatus.NotFound || syncentryremote == null)
                                            {
                                                deleteentriesremote.AddLast(dtsyncentry.Id);
                                                RemoveRemoteEntry(entrymapping.RemoteId);
                                            }
                                            else if(statesync == SyncStatus.Changed)
                                            {
                                                localchanged.AddLast(dtsyncentry.Id);
                                                Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,syncentryremote,depenendchangedoriginalentries);
                                            entrymapping.Status = 1;
                                            }
                                            else if(statesync == SyncStatus.NotChanged)
                                            {
                                                entrymapping.Status = 1;
                                                string[] para2 = new string[]{dtsyncentry.Name,"",""} ;
                                                SetLocalDate(dtsyncentry,para2);
                                                SyncStatistikData.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));

                                                para2 = new string[]{syncentryremote.Name,"",""} ;
                                                SetLocalDate(syncentryremote,para2);
                                                SyncStatistikData.AddRemoteNotChanged(syncentryremote.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                                            }
                                        }
                                        else
                                        {
                                         Local2RemoteStatusAction(remotesync,entrymapping,statesync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                         entrymapping.Status = 1;
                                        }
                                        entrymapping.RemoteStatus = 1;
                                     }
                                    else if(statedtsync == SyncStatus.NotFound)
                                     {
                                        // The remote entry is deleted at once here; the id is also
                                        // collected in deleteentries.
                                        deleteentries.AddLast(entrymapping.RemoteId);
                                        DeleteRemoteEntry(remotesync,entrymapping.RemoteId,depenendchangedoriginalentries);
                                        entrymapping.RemoteStatus = 1;
                                     }
                                    else if(statedtsync == SyncStatus.Changed)
                                     {
                                        // Local side changed. Two-way: an unchanged remote entry
                                        // is overwritten from the local one, a missing remote
                                        // entry lets the deletion win and the local entry is
                                        // deleted after the loop, and changes on both sides are a
                                        // conflict handled as in the remote pass. One-way: the
                                        // local state is pushed.
                                        if(twoway)
                                        {
                                            if(statesync == SyncStatus.NotChanged)
                                            {
                                                Local2RemoteStatusAction(remotesync,entrymapping,statesync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                remotechanged.AddLast(entrymapping.RemoteId);
                                            }
                                            else if(statesync == SyncStatus.NotFound || syncentryremote == null)
                                            {
                                                RemoveRemoteEntry(entrymapping.RemoteId);
                                                deleteentriesremote.AddLast(dtsyncentry.Id);
                                            }
                                            else if(statesync == SyncStatus.Changed)
                                            {
                                            //Konfliktauflösung
                                                _syncstatistik.ConfliktCount++;
                                                // Counted even in preview, where no dialog is shown.
                                                _syncstatistik.ConfliktInfo += dtsyncentry.Name;
                                            if(!this.SyncPreview)
                                            {
                                                    string msg = GetResourceString("syncmsg_conflict_"+(int)this.SyncTypeData.SyncSyncEntryType,
                                                    "lokaler Termin '{0}' {1}  {2} und \r\nentfernter Termin '{3}' {4} {5} haben sich \r\nseit der letzten Synchronisierung geändert. Wählen Sie nun aus welcher Termin überschrieben \r\n, bzw. welcher Termin bestehen bleiben soll.",
                                                    dtsyncentry.Name,dtsyncentry.Changed.ToShortDateString(),dtsyncentry.Changed.ToShortTimeString(),
                                                    syncentryremote.Name,syncentryremote.Changed.ToShortDateString(),syncentryremote.Changed.ToShortTimeString());

                                                    ConflictSync conflictsync = new ConflictSync();
                                                    conflictsync.ResourceManager = this.ResourceManager;
                                                    conflictsync.SyncSyncEntryType = this.SyncTypeData.SyncSyncEntryType;

                                                conflictsync.LokalizeDialog(msg,_syncname);
                                                if(!bAll)
                                                 {
                                                    conflictsync.ShowDialog();
                                                    button = conflictsync.PressedButton;
                                                    bAll = conflictsync.UseFurther;
                                                    }
                                                    switch(button)
                                                    {
                                                        case ConflictSync.ButtonPressed.USELOCAL:
                                                            // Local wins; statesync is Changed here, which makes
                                                            // Local2RemoteStatusAction overwrite the remote
                                                            // entry.
                                                            Local2RemoteStatusAction(remotesync,entrymapping,statesync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                            remotechanged.AddLast(entrymapping.RemoteId);
                                                            break;
                                                        case ConflictSync.ButtonPressed.USEREMOTE:
                                                            Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,syncentryremote,depenendchangedoriginalentries);
                                                            localchanged.AddLast(entrymapping.RemoteId);
                                                            break;

                                                        case ConflictSync.ButtonPressed.USEBOTH:
                                                            // Keeps both: the local entry is pushed as a new
                                                            // remote entry and the remote one is added as a new
                                                            // local entry; from here on entrymapping is the new
                                                            // local mapping.
                                                            Local2RemoteStatusAction(remotesync,entrymapping,SyncStatus.NotFound,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                            remotenew.AddLast(entrymapping.RemoteId);
                                                            
                                                            entrymapping = Remote2LocalStatusAction(remotesync,dtremotesync,null,SyncStatus.NotFound,syncentryremote,depenendchangedoriginalentries);
                                                            if(!this.SyncPreview)
                                                            localnew.AddLast(entrymapping.Id);
                                                            break;

                                                        case ConflictSync.ButtonPressed.USELASTCHANGED:
                                                            //Datum der letzten Änderung entscheidet:
                                                            if(dtsyncentry.Changed.CompareTo(syncentryremote.Changed) > 0)
                                                            {
                                                                // As in the remote pass, the local entry wins only
                                                                // when its change time is strictly later.
                                                                Local2RemoteStatusAction(remotesync,entrymapping,statesync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                                                remotechanged.AddLast(entrymapping.Id);
                                                            }
                                                            else
                                                            {
                                                                Remote2LocalStatusAction(remotesync,dtremotesync,entrymapping,statesync,syncentryremote,depenendchangedoriginalentries);
                                                                localchanged.AddLast(entrymapping.RemoteId);
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                            // Marks the current mapping handled on both sides
                                            // after any two-way outcome here, so neither cleanup
                                            // acts on it.
                                            entrymapping.Status = 1;
                                            entrymapping.RemoteStatus = 1;
                                        }
                                        else
                                        {
                                            // One-way with a changed local entry: statedtsync is
                                            // Changed, so the remote entry is overwritten, or
                                            // created again if it has gone.
                                            Local2RemoteStatusAction(remotesync,entrymapping,statedtsync,dtremotesync,dtsyncentry,depenendchangedoriginalentries);
                                        }
                                    }
                                    // Any mapping that reaches this point counts as handled on the
                                    // remote side.
                                    entrymapping.RemoteStatus = 1;
                                }
                            }
                            else 
                            {
                                string[] para = {dtsyncentry.Name,GetResourceString("sprev_group2","BlackList"),""} ;
                                SetLocalDate(dtsyncentry,para);
                                // Status 2 keeps a black-listed local entry out of the cleanup,
                                // which only acts on Status 0, so its remote entry is not deleted.
                                if(entrymapping != null)
                                    entrymapping.Status = 2;
                                ProgressStatus = GetResourceString("syncmsg_filter","Lokal gefiltert {0} ({2} - {1})",para);
                                Log.Debug("Lokal gefiltert "+para[0]+" / "+para[1]);
                                this._syncstatistik.AddToLocalBlackList(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                            }
                        }
                        else 
                        {
                            // The local connector's FilterComment is localised through the
                            // 'filter_' key; unlike the remote pass there is no {0} replacement
                            // and no '?' fallback.
                            string s = dtremotesync.FilterComment;
                                s = GetResourceString("filter_"+s,s);
                                string[] para = {dtsyncentry.Name,s,""} ;
                                SetLocalDate(dtsyncentry,para);
                                if(entrymapping != null)
                                    entrymapping.Status = 2;
                                ProgressStatus = GetResourceString("syncmsg_filter","Lokal gefiltert {0} ({2} - {1})",para);
                                Log.Debug("Lokal gefiltert "+para[0]+" / "+s);
                            this._syncstatistik.AddLocalFiltered(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                        }
                    }
                       }
                     catch(SyncNotSupported nsse)
                    {
                    // Per-entry failures are recorded through AddLocalFiltered with the exception
                    // text, counted, and the loop goes on.
                    if(dtsyncentry != null && dtsyncentry.Id != null)
                        this.SyncStatistikData.AddLocalFiltered(dtsyncentry.Id,nsse.Message);

                    string outstr = dtsyncentry == null ? "[unbekannt?]" : dtsyncentry.Name;
                        Log.Error("Synchronisierung wird nicht unterstützt: "+outstr,nsse);
                        ProgressError = GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",outstr+":"+nsse.Message);
                        _errorcount++;
                    }
                catch (Exception ex)
                    {
                    if(dtsyncentry != null && dtsyncentry.Id != null)
                        this.SyncStatistikData.AddLocalFiltered(dtsyncentry.Id,ex.Message);

                    string outstr = dtsyncentry == null ? "[unbekannt?]" : dtsyncentry.Name;
                        Log.Error("SYNCFEHLER: "+outstr,ex);
                     ProgressError = GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",outstr+":"+ex.Message);
                        _errorcount++;
                    }
                this._progressCurrentValue++;
                }
            //Lokale Einträge löschen
            foreach(string delid in deleteentriesremote)
             {
                // Deferred local deletions look the id up among original mappings only; the
                // mapping is marked handled even when the deletion fails.
                entrymapping = GetLocalMappingEntry(delid);
                if(entrymapping != null && entrymapping.IsOriginalEntry())
                 {
                    try
                     {
                        DeleteLocalEntry(dtremotesync,entrymapping);
                     ProgressStatus = GetResourceString("syncmsg_local5","Eintrag wurde gelöscht: {0}",entrymapping.Id);
                        Log.Debug("Eintrag wurde gelöscht: "+entrymapping.Id);
                     }
                    catch(Exception ex)
                     {
                        this._errorcount++;
                        Log.Error("SYNCFEHLER.",ex);
                        this.ProgressError = this.GetResourceString("syncmsg_error6","SYNCFEHLER: {0}",ex.Message);
                     }
                    entrymapping.Status = 1;
                 }
                else
                 {
                        // A local id without an original mapping is reported without raising the
                        // error count.
                        this.ProgressError = GetResourceString("syncmsg_local6_"+(int)this.SyncTypeData.SyncSyncEntryType,"lokaler Termin zum löschen nicht gefunden: {0}",delid);
                    Log.Debug("lokaler Termin zum löschen nicht gefunden:"+delid);
                 }
            }
        }

        /// <summary>
        /// Setzt das Start und Enddatum eines Synceintrags
        /// </summary>
        /// <param name="dtsyncentry"></param>
        /// <param name="para"></param>
        private static void SetLocalDate(ISyncEntry dtsyncentry, string[] para)
        {
            // Same logic as SetRemoteDate; both accept any ISyncEntry, and callers use either one
            // for either side.
            if(dtsyncentry.EntryStart != DateTime.MinValue)
            {
                para[2] = dtsyncentry.EntryStart.ToShortDateString();
                if(dtsyncentry.EntryEnd != DateTime.MinValue)
                {
                    if(para[2] != dtsyncentry.EntryEnd.ToShortDateString())
                        para[2] = para[2] + " - " + dtsyncentry.EntryEnd.ToShortDateString();
                }
            }
        }


        /// <summary>
        /// Aktion von lokal nach Remote je nach Status durchführen
        /// Lokaler Eintrag wird geändert oder neu eingefügt oder bleibt unverändert.
        /// </summary>
        /// <param name="remotesync">Remoteconnector</param>
        /// <param name="entry">zugehöriger Mappingeintrag, wenn nicht vorhanden null</param>
        /// <param name="status">Lokaler Status des Lokalen-Eintrags</param>
        /// <param name="dtsyncentry">Akueller lokaler Eintrag</param>
        /// <returns></returns>
        private void Local2RemoteStatusAction(IRemoteConnector remotesync,SyncEntryMapping entry,SyncStatus status,IRemoteConnector dtremotesync,ISyncEntry dtsyncentry, Hashtable depenendchangedoriginalentries)
        {
            // Pushes the local entry to the remote side according to status, which here describes
            // the remote side: Changed overwrites or re-creates, NotFound creates, anything else
            // only updates statistics. dtremotesync is typed as IRemoteConnector, so the desktimer
            // connector the callers pass is an IRemoteConnector too.
            if(remotesync == null)
                throw new NullReferenceException("Remotesnyc darf nicht null sein");
            if(dtremotesync == null)
                throw new NullReferenceException("DTRemoteSync darf nicht null sein");
            if(dtsyncentry == null)
                throw new NullReferenceException("dtsyncentry darf nicht null sein");

            try
            {
                // IsSyncSupported signals by exception. SyncNotSupported drops the mappings for
                // both ids and is rethrown to the pass, which records the entry as filtered;
                // SyncWarning only writes a warning line and the push continues.
                remotesync.IsSyncSupported(dtsyncentry);
            }
            catch(SyncNotSupported)
            {
                RemoveEntry(entry.Id);
                RemoveRemoteEntry(entry.RemoteId);
                throw;
            }
            catch(SyncWarning syncexception)
             {
                ProgressStatus = "Warnung: "+dtsyncentry.Name + " = "+ syncexception.Message;
            }

            // If the remote entry is an original with dependents and is either gone or
            // IsUpdatePossible returns true, the whole remote group is deleted and the local entry
            // is pushed as new: status becomes NotFound, the old mapping is marked handled, and
            // entry is set to null so the NotFound branch builds a fresh mapping.
            if(status == SyncStatus.Changed)
             {
                ISyncEntry syncentryremote = remotesync.GetEntry(entry.RemoteId);
                if(depenendchangedoriginalentries.Contains(entry.RemoteId))
                 {
                    if(syncentryremote == null || remotesync.IsUpdatePossible(syncentryremote,dtsyncentry))
                     {
                        DeleteRemoteEntry(remotesync,entry.RemoteId,depenendchangedoriginalentries);
                        status = SyncStatus.NotFound;
                        entry.Status = 1;
                        entry.RemoteStatus = 1;
                        entry = null;
                     }
                 }
             }

        // Changed with a mapping: if the remote entry has gone, the old mappings are dropped and
        // the local entry is converted into new remote entries; otherwise the existing remote
        // entry is updated from the local one.
        if(status == SyncStatus.Changed && entry != null)
         {
            ISyncEntry syncentryremote = remotesync.GetEntry(entry.RemoteId);
            if(syncentryremote == null)
             {
                RemoveEntry(entry.Id);
                RemoveRemoteEntry(entry.RemoteId);
                string[] para = new string[]{dtsyncentry.Name,"",""} ;
                SetLocalDate(dtsyncentry,para);
                ProgressStatus = GetResourceString("syncmsg_addremote","remote hinzugefügt {0} ({2} - {1})",para);
                Log.Debug("remote hinzugefügt "+para[0]);
                para = new string[]{dtsyncentry.Name,"",""} ;
                SetRemoteDate(dtsyncentry,para);
                this._syncstatistik.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                if(!this.SyncPreview)
                 {
                    // The list from ConvertFromDeskTimer holds the original, which is applied and
                    // becomes the new mapping, and any dependents, each with its own mapping on
                    // the same local id.
                    List<ISyncEntry> synctable = remotesync.ConvertFromDeskTimer(null,dtsyncentry);
                    foreach(ISyncEntry syncentry in synctable)
                     {
                        if(syncentry.IsOriginalEntry())
                         {
                          remotesync.ApplyConversion(syncentry);
                        
                          entry = AddNewMappingEntry(dtsyncentry.Id,dtsyncentry.Changed,syncentry.Id,syncentry.Changed);
                          entry.Status = 1;
                          entry.RemoteStatus = 1;
                         }
                        else
                         {
                          SyncEntryMapping m = AddNewMappingEntry(dtsyncentry.Id,dtsyncentry.Changed,syncentry.Id,syncentry.Changed);
                          m.Status = 1;
                          m.RemoteStatus = 1;
                         }
                     }
                 }
                this._syncstatistik.AddRemoteNew(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
              }
             else
              {
                    string[] para = new string[]{dtsyncentry.Name,"",""} ;
                    SetRemoteDate(syncentryremote,para);
                para = new string[]{dtsyncentry.Name,"",""} ;
                SetRemoteDate(dtsyncentry,para);
                this._syncstatistik.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                ProgressStatus = GetResourceString("syncmsg_changedremote","Remote Changed {0} ({2} - {1})",para);
                Log.Debug("Remote Changed "+dtsyncentry.Name);

                if(!this.SyncPreview)
                 {
                    // The existing remote entry is converted in place; for the original, the
                    // mapping takes the new remote id and both change times, and each dependent
                    // mapping is found by remote id or added, with RemoteOriginalId taken from the
                    // converted entry.
                    List<ISyncEntry> synctable = remotesync.ConvertFromDeskTimer(syncentryremote,dtsyncentry);
                    foreach(ISyncEntry syncentry in synctable)
                     {
                        if(syncentry.IsOriginalEntry())
                         {
                          remotesync.ApplyConversion(syncentry);
                        
                          entry.RemoteChanged = syncentry.Changed;
                          entry.RemoteId = syncentry.Id;
                          entry.Changed = dtsyncentry.Changed;
                         }
                        else
                         {
                          SyncEntryMapping m = GetRemoteMappingEntry(syncentry.Id);
                          if(m == null)
                           {
                            m  = AddNewMappingEntry(dtsyncentry.Id,dtsyncentry.Changed,syncentry.Id,syncentry.Changed);
                            m.RemoteOriginalId = syncentry.OriginalId;
                            m.Status = 1;
                            m.RemoteStatus = 1;
                           }
                          else
                           {
                            m.RemoteChanged = syncentry.Changed;
                            m.Changed = dtsyncentry.Changed;
                            m.RemoteOriginalId = syncentry.OriginalId;
                           }
                        }
                     }
                 }
                        this._syncstatistik.AddRemoteChanged(entry.RemoteId,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
              }
            // Both flags mark the mapping handled; entry is not null here, since it was checked
            // above and can only be replaced by a new mapping.
            entry.Status = 1;
            entry.RemoteStatus = 1;
          }
            else if(status == SyncStatus.NotFound)
             {
                // NotFound: outside preview every mapping of the local id is dropped first, then
                // the conversion result is applied; the original gets a new mapping with its
                // remote id, any earlier remote mapping of entry is removed, and dependents get
                // mappings tied to their original.
                string[] para = new string[]{dtsyncentry.Name,"",""} ;
                SetLocalDate(dtsyncentry,para);
                ProgressStatus = GetResourceString("syncmsg_addremote","Remote hinzugefügt {0} ({2} - {1})",para);
                Log.Debug("Remote hinzugefügt "+dtsyncentry.Name);
                para = new string[]{dtsyncentry.Name,"",""} ;
                SetRemoteDate(dtsyncentry,para);
                this._syncstatistik.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                if(!this.SyncPreview)
                 {
                    RemoveEntry(dtsyncentry.Id);
                    List<ISyncEntry> synctable = remotesync.ConvertFromDeskTimer(null,dtsyncentry);
                    foreach(ISyncEntry syncentry in synctable)
                     {
                        if(syncentry.IsOriginalEntry())
                         {
                          remotesync.ApplyConversion(syncentry);
                        
                            if(entry != null && !string.IsNullOrEmpty(entry.RemoteId))
                                RemoveRemoteEntry(entry.RemoteId);

                          entry = AddNewLocalMappingEntry(dtsyncentry.Id,dtsyncentry.Changed);
                         entry.RemoteId = syncentry.Id;
                         entry.RemoteChanged = syncentry.Changed;
                         entry.RemoteOriginalId = null;
                         }
                      else
                         {
                          SyncEntryMapping m = AddNewMappingEntry(dtsyncentry.Id,dtsyncentry.Changed,syncentry.Id,syncentry.Changed);
                            m.RemoteOriginalId = syncentry.OriginalId;
                            m.Status = 1;
                            m.RemoteStatus = 1;
                         }
                     }
                 }
               this._syncstatistik.AddRemoteNew(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                         // entry can be null here, for example in preview after the remote group
                         // was deleted above, so the flags are set only when a mapping exists.
                         if(entry != null)
                         {
                             entry.Status = 1;
                             entry.RemoteStatus = 1;
                         }
              }
            else
             {
                // Any other status: statistics only, with both flags set on an existing mapping.
                if(entry != null)
                 {
                string[] para = new string[]{dtsyncentry.Name,"",""} ;
                SetLocalDate(dtsyncentry,para);
                entry.Status = 1;
                entry.RemoteStatus = 1;
                para = new string[]{dtsyncentry.Name,"",""} ;
                SetLocalDate(dtsyncentry,para);
                this._syncstatistik.AddLocalNotChanged(dtsyncentry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                para = new string[]{dtsyncentry.Name,"",""} ;
                SetRemoteDate(dtsyncentry,para);
                this._syncstatistik.AddRemoteNotChanged(entry.RemoteId,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
            
                 }
             }
        
        }      
        #endregion


        #region TwoWay
        /// <summary>
        /// Synchronisiert lokal und remote Seite
        /// </summary>
        public void LocalRemoteTwoWaySync()
        {
            // Runs the remote pass and then the local pass with twoway set, sharing one dependency
            // table; the local pass skips mappings the remote pass marked with Status 1.
            // _syncstatistik must already exist.
            this._syncstatistik.RemoteToLocalSync = true;
            this._syncstatistik.LocalToRemoteSync = true;
            this._errorcount = 0;
            this._progressIsFinished = false;
            this.ProgressStatus = GetResourceString("syncmsg_tw1","Initialisierung von '{0}'",_syncname);
            Log.Debug("Initialisierung von "+_syncname);
            this._currentsyncentry = null;
            this.CurrentProgressValue ++;

            if(!this.CheckSyncReady())
                throw new Exception(GetResourceString("syncmsg_error5","Synchronisierung kann nicht durchgeführt werden. Bitte die Properties setzen."));   
            try
            {
                IRemoteConnector remotesync = _remoteConnector;
                IDesktimerConnector dtremotesync = _desktimerRemoteConnector;

                if(remotesync.InitializeConnect())
                {
                    Hashtable depenendchangedoriginalentries = SearchDependendOriginalEntries(remotesync);
                    Remote2Localtransfer(remotesync,dtremotesync,depenendchangedoriginalentries,true);
                    Local2Remotetransfer(remotesync,dtremotesync,depenendchangedoriginalentries,true);
                    //Allle bisher ungeprüften Einträge löschen
                        IEnumerator<SyncEntryMapping> enumerator = Entries;
                        // Cleanup in both directions. A mapping whose RemoteStatus stayed 0 has a
                        // remote entry that was not reached, so the local entry is deleted; one
                        // whose Status stayed 0 has a local entry that was not reached, so the
                        // remote entry is deleted. The filter checks keep an entry instead, and
                        // mappings already marked DontSaveEntry are skipped.
                        while(enumerator != null && enumerator.MoveNext())
                         {
                            SyncEntryMapping entrymapping = enumerator.Current;
                            if(entrymapping != null)
                             {
                                bool enumchanged = false;
                                if(entrymapping.RemoteStatus == 0 && entrymapping.IsOriginalEntry() 
                                    && !string.IsNullOrEmpty(entrymapping.Id) && !entrymapping.DontSaveEntry)
                                 {
                                    bool deleteall = true;
                                    // The first check consults IsLocalFiltered with the local id,
                                    // the second IsRemoteFiltered with the remote id.
                                    if(this._syncstatistik.IsLocalFiltered(entrymapping.Id))
                                     {
                                        deleteall = false;
                                        ISyncEntry entry = dtremotesync.GetEntry(entrymapping.Id);
                                        entrymapping.Status = 1;
                                        if(entry == null)
                                            Log.Error("Eintrag: "+entrymapping.RemoteId+" wurde nicht gefunden.");
                                        else
                                        {
                                            string[] para2 = new string[]{entry.Name,"",""} ;
                                            SetLocalDate(entry,para2);
                                            SyncStatistikData.AddRemoteNotChanged(entrymapping.RemoteId,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para2));
                                        }
                                        entrymapping.RemoteStatus = 1;
                                     }

                                    if(deleteall)
                                     {
                                        // DeleteLocalEntry sets Status to 1, so the same mapping
                                        // does not also fall into the second check and lose its
                                        // remote entry in this iteration.
                                        DeleteLocalEntry(dtremotesync,entrymapping);
                                        enumchanged = true;
                                    DoSaveSyncContainer = true;
                                     }
                                 }
                                if(entrymapping.Status == 0 && entrymapping.IsOriginalEntry() 
                                    && !string.IsNullOrEmpty(entrymapping.RemoteId) && !entrymapping.DontSaveEntry)
                                 {
                                    bool deleteall = true;
                                    if(this._syncstatistik.IsRemoteFiltered(entrymapping.RemoteId))
                                     {
                                        deleteall = false;
                                        ISyncEntry entry = remotesync.GetEntry(entrymapping.RemoteId);
                                        entrymapping.RemoteStatus = 1;
                                        if(entry == null)
                                            Log.Error("Eintrag: "+entrymapping.RemoteId+" wurde nicht gefunden.");
                                        else
                                        {
                                            string[] para = new string[]{entry.Name,"",""} ;
                                            SetLocalDate(entry,para);
                                            SyncStatistikData.AddLocalNotChanged(entrymapping.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                                        }
                                        entrymapping.Status = 1;
                                     }

                                    if(deleteall)
                                     {
                                        DeleteRemoteEntry(remotesync,entrymapping.RemoteId,depenendchangedoriginalentries);
                                    DoSaveSyncContainer = true;
                                        enumchanged = true;
                                     }
                                 }
                                // The walk restarts only after a deletion, which may have unlinked
                                // mappings; deleted mappings are then gone or marked
                                // DontSaveEntry, so they do not qualify again.
                                if(enumchanged)
                                    enumerator = Entries;
                             }
                         }
                    if(_errorcount == 0)
                    {
                        this.ProgressStatus = GetResourceString("syncmsg_tw2","Erfolgreich beendet '{0}'",_syncname);
                        Log.Debug("Erfolgreich beendet '"+_syncname+"'");
                    }
                    else
                    {
                        this.ProgressError = this.GetResourceString("syncmsg_tw3","Beendet mit {0} Fehlern '{1}'",_errorcount.ToString(),_syncname);
                        Log.Debug("Beendet mit "+ _errorcount+" Fehlern '"+_syncname+"'");
                    }
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                    // A completed run clears HasError even when per-entry errors were counted; the
                    // error count and error buffer still show them.
                    this._error = false;
                }
                else
                {
                    // An initialisation failure is logged as a warning, reported as an error and
                    // sets HasError.
                    Log.Warn(GetResourceString("syncmsg_error1","Fehler beim Initialisieren von '{0}'",_syncname));
                    this.ProgressError = GetResourceString("syncmsg_error1","Fehler beim Initialisieren von '{0}'",_syncname);
                    this._progressIsFinished = true;
                    this._progressCurrentValue = this._progressMaxValue;
                    this._error = true;
                }
            }
    
            catch (UserAbortException)
            {
                this.ProgressError = GetResourceString("syncmsg_user_canceled","Synchronisierung wurde durch Benutzer abgebrochen");
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                throw;
            }

            catch (ConnectFailedException ex)
            {
                this.ProgressError = GetResourceString("syncmsg_error9","Fehler bei nach innen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                this._error = true;
                throw;
            }
            catch (InvalidItemException ex)
            {
                this.ProgressError = GetResourceString("syncmsg_error9","Fehler bei nach innen Sync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._currentsyncentry = null;
                this._error = true;
                throw;
            }

            catch (Exception ex)
            {
                // Other exceptions are logged and swallowed with HasError set; the mapping table
                // keeps the changes made so far.
                Log.Error("Fehler bei ZweiWegeSync von '"+_syncname+"'",ex);
                this.ProgressError = GetResourceString("syncmsg_error7","Fehler bei ZweiWegeSync von '{0}': {1}",_syncname,ex.Message);
                this._progressIsFinished = true;
                this._progressCurrentValue = this._progressMaxValue;
                this._error = true;
            }
            this._currentsyncentry = null;
        }
        #endregion


        #region Common transfer Helper
        /// <summary>
        /// Löscht lokalen Mapping-Eintrag aus dem Syncmaster
        /// </summary>
        /// <param name="entry"></param>
        private void DeleteLocalEntry(IRemoteConnector dtremotesync,SyncEntryMapping entry)
        {
            // Deletes a local entry: the statistics line is written only while the entry still
            // exists, the connector removal is skipped in preview, and the mapping is marked
            // handled before RemoveEntry drops or marks every mapping for the local id. It
            // receives the desktimer connector through its IRemoteConnector type.
            ISyncEntry dtsync = dtremotesync.GetEntry(entry.Id);
            string[] para = new string[3] ;
            if(dtsync != null)
            {
                para[0] = dtsync.Name;
                para[1] = "";
                para[2] = "";
                SetRemoteDate(dtsync,para);
                this.ProgressStatus = GetResourceString("syncmsg_localdel","lokal gelöscht {0} ({2} - {1})",para);
                Log.Debug("lokal gelöscht: "+para[0]);
                this._syncstatistik.AddLocalDeleted(entry.Id,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
            }
            if(!this.SyncPreview)
                dtremotesync.RemoveEntryById(entry.Id);
            entry.Status = 1;
           RemoveEntry(entry.Id);
        }
        /// <summary>
        /// Löscht remote Mapping-Eintrag auf der Remote-Seite
        /// </summary>
        /// <param name="remotesync"></param>
        /// <param name="remoteid"></param>
        private void DeleteRemoteEntry(IRemoteConnector remotesync,string remoteid,Hashtable depenendChangedOriginalEntries)
        {
            // Deletes a remote entry and its dependents. A mapping for remoteid must exist, since
            // its fields are read on both paths. If the remote entry has already gone, it is
            // recorded as deleted with a 'not found' label and only the mappings are dropped.
            SyncEntryMapping entry = GetRemoteMappingEntry(remoteid);
            ISyncEntry syncentryremote = remotesync.GetEntry(remoteid);
            string[] para = new string[3] ;
            if(syncentryremote == null)
            {
                para[0] = "nicht gefunden: "+entry.RemoteId + " schon entfernt ?";
                para[1] = "";
                para[2] = "";
                entry.RemoteStatus = 1;
                this._syncstatistik.AddRemoteDeleted(entry.RemoteId,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
                RemoveRemoteEntry(entry.RemoteId);
                return;
            }
            else
             {
                para[0] = syncentryremote.Name;
                para[1] = "";
                para[2] = "";
                SetRemoteDate(syncentryremote,para);
            }
            this.ProgressStatus = GetResourceString("syncmsg_remotedel","remote gelöscht {0} ({2} - {1})",para);
            this._syncstatistik.AddRemoteDeleted(entry.RemoteId,GetResourceString("syncmsg_filter_str","{2} - {0} ({1})",para));
            if(!this.SyncPreview)
             {
                // Outside preview the original is removed first, then every dependent from the
                // dependency table that still has a mapping.
                remotesync.RemoveEntryById(entry.RemoteId);
                entry.RemoteStatus = 1;
                if(depenendChangedOriginalEntries.ContainsKey(remoteid))
                 {
                    LinkedList<String> depends = (LinkedList<string>)depenendChangedOriginalEntries[remoteid];
                    foreach(string remotedel in depends)
                     {
                        entry = GetRemoteMappingEntry(remotedel);
                        if(entry != null)
                         {
                            remotesync.RemoveEntryById(entry.RemoteId);
                            entry.RemoteStatus = 1;
                         }
                     }
                 }
             }
            // Finally the mapping of this id and those of its dependents, matched through
            // RemoteOriginalId, are dropped or marked not to be saved.
            RemoveRemoteEntry(remoteid);
        }
        #endregion
        #endregion


        #region IProgressIndicator Members
        /// <summary>
        /// Interfacemethod setzt die MaxProgressValue
        /// </summary>
        public long MaxProgressValue
        {
            // The transfer passes and finish paths write the backing fields directly; these
            // accessors serve the progress display.
            get { return _progressMaxValue;}
            set { _progressMaxValue = value;}
        }
        /// <summary>
        /// Interfacemethod setzt die aktuelle ProgressValue
        /// </summary>
        public long CurrentProgressValue
        {
            get { return _progressCurrentValue; }
            set { _progressCurrentValue = value;}
        }

        /// <summary>
        /// Interfacemethod
        /// Zeigt einen neuen Status im Ausgabedialog des
        /// Progress_Indicator an, wobei der aktuelle Status überschrieben wird.
        /// </summary>
        public string OverwriteProgressStatus
        {
            set
            {
                // Replaces the last status line instead of adding one: the buffer is cut back to
                // its length before that line, then the new line is appended. Example: a
                // 120-character buffer whose last line began at 80 loses 40 characters. When the
                // last line started at position 0 nothing is cut. The error buffer is not touched.
                if(_progressStatusBuffer != null && this._laststatusbufferlength > 0)
                 {
                    _progressStatusBuffer.Remove(_laststatusbufferlength,_progressStatusBuffer.Length - this._laststatusbufferlength); 
                }
                this.ProgressStatus = value;

            }
        }

        /// <summary>
        /// Interfacemethod
        /// Zeigt einen neuen Status im Ausgabedialog des
        /// Progress_Indicator an.
        /// </summary>
        public string ProgressStatus
        {
            get {
                return _progessCurrentStatus;
                }
            set 
            {
                // Each line is prefixed with the current date, time and sync name through the
                // 'LogFormat' resource, default '{0} {1} {2} - {3}'. The getter returns this
                // formatted line, not the raw value that was set.
                _progessCurrentStatus = GetResourceString("LogFormat","{0} {1} {2} - {3}",new string[]{DateTime.Now.ToShortDateString(),DateTime.Now.ToLongTimeString(),this.SyncName,value});
                // The length is taken before appending so OverwriteProgressStatus can remove
                // exactly this line.
                this._laststatusbufferlength = ProgressStatusBuffer.Length;
                ProgressStatusBuffer.AppendLine(_progessCurrentStatus);
            }
        }
        /// <summary>
        /// Interfacemethod
        /// Zeigt einen neuen Status im Ausgabedialog des
        /// Progress_Indicator an.
        /// </summary>
        public string ProgressError
        {
            set 
            {
                // An error is first written as a normal status line, and the same formatted line
                // is then copied into the error buffer; there is no getter.
                ProgressStatus = value;
                ProgressErrorBuffer.AppendLine(_progessCurrentStatus);
            }
        }
        /// <summary>
        /// Hohlt den Stausbuffer
        /// </summary>
        public StringBuilder ProgressStatusBuffer
        {
            get{ 
                // Created on first use and kept for the life of the container; nothing here clears
                // it between runs.
                return _progressStatusBuffer != null ? _progressStatusBuffer : (_progressStatusBuffer = new StringBuilder());
               }
        }
        /// <summary>
        /// Hohlt den Fehlerstatusbuffer
        /// </summary>
        public StringBuilder ProgressErrorBuffer
        {
            get{ 
                return _progressErrorBuffer != null ? _progressErrorBuffer : (_progressErrorBuffer = new StringBuilder());
               }
        }
        /// <summary>
        /// Interfacemethod
        /// Setzt oder ließt aus, ob die Synchronisierung schon abgeschlossen ist.
        /// </summary>
        public bool IsFinished
        {
            // The sync methods set the backing field directly at start and end.
            set { _progressIsFinished = value;}
            get { return _progressIsFinished;}
        }
        /// <summary>
        /// Interfacemethod
        /// Setzt oder ließt ob die Synchronisierung einen Fehler
        /// gehabt hat.
        /// </summary>
        public bool HasError
        {
            set {_error = value;}
            get {return _error;}
        }
        /// <summary>
        /// Nach erfolgreicher Synchronisation das Progress-Fenster schließen
        /// </summary>
        public bool CloseOnSuccess
        {
            get;
            set;
        }
        /// <summary>
        /// Kein UserInput, Fenster sofort nach Befehlsausführung schließen
        /// </summary>
        public bool AutoClose
        {
            get;
            set;
        }
        /// <summary>
        /// Interfacemethod
        /// Setzt und Liest die Fehlerzahl aus (wird für Statistik missbraucht)
        /// </summary>
        public int ErrorCount
        {
            // Each sync method resets this count to 0 at its start, so a value set from outside
            // lasts only until the next run.
            get {return _errorcount;}
            set {_errorcount = value;}
        }
        #endregion
        #region ISecureFileHandler Members

        public bool ReadFile(Stream inputstream, object data)
        {
            // The data object must be a boxed bool, as ReadSync(string, bool) passes it; any other
            // type makes the cast throw.
            return ReadSync(inputstream,(bool)data);
        }

        public bool WriteFile(Stream outputstream, object data)
        {
            // The data object is ignored and true is returned; write failures surface as
            // exceptions.
            WriteSync(outputstream);
            return true;
        }


        /// <summary>
        /// Static log4net logger named after the declaring type, shared by all instances.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
