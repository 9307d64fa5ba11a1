/*
 * Contract for a connector to an external store of sync entries, which are read by index or id and
 * converted to or from DeskTimer entries.
 */
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.synchronize;
using System.Collections.Generic;

namespace DeskConnect.items.connector
{
	/// <summary>
	/// Summary description for IRemoteConnector.
	/// </summary>
	public interface IRemoteConnector
	{
		bool InitializeConnect();
		void Disconnect();
		int EntryCount { get; }
		ISyncEntry GetEntry(int nr);
		ISyncEntry GetEntry(string id);
		bool ConvertToDeskTimer(ISyncEntry syncentry, ISyncEntry dtsyncentry);
		/// <summary>
		/// Returns a list, so one DeskTimer entry may yield several remote entries.
		/// </summary>
		List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry syncentry, ISyncEntry dtsyncentry);
		bool IsSyncSupported(ISyncEntry dtsyncentry);
		bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry);
		bool RemoveEntryById(string id);
		bool CheckFilter(ISyncEntry nr);
		string FilterComment { get; }
		void ApplyConversion(ISyncEntry syncentry);

	}
}
