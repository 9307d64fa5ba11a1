using System.Drawing;
using DeskTimer.net.items.desktimer.appointment;

namespace Desk_Timer.items.manager
{
    /// <summary>
    /// One calendar of the desk calendar: a named appointment file with its colour.
    /// </summary>
    public class AppointmentKalender
    {
        public string Name { get; set; }
        public Color Farbe { get; set; }

        /// <summary>
        /// Die Termine dieses Kalenders (der Inhalt seiner Termindatei).
        /// </summary>
        public AppointmentContainer AppointmentContainer { get; set; }
    }
}
