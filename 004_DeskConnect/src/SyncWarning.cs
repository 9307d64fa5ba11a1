/*
 * Exception type carrying a message, with an optional inner exception.
 */
using System;

namespace DeskConnect {

    public class SyncWarning : Exception {


        public SyncWarning(string msg) : base(msg) {
        }

        public SyncWarning(string msg, System.Exception ex) : base(msg, ex) {
        }
    }

}
