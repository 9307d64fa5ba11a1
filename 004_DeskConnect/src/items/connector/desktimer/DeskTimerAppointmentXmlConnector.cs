using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.Utils;
using DeskConnect.synchronize;
using DeskConnect.Properties;

namespace DeskConnect.items.connector.desktimer
{
    /// <summary>
    /// Connector for DeskTimer appointments; SyncFilter and SyncModifier may be null, in which case
    /// no filtering or modification is applied.
    /// </summary>
    public class DeskTimerAppointmentXmlConnector : IConnector
    {
        #region IDesktimerConnector Members

        /// <summary>
        /// Durch den Filter erôffnete Filterbedinung die zum Filtern verwendet wurde
        /// </summary>
        public string FilterComment { get; private set; }

        #endregion

        public SyncFilter SyncFilter { get; set; }
        public SyncModifier SyncModifier { get; set; }

        private readonly AppointmentContainer _appointmentContainer;
        private readonly DeskTimerAppointmentXmlSerializer _deskTimerAppointmentXmlSerializer;
        /// <summary>
        /// Output encoding handed to the serializer; every write through this connector uses
        /// ISO-8859-1.
        /// </summary>
        private readonly Encoding _writeencoding = Encoding.GetEncoding("ISO-8859-1");

        public AppointmentContainer AppointmentContainer
        {
            get { return _appointmentContainer; }
        }

        // The todo members of IConnector: this connector holds appointments only.
        DeskTimer.net.items.desktimer.todo.TodoContainer IConnector.TodoContainer { get { throw new NotSupportedException(); } }
        bool IConnector.ReadAufgaben(Stream inputstream) { throw new NotSupportedException(); }
        bool IConnector.ReadAufgabenSecure(string dateiname) { throw new NotSupportedException(); }

        public DeskTimerAppointmentXmlSerializer DeskTimerAppointmentXmlSerializer 
        {
            get { return _deskTimerAppointmentXmlSerializer; }
        }


        public DeskTimerAppointmentXmlConnector(KategorieContainer kategorieContainer)
        {
            // The appointment container shares the caller's category container, so several
            // connectors built over it see the same categories.
            _appointmentContainer = new AppointmentContainer(kategorieContainer);
            _deskTimerAppointmentXmlSerializer = new DeskTimerAppointmentXmlSerializer(_writeencoding);
        }

        public void WriteTermineSecure(String trmpath)
        {
            _deskTimerAppointmentXmlSerializer.WriteTermineSecure(trmpath, _appointmentContainer);
        }

