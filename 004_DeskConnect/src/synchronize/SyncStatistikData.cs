/*
 * Collects the results of one synchronization run as lists of id/text entries, one list per
 * outcome and side: new, changed, deleted, filtered, unchanged, whitelisted and blacklisted. It
 * also keeps a conflict count and conflict text. Sync code fills the lists through the Add methods
 * and asks about single ids through the Is methods. Every lookup scans its list in order.
 * HasEntriesChanged sums the change lists, and ResetData empties the run data before reuse.
 */
using System.Collections.Generic;

namespace DeskConnect.synchronize {
    public class SyncStatistikData {
        private readonly LinkedList<SyncStatistikEntry> _whitelist = new LinkedList<SyncStatistikEntry>();
        private readonly LinkedList<SyncStatistikEntry> _blacklist = new LinkedList<SyncStatistikEntry>();
        /// <summary>
        /// The remote new, changed and deleted lists are read through their properties to decide
        /// which entries are written to or removed from the server.
        /// </summary>
        private LinkedList<SyncStatistikEntry> _delremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _addremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _changedremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _filteredremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _notchangedremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _whitelistremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _blacklistremote = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _dellokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _addlokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _changedlokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _filteredlokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _notchangedlokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _whitelistlokal = new LinkedList<SyncStatistikEntry>();
        private LinkedList<SyncStatistikEntry> _blacklistlokal = new LinkedList<SyncStatistikEntry>();
        /// <summary>
        /// Starts empty and holds only the last value given to ConfliktInfo.
        /// </summary>
        private string _confliktInfo = "";

        public string LastSync { get; set; }

        
        public LinkedList<SyncStatistikEntry> RemoteListDeletedEntries {
            get { return _delremote; }
        }

        /// <summary>
        /// Add methods append without checking for duplicates, so an id can appear more than once.
        /// </summary>
        public void AddRemoteDeleted(string id, string text) {
            _delremote.AddLast(new SyncStatistikEntry(id, text));
        }

