/*
 * Dialog for editing an alias: the constructor stores the given alias and prefills the text box,
 * and only the Okay handler copies the edited text back into Alias, so callers read Alias after
 * the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace DeskConnect.DeskTimerServerSync
{
    public partial class QueryAlias : Form
    {
        public QueryAlias(String alias)
        {
            InitializeComponent();
            m_alias = alias;
            DeskTimer.Utils.LanguageProperties L = DeskTimer.Utils.LanguageProperties.GetInstance();
            L.localizeForm(this, "queryalias", null);
            // A null alias leaves the text box empty and Alias null unless Okay is clicked.
            if (alias != null)
            {
                textBox_alias.Text = alias;
            }
        }

        private String m_alias;
        /// <summary>
        /// gibt den momentan gesetzten Alias an
        /// </summary>
        public String Alias
        {
            get { return m_alias; }
            set { m_alias = value; }
        }

        private void button_okay_Click(object sender, EventArgs e)
        {
            m_alias = textBox_alias.Text;
            this.Close();
        }

        private void button_abbruch_Click(object sender, EventArgs e)
        {
            // Closing here keeps the previous alias unchanged.
            this.Close();
        }

    }
}
