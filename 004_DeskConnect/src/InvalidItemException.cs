/*
 * Exception with a message and an optional inner cause, raised when an Outlook item has an
 * unrecognised type.
 */
using System;

namespace DeskConnect
{
    public class InvalidItemException : Exception
    {
        public InvalidItemException(String msg) : base(msg)
        {
            
        }

        public InvalidItemException(String msg, Exception ex)
            : base(msg, ex)
        {
            
        }
    }
}
