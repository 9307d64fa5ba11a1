/*
 * Dialog for editing a connection's URL, user, password, secure-connection flag and cookie list.
 * The text boxes and the checkbox are bound to Properties.Settings.Default, so edits go straight
 * into the settings. The cookie list is different: it is copied into the list view on Load and
 * written back only when Okay is clicked. Adding or editing a cookie passes the name and value to
 * CookieEditForm through the settings fields syncentry_cookie_name and syncentry_cookie_value.
 * enableButtons checks the URL after construction and each time the URL box loses focus, and turns
 * the Okay button, the save-connection checkbox and the cookie tab on or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using DeskTimer.Utils;

namespace DeskConnect.Helper
{
    public class ConnectionDataPropertyForm :Form
    {
        private IContainer components;

        #region Forms-Init

        /// <summary>
        /// The bindings use OnPropertyChanged, so each keystroke updates the settings at once, even
        /// if the dialog is then closed with Abbruch.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionDataPropertyForm));
            this.label_url = new System.Windows.Forms.Label();
            this.label_user = new System.Windows.Forms.Label();
            this.label_password = new System.Windows.Forms.Label();
            this.groupBox_userauth = new System.Windows.Forms.GroupBox();
            this.textBox_password = new System.Windows.Forms.TextBox();
            this.textBox_user = new System.Windows.Forms.TextBox();
            this.groupBox_cookies = new System.Windows.Forms.GroupBox();
            this.button_edit = new System.Windows.Forms.Button();
            this.button_delete = new System.Windows.Forms.Button();
            this.button_add = new System.Windows.Forms.Button();
            this.listView_cookies = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_value = new System.Windows.Forms.ColumnHeader();
            this.button_okay = new System.Windows.Forms.Button();
            this.button_abbruch = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage_common = new System.Windows.Forms.TabPage();
            this.checkBox_saveconnection = new System.Windows.Forms.CheckBox();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.tabPage_cookies = new System.Windows.Forms.TabPage();
            this.groupBox_userauth.SuspendLayout();
            this.groupBox_cookies.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage_common.SuspendLayout();
            this.tabPage_cookies.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_url
            // 
            this.label_url.AutoSize = true;
            this.label_url.Location = new System.Drawing.Point(6, 10);
            this.label_url.Name = "label_url";
            this.label_url.Size = new System.Drawing.Size(20, 13);
            this.label_url.TabIndex = 1;
            this.label_url.Text = "Url";
            // 
            // label_user
            // 
            this.label_user.AutoSize = true;
            this.label_user.Location = new System.Drawing.Point(5, 17);
            this.label_user.Name = "label_user";
            this.label_user.Size = new System.Drawing.Size(49, 13);
            this.label_user.TabIndex = 6;
            this.label_user.Text = "Benutzer";
            // 
            // label_password
            // 
            this.label_password.AutoSize = true;
            this.label_password.Location = new System.Drawing.Point(5, 69);
            this.label_password.Name = "label_password";
            this.label_password.Size = new System.Drawing.Size(50, 13);
            this.label_password.TabIndex = 8;
            this.label_password.Text = "Passwort";
            // 
            // groupBox_userauth
            // 
            this.groupBox_userauth.Controls.Add(this.textBox_password);
            this.groupBox_userauth.Controls.Add(this.label_password);
            this.groupBox_userauth.Controls.Add(this.textBox_user);
            this.groupBox_userauth.Controls.Add(this.label_user);
            this.groupBox_userauth.Location = new System.Drawing.Point(12, 93);
            this.groupBox_userauth.Name = "groupBox_userauth";
            this.groupBox_userauth.Size = new System.Drawing.Size(250, 118);
            this.groupBox_userauth.TabIndex = 5;
            this.groupBox_userauth.TabStop = false;
            this.groupBox_userauth.Text = "Benutzerauthentifzierung";
            // 
            // textBox_password
            // 
            this.textBox_password.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_cpwd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_password.Location = new System.Drawing.Point(6, 85);
            this.textBox_password.Name = "textBox_password";
            this.textBox_password.Size = new System.Drawing.Size(231, 20);
            this.textBox_password.TabIndex = 9;
            this.textBox_password.Text = global::DeskConnect.Properties.Settings.Default.syncentry_cpwd;
            this.textBox_password.UseSystemPasswordChar = true;
            // 
            // textBox_user
            // 
            this.textBox_user.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_cuser", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_user.Location = new System.Drawing.Point(8, 33);
            this.textBox_user.Name = "textBox_user";
            this.textBox_user.Size = new System.Drawing.Size(229, 20);
            this.textBox_user.TabIndex = 7;
            this.textBox_user.Text = global::DeskConnect.Properties.Settings.Default.syncentry_cuser;
            // 
            // groupBox_cookies
            // 
            this.groupBox_cookies.Controls.Add(this.button_edit);
            this.groupBox_cookies.Controls.Add(this.button_delete);
            this.groupBox_cookies.Controls.Add(this.button_add);
            this.groupBox_cookies.Controls.Add(this.listView_cookies);
            this.groupBox_cookies.Location = new System.Drawing.Point(3, 6);
            this.groupBox_cookies.Name = "groupBox_cookies";
            this.groupBox_cookies.Size = new System.Drawing.Size(249, 125);
            this.groupBox_cookies.TabIndex = 10;
            this.groupBox_cookies.TabStop = false;
            this.groupBox_cookies.Text = "Cookies";
            // 
            // button_edit
            // 
            this.button_edit.Location = new System.Drawing.Point(91, 94);
            this.button_edit.Name = "button_edit";
            this.button_edit.Size = new System.Drawing.Size(75, 23);
            this.button_edit.TabIndex = 14;
            this.button_edit.Text = "Edit";
            this.button_edit.UseVisualStyleBackColor = true;
            this.button_edit.Click += new System.EventHandler(this.button_edit_Click);
            // 
            // button_delete
            // 
            this.button_delete.Location = new System.Drawing.Point(172, 94);
            this.button_delete.Name = "button_delete";
            this.button_delete.Size = new System.Drawing.Size(75, 23);
            this.button_delete.TabIndex = 13;
            this.button_delete.Text = "Delete";
            this.button_delete.UseVisualStyleBackColor = true;
            this.button_delete.Click += new System.EventHandler(this.button_delete_Click);
            // 
            // button_add
            // 
            this.button_add.Location = new System.Drawing.Point(10, 94);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(75, 23);
            this.button_add.TabIndex = 12;
            this.button_add.Text = "Add";
            this.button_add.UseVisualStyleBackColor = true;
            this.button_add.Click += new System.EventHandler(this.button_add_Click);
            // 
            // listView_cookies
            // 
            this.listView_cookies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_name,
            this.columnHeader_value});
            this.listView_cookies.FullRowSelect = true;
            this.listView_cookies.LabelEdit = true;
            this.listView_cookies.Location = new System.Drawing.Point(10, 18);
            this.listView_cookies.MultiSelect = false;
            this.listView_cookies.Name = "listView_cookies";
            this.listView_cookies.Size = new System.Drawing.Size(237, 70);
            this.listView_cookies.TabIndex = 11;
            this.listView_cookies.UseCompatibleStateImageBehavior = false;
            this.listView_cookies.View = System.Windows.Forms.View.Details;
            this.listView_cookies.DoubleClick += new System.EventHandler(this.listView_cookies_DoubleClick);
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Text = "Name";
            this.columnHeader_name.Width = 110;
            // 
            // columnHeader_value
            // 
            this.columnHeader_value.Text = "Wert";
            this.columnHeader_value.Width = 110;
            // 
            // button_okay
            // 
            this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_okay.Location = new System.Drawing.Point(116, 251);
            this.button_okay.Name = "button_okay";
            this.button_okay.Size = new System.Drawing.Size(75, 23);
            this.button_okay.TabIndex = 12;
            this.button_okay.Text = "Okay";
            this.button_okay.UseVisualStyleBackColor = true;
            this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
            // 
            // button_abbruch
            // 
            this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_abbruch.Location = new System.Drawing.Point(206, 251);
            this.button_abbruch.Name = "button_abbruch";
            this.button_abbruch.Size = new System.Drawing.Size(75, 23);
            this.button_abbruch.TabIndex = 13;
            this.button_abbruch.Text = "Abbruch";
            this.button_abbruch.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage_common);
            this.tabControl.Controls.Add(this.tabPage_cookies);
            this.tabControl.Location = new System.Drawing.Point(6, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(275, 243);
            this.tabControl.TabIndex = 14;
            // 
            // tabPage_common
            // 
            this.tabPage_common.Controls.Add(this.checkBox_saveconnection);
            this.tabPage_common.Controls.Add(this.label_url);
            this.tabPage_common.Controls.Add(this.textBox_url);
            this.tabPage_common.Controls.Add(this.groupBox_userauth);
            this.tabPage_common.Location = new System.Drawing.Point(4, 22);
            this.tabPage_common.Name = "tabPage_common";
            this.tabPage_common.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_common.Size = new System.Drawing.Size(267, 217);
            this.tabPage_common.TabIndex = 0;
            this.tabPage_common.Text = "Allgemein";
            this.tabPage_common.UseVisualStyleBackColor = true;
            // 
            // checkBox_saveconnection
            // 
            this.checkBox_saveconnection.AutoSize = true;
            this.checkBox_saveconnection.Checked = global::DeskConnect.Properties.Settings.Default.syncentry_csaveconnection;
            this.checkBox_saveconnection.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::DeskConnect.Properties.Settings.Default, "syncentry_csaveconnection", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBox_saveconnection.Location = new System.Drawing.Point(12, 60);
            this.checkBox_saveconnection.Name = "checkBox_saveconnection";
            this.checkBox_saveconnection.Size = new System.Drawing.Size(132, 17);
            this.checkBox_saveconnection.TabIndex = 6;
            this.checkBox_saveconnection.Text = "gesicherte Verbindung";
            this.checkBox_saveconnection.UseVisualStyleBackColor = true;
            // 
            // textBox_url
            // 
            this.textBox_url.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::DeskConnect.Properties.Settings.Default, "syncentry_curl", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox_url.Location = new System.Drawing.Point(11, 30);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.Size = new System.Drawing.Size(247, 20);
            this.textBox_url.TabIndex = 2;
            this.textBox_url.Text = global::DeskConnect.Properties.Settings.Default.syncentry_curl;
            this.textBox_url.Leave += new System.EventHandler(this.textBox_url_Leave);
            // 
            // tabPage_cookies
            // 
            this.tabPage_cookies.Controls.Add(this.groupBox_cookies);
            this.tabPage_cookies.Location = new System.Drawing.Point(4, 22);
            this.tabPage_cookies.Name = "tabPage_cookies";
            this.tabPage_cookies.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_cookies.Size = new System.Drawing.Size(267, 217);
            this.tabPage_cookies.TabIndex = 1;
            this.tabPage_cookies.Text = "Cookies";
            this.tabPage_cookies.UseVisualStyleBackColor = true;
            // 
            // ConnectionDataPropertyForm
            // 
            this.AcceptButton = this.button_okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.button_abbruch;
            this.ClientSize = new System.Drawing.Size(284, 279);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.button_abbruch);
            this.Controls.Add(this.button_okay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionDataPropertyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ConnectionDataPropertyForm";
            this.Load += new System.EventHandler(this.ConnectionDataPropertyForm_Load);
            this.groupBox_userauth.ResumeLayout(false);
            this.groupBox_userauth.PerformLayout();
            this.groupBox_cookies.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPage_common.ResumeLayout(false);
            this.tabPage_common.PerformLayout();
            this.tabPage_cookies.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Disposes the designer container only when called from Dispose() rather than a finalizer,
        /// then lets Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Label label_url;
        private TextBox textBox_url;
        private Label label_user;
        private TextBox textBox_user;
        private Label label_password;
        private TextBox textBox_password;
        private GroupBox groupBox_userauth;
        private GroupBox groupBox_cookies;
        private Button button_okay;
        private Button button_abbruch;
        private ListView listView_cookies;
        private ColumnHeader columnHeader_name;
        private ColumnHeader columnHeader_value;
        private Button button_delete;
        private Button button_add;
        private Button button_edit;
        private TabControl tabControl;
        private TabPage tabPage_common;
        private TabPage tabPage_cookies;
        private CheckBox checkBox_saveconnection;

        /// <summary>
        /// enableButtons runs here so the URL already held in the settings sets the dialog's
        /// initial state before it is shown.
        /// </summary>
        public ConnectionDataPropertyForm() {
            InitializeComponent();

            LanguageProperties lp = LanguageProperties.GetInstance();
            lp.localizeForm(this, "conndata", null);

            enableButtons();
        }

        /// <summary>
        /// editCookie returns null when the user cancels or leaves the name blank, so nothing is
        /// added in those cases.
        /// </summary>
        private void button_add_Click(object sender, EventArgs e) {
            ListViewItem newitem=editCookie(null);
            if (newitem != null) {
                listView_cookies.Items.Add(newitem);
            }
        }

        private void button_delete_Click(object sender, EventArgs e) {
            ListView.SelectedListViewItemCollection selitems = listView_cookies.SelectedItems;
            foreach (ListViewItem item in selitems) {
                listView_cookies.Items.Remove(item);
            }
        }

        private void button_edit_Click(object sender, EventArgs e) {
            foreach (ListViewItem item in listView_cookies.SelectedItems) {
                editCookie(item);
            }
        }

        /// <summary>
        /// Rebuilds the view from the settings each time: the name goes in the first column and the
        /// value in subitem 1, which editCookie and button_okay_Click both read.
        /// </summary>
        private void initcookielist() {
            listView_cookies.Items.Clear();
            ListViewItem listitem;
            foreach (Cookie cookie in Properties.Settings.Default.CookieList) {
                listitem = new ListViewItem(cookie.Name);
                listitem.SubItems.Add(cookie.Value);
                listView_cookies.Items.Add(listitem);
            }
        }

        private void listView_cookies_DoubleClick(object sender, EventArgs e) {
            button_edit_Click(sender, e);
        }

        /// <summary>
        /// Puts the values into the settings fields before the dialog opens and reads them back
        /// after OK. For a new cookie it returns null on cancel or a whitespace-only name (for
        /// example "  " trims to length 0). An existing item is returned unchanged unless the
        /// result is OK.
        /// </summary>
        private ListViewItem editCookie(ListViewItem item) {
            if (item != null) {
                Properties.Settings.Default.syncentry_cookie_name = item.Text;
                Properties.Settings.Default.syncentry_cookie_value = item.SubItems[1].Text;
            } else {
                Properties.Settings.Default.syncentry_cookie_name = "";
                Properties.Settings.Default.syncentry_cookie_value = "";
            }
            CookieEditForm editform=new CookieEditForm();
            if (editform.ShowDialog(this) == DialogResult.OK) {
                if (item == null) {
                    if (Properties.Settings.Default.syncentry_cookie_name.Trim().Length > 0) {
                        item = new ListViewItem(Properties.Settings.Default.syncentry_cookie_name);
                        item.SubItems.Add(Properties.Settings.Default.syncentry_cookie_value);                    
                    }
                } else {
                    item.Text = Properties.Settings.Default.syncentry_cookie_name;
                    item.SubItems[1].Text = Properties.Settings.Default.syncentry_cookie_value;
                }
            }
            return item;
        }

        /// <summary>
        /// Replaces CookieList completely with the rows in the view. This runs from the Click
        /// handler before the form closes with DialogResult.OK.
        /// </summary>
        private void button_okay_Click(object sender, EventArgs e) {
            Properties.Settings.Default.CookieList.Clear();
            foreach (ListViewItem item in listView_cookies.Items) {
                Properties.Settings.Default.CookieList.Add(new Cookie(item.Text,item.SubItems[1].Text));
            }
        }

        private void ConnectionDataPropertyForm_Load(object sender, EventArgs e) {
            initcookielist();
        }

        private void textBox_url_Leave(object sender, EventArgs e) {
            enableButtons();
        }

        private void enableButtons() {
            try {
                if (textBox_url.Text.Length > 0) {
                    Uri url = new Uri(textBox_url.Text);
                    button_okay.Enabled = true;
                    if (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps) {
                        showCookieTab();
                    } else {
                        hideCookieTab();
                    }
                    if (url.Scheme == Uri.UriSchemeFtp) {
                        checkBox_saveconnection.Visible = true;
                        checkBox_saveconnection.Enabled = true;
                    } else if(url.Scheme==Uri.UriSchemeHttp){
                        checkBox_saveconnection.Checked = false;
                        checkBox_saveconnection.Visible = true;
                        checkBox_saveconnection.Enabled = false;
                    } else if (url.Scheme == Uri.UriSchemeHttps) {
                        checkBox_saveconnection.Checked = true;
                        checkBox_saveconnection.Visible = true;
                        checkBox_saveconnection.Enabled = false;
                    } else {
                        checkBox_saveconnection.Checked = false;
                        checkBox_saveconnection.Visible = false;
                        checkBox_saveconnection.Enabled = false;
                    }
                    if (UrlFileTransferHelper.IsSupported(url)) {
                        button_okay.Enabled = true;
                    } else {
                        button_okay.Enabled = false;
                        MessageBox.Show(url.Scheme + " wird nicht unterstützt", "Fehler");
                    }
                } else {
                    button_okay.Enabled = false;
                    checkBox_saveconnection.Checked = false;
                    checkBox_saveconnection.Visible = false;
                    hideCookieTab();
                }
            } catch (Exception e) {
                MessageBox.Show("Falsch formatierte URL: \r\n" + e.Message, "Fehler");
                button_okay.Enabled = false;
                checkBox_saveconnection.Checked = false;
                checkBox_saveconnection.Visible = false;
                hideCookieTab();
            }
        }

        /// <summary>
        /// Holds the cookie tab while it is removed from the control. A null value means the tab is
        /// currently shown, which makes repeated hide or show calls do nothing.
        /// </summary>
        private TabPage cookiepage;
        private void hideCookieTab() {
            if (cookiepage == null) {
                // The page must be fetched before RemoveByKey, or it is lost and showCookieTab has
                // nothing to re-add.
                cookiepage = tabControl.TabPages["tabPage_cookies"];
                tabControl.TabPages.RemoveByKey("tabPage_cookies");
            }
        }
        private void showCookieTab() {
            if (cookiepage != null) {
                // Add appends at the end, so the cookie tab comes back after tabPage_common.
                tabControl.TabPages.Add(cookiepage);
                cookiepage = null;
            }
        }
    }
}
