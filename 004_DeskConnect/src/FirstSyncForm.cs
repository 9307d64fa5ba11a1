using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DeskConnect.Properties;
using DeskTimer.Utils;

namespace DeskConnect
{
	/// <summary>
	/// Bietet neue Synchronisierungen zur ersten Ausführung an: welche laufen sollen und wie
	/// (normal in ihrer Richtung, das Ziel aus Desk-Timer neu schreiben, oder Desk-Timer aus der
	/// Quelle neu schreiben). Die erste Ausführung zeigt immer die Vorschau.
	/// </summary>
	public class FirstSyncForm : Form
	{
		private readonly CheckedListBox checkedListBox_synclist;
		private readonly ComboBox comboBox_action;

		public FirstSyncForm(IEnumerable<SyncEntrySettings> entries)
		{
			Text = "DeskConnect";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 280);

			Label label_intro = new Label();
			label_intro.Name = "label_intro";
			label_intro.SetBounds(10, 10, 380, 45);
			Label label_synclist = new Label();
			label_synclist.Name = "label_synclist";
			label_synclist.SetBounds(10, 60, 380, 18);
			checkedListBox_synclist = new CheckedListBox();
			checkedListBox_synclist.CheckOnClick = true;
			checkedListBox_synclist.SetBounds(10, 80, 380, 110);
			foreach (SyncEntrySettings entry in entries)
			{
				checkedListBox_synclist.Items.Add(new ListEntry(entry), true);
			}
			comboBox_action = new ComboBox();
			comboBox_action.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox_action.SetBounds(10, 200, 380, 22);
			comboBox_action.Items.AddRange(new object[] { Sprache.firstsync_doit, Sprache.firstsync_resetdest, Sprache.firstsync_resetsource });
			comboBox_action.SelectedIndex = 0;

			Button button_dosync = new Button();
			button_dosync.Name = "button_dosync";
			button_dosync.SetBounds(110, 240, 130, 26);
			button_dosync.DialogResult = DialogResult.OK;
			Button button_nosync = new Button();
			button_nosync.Name = "button_nosync";
			button_nosync.SetBounds(250, 240, 140, 26);
			button_nosync.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { label_intro, label_synclist, checkedListBox_synclist, comboBox_action, button_dosync, button_nosync });
			AcceptButton = button_dosync;
			CancelButton = button_nosync;

			LanguageProperties.GetInstance().localizeForm(this, "firstsync", null);
		}

		/// <summary>
		/// The checked entries with preview and the chosen direction: UNKNOWN keeps the entry's
		/// own, OUT writes the remote side from Desk-Timer, IN writes Desk-Timer from the remote side.
		/// </summary>
		public List<SyncListEntry> SyncList
		{
			get
			{
				SyncEntryData.SyncTypeEnum[] directions = { SyncEntryData.SyncTypeEnum.UNKNOWN, SyncEntryData.SyncTypeEnum.OUT, SyncEntryData.SyncTypeEnum.IN };
				List<SyncListEntry> list = new List<SyncListEntry>();
				foreach (ListEntry item in checkedListBox_synclist.CheckedItems)
				{
					SyncListEntry e = new SyncListEntry();
					e.SyncEntrySettings = item.Entry;
					e.SyncWithPreview = true;
					e.SyncDirection = directions[comboBox_action.SelectedIndex];
					list.Add(e);
				}
				return list;
			}
		}

		private class ListEntry
		{
			public readonly SyncEntrySettings Entry;

			public ListEntry(SyncEntrySettings entry)
			{
				Entry = entry;
			}

			public override string ToString()
			{
				return Entry.Data.Name;
			}
		}
	}
}
