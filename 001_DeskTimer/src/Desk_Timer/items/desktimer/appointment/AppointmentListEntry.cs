/*
 * Pairs one Appointment with an AppointmentKalender as a single entry of an AppointmentList.
 */
using Desk_Timer.items.manager;

namespace DeskTimer.net.items.desktimer.appointment
{
    public class AppointmentListEntry
    {
        public Appointment Appointment { get; set;}
        public AppointmentKalender AppointmentKalender { get; set;}
    }
}
