using System;

namespace DeskConnect.synchronize
{
    /// <summary>
    /// The sync view of one entry of either side. An entry that stands for one occurrence of a
    /// series keeps the series' id and position as OriginalId and OriginalCount.
    /// </summary>
    public class SyncEntry : ISyncEntry
    {
        public SyncEntry()
        {
            Count = -1;
            OriginalCount = -1;
        }

        public string Id { get; set; }
        public string OriginalId { get; set; }
        public string Name { get; set; }
        public DateTime Changed { get; set; }
        public DateTime EntryStart { get; set; }
        public DateTime EntryEnd { get; set; }
        public int Count { get; set; }
        public int OriginalCount { get; set; }
        public object SourceData { get; set; }

        public bool IsOriginalEntry()
        {
            return OriginalId == null;
        }
    }
}
