using System;
using System.IO;

namespace DeskConnect.synchronize
{
    public interface ISyncEntryState
    {
        long Length { get; }
        DateTime LastSyncDate { get; }
        bool HasChanged(SyncEntryState stored);
    }

    /// <summary>
    /// The length and the time of last change of one side of a sync, kept in the history to tell
    /// whether that side changed since the last sync.
    /// </summary>
    public class SyncEntryState : ISyncEntryState
    {
        public SyncEntryState()
        {
            LastSyncDate = DateTime.MinValue;
        }

        /// <summary>
        /// The state of a file as it is now.
        /// </summary>
        public SyncEntryState(string filePath)
        {
            FileInfo info = new FileInfo(filePath);
            Length = info.Length;
            LastSyncDate = info.LastWriteTime;
        }

        public long Length { get; set; }

        public DateTime LastSyncDate { get; set; }

        /// <summary>
        /// True without a stored state or when length or time differ. Times are compared to the
        /// second, since the history keeps no more.
        /// </summary>
        public bool HasChanged(SyncEntryState stored)
        {
            if (stored == null)
                return true;
            return Length != stored.Length || Truncate(LastSyncDate) != Truncate(stored.LastSyncDate);
        }

        public void Create(ISyncEntryState source)
        {
            Length = source.Length;
            LastSyncDate = source.LastSyncDate;
        }

        private static DateTime Truncate(DateTime date)
        {
            return date.AddTicks(-(date.Ticks % TimeSpan.TicksPerSecond));
        }
    }
}
