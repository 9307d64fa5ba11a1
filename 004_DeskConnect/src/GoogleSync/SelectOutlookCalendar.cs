/*
 * Shows a dialog that lists Outlook calendar or task folders as a tree so the user can pick one.
 * On load, a worker thread asks the connector that is set for its default folder and the folders
 * it can find, then stores the result in a shared field. A 300 ms UI timer reads that field,
 * builds the tree, preselects the node matching CalendarID and stops once the thread has ended. OK
 * copies the chosen folder's name, entry id and store id into the properties. Closing the form
 * sets Abort on the connector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using DeskConnect.items.connector.outlook;
using System.Threading;
using DeskConnect.basedata;
using DeskTimer.Utils;


namespace DeskConnect.GoogleSync {
	public class SelectOutlookCalendar : Form, DeskTimer.net.helper.IStatus {

		private IContainer components;
		private Label label_calendarselectintro;
		private Button button_okay;
		private Button button_abbruch;
		private PictureBox pictureBox_loading;
		private System.Windows.Forms.Timer timer_getcalendar;
		private TreeView treeView_calendar;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ImageList imageList1;

		private OutlookAppointmentConnector m_outlookappointmentserializer;
		private OutlookTodoConnector m_outlooktodoserializer;
		/// <summary>
		/// Written only by the worker thread, once, after it has collected every folder, and read
		/// by the timer on the UI thread. It stays null until then, so the whole tree appears at
		/// once.
		/// </summary>
		volatile List<CalendarFolderInfo> m_calendarlist;
		private string m_calendarname;
		private string m_calendarid;
		private string m_storeid;
		private Thread m_currentthread;
		private string m_status;
		private bool hasended;
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectOutlookCalendar));
			this.label_calendarselectintro = new Label();
			this.button_okay = new Button();
			this.button_abbruch = new Button();
			this.pictureBox_loading = new PictureBox();
			this.timer_getcalendar = new System.Windows.Forms.Timer(this.components);
			this.treeView_calendar = new TreeView();
			this.imageList1 = new ImageList(this.components);
			this.statusStrip1 = new StatusStrip();
			this.toolStripStatusLabel1 = new ToolStripStatusLabel();
			((ISupportInitialize)(this.pictureBox_loading)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_calendarselectintro
			// 
			this.label_calendarselectintro.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.label_calendarselectintro.Location = new Point(10, 12);
			this.label_calendarselectintro.Name = "label_calendarselectintro";
			this.label_calendarselectintro.Size = new Size(242, 19);
			this.label_calendarselectintro.TabIndex = 0;
			this.label_calendarselectintro.Text = "Bitte wählen Sie einen Kalender aus.";
			// 
			// button_okay
			// 
			this.button_okay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button_okay.DialogResult = DialogResult.OK;
			this.button_okay.Enabled = false;
			this.button_okay.Location = new Point(116, 220);
			this.button_okay.Name = "button_okay";
			this.button_okay.Size = new Size(75, 23);
			this.button_okay.TabIndex = 2;
			this.button_okay.Text = "button1";
			this.button_okay.UseVisualStyleBackColor = true;
			this.button_okay.Click += new EventHandler(this.button_okay_Click);
			// 
			// button_abbruch
			// 
			this.button_abbruch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button_abbruch.DialogResult = DialogResult.Cancel;
			this.button_abbruch.Location = new Point(197, 220);
			this.button_abbruch.Name = "button_abbruch";
			this.button_abbruch.Size = new Size(75, 23);
			this.button_abbruch.TabIndex = 3;
			this.button_abbruch.Text = "button2";
			this.button_abbruch.UseVisualStyleBackColor = true;
			// 
			// pictureBox_loading
			// 
			this.pictureBox_loading.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.pictureBox_loading.BackColor = Color.Transparent;
			this.pictureBox_loading.Image = ((Image)(resources.GetObject("pictureBox_loading.Image")));
			this.pictureBox_loading.Location = new Point(256, 12);
			this.pictureBox_loading.Name = "pictureBox_loading";
			this.pictureBox_loading.Size = new Size(16, 16);
			this.pictureBox_loading.TabIndex = 4;
			this.pictureBox_loading.TabStop = false;
			// 
			// timer_getcalendar
			// 
			this.timer_getcalendar.Interval = 300;
			this.timer_getcalendar.Tick += new EventHandler(this.timer_getcalendar_Tick);
			// 
			// treeView_calendar
			// 
			this.treeView_calendar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeView_calendar.HideSelection = false;
			this.treeView_calendar.ImageIndex = 0;
			this.treeView_calendar.ImageList = this.imageList1;
			this.treeView_calendar.Location = new Point(12, 43);
			this.treeView_calendar.Name = "treeView_calendar";
			this.treeView_calendar.SelectedImageIndex = 0;
			this.treeView_calendar.Size = new Size(260, 169);
			this.treeView_calendar.TabIndex = 5;
			this.treeView_calendar.AfterSelect += new TreeViewEventHandler(this.treeView_calendar_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "calendar.png");
			this.imageList1.Images.SetKeyName(1, "todo.png");
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1 });
			this.statusStrip1.Location = new Point(0, 246);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(286, 22);
			this.statusStrip1.TabIndex = 6;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new Size(37, 17);
			this.toolStripStatusLabel1.Text = "Bereit";
			// 
			// SelectOutlookCalendar
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(286, 268);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.treeView_calendar);
			this.Controls.Add(this.pictureBox_loading);
			this.Controls.Add(this.button_abbruch);
			this.Controls.Add(this.button_okay);
			this.Controls.Add(this.label_calendarselectintro);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SelectOutlookCalendar";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "SelectCalendar";
			this.Load += new EventHandler(this.SelectCalendar_Load);
			this.FormClosed += new FormClosedEventHandler(this.SelectOutlookCalendar_FormClosed);
			((ISupportInitialize)(this.pictureBox_loading)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// Setting either connector clears the other, so at most one is in use. Other code tests
		/// whether the appointment connector is null to choose between calendar mode and task mode.
		/// </summary>
		public OutlookAppointmentConnector OutlookAppointmentConnector {
			get { return m_outlookappointmentserializer; }
			set { m_outlookappointmentserializer = value; m_outlooktodoserializer = null; }
		}

		public OutlookTodoConnector OutlookTodoConnector {
			get { return m_outlooktodoserializer; }
			set { m_outlooktodoserializer = value; m_outlookappointmentserializer = null; }
		}

		public string CalendarName {
			get { return m_calendarname; }
			set { m_calendarname = value; }
		}

		public string CalendarID {
			get { return m_calendarid; }
			set { m_calendarid = value; }
		}

		public string StoreID {
			get { return m_storeid; }
			set { m_storeid = value; }
		}
		

		public SelectOutlookCalendar() {
			InitializeComponent();
			DeskTimer.Utils.LanguageProperties languageProperty = LanguageProperties.GetInstance();
			languageProperty.localizeForm(this, "outlooksync", null);
		}

		/// <summary>
		/// The tree is cleared and the list set to null before the worker starts, so a tick never
		/// draws a list from an earlier load. Image index 0 is the calendar icon and 1 is the task
		/// icon, matching the key names in the image list.
		/// </summary>
		private void SelectCalendar_Load(object sender, EventArgs e) {
			treeView_calendar.Nodes.Clear();

			Status = Properties.Sprache.outlookfolder_init;
			m_calendarlist = null;
			m_currentthread = new Thread(new ThreadStart(GetCalendar));
			m_currentthread.Name = "SelectOutlookCalendar";
			m_currentthread.Start();
			Properties.Settings.Default.ThreadManager.AddThread(m_currentthread);
			timer_getcalendar.Start();

		    if (m_outlookappointmentserializer != null) {
                treeView_calendar.ImageIndex = 0;
                treeView_calendar.SelectedImageIndex = 0;
		    } else {
                treeView_calendar.ImageIndex = 1;
                treeView_calendar.SelectedImageIndex = 1;
		    }
		}

		/// <summary>
		/// Runs on the worker thread. Abort is set to false before reading, so a flag left over
		/// from an earlier close does not stop this load.
		/// </summary>
		private void GetCalendar() {
			List<CalendarFolderInfo> calendarlist = new List<CalendarFolderInfo>();

			try {
                if (m_outlookappointmentserializer != null) {
                    m_outlookappointmentserializer.Abort = false;
                    calendarlist.Add(m_outlookappointmentserializer.DefaultFolder);
                    m_outlookappointmentserializer.GetAvailableCalendars(calendarlist);
				} else {
                    m_outlooktodoserializer.Abort = false;
                    calendarlist.Add(m_outlooktodoserializer.DefaultFolder);
                    m_outlooktodoserializer.GetAvailableCalendars(calendarlist);
				}
			} catch (UserAbortException ue) {
				log.Debug(ue.Message);
				if (m_outlookappointmentserializer != null) {
					m_outlookappointmentserializer.Abort = false;
				} else {
					m_outlooktodoserializer.Abort = false;
				}
			} catch (Exception ex) {
				log.Debug(ex.Message);
				if (m_outlookappointmentserializer != null) {
					m_outlookappointmentserializer.Abort = false;
				} else {
					m_outlooktodoserializer.Abort = false;
				}
			}
			// The list is assigned only after it is complete, so the UI thread never sees one that
			// is still being filled.
			m_calendarlist = calendarlist;
		}

		private void button_okay_Click(object sender, EventArgs e) {
			TreeNode node = treeView_calendar.SelectedNode;
			// With no node selected, CalendarName, CalendarID and StoreID keep the values set
			// before the dialog was shown.
			if (node != null) {
				CalendarFolderInfo info = (CalendarFolderInfo)node.Tag;
				CalendarName = info.Name;
				CalendarID = info.EntryId;
				StoreID = info.StoreId;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void listBox_calendarselect_DoubleClick(object sender, EventArgs e) {
			button_okay_Click(sender, e);
		}

		/// <summary>
		/// Runs on the UI thread. The found node is applied only while nothing is selected, so a
		/// choice the user has already made is not overwritten on a later tick.
		/// </summary>
		private void timer_getcalendar_Tick(object sender, EventArgs e) {
			if (m_currentthread != null) {
				bool finished = !m_currentthread.IsAlive;
				List<CalendarFolderInfo> calendarlist = m_calendarlist;
				TreeNode foundNode = (calendarlist != null) ? ShowTree(null, calendarlist) : null;
				if (foundNode != null && treeView_calendar.SelectedNode == null) {
					treeView_calendar.SelectedNode = foundNode;
				}
				
				// The thread state is read before ShowTree. So the tick that sees the thread has
				// ended has already drawn the complete list.
				if (finished) {
					timer_getcalendar.Stop();
					pictureBox_loading.Visible = false;
					m_currentthread = null;

					label_calendarselectintro.Text = Properties.Sprache.outlooksync_label_calendarselectintroready;
					if (Status == Properties.Sprache.outlookfolder_init) {
						Status = Properties.Sprache.outlookfolder_finished;
					}
				}
			}
		}

		/// <summary>
		/// Recursive: nodes for subfolders go under the entry's node. The node whose EntryId equals
		/// CalendarID is returned. If several match, the last one wins, and a match inside
		/// subfolders replaces one found earlier at the same level. Each new node uses the StoreId
		/// as its key and holds its CalendarFolderInfo in Tag, which the OK handler reads back.
		/// </summary>
		private TreeNode ShowTree(TreeNode parent, List<CalendarFolderInfo> calendarlist) {
		    TreeNode foundNode = null;
			int imageIndex = ((m_outlookappointmentserializer != null) ? 0 : 1);
			for (int i = 0; i < calendarlist.Count; i++) {
				CalendarFolderInfo info = calendarlist[i];
				TreeNode node = null;
				// Nodes are matched to list entries by position. Entries already shown keep their
				// node and label, and only entries past the current node count get new nodes. This
				// keeps nodes already shown when the tree is drawn again.
				if (parent == null && treeView_calendar.Nodes.Count > i) {
					node = treeView_calendar.Nodes[i];
				} else if (parent != null && parent.Nodes.Count > i) {
					node = parent.Nodes[i];	
				}

				if (node == null) {
					string newNodeText = info.Name;
					// For example, a default folder named "Kalender" is shown as "Standardordner
					// (Kalender)".
					if (info.Isdefault) {
						newNodeText = "Standardordner (" + newNodeText + ")";
					}
					if (parent != null) {
						node = parent.Nodes.Add(info.StoreId, newNodeText, imageIndex);
					} else {
						node = treeView_calendar.Nodes.Add(info.StoreId, newNodeText, imageIndex);
					}
					node.Tag = info;
				}

				if (info.EntryId == m_calendarid) {
					foundNode = node;
				}

				if (info.Subfolders != null) {
					TreeNode innerNode = ShowTree((node != null ? node : parent), info.Subfolders);
					if (innerNode != null) {
						foundNode = innerNode;
					}
				}
			}

			return foundNode;
		}

		/// <summary>
		/// OK stays disabled, as set in InitializeComponent, until a node is selected, so the OK
		/// path normally has a node to read.
		/// </summary>
		private void treeView_calendar_AfterSelect(object sender, TreeViewEventArgs e) {
			if (treeView_calendar.SelectedNode != null) {
				button_okay.Enabled = true;
			} else {
				button_okay.Enabled = false;
			}
		}

		/// <summary>
		/// The setter writes straight to a status strip label, so it must be called on the UI
		/// thread, as Windows Forms requires.
		/// </summary>
		public string Status
		{
			get { return m_status; }
			set {
				m_status = value;
				toolStripStatusLabel1.Text = value;
				log.Info("OutlookStatus: " + m_status);
			}
		}

		public bool HasEnded
		{ 
			get { return hasended; }
			set { hasended = value; }
		}

		/// <summary>
		/// Setting Abort lets a folder read that is still running stop early. The worker's catch
		/// blocks then reset the flag.
		/// </summary>
		private void SelectOutlookCalendar_FormClosed(object sender, FormClosedEventArgs e) {
			if (m_outlookappointmentserializer != null) {
				m_outlookappointmentserializer.Abort = true;
			}
			if (m_outlooktodoserializer != null) {
				m_outlooktodoserializer.Abort = true;
			}
		}
	}
}