        /// <summary>
        /// Writes only appointments whose Id equals the ID of some non-null entry in idlist; a null
        /// idlist writes all of them, while an empty list writes none.
        /// </summary>
        public bool WriteTermineSecure(String trmpath, LinkedList<SyncStatistikEntry> idlist)
        {
            var t = new List<Appointment>();
            foreach (Appointment a in _appointmentContainer.Termine)
            {
                // Every appointment must have an id, including those that would be left out, or
                // the whole write fails before anything is written.
                if (a.Id == null)
                {
                    throw new Exception("Speicherung fehlgeschlagen. Termin hat keine ID");
                }

                bool found = false;
                if (idlist == null)
                {
                    found = true;
                }
                else
                {
                    foreach (SyncStatistikEntry e in idlist)
                    {
                        if (e != null && a.Id.Equals(e.ID))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (found)
                {
                    t.Add(a);
                }
            }
            // The container's Netlength and Netdate are passed along so the written file keeps
            // them even when only a subset of appointments is saved.
            return _deskTimerAppointmentXmlSerializer.WriteTermineSecure(trmpath, t, _appointmentContainer.Netlength, _appointmentContainer.Netdate);
        }


        private bool ReadTermine(Stream inputstream)
        {
            // Reads into the existing container; it is not cleared here first.
            return DeskTimerAppointmentXmlSerializer.ReadTermine(inputstream, _appointmentContainer);
        }

        public bool ReadTermineSecure(String dateiname)
        {
            Stream inputstream = new FileStream(dateiname, FileMode.Open);
            if (inputstream == null)
            {
                throw new Exception("Datei " + dateiname + " konnte nicht erzeugt werden.");
            }

            try
            {
                // The stream is closed in finally, even when parsing throws.
                return ReadTermine(inputstream);
            }
            finally
            {
                inputstream.Close();
            }
        }

        #region IRemoteConnector Members

        /// <summary>
        /// File-based connector: there is no session to open or close, so connecting always
        /// succeeds and disconnecting does nothing.
        /// </summary>
        public bool InitializeConnect()
        {
            return true;
        }

        public void Disconnect()
        {

        }

        public int EntryCount
        {
            get
            {
                // A null container yields 0 instead of throwing.
                if (_appointmentContainer == null || _appointmentContainer.Count == 0)
                {
                    return 0;
                }
                return _appointmentContainer.Count;
            }
        }


        /// <summary>
        /// Liefert den Eintrag
        /// </summary>
        public ISyncEntry GetEntry(int nr)
        {
            // Out-of-range positions return null; an index from 0 to Count - 1 is accepted.
            if (_appointmentContainer == null || _appointmentContainer.Count == 0 || nr >= _appointmentContainer.Count || nr < 0)
            {
                return null;
            }

            // Walks the enumeration to position nr, so each lookup costs time proportional to nr.
            var e = _appointmentContainer.Termine.GetEnumerator();
            Appointment appo = null;
            int c = 0;
            while (e.MoveNext())
            {
                if (nr == c)
                {
                    appo = e.Current;
                    break;
                }
                c++;
            }

            if (appo == null)
            {
                return null;
            }

            // Count carries the entry's position; start and end come from the occurrence's
            // appointment times, and SourceData keeps the Appointment itself for later conversion.
            SyncEntry entry = new SyncEntry
                                  {                                      
                                      Id = appo.Id,
                                      Changed = appo.Geaendert,
                                      Count = nr,
                                      Name = appo.Name,
                                      EntryStart = appo.Occurence.Termin.Terminstart,
                                      EntryEnd = appo.Occurence.Termin.Terminende,
                                      SourceData = appo
                                  };
            return entry;        
        }

        /// <summary>
        /// Returns the specified Entry, 
        /// </summary>
        /// <param name="id">Id of the Entry</param>
        private Appointment GetAppointmentById(String id)
        {
            // Null or empty ids and an empty container return null without scanning.
            if (_appointmentContainer == null || _appointmentContainer.Count == 0 || string.IsNullOrEmpty(id))
            {
                return null;
            }

            var e = _appointmentContainer.Termine.GetEnumerator();
            Appointment appo = null;
            while (e.MoveNext())
            {
                // Exact, case-sensitive id comparison; null entries in the container are skipped.
                if (e.Current != null && e.Current.Id == id)
                {
                    appo = e.Current;
                    break;
                }
            }
            return appo;

        }

        /// <summary>
        /// Returns the specified Entry, 
        /// </summary>
        /// <param name="id">Id of the Entry</param>
        public ISyncEntry GetEntry(String id)
        {
            if (_appointmentContainer == null || _appointmentContainer.Count == 0 || string.IsNullOrEmpty(id))
            {
                return null;
            }

            var e = _appointmentContainer.Termine.GetEnumerator();
            Appointment appo = null;
            int c = 0;
            // Counts only non-null appointments before the match, so Count can be smaller than the
            // raw position if nulls are present.
            while (e.MoveNext())
            {
                if (e.Current != null)
                {
                    if (e.Current.Id == id)
                    {
                        appo = e.Current;
                        break;
                    }
                    c++;
                }
            }

            if (appo == null)
            {
                return null;
            }

            SyncEntry entry = new SyncEntry
                         {
                             Id = appo.Id,
                             Changed = appo.Geaendert,
                             Count = c,
                             Name = appo.Name,
                             EntryStart = appo.Occurence.Termin.Terminstart,
                             EntryEnd = appo.Occurence.Termin.Terminende,
                             SourceData = appo
                         };
            return entry;

        }


        /// <summary>
        /// Konvertiert den internen, generischen Eintrag in einen DeskTimer Eintrag
        /// </summary>
        public bool ConvertToDeskTimer(List<ISyncEntry> nr, ISyncEntry dtaufgabe)
        {
            // Every source entry is copied into the same target in order; the per-item results are
            // ignored and true is always returned.
            for (int i = 0; i < nr.Count; i++)
            {
                ConvertToDeskTimer(nr[i], dtaufgabe);
            }

            return true;
        }

        public bool ConvertToDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            // Returns false when the target has no Appointment behind it, so the caller learns
            // that nothing was copied.
            if (dtsyncentry == null || dtsyncentry.SourceData == null)
            {
                return false;
            }

            var dtentry = dtsyncentry.SourceData as Appointment;
            if (dtentry == null)
            {
                return false;
            }

            Appointment appointment = nr.SourceData as Appointment;
            if (appointment == null)
            {
                // If the source entry does not wrap an Appointment, it is looked up by id in this
                // connector's own container; a missing id throws.
                appointment = _appointmentContainer.GetTermin(nr.Id);
                if (appointment == null)
                {
                    throw new Exception("Termin mit id " + nr.Id + " nicht gefunden");
                }
            }
            dtentry.Create(appointment);
            // Keeps the sync entry's change timestamp in line with the copied appointment.
            dtsyncentry.Changed = appointment.Geaendert;
            return true;
        }


        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            Appointment evententry = dtsyncentry.SourceData as Appointment;

            Appointment remote = null;
            if (nr != null)
            {
                remote = nr.SourceData as Appointment;
            }

            // No existing appointment behind nr: a new one is created, filled through
            // ConvertToDeskTimer and added to the container; otherwise the existing one is
            // overwritten in place.
            if (remote == null)
            {
                remote = new Appointment();
                nr = new AppointmentISyncEntry(remote);
                ConvertToDeskTimer(dtsyncentry, nr);
                _appointmentContainer.AddTermin(remote, false);
            }
            else
            {
                remote.Create(evententry);
                nr.Changed = remote.Geaendert;
            }
            // Always returns a list with exactly one entry, either the updated nr or the newly
            // created wrapper.
            var result = new List<ISyncEntry>();
            result.Add(nr);
            return result;
        }

