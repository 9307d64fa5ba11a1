/*
 * Exception carrying a message, optionally wrapping an inner exception as its cause.
 */
using System;

namespace DeskConnect
{
    public class SyncNotSupported : Exception
    {
        public SyncNotSupported(String msg): base(msg)
        { }

        public SyncNotSupported(String msg, Exception ex) : base(msg,ex) { }
    }
}
