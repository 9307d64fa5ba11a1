using System;
using DeskConnect.basedata;
using DeskConnect.Properties;

namespace DeskConnect.SyncFormulare.OutlookSync
{
	/// <summary>
	/// Summary description for SyncEntryDataTodoOutlook.
	/// </summary>
	[Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntryDataTodoOutlook))]
	public class SyncEntryDataTodoOutlook : SyncEntryData
	{
		/// <summary>
		/// Starts as an empty instance, so GenerateSyncHistoryKey can read its ids without a null
		/// check unless the setter assigns null.
		/// </summary>
		private CalendarFolderInfo _folder = new CalendarFolderInfo();

		private bool _usedefaultprofile = true;

		public bool UseDefaultProfile
		{
			get	{ return _usedefaultprofile;}
			set	{ _usedefaultprofile = value; }
		}

		private bool _disablesecuritycheck = true;

		public bool DisableSecurityCheck
		{
			get	{ return _disablesecuritycheck; }
			set	{ _disablesecuritycheck = value; }
		}

		public SyncEntryDataTodoOutlook() : base()
		{
			SyncContainer.SyncName = "Outlook";
            if (SyncTypes.TodoSyncType == null)
                SyncTypes.TodoSyncType = new SyncTypeData();
		}

        /// <summary>
        /// Example: EntryId "E", StoreId "S" and SyncSource "X" give "E|S|X". A null id adds
        /// nothing between the separators, and a null source gives null.
        /// </summary>
        public override string GenerateSyncHistoryKey()
        {
            if (SyncSource == null)
            {
                return null;
            }
            return CalendarFolderInfo.EntryId + "|" + CalendarFolderInfo.StoreId + "|" + SyncSource;        
        }

		public CalendarFolderInfo CalendarFolderInfo
		{
			get	{ return _folder; }
			set	{ _folder = value; }
		}
	}
}
