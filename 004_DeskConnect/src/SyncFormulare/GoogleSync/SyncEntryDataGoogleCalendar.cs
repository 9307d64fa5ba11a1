using System;
using DeskConnect.basedata;

namespace DeskConnect.SyncFormulare.GoogleSync
{
    /// <summary>
    /// A Google calendar: the account and the chosen calendar (its id in CalendarFolderInfo).
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntryDataGoogleCalendar))]
    public class SyncEntryDataGoogleCalendar : SyncEntryData
    {
        private CalendarFolderInfo _calendarFolderInfo = new CalendarFolderInfo();

        public SyncEntryDataGoogleCalendar()
        {
            SyncContainer.SyncName = "Google Kalender";
            if (SyncTypes.AppointmentSyncType == null)
                SyncTypes.AppointmentSyncType = new SyncTypeData();
        }

        public string User { get; set; }

        public string Password { get; set; }

        public CalendarFolderInfo CalendarFolderInfo
        {
            get { return _calendarFolderInfo; }
            set { _calendarFolderInfo = value; }
        }

        /// <summary>
        /// Key is CalendarId|StoreId|SyncSource, or null without a SyncSource.
        /// </summary>
        public override string GenerateSyncHistoryKey()
        {
            if (SyncSource == null)
            {
                return null;
            }
            return CalendarFolderInfo.EntryId + "|" + CalendarFolderInfo.StoreId + "|" + SyncSource;
        }
    }
}
