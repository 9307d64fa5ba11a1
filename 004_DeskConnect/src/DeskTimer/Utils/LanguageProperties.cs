using System;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using log4net;

namespace DeskTimer.Utils
{
    /// <summary>
    /// Class that acts a translator between language ids and actual text
    /// </summary>
    internal class LanguageProperties
    {
        /// <summary>
        /// Created eagerly when the type is first used, so every caller shares one resource manager
        /// and one marking setting.
        /// </summary>
        private static LanguageProperties lang = new LanguageProperties();

        private bool markUnkownResources;
        private ResourceManager manager;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Private constructor
        /// </summary>
        private LanguageProperties()
        {
            // Initial settings
            this.manager = new ResourceManager("DeskConnect.Properties.Sprache", typeof(DeskConnect.MainForm).Assembly);
            // Missing tooltips are marked by default until MarkUnknownResources is set to false.
            this.markUnkownResources = true;
        }

        /// <summary>
        /// entry point for singleton class
        /// </summary>
        /// <returns></returns>
        public static LanguageProperties GetInstance()
        {
            return lang;
        }


        /// <summary>
        /// localize all controls of a entire window
        /// </summary>
        /// <param name="form">the window from which the controls are localized</param>
        /// <param name="prefix">the name of the window used as namespace </param>
        public void localizeForm(Form form, String prefix, ToolTip tooltip = null)
        {
            // localize window title
            form.Text = this.manager.GetString(prefix + "_title");

            // Only direct children are visited here; nesting is handled by localizeControl
            // recursing into containers.
            Control.ControlCollection controls = form.Controls;
            foreach (Control c in controls)
            {
                this.localizeControl(c, prefix, tooltip);
            }
        }

        /// <summary>
        /// localize a special control
        /// </summary>
        /// <param name="c">the control to localize</param>
        /// <param name="prefix">the namespace</param>
        public void localizeControl(Control c, String prefix, ToolTip tooltip)
        {

            if (c is TabControl)
            {
                System.Windows.Forms.TabControl tc = (System.Windows.Forms.TabControl)c;
                Control.ControlCollection tabControls = tc.Controls;

                foreach (Control subC in tabControls)
                {
                    localizeControl(subC, prefix, tooltip);
                }

            }
            else if (c is MenuStrip)
            {
                MenuStrip ms = (MenuStrip)c;
                int num = ms.Items.Count;

                if (num > 0)
                {
                    foreach (ToolStripItem item in ms.Items)
                    {
                        // Only menu items are localized; other items placed on a menu strip keep
                        // their designer text.
                        if (item is ToolStripMenuItem)
                        {
                            this.localizeMenuItem(item as ToolStripMenuItem, prefix, tooltip);
                        }
                    }
                }
            }
            else if (c is UserControl)
            {
                UserControl uc = (UserControl)c;
                Control.ControlCollection uControls = uc.Controls;

                foreach (Control subC in uControls)
                {
                    localizeControl(subC, prefix, tooltip);
                }
            }
            else if (c is GroupBox)
            {
                GroupBox gb = (GroupBox)c;
                Control.ControlCollection groupControls = gb.Controls;
                // A group box gets its own caption before its children are visited, unlike a tab
                // control, which only passes on to its pages.
                localizeControlText(c, prefix, tooltip);

                foreach (Control subC in groupControls)
                {
                    localizeControl(subC, prefix, tooltip);
                }
            }
            else if (c is TabPage)
            {
                localizeControlText(c, prefix, tooltip);
                TabPage tbPage = (TabPage)c;
                Control.ControlCollection tabControls = tbPage.Controls;
                foreach (Control subC in tabControls)
                {
                    localizeControl(subC, prefix, tooltip);
                }
            }
            else if (c is ToolStrip && !(c is StatusStrip))
            {
                // The strip's own text is set as well as the text of each item; items are not
                // searched for drop-down children here.
                localizeControlText(c, prefix, tooltip);
                ToolStrip toolStrip = (ToolStrip)c;
                ToolStripItemCollection items = toolStrip.Items;

                foreach (ToolStripItem item in items)
                {
                    localizeItemText(item, prefix, tooltip);
                }
            }
            else if (c is ListView)
            {
                ListView listView = (ListView)c;
                ListView.ColumnHeaderCollection columns = listView.Columns;
                int i = 0;

                foreach (ColumnHeader column in columns)
                {
                    // Column keys are built from the list's name and the column's position, for
                    // example "timers_col0", "timers_col1"; reordering columns in the designer
                    // changes which text each one gets.
                    column.Text = GetString(listView.Name + "_col" + i, prefix);
                    i++;
                }
            }
            else if (c is TextBox)
            {
                // do not localize textboxes
                return;
            }
            else if (c is StatusStrip)
            {
                // do not localize Statusstripes
                return;
            }
            else if (c is DateTimePicker)
            {
                return;
            }
            else if (c is NumericUpDown)
            {
                return;
            }
            else if (c is ComboBox)
            {
                return;
            }
            else if (c is ProgressBar)
            {
                return;
            }
            else 
            {
                localizeControlText(c, prefix, tooltip);
            }
        }

