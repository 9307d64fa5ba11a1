using System;
using DeskConnect.Helper;

namespace DeskConnect.SyncFormulare.UrlSync
{
	/// <summary>
	/// An appointment file (Desk-Timer XML or iCalendar) at an http, https or ftp address.
	/// </summary>
	[Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntryDataAppUrl))]
	public class SyncEntryDataAppUrl : SyncEntryData
	{
		private ConnectionData _connectionData = new ConnectionData();

		public SyncEntryDataAppUrl()
		{
			SyncContainer.SyncName = "Url";
            if (SyncTypes.AppointmentSyncType == null)
                SyncTypes.AppointmentSyncType = new SyncTypeData();
		}

		/// <summary>
		/// Key is Uri|SyncSource, or null while no SyncSource is set.
		/// </summary>
		public override string GenerateSyncHistoryKey()
		{
			if (SyncSource == null)
			{
				return null;
			}
			return ConnectionData.Uri + "|" + SyncSource;
		}

		public ConnectionData ConnectionData
		{
			get { return _connectionData; }
			set { _connectionData = value; }
		}

		/// <summary>
		/// iCalendar ends all-day events a day later than Desk-Timer.
		/// </summary>
		public bool IcalSyncComp { get; set; }

		public bool SyncTimeZoneDeactivated { get; set; }
	}
}
