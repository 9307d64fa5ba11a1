using System;
using System.Collections.Generic;
using System.Drawing;
using Desk_Timer.items.manager;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DevComponents.DotNetBar.Schedule;
using Appointment = DeskTimer.net.items.desktimer.appointment.Appointment;
using ModelAppointment = DevComponents.Schedule.Model.Appointment;

namespace DeskTimer.net.Formulare
{
    /// <summary>
    /// Überträgt die Termine der Kalender in das Modell der Kalenderansicht: jedes Vorkommen im
    /// Zeitraum des Modells wird ein Modelltermin.
    /// </summary>
    public static class CalendarViewModelConverter
    {
        /// <summary>
        /// Erstellt das Modell mit den Terminen des Kalenders. Es umfasst das Vorjahr, dieses und das nächste Jahr.
        /// </summary>
        public static CalendarViewModelData CreateModel(AppointmentKalender kalender)
        {
            var data = new CalendarViewModelData(new DateTime(DateTime.Today.Year - 1, 1, 1), new DateTime(DateTime.Today.Year + 2, 1, 1));
            AddAppointmentsToModel(kalender, data, null);
            return data;
        }

        /// <summary>
        /// Fügt die Feiertage als Termine aller Kalender (ohne Besitzer) mit dem Bild "holiday" hinzu.
        /// Die Ansicht braucht dafür nichts; die Feiertage stehen im Modell.
        /// </summary>
        public static void AppendFeiertageToModel(CalendarView view, CalendarViewModelData data, AppointmentKalender feiertage)
        {
            AddAppointmentsToModel(feiertage, data, null);
            foreach (ModelAppointment appointment in data.Kalender[feiertage])
            {
                appointment.OwnerKey = "";
                appointment.ImageKey = "holiday";
            }
        }

        /// <summary>
        /// Fügt die Termine des Kalenders dem Modell hinzu (nur die der Kategorien, wenn angegeben).
        /// Ein Kalender, der schon im Modell ist, bleibt unverändert.
        /// </summary>
        public static void AddAppointmentsToModel(AppointmentKalender kalender, CalendarViewModelData data, ICollection<Kategorie> kategorien)
        {
            if (data.Kalender.ContainsKey(kalender))
            {
                return;
            }
            var liste = new List<ModelAppointment>();
            data.Kalender.Add(kalender, liste);
            if (kalender.AppointmentContainer == null)
            {
                return;
            }
            foreach (Appointment termin in kalender.AppointmentContainer.Termine)
            {
                if (kategorien != null && !termin.HasKategorie(kategorien))
                {
                    continue;
                }
                Occurence occurence = termin.Occurence;
                // The regular dates, without the moved ones: a moved date is added at its new day below.
                DateTime tag = data.Start;
                while (true)
                {
                    DateTime naechster = occurence.FindNextOccurence(tag, false, true);
                    if (naechster == DateTime.MinValue || naechster.Date >= data.Ende)
                    {
                        break;
                    }
                    if (!IsMoved(occurence, naechster))
                    {
                        AddOccurence(kalender, data, liste, termin, naechster.Date);
                    }
                    tag = naechster.Date.AddDays(1);
                }
                if (occurence.TermineMoved != null)
                {
                    foreach (AppointmentDate verschoben in occurence.TermineMoved)
                    {
                        if (verschoben.Terminstart.Date >= data.Start && verschoben.Terminstart.Date < data.Ende)
                        {
                            AddOccurence(kalender, data, liste, termin, verschoben.Terminstart.Date);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt die Termine des Kalenders aus dem Modell.
        /// </summary>
        public static void RemoveAppointementsFromModel(AppointmentKalender kalender, CalendarViewModelData data)
        {
            List<ModelAppointment> liste;
            if (!data.Kalender.TryGetValue(kalender, out liste))
            {
                return;
            }
            foreach (ModelAppointment appointment in liste)
            {
                data.CalendarModel.Appointments.Remove(appointment);
                data.Originale.Remove(appointment);
            }
            data.Kalender.Remove(kalender);
        }

        private static bool IsMoved(Occurence occurence, DateTime datum)
        {
            if (occurence.TermineMoved != null)
            {
                foreach (AppointmentDate verschoben in occurence.TermineMoved)
                {
                    if (verschoben.Originaldate.Date == datum.Date)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ein Modelltermin für den Tag: ohne Uhrzeit ganztägig, ohne Endzeit eine halbe Stunde,
        /// an den ersten Tagen eines mehrtägigen Termins bis Mitternacht.
        /// </summary>
        private static void AddOccurence(AppointmentKalender kalender, CalendarViewModelData data, List<ModelAppointment> liste,
                                         Appointment termin, DateTime tag)
        {
            DateTime start = termin.Occurence.GetTime(tag);
            DateTime ende = termin.Occurence.GetEndTime(tag);
            if (start == DateTime.MinValue)
            {
                start = tag;
                ende = tag.AddDays(1);
            }
            else if (ende == DateTime.MaxValue)
            {
                ende = tag.AddDays(1);
            }
            else
            {
                ende = tag + ende.TimeOfDay;
                if (ende <= start)
                {
                    ende = start.AddMinutes(30);
                }
            }
            var appointment = new ModelAppointment
                              {
                                  Id = kalender.Name + "|" + termin.Id + "|" + tag.ToString("yyyyMMdd"),
                                  StartTime = start,
                                  EndTime = ende,
                                  Subject = termin.Name,
                                  Description = termin.Bemerkung,
                                  OwnerKey = kalender.Name,
                                  ImageKey = termin.Occurence.Termin.HasAlarmUhrzeit ? "alarm" : null,
                                  CategoryColor = ColorTranslator.ToHtml(kalender.Farbe)
                              };
            liste.Add(appointment);
            data.Originale.Add(appointment, termin);
            data.CalendarModel.Appointments.Add(appointment);
        }
    }
}
