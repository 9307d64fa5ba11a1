// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): a small local replacement so
// DeskConnect runs without Outlook. Appointments with their recurrence pattern, and the occurrences
// that were deleted or moved (the pattern's exceptions).
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>An appointment, or one occurrence of a series (then Save/Delete record an exception).</summary>
    public class AppointmentItem
    {
        internal const string Class = "IPM.Appointment";
        private readonly Store _store;
        private readonly string _folderId;
        private readonly AppointmentItem _series;
        private readonly DateTime _originalStart;
        internal readonly XElement Data;

        internal AppointmentItem(Store store, XElement data, string folderId)
        {
            _store = store;
            _folderId = folderId;
            Data = data;
            if (data == null)
            {
                // A new appointment starts at the next half hour, lasts 30 minutes and has a 15-minute reminder.
                Data = new XElement("item", new XAttribute("class", Class));
                var now = DateTime.Now;
                Start = now.Date.AddMinutes((now.Hour * 60 + now.Minute) / 30 * 30 + 30);
                End = Start.AddMinutes(30);
                ReminderSet = true;
                ReminderMinutesBeforeStart = 15;
            }
        }

        private AppointmentItem(AppointmentItem series, XElement data, DateTime originalStart)
            : this(series._store, data, series._folderId)
        {
            _series = series;
            _originalStart = originalStart;
        }

        private T Get<T>(string name, T def) { return Store.Get(Data, name, def); }
        private void Set(string name, object value) { Store.Set(Data, name, value); }

        public string MessageClass { get { return Class; } }
        public string EntryID { get { return Get("id", ""); } }
        public DateTime CreationTime { get { return Get("created", Store.NoDate); } }
        public DateTime LastModificationTime { get { return Get("modified", Store.NoDate); } }
        public string Subject { get { return Get("subject", ""); } set { Set("subject", value); } }
        public string Body { get { return Get("body", ""); } set { Set("body", value); } }
        public string Location { get { return Get("location", ""); } set { Set("location", value); } }
        /// <summary>Category names separated by ';'.</summary>
        public string Categories { get { return Get("categories", ""); } set { Set("categories", value); } }
        public OlSensitivity Sensitivity { get { return Get("sensitivity", OlSensitivity.olNormal); } set { Set("sensitivity", value); } }
        public bool ReminderSet { get { return Get("reminderset", false); } set { Set("reminderset", value); } }
        public int ReminderMinutesBeforeStart { get { return Get("reminderminutes", 0); } set { Set("reminderminutes", value); } }

        /// <summary>Moving the start keeps the duration.</summary>
        public DateTime Start
        {
            get { return Get("start", Store.NoDate); }
            set
            {
                var length = End - Start;
                Set("start", value);
                Set("end", value + length);
            }
        }

        public DateTime End { get { return Get("end", Start); } set { Set("end", value); } }

        /// <summary>Minutes from Start to End.</summary>
        public int Duration
        {
            get { return (int)(End - Start).TotalMinutes; }
            set { End = Start.AddMinutes(value); }
        }

        /// <summary>An all-day event runs from midnight to midnight.</summary>
        public bool AllDayEvent
        {
            get { return Get("allday", false); }
            set
            {
                Set("allday", value);
                if (!value) return;
                var start = Start.Date;
                var end = End.TimeOfDay == TimeSpan.Zero ? End : End.Date.AddDays(1);
                Set("start", start);
                Set("end", end > start ? end : start.AddDays(1));
            }
        }

        public bool IsRecurring
        {
            get { return _series != null || Data.Element("recurrence") != null; }
        }

        /// <summary>The series' pattern; asking a single appointment for one makes it a weekly series.</summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            if (_series != null) return _series.GetRecurrencePattern();
            var r = Data.Element("recurrence");
            if (r == null)
            {
                r = new XElement("recurrence");
                Data.Add(r);
                Store.Set(r, "type", OlRecurrenceType.olRecursWeekly);
                Store.Set(r, "interval", 1);
                Store.Set(r, "daymask", (int)DayFlag(Start));
                Store.Set(r, "start", Start.Date);
            }
            return new RecurrencePattern(this, r);
        }

        public void ClearRecurrencePattern()
        {
            if (_series == null) Data.Elements("recurrence").Remove();
        }

        public void Save()
        {
            if (_series == null)
            {
                _store.SaveItem(_folderId, Data);
                return;
            }
            _series.SetException(_originalStart, Data);
            _series.Save();
        }

        public void Delete()
        {
            if (_series == null)
            {
                // The item is removed from the file outright, whereas Outlook's Delete moves it to
                // the Deleted Items folder.
                _store.DeleteItem(EntryID);
                return;
            }
            _series.SetException(_originalStart, null);
            _series.Save();
        }

        internal static OlDaysOfWeek DayFlag(DateTime day)
        {
            return (OlDaysOfWeek)(1 << (int)day.DayOfWeek);
        }

        /// <summary>Records the occurrence at originalStart as moved (data) or deleted (null).</summary>
        private void SetException(DateTime originalStart, XElement data)
        {
            var r = Data.Element("recurrence");
            FindException(originalStart)?.Remove();
            var e = new XElement("exception", data == null ? null : data.Attributes().Where(a => a.Name != "id"));
            Store.Set(e, "original", originalStart);
            Store.Set(e, "deleted", data == null);
            r.Add(e);
        }

        internal XElement FindException(DateTime originalStart)
        {
            return Data.Element("recurrence").Elements("exception")
                .FirstOrDefault(e => Store.Get(e, "original", Store.NoDate).Date == originalStart.Date);
        }

        /// <summary>The occurrence starting at originalStart: the moved one if there is one, else a copy of the series.</summary>
        internal AppointmentItem Occurrence(DateTime originalStart, XElement exception)
        {
            var data = new XElement("item", (exception ?? Data).Attributes().Where(a => a.Name != "original" && a.Name != "deleted"));
            data.SetAttributeValue("id", EntryID);
            if (exception == null)
            {
                Store.Set(data, "start", originalStart);
                Store.Set(data, "end", originalStart + (End - Start));
            }
            return new AppointmentItem(this, data, originalStart);
        }
    }

    public class RecurrencePattern
    {
        private readonly AppointmentItem _item;
        private readonly XElement _r;

        internal RecurrencePattern(AppointmentItem item, XElement r)
        {
            _item = item;
            _r = r;
        }

        private T Get<T>(string name, T def) { return Store.Get(_r, name, def); }
        private void Set(string name, object value) { Store.Set(_r, name, value); }

        public OlRecurrenceType RecurrenceType { get { return Get("type", OlRecurrenceType.olRecursWeekly); } set { Set("type", value); } }
        /// <summary>Days, weeks or months between occurrences (months also for the yearly types).</summary>
        public int Interval { get { return Get("interval", 1); } set { Set("interval", value); } }
        /// <summary>Which matching weekday of the month: 1-4, or 5 for the last.</summary>
        public int Instance { get { return Get("instance", 1); } set { Set("instance", value); } }
        public OlDaysOfWeek DayOfWeekMask { get { return (OlDaysOfWeek)Get("daymask", 0); } set { Set("daymask", (int)value); } }
        public int DayOfMonth { get { return Get("dayofmonth", PatternStartDate.Day); } set { Set("dayofmonth", value); } }
        public DateTime PatternStartDate { get { return Get("start", _item.Start.Date); } set { Set("start", value.Date); } }

        public DateTime PatternEndDate
        {
            get { return Get("end", Store.NoDate); }
            set { Set("end", value.Date); }
        }

        public bool NoEndDate
        {
            get { return _r.Attribute("end") == null; }
            set
            {
                if (value) _r.SetAttributeValue("end", null);
                else if (NoEndDate) PatternEndDate = PatternStartDate;
            }
        }

        public Exceptions Exceptions
        {
            get { return new Exceptions(_item, _r.Elements("exception").OrderBy(e => Store.Get(e, "original", Store.NoDate)).ToList()); }
        }

        /// <summary>The occurrence that starts (originally) at StartDate; fails where the series has none.</summary>
        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            var exception = _item.FindException(StartDate);
            if ((exception != null && Store.Get(exception, "deleted", false)) || StartDate.TimeOfDay != _item.Start.TimeOfDay || !Occurs(StartDate.Date))
                throw new COMException("You changed one of the recurrences of this item, and this instance no longer exists.");
            return _item.Occurrence(StartDate, exception);
        }

        private bool Occurs(DateTime day)
        {
            var start = PatternStartDate;
            if (day < start || (!NoEndDate && day > PatternEndDate)) return false;
            int interval = Math.Max(1, Interval);
            int months = (day.Year - start.Year) * 12 + day.Month - start.Month;
            switch (RecurrenceType)
            {
                case OlRecurrenceType.olRecursDaily:
                    return (day - start).Days % interval == 0;
                case OlRecurrenceType.olRecursWeekly:
                    int weeks = (day - start.AddDays(-(int)start.DayOfWeek)).Days / 7;
                    return weeks % interval == 0 && (DayOfWeekMask & AppointmentItem.DayFlag(day)) != 0;
                case OlRecurrenceType.olRecursMonthly:
                case OlRecurrenceType.olRecursYearly:
                    return months % interval == 0 && day.Day == Math.Min(DayOfMonth, DateTime.DaysInMonth(day.Year, day.Month));
                default:
                    // The nth (or last) day of the month whose weekday is in the mask.
                    if (months % interval != 0 || (DayOfWeekMask & AppointmentItem.DayFlag(day)) == 0) return false;
                    var matching = Enumerable.Range(1, DateTime.DaysInMonth(day.Year, day.Month))
                        .Select(d => new DateTime(day.Year, day.Month, d))
                        .Where(d => (DayOfWeekMask & AppointmentItem.DayFlag(d)) != 0).ToList();
                    return Instance >= 5 ? matching.Last() == day : matching.IndexOf(day) == Instance - 1;
            }
        }
    }

    public class Exceptions
    {
        private readonly AppointmentItem _series;
        private readonly System.Collections.Generic.List<XElement> _list;

        internal Exceptions(AppointmentItem series, System.Collections.Generic.List<XElement> list)
        {
            _series = series;
            _list = list;
        }

        public int Count { get { return _list.Count; } }

        public Exception Item(int Index)
        {
            if (Index < 1 || Index > _list.Count) throw new COMException("Array index out of bounds.");
            return new Exception(_series, _list[Index - 1]);
        }
    }

    /// <summary>A deleted or moved occurrence of a series.</summary>
    public class Exception
    {
        private readonly AppointmentItem _series;
        private readonly XElement _e;

        internal Exception(AppointmentItem series, XElement e)
        {
            _series = series;
            _e = e;
        }

        public bool Deleted { get { return Store.Get(_e, "deleted", false); } }

        /// <summary>Date and start time the occurrence had in the series.</summary>
        public DateTime OriginalDate { get { return Store.Get(_e, "original", Store.NoDate); } }

        /// <summary>The moved occurrence; a deleted one has none.</summary>
        public AppointmentItem AppointmentItem
        {
            get
            {
                if (Deleted) throw new COMException("The occurrence was deleted.");
                return _series.Occurrence(OriginalDate, _e);
            }
        }
    }
}
