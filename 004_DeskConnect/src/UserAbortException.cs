using System;

namespace DeskConnect
{
	/// <summary>
	/// Benutzer hat die Aktion abgebrochen
	/// </summary>
	public class UserAbortException : Exception
	{
		/// <summary>
		/// Its own type, so callers can tell a user cancel from other failures.
		/// </summary>
		public UserAbortException() : base()
		{}

		public UserAbortException(string message)
			: base(message)
		{ }
	}
}