        public bool RemoveEntryById(String id)
        {
            // Returns false for a null or empty id or an empty container; otherwise the
            // container's removal result is returned.
            if (_appointmentContainer == null || _appointmentContainer.Count == 0 || string.IsNullOrEmpty(id))
            {
                return false;
            }
            return _appointmentContainer.RemoveTermin(id);
        }

        public bool CheckFilter(ISyncEntry nr)
        {
            if (nr != null)
            {
                // Filters the appointment stored under the entry's id in this container, not the
                // entry's SourceData; unknown ids count as filtered out.
                Appointment evententry = _appointmentContainer.GetTermin(nr.Id);
                if (evententry != null)
                {
                    return CheckFilter(evententry);
                }
            }
            return false;
        }

        private bool CheckFilter(Appointment evententry)
        {
            bool result = true;
            if (SyncFilter != null)
            {
                // Private and NotPrivate are checked separately, so setting both rejects every
                // appointment.
                if (SyncFilter.Private)
                {
                    if (evententry.IsPrivat)
                    {
                        result = false;
                        FilterComment = "private";
                    }
                }

                if (SyncFilter.NotPrivate)
                {
                    if (!evententry.IsPrivat)
                    {
                        result = false;
                        FilterComment = "notprivate";
                    }
                }

                if (SyncFilter.Past)
                {
                    DateTime dt = evententry.Occurence.LastDateTime;
                    DateTime now = DateTime.Now;
                    // Cutoff is today minus PastDays: with PastDays 3, an appointment whose last
                    // occurrence falls 4 days ago is dropped, while one exactly 3 days ago is
                    // kept.
                    DateTime ddd = now.Date.AddDays(-SyncFilter.PastDays);
                    if (ddd.Date > dt.Date)
                    {
                        result = false;
                        FilterComment = "old";
                    }
                }

                // a: true means listed categories are excluded, false means only listed categories
                // are kept. b: true means entries without category are excluded.
                bool a = true;
                bool b = true;

                // Any other CategoriesSync value leaves a and b true.
                switch (SyncFilter.CategoriesSync)
                {
                    case SyncFilterCategories.SyncfilterWithCategory:
                        b = false;
                        break;
                    case SyncFilterCategories.SyncfilterWithoutCategory:
                        a = false;
                        b = false;
                        break;
                    case SyncFilterCategories.SyncfilterNormalAndWithoutCategory:
                        a = false;
                        break;
                }

                if (result)
                {
                    // Entries without any category are dropped only when b is still true, that is
                    // in the default and NormalAndWithoutCategory modes.
                    if (evententry.Kategorien == null || evententry.Kategorien.Count == 0)
                    {
                        // ohne kategorie
                        if (b)
                        {
                            FilterComment = "normal";
                            result = false;
                        }
                    }
                }

                // The category list is applied only to entries that have categories; entries
                // without categories were already handled above.
                if (result && !string.IsNullOrEmpty(SyncFilter.Categories) && evententry.Kategorien != null &&
                    evententry.Kategorien.Count > 0)
                {
                    // Both sides are trimmed and compared case-sensitively, so the list "Work,
                    // Home" matches an entry category " Home" but not "home".
                    String[] categories = SyncFilter.Categories.Split(new char[] { ',' });
                    var kategorien = evententry.Kategorien;
                    bool found = false;
                    for (int i = 0; i < categories.Length && !found; i++)
                    {
                        string cat1 = categories[i].Trim();
                        var enumer = kategorien.GetEnumerator();
                        while (enumer.MoveNext())
                        {
                            string cat2 = enumer.Current;
                            if (cat2 != null)
                            {
                                cat2 = cat2.Trim();
                                if (cat2 == cat1)
                                {
                                    found = true;
                                    // The category comment is set on any match, even when the
                                    // entry is kept in the keep-only-listed mode.
                                    FilterComment = String.Format(DeskConnect.Properties.Sprache.syncfilter_category ?? "Kategorie: {0}", cat2);
                                    break;
                                }
                            }
                        }
                    }

                    // In exclude mode a match rejects the entry; in keep-only mode a miss rejects
                    // it.
                    if (a)
                    {
                        if (found)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        if (!found)
                        {
                            FilterComment = DeskConnect.Properties.Sprache.syncfilter_category_nil;
                            result = false;
                        }
                    }
                }
            }
            return result;
        }


