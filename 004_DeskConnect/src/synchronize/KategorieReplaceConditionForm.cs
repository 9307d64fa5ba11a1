/*
 * Edits a KategorieReplaceCondition in a dialog: the constructor copies the given condition (or a
 * new one) into the text boxes, and ticking the checkbox disables the search text field. On Okay
 * the fields are written back, with Name set to null when the checkbox is ticked, and the caller
 * reads the result through the KategorieReplaceCondition property.
 */
using System;
using System.Windows.Forms;

namespace DeskConnect.synchronize
{
    public partial class KategorieReplaceConditionForm : Form
    {
        private KategorieReplaceCondition m_kategorieReplaceCondition;

        public KategorieReplaceCondition KategorieReplaceCondition
        {
            get { return m_kategorieReplaceCondition; }
        }

        public KategorieReplaceConditionForm(KategorieReplaceCondition p_kategorieReplaceCondition)
        {
            InitializeComponent();

            if (p_kategorieReplaceCondition == null)
            {
                m_kategorieReplaceCondition = new KategorieReplaceCondition();
            }else{
                m_kategorieReplaceCondition = p_kategorieReplaceCondition.Clone();
            }

            textBox_searchtext.Text = m_kategorieReplaceCondition.Name;
            // A null or empty Name opens the dialog with the checkbox already ticked.
            if (m_kategorieReplaceCondition.Name == null || m_kategorieReplaceCondition.Name.Length == 0)
            {
                checkBox1.Checked = true;
            }

            textBox_value.Text = m_kategorieReplaceCondition.Value;

            setFelder();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            setFelder();
        }

        private void setFelder() {
            bool isChecked = checkBox1.Checked;

            textBox_searchtext.Enabled = !isChecked;

            // While the box is ticked, Name holds an empty string, and button_okay_Click then
            // replaces it with null.
            if (isChecked)
            {
                m_kategorieReplaceCondition.Name = "";
            }
        }

        private void button_okay_Click(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                m_kategorieReplaceCondition.Name = null;
            }
            else {
                m_kategorieReplaceCondition.Name = textBox_searchtext.Text;
            }
            // Value is written whether or not the checkbox is ticked.
            m_kategorieReplaceCondition.Value = textBox_value.Text;

            Close();
        }
    }
}
