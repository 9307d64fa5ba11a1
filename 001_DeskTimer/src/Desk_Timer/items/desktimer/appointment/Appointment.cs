using System;
using System.Collections.Generic;
using DeskTimer.net.helper;
using DeskTimer.net.items.desktimer.todo;

namespace DeskTimer.net.items.desktimer.appointment
{
    /// <summary>
    /// All instance fields take part in binary serialization, so renaming or retyping one changes
    /// the stored form.
    /// </summary>
    [Serializable]
    public class Appointment
    {
        private Todo _aufgabe = null;

        /// <summary>
        /// Exists from construction on; ResetData in the constructor relies on this, and field
        /// initializers run before the constructor body. Only Create replaces it.
        /// </summary>
        private Occurence _occurence = new Occurence();

        private string _id = null;
        private string _name = null;
        private string _bemerkung = null;
        private string _alias = null;
        private string _ort = null;

        private bool _isPrivat = false;      // Legt fest, ob der Termin privat ist
        /// <summary>
        /// Stays null until Kategorien is first read; ResetData only clears the list.
        /// </summary>
        private List<String> _kategorien = null;     // Legt die Kategorie fest, der der Termin zugeordnet ist

        private bool _isTerminzaehlung = false;
        private int _terminzaehlungStart = 0;  // Gibt an wo angefangen wird zu zählen

        private bool _showInVorschau = true;
        private bool _showInHeute = true;
        private bool _arbeitsfrei = false;
        private bool _erledigt = false;
        /// <summary>
        /// new DateTime() equals DateTime.MinValue; ResetData leaves this field unchanged.
        /// </summary>
        private DateTime _erledigtDate = new DateTime();

        private string _alarmfile = null;
        private string _alarmfileparam = null;
        private string _alarmwavfile = null;
        private bool _alarmmessage = true;

        private bool _emailEnabled = false;
        private string _emailTo = null;
        private string _emailSubject = null;
        private string _emailText = null;
        private string _emailFile = null;

        private bool _hintergrundActive = false;
        private int _darstellungsart = 0;

        private string _bildvorlage = null;
        private string _hintergrundbildname = null;

        private bool _changeonalarm = false;

        private DateTime _erstelltDatum;
        private DateTime _geaendertDatum;
        private string _debugInfos = null;

        #region Properties
        /// <summary>
        /// Set by AppointmentContainer.AddTermin; Create does not copy it.
        /// </summary>
        public AppointmentContainer AppointmentContainer { get; set; }

        public bool HasBackgroundPictureChangeOnAlarm
        {
            get { return _changeonalarm; }
            set { _changeonalarm = value;}
        }

        public String BackgroundPicturePath
        {
            get { return _hintergrundbildname; }
            set { _hintergrundbildname = value; }
        }

        public string BackgroundPictureVorlage
        {
            get { return _bildvorlage; }
            set { _bildvorlage = value;}
        }

        public int BackgroundPictureDarstellungsart
        {
            get { return _darstellungsart; }
            set { _darstellungsart = value;}
        }

        public bool HasBackgroundPicture
        {
            get { return _hintergrundActive; }
            set { _hintergrundActive = value;}
        }

