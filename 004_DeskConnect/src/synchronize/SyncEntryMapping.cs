/*
 * Pairs a local entry's id and change time with the remote entry's id, change time and original
 * id, each side held in its own SyncEntryMappingEntry and exposed through flat properties, while
 * both status values and the no-save flag are stored directly on the mapping.
 */
using System;
using Google.GData.Client;

namespace DeskConnect.synchronize
{
    public class SyncEntryMapping
    {
        #region Internal Vars

        /// <summary>
        /// Both sides are created with the mapping and are readonly, so the setters below change
        /// these objects' fields rather than replacing the objects.
        /// </summary>
        private readonly SyncEntryMappingEntry _lokal = new SyncEntryMappingEntry();
        private readonly SyncEntryMappingEntry _remote = new SyncEntryMappingEntry();

        #endregion

        #region Object to sync/save
        public Boolean IsOriginalEntry()
        {
            // A null or empty remote original id counts as original; any other value, even
            // whitespace, gives false.
            if (String.IsNullOrEmpty(_remote.OriginalId))
                return true;

            return false;
        }

        public String Id
        {
            get { return _lokal.Id; }
            set { _lokal.Id = value; }
        }
        public DateTime Changed
        {
            get { return _lokal.Changed; }
            set { _lokal.Changed = value; }
        }
        public String RemoteId
        {
            get { return _remote.Id; }
            set { _remote.Id = value; }
        }
        public DateTime RemoteChanged
        {
            get { return _remote.Changed; }
            set { _remote.Changed = value; }
        }
        public int RemoteStatus {
        	get;
        	set;
        }
        public int Status {
        	get;
        	set;
        }
        public bool DontSaveEntry {
        	get;
        	set;
        }
        public String RemoteOriginalId
        {
            get { return _remote.OriginalId; }
            set { _remote.OriginalId = value; }
        }
        #endregion

    }
}
