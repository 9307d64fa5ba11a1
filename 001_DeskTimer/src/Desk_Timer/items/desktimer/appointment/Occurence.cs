/*
 * Computes the dates of a recurring appointment. A base AppointmentDate gives the start and end
 * bounds, a RepeatType picks the rule, and an interval, weekday flags and a signed week number
 * refine it. FindNextOccurence drives the search: it asks GetFirstTerminIntern for the next
 * planned date, skips dates found in the deleted list, and swaps in entries of the moved list
 * whose Originaldate matches. The moved list has two roles: for TerminEinmaligListe it holds the
 * explicit dates themselves and TerminListe exposes it, while for every other type TermineMoved
 * does. AddTerminMoved calls FindNextOccurence to reject moves that would collide with
 * neighbouring occurrences, and GetTime and GetEndTime turn a given day into start and end times
 * taken from the moved entries or the base appointment.
 */
using System;
using System.Collections.Generic;
using DeskTimer.net.Konfiguration;
namespace DeskTimer.net.items.desktimer.appointment
{
    /// <summary>
    /// Klasse Wiederholungsmuster
    /// beinhaltet die Definition des Wiederholungsmuster
    /// Liste der Termindaten, deren Termindatum geändert  / verschoben wurden
    /// Liste der Termindaten, die gelöscht sind.
    /// </summary>
    public class Occurence
    {
        /// <summary>
        /// Wiederholungsmusterart
        /// </summary>
        public enum RepeatType { TerminEinmalig = 1, TerminJaehrlich = 2, TerminMonatlich = 3, TerminMonatlichSpecial = 4, TerminWoechentlich = 5, TerminTaeglich = 6, TerminEinmaligListe = 7 };

