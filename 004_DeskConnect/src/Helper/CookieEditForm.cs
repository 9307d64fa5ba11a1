using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using DeskConnect.Properties;
using DeskTimer.Utils;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Edits one cookie. Name and value come from and go back to the settings
    /// syncentry_cookie_name and syncentry_cookie_value; OK accepts only a name a cookie can have.
    /// </summary>
    public class CookieEditForm : Form
    {
        private readonly TextBox textBox_name;
        private readonly TextBox textBox_value;

        public CookieEditForm()
        {
            Size = new Size(360, 170);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Label label_name = new Label { Name = "label_name", Location = new Point(10, 15), Size = new Size(80, 20) };
            Label label_value = new Label { Name = "label_value", Location = new Point(10, 45), Size = new Size(80, 20) };
            // Both fields start with the stored values.
            textBox_name = new TextBox { Location = new Point(95, 12), Size = new Size(240, 20), Text = Settings.Default.syncentry_cookie_name };
            textBox_value = new TextBox { Location = new Point(95, 42), Size = new Size(240, 20), Text = Settings.Default.syncentry_cookie_value };
            Button button_okay = new Button { Name = "button_okay", Location = new Point(179, 95), DialogResult = DialogResult.OK };
            Button button_abbruch = new Button { Name = "button_abbruch", Location = new Point(260, 95), DialogResult = DialogResult.Cancel };
            button_okay.Click += ButtonOkayClick;
            Controls.AddRange(new Control[] { label_name, label_value, textBox_name, textBox_value, button_okay, button_abbruch });
            AcceptButton = button_okay;
            CancelButton = button_abbruch;

            // The labels and buttons get their texts here; none are set above.
            LanguageProperties.GetInstance().localizeForm(this, "cookieedit");
        }

        private void ButtonOkayClick(object sender, EventArgs e)
        {
            // Surrounding spaces are removed from the name before it is checked and stored. The
            // value is kept as typed.
            string name = textBox_name.Text.Trim();
            try
            {
                // The Cookie is built only as a check: its constructor throws CookieException for
                // a name or value a cookie cannot have. An empty name skips the check and is
                // stored as is.
                if (name.Length > 0)
                    new Cookie(name, textBox_value.Text);
            }
            catch (CookieException ex)
            {
                MessageBox.Show(this, String.Format(Sprache.cookieedit_error, ex.Message), Sprache.cookieedit_error_title);
                // Overrides the OK result, so the dialog stays open for a correction.
                DialogResult = DialogResult.None;
                return;
            }
            // The settings change in memory only; no Save is called here.
            Settings.Default.syncentry_cookie_name = name;
            Settings.Default.syncentry_cookie_value = textBox_value.Text;
        }
    }
}