        /// <summary>
        /// Each Is method is a linear scan that skips null entries, compares IDs with string
        /// equality and returns at the first match.
        /// </summary>
        public bool IsRemoteDeleted(string id) {
            foreach (SyncStatistikEntry entry in RemoteListDeletedEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> RemoteListNewEntries {
            get { return _addremote; }
        }

        public void AddRemoteNew(string id, string text) {
            _addremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsRemoteNew(string id) {
            foreach (SyncStatistikEntry entry in RemoteListNewEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> LocalBlacklist {
            get { return _blacklistlokal; }
        }

        public void AddToLocalBlackList(string id, string text) {
            _blacklistlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> LocalWhitelist {
            get { return _whitelistlokal; }
        }

        public void AddToLocalWhiteList(string id, string text) {
            _whitelistlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> RemoteBlacklist {
            get { return _blacklistremote; }
        }

        public void AddToRemoteBlackList(string id, string text) {
            _blacklistremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsRemoteBlacklist(string id) {
            foreach (SyncStatistikEntry entry in RemoteBlacklist) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> RemoteWhitelist {
            get { return _whitelistremote; }
        }

        public void AddToRemoteWhiteList(string id, string text) {
            _whitelistremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> RemoteListNotChangedEntries {
            get { return _notchangedremote; }
        }

        /// <summary>
        /// Entries left unchanged on the remote side are recorded but do not count in
        /// HasEntriesChanged.
        /// </summary>
        public void AddRemoteNotChanged(string id, string text) {
            _notchangedremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> RemoteListChangedEntries {
            get { return _changedremote; }
        }

        public void AddRemoteChanged(string id, string text) {
            _changedremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsRemoteChanged(string id) {
            foreach (SyncStatistikEntry entry in RemoteListChangedEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> RemoteListFilteredEntries {
            get { return _filteredremote; }
        }

        public void AddRemoteFiltered(string id, string text) {
            _filteredremote.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsRemoteFiltered(string id) {
            foreach (SyncStatistikEntry entry in RemoteListFilteredEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> LocalListDeletedEntries {
            get { return _dellokal; }
        }

        public void AddLocalDeleted(string id, string text) {
            _dellokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> LocalListNewEntries {
            get { return _addlokal; }
        }

        public void AddLocalNew(string id, string text) {
            _addlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsLocalNew(string id) {
            foreach (SyncStatistikEntry entry in LocalListNewEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> LocalListChanged {
            get { return _changedlokal; }
        }

        public void AddLocalChanged(string id, string text) {
            _changedlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsLocalChanged(string id) {
            foreach (SyncStatistikEntry entry in LocalListChanged) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        public LinkedList<SyncStatistikEntry> LocalListNotChanged {
            get { return _notchangedlokal; }
        }

        public void AddLocalNotChanged(string id, string text) {
            _notchangedlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public LinkedList<SyncStatistikEntry> LocalListFilteredEntries {
            get { return _filteredlokal; }
        }

        public void AddLocalFiltered(string id, string text) {
            _filteredlokal.AddLast(new SyncStatistikEntry(id, text));
        }

        public bool IsLocalFiltered(string id) {
            foreach (SyncStatistikEntry entry in LocalListFilteredEntries) {
                if (entry != null && entry.ID == id) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The conflict count adds directly to the HasEntriesChanged total.
        /// </summary>
        private int _conflikt = 0;
        public int ConfliktCount {
            get { return _conflikt; }
            set { _conflikt = value; }
        }

        private bool _synchronizationdone = false; 
        

        public string ConfliktInfo {
            get => _confliktInfo;
            // Each assignment replaces the text and adds a CRLF. Example: setting "A" and then "B"
            // leaves "B\r\n", not both lines.
            set => _confliktInfo = GetInfoLine(value);
        }

        private static string GetInfoLine(string text) {
            return text + "\r\n";
        }

        

        

        public DeskTimer.net.items.SyncEntryType SyncSyncEntryType {
            get; set;
        }

        
        public bool RemoteToLocalSync {
            get; set;
        }
        
        public bool LocalToRemoteSync {
            get; set;
        }

        /// <summary>
        /// Sums the local and remote new, changed and deleted lists plus the conflict count. The
        /// filtered, unchanged, white and black lists are not counted. Example: all lists empty and
        /// ConfliktCount 1 gives true.
        /// </summary>
        public bool HasEntriesChanged {
            get {
                int changecount = LocalListNewEntries.Count + RemoteListNewEntries.Count + LocalListChanged.Count + RemoteListChangedEntries.Count + 
                    ConfliktCount + LocalListDeletedEntries.Count + RemoteListDeletedEntries.Count;
                return changecount > 0;
            }
            set
            {
                // Setting true adds a placeholder entry to the local new list, so the getter
                // returns true. Setting false only clears that list, so the getter can still
                // return true when other lists hold entries.
                if (value) {
                    LocalListNewEntries.AddLast(new SyncStatistikEntry("",""));
                } else
                {
                    LocalListNewEntries.Clear();
                }
            }
        }

        public bool SynchronizationDone {
            get => _synchronizationdone;
            set => _synchronizationdone = value;
        }

        /// <summary>
        /// Clears the change, filtered and unchanged lists, the conflict data and the done flag.
        /// The per-side white and black lists keep their entries.
        /// </summary>
        public void ResetData() {
            _delremote.Clear();
            _addremote.Clear();
            _notchangedremote.Clear();
            _changedremote.Clear();
            _filteredremote.Clear();
            _dellokal.Clear();
            _addlokal.Clear();
            _changedlokal.Clear();
            _whitelist.Clear();
            _blacklist.Clear();
            _notchangedlokal.Clear();
            _filteredlokal.Clear();
            _conflikt = 0;
            _confliktInfo = "";
            _synchronizationdone = false;
        }

        

        /// <summary>
        /// A locally filtered id is never treated as a remote change. Example: an id that is
        /// remote-new and also local-filtered gives false.
        /// </summary>
        public bool IsRemoteChangeList(string id) {
            if (IsLocalFiltered(id)) {
                return false;
            }
            if (IsRemoteChanged(id)) {
                return true;
            }
            if (IsRemoteNew(id)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false for null without scanning. Otherwise an id counts if it is
        /// remote-filtered, local-changed or local-new.
        /// </summary>
        public bool IsEntrySynchronizedOrFiltered(string id) {
            if (id == null) {
                return false;
            }
            if (IsRemoteFiltered(id)) {
                return true;
            }
            if (IsLocalChanged(id) == true) {
                return true;
            }
            if (IsLocalNew(id) == true) {
                return true;
            }
            return false;
        }

        public bool IsRemoteNotChanged(string currentId) {
            foreach (SyncStatistikEntry entry in RemoteListNotChangedEntries) {
                if (entry != null && entry.ID == currentId) {
                    return true;
                }
            }
            return false;
        }

        public bool IsLocalNotChanged(string currentId) {
            foreach (SyncStatistikEntry entry in LocalListNotChanged) {
                if (entry != null && entry.ID == currentId) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Removes only the first matching entry and returns at once, so the foreach never advances
        /// after the list has been modified.
        /// </summary>
        public bool RemoveLocalNotChanged(string currentId) {
            LinkedList<SyncStatistikEntry> notChanged = LocalListNotChanged;
            foreach (SyncStatistikEntry entry in notChanged) {
                if (entry != null && entry.ID == currentId) {
                    notChanged.Remove(entry);
                    return true;
                }
            }
            return false;
        }


    }



}
