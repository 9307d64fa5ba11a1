/*
 * Contract for a named sync location with SyncTypes; locations can form a tree, because each one
 * lists its sub-locations and exposes its parent.
 */
using System.Collections.Generic;
using System.Windows;
using DeskConnect.connectors.google;
using Google.GData.Calendar;
using DeskConnect.basedata;

namespace DeskConnect
{
    public interface ISyncLocation
    {
        string Name
        {
            get;
            set;
        }
        SyncTypes SyncTypes
        {
            get;
            set;
        }

        List<ISyncLocation> SyncSubLocations
        {
            get;
        }

        ISyncLocation ParentSync
        {
            get;
        }

        void CheckIds();
    }

}
