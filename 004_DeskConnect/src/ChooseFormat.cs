/*
 * A dialog that asks which format a sync data file at a given path is in. The constructor
 * localizes the form, puts the item type into label1 and the path into label2, and makes the
 * button matching the file extension the default. The iCal and XML buttons store "ical" or "dtxml"
 * in Choosen and close the form. Cancel, or the timer firing after 30 seconds, closes it with
 * Choosen left null. The caller reads Choosen once the dialog has closed.
 */
using System;
using System.Windows.Forms;

namespace DeskConnect
{
    /// <summary>
    /// Chooses a format to export the specified sync data.
    /// </summary>
    public class ChooseFormat : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_ical;
        private System.Windows.Forms.Button button_xml;
        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Null until the iCal or XML button is pressed, so it stays null after cancel or timeout.
        /// </summary>
        private string _choosen;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFormat));
          this.button_ical = new System.Windows.Forms.Button();
          this.button_xml = new System.Windows.Forms.Button();
          this.button_abbruch = new System.Windows.Forms.Button();
          this.label1 = new System.Windows.Forms.Label();
          this.label2 = new System.Windows.Forms.Label();
          this.timer1 = new System.Windows.Forms.Timer(this.components);
          this.SuspendLayout();
          // 
          // button_ical
          // 
          this.button_ical.Location = new System.Drawing.Point(3, 86);
          this.button_ical.Name = "button_ical";
          this.button_ical.Size = new System.Drawing.Size(106, 23);
          this.button_ical.TabIndex = 0;
          this.button_ical.Text = "ICalendar Format";
          this.button_ical.UseVisualStyleBackColor = true;
          this.button_ical.Click += new System.EventHandler(this.ButtonIcalClick);
          // 
          // button_xml
          // 
          this.button_xml.Location = new System.Drawing.Point(115, 86);
          this.button_xml.Name = "button_xml";
          this.button_xml.Size = new System.Drawing.Size(106, 23);
          this.button_xml.TabIndex = 1;
          this.button_xml.Text = "Desk-Timer Format";
          this.button_xml.UseVisualStyleBackColor = true;
          this.button_xml.Click += new System.EventHandler(this.ButtonXmlClick);
          // 
          // button_abbruch
          // 
          this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.button_abbruch.Location = new System.Drawing.Point(227, 86);
          this.button_abbruch.Name = "button_abbruch";
          this.button_abbruch.Size = new System.Drawing.Size(83, 23);
          this.button_abbruch.TabIndex = 2;
          this.button_abbruch.Text = "Abbruch";
          this.button_abbruch.UseVisualStyleBackColor = true;
          this.button_abbruch.Click += new System.EventHandler(this.ButtonCancelClick);
          // 
          // label1
          // 
          this.label1.Location = new System.Drawing.Point(3, 11);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(307, 43);
          this.label1.TabIndex = 3;
          this.label1.Text = "label1";
          // 
          // label2
          // 
          this.label2.Location = new System.Drawing.Point(3, 63);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(315, 18);
          this.label2.TabIndex = 4;
          this.label2.Text = "label2";
          // 
          // timer1
          // 
          this.timer1.Enabled = true;
          this.timer1.Interval = 30000;
          this.timer1.Tick += new System.EventHandler(this.Timer1Tick);
          // 
          // ChooseFormat
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.button_abbruch;
          this.ClientSize = new System.Drawing.Size(322, 121);
          this.Controls.Add(this.label2);
          this.Controls.Add(this.label1);
          this.Controls.Add(this.button_abbruch);
          this.Controls.Add(this.button_xml);
          this.Controls.Add(this.button_ical);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ChooseFormat";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "ChooseFormat";
          this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates a instance of this form.
        /// </summary>
        /// <param name="synctype">Type of items.</param>
        /// <param name="path">File to import;</param>
        public ChooseFormat(DeskTimer.net.items.SyncEntryType synctype, string path)
        {
            InitializeComponent();

            DeskTimer.Utils.LanguageProperties lprop =
                DeskTimer.Utils.LanguageProperties.GetInstance();

            lprop.localizeForm(this, "chooseformat", null);

            // An Event type looks up "type_0" in the "sprev" section; every other type looks up
            // "type_1".
            string typename = lprop.GetString(
                (synctype == DeskTimer.net.items.SyncEntryType.Event) ? "type_0" : "type_1", "sprev");

            // The localized "label" text is a format string whose {0} receives the type name.
            label1.Text = String.Format(lprop.GetString("label", "chooseformat"), typename);
            label2.Text = path;
            
            // The path is lowered before the check, so "Data.XML" also selects the XML button.
            // Extensions other than .xml and .ics set no AcceptButton, so Enter picks no format.
            if (path.ToLower().EndsWith(".xml"))
            {
                this.AcceptButton = this.button_xml;
                this.button_xml.Focus();
                this.button_xml.Select();
            }
            else if (path.ToLower().EndsWith(".ics"))
            {
                this.AcceptButton = this.button_ical;
                this.button_ical.Focus();
                this.button_ical.Select();
            }
        }

        /// <summary>
        /// The format choosen by the user.
        /// </summary>
        public String Choosen
        {
            // Returns "ical", "dtxml" or null.
            get { return _choosen; }
        }

        /// <summary>
        /// Ical format was choosen.
        /// </summary>
        private void ButtonIcalClick(object sender, EventArgs e)
        {
            this._choosen = "ical";
            this.Close();
        }

        /// <summary>
        /// Desk-Timer xml format was choosen.
        /// </summary>
        private void ButtonXmlClick(object sender, EventArgs e)
        {
            this._choosen = "dtxml";
            this.Close();
        }

        /// <summary>
        /// No format was choosen.
        /// </summary>
        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // The button also carries DialogResult.Cancel, so Escape reaches the same close
            // through CancelButton.
            this._choosen = null;
            this.Close();
        }

        /// <summary>
        /// The window is closed automatically after 30 seconds.
        /// </summary>
        private void Timer1Tick(object sender, EventArgs e)
        {
            // timer1 is enabled in InitializeComponent with a 30000 ms interval, so this runs 30
            // seconds after construction and leaves Choosen null.
            this.Close();
        }
    }
}
