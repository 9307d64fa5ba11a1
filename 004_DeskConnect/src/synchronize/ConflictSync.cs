using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DeskTimer.net.items;

namespace DeskConnect.synchronize
{
    /// <summary>
    /// Asks how to resolve an entry changed on both sides since the last sync: keep the local
    /// one, take the remote one, keep both, or let the later change win; optionally for all
    /// further conflicts of the run.
    /// </summary>
    public class ConflictSync : Form
    {
        /// <summary>
        /// NONE remains when the dialog is closed without pressing one of the buttons.
        /// </summary>
        public enum ButtonPressed
        {
            NONE, USELOCAL, USEREMOTE, USEBOTH, USELASTCHANGED
        }

        private readonly Label label1;
        private readonly Label label_message;
        private readonly Button btn_getlokal;
        private readonly Button btn_remote;
        private readonly Button btn_createboth;
        private readonly Button btn_lastchange;
        private readonly CheckBox checkBoxUseAll;

        public ConflictSync()
        {
            Size = new Size(520, 300);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            TopMost = true;
            PressedButton = ButtonPressed.NONE;

            label1 = new Label { Location = new Point(12, 10), Size = new Size(480, 20), Font = new Font(Font, FontStyle.Bold) };
            label_message = new Label { Location = new Point(12, 35), Size = new Size(480, 90) };
            // The buttons sit 30 pixels apart, from 130 to 220, between the message (ending at
            // 125) and the check box at 250.
            btn_getlokal = AddButton(130, ButtonPressed.USELOCAL);
            btn_remote = AddButton(160, ButtonPressed.USEREMOTE);
            btn_createboth = AddButton(190, ButtonPressed.USEBOTH);
            btn_lastchange = AddButton(220, ButtonPressed.USELASTCHANGED);
            checkBoxUseAll = new CheckBox { Location = new Point(12, 250), Size = new Size(480, 20) };
            // The buttons are already added to Controls by AddButton.
            Controls.AddRange(new Control[] { label1, label_message, checkBoxUseAll });
        }

        public ResourceManager ResourceManager { get; set; }

        public SyncEntryType SyncSyncEntryType { get; set; }

        public ButtonPressed PressedButton { get; private set; }

        /// <summary>
        /// The chosen answer applies to every further conflict of this run.
        /// </summary>
        public bool UseFurther
        {
            get { return checkBoxUseAll.Checked; }
        }

        /// <summary>
        /// Sets the texts for the entry type (appointment or todo) and shows the message.
        /// </summary>
        public void LokalizeDialog(string message, string syncname)
        {
            // Per-type keys get the numeric entry type as a suffix; for example, value 1 gives
            // "syncconflict_title_1".
            string type = "_" + (int)SyncSyncEntryType;
            // The title text is a format string in which {0} takes syncname.
            Text = String.Format(GetText("syncconflict_title" + type, "Konflikt bei der Synchronisierung '{0}'"), syncname);
            // Keys without the type suffix are shared by all entry types.
            label1.Text = GetText("syncconflict_label1", "Beide Seiten wurden geändert");
            label_message.Text = message;
            btn_getlokal.Text = GetText("syncconflict_btn_getlokal" + type, "Lokalen Eintrag behalten");
            btn_remote.Text = GetText("syncconflict_btn_remote" + type, "Entfernten Eintrag übernehmen");
            btn_createboth.Text = GetText("syncconflict_btn_createboth" + type, "Beide Einträge behalten");
            btn_lastchange.Text = GetText("syncconflict_btn_lastchange" + type, "Zuletzt geänderten Eintrag übernehmen");
            checkBoxUseAll.Text = GetText("syncconflict_checkBoxUseAll", "Für alle weiteren Konflikte übernehmen");
        }

        private Button AddButton(int top, ButtonPressed pressed)
        {
            Button button = new Button { Location = new Point(12, top), Size = new Size(480, 25) };
            // Each handler captures its own answer. Setting DialogResult closes the dialog when it
            // is shown modally.
            button.Click += delegate
                                {
                                    PressedButton = pressed;
                                    DialogResult = DialogResult.OK;
                                };
            Controls.Add(button);
            return button;
        }

        private string GetText(string key, string defaultText)
        {
            // The German default is used both without a resource manager and when the key is
            // missing.
            return (ResourceManager == null ? null : ResourceManager.GetString(key)) ?? defaultText;
        }
    }
}
