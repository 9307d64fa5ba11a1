/*
 * Copies the three SyncFilter flags to and from the application's Settings.Default, and defines a
 * plain holder that pairs a tooltip title and text with a WinForms ToolTip.
 */
using System.Windows.Forms;
using DeskConnect.SyncFormulare.filesync;
using DeskConnect.SyncFormulare.web;
using DeskTimer.net.log;
using DeskTimer.net.logging;
using DeskConnect.Helper;
using DeskConnect.InitFormulare;
using DeskConnect.Forms;
using DeskConnect.basedata;
using DeskConnect.items.connector.desktimer;
using DeskConnect.sync;
using DeskConnect.items;

namespace DeskConnect.Helper
{
    public class SyncFilterSettingsTransfer
    {
        /// <summary>
        /// Writes straight into Settings.Default, with Past mapped to syncentry_old; the filter
        /// must not be null, since it is read without a check.
        /// </summary>
        public static void TransferToSettings(DeskConnect.synchronize.SyncFilter syncfilter)
        {
            Properties.Settings sett = Properties.Settings.Default;
            sett.syncentry_old = syncfilter.Past;            
            sett.syncentry_private = syncfilter.Private;
            sett.syncentry_notprivate = syncfilter.NotPrivate;
        }

        /// <summary>
        /// A null filter is returned as null and the settings are not touched; otherwise the same
        /// instance is filled and returned, not a copy.
        /// </summary>
        public static DeskConnect.synchronize.SyncFilter TransferFromSettings(DeskConnect.synchronize.SyncFilter syncfilter)
        {
            if (syncfilter != null)
            {
                Properties.Settings sett = Properties.Settings.Default;
                syncfilter.Past = sett.syncentry_old;                
                syncfilter.Private = sett.syncentry_private;
                syncfilter.NotPrivate = sett.syncentry_notprivate;
            }
            return syncfilter;
        }
    
    }

    /// <summary>
    /// Data holder with public fields and no behaviour of its own.
    /// </summary>
    public class TooltipInfo {
	    public string Title;
	    public string Text;
	    public ToolTip Tooltip;
    }


}
