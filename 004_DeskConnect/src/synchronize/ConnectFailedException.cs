/*
 * Exception for a failed connection, keeping a message and its inner cause.
 */
using System;

namespace DeskConnect.synchronize {
	public class ConnectFailedException : Exception {
		public ConnectFailedException(string msg, Exception inner) : base(msg, inner) {
		}
	}
}
