namespace DeskConnect.DeskTimerServerSync
{
    partial class QueryAlias
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryAlias));
            this.button_okay = new System.Windows.Forms.Button();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.label_alias = new System.Windows.Forms.Label();
            this.textBox_alias = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // button_okay
            // 
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(92, 79);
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
            this.button_abbruch.Location = new System.Drawing.Point(173, 79);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(75, 23);
            this.button_abbruch.TabIndex = 3;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            this.button_abbruch.Click += new System.EventHandler(this.button_abbruch_Click);
            // 
            // label_alias
            // 
            this.label_alias.AutoSize = true;
            this.label_alias.Location = new System.Drawing.Point(18, 15);
            this.label_alias.Name = "label_alias";
            this.label_alias.Size = new System.Drawing.Size(80, 13);
            this.label_alias.TabIndex = 2;
            this.label_alias.Text = "Name des Alias";
            // 
            // textBox_alias
            // 
            this.textBox_alias.Location = new System.Drawing.Point(16, 43);
            this.textBox_alias.Name = "textBox_alias";
            this.textBox_alias.Size = new System.Drawing.Size(232, 20);
            this.textBox_alias.TabIndex = 1;
            // 
            // QueryAlias
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(252, 112);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_alias);
            this.Controls.Add(this.label_alias);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryAlias";
            this.ShowInTaskbar = false;
            this.Text = "Name des Alias ändern";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.Label label_alias;
        private System.Windows.Forms.TextBox textBox_alias;
    }
}
