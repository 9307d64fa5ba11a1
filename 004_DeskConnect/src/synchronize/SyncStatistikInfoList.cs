using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace DeskConnect.synchronize
{
    /// <summary>
    /// Lists the entries of the sync preview in three groups: the entries of one kind (changed,
    /// new, ...), those never to be synchronised (black list) and those to be synchronised anyway
    /// (white list). The context menu moves the selected entries between the groups as far as the
    /// lists are enabled; OK writes the groups back into the lists.
    /// </summary>
    public class SyncStatistikInfoList : Form
    {
        private readonly LinkedList<SyncStatistikEntry> _entries;
        private readonly ListView _listView;
        /// <summary>
        /// Index 0 holds the entries of the kind, 1 the black list and 2 the white list. Groups and
        /// menu items share this index.
        /// </summary>
        private readonly ListViewGroup[] _groups = new ListViewGroup[3];
        private readonly ToolStripMenuItem[] _menuItems = new ToolStripMenuItem[3];
        /// <summary>
        /// Set only once Fill has run on Load, so an OK before that cannot clear the lists with an
        /// empty view.
        /// </summary>
        private bool _filled;

        public SyncStatistikInfoList() : this(null)
        {
        }

        public SyncStatistikInfoList(LinkedList<SyncStatistikEntry> entries)
        {
            _entries = entries;
            Size = new Size(460, 360);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            _listView = new ListView
                            {
                                View = View.Details,
                                FullRowSelect = true,
                                HeaderStyle = ColumnHeaderStyle.None,
                                Location = new Point(10, 10),
                                Size = new Size(425, 270),
                                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                                ContextMenuStrip = new ContextMenuStrip()
                            };
            _listView.Columns.Add("", 400);
            for (int i = 0; i < 3; i++)
            {
                _groups[i] = new ListViewGroup();
                _listView.Groups.Add(_groups[i]);
                // Copied on each pass because a delegate capturing i would see 3 after the loop
                // and index past the arrays.
                int group = i;
                _menuItems[i] = new ToolStripMenuItem();
                _menuItems[i].Click += delegate { MoveSelected(group); };
                _listView.ContextMenuStrip.Items.Add(_menuItems[i]);
            }

            Button button_okay = new Button { Text = "OK", Location = new Point(280, 290), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.OK };
            Button button_abbruch = new Button { Text = "Abbrechen", Location = new Point(360, 290), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            button_okay.Click += delegate { TakeOver(); };
            Controls.AddRange(new Control[] { _listView, button_okay, button_abbruch });
            AcceptButton = button_okay;
            CancelButton = button_abbruch;
            // Filled on Load, so the lists and the enabled flags may be set after construction, up
            // to showing the form.
            Load += delegate { Fill(); };
        }

        public ResourceManager ResourceManager
        {
            set
            {
                Text = value.GetString("sprev_infoboxtitle") ?? Text;
                for (int i = 0; i < 3; i++)
                {
                    // A missing key gives an empty header or menu text, unlike the title, which
                    // keeps its previous text.
                    _groups[i].Header = value.GetString("sprev_group" + i) ?? "";
                    _menuItems[i].Text = value.GetString("sprev_menugroup" + i) ?? "";
                }
            }
        }

        public bool BlackListEnabled
        {
            // This only hides the menu item. Entries already in BlackListEntries are still shown
            // in group 1 and written back on OK.
            set { _menuItems[1].Visible = value; }
        }

        public bool WhiteListEnabled
        {
            set { _menuItems[2].Visible = value; }
        }

        public LinkedList<SyncStatistikEntry> BlackListEntries { get; set; }

        public LinkedList<SyncStatistikEntry> WhiteListEntries { get; set; }

        private void Fill()
        {
            AddItems(_entries, 0);
            AddItems(BlackListEntries, 1);
            AddItems(WhiteListEntries, 2);
            _filled = true;
        }

        private void AddItems(IEnumerable<SyncStatistikEntry> entries, int group)
        {
            if (entries == null)
                return;
            foreach (SyncStatistikEntry entry in entries)
            {
                // The entry is kept in Tag so that Refill puts the same objects back into the
                // lists.
                _listView.Items.Add(new ListViewItem(entry.Text, _groups[group]) { Tag = entry });
            }
        }

        private void MoveSelected(int group)
        {
            foreach (ListViewItem item in _listView.SelectedItems)
            {
                // Only the view changes here. The lists are rewritten on OK, so Cancel leaves them
                // as they were.
                item.Group = _groups[group];
            }
        }

        /// <summary>
        /// The given lists are refilled in place; a black or white list that was not given is
        /// created for the entries moved into it.
        /// </summary>
        private void TakeOver()
        {
            if (!_filled)
                return;
            // Runs in the OK click, before the dialog closes. A given list is refilled and
            // returned as it is, so whoever holds it sees the change.
            BlackListEntries = Refill(BlackListEntries, 1);
            WhiteListEntries = Refill(WhiteListEntries, 2);
            // The result is not kept because the field is readonly and a given list is filled in
            // place.
            Refill(_entries, 0);
        }

        private LinkedList<SyncStatistikEntry> Refill(LinkedList<SyncStatistikEntry> list, int group)
        {
            if (list == null)
                list = new LinkedList<SyncStatistikEntry>();
            // Cleared first because the group's items are its whole new content. Each item has one
            // group, so every entry lands in the list of one group only.
            list.Clear();
            foreach (ListViewItem item in _groups[group].Items)
            {
                list.AddLast((SyncStatistikEntry)item.Tag);
            }
            return list;
        }
    }
}
