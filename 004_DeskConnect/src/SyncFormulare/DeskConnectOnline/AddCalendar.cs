/*
 * A dialog that asks for the name of a new calendar. OK copies the text box into CalendarName and
 * closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves the name null.
 */
using System;
using System.Windows.Forms;

namespace DeskConnect.SyncFormulare.DeskConnectOnline
{
	public class AddCalendar : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button_okay;
		private System.Windows.Forms.Button button_abbruch;
		private string calendarname;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCalendar));
          label1 = new System.Windows.Forms.Label();
          textBox1 = new System.Windows.Forms.TextBox();
          button_okay = new System.Windows.Forms.Button();
          button_abbruch = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Location = new System.Drawing.Point(12, 9);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(138, 13);
          this.label1.TabIndex = 0;
          this.label1.Text = "Name des neuen Kalenders";
          // 
          // textBox1
          // 
          this.textBox1.Location = new System.Drawing.Point(15, 34);
          this.textBox1.Name = "textBox1";
          this.textBox1.Size = new System.Drawing.Size(260, 20);
          this.textBox1.TabIndex = 1;
          // 
          // button_okay
          // 
          this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.button_okay.Location = new System.Drawing.Point(106, 74);
          this.button_okay.Name = "button_okay";
          this.button_okay.Size = new System.Drawing.Size(75, 23);
          this.button_okay.TabIndex = 2;
          this.button_okay.Text = "Okay";
          this.button_okay.UseVisualStyleBackColor = true;
          this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
          // 
          // button_abbruch
          // 
          this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.button_abbruch.Location = new System.Drawing.Point(197, 74);
          this.button_abbruch.Name = "button_abbruch";
          this.button_abbruch.Size = new System.Drawing.Size(75, 23);
          this.button_abbruch.TabIndex = 3;
          this.button_abbruch.Text = "Abbruch";
          this.button_abbruch.UseVisualStyleBackColor = true;
          this.button_abbruch.Click += new System.EventHandler(this.button_abbruch_Click);
          // 
          // AddCalendar
          // 
          this.AcceptButton = this.button_okay;
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.button_abbruch;
          this.ClientSize = new System.Drawing.Size(279, 106);
          this.Controls.Add(this.button_abbruch);
          this.Controls.Add(this.button_okay);
          this.Controls.Add(this.textBox1);
          this.Controls.Add(this.label1);
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.Name = "AddCalendar";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "Neuen Kalender hinzufügen";
          this.ResumeLayout(false);
          this.PerformLayout();
        }
		
		public AddCalendar()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}

        /// <summary>
        /// The button's DialogResult.OK becomes the dialog result; the text is stored as typed,
        /// including empty text.
        /// </summary>
        private void button_okay_Click(object sender, EventArgs e)
        {
            calendarname = textBox1.Text;
            Close();
        }

        private void button_abbruch_Click(object sender, EventArgs e)
        {
            // calendarname is not set here, so CalendarName stays null.
            Close();
        }

        /// <summary>
        /// Null unless OK was pressed.
        /// </summary>
        public String CalendarName {
            get { return calendarname; }
        }
	}
}
