/*
 * Comparer for DateTime that sorts newest first: Compare(earlier, later) returns a positive value,
 * so the later date comes first.
 */
using System;
using System.Collections.Generic;

namespace DeskConnect
{
    /// <summary>
    /// Sortierte Ausgabe nach Datum. 
    /// </summary>
    public class DateTimeComparable : Comparer<DateTime>
    {
        public override int Compare(DateTime x, DateTime y)
        {
            return y.CompareTo(x);
        }
    }
}
