using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace DeskConnect.synchronize
{
    /// <summary>
    /// Shows a text of the sync preview, e.g. the names of the conflicting entries.
    /// </summary>
    public class SyncStatistikInfo : Form
    {
        private readonly Label label_info;
        private readonly TextBox textBox_info;
        private readonly Button button_okay;

        public SyncStatistikInfo()
        {
            Size = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            label_info = new Label { Location = new Point(10, 10), Size = new Size(385, 20) };
            // Anchored on all sides so the text grows with the sizable window, while the label
            // above keeps its width.
            textBox_info = new TextBox
                               {
                                   Multiline = true,
                                   ReadOnly = true,
                                   ScrollBars = ScrollBars.Vertical,
                                   Location = new Point(10, 35),
                                   Size = new Size(385, 185),
                                   Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                               };
            // Its DialogResult closes a modal dialog on click, and the bottom-right anchoring
            // keeps it in the corner when the window is resized.
            button_okay = new Button { Location = new Point(320, 230), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.OK, Text = "OK" };
            Controls.AddRange(new Control[] { label_info, textBox_info, button_okay });
            AcceptButton = button_okay;
        }

        public ResourceManager ResourceManager
        {
            set
            {
                // A key missing from the resources keeps the text set in the constructor. A null
                // ResourceManager throws here.
                Text = value.GetString("sprev_infoboxtitle") ?? Text;
                label_info.Text = value.GetString("sprev_infoboxlabel") ?? label_info.Text;
                button_okay.Text = value.GetString("sprev_infoboxokay") ?? button_okay.Text;
            }
        }

        public string InfoText
        {
            set { textBox_info.Text = value; }
        }
    }
}
