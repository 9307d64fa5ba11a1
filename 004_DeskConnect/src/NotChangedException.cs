using System;

namespace DeskConnect
{
    /// <summary>
    /// Ausnahmefehler falls bei einer Synchronisation eine lokale Datei nicht verändert wurde
    /// </summary>
    public class NotChangedException : Exception
    {
        public NotChangedException()
            : base()
        {
        }

        /// <summary>
        /// Thrown by an OUT sync when the local file has not changed since the stored state.
        /// </summary>
        public NotChangedException(string message)
            : base(message)
        {
        }

        public NotChangedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
