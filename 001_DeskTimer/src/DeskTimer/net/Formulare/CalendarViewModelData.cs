using System;
using System.Collections.Generic;
using Desk_Timer.items.manager;
using DevComponents.Schedule.Model;
using Appointment = DeskTimer.net.items.desktimer.appointment.Appointment;
using ModelAppointment = DevComponents.Schedule.Model.Appointment;

namespace DeskTimer.net.Formulare
{
    /// <summary>
    /// Das Modell einer Kalenderansicht: die Termine der angezeigten Kalender, für jeden Tag des
    /// Zeitraums Start bis Ende als eigener Modelltermin, und deren Desk-Timer Originale.
    /// </summary>
    public class CalendarViewModelData
    {
        internal CalendarViewModelData(DateTime start, DateTime ende)
        {
            Start = start;
            Ende = ende;
            CalendarModel = new CalendarModel();
            Kalender = new Dictionary<AppointmentKalender, List<ModelAppointment>>();
            Originale = new Dictionary<ModelAppointment, Appointment>();
        }

        public CalendarModel CalendarModel { get; private set; }

        /// <summary>
        /// Erster Tag des Zeitraums, für den Termine im Modell stehen.
        /// </summary>
        public DateTime Start { get; private set; }

        /// <summary>
        /// Der Tag nach dem Zeitraum.
        /// </summary>
        public DateTime Ende { get; private set; }

        /// <summary>
        /// Die Modelltermine je Kalender im Modell.
        /// </summary>
        internal Dictionary<AppointmentKalender, List<ModelAppointment>> Kalender { get; private set; }

        internal Dictionary<ModelAppointment, Appointment> Originale { get; private set; }

        /// <summary>
        /// Liefert den Desk-Timer Termin zu einem Modelltermin, null wenn er nicht aus diesem Modell ist.
        /// </summary>
        public Appointment GetDeskTimerOriginal(ModelAppointment appointment)
        {
            Appointment original;
            return appointment != null && Originale.TryGetValue(appointment, out original) ? original : null;
        }
    }
}
