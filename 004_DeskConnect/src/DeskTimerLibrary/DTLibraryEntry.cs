using System;

namespace DeskConnect.DeskTimerLibrary
{
    /// <summary>
    /// Contains a entry of a Desk-Timer library file.
    /// </summary>
    public class DTLibraryEntry
    {
        /// <summary>
        /// No setter checks or normalises its value, so every text field may be null or empty as
        /// read from the library file.
        /// </summary>
        private string m_Id;
        private string m_Name;
        private string m_Alias;
        private string m_Url;
        private string m_User;
        private string m_Password;
        /// <summary>
        /// Copied only into event (app url) sync entries; to-do entries take no such flag.
        /// </summary>
        private bool m_IcalSyncComp;
        private string m_Description;
        private string m_Author;
        /// <summary>
        /// DateTime.MinValue, the default, means the entry has no date; the library list shows "--"
        /// for it.
        /// </summary>
        private DateTime m_Changed;
        private string m_Category;

        /// <summary>
        /// Event becomes an app url sync entry with list image 0; every other value is treated as a
        /// to-do url entry with image 1.
        /// </summary>
        private DeskTimer.net.items.SyncEntryType _mSyncSyncEntryType;

        /// <summary>
        /// The type of the entry.
        /// </summary>
        public DeskTimer.net.items.SyncEntryType SyncSyncEntryType
        {
            get { return _mSyncSyncEntryType; }
            set { _mSyncSyncEntryType = value; }
        }

        /// <summary>
        /// The ID of the entry.
        /// </summary>
        public String Id
        {
            // Matched with ContainsSyncId against the configured sync settings: a match greys the
            // library row and turns applying into opening the existing entry.
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// Name of the entry.
        /// </summary>
        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Alias of the entry.
        /// </summary>
        public String Alias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }

        /// <summary>
        /// The connection url.
        /// </summary>
        public String Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        /// <summary>
        /// The user used for login.
        /// </summary>
        public String User
        {
            get { return m_User; }
            set { m_User = value; }
        }

        /// <summary>
        /// The password used for login.
        /// </summary>
        public String Password
        {
            // Copied unchanged into the connection data of the new sync entry.
            get { return m_Password; }
            set { m_Password = value; }
        }

        /// <summary>
        /// Describes if all iCal files must be completed.
        /// </summary>
        public bool IcalSyncComp
        {
            get { return m_IcalSyncComp; }
            set { m_IcalSyncComp = value; }
        }

        /// <summary>
        /// The description of this entry.
        /// </summary>
        public String Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// The author of this entry.
        /// </summary>
        public String Author
        {
            get { return m_Author; }
            set { m_Author = value; }
        }

        /// <summary>
        /// Date of the last modification.
        /// </summary>
        public DateTime Changed
        {
            get { return m_Changed; }
            set { m_Changed = value; }
        }

        /// <summary>
        /// The category where this entry belongs to.
        /// </summary>
        public String Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }
    }
}