        public string Alias
        {
            get { return _alias; }
            set { _alias = value;}
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Bemerkung
        {
            get { return _bemerkung; }
            set { _bemerkung = value; }
        }

        public String Ort
        {
            get { return _ort; }
            set { _ort = value; }
        }

        public bool IsPrivat
        {
            get { return _isPrivat; }
            set { _isPrivat = value;}
        }
        
        public bool HasTerminZaehlung
        {
            get { return _isTerminzaehlung; }
            set { _isTerminzaehlung = value;}
        }

        public int TerminZaehlungStart
        {
            get { return _terminzaehlungStart;}
            // A negative value is dropped without notice and the previous start stays, so the
            // offset is never below zero.
            set { if ( value >= 0)
                _terminzaehlungStart = value;
            }
        }
        
        public DateTime Erstellt
        {
            get
            {
                return _erstelltDatum;
            }

            set
            {
                _erstelltDatum = value;
            }
        }

        public DateTime Geaendert
        {
            get
            {
                return _geaendertDatum;
            }

            set
            {
                _geaendertDatum = value;
            }
        }
        #endregion
        
        #region Alarm
        public String AlarmFile
        {
            get { return _alarmfile; }
            set { _alarmfile = value; }
        }

        public String AlarmWavFile
        {
            get { return _alarmwavfile; }
            set { _alarmwavfile = value; }
        }

        public string AlarmFileParm
        {
            get { return _alarmfileparam; }
            set { _alarmfileparam = value; }
        }

        public bool ShowInVorschau
        {
            get { return _showInVorschau; }
            set { _showInVorschau = value; }
        }

        public bool ShowInHeute
        {
            get { return _showInHeute; }
            set { _showInHeute = value; }
        }
        #endregion

        #region Kategorie
        public IList<String> Kategorien
        {
            // Creates the list on first read, so it never returns null, but even a read allocates.
            get { return _kategorien ?? (_kategorien = new List<string>()); }
        }
        #endregion

        #region aufgabe
        public Todo Aufgabe
        {
            get { return _aufgabe ?? (_aufgabe = new Todo()); }
        }

        #region Email
        public bool SendEmailOnAlarm
        {
            get { return _emailEnabled; }
            set { _emailEnabled = value;}
        }

        public string EmailTo
        {
            get { return _emailTo; }
            set { _emailTo = value; }
        }

        public string DebugInfos
        {
            get { return _debugInfos; }
            set { _debugInfos = value; }
        }

        /// <summary>
        /// Reads and writes the same field as SendEmailOnAlarm.
        /// </summary>
        public bool EmailAktiv
        {
            get { return _emailEnabled; }
            set { _emailEnabled = value;}
        }

        public String EmailSubject
        {
            get { return _emailSubject; }
            set { _emailSubject = value; }
        }

        public String EmailText
        {
            get { return _emailText; }
            set { _emailText = value; }
        }

        public String EmailFile
        {
            get { return _emailFile; }
            set { _emailFile = value; }
        }

        public Boolean ShowAlarmMessage
        {
            get { return _alarmmessage; }
            set { _alarmmessage = value; }
        }

        #endregion

        #endregion

        #region occurence

        public Occurence Occurence
        {
            get
            {
                return _occurence;
            }
        }

        #endregion
    
        public bool HasAufgabe()
        {
		    return _aufgabe != null;
	    }

	    public bool IsArbeitsfrei
        {
		    get { return _arbeitsfrei; }
		    set { _arbeitsfrei = value; }
	    }

        public bool IsErledigt
        {
            get { return _erledigt; }
            set { _erledigt = value; }
        }

        public DateTime ErledigtDate
        {
            get { return _erledigtDate; }
            set { _erledigtDate = value; }
        }

        #region public
        /// <summary>
        /// Id stays null here, which makes AppointmentContainer.AddTermin generate one.
        /// </summary>
        public Appointment()
        {
            ResetData();
        }

        /// <summary>
        /// Returns the running number of the occurrence on termindatum. The work is done in a
        /// double, so division by Occurence.Intervall can leave fractions that the final int cast
        /// truncates. Example, daily with Intervall 2: if DateDiff gives 5 days, 5 / 2 = 2.5, which
        /// becomes 2 plus TerminZaehlungStart. Single appointments and unlisted types return -1.
        /// </summary>
        public int CountAppointmentNumber(DateTime termindatum)
        {
            double count = -1;

            switch (Occurence.Type)
            {
                case Occurence.RepeatType.TerminJaehrlich:
                    {
                        DateTime startdatum = Occurence.Termin.Terminstart;
                        count = DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.Jahre);

                        // A series begun on 29 February counts one more year when evaluated on 28
                        // February.
                        if (startdatum.Day == 29 && startdatum.Month == 2 && termindatum.Day == 28 && termindatum.Month == 2)
                            count++;

                        count = count / Occurence.Intervall;
                        count += TerminZaehlungStart;
                    }
                    break;

                // Numbers entries by their position in TerminListe, matching by date only. It
                // returns at once, so moved and deleted dates are not applied, and -1 means
                // termindatum is not in the list. Example: TerminZaehlungStart 10 and a match on
                // the third entry give 13.
                case Occurence.RepeatType.TerminEinmaligListe:
                    {
                        int listcounter = 1;        // 1. Termin startet bei  1
                        foreach (AppointmentDate listdate in this.Occurence.TerminListe)
                        {
                            if (termindatum.Date.Equals(listdate.Terminstart.Date))
                            {
                                return (TerminZaehlungStart + listcounter);
                            }
                            listcounter++;
                        }

                        return -1;
                    }

                case Occurence.RepeatType.TerminMonatlich:
                    {
                        DateTime startdatum = Occurence.Termin.Terminstart;
                        count = DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.Monate);
                        count = count / Occurence.Intervall;
                        count += TerminZaehlungStart;
                    }

                    break;

                // Multiplies the whole weeks, divided by Intervall, by the number of chosen
                // weekdays. It then walks the days left over after those weeks, up to but not
                // including termindatum, and adds one per chosen weekday; the leftover days are
                // not divided by Intervall. Example: Monday and Wednesday, Intervall 1, a Monday
                // start and termindatum nine days later. If DateDiff gives 1 week, count is 2; the
                // walk over Monday and Tuesday adds 1, giving 3 plus TerminZaehlungStart.
                case Occurence.RepeatType.TerminWoechentlich:
                    { 
                        int occurcount = 0;

                        if ((Occurence.Wochentage & Occurence.Weekday.Montag) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Dienstag) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Mittwoch) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Donnerstag) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Freitag) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Samstag) != 0) {
                            occurcount++;
                        }

                        if ((Occurence.Wochentage & Occurence.Weekday.Sonntag) != 0) {
                            occurcount++;
                        }

                        DateTime startdatum = Occurence.Termin.Terminstart;
                        int wochencount = (int)(DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.Wochen));
                        count = wochencount;
                        count = count / Occurence.Intervall;
                        count *= occurcount;

                        startdatum = startdatum.AddDays((double)(wochencount * 7));
                        int tagecount = (int)DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.Tage);
                        for (int i = 0; i < tagecount; i++)
                        {
                            if (Occurence.IsDayOfWeek(startdatum.DayOfWeek, Occurence.Wochentage))
                            {
                                count++;
                            }
                            startdatum = startdatum.AddDays(1);
                        }

                        count += TerminZaehlungStart;
                    }

                    break;

                case Occurence.RepeatType.TerminTaeglich:
                    {
                        /* Tage zwischen Start und Termin  */
                        DateTime startdatum = Occurence.Termin.Terminstart;
                        count = (int)DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.Tage);
                        count = count / Occurence.Intervall;
                        count += TerminZaehlungStart;
                    }
                    break;

                case Occurence.RepeatType.TerminMonatlichSpecial:               
                    {
                        // Counts from the first actual occurrence found from Terminstart, not from
                        // Terminstart itself, in MonateIntervall units.
                        DateTime startdatum = Occurence.FindNextOccurence(Occurence.Termin.Terminstart);
                        count = (int)DateTimeHelper.DateDiff(startdatum, termindatum, DateTimeHelper.DiffType.MonateIntervall);
                        count = count / Occurence.Intervall;
                        count += TerminZaehlungStart;
                    }
                    break;

                case Occurence.RepeatType.TerminEinmalig:
                // count stays -1, and the moved and deleted adjustments below are skipped for
                // single appointments, so the result is -1.
                default:
                    break;
            }

            // Prüfe gelöschte / verschobene Termine  
            if (Occurence.Type != Occurence.RepeatType.TerminEinmalig && Occurence.Type != Occurence.RepeatType.TerminEinmaligListe)
            {
                if (Occurence.TermineMoved != null)
                {
                    // A moved date changes the number only when it crosses termindatum. An
                    // original date on or after termindatum with a new date before it adds 1; an
                    // original date before it with a new date on or after it subtracts 1. Example:
                    // counting for 15 May, an occurrence moved from 20 May to 10 May adds 1.
                    foreach (AppointmentDate termin in Occurence.TermineMoved)
                    {
                        if (termin.Originaldate.Date >= termindatum.Date)
                        {
                            if (!(termin.Terminstart.Date >= termindatum.Date))
                            {
                                count += 1;
                            }
                        }
                        else if (termin.Terminstart.Date >= termindatum.Date)
                        {
                            count -= 1;
                        }
                    }
                }

                if (Occurence.TermineDeleted != null)
                {
                    // Each deleted date before termindatum's day lowers the number by 1; deletions
                    // on or after that day change nothing.
                    foreach (DateTime date in Occurence.TermineDeleted)
                    {
                        if (!(date.Date >= termindatum.Date))
                        {
                            count -= 1;
                        }
                    }
                }
            }
            
            return (int)count;
        }

        public void Create(Appointment source)
        {
            _name = source._name;
            _alarmfile = source._alarmfile;
            _alarmfileparam = source._alarmfileparam;
            _alarmmessage = source._alarmmessage;
            _alarmwavfile = source._alarmwavfile;
            _alias = source._alias;
            _arbeitsfrei = source._arbeitsfrei;
            _aufgabe = source._aufgabe;
            _emailEnabled = source._emailEnabled;
            _bemerkung = source._bemerkung;
            _hintergrundActive = source._hintergrundActive;
            _bildvorlage = source._bildvorlage;
            _isPrivat = source._isPrivat;
            _showInHeute = source._showInHeute;
            _showInVorschau = source._showInVorschau;
            _isTerminzaehlung = source._isTerminzaehlung;
            _changeonalarm = source._changeonalarm;
            _darstellungsart = source._darstellungsart;
            _emailFile = source._emailFile;
            _emailSubject = source._emailSubject;
            _emailText = source._emailText;
            _emailTo = source._emailTo;
            _erledigt = source._erledigt;
            _erledigtDate = source._erledigtDate;
            _erstelltDatum = source._erstelltDatum;
            _geaendertDatum = source._geaendertDatum;
            _hintergrundbildname = source._hintergrundbildname;
            _id = source._id;
            _kategorien = source._kategorien == null ? null : new List<string>(source._kategorien);
            _occurence = new Occurence();
            _occurence.Create(source._occurence);
            _ort = source._ort;
            _terminzaehlungStart = source._terminzaehlungStart;
        }

        

        /// <summary>
        /// Strings become empty rather than null, flags return to their initial values, and
        /// categories are cleared in place. Id, Name, Alias, EmailFile, IsPrivat, the counting
        /// settings, ErledigtDate, the created and changed dates, and all of Occurence other than
        /// its Termin stay unchanged.
        /// </summary>
        public void ResetData()
        {
            _aufgabe = null;
            _emailEnabled = false;
            _emailTo = "";
            _emailText = "";
            _emailSubject = "";
            _arbeitsfrei = false;
            _alarmmessage = true;
            _bemerkung = "";
            _ort = "";

            // AppointmentDate.ResetData keeps the start and end dates and the status.
            _occurence.Termin.ResetData();

            _alarmwavfile = "";
            _alarmfile = "";
            _alarmfileparam = "";
            _hintergrundActive = false;
            _darstellungsart = 0;
            _bildvorlage = "";
            _hintergrundbildname = "";
            _changeonalarm = false;

            _showInHeute = true;
            _showInVorschau = true;

            if (_kategorien != null)
                _kategorien.Clear();

            _erledigt = false;
        }

        /// <summary>
        /// A null category or NoKategorie asks whether the appointment has no categories at all;
        /// any other category matches by Name, not by Id.
        /// </summary>
        public bool HasKategorie(DeskTimer.net.items.Kategorie pkategorie)
        {
            if (pkategorie == null || pkategorie.Id == DeskTimer.net.items.Kategorie.NoKategorie.Id)
            {
                return Kategorien == null || Kategorien.Count == 0;
            }

            foreach (string kategorie in this.Kategorien)
            {
                if (kategorie == pkategorie.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty or null list behaves like NoKategorie. Otherwise the result is true when any
        /// listed category matches, so a NoKategorie entry in the list also matches appointments
        /// without categories.
        /// </summary>
        public bool HasKategorie(ICollection<DeskTimer.net.items.Kategorie> kategorielist)
        {
            if (kategorielist == null || kategorielist.Count == 0)
            {
                return Kategorien == null || Kategorien.Count == 0;
            }

            foreach (DeskTimer.net.items.Kategorie kategorie in kategorielist)
            {
                if (HasKategorie(kategorie))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Concatenates the trimmed Name, the repeat type, Intervall, the main Termin, each deleted
        /// date and each list entry. Starting from null works because string concatenation treats
        /// null as empty. ToShortDateString follows the current culture, so hashes are comparable
        /// only under the same culture. maxValue caps the end date used, and DateTime.MinValue
        /// means no cap.
        /// </summary>
        public String GetHash(DateTime maxValue)
        {
            String hash = null;

            hash += (Name != null) ? Name.Trim() : "";
            hash += Occurence.Type;
            hash += Occurence.Intervall;

            hash += GetHash(this.Occurence.Termin, maxValue);

            if (this.Occurence.TermineDeleted != null)
            {
                foreach (DateTime date in this.Occurence.TermineDeleted)
                {
                    hash += date.ToShortDateString();
                }
            }

            if (this.Occurence.TerminListe != null)
            {
                foreach (AppointmentDate listTermin in this.Occurence.TerminListe)
                {
                    hash += GetHash(listTermin, maxValue);
                }
            }

            return hash;
        }

        /// <summary>
        /// Returns an empty string for null. After the start date it adds either the series end
        /// date, with the optional start and end times, or -endlos- when IsNotMaxDate finds no real
        /// end before maxValue. The end date and times always come from Occurence.Termin, even for
        /// list entries. Example: a Terminende of 31 Dec 2999 gives the start date followed by
        /// -endlos-.
        /// </summary>
        private String GetHash(AppointmentDate termin, DateTime maxValue)
        {
            if (termin == null)
            {
                return "";
            }

            String hash = "";

            // Uses the start date of the termin passed in, so each list entry adds its own date
            // text.
            hash += termin.Terminstart.ToShortDateString();
            bool useMaxValue = IsNotMaxDate(this.Occurence, maxValue);

            if (useMaxValue)
            {
                if (maxValue != DateTime.MinValue)
                {
                    DateTime endvalue = this.Occurence.Termin.Terminende;
                    if (endvalue.Date.CompareTo(maxValue.Date) > 0)
                    {
                        hash += maxValue.ToShortDateString();
                    }
                    else
                    {
                        hash += this.Occurence.Termin.Terminende.ToShortDateString();
                    }
                }
                else
                {
                    hash += this.Occurence.Termin.Terminende.ToShortDateString();
                }

                if (this.Occurence.Termin.HasUhrzeitVon)
                {
                    hash += this.Occurence.Termin.Terminstart.ToShortTimeString();
                }

                if (this.Occurence.Termin.HasUhrzeitBis)
                {
                    hash += this.Occurence.Termin.Terminende.ToShortTimeString();
                }
            }
            else
            {
                hash += "-endlos-";
            }

            return hash;
        }

        /// <summary>
        /// True only when the end date is before maxDateTime (DateTime.MinValue sets no limit) and
        /// is none of the fixed far-future dates used to mark a series without an end.
        /// </summary>
        private bool IsNotMaxDate(Occurence termin, DateTime maxDateTime)
        {
            return ((maxDateTime == DateTime.MinValue || termin.Termin.Terminende.Date.CompareTo(maxDateTime.Date) < 0) &&
                termin.Termin.Terminende.Date.CompareTo(DateTime.MaxValue.Date) != 0 &&
                    termin.Termin.Terminende.Date.CompareTo(new DateTime(2999, 12, 30).Date) != 0 &&
                termin.Termin.Terminende.Date.CompareTo(new DateTime(2999, 12, 31).Date) != 0 &&
                termin.Termin.Terminende.Date.CompareTo(new DateTime(9999, 12, 31).Date) != 0 &&
                termin.Termin.Terminende.Date.CompareTo(new DateTime(9999, 12, 30).Date) != 0);
        }
            #endregion
        }
}
