/*
 * Shows an exception in a message box, using a localized message and title looked up by prefix,
 * with fallbacks when no text is found.
 */
#region Using directives

using System;
using System.Text;
using DeskTimer.Utils;
using System.Windows.Forms;

#endregion

namespace DeskConnect.Helper
{
	public class MessageHelper
	{

		/// <summary>
		/// Uses the "global" prefix for the text lookup.
		/// </summary>
		public static void ShowError(Exception ex)
		{
			ShowError(ex, "global");
		}

        public static void ShowError(Exception ex, string prefix) {
            string msg;
            string title;
            LanguageProperties sp = LanguageProperties.GetInstance();
            // A found text is used as a format string with the exception message as argument {0};
            // when no text is found, the raw exception message is shown.
            msg = sp.GetString("error", prefix);
            if (msg != null)
            {
                msg = string.Format(msg, ex.Message);
            } else
            {
                msg = ex.Message;
            }
            // The title is looked up separately, so a prefix can have a message text but no title,
            // in which case the fixed German title is used.
            title = sp.GetString("error_title", prefix);
            if (title == null)
            {
                title = "Es ist ein Fehler aufgetreten !!!";
            }
            MessageBox.Show(msg, title);

        }
	}
}
