/*
 * Main window that lists the zip backups in the configured backup folder and starts a backup, a
 * save-as or a restore through BackupManager. Each listed archive is checked with
 * DtBackupZipThread.CheckBackupArchiv, and only valid ones can be restored by double-click. After
 * a successful restore or open, the window calls SendTermineChangedToDeskAlarm and
 * WallpaperAktualisieren on _intercomm. ColumnSorter orders the list by the date column, newest
 * first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DeskBackup.DeskBackup;
using Desk_Timer.helper;
using log4net;

namespace DeskBackup
{
	/// <summary>
	/// Das Hauptfenster des DeskBackups
	/// </summary>
	public class MainMenu : Form
	{
		private readonly BackupManager _backupmanager;
		/// <summary>
		/// Sorts on column 0, the creation-date text, newest first.
		/// </summary>
		private readonly ColumnSorter _columnSorter = new ColumnSorter(0, SortOrder.Descending);
		private readonly DeskTimerInterCommunication _intercomm;

		private System.ComponentModel.IContainer components;
		private ToolStrip toolStripMenu;
		private ToolStripButton toolStripButton_open;
		private ToolStripButton toolStripButton_backup;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButton_help;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButton_exit;
		private ToolStripButton toolStripButton_saveas;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel statuslabel;
		private Label label1;
		private ListView listViewBackups;
		private ColumnHeader columnHeaderName;
		private ColumnHeader columnHeaderValid;
		private Label label2;
		private TextBox textBoxPath;
		private ColumnHeader columnHeaderDatum;

		public MainMenu(BackupManager backupmanager)
		{
			_backupmanager = backupmanager;
			_intercomm = new DeskTimerInterCommunication(Properties.Settings.Default.BaseConfiguration);
			InitializeComponent();
		}

		private void ToolStripButtonExitClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Handles the open button. Here the list is not rebuilt; the two notices are sent only
		/// when the manager reports success.
		/// </summary>
		private void ToolStripButton1Click(object sender, EventArgs e)
		{
			// Archiv auswaehlen
			var success = _backupmanager.GetBackupFileFromFileDialog();

			// Bestehendes Archiv geaendert
			if (success)
			{
				_intercomm.SendTermineChangedToDeskAlarm();
				_intercomm.WallpaperAktualisieren();
			}
		}

		private void ToolStripButtonBackupClick(object sender, EventArgs e)
		{
			// The list is rebuilt afterwards so a new archive shows up.
			_backupmanager.Zip();

			InitBackupViewList();
		}

		private void ToolStripButtonSaveasClick(object sender, EventArgs e)
		{
			_backupmanager.ZipAs();

			InitBackupViewList();
		}

		private void toolStripButton_help_Click(object sender, EventArgs e)
		{
			var ab = new AboutBox();
			ab.ShowDialog();
		}

		private void MainMenuLoad(object sender, EventArgs e)
		{
			InitBackupViewList();
		}

		private void InitBackupViewList()
		{
			var fullconfigpath = Properties.Settings.Default.BaseConfiguration.ReConvertDeskTimerConfigurationPath(_backupmanager.ClassicDeskTimerConfiguration.BackupData.Path);

			if (string.IsNullOrEmpty(fullconfigpath))
			{
				textBoxPath.Text = "Pfad nicht gesetzt";
			}
			else
			{
				textBoxPath.Text = fullconfigpath;

				// Liste loeschen
				listViewBackups.Items.Clear();

				// Backup Verzeichnis existiert nicht, so fragen ob das erzeugt werden soll.
				var di = new DirectoryInfo(fullconfigpath);

				// The user is asked only when the folder is missing. Answering No leaves it
				// missing, and the message below is shown.
				if (!di.Exists && MessageBox.Show("Der Backuppfad wurde nicht gefunden:\r\n\r\n" + fullconfigpath + "\r\n\r\nSoll dieser angelegt werden?", "Backuppfad wurde nicht gefunden", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					Directory.CreateDirectory(fullconfigpath);
				}

				// DirectoryInfo.Exists caches its first answer, so a new instance is needed to see
				// a folder that was just created.
				di = new DirectoryInfo(fullconfigpath);
				// immer noch nicht vorhanden?
				if (!di.Exists)
				{
					MessageBox.Show("Bitte setzen sie im Desk-Timer in den Einstellungen einen existieren Pfad für das Backup.");
				}
				else
				{
					// Namensbasierend auswaehlen
					var files = Directory.GetFiles(fullconfigpath, "Backup vom*.zip");
					AddFilesToList(files);

					// pruefe ob backup vorhanden ist.
					files = Directory.GetFiles(fullconfigpath, "tempbackup.zip");
					// tempbackup.zip is listed alongside the dated archives.
					AddFilesToList(files);
				}
			}

			// Alphabetisch sortieren, neuste oberste
			listViewBackups.Sort();
			listViewBackups.ListViewItemSorter = _columnSorter;
		}

		private void AddFilesToList(string[] files)
		{
			if (files != null && files.Length > 0)
			{
				for (var i = 0; i < files.Length; i++)
				{
					// The shown date is the file's creation time as a short date string, which
					// ColumnSorter parses back for ordering.
					var t = File.GetCreationTime(files[i]);
					var newitem = new ListViewItem(t.ToShortDateString());
					newitem.SubItems.Add(Path.GetFileName(files[i]));

					try
					{
						if (DtBackupZipThread.CheckBackupArchiv(files[i]))
						{
							newitem.SubItems.Add("gültig");
							// Tag holds the path only for valid archives. The double-click handler
							// uses a null Tag to refuse restoring the others.
							newitem.Tag = files[i];
						}
						else
						{
							newitem.SubItems.Add("fehlerhaft");
						}
					}
					catch (Exception)
					{
						// An archive that cannot be read at all gets its own status instead of
						// breaking the list.
						newitem.SubItems.Add("Fehler");
					}
					listViewBackups.Items.Add(newitem);
				}
			}
		}

		private void ListViewBackupsDoubleClick(object sender, EventArgs e)
		{
			// Acts only when exactly one row is selected and its archive is valid (Tag set).
			if (listViewBackups.SelectedItems.Count == 1 && listViewBackups.SelectedItems[0].Tag != null)
			{
				var selected = listViewBackups.SelectedItems[0];
				var file = (string)selected.Tag;

				var ret = MessageBox.Show("Soll das Backup wirklich über die aktuellen Einstellungen zurückgespielt werden?", "Backup zurückspielen", MessageBoxButtons.YesNo);

				// Unzip runs only after Yes, and the notices are sent only when it reports
				// success.
				if (ret == DialogResult.Yes && _backupmanager.Unzip(file))
				{
					_intercomm.SendTermineChangedToDeskAlarm();
					_intercomm.WallpaperAktualisieren();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The open button, labelled "Backup zurückspielen", is wired to ToolStripButton1Click, and
		/// the list's DoubleClick is wired to the restore handler.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenu));
			this.toolStripMenu = new ToolStrip();
			this.toolStripButton_open = new ToolStripButton();
			this.toolStripButton_backup = new ToolStripButton();
			this.toolStripButton_saveas = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripButton_help = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolStripButton_exit = new ToolStripButton();
			this.statusStrip1 = new StatusStrip();
			this.statuslabel = new ToolStripStatusLabel();
			this.label1 = new Label();
			this.listViewBackups = new ListView();
			this.columnHeaderDatum = new ColumnHeader();
			this.columnHeaderName = new ColumnHeader();
			this.columnHeaderValid = new ColumnHeader();
			this.label2 = new Label();
			this.textBoxPath = new TextBox();
			this.toolStripMenu.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMenu
			// 
			this.toolStripMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.toolStripMenu.Items.AddRange(new ToolStripItem[] {
				this.toolStripButton_open,
				this.toolStripButton_backup,
				this.toolStripButton_saveas,
				this.toolStripSeparator1,
				this.toolStripButton_help,
				this.toolStripSeparator2,
				this.toolStripButton_exit});
			this.toolStripMenu.Location = new System.Drawing.Point(0, 0);
			this.toolStripMenu.Name = "toolStripMenu";
			this.toolStripMenu.Size = new System.Drawing.Size(457, 39);
			this.toolStripMenu.TabIndex = 0;
			this.toolStripMenu.Text = "toolStrip1";
			// 
			// toolStripButton_open
			// 
			this.toolStripButton_open.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton_open.Image = Properties.Resources.Restore;
			this.toolStripButton_open.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_open.Name = "toolStripButton_open";
			this.toolStripButton_open.Size = new System.Drawing.Size(36, 36);
			this.toolStripButton_open.Text = "Backup zurückspielen";
			this.toolStripButton_open.Click += new EventHandler(this.ToolStripButton1Click);
			// 
			// toolStripButton_backup
			// 
			this.toolStripButton_backup.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton_backup.Image = Properties.Resources.Backup;
			this.toolStripButton_backup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_backup.Name = "toolStripButton_backup";
			this.toolStripButton_backup.Size = new System.Drawing.Size(36, 36);
			this.toolStripButton_backup.Text = "Backup erzeugen";
			this.toolStripButton_backup.Click += new EventHandler(this.ToolStripButtonBackupClick);
			// 
			// toolStripButton_saveas
			// 
			this.toolStripButton_saveas.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton_saveas.Image = Properties.Resources.floppy_disk;
			this.toolStripButton_saveas.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_saveas.Name = "toolStripButton_saveas";
			this.toolStripButton_saveas.Size = new System.Drawing.Size(36, 36);
			this.toolStripButton_saveas.Text = "Backup speichern unter...";
			this.toolStripButton_saveas.Click += new EventHandler(this.ToolStripButtonSaveasClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
			// 
			// toolStripButton_help
			// 
			this.toolStripButton_help.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton_help.Image = Properties.Resources.help;
			this.toolStripButton_help.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_help.Name = "toolStripButton_help";
			this.toolStripButton_help.Size = new System.Drawing.Size(36, 36);
			this.toolStripButton_help.Text = "Hilfe";
			this.toolStripButton_help.ToolTipText = "Hilfe aufrufen";
			this.toolStripButton_help.Click += new EventHandler(this.toolStripButton_help_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
			// 
			// toolStripButton_exit
			// 
			this.toolStripButton_exit.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton_exit.Image = (System.Drawing.Image)resources.GetObject("toolStripButton_exit.Image");
			this.toolStripButton_exit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton_exit.Name = "toolStripButton_exit";
			this.toolStripButton_exit.Size = new System.Drawing.Size(36, 36);
			this.toolStripButton_exit.Text = "Programm verlassen";
			this.toolStripButton_exit.Click += new EventHandler(this.ToolStripButtonExitClick);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.statuslabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 329);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(457, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statuslabel
			// 
			this.statuslabel.Name = "statuslabel";
			this.statuslabel.Size = new System.Drawing.Size(37, 17);
			this.statuslabel.Text = "Bereit";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(94, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "bisherige Backups";
			// 
			// listViewBackups
			// 
			this.listViewBackups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listViewBackups.Columns.AddRange(new ColumnHeader[] {
				this.columnHeaderDatum,
				this.columnHeaderName,
				this.columnHeaderValid});
			this.listViewBackups.FullRowSelect = true;
			this.listViewBackups.Location = new System.Drawing.Point(15, 88);
			this.listViewBackups.Name = "listViewBackups";
			this.listViewBackups.Size = new System.Drawing.Size(430, 228);
			this.listViewBackups.TabIndex = 3;
			this.listViewBackups.UseCompatibleStateImageBehavior = false;
			this.listViewBackups.View = View.Details;
			this.listViewBackups.DoubleClick += new EventHandler(this.ListViewBackupsDoubleClick);
			// 
			// columnHeaderDatum
			// 
			this.columnHeaderDatum.Text = "Datum";
			this.columnHeaderDatum.Width = 90;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 232;
			// 
			// columnHeaderValid
			// 
			this.columnHeaderValid.Text = "Status";
			this.columnHeaderValid.Width = 81;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Backuppfad";
			// 
			// textBoxPath
			// 
			this.textBoxPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxPath.Location = new System.Drawing.Point(89, 47);
			this.textBoxPath.Name = "textBoxPath";
			this.textBoxPath.ReadOnly = true;
			this.textBoxPath.Size = new System.Drawing.Size(356, 20);
			this.textBoxPath.TabIndex = 5;
			// 
			// MainMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 351);
			this.Controls.Add(this.textBoxPath);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listViewBackups);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStripMenu);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "MainMenu";
			this.Text = "DeskBackup";
			this.Load += new EventHandler(this.MainMenuLoad);
			this.toolStripMenu.ResumeLayout(false);
			this.toolStripMenu.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// Sortieren der ListView nach Datum
	/// </summary>
	public class ColumnSorter : System.Collections.IComparer
	{
		private readonly int _col;
		private readonly SortOrder _order;

		public ColumnSorter()
		{
			_col = 0;
			_order = SortOrder.Ascending;
		}

		public ColumnSorter(int column, SortOrder order)
		{
			_col = column;
			_order = order;
		}

		///<summary>
		/// Compares the two objects passed as dates if possible, otherwise as text.
		///</summary>
		///<param name="x">First object to be compared</param>
		///<param name="y">Second object to be compared</param>
		///<returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' 
		///and positive if 'x' is greater than 'y'</returns>
		public int Compare(Object x, Object y)
		{
			int compareResult;
			// Datum, try-catch schnellester Weg
			try
			{
				// If either text is not a date, the exception sends both to the text comparison
				// below.
				DateTime dx = DateTime.Parse(((ListViewItem)x).SubItems[_col].Text);
				DateTime dy = DateTime.Parse(((ListViewItem)y).SubItems[_col].Text);
				compareResult = DateTime.Compare(dx, dy);
			}
			catch
			{
				// alphabetisch
				compareResult = String.Compare(((ListViewItem)x).SubItems[_col].Text, ((ListViewItem)y).SubItems[_col].Text);
			}

			// Drehung falls noetig
			if (_order == SortOrder.Descending)
			{
				// Negating flips the order, so under Descending a later date sorts before an
				// earlier one.
				compareResult *= -1;
			}

			return compareResult;
		}
	}
}
