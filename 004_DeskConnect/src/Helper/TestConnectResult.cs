/*
 * Plain data holder pairing a status string and result number with an exception.
 */
using System;

namespace DeskConnect.Helper
{
    public class TestConnectResult
    {
        public Exception Exception { get; set; }
        public String Status { get;set; }
        public int ResultNumber { get;set; }
    }
}
