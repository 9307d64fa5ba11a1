using System;
using DeskConnect.Helper;

namespace DeskConnect.SyncFormulare.UrlSync
{
	/// <summary>
	/// Summary description for SyncEntryDataUrl.
	/// </summary>
	[Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SyncEntryDataTodoUrl))]
	public class SyncEntryDataTodoUrl : SyncEntryData
	{
		private ConnectionData _connectionData = new ConnectionData();

		public SyncEntryDataTodoUrl() : base()
		{
			SyncContainer.SyncName = "Url";
            if (SyncTypes.TodoSyncType == null)
                SyncTypes.TodoSyncType = new SyncTypeData();
		}

		/// <summary>
		/// Example: Uri "U" and SyncSource "A" give "U|A"; with no source the key is null.
		/// </summary>
		public override string GenerateSyncHistoryKey()
		{
			if (SyncSource == null)
			{
				return null;
			}
			else
			{
				return this.ConnectionData.Uri + "|" + this.SyncSource;
			}

		}

        	public ConnectionData ConnectionData
		{
			get	{ return _connectionData; }
			set	{ _connectionData = value; }
		}
	}
}
