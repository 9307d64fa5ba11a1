/*
 * Shows a dialog that lets the user pick one Google calendar. On load, a background thread
 * connects through the assigned GoogleCalendarConnector and fetches the available calendars.
 * Meanwhile, a 300 ms UI timer copies newly arrived entries into the list box and preselects the
 * one whose ID matches CalendarID. When the thread ends, the timer stops and the loading image is
 * hidden. Confirming copies the chosen entry's name and ID into CalendarName and CalendarID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeskConnect.basedata;
using DeskConnect.Helper;
using DeskConnect.Integration;
using DeskConnect.items.connector.google;
using DeskConnect.Properties;
using DeskTimer.net.helper;
using DeskTimer.Utils;
using log4net;
using System.Reflection;
using System.Threading;
using DeskTimer.net;
using DeskConnect;
using DeskConnect.Integration.Google;

namespace DeskConnect.GoogleSync
{
	public class SelectGoogleCalendar : Form, IStatus
	{
		#region static
		private static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
		#region variblen
				
		private GoogleCalendarConnector m_googleserializer;
				
		private List<CalendarInfo> m_calendarlist;
		private System.ComponentModel.IContainer components;
		private Label label_calendarselectintro;
		private ListBox listBox_calendarselect;
		private Button button_okay;
		private Button button_abbruch;
		private string m_calendarname;
		/// <summary>
		/// Read on each timer tick to preselect the matching calendar, and overwritten when the
		/// user confirms a choice.
		/// </summary>
		private string m_calendarid;
		private Thread m_currentthread;
		private System.Windows.Forms.Timer timer_getcalendar;
		private PictureBox pictureBox_loading;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private string m_status;
		private bool hasended;

		#endregion
		///<summary>
		/// Die Clean up Methode.
		///</summary>
		///<param><disposing/></param>
		///<return></return>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form Designer generierter Code

		#region Zusammengesetzte Eigenschaften

		public GoogleCalendarConnector GoogleCalendarConnector
		{
			get{ return m_googleserializer;}
			set{ m_googleserializer = value;}
		}

		public string CalendarName
		{
			get{ return m_calendarname;}
			set{ m_calendarname = value;}
		}

		public string CalendarID
		{
			get{ return m_calendarid;}
			set{ m_calendarid = value;}
		}
		#endregion
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		public SelectGoogleCalendar()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
            LanguageProperties.GetInstance().localizeForm(this, "googlesync", null);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectGoogleCalendar));
			this.label_calendarselectintro = new System.Windows.Forms.Label();
			this.listBox_calendarselect = new System.Windows.Forms.ListBox();
			this.button_okay = new System.Windows.Forms.Button();
			this.button_abbruch = new System.Windows.Forms.Button();
			this.timer_getcalendar = new System.Windows.Forms.Timer(this.components);
			this.pictureBox_loading = new System.Windows.Forms.PictureBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_calendarselectintro
			// 
			this.label_calendarselectintro.Location = new System.Drawing.Point(12, 12);
			this.label_calendarselectintro.Name = "label_calendarselectintro";
			this.label_calendarselectintro.Size = new System.Drawing.Size(203, 19);
			this.label_calendarselectintro.TabIndex = 0;
			this.label_calendarselectintro.Text = "Bitte wählen Sie einen Kalender aus.";
			// 
			// listBox_calendarselect
			// 
			this.listBox_calendarselect.FormattingEnabled = true;
			this.listBox_calendarselect.Location = new System.Drawing.Point(13, 43);
			this.listBox_calendarselect.Name = "listBox_calendarselect";
			this.listBox_calendarselect.Size = new System.Drawing.Size(300, 173);
			this.listBox_calendarselect.TabIndex = 1;
			this.listBox_calendarselect.SelectedIndexChanged += new System.EventHandler(this.listBox_calendarselect_SelectedIndexChanged);
			this.listBox_calendarselect.DoubleClick += new System.EventHandler(this.listBox_calendarselect_DoubleClick);
			// 
			// button_okay
			// 
			this.button_okay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_okay.Enabled = false;
			this.button_okay.Location = new System.Drawing.Point(157, 224);
			this.button_okay.Name = "button_okay";
			this.button_okay.Size = new System.Drawing.Size(75, 23);
			this.button_okay.TabIndex = 2;
			this.button_okay.Text = "button1";
			this.button_okay.UseVisualStyleBackColor = true;
			this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
			// 
			// button_abbruch
			// 
			this.button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_abbruch.Location = new System.Drawing.Point(238, 224);
			this.button_abbruch.Name = "button_abbruch";
			this.button_abbruch.Size = new System.Drawing.Size(75, 23);
			this.button_abbruch.TabIndex = 3;
			this.button_abbruch.Text = "button2";
			this.button_abbruch.UseVisualStyleBackColor = true;
			// 
			// timer_getcalendar
			// 
			this.timer_getcalendar.Interval = 300;
			this.timer_getcalendar.Tick += new System.EventHandler(this.timer_getcalendar_Tick);
			// 
			// pictureBox_loading
			// 
			this.pictureBox_loading.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox_loading.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox_loading.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_loading.Image")));
			this.pictureBox_loading.Location = new System.Drawing.Point(297, 12);
			this.pictureBox_loading.Name = "pictureBox_loading";
			this.pictureBox_loading.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_loading.TabIndex = 5;
			this.pictureBox_loading.TabStop = false;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 253);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(325, 22);
			this.statusStrip1.TabIndex = 6;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(37, 17);
			this.toolStripStatusLabel1.Text = "Bereit";
			// 
			// SelectGoogleCalendar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(325, 275);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.pictureBox_loading);
			this.Controls.Add(this.button_abbruch);
			this.Controls.Add(this.button_okay);
			this.Controls.Add(this.listBox_calendarselect);
			this.Controls.Add(this.label_calendarselectintro);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SelectGoogleCalendar";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SelectCalendar";
			this.Load += new System.EventHandler(this.SelectCalendar_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void SelectCalendar_Load(object sender, EventArgs e)
		{
			// The thread starts before the timer, and it is registered with the shared thread
			// manager.
			m_currentthread = new Thread(GetCalendar);
			m_currentthread.Name = "Google - getCalendar";
			m_currentthread.Start();
			Settings.Default.ThreadManager.AddThread(m_currentthread);
			timer_getcalendar.Start();
			// The tick handler appends from the list box's current count, so the list box must
			// start empty.
			listBox_calendarselect.Items.Clear();
		}
				
		private void GetCalendar()
		{
			try
			{
				// The connector's result replaces this list at the end, so until then the timer
				// compares against an empty list.
				if(m_calendarlist == null)
				{
					m_calendarlist = new List<CalendarInfo>();	
				}
				else
				{
					m_calendarlist.Clear();
				}

				// If no connector was assigned, this throws, the catch below logs it, and the list
				// stays empty.
				m_googleserializer.InitializeConnect();
				m_calendarlist = m_googleserializer.GetAvailableKalender();
			}
			catch(UserAbortException ex)
			{
				Log.Debug(ex.Message);
				// After any failure, including a user abort, the connector's Abort flag is
				// cleared.
				if(m_googleserializer != null)
				{
					m_googleserializer.Abort = false;
				}
			}
			catch(Exception ex)
			{
				Log.Debug(ex.Message);
				if(m_googleserializer != null)
				{
					m_googleserializer.Abort = false;
				}
			}
		}

		private void button_okay_Click(object sender, EventArgs e)
		{
			
			int selectedIndex = listBox_calendarselect.SelectedIndex;
			// With no selection, the dialog still closes with OK, and the previous CalendarName
			// and CalendarID are kept.
			if(selectedIndex >= 0)
			{
				// List box indices match m_calendarlist indices because ticks append entries in
				// list order.
				CalendarInfo calendarinfo = m_calendarlist[selectedIndex];
				CalendarName = calendarinfo.Name;
				CalendarID = calendarinfo.Id;
			}
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void listBox_calendarselect_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking acts exactly like pressing OK.
			button_okay_Click(sender, e);
		}

		private void timer_getcalendar_Tick(object sender, EventArgs e)
		{
			if (m_currentthread != null)
			{
				if (listBox_calendarselect.Items.Count != m_calendarlist.Count)
				{
					int selectIndex = 0;
					try
					{
						// Only entries not yet shown are added; for example, with 2 items shown
						// and 5 fetched, indices 2, 3 and 4 are added.
						for (int i = listBox_calendarselect.Items.Count; i < m_calendarlist.Count; i++)
						{
							CalendarInfo calendarinfo = m_calendarlist[i];
							listBox_calendarselect.Items.Add(calendarinfo.Name);
							if (calendarinfo.Id == m_calendarid)
							{
								selectIndex = i;
							}
						}
						// The selection is set only if none exists, so a choice the user made
						// earlier is kept; with no ID match, the first entry is selected.
						if (listBox_calendarselect.SelectedIndex == -1)
							listBox_calendarselect.SelectedIndex = selectIndex;
					}
					catch (Exception ex)
					{
						MessageHelper.ShowError(ex, "googlesync");
					}
				}
				// This check runs after the copy in the same tick, so the entries visible when the
				// thread has ended are added before the timer stops.
				if (m_currentthread.IsAlive == false)
				{
					timer_getcalendar.Stop();
					pictureBox_loading.Visible = false;
					m_currentthread = null;
					label_calendarselectintro.Text = Sprache.googlesync_label_calendarselectintroready;
				}
			}
		}

		private void listBox_calendarselect_SelectedIndexChanged(object sender, EventArgs e)
		{
			// OK is enabled only while an entry is selected.
			button_okay.Enabled = listBox_calendarselect.SelectedIndex == -1 ? false : true;
		}

		#region IStatus Member

		public string Status
		{
			get{ return m_status; }
			// Updates the status strip and logs each new value.
			set
			{
				m_status = value;
				this.toolStripStatusLabel1.Text = value;
				Log.Info("OutlookStatus: " + m_status);
			}
		}
		public bool HasEnded
		{
			get { return hasended; }
			set { hasended = value; }
		}

		#endregion
	}
}
