namespace DeskConnect.synchronize
{
    partial class KategorieReplaceConditionForm
    {
        /// <summary>
        /// Die NUR Designer-Variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KategorieReplaceConditionForm));
            this.label_searchtext = new System.Windows.Forms.Label();
            this.textBox_searchtext = new System.Windows.Forms.TextBox();
            this.label_zielkategorie = new System.Windows.Forms.Label();
            this.textBox_value = new System.Windows.Forms.TextBox();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.button_okay = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label_searchtext
            // 
            this.label_searchtext.AutoSize = true;
            this.label_searchtext.Location = new System.Drawing.Point(10, 14);
            this.label_searchtext.Name = "label_searchtext";
            this.label_searchtext.Size = new System.Drawing.Size(172, 13);
            this.label_searchtext.TabIndex = 0;
            this.label_searchtext.Text = "zu suchender Text im Terminname:";
            // 
            // textBox_searchtext
            // 
            this.textBox_searchtext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_searchtext.Location = new System.Drawing.Point(12, 30);
            this.textBox_searchtext.Name = "textBox_searchtext";
            this.textBox_searchtext.Size = new System.Drawing.Size(238, 20);
            this.textBox_searchtext.TabIndex = 1;
            // 
            // label_zielkategorie
            // 
            this.label_zielkategorie.AutoSize = true;
            this.label_zielkategorie.Location = new System.Drawing.Point(9, 78);
            this.label_zielkategorie.Name = "label_zielkategorie";
            this.label_zielkategorie.Size = new System.Drawing.Size(146, 13);
            this.label_zielkategorie.TabIndex = 2;
            this.label_zielkategorie.Text = "Folgende Kategorie zuweisen";
            // 
            // textBox_value
            // 
            this.textBox_value.Location = new System.Drawing.Point(11, 94);
            this.textBox_value.Name = "textBox_value";
            this.textBox_value.Size = new System.Drawing.Size(237, 20);
            this.textBox_value.TabIndex = 3;
            // 
            // button_abbruch
            // 
            this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_abbruch.Location = new System.Drawing.Point(174, 129);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(75, 23);
            this.button_abbruch.TabIndex = 4;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            // 
            // button_okay
            // 
            this.button_okay.AutoSize = true;
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(81, 129);
            this.button_okay.Name = "button_okay";
            this.button_okay.Size = new System.Drawing.Size(75, 23);
            this.button_okay.TabIndex = 5;
            this.button_okay.Text = "Okay";
            this.button_okay.UseVisualStyleBackColor = true;
            this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(13, 55);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(141, 17);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = "Alle Termine umwandeln";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // KategorieReplaceConditionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(265, 164);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button_okay);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.textBox_value);
            this.Controls.Add(this.label_zielkategorie);
            this.Controls.Add(this.textBox_searchtext);
            this.Controls.Add(this.label_searchtext);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "KategorieReplaceConditionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kategorieersetzung";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_searchtext;
        private System.Windows.Forms.TextBox textBox_searchtext;
        private System.Windows.Forms.Label label_zielkategorie;
        private System.Windows.Forms.TextBox textBox_value;
        private System.Windows.Forms.Button button_abbruch;
        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