        public void ApplyConversion(ISyncEntry syncentryremote)
        {
            // Uses the wrapped Appointment if present; otherwise it is looked up by id.
            var appentry = syncentryremote.SourceData as Appointment ?? GetAppointmentById(syncentryremote.Id);

            if (SyncModifier != null && SyncModifier.KategorieReplaceConditionList != null && SyncModifier.KategorieReplaceConditionList.Count > 0)
            {
                // Category replacement and alarm removal run only for one-way directions, never
                // for BOTH.
                if (SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.IN || SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.OUT)
                {
                    foreach (KategorieReplaceCondition cr in SyncModifier.KategorieReplaceConditionList)
                    {
                        bool found = false;

                        // An empty Name matches every appointment; otherwise the name must contain
                        // it, ignoring case.
                        if (string.IsNullOrEmpty(cr.Name))
                        {
                            found = true;
                        }
                        else if (appentry.Name.IndexOf(cr.Name, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            found = true;
                        }

                        if (found)
                        {
                            if (string.IsNullOrEmpty(cr.Value))
                            {
                                // Each matching condition clears the categories first, so with
                                // several matches only the last condition's Value remains.
                                appentry.Kategorien.Clear();
                            }
                            else
                            {
                                appentry.Kategorien.Clear();
                                appentry.Kategorien.Add(cr.Value);
                            }
                        }
                    }
                }
            }

            if (SyncModifier != null && SyncModifier.DisableAlarm)
            {
                if (SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.IN || SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.OUT)
                {
                    appentry.Occurence.Termin.HasAlarmUhrzeit = false;
                }
            }

            // Marks the appointment for counting when any of its trimmed categories appears in the
            // comma-separated Zaehlung list; the flag is only ever set here, never cleared.
            if (SyncModifier != null && appentry.Kategorien.Count > 0 && !string.IsNullOrEmpty(SyncModifier.Zaehlung))
            {
                String[] categories = SyncModifier.Zaehlung.Split(new char[] { ',' });
                var kategorien = appentry.Kategorien;
                bool found = false;
                for (int i = 0; i < categories.Length && !found; i++)
                {
                    string cat1 = categories[i].Trim();
                    var enumer = kategorien.GetEnumerator();
                    while (enumer.MoveNext())
                    {
                        string cat2 = enumer.Current;
                        if (cat2 != null)
                        {
                            cat2 = cat2.Trim();
                            if (cat2 == cat1)
                            {
                                appentry.HasTerminZaehlung = true;
                                found = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No appointment is rejected on these grounds; every entry is considered syncable and
        /// updatable.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry)
        {
            return true;
        }

        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry)
        {
            return true;
        }

        public ISyncEntry AddNewEntry(IRemoteConnector remotesync, ISyncEntry syncentryremote)
        {


            // The remote connector fills the new appointment; it is added to the container only
            // when that conversion succeeds, otherwise null is returned and nothing is added.
            Appointment f = new Appointment();
            AppointmentISyncEntry ae = new AppointmentISyncEntry(f);
            if (remotesync.ConvertToDeskTimer(syncentryremote, ae)) {
                _appointmentContainer.AddTermin(f, false);
                return ae;
            }
            return null;
        }

        #endregion
    }
}
