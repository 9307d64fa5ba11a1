using System;
using DeskConnect.items.connector.outlook;

namespace DeskConnect
{
    /// <summary>
    /// Schnittstelle für eine SyncEntry aus der dann erstellt werden kann
    /// </summary>
    public interface ISyncEntryEditor
    {
        /// <summary>
        /// Opens creation of a new entry using the given destination settings.
        /// </summary>
        void CallNewEntry(SyncEntrySettings destsettings);
        void CallEdit(SyncEntrySettings se);
        /// <summary>
        /// Selects the item with the given ID and reports whether that succeeded.
        /// </summary>
        bool SelectItem(String id);
    }

}
