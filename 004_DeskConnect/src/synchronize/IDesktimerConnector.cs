using DeskConnect.items.connector;

namespace DeskConnect.synchronize
{
	/// <summary>
	/// Summary description for IDesktimerConnector.
	/// </summary>
	public interface IDesktimerConnector : IRemoteConnector
	{
		/// <summary>
		/// Adds a desk timer entry built from an entry of the given remote connector and returns
		/// the new entry.
		/// </summary>
		ISyncEntry AddNewEntry(IRemoteConnector remotesync, ISyncEntry syncentryremote);
	}
}
