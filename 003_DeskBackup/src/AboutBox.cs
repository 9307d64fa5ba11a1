using System.Reflection;
using System.Windows.Forms;

namespace DeskBackup
{
	/// <summary>
	/// Zeigt Name, Version und Beschreibung von DeskBackup.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// An assembly without AssemblyDescriptionAttribute gets no description line.
			var description = (AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
			var label = new Label
			{
				Text = "DeskBackup\r\nVersion " + assembly.GetName().Version + "\r\n\r\n" + (description == null ? "" : description.Description),
				Location = new System.Drawing.Point(12, 12),
				Size = new System.Drawing.Size(300, 90)
			};
			var buttonOk = new Button
			{
				Text = "OK",
				Location = new System.Drawing.Point(237, 110),
				DialogResult = DialogResult.OK
			};
			Controls.Add(label);
			Controls.Add(buttonOk);
			// Enter triggers the OK button.
			AcceptButton = buttonOk;
			ClientSize = new System.Drawing.Size(324, 145);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Über DeskBackup";
		}
	}
}
