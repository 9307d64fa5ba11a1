using System;

namespace DeskConnect.synctimer
{
    /// <summary>
    /// When an entry synchronises by itself: at startup (at most every SyncIntervallStartup days),
    /// in the background at a time of day or every SyncIntervall minutes, after a change in
    /// Desk-Timer, and as part of the default sync. SyncTimerDataHelper stores it.
    /// </summary>
    public class SyncTimerData
    {
        public bool IsSyncOnStartup { get; set; }
        public int SyncIntervallStartup { get; set; }
        public bool IsBackgroundSync { get; set; }
        public bool IsSyncTime { get; set; }
        public DateTime SyncTime { get; set; }
        public bool IsSyncIntervall { get; set; }
        public int SyncIntervall { get; set; }
        public bool IsDTUpdateSync { get; set; }
        public bool IsDefaultSync { get; set; }
        public DateTime NextAutoSync { get; set; }
    }
}