        private void localizeControlText(Control c, String prefix, ToolTip tooltip)
        {
            // Text and accessible description come from the same key, so both become null when no
            // entry exists in the form's namespace or in "global_".
            c.Text = this.GetString(c.Name, prefix);
            c.AccessibleDescription = this.GetString(c.Name, prefix);
            if (tooltip != null)
            {
                // The tooltip is set even when the lookup returns null, which clears any tooltip
                // already assigned to the control.
                tooltip.SetToolTip(c, this.GetTooltip(c.Name, prefix));
            }
            
        }

        private void localizeItemText(ToolStripItem item, String prefix, ToolTip tooltip)
        {
            item.Text = this.GetString(item.Name, prefix);
            item.AccessibleDescription = this.GetString(item.Name, prefix);
            if (tooltip != null)
            {
                // Item tooltips are only changed when a ToolTip is supplied, although items carry
                // their own tooltip text and do not use that component.
                item.ToolTipText = this.GetTooltip(item.Name, prefix);
            }
        }


        private void localizeMenuItem(ToolStripMenuItem item, String prefix, ToolTip tooltip)
        {
            localizeItemText(item, prefix, tooltip);
            if (item.DropDownItems.Count > 0)
            {

                foreach (ToolStripItem dropItem in item.DropDownItems)
                {

                    // Separators and other non-menu items in a drop-down are skipped, since only
                    // menu items are localized.
                    if (dropItem is ToolStripMenuItem)
                    {

                        this.localizeMenuItem(dropItem as ToolStripMenuItem, prefix, tooltip);

                    }
                }
            }
        }

        /// <summary>
        /// gets the language string for the associated id
        /// </summary>
        /// <param name="name">the name of the control</param>
        /// <returns>language string</returns>
        public String GetString(String name)
        {
            return this.manager.GetString(name);
        }

        /// <summary>
        /// Gets the language string for the associated id from a given namespace. 
        ///  if no string for the specified path is found than it is tried to access a fallback namespace "global_"
        /// </summary>
        /// <param name="name">the name of the control</param>
        /// <param name="prefix">the namespace</param>
        /// <returns>language string</returns>
        public String GetString(String name, String prefix)
        {
            // The form's own key, such as "prefix_name", wins; the "global_" key is only consulted
            // when that lookup returns null, and null is returned if both are missing.
            String ret = this.manager.GetString((prefix + "_") + name);

            if (ret == null)
            {
                ret = this.manager.GetString("global_" + name);
            }
            return ret;
        }

        /// <summary>
        /// Gets the language string for the associated id.
        /// </summary>
        /// <param name="name">the name of the control + '_tt' suffix</param>
        /// <returns>language string</returns>
        public String GetTooltip(String name)
        {
            String text = this.manager.GetString(name + "_tt");
            // Only this overload marks missing tooltips; the prefixed overload returns null
            // instead, so MarkUnknownResources has no effect on forms localized through
            // localizeForm.
            if (this.markUnkownResources && text == null)
            {
                text = "nicht definiert: " + name + "_tt";
            }
            return text;
        }

        /// <summary>
        /// Gets the language string for the associated id from the given namespace
        /// if no string for the specified path is found than it is tried to access a fallback namespace "global_"
        /// </summary>
        /// <param name="name">the name of the control + '_tt' suffix</param>
        /// <returns>language string</returns>
        public String GetTooltip(String name, String prefix)
        {
            // Same two-step lookup as GetString(name, prefix), with "_tt" appended to both keys.
            String text = this.manager.GetString(prefix + "_" + name + "_tt");
            if (text == null)
            {
                text = this.manager.GetString("global_" + name + "_tt");
            }
            return text;
        }
        
        /// <summary>
        ///  Gets or sets whether unknown resources are marked as unknown in the messages
        /// </summary>
        public bool MarkUnknownResources
        {
            get
            {
                return this.markUnkownResources;
            }
            set
            {
                this.markUnkownResources = value;
            }
        }
    }
}
