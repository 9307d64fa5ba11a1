using System.Collections.Generic;

namespace Desk_Timer.items.manager
{
    /// <summary>
    /// Hält alle Kalender des Desk-Timers und den Feiertagskalender.
    /// </summary>
    public class AppointmentKalenderManager
    {
        public AppointmentKalenderManager()
        {
            AppointmentKalenders = new List<AppointmentKalender>();
        }

        /// <summary>
        /// Die Kalender mit den Terminen.
        /// </summary>
        public List<AppointmentKalender> AppointmentKalenders { get; set; }

        /// <summary>
        /// Der Kalender mit den Feiertagen, null wenn keiner geladen ist.
        /// </summary>
        public AppointmentKalender HolidayKalender { get; set; }
    }
}
