using System.Resources;
using System.Windows.Forms;
using DeskConnect.synctimer;
using DeskTimer.Utils;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Parts every property form of a sync entry shares.
    /// </summary>
    public static class PropertyFormHelper
    {
        /// <summary>
        /// Adds the "Timer" page with the sync timer settings as the last page.
        /// </summary>
        public static void AddTimerPage(TabControl tabControl)
        {
            TabPage page = new TabPage { Name = "tabPage_syncprop_timer", UseVisualStyleBackColor = true };
            page.Controls.Add(new SyncTimerPropertyPage { Dock = DockStyle.Fill });
            LanguageProperties.GetInstance().localizeControl(page, "synctimer", null);
            tabControl.TabPages.Add(page);
        }

        /// <summary>
        /// Gives every control of the form (the pages of tabControl included) for which the
        /// resources hold a text "name_tt" that text as its tool tip.
        /// </summary>
        public static void initInfoTooltips(Form form, TabControl tabControl, ResourceManager resourceManager, ToolTip toolTip)
        {
            toolTip.ToolTipTitle = resourceManager.GetString("infobox_caption") ?? toolTip.ToolTipTitle;
            SetTooltips(form, resourceManager, toolTip);
        }

        private static void SetTooltips(Control parent, ResourceManager resourceManager, ToolTip toolTip)
        {
            foreach (Control control in parent.Controls)
            {
                string text = resourceManager.GetString(control.Name + "_tt");
                if (text != null)
                    toolTip.SetToolTip(control, text);
                SetTooltips(control, resourceManager, toolTip);
            }
        }
    }
}
