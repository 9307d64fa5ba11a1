using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.google.calendar;

namespace DeskConnect
{
    /// <summary>
    /// Holds a sync entry with its own preview, auto-sync and direction options. The setters do no
    /// checks.
    /// </summary>
    public class SyncListEntry
    {
        private SyncEntrySettings syncEntrySetting;
        private bool syncwithPreview;
        private bool autoSync;
        private SyncEntryData.SyncTypeEnum syncdirection;

        public SyncEntrySettings SyncEntrySettings
        {
            get { return syncEntrySetting; }
            set { syncEntrySetting = value; }
        }

        public bool SyncWithPreview
        {
            get { return syncwithPreview; }
            set { syncwithPreview = value; }
        }

        public bool AutoSync
        {
            get { return autoSync; }
            set { autoSync = value; }
        }

        public SyncEntryData.SyncTypeEnum SyncDirection
        {
            get { return syncdirection; }
            set { syncdirection = value; }
        }
    }
}