        /// <summary>
        /// Each day is one bit, so days combine with OR: Arbeitstag is 31 (Monday to Friday),
        /// Wochenende is 96 and Woche is 127 (all seven). The bit order starts at Monday, unlike
        /// DayOfWeek, which numbers Sunday as 0, so IsDayOfWeek translates between the two.
        /// </summary>
        [Flags]
        public enum Weekday { Montag = 1, Dienstag = 2, Mittwoch = 4, Donnerstag = 8, Freitag = 16, Samstag = 32, Sonntag = 64, Arbeitstag = 1 + 2 + 4 + 8 + 16, Wochenende = 32 + 64, Woche = 1 + 2 + 4 + 8 + 16 + 32 + 64 }
        private RepeatType _type;
        /// <summary>
        /// Step count in years, months, weeks or days depending on the type. It is used as a
        /// divisor in GetFirstTerminIntern and CountEvents, so a value of zero makes those calls
        /// throw DivideByZeroException.
        /// </summary>
        private int _intervall = 1;
        /// <summary>
        /// Zero means no day is chosen; the Wochentage getter then fills it from the start date's
        /// weekday.
        /// </summary>
        private Weekday _wochentage;
        private Weekday _monatsspecialwochentag;
        /// <summary>
        /// Signed week index within a month, kept between -4 and 3 by the property setter: 0 to 3
        /// count from the first matching weekday, -1 to -4 from the last.
        /// </summary>
        private int _monatsspecialwochennummer;
        private AppointmentDate _termin = new AppointmentDate();
        /// <summary>
        /// Dates whose planned occurrence is suppressed. It stays null until the first
        /// AddTerminDeleted, which keeps it in ascending order, and lookups compare by date only.
        /// </summary>
        private List<DateTime> _trmdeleted;
        /// <summary>
        /// For recurring types these are occurrences moved elsewhere, each keyed by its
        /// Originaldate; for TerminEinmaligListe the same list holds the explicit appointments. It
        /// stays null until the first entry is added.
        /// </summary>
        private List<AppointmentDate> _trmmoved;
        /// <summary>
        /// Tests whether the .NET weekday is set in the flag mask by mapping it to its Weekday bit.
        /// For example, Saturday against Wochenende (96) gives true and against Arbeitstag (31)
        /// gives false; a value outside Monday to Sunday returns false.
        /// </summary>
        public static bool IsDayOfWeek(DayOfWeek dayofweek, Weekday weekday)
        {
            switch (dayofweek)
            {
                case DayOfWeek.Monday:
                    if ((weekday & Weekday.Montag) != 0) return true;
                    break;
                case DayOfWeek.Tuesday:
                    if ((weekday & Weekday.Dienstag) != 0) return true;
                    break;
                case DayOfWeek.Wednesday:
                    if ((weekday & Weekday.Mittwoch) != 0) return true;
                    break;
                case DayOfWeek.Thursday:
                    if ((weekday & Weekday.Donnerstag) != 0) return true;
                    break;
                case DayOfWeek.Friday:
                    if ((weekday & Weekday.Freitag) != 0) return true;
                    break;
                case DayOfWeek.Saturday:
                    if ((weekday & Weekday.Samstag) != 0) return true;
                    break;
                case DayOfWeek.Sunday:
                    if ((weekday & Weekday.Sonntag) != 0) return true;
                    break;
            }
            return false;
        }
        /// <summary>
        /// Repräsentiert das Wiederholungsmuster als Text
        /// </summary>
        /// <returns>Text des Wiederholungsmuster</returns>
        public override string ToString()
        {
            // An unknown type value falls through the switch and yields the empty string.
            String s = "";
            switch (_type)
            {
                case RepeatType.TerminEinmalig:
                    s = "Einmalig";
                    break;
                case RepeatType.TerminEinmaligListe:
                    s = "Terminliste";
                    break;
                case RepeatType.TerminJaehrlich:
                    // Interval 1 uses the singular wording, otherwise the count is spelled out. A
                    // start on 5 July with interval 3 gives "Alle 3 Jahre am 5.7.", with day and
                    // month not zero-padded.
                    if (Intervall == 1)
                        s = "Jedes Jahr";
                    else
                        s = "Alle " + Intervall + " Jahre";
                    s += " am " + Termin.Terminstart.Day + "." + Termin.Terminstart.Month + ".";
                    break;
                case RepeatType.TerminMonatlich:
                    if (Intervall == 1)
                        s = "Jedes Monat";
                    else
                        s = "Alle " + Intervall + " Monate";
                    s += " am " + Termin.Terminstart.Day + ".";
                    break;
                case RepeatType.TerminMonatlichSpecial:
                    if (Intervall == 1)
                        s = "Jeden Monat";
                    else
                        s = "Alle " + Intervall + " Monate";
                    // Week numbers 0 to 3 print 1-based, so 1 gives "am 2ten ". The negatives -1
                    // to -4 pick a word for last to fourth last; these are the only other values
                    // the setter lets through.
                    if (MonatSpecialWochennummer >= 0)
                        s += " am " + (MonatSpecialWochennummer + 1) + "ten ";
                    else
                        switch (MonatSpecialWochennummer)
                        {
                            case -1:
                                s += " am letzten ";
                                break;
                            case -2:
                                s += " am vorletzten ";
                                break;
                            case -3:
                                s += " am drittletzten ";
                                break;
                            case -4:
                                s += " am viertletzten ";
                                break;
                        }

                    // Appends the enum name of the weekday mask, for example "Samstag", or a
                    // combined name such as "Wochenende" when the value matches one.
                    s += MonatSpecialWochentag;
                    break;
                case RepeatType.TerminTaeglich:
                    if (Intervall == 1)
                        s = "Jeden Tag";
                    else
                        s = "Alle " + Intervall + " Tage";
                    break;
                case RepeatType.TerminWoechentlich:
                    if (Intervall == 1)
                        s = "Jede Woche";
                    else
                        s = "Alle " + Intervall + " Wochen";
                    // Collects the selected days starting with Sunday and then Monday to Saturday,
                    // with a comma before every name after the first; each name carries its own
                    // leading space.
                    String wochentage = "";
                    if ((Wochentage & Weekday.Sonntag) != 0) wochentage += " Sonntag";
                    if ((Wochentage & Weekday.Montag) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Montag";
                    }
                    if ((Wochentage & Weekday.Dienstag) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Dienstag";
                    }
                    if ((Wochentage & Weekday.Mittwoch) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Mittwoch";
                    }
                    if ((Wochentage & Weekday.Donnerstag) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Donnerstag";
                    }
                    if ((Wochentage & Weekday.Freitag) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Freitag";
                    }
                    if ((Wochentage & Weekday.Samstag) != 0)
                    {
                        if (wochentage != "") wochentage += ", ";
                        wochentage += " Samstag";
                    }
                    s += wochentage;
                    break;
            }
            return s;
        }
        /// <summary>
        /// Der Termin, der dem Wiederholungsmuster zu Grunde liegt
        /// </summary>
        public AppointmentDate Termin
        {
            // Returns the stored instance and has no setter, so callers change the base
            // appointment in place rather than replacing it.
            get
            {
                return _termin;
            }
        }
        /// <summary>
        /// Archiv Termine haben in der Regel ein Enddatum in der Zukunft
        /// Dieser Wert kann daher ewig angezeigt werden. Tatsächlich gibt es ein Endedatum
        /// Die Eigenschaft LastDatetime gibt deshalb das letzte Vorkommen des letzten Wiederholungsmusterintervalls weiter. 
        /// </summary>
        public DateTime LastDateTime
        {
            get
            {
                // For the list type the result is the end of the last entry in list order.
                // AddTerminToList appends without sorting, so this is the most recently added
                // entry, not necessarily the latest date. Other types, or an empty list, return
                // the base appointment's end.
                DateTime termin = Termin.Terminende;
                if (Type == RepeatType.TerminEinmaligListe && _trmmoved != null && _trmmoved.Count > 0)
                {
                    termin = _trmmoved[_trmmoved.Count - 1].Terminende;
                }
                return termin;
            }
        }
        /// <summary>
        /// Typ de Wiederholungsmusters
        /// </summary>
        /// <seealso cref="RepeatType"/>
        public RepeatType Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Changing the type also changes how _trmmoved is read: as moved occurrences for
                // recurring types, or as the date list for TerminEinmaligListe.
                _type = value;
            }
        }
        /// <summary>
        /// Intervall des Wiederholungsmusters (beinhaltet auch die Zählweise)
        /// </summary>
        /// <seealso cref="RepeatType"/>
        public int Intervall
        {
            get
            {
                return _intervall;
            }
            set
            {
                _intervall = value;
            }
        }
        /// <summary>
        /// Welche Wochentage kommen für das Wiederhohlungsmuster in Betracht
        /// Gilt nur für das Wiederholungsmuster Wochentag (<seealso cref="RepeatType"/>).
        /// </summary>
        public Weekday Wochentage
        {
            get
            {
                // Lazy default: with no bit set, the start date's weekday is stored and returned,
                // so a start on a Wednesday yields Mittwoch (4). The stored value then stays even
                // if Terminstart changes later.
                if (_wochentage == 0)
                {
                    switch (_termin.Terminstart.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            _wochentage = Weekday.Montag;
                            break;
                        case DayOfWeek.Tuesday:
                            _wochentage = Weekday.Dienstag;
                            break;
                        case DayOfWeek.Wednesday:
                            _wochentage = Weekday.Mittwoch;
                            break;
                        case DayOfWeek.Thursday:
                            _wochentage = Weekday.Donnerstag;
                            break;
                        case DayOfWeek.Friday:
                            _wochentage = Weekday.Freitag;
                            break;
                        case DayOfWeek.Saturday:
                            _wochentage = Weekday.Samstag;
                            break;
                        case DayOfWeek.Sunday:
                            _wochentage = Weekday.Sonntag;
                            break;
                    }
                }
                return _wochentage;
            }
            set
            {
                // Setting 0 brings back the start-weekday default on the next read.
                _wochentage = value;
            }
        }
        /// <summary>
        /// Monat wird als spezieller Wochentag interpretiert.
        /// Beispiel Jeden 2. Samste im Monat, bzw. Jeden 1. Montag im Monat
        /// Gilt nur für Wiederholungsmuster Monat Spezial (<seealso cref="RepeatType"/>)
        /// </summary>
        public Weekday MonatSpecialWochentag
        {
            get
            {
                return _monatsspecialwochentag;
            }
            set
            {
                _monatsspecialwochentag = value;
            }
        }
        /// <summary>
        /// Nummer innerhalb eines Monats (gilt z.b. für SpecialMonat). Kann auch Negativ Zählweise anzeigen.
        /// Beispiel: Jeden 2ten Samstag im Monat, jeden letzten Sonntag im Monat.
        /// Dieser Wert ist für die Berechnung für den GUI verantwortlich. Internal werden die Werte von 0-3 (add 1) oder für die negativen bis zu-4 (viertletzter)
        /// Gilt nur für Wiederholungsmuster Monat Spezial (<seealso cref="RepeatType"/>)
        /// </summary>
        public int MonatSpecialWochennummer
        {
            get
            {
                return _monatsspecialwochennummer;
            }
            set
            {
                // Out-of-range input is clamped rather than rejected: -7 becomes -4 and 5 becomes
                // 3.
                if (value < -4)
                {
                    _monatsspecialwochennummer = -4;
                }
                else if (value > 3)
                {
                    _monatsspecialwochennummer = 3;
                }
                else
                {
                    _monatsspecialwochennummer = value;
                }
            }
        }
        /// <summary>
        /// Berechnet application date
        /// </summary>
        /// <param name="date">date</param>
        /// <returns></returns>
        public DateTime FindNextOccurence(DateTime date)
        {
            // Applies both the deleted and the moved list.
            return FindNextOccurence(date, false, false);
        }
        /// <summary>
        /// Berechnet appication date
        /// </summary>
        /// <param name="date">date</param>
        /// <param name="ignoreDeleted">deleted items should be ignored</param>
        /// <param name="ignoreMoved">moved ites should be ignored</param>
        /// <returns>application date or minvalue</returns>
        public DateTime FindNextOccurence(DateTime date, bool ignoreDeleted, bool ignoreMoved)
        {
            // DateTime.MinValue is the "no occurrence" result here and in the helpers this method
            // calls.
            DateTime term = DateTime.MinValue;
            // Dropping the time means an occurrence earlier on the same day as date still counts.
            var dt = date.Date;
            //Find next occurence
            while (term == DateTime.MinValue)
            {
                // Each pass asks for the first planned date on or after dt. A deleted hit, or a
                // hit moved to before the query date, advances dt by one day and the loop tries
                // again, so the loop ends only with a usable date or an early return.
                term = GetFirstTerminIntern(dt);
                //No more occurence
                if (term == DateTime.MinValue)
                {
                    // Moved entries may still lie ahead after the last planned date, so
                    // CheckMovedAfter returns the first entry in list order starting on or after
                    // dt. With moved entries ignored or absent the result stays MinValue.
                    if (_trmmoved != null && !ignoreMoved) { return CheckMovedAfter(dt); } else { return term; }
                }
                //Optional check for deleted days
                if (_trmdeleted != null && !ignoreDeleted)
                {
                    //Check for deleted days
                    foreach (DateTime deleted in _trmdeleted)
                    {
                        // The comparison is by calendar date only, so a deleted entry suppresses
                        // the occurrence whatever its time.
                        if (term.Date == deleted.Date)
                        {
                            term = DateTime.MinValue;
                            dt = dt.AddDays(1);
                            break;
                        }
                    }
                    // term is set back to MinValue only by a deleted match; continue then restarts
                    // the search from the advanced dt.
                    if (term == DateTime.MinValue)
                    {
                        continue;
                    }
                }
                if (_trmmoved != null && !ignoreMoved)
                {
                    //moved days contain a planned occurence
                    foreach (AppointmentDate appointmentDate in _trmmoved)
                    {
                        // A planned date that was moved is replaced by its new start. If that new
                        // start lies before the query date, the occurrence counts as already past
                        // and the search moves on by a day.
                        if (term.Date == appointmentDate.Originaldate.Date)
                        {
                            //Change occurence to the moved one
                            term = appointmentDate.Terminstart;
                            //Moved time inside the bounds
                            if (appointmentDate.Terminstart.Date >= date.Date)
                            {
                                break;
                            }
                            //Recalculate (Moved time outside bounds)
                            term = DateTime.MinValue;
                            dt = dt.AddDays(1);
                            break;
                        }
                    }
                }
            }
            // Example: query on the 10th, next planned date on the 15th, and the occurrence of the
            // 3rd moved to the 12th. The planned search never sees that entry because its original
            // date is before the query, so this pass lowers the result to the 12th. The list type
            // is excluded because its entries already are the planned dates.
            if (_trmmoved != null && !ignoreMoved && _type != RepeatType.TerminEinmaligListe)
            {
                // A date moved forward from before the query date may come before the next planned one.
                foreach (AppointmentDate appointmentDate in _trmmoved)
                {
                    if (appointmentDate.Originaldate.Date < date.Date && appointmentDate.Terminstart.Date >= date.Date && appointmentDate.Terminstart < term)
                        term = appointmentDate.Terminstart;
                }
            }
            return term;
        }
        /// <summary>
        /// Liste verschobener Termine
        /// </summary>
        public ICollection<AppointmentDate> TermineMoved
        {
            get
            {
                // The list type returns null here and exposes the same list through TerminListe.
                // Other types get the live list, so changes made by the caller affect this
                // pattern.
                if (_type == RepeatType.TerminEinmaligListe) { return null; }
                return _trmmoved;
            }
        }
        /// <summary>
        /// Fügt ein AppointmentDate hinzu
        /// </summary>
        /// <param name="applist">Hinzuzufügende Liste</param>
        public void AddMovedList(List<AppointmentDate> applist)
        {
            // Appends every entry as given, with no type, duplicate or collision check, unlike
            // AddTerminMoved; applist must not be null.
            if (_trmmoved == null)
            {
                _trmmoved = new List<AppointmentDate>();
            }
            for (int i = 0; i < applist.Count; i++)
            {
                _trmmoved.Add(applist[i]);
            }
        }
        /// <summary>
        /// Prüft ob nach Datum moved
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns></returns>
        DateTime CheckMovedAfter(DateTime date)
        {
            // Returns the first entry in list order whose start date is on or after date. That
            // entry is the earliest only if the list is sorted by start.
            if (_trmmoved != null)
            {
                foreach (AppointmentDate appointmentDate in _trmmoved)
                {
                    if (appointmentDate.Terminstart.Date >= date.Date)
                    {
                        return appointmentDate.Terminstart;
                    }
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Fügt den Termin (muss nur die Starteigenschaften beinhalten, weil er nur nach Datum sucht) den
        /// Termine, die geändert worden sind.
        /// </summary>
        /// <param name="termin">Termin</param>
        /// <returns>Operation Erfolgreich</returns>
        /// <exception cref="Exception">Wenn ein unzulässiger Zustand ensteht</exception>
        /// <seealso cref="AppointmentDate" />
        public bool AddTerminMoved(AppointmentDate termin)
        {
            // A null argument or a list-type pattern is refused with false, and nothing changes.
            if (termin == null) return false;
            //Unzulässig: Termin ist eine Termineinmalig-Liste
            if (_type == RepeatType.TerminEinmaligListe) return false;

            //halten welches Datum verschoben worden ist
            DateTime deleteDate = DateTime.MinValue;
            //Hauptdatum
            AppointmentDate orgtimeindex = null;
            // Any exception thrown below puts a removed earlier entry back before rethrowing, so a
            // rejected move leaves the previous move for that day in place.
            try
            {
                //Wenn Liste leer dann neu!
                if (_trmmoved == null)
                {
                    _trmmoved = new List<AppointmentDate>();
                }
                else
                {
                    //Suchen wir Termine im Indexklone
                    foreach (AppointmentDate appointmentDate in _trmmoved)
                    {
                        // An existing move of the same original day is taken out, so moving it
                        // again replaces the entry instead of adding a second one. The break right
                        // after Remove is required because continuing a foreach over a changed
                        // list throws InvalidOperationException.
                        if (appointmentDate.Originaldate.Date.Equals(termin.Originaldate.Date))
                        {
                            //Alten Datensatz zwischenspeichern
                            orgtimeindex = appointmentDate;
                            //Datensatz rausnehmen
                            _trmmoved.Remove(appointmentDate);
                            break;
                        }
                    }

                }
                //Suchen vom kompletten Datum (mit Zeit) aus ein gültigen Termin
                DateTime originaldate = termin.Originaldate;
                //Maximale Datum für den verschobenen Termin, hier dürfen keine weiteren Termine liegen
                DateTime nextoriginaltime = FindNextOccurence(originaldate.AddDays(1));
                // The occurrence after the original day bounds the move from above; when there is
                // none, MaxValue makes the comparisons below treat it as unbounded. Both searches
                // here already see the list without the entry removed above.
                if (nextoriginaltime.Equals(DateTime.MinValue))
                {
                    nextoriginaltime = DateTime.MaxValue;
                }
                //Suchen des Termins nach dem Verschiebetermin, hier darf keine Überlappung passieren
                DateTime nexttermintime = FindNextOccurence(termin.Terminstart);
                // No occurrence at or after the new start also becomes MaxValue. If the first
                // occurrence found is the original day itself, no other occurrence lies between
                // the new start and the original, and all checks below are skipped.
                if (nexttermintime.Equals(DateTime.MinValue))
                {
                    nexttermintime = DateTime.MaxValue;
                }
                //Wenn das der gleiche Tag ein vorhandener Termin ist, dann prüfen ob am gleichen Tag schon ein verschobener Termin drauf liegt, wenn ja dann die Meldung verhindern.
                if (!nexttermintime.Date.Equals(originaldate.Date))
                {
                    //der Verschiebetermin liegt am Tag des nächsten Termins
                    if (nexttermintime.Date.Equals(nextoriginaltime.Date))
                    {
                        //Ausserdem prüfen ob am gleichen Tag ein verschobler Termin liegt dann ebenfalls.
                        if (termin.Terminstart.Equals(nexttermintime))
                        {
                            // Reached only when the new start sits exactly on the following
                            // occurrence. With Mondays the 1st, 8th and 15th, moving the 8th to
                            // the 12th also finds the 15th but with a different start, so it is
                            // accepted without getting here. The move is still accepted when
                            // another moved entry originates from that day and starts after its
                            // midnight, or when that day is not before the series end date.
                            bool flag = false;
                            foreach (AppointmentDate appointmentDate in _trmmoved)
                            {
                                if (appointmentDate.Originaldate.Date.Equals(nexttermintime.Date) && appointmentDate.Terminstart > nexttermintime.Date)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag)
                            {
                                //Sollte aber der ursprüngliche Termin am gleichen Tag liegen wie der zu Ändernde:Selbstreferenzierung
                                if (nexttermintime.Date < Termin.Terminende.Date)
                                {
                                    throw new Exception("Fehler - An diesem Tag ist schon ein Termin eingetragen. Dies ist nicht zulässig.");
                                }
                            }
                        }
                    }
                    //Verschiebetermin liegt an einem anderen Tag als der nächste Termin
                    else if (!nexttermintime.Equals(DateTime.MaxValue))
                    {
                        // Here the first occurrence after the new start is neither the original
                        // day nor the one after it. With Mondays the 1st, 8th and 15th, moving the
                        // 8th to the 16th finds the 22nd, later than the 15th, so the "VORHER"
                        // error is thrown. Moving it to the 30th of the previous month finds the
                        // 1st, earlier than the 15th, so the "NACHHER" error is thrown.
                        if (nexttermintime.Date.CompareTo(nextoriginaltime.Date) > 0)
                            throw new Exception("Fehler - Verschiebung nicht zulässig da am " + BaseConfiguration.GetDate(nextoriginaltime) + " bereits ein Termin eingetragen ist. \nDer zu verschiebende Termin muss VORHER liegen.");
                        if (nextoriginaltime.Date.CompareTo(nexttermintime.Date) > 0)
                            throw new Exception("Fehler - Verschiebung nicht zulässig da am " + BaseConfiguration.GetDate(nexttermintime) + " bereits ein Termin eingetragen ist. \nDer zu verschiebende Termin muss NACHHER liegen.");
                        throw new Exception("Fehler - An diesem Tag ist schon ein Termin eingetragen. Dies ist nicht zulässig.");
                    }
                }
            }
            catch (Exception)
            {
                if (!deleteDate.Equals(DateTime.MinValue))
                    _trmdeleted.Add(deleteDate);
                // Restores the entry removed above by appending it, so a rejected move keeps the
                // old one, though possibly at a different list position.
                if (null != orgtimeindex)
                    _trmmoved.Add(orgtimeindex);
                // A bare throw rethrows with the original stack trace.
                throw;
            }
            //Termin rein
            _trmmoved.Add(termin);
            // Reached only when no check threw. The new entry was appended, so the list is in call
            // order rather than date order.
            return true;
        }
        /// <summary>
        /// Nächste Datum für ein Appointment inkl. Deleted und Moved Prüfung
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns>Nächster Termin</returns>
        DateTime GetFirstTerminIntern(DateTime date)
        {
            DateTime dates;
            // Every case returns the first planned date on or after date that lies between the
            // base appointment's start and end dates. The result carries Terminstart's time of day
            // because each date is derived from it with Add calls; a case that finds nothing
            // breaks out to MinValue.
            switch (Type)
            {
                // A single appointment spanning several days counts every day from start to end.
                // With a start on the 3rd at 09:00 and an end on the 5th, a query on the 4th gives
                // the 4th at 09:00, a query on the 1st gives the start, and a query on the 6th
                // gives MinValue.
                case RepeatType.TerminEinmalig:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            TimeSpan abstand = date.Date - _termin.Terminstart.Date;
                            if (abstand.Days < 0)
                            {
                                dates = _termin.Terminstart;
                            }
                            else
                            {
                                dates = _termin.Terminstart.AddDays(abstand.Days);
                            }
                            if (dates.Date < date.Date)
                            {
                                dates = dates.AddDays(1);
                                if (dates.Date > _termin.Terminende.Date)
                                {
                                    break;
                                }
                            }
                            return dates;
                        }
                        break;
                    }
                // The year gap is rounded down to a multiple of the interval, and one more
                // interval is added if that lands before the query. Example: start 10 March 2020,
                // interval 2, query 1 June 2023: the gap of 3 rounds to 2, 10 March 2022 is too
                // early, so the result is 10 March 2024, or MinValue if that passes the end.
                // AddYears turns 29 February into 28 February in non-leap years.
                case RepeatType.TerminJaehrlich:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            int years = date.Year - _termin.Terminstart.Year;
                            if (years < 0)
                            {
                                years = 0;
                            }
                            dates = _termin.Terminstart.AddYears((years / _intervall) * _intervall);
                            if (dates.Date < date.Date)
                            {
                                dates = dates.AddYears(_intervall);
                                if (dates.Date > _termin.Terminende.Date)
                                {
                                    break;
                                }
                            }
                            return dates;
                        }
                        break;
                    }
                // The same rounding in days: start on the 1st, interval 3, query on the 8th gives
                // a gap of 7, rounded to 6; the 7th is too early, so the result is the 10th. A
                // query before the start gives the start itself.
                case RepeatType.TerminTaeglich:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            TimeSpan abstand = date.Date - _termin.Terminstart.Date;
                            if (abstand.Days < 0)
                            {
                                dates = _termin.Terminstart;
                            }
                            else
                            {
                                dates = _termin.Terminstart.AddDays((abstand.Days / _intervall) * _intervall);
                            }
                            if (dates.Date < date.Date)
                            {
                                dates = dates.AddDays(_intervall);
                                if (dates.Date > _termin.Terminende.Date)
                                {
                                    break;
                                }
                            }
                            return dates;
                        }
                        break;
                    }
                case RepeatType.TerminWoechentlich:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            // The interval weeks are counted from the Monday of the start week.
                            int vormontag = ((int)_termin.Terminstart.DayOfWeek + 6) % 7;
                            // vormontag is the distance back to Monday: Sunday (0) gives 6, Monday
                            // gives 0 and Wednesday gives 2. The gap is then measured from that
                            // Monday.
                            TimeSpan abstand = date.Date - _termin.Terminstart.Date.AddDays(-vormontag);
                            if (abstand.Days < 0)
                            {
                                dates = _termin.Terminstart;
                            }
                            else
                            {
                                // Lands on the Monday of the interval block containing the query.
                                // With a start on Wednesday the 3rd (Monday the 1st), interval 2
                                // and a query on Thursday the 18th, the gap of 17 rounds to 14,
                                // giving the 3rd plus 14 minus 2: Monday the 15th.
                                dates = _termin.Terminstart.AddDays((abstand.Days / (_intervall * 7)) * (_intervall * 7) - vormontag);
                            }
                            // Rewinds to Monday; this only moves anything when the query lies
                            // before the start week and dates is still the start itself.
                            for (; dates.DayOfWeek != DayOfWeek.Monday; dates = dates.AddDays(-1))
                                ;
                            // The counter only limits the scan to seven passes (1, 2, 4 ... 64),
                            // one for each day from Monday to Sunday of that week. The first
                            // selected day on or after the query and within the series bounds
                            // wins, and the start bound skips days of the start week that come
                            // before the start.
                            for (int i = 1; i < (int)Weekday.Woche; i *= 2)
                            {
                                if (IsDayOfWeek(dates.DayOfWeek, Wochentage) && dates.Date >= date.Date && dates.Date >= _termin.Terminstart.Date && dates.Date <= _termin.Terminende.Date)
                                {
                                    return dates;
                                }
                                dates = dates.AddDays(1);
                            }
                            // After the scan dates is the following Monday; adding interval minus
                            // one weeks reaches the first week of the next block, so with interval
                            // 2 one more week is skipped.
                            dates = dates.AddDays((_intervall * 7) - 7);
                            // No start-bound check is needed here because this week always lies
                            // after the start week. If these days pass the series end too, the
                            // case breaks to MinValue.
                            for (int i = 1; i < (int)Weekday.Woche; i *= 2)
                            {
                                if (IsDayOfWeek(dates.DayOfWeek, Wochentage) && dates.Date >= date.Date && dates.Date <= _termin.Terminende.Date)
                                {
                                    return dates;
                                }
                                dates = dates.AddDays(1);
                            }
                        }
                        break;
                    }
                case RepeatType.TerminMonatlich:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            // The month gap ignores days and never goes below zero. Every
                            // candidate is computed from Terminstart with AddMonths, which clamps
                            // to the month's last day without drifting: a start on 31 January
                            // gives 28 or 29 February, then 31 March again.
                            int Years = date.Year - _termin.Terminstart.Year;
                            int months = date.Month - _termin.Terminstart.Month;
                            int startrek = 0;
                            if ((months + Years * 12) >= 0)
                            {
                                startrek = Math.Abs(months + Years * 12);
                            }
                            dates = _termin.Terminstart.AddMonths((startrek / _intervall) * _intervall);
                            // If the rounded month's date is before the query day, one more
                            // interval is added: a start on the 20th, interval 1 and a query on 25
                            // May give 20 June.
                            if (dates.Date < date.Date)
                            {
                                dates = dates.AddMonths(_intervall);
                                if (dates.Date > _termin.Terminende.Date)
                                {
                                    break;
                                }
                            }
                            return dates;
                        }
                        break;
                    }
                case RepeatType.TerminMonatlichSpecial:
                    {
                        if (date.Date <= _termin.Terminende.Date)
                        {
                            int Years = date.Year - _termin.Terminstart.Year;
                            int months = date.Month - _termin.Terminstart.Month;
                            int startrek = 0;
                            if ((months + Years * 12) >= 0)
                            {
                                startrek = Math.Abs(months + Years * 12);
                            }
                            // Goes back to the first of the start month, keeping the time of day,
                            // then forward by whole intervals. The next check adds one interval
                            // when that month is before the query month, comparing months as year
                            // times 12 plus month.
                            dates = _termin.Terminstart.AddDays(0 - (_termin.Terminstart.Day - 1)).AddMonths((startrek / _intervall) * _intervall);
                            if (dates.Year * 12 + dates.Month < date.Year * 12 + date.Month)
                            {
                                dates = dates.AddMonths(_intervall);
                            }
                            // The month the result must fall in; the loops below compare against
                            // it to notice when adding weeks has run into the next month.
                            int aktmonat = dates.Month;
                            bool flag1 = false;
                            if (MonatSpecialWochennummer >= 0)
                            {
                                while (!flag1)
                                {
                                    // Steps to the first matching weekday, then adds the
                                    // nth-week offset.
                                    while (!IsDayOfWeek(dates.DayOfWeek, MonatSpecialWochentag))
                                    {
                                        dates = dates.AddDays(1);
                                    }
                                    // Example: the first matching Saturday on the 6th with week
                                    // number 1 gives the 13th.
                                    dates = dates.AddDays(7 * MonatSpecialWochennummer);
                                    if (aktmonat != dates.Month)
                                    {
                                        if (dates.Date > _termin.Terminende.Date)
                                        {
                                            break;
                                        }
                                        // The overflowed date is already in the next month, so the
                                        // first of that month plus interval minus one months is
                                        // the next month of the series.
                                        dates = dates.AddDays(0 - (dates.Day - 1)).AddMonths(_intervall - 1);
                                        aktmonat = dates.Month;
                                    }
                                    else
                                    {
                                        flag1 = true;
                                    }
                                }
                                // A weekday that runs past the series end gives MinValue.
                                if (dates.Date > _termin.Terminende.Date)
                                {
                                    break;
                                }
                                // Already past in the query month: the next month of the series.
                                return dates.Date < date.Date || dates.Date < _termin.Terminstart.Date ? GetFirstTerminIntern(dates.AddDays(1 - dates.Day).AddMonths(_intervall)) : dates;
                            }
                            while (!flag1)
                            {
                                // A negative week number starts from the last day of the month,
                                // steps back to the last matching weekday, and then adds
                                // (number + 1) weeks. For -1 this adds no weeks.
                                dates = dates.AddDays(DateTime.DaysInMonth(dates.Year, dates.Month) - 1);
                                while (!IsDayOfWeek(dates.DayOfWeek, MonatSpecialWochentag))
                                {
                                    dates = dates.AddDays(-1);
                                }
                                // Example: with the last Friday on the 27th, week number -3 adds
                                // minus two weeks and gives the 13th.
                                dates = dates.AddDays(7 * (MonatSpecialWochennummer + 1));
                                if (aktmonat != dates.Month)
                                {
                                    if (dates.Date > _termin.Terminende.Date)
                                    {
                                        break;
                                    }
                                    dates = dates.AddDays(0 - (dates.Day - 1));
                                    aktmonat = dates.Month;
                                }
                                else
                                {
                                    flag1 = true;
                                }
                            }
                            // Past the series end the case breaks to MinValue; otherwise the same
                            // recursion for results before the query or before the start applies
                            // as in the branch above.
                            if (dates.Date <= _termin.Terminende.Date)
                            {
                                return dates.Date < date.Date || dates.Date < _termin.Terminstart.Date ? GetFirstTerminIntern(dates.AddDays(1 - dates.Day).AddMonths(_intervall)) : dates;
                            }
                        }
                        break;
                    }
                case RepeatType.TerminEinmaligListe:
                    // Returns the first entry in list order whose start is at or after midnight of
                    // the query day, so the result depends on the order in which entries were
                    // added.
                    if (_trmmoved != null)
                    {
                        foreach (AppointmentDate termin in _trmmoved)
                        {
                            if (date.Date <= termin.Terminstart)
                            {
                                return termin.Terminstart;
                            }
                        }
                    }
                    break;
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Liste gelöschter Termine
        /// </summary>
        public ICollection<DateTime> TermineDeleted
        {
            get
            {
                // The same split as TermineMoved: null for the list type, otherwise the live list.
                if (_type == RepeatType.TerminEinmaligListe) { return null; }
                return _trmdeleted;
            }
        }
        /// <summary>
        /// Fügt den Termin an dem Tag der Liste der gelöschten Termine hinzu
        /// Nicht möglich bei dem Wiederholungsmuster Liste.
        /// <seealso cref="RepeatType.TerminEinmaligListe"/>
        /// </summary>
        /// <param name="todelete">Termindatum, das gelöscht werden soll</param>
        /// <returns>Ist das löschen erfolgreich</returns>
        public bool AddTerminDeleted(DateTime todelete)
        {
            // The list type has no planned dates to suppress, so it refuses with false.
            if (_type == RepeatType.TerminEinmaligListe)
            {
                return false;
            }

            // The duplicate check compares the full DateTime including the time, and reports
            // success without any change.
            if (_trmdeleted != null && _trmdeleted.Contains(todelete))
            {
                return true;
            }
            //move termin in deleted termin zwischenspeichern
            if (_trmmoved != null)
            {
                // Deleting a day that holds a moved occurrence removes that move and records its
                // original date instead, so the planned occurrence stays suppressed. For example,
                // an occurrence from the 8th moved to the 12th and deleted on the 12th adds the
                // 8th. The break after Remove keeps the foreach from running over the changed
                // list.
                foreach (AppointmentDate appointmentDate in _trmmoved)
                {
                    if (appointmentDate.Terminstart.Date.Equals(todelete.Date))
                    {
                        todelete = appointmentDate.Originaldate;
                        _trmmoved.Remove(appointmentDate);
                        break;
                    }
                }
            }

            if (_trmdeleted == null)
            {
                _trmdeleted = new List<DateTime>();
            }
            _trmdeleted.Add(todelete);
            // The list is re-sorted ascending after every insert.
            _trmdeleted.Sort(delegate (DateTime time, DateTime dateTime)
            {
                return time.CompareTo(dateTime);
            });
            return true;
        }
        /// <summary>
        /// Fügt einen Termin der Terminliste hinzu. Nicht möglich wenn Wiederholunsmuster nicht <seealso cref="RepeatType.TerminEinmaligListe"/> ist.
        /// </summary>
        /// <param name="termin">Termin</param>
        /// <returns>Termin hinzugefügt</returns>
        /// <seealso cref="RepeatType.TerminEinmaligListe"/>
        public bool AddTerminToList(AppointmentDate termin)
        {
            // Only the list type accepts entries, which are appended without duplicate or order
            // checks; other types return false.
            if (_type == RepeatType.TerminEinmaligListe)
            {
                if (_trmmoved == null)
                {
                    _trmmoved = new List<AppointmentDate>();
                }
                _trmmoved.Add(termin);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Termine, die im Falle des Wiederholungsmuster "Terminliste" verfügbar sind
        /// </summary>
        public ICollection<AppointmentDate> TerminListe
        {
            get
            {
                // Returns the live list only for the list type, so when the list exists, exactly
                // one of TerminListe and TermineMoved is non-null.
                if (_type == RepeatType.TerminEinmaligListe) { return _trmmoved; }
                return null;
            }
        }
        /// <summary>
        /// Kopiert die Werte eines Quelltermins
        /// </summary>
        /// <param name="source">Quelltermin</param>
        public void Create(Occurence source)
        {
            // Copies value fields directly and builds new lists and new AppointmentDate instances
            // filled by their Create method, so later changes to either object's lists do not
            // reach the other.
            _type = source._type;
            _intervall = source._intervall;
            _wochentage = source._wochentage;
            _monatsspecialwochentag = source._monatsspecialwochentag;
            _monatsspecialwochennummer = source._monatsspecialwochennummer;
            _termin = new AppointmentDate();
            _termin.Create(source._termin);
            if (source._trmdeleted != null)
            {
                _trmdeleted = new List<DateTime>();
                foreach (DateTime time in source._trmdeleted)
                {
                    _trmdeleted.Add(time);
                }
            }
            else
            {
                _trmdeleted = null;
            }
            if (source._trmmoved != null)
            {
                _trmmoved = new List<AppointmentDate>();
                foreach (AppointmentDate appointmentDate in source._trmmoved)
                {
                    var tmpapp = new AppointmentDate();
                    tmpapp.Create(appointmentDate);
                    _trmmoved.Add(tmpapp);
                }
            }
            else
            {
                _trmmoved = null;
            }
        }
        /// <summary>
        /// Anzahl möglicher Termine
        /// </summary>
        /// <returns></returns>
        public int CountEvents()
        {
            // An estimate by integer division over the base start and end, not an enumeration;
            // deleted and moved dates are not taken into account.
            int count = 0;
            switch (Type)
            {
                case RepeatType.TerminEinmalig:
                    count = 1;
                    break;
                case RepeatType.TerminJaehrlich:
                    // For example, 2020 to 2026 with interval 2 gives 3.
                    count = (Termin.Terminende.Year - Termin.Terminstart.Year) / Intervall;
                    break;
                case RepeatType.TerminTaeglich:
                    {
                        TimeSpan abstand = Termin.Terminende.Date - Termin.Terminstart.Date;
                        // For example, a start on the 1st, an end on the 11th and interval 2 give
                        // 10 / 2 = 5.
                        count = abstand.Days / Intervall;
                    }
                    break;
                case RepeatType.TerminWoechentlich:
                    {
                        // Reads _wochentage directly, not through the Wochentage getter, so an
                        // unset mask counts zero days. Three selected days over 28 days with
                        // interval 1 give 3 * 28 / 7 = 12.
                        int wochegesamt = 0;
                        if ((_wochentage & Weekday.Montag) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Dienstag) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Mittwoch) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Donnerstag) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Freitag) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Samstag) != 0) wochegesamt++;
                        if ((_wochentage & Weekday.Sonntag) != 0) wochegesamt++;
                        TimeSpan abstand = Termin.Terminende.Date - Termin.Terminstart.Date;
                        count = ((wochegesamt * abstand.Days) / 7) / Intervall;
                    }
                    break;
                case RepeatType.TerminMonatlich:
                case RepeatType.TerminMonatlichSpecial:
                    {
                        // The month gap comes from year and month only, with a negative gap
                        // treated as zero: January to July with interval 2 gives 6 / 2 = 3.
                        int Years = _termin.Terminende.Year - _termin.Terminstart.Year;
                        int months = _termin.Terminende.Month - _termin.Terminstart.Month;
                        int anzahlmonate = 0;
                        if ((months + Years * 12) >= 0)
                        {
                            anzahlmonate = Math.Abs(months + Years * 12);
                        }
                        count = anzahlmonate / Intervall;
                    }
                    break;
                case RepeatType.TerminEinmaligListe:
                    // The list type counts its entries; with no list the count stays 0.
                    if (_trmmoved != null) { count = _trmmoved.Count; }
                    break;
            }
            return count;
        }
        /// <summary>
        /// Start der berechneten Zeit des übergebenen Datums anhand der
        /// verschobenen und vorhandenen AppointmentDate einträge
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns>Datum mit Berechneter Zeit</returns>
        public DateTime GetTime(DateTime date)
        {
            // For the list type, the entry starting on the requested day supplies the time. An
            // entry without a start time, or no matching entry, gives MinValue.
            if (Type == RepeatType.TerminEinmaligListe)
            {
                if (TerminListe != null)
                {
                    foreach (AppointmentDate appdate in TerminListe)
                    {
                        if (appdate.Terminstart.Date.Equals(date.Date))
                        {
                            //Termindaten überschreiben
                            if (appdate.HasUhrzeitVon)
                                return date.Date + appdate.Terminstart.TimeOfDay;
                            else
                                return DateTime.MinValue; //Kein Termin
                        }
                    }

                }
            }
            else
            {
                // For other types, a moved entry whose new start falls on that day overrides the
                // base appointment in the same way.
                if (TermineMoved != null)
                {
                    foreach (AppointmentDate appdate in TermineMoved)
                    {
                        if (appdate.Terminstart.Date.Equals(date.Date))
                        {
                            //Termindaten überschreiben
                            if (appdate.HasUhrzeitVon)
                                return date.Date + appdate.Terminstart.TimeOfDay;
                            else
                                return DateTime.MinValue; //Kein Termin
                        }
                    }
                }
                // Without a start time on the base appointment the result is MinValue. For a
                // single appointment spanning several days only the first day gets the start time:
                // 3rd 09:00 to 5th 17:00 gives 09:00 on the 3rd, MinValue on the 4th and midnight
                // on the 5th. Other types return the requested day with the start time without
                // checking that it is an occurrence.
                if (Termin.HasUhrzeitVon)
                {
                    //Wenn RepeatType einmalig und das Datum des Starts und des Endes verschieden sind.
                    if (Type == RepeatType.TerminEinmalig && !Termin.Terminende.Date.Equals(Termin.Terminstart.Date))
                    {
                        //Wenn das Suchdatum nicht das Datum des Beginns ist.
                        if (!date.Date.Equals(Termin.Terminstart.Date))
                        {
                            //Alle anderen Termindaten als der Beginntermin
                            if (Type == RepeatType.TerminEinmalig && !Termin.Terminende.Equals(Termin.Terminstart) && !date.Date.Equals(Termin.Terminende.Date))
                            {
                                return DateTime.MinValue;
                            }
                            return date.Date;
                        }
                    }
                    return date.Date + Termin.Terminstart.TimeOfDay;
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Ende der berechneten Zeit des übergebenen Datums anhand der vorhandenen 
        /// verschobenen und vorhandenen AppointmentDate Einträge 
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns>Endezeit des Datums berechnet</returns>
        public DateTime GetEndTime(DateTime date)
        {
            // For the list type, the matching entry's end time is placed on its date. An entry
            // without an end time returns its start instead, and no match gives MinValue.
            if (Type == RepeatType.TerminEinmaligListe)
            {
                if (TerminListe != null)
                {
                    foreach (AppointmentDate appdate in TerminListe)
                    {
                        if (appdate.Terminstart.Date.Equals(date.Date))
                        {
                            //Termindaten überschreiben
                            if (appdate.HasUhrzeitBis)
                                return appdate.Terminstart.Date + appdate.Terminende.TimeOfDay;
                            else
                                return appdate.Terminstart;
                        }
                    }

                }
            }
            else
            {
                // A moved entry without an end time gives MinValue, unlike the list branch above.
                if (TermineMoved != null)
                {
                    foreach (AppointmentDate appdate in TermineMoved)
                    {
                        if (appdate.Terminstart.Date.Equals(date.Date))
                        {
                            //Termindaten überschreiben
                            if (appdate.HasUhrzeitBis)
                                return appdate.Terminstart.Date + appdate.Terminende.TimeOfDay;
                            else
                                return DateTime.MinValue; //Kein Termin
                        }
                    }
                }
                // For a single appointment spanning several days, every day except the last gets
                // MaxValue: 3rd 09:00 to 5th 17:00 gives MaxValue on the 3rd and 4th and 17:00 on
                // the 5th. In all other cases Terminende is returned as stored, not placed on the
                // requested day.
                if (Termin.HasUhrzeitBis)
                {
                    //Wenn RepeatType einmalig und das Datum des Starts und des Endes verschieden sind.
                    if (Type == RepeatType.TerminEinmalig && !Termin.Terminende.Date.Equals(Termin.Terminstart.Date))
                    {
                        //Wenn das Suchdatum nicht das Datum des Endes ist.
                        if (!date.Date.Equals(Termin.Terminende.Date))
                            //Alle anderen Termindaten als der Endetermin
                            return DateTime.MaxValue;
                    }
                    return Termin.Terminende;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Matches by date only. A null argument, an empty list or the list type (whose
        /// TermineDeleted is null) gives false.
        /// </summary>
        public bool IsDeleted(DateTime? dateTime)
        {
            if (TermineDeleted != null && TermineDeleted.Count > 0 && dateTime != null)
            {
                foreach (DateTime time in TermineDeleted)
                {
                    if (time.Date.Equals(dateTime.Value.Date))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

}
