/*
 * Holds the appointments of one file in two structures kept in step: a linked list that keeps
 * insertion order for enumeration and filtering, and a hash table keyed by appointment id for
 * lookup. AddTermin is the single path in; it sets the owner, the alias and a unique id before
 * inserting into both structures, and AddContainer and AddTermine feed through it. RemoveTermin
 * takes an entry out of both. FilterTermine asks each appointment's Occurence for its next date
 * and keeps those that fall within a day range.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Desk_Timer.items.desktimer.serializer;

namespace DeskTimer.net.items.desktimer.appointment
{
    /// <summary>
    /// Container, der alle Termine einer Datei hält
    /// </summary>
    public class AppointmentContainer 
    {
        /// <summary>
        /// Keeps insertion order; AddTermin appends at the end, so an appointment that replaces an
        /// existing id moves to the end rather than taking the old position.
        /// </summary>
        private readonly LinkedList<Appointment> _termine;
        /// <summary>
        /// Maps id to Appointment for GetTermin and CheckId; every entry here must also be in
        /// _termine, and AddTermin and RemoveTermin update both.
        /// </summary>
        private readonly Hashtable _terminhash;
        private string _alias;
        private readonly KategorieContainer _kategoriecontainer;
        public DateTime LastSaved;
        
        public System.Resources.ResourceManager ResourceManager { get; set; }

        public AppointmentContainer(KategorieContainer kategoriecontainer)
        {
            _termine = new LinkedList<Appointment>();
            _terminhash = new Hashtable();
            _kategoriecontainer = kategoriecontainer;
        }

        public KategorieContainer KategorieContainer
        {
            get { return _kategoriecontainer; }
        }

        public string Alias
        {
            get { return _alias; }
            // Applies the new alias to the appointments already held; AddTermin sets it on later
            // additions, so all contained appointments carry the container's alias.
            set
            {
                _alias = value;
                foreach (Appointment termin in _termine)
                {
                    // und setze Alias aller enthaltenen Termine!
                    termin.Alias = _alias;
                }
            }
        }

        /// <summary>
        /// Adds every appointment of the other container without replacing, so an id already
        /// present here gets a fresh one. The Appointment objects themselves are added, not copies:
        /// their AppointmentContainer then points here while the other container still lists them.
        /// Always returns true.
        /// </summary>
        public bool AddContainer(AppointmentContainer container)
        {
            foreach (Appointment termin in container._termine)
            {
                AddTermin(termin, false);
                termin.Alias = _alias;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when a new id had to be generated: either the appointment had none, or
        /// its id was taken and replace was false. With replace true, the held appointment with
        /// that id is removed first and the new one keeps the id.
        /// </summary>
        public bool AddTermin(Appointment termin, bool replace)
        {
            termin.AppointmentContainer = this;
            bool eigen = false;
            if (termin.Id == null)
            {
                termin.Id = GenerateNewId();
                eigen = true;
            }
            else if (CheckId(termin.Id))
            {
                if (replace)
                {
                    RemoveTermin(termin.Id);
                }
                else
                {
                    termin.Id = GenerateNewId();
                    eigen = true;
                }
            }

            _termine.AddLast(termin);

            // Hashtable.Add throws on a duplicate key; the branches above ensure the id is unused
            // at this point.
            _terminhash.Add(termin.Id, termin);
            termin.Alias = _alias;

            return eigen;
        }

        public void Clear()
        {
            _termine.Clear();
            _terminhash.Clear();
        }

        /**
        * Diese Methode entfernt einen Termin aus dem Container.
        *      
        * @param id Die zu löschende Termin-ID
        * @return gibt true zurück, wenn er gelöscht wurde oder false, wenn es diesen Termin nicht gibt
        */
        public bool RemoveTermin(string id)
        {
            // A missing id yields null from the Hashtable indexer; a null id throws
            // ArgumentNullException.
            Appointment termin = (Appointment)_terminhash[id];
            if (termin == null)
            {
                return false;
            }

            _terminhash.Remove(id);

            // Removing inside the foreach works only because the loop returns right after;
            // iterating further would throw. The final false is reached only if the table held an
            // id the list did not.
            foreach (Appointment item in _termine)
            {
                if (termin.Id.Equals(item.Id))
                {
                    _termine.Remove(item);
                    return true;
                }
            }
            return false;
        }

        public Appointment GetTermin(string id)
        {
            return (Appointment)_terminhash[id];
        }

        /// <summary>
        /// Returns the internal list itself, so adding or removing through it does not update the
        /// id table used by GetTermin and CheckId.
        /// </summary>
        public ICollection<Appointment> Termine 
        {
            get { return _termine; }
        }

        public static Appointment CreateTermin()
        {
            return new Appointment();
        }

        /// <summary>
        /// Hashtable.ContainsKey throws for a null id; AddTermin handles a null id before calling
        /// this.
        /// </summary>
        public bool CheckId(string id)
        {
            return _terminhash.ContainsKey(id);
        }

        public int Count 
        {
            get
            {
                return _termine.Count;
            }
        }

        /// <summary>
        /// Draws ids from IdGenerator until one is not held here; the loop has no upper bound.
        /// </summary>
        private string GenerateNewId()
        {
            string id;
            do
            {
                id = IdGenerator.CreateId();
            } while (CheckId(id));

            return id;
        }

        public ICollection<Appointment> FilterTermine(DateTime start, int tage)
        {
            return FilterTermine(null, start, tage);
        }

        /// <summary>
        /// ende is start plus tage days with the time of day kept, e.g. start 1 Mar 10:00 with tage
        /// 2 gives 3 Mar 10:00.
        /// </summary>
        public ICollection<Appointment> FilterTermine(ICollection<Appointment> ziel, DateTime start, int tage)
        {
            DateTime ende = start.AddDays(tage);
            return FilterTermine(ziel, start, ende);
        }

        public ICollection<Appointment> FilterTermine(DateTime start, DateTime ende)
        {
            return FilterTermine(null, start, ende);
        }

        /// <summary>
        /// Returns null when ende is before start. Otherwise it appends to ziel, or to a new list
        /// when ziel is null, every appointment whose next occurrence on or after start
        /// (DateTime.MinValue meaning none) falls on or before ende's calendar day. With ende 3 Mar
        /// 10:00, an occurrence at 3 Mar 18:00 is still included. A reused ziel can receive the
        /// same appointment twice.
        /// </summary>
        public ICollection<Appointment> FilterTermine(ICollection<Appointment> ziel, DateTime start, DateTime ende)
        {
            if (ende < start)
            {
                return null;
            }

            if (ziel == null)
            {
                ziel = new List<Appointment>();
            }

            foreach (Appointment appointment in _termine)
            {
                DateTime termin = appointment.Occurence.FindNextOccurence(start);
                if (termin != DateTime.MinValue)
                {
                    if (termin.Date.CompareTo(ende.Date) <= 0)
                    {
                        ziel.Add(appointment);
                    }
                }
            }

            return ziel;
        }

        public int Netlength { get; set; }

        public DateTime Netdate { get; set; }

        public string Name { get; set; }

        #region TerminletListe #################################################

        /// <summary>
        /// Adds each entry's Appointment through AddTermin, so ids are checked per entry; the
        /// entries' AppointmentKalender values are not kept.
        /// </summary>
        public void AddTermine(AppointmentList list, bool replace)
        {
            foreach (AppointmentListEntry entry in list.Termine)
            {
                this.AddTermin(entry.Appointment, replace);
            }
        }
        #endregion
    }
}
