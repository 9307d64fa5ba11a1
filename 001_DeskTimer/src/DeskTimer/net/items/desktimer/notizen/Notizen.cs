/*
 * Plain data holder with public fields: a timestamp and two strings.
 */
using System;

namespace DeskTimer.net.items.desktimer.notizen
{
    public class Notizen
    {
        public DateTime Geandert;
        public string Name;
        public string Text;
    }
}
