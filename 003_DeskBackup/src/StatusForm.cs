using System;
using System.Windows.Forms;

namespace DeskBackup
{
	/// <summary>
	/// Zeigt den Fortschritt eines Backups oder einer Wiederherstellung, die in einem eigenen Thread
	/// laeuft. ShowStatus und SetEnded duerfen aus diesem Thread aufgerufen werden. Nach SetEnded
	/// schliesst sich das Fenster; nach einem Fehler bleibt die Meldung stehen, bis der Benutzer es
	/// schliesst.
	/// </summary>
	public class StatusForm : Form
	{
		private readonly TextBox textBoxStatus;
		private readonly Button buttonClose;

		public StatusForm()
		{
			// Set before the anchored controls are added, so they keep their places.
			ClientSize = new System.Drawing.Size(484, 222);
			textBoxStatus = new TextBox
			{
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Vertical,
				Location = new System.Drawing.Point(12, 12),
				Size = new System.Drawing.Size(460, 170),
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
			};
			buttonClose = new Button
			{
				Text = "Schließen",
				Location = new System.Drawing.Point(397, 190),
				Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
				DialogResult = DialogResult.Cancel
			};
			Controls.Add(textBoxStatus);
			Controls.Add(buttonClose);
			CancelButton = buttonClose;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "DeskBackup";
		}

		public void ShowStatus(string text)
		{
			Post(() => textBoxStatus.AppendText(text + Environment.NewLine));
		}

		public void SetEnded()
		{
			Post(Close);
		}

		/// <summary>
		/// Runs the action on the form's thread; once the user has closed the form it is dropped.
		/// </summary>
		private void Post(MethodInvoker action)
		{
			try
			{
				if (IsHandleCreated && !IsDisposed)
					BeginInvoke(action);
			}
			catch (InvalidOperationException)
			{
				// closed between the check and the call
			}
		}
	}
}
