/*
 * Runs an update check and download as a dialog. Worker threads do the network and file work,
 * while a Windows Forms timer on the UI thread shows their progress. On load,
 * LoadFromDesktimerHomepage fetches the online version file and compares it with the installed
 * one. The update button then starts loadUpdate, which downloads the setup file into a temp
 * folder. The threads and the timer share plain fields: currentstatus for the text, finished
 * through HasEnded to end a run, and action and result to choose the buttons.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DeskTimer.net.helper;
using DeskConnect.Helper;
using DeskConnect.Properties;

namespace DeskConnect.update
{
	/// <summary>
	/// Überprüft die Internetseite, ob
	/// ein Update vorliegt sowie das Setup aus dem Internet herunterladen
	/// und anschließend übergibt, damit Desk-timer aktualisiert wird.
	/// </summary>
	public class CheckUpdate : Form, IStatus
	{
		private UrlFileTransferHelper conn;

		private IContainer               components;

		private ProgressBar progressBar1;
		private System.Windows.Forms.Timer timer1;

		private Button _button_update;
		private Button _button_abbruch;
		private TextBox _textBox1;
		private Label _label1;

		private bool finished;

    private string filename;

    private string startsetuppath;

		private string currentstatus = "Suche aktuelle Version auf Desk-Timer Homepage";

    /// <summary>
    /// Set by the cancel button; this class reads it only after ReadUrl returns, to choose the
    /// final message.
    /// </summary>
    private bool abort;

    /// <summary>
    /// Either "loadversion" or "loadupdate"; timer1_Tick uses it to pick the buttons when a run
    /// ends.
    /// </summary>
    private string action;

    private bool result;

    #region Constructor

    public CheckUpdate()
		{
			InitializeComponent();
		}

		#endregion

		#region Events

		private void timer1_Tick(object sender, EventArgs e)
		{
			#region try
			try
			{
				#region Update Status

				// The bar loops as a busy indicator. With the default range of 0 to 100 and the
				// timer's default interval of 100 ms, one sweep takes about ten seconds.
				this.progressBar1.Increment(1);

				if (this.progressBar1.Value == this.progressBar1.Maximum)
				{
					this.progressBar1.Value = this.progressBar1.Minimum;
				}

				if (this._textBox1.Text != currentstatus)
				{
					this._textBox1.Text = currentstatus;
				}

				if (HasEnded)
				{
					timer1.Stop();

					this.progressBar1.Value = this.progressBar1.Maximum;

					// After a version check, the update button appears only when a newer version
					// was found.
					if (action == "loadversion")
					{
						this._button_update.Enabled = result;
						this._button_update.Visible = result;
						this._button_abbruch.Text = "schließen";
					}
					else if (action == "loadupdate")
					{
						// After a download the button always becomes Installieren, even on abort
						// or failure; if StartSetupPath is still null, a click downloads again.
						this._button_update.Text = "Installieren";
						this._button_update.Enabled = true;
						this._button_update.Visible = true;
						this._button_abbruch.Text = "schließen";
					}
				}

				#endregion

			}
			#endregion
			#region catch
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, "Fehler bei timer1_Tick");
			}
			#endregion
		}

		private void CheckUpdate_Load(object sender, EventArgs e)
		{
			timer1.Start();
			// The check runs off the UI thread so the timer keeps ticking; the thread reports back
			// only through the shared fields.
			Thread thr = new Thread(LoadFromDesktimerHomepage);
			thr.Name = "main - loadDeskTimer";
			thr.Start();
		}

		#endregion

		#region Methods

		#region Internet

		/// <summary>
		/// Methode, welche die XML-Datei von der Homepage läd
		/// und ggf. Angaben über Desk-timer zurückgibt.
		/// </summary>
		private void LoadFromDesktimerHomepage()
		{
			#region try
			try
			{
				#region load Desk-Timer.xml

				action = "loadversion";
				result = false;
				conn = new UrlFileTransferHelper();

				ConnectionData connectiondata = new ConnectionData();
				conn.Status = this;

				connectiondata.Uri = Settings.Default.updateurl;

				// The online file is saved under the base path and then compared with the
				// installed copy in the common application data folder.
				string destFilename = System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePath, "desktimer.xml");

				// starten des Download
				conn.ReadUrl(connectiondata, destFilename);

				if (!abort)
				{
					#region Seite wurde nicht abgebrochen

					// XML-Datei auslesen
					UpdateXmlHandler parser = new UpdateXmlHandler();

					// Datei existiert?
					if (File.Exists(destFilename))
					{
						// die Datei kann wie eine normale XML-Datei geparst werden
						Stream input = new FileStream(destFilename, FileMode.Open);
						parser.ReadEntries(input);
						input.Close();

						this.filename = parser.Filename;

						// Download der Datei ist erfolgt, nun aktuelle XML Datei von Desk-Timer laden und
						// vergleichen

						// Versionsnummer von lokaler zu OnlineVersion vergleichen

						UpdateXmlHandler parser2 = new UpdateXmlHandler();

						string commonappdata = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						string desktimerdatafolder = Path.Combine(commonappdata, "Desk-Timer");
						destFilename = Path.Combine(desktimerdatafolder, "desktimer.xml");						

						if (File.Exists(destFilename))
						{
							// die Datei kann wie eine normale XML-Datei geparst werden
							input = new FileStream(destFilename, FileMode.Open);
							parser2.ReadEntries(input);
							input.Close();

							// vergleichen der Versionen
							if (parser.Version > parser2.Version)
							{
								// neuere Version ist verfügbar
								this.currentstatus = "Version " + parser.Version + " liegt zum Herunterladen bereit";
								result = true;
							}
							else
							{
								// keine neuere Version
								this.currentstatus = "Es liegen keine Updates bereit. Aktuellste Version: " + parser.Version;
							}
						}
						else
						{
							// Datei konnte nicht gefunden werden
							this.currentstatus = "lokale Version kann nicht ermittelt werden.";
						}
					}
					else
					{
						this.currentstatus = "Die aktuellste Version konnte nicht ermittelt werden.";
					}
					#endregion
				}
				else
				{
					this.currentstatus = "Benutzer hat die Aktion abgebrochen";
					// ENDE
				}
				#endregion

				HasEnded = true;
			}
			#endregion
			#region catch
			catch (Exception exc)
			{
				// Any failure ends the run with the exception text as the status, so the timer
				// stops; the message box is shown from the worker thread.
				this.currentstatus = exc.Message;
				HasEnded = true;
				MessageBox.Show(exc.Message, "Fehler bei LoadFromDesktimerHomepage");
			}
			#endregion
		}

		/// <summary>
		/// Liefert den Status der Verbindung zurück
		/// </summary>
		public String Status
		{
			get
			{
				return currentstatus;
			}

			set
			{
				currentstatus = value;
			}
		}

		public bool HasEnded
		{
			set
			{
				finished = value;
			}
			get
			{
				return finished;
			}
		}


		private void loadUpdate()
		{
			#region try
			try
			{
				#region load Desk-Timer.xml

				action = "loadupdate";
				result = false;
				conn = new UrlFileTransferHelper();

				ConnectionData connectiondata = new ConnectionData();
				conn.Status = this;

				// Resolves the file name relative to the update URL, so a plain name replaces the
				// last segment of that URL.
				connectiondata.Uri = new Uri(new Uri(Settings.Default.updateurl), filename).AbsoluteUri;

				string destFilename = System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePathDeskTimerConfiguration, "temp/" + filename);
				string tempFolder = Path.GetFullPath(Path.Combine(Settings.Default.BaseConfiguration.BasePathDeskTimerConfiguration, "temp"));

				// Zieldatei muss im temp-Verzeichnis liegen
				if (string.IsNullOrEmpty(filename) || !IsInsideFolder(destFilename, tempFolder))
				{
					// An empty name, or one that resolves outside temp (for example through ..
					// segments), ends the run before any download.
					this.currentstatus = "Die Installationsdatei konnte nicht ermittelt werden.";
					HasEnded = true;
					return;
				}

				// starten des Download
				Directory.CreateDirectory(tempFolder);
				// The temp folder is created just before this call, so the download has a target
				// directory.
				conn.ReadUrl(connectiondata, destFilename);

				if (!abort)
				{
					#region Seite wurde nicht abgebrochen

					// Datei existiert?
					if (File.Exists(destFilename))
					{
						// startsetuppath is set only when the file exists, but the status and
						// result below report success either way.
						startsetuppath = destFilename;
					}
					this.currentstatus = "Installationsdatei ist heruntergeladen. Installation wird gestartet.";
					result = true;

					#endregion
				}
				else
				{
					this.currentstatus = "Benutzer hat die Aktion abgebrochen";
					// ENDE
				}
				#endregion

				HasEnded = true;
			}
			#endregion
			#region catch
			catch (Exception exc)
			{
				this.currentstatus = exc.Message;
				HasEnded = true;
				MessageBox.Show(exc.Message, "Fehler bei loadUpdate");
			}
			#endregion
		}

		private static bool IsInsideFolder(string path, string folder)
		{
			// The added separator makes the prefix test match whole folder names. With folder
			// C:\a\temp, C:\a\temp2\x.exe fails and C:\a\temp\x.exe passes, and case is ignored.
			string root = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		#endregion

		#endregion

		#region Properties

		public string StartSetupPath
		{
			get { return startsetuppath; }
		}

		#endregion

		#region Buttons

		private void button_update_Click(object sender, EventArgs e)
		{
			// A known setup path means the download is done, so the click closes the dialog with
			// Yes and the caller reads StartSetupPath.
			if (startsetuppath != null)
			{
				DialogResult = DialogResult.Yes;
				Close();
			}
			else
			{
				this._button_abbruch.Text = "Abbrechen";
				this._button_update.Enabled = false;
				this._button_update.Visible = false;

				// HasEnded is cleared before the timer restarts so the first tick does not treat
				// the previous run as finished.
				HasEnded = false;
				this.progressBar1.Value = 0;
				timer1.Start();

				Thread thr = new Thread(loadUpdate);
				thr.Name = "main - loadDeskTimer";
				thr.Start();
			}
		}

		private void button_abbruch_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel, so on a form shown with ShowDialog the click
			// also closes the dialog.
			this.abort = true;
		}

		#endregion

		#region dispose and initialize

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckUpdate));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this._button_update = new System.Windows.Forms.Button();
			this._button_abbruch = new System.Windows.Forms.Button();
			this._textBox1 = new System.Windows.Forms.TextBox();
			this._label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(13, 60);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(289, 18);
			this.progressBar1.Step = 1;
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 0;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// button_update
			// 
			this._button_update.Enabled = false;
			this._button_update.Location = new System.Drawing.Point(13, 95);
			this._button_update.Name = "button_update";
			this._button_update.Size = new System.Drawing.Size(163, 23);
			this._button_update.TabIndex = 1;
			this._button_update.Text = "Herunterladen && Installieren";
			this._button_update.UseVisualStyleBackColor = true;
			this._button_update.Visible = false;
			this._button_update.Click += new System.EventHandler(this.button_update_Click);
			// 
			// button_abbruch
			// 
			this._button_abbruch.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._button_abbruch.Location = new System.Drawing.Point(183, 95);
			this._button_abbruch.Name = "button_abbruch";
			this._button_abbruch.Size = new System.Drawing.Size(119, 23);
			this._button_abbruch.TabIndex = 2;
			this._button_abbruch.Text = "Abbrechen";
			this._button_abbruch.UseVisualStyleBackColor = true;
			this._button_abbruch.Click += new System.EventHandler(this.button_abbruch_Click);
			// 
			// textBox1
			// 
			this._textBox1.Location = new System.Drawing.Point(12, 34);
			this._textBox1.Name = "textBox1";
			this._textBox1.ReadOnly = true;
			this._textBox1.Size = new System.Drawing.Size(289, 20);
			this._textBox1.TabIndex = 3;
			this._textBox1.Text = "Suche aktuelle Version auf Desk-Timer Homepage";
			// 
			// label1
			// 
			this._label1.AutoSize = true;
			this._label1.Location = new System.Drawing.Point(12, 18);
			this._label1.Name = "label1";
			this._label1.Size = new System.Drawing.Size(84, 13);
			this._label1.TabIndex = 4;
			this._label1.Text = "Aktueller Status:";
			// 
			// CheckUpdate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(314, 121);
			this.Controls.Add(this._label1);
			this.Controls.Add(this._textBox1);
			this.Controls.Add(this._button_abbruch);
			this.Controls.Add(this._button_update);
			this.Controls.Add(this.progressBar1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CheckUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "nach Updates suchen...";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.CheckUpdate_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion

	}
}
