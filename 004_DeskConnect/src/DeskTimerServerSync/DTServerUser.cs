using System.Collections.Generic;

namespace DeskConnect.DeskTimerServerSync
{
    /// <summary>
    /// One calendar of a Desk-Timer server user that the server entry synchronises; a sub-location
    /// of SyncEntryDataDTServer with its own sync types.
    /// </summary>
    public abstract class DTServerUser : ISyncLocation
    {
        private SyncTypes _syncTypes = new SyncTypes();

        public string Name { get; set; }

        public string Alias { get; set; }

        public SyncTypes SyncTypes
        {
            get { return _syncTypes; }
            set { _syncTypes = value; }
        }

        public ISyncLocation ParentSync { get; set; }

        public List<ISyncLocation> SyncSubLocations
        {
            get { return null; }
        }

        /// <summary>
        /// Whether the user's calendar is synchronised (the switch of its sync type).
        /// </summary>
        public bool Active
        {
            get
            {
                SyncTypeData synctype = SyncTypes.AppointmentSyncType ?? SyncTypes.TodoSyncType;
                return synctype != null && synctype.Active;
            }
        }

        public void CheckIds()
        {
            SyncEntryData.CheckIds(SyncTypes);
        }

        public void DeleteFiles(string basepath)
        {
            SyncTypes.DeleteFiles(basepath);
        }
    }
}
