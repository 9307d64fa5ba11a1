using System;
using System.Collections.Generic;
using Desk_Timer.items.manager;

namespace DeskTimer.net.items.desktimer.appointment
{
    /// <summary>
    /// In dieser Liste werden alle Termine eines bestimmten Seitenzeitpunktes gehalten. 
    /// Die Abstände der Termine ist in den einzelnen Ansichten anders, sodass diese Liste
    /// immer neu zu erstellen ist.
    /// </summary>
    public class AppointmentList
    {
        private readonly LinkedList<AppointmentListEntry> _termine;
      
        public AppointmentList()
        {
            _termine = new LinkedList<AppointmentListEntry>();
        }

        public bool AddTermin(AppointmentListEntry termin)
        {
            // LinkedList.Contains uses reference equality here, so two entries for the same
            // appointment can both be added through this overload.
            if (!_termine.Contains(termin))
            {
                _termine.AddLast(termin);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skips the appointment if an entry with the same Id is already in the list.
        /// </summary>
        public bool AddTermin(AppointmentKalender kalender, Appointment termin)
        {
            if (GetTermin(termin.Id) == null)
            {
                var entry = new AppointmentListEntry {Appointment = termin, AppointmentKalender = kalender};
                _termine.AddLast(entry);
                return true;
            }

            return false;
        }
        
        public void Clear()
        {
            _termine.Clear();
        }

        /// <summary>
        /// Diese Methode entfernt einen Termin aus dem Container. Sie ist nur der Vollständigkeit halber 
        /// vorhanden.
        /// </summary> 
        /// <param name="id">Die zu löschende Termin-ID</param>
        /// @return gibt true zurück, wenn er gelöscht wurde oder false, wenn es diesen Termin nicht gibt
        public bool RemoveTermin(string id)
        {
            foreach (var item in _termine)
            {
                // Throws if an entry's appointment or Id is null.
                if (item.Appointment.Id.Equals(id))
                {
                    _termine.Remove(item);
                    return true;
                }
            }
            return false;
        }

        public AppointmentListEntry GetTermin(string id)
        {
            foreach (var item in _termine)
            {
                if (id != null && id.Equals(item.Appointment.Id))
                {
                    return item;
                }
            }

            return null;
        }

        public int Count 
        {
            get { return _termine.Count; }
        }

        public ICollection<AppointmentListEntry> Termine 
        {
            get { return _termine; }
        }

        /// <summary>
        /// Diese Method gibt eine Liste aller TerminListEntries zurück.
        /// </summary>
        public AppointmentList FilterTermine(DateTime start, int tage)
        {
            DateTime ende = start.AddDays(tage);
            return FilterTermine(null, start, ende);
        }

        /// <summary>
        /// Diese Method gibt eine Liste aller TerminListEntries zurück.
        /// </summary>
        public AppointmentList FilterTermine(DateTime start, DateTime ende)
        {
            return FilterTermine(null, start, ende);
        }

        /// <summary>
        /// Diese Method gibt eine Liste aller TerminListEntries zurück.
        /// </summary>
        public AppointmentList FilterTermine(AppointmentList ziel, DateTime start, int tage)
        {
            DateTime ende = start.AddDays(tage);
            return FilterTermine(ziel, start, ende);
        }

        /// <summary>
        /// Diese Method gibt eine Liste aller TerminListEntries zurück.
        /// </summary>
        public AppointmentList FilterTermine(AppointmentList ziel, DateTime start, DateTime ende)
        {
            // Returns null when ende is before start, the same as the container filter.
            if (ende < start)
            {
                return null;
            }

            if (ziel == null)
            {
                ziel = new AppointmentList();
            }

            foreach (AppointmentListEntry appointment in _termine)
            {
                DateTime next = appointment.Appointment.Occurence.FindNextOccurence(start);
                if (next != DateTime.MinValue)
                {
                    // show every entry on the last day, even with time gt enddate
                    if (next.Date.CompareTo(ende.Date) <= 0)
                    {
                        // Entries are added to ziel by reference, so each entry is shared between
                        // this list and ziel.
                        ziel.AddTermin(appointment);
                    }                        
                }
            }

            return ziel;
        }

        /**
        * Diese Methode fügt alle Termine einer Liste an den Container an.
        * @param list die hinzuzufügende Liste
        */
        public void AddTermine(AppointmentList list)
        {
            foreach (AppointmentListEntry appointment in list._termine)
            {
                AddTermin(appointment);
            }
        }
    }
}
