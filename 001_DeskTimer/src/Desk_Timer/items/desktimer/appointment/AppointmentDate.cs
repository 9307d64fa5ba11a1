/*
 * Holds one concrete date of an appointment: start and end, flags for whether each carries a time
 * of day, an alarm time, reminder days, a status, a name, a place and the original date.
 * Appointment uses it for the main Termin of an Occurence and for list and moved entries, reading
 * Terminstart, Terminende and Originaldate. Create copies all fields, CompareDates tests them for
 * equality, and ResetData clears flags and texts while keeping the dates.
 */
using System;

namespace DeskTimer.net.items.desktimer.appointment
{
    /**
    * Diese Klasse ist die Basis für einen Termin in einem Timer2. Es wird bei einigen Algorithmen 
    * dieser Termin als Basis angenommen. Der Termin hat einen Start, entweder mit Uhrzeit oder ohne 
    * und ein Ende und ebenso zwei unabhängig funktionierenden Booleans wie das Start-Datum. Ausserdem 
    * muss der Termin noch einen Alarm haben, wobei entweder Uhrzeit eingeschalten wird, die 
    * Tage vorher angeben wird, an dem der Alarm sich aktivieren soll oder eben beiden gleichzeitig
    */
    [Serializable]
    public class AppointmentDate
    {
        #region Constants
        /// <summary>
        /// Status values are distinct powers of two; Status itself is a plain int and is not
        /// checked against them.
        /// </summary>
        public const int NichtErledigt = 1;
        public const int Erledigt = 2;	    
        public const int Arbeitsfrei = 4;
        #endregion

        #region members
        private int _status;	
        private String _name;
        private bool _uhrzeitVon;
        private DateTime _terminstart;
        private bool _uhrzeitBis;
        private DateTime _terminende;	
        private bool _alarmzeit;
        private DateTime _alarmuhrzeit;
        private DateTime _originaldate; // Um bei Erweiterungen zu sehen, ob es ein Erweiterungstermin ist
        private bool _remindVorher;
        private int _remindtagevorher;
        private string _ort;
        #endregion

        #region Properties

        public DateTime Terminstart
        {
            get { return _terminstart; }
            set { _terminstart = value;}
        }

        public DateTime Terminende
        {
            get { return _terminende; }
            set { _terminende = value; }
        }

        public bool HasUhrzeitVon
        {
            get{ return _uhrzeitVon;}
            set{ _uhrzeitVon = value;}
        }

        public bool HasUhrzeitBis
        {
            // Reports an end time only when a start time exists. The stored flag is kept, so it
            // shows again once HasUhrzeitVon is set, and CompareDates compares the raw flag.
            get { return HasUhrzeitVon && _uhrzeitBis; }
            set { _uhrzeitBis = value;}
        }

        public bool HasAlarmUhrzeit
        {
            get { return _alarmzeit; }
            set { _alarmzeit = value; }
        }

        public DateTime AlarmUhrzeit
        {
            get { return _alarmuhrzeit; }
            set { _alarmuhrzeit = value;}
        }

        public int Status
        {
            get { return _status; }
            set { _status = value;}
        }

        public bool HasReminder
        {
            get { return _remindVorher; }
            set { _remindVorher = value; }
        }

        public int RemindTagevorher
        {
            get { return _remindtagevorher;}
            set { _remindtagevorher = value; }
        }

        public bool IsInside(DateTime date, bool checktime)
        {
            return false;
        }

        public bool Intersects(AppointmentDate termin)
        {
            return false;			
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Ort
        {
            get { return _ort; }
            set { _ort = value; }
        }

        public DateTime Originaldate
        {
	        get { return _originaldate;}
	        set { _originaldate = value;}
        }
        #endregion

        /// <summary>
        /// Clears the time, alarm and reminder flags, sets reminder days to 1, and nulls the name
        /// and place; the status, dates, alarm time and original date stay as they were.
        /// </summary>
        public void ResetData()
        {
            _alarmzeit = false;
            _uhrzeitVon = false;
            _uhrzeitBis = false;
            _remindVorher= false;
            _remindtagevorher = 1;
            _name = null;
            _ort = null;
        }

        /// <summary>
        /// Copies all twelve fields; DateTime is a value type and strings are immutable, so later
        /// changes to source do not reach this instance.
        /// </summary>
        public void Create(AppointmentDate source)
        {
            _status = source._status;
            _name = source._name;
            _ort = source._ort;
            _uhrzeitVon = source._uhrzeitVon;
            _terminstart = source._terminstart;
            _uhrzeitBis = source._uhrzeitBis;
            _terminende = source._terminende;
            _alarmzeit = source._alarmzeit;
            _alarmuhrzeit = source._alarmuhrzeit;
            _originaldate = source._originaldate;
            _remindVorher = source._remindVorher;
            _remindtagevorher = source._remindtagevorher;
        }

        /// <summary>
        /// Checks all twelve fields and returns false at the first difference. For the name and the
        /// place, null and empty count as equal. DateTime equality compares ticks only, so dates
        /// that differ only in DateTimeKind are equal.
        /// </summary>
        public bool CompareDates(AppointmentDate source)
        {
            if (_status != source._status)
            {
                return false;
            }

            if (String.IsNullOrEmpty(_name) != String.IsNullOrEmpty(source._name) || (!String.IsNullOrEmpty(_name) && _name != source._name))
            {
                return false;
            }

            if (String.IsNullOrEmpty(_ort) != String.IsNullOrEmpty(source._ort) || (!String.IsNullOrEmpty(_ort) && _ort != source._ort))
            {
                return false;
            }

            if (_uhrzeitVon != source._uhrzeitVon)
            {
                return false;
            }

            if (_terminstart != source._terminstart)
            {
                return false;
            }


            if (_uhrzeitBis != source._uhrzeitBis)
            {
                return false;
            }

            if (_terminende != source._terminende)
            {
                return false;
            }

            if (_alarmzeit != source._alarmzeit)
            {
                return false;
            }

            if (_alarmuhrzeit != source._alarmuhrzeit)
            {
                return false;
            }

            if (_originaldate != source._originaldate)
            {
                return false;
            }

            if (_remindVorher != source._remindVorher)
            {
                return false;
            }

            if (_remindtagevorher != source._remindtagevorher)
            {
                return false;
            }

            return true;
        }
    }
}
