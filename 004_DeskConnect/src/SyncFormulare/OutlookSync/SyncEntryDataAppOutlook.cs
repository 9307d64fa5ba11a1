using System;
using System.Xml.Serialization;

namespace DeskConnect.SyncFormulare.OutlookSync
{
    /// <summary>
    /// Die Datenklasse, die die Synchronisationseinstellungen für Outlook speichert.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SyncEntryDataAppOutlook))]
    public class SyncEntryDataAppOutlook : SyncEntryData
    {
        /// <summary>
        /// initialisiert ein neues Datenobjekt
        /// </summary>
        public SyncEntryDataAppOutlook()
        {
            // Only an appointment sync type is created. Tasks are not set up here.
            SyncContainer.SyncName = "Outlook";
            if (SyncTypes.AppointmentSyncType == null)
                SyncTypes.AppointmentSyncType = new SyncTypeData();
        }

        /// <summary>
        /// generiert den Schlüssel, welcher für den Synchronisationshistoriescontainer verwendet wird. Der
        /// Synchhistoriecontainer soll neue Termine von alten Terminen unterscheiden. Hierzu werden die
        /// EntryId und die StoreId des Outlookordners verwendet.
        /// </summary>
        public override string GenerateSyncHistoryKey()
        {
            // Returns null until SyncSource is set. The key depends on the folder's EntryId and
            // StoreId, so choosing another folder starts a separate history.
            if (SyncSource == null)
                return null;
            return CalendarFolderInfo.EntryId + "|" + CalendarFolderInfo.StoreId + "|" + SyncSource;
        }

        private DeskConnect.basedata.CalendarFolderInfo _folder = new DeskConnect.basedata.CalendarFolderInfo();
        /// <summary>
        /// Gibt den zu synchronisierenden Outlookordner an
        /// </summary>
        public DeskConnect.basedata.CalendarFolderInfo CalendarFolderInfo
        {
            get { return _folder; }
            set { _folder = value; }
        }

        /// <summary>
        /// Defaults to the standard profile.
        /// </summary>
        private bool _usedefaultprofile = true;
        /// <summary>
        /// gibt an das das Standardprofile verwendet wird
        /// </summary>
        public bool UseDefaultProfile
        {
            get { return _usedefaultprofile; }
            set { _usedefaultprofile = value; }
        }

        /// <summary>
        /// Gibt an ob die Sicherheitsabfragen bei Outlook ignoriert werden sollen.
        /// </summary>
        public bool DisableSecurityCheck{
            get { return _disablesecuritycheck; }
            set { _disablesecuritycheck = value; }
        }

        /// <summary>
        /// Defaults to true, so the security prompts are ignored unless this is turned off.
        /// </summary>
        private bool _disablesecuritycheck = true;

    }
}
