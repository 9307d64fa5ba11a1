// Stand-in for the Google Data (GData) Calendar client library: a small local replacement so DeskConnect
// runs without the Google Calendar service. The account and its calendars live in one folder
// (GDATA_STANDIN_DIR, else <ApplicationData>/GDataStandIn): account.xml names the one user and
// password that may sign in; each calendar is a file calendar-<id>.xml (id URL-escaped) holding its
// title and events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Google.GData.Client;

namespace Google.GData.Calendar
{
    /// <summary>Signs in with user name and password on each request, like the service does.</summary>
    public class CalendarService
    {
        private string _user;
        private string _password;

        public CalendarService(string applicationName)
        {
            ApplicationName = applicationName;
        }

        public string ApplicationName { get; private set; }

        public void setUserCredentials(string username, string password)
        {
            _user = username;
            _password = password;
        }

        /// <summary>The user's calendars.</summary>
        public CalendarFeed Query(CalendarQuery query)
        {
            SignIn();
            return new CalendarFeed(LocalFolder.Calendars().Select(c => new CalendarEntry(
                new AtomId((string)c.Attribute("id")), new AtomTextConstruct { Text = (string)c.Attribute("title") })).ToList());
        }

        /// <summary>All events of the calendar the query names.</summary>
        public EventFeed Query(EventQuery query)
        {
            SignIn();
            var calendar = LocalFolder.Calendar(query.CalendarId);
            return new EventFeed(this, query.CalendarId, calendar.Elements("event").Select(e => EventEntry.FromXml(e, this, query.CalendarId)).ToList());
        }

        private void SignIn()
        {
            LocalFolder.SignIn(_user, _password);
        }

        /// <summary>Inserts (id null) or replaces the event and returns it as stored.</summary>
        internal EventEntry Write(string calendarId, EventEntry entry, string id)
        {
            SignIn();
            var now = DateTime.Now;
            var x = entry.ToXml(id ?? Guid.NewGuid().ToString("N"), now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)));
            LocalFolder.Change(calendarId, calendar =>
            {
                if (id == null) calendar.Add(x);
                else FindEvent(calendar, id).ReplaceWith(x);
            });
            return EventEntry.FromXml(x, this, calendarId);
        }

        internal void Remove(string calendarId, string id)
        {
            SignIn();
            LocalFolder.Change(calendarId, calendar => FindEvent(calendar, id).Remove());
        }

        private static XElement FindEvent(XElement calendar, string id)
        {
            return calendar.Elements("event").FirstOrDefault(e => (string)e.Attribute("id") == id)
                   ?? throw new GDataRequestException("Execution of request failed: 404 event " + id + " not found");
        }
    }

    /// <summary>Asks for the signed-in user's calendars.</summary>
    public class CalendarQuery
    {
    }

    public class CalendarFeed
    {
        internal CalendarFeed(List<CalendarEntry> entries) { Entries = entries; }

        public List<CalendarEntry> Entries { get; private set; }
    }

    public class CalendarEntry
    {
        internal CalendarEntry(AtomId id, AtomTextConstruct title)
        {
            Id = id;
            Title = title;
        }

        /// <summary>Id.AbsoluteUri is the calendar id an EventQuery takes.</summary>
        public AtomId Id { get; private set; }
        public AtomTextConstruct Title { get; private set; }
    }

    /// <summary>Asks for the events of one calendar.</summary>
    public class EventQuery
    {
        public EventQuery(string calendarId) { CalendarId = calendarId; }

        public string CalendarId { get; private set; }
    }

    public class EventFeed
    {
        private readonly CalendarService _service;
        private readonly string _calendarId;

        internal EventFeed(CalendarService service, string calendarId, List<EventEntry> entries)
        {
            _service = service;
            _calendarId = calendarId;
            Entries = entries;
        }

        public List<EventEntry> Entries { get; private set; }

        /// <summary>Adds a new event to this calendar and returns it with its Id and Updated.</summary>
        public EventEntry Insert(EventEntry entry)
        {
            return _service.Write(_calendarId, entry, null);
        }
    }

    public class EventEntry
    {
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        private CalendarService _service;
        private string _calendarId;

        public EventEntry()
        {
            Title = new AtomTextConstruct();
            Content = new AtomContent();
            Times = new List<When>();
            Locations = new List<Where>();
        }

        public AtomTextConstruct Title { get; set; }
        /// <summary>Content.Content is the description.</summary>
        public AtomContent Content { get; set; }
        /// <summary>Null until the entry is inserted.</summary>
        public AtomId Id { get; private set; }
        /// <summary>When the service last stored the entry.</summary>
        public DateTime Updated { get; private set; }
        public List<When> Times { get; private set; }
        public List<Where> Locations { get; private set; }
        /// <summary>Null for a single event.</summary>
        public Recurrence Recurrence { get; set; }

        /// <summary>Stores the changed entry and returns it as stored.</summary>
        public EventEntry Update()
        {
            if (_service == null) throw new GDataRequestException("The entry was never inserted.");
            return _service.Write(_calendarId, this, Id.AbsoluteUri);
        }

        public void Delete()
        {
            if (_service == null) throw new GDataRequestException("The entry was never inserted.");
            _service.Remove(_calendarId, Id.AbsoluteUri);
        }

        internal XElement ToXml(string id, DateTime updated)
        {
            return new XElement("event",
                new XAttribute("id", id),
                new XAttribute("updated", updated.ToString(DateFormat, CultureInfo.InvariantCulture)),
                new XAttribute("title", Title == null ? "" : Title.Text ?? ""),
                new XAttribute("content", Content == null ? "" : Content.Content ?? ""),
                Recurrence == null ? null : new XAttribute("recurrence", Recurrence.Value ?? ""),
                Times.Select(w => new XElement("when",
                    new XAttribute("start", w.StartTime.ToString(DateFormat, CultureInfo.InvariantCulture)),
                    new XAttribute("end", w.EndTime.ToString(DateFormat, CultureInfo.InvariantCulture)),
                    new XAttribute("allday", w.AllDay))),
                Locations.Select(w => new XElement("where", new XAttribute("value", w.ValueString ?? ""))));
        }

        internal static EventEntry FromXml(XElement e, CalendarService service, string calendarId)
        {
            var entry = new EventEntry
            {
                _service = service,
                _calendarId = calendarId,
                Id = new AtomId((string)e.Attribute("id")),
                Updated = Parse((string)e.Attribute("updated")),
                Title = new AtomTextConstruct { Text = (string)e.Attribute("title") ?? "" },
                Content = new AtomContent { Content = (string)e.Attribute("content") ?? "" },
                Recurrence = e.Attribute("recurrence") == null ? null : new Recurrence { Value = (string)e.Attribute("recurrence") }
            };
            entry.Times.AddRange(e.Elements("when").Select(w => new When(Parse((string)w.Attribute("start")), Parse((string)w.Attribute("end")), (bool?)w.Attribute("allday") ?? false)));
            entry.Locations.AddRange(e.Elements("where").Select(w => new Where { ValueString = (string)w.Attribute("value") }));
            return entry;
        }

        private static DateTime Parse(string value)
        {
            return DateTime.ParseExact(value, DateFormat, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Start and end of an event (an all-day event ends at midnight after its last day).</summary>
    public class When
    {
        public When() { }

        public When(DateTime start, DateTime end, bool allDay)
        {
            StartTime = start;
            EndTime = end;
            AllDay = allDay;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool AllDay { get; set; }
    }

    public class Where
    {
        public string ValueString { get; set; }
    }

    /// <summary>The iCalendar recurrence lines (DTSTART, DTEND, RRULE, EXDATE ...) of a series.</summary>
    public class Recurrence
    {
        public string Value { get; set; }
    }

    /// <summary>The folder that plays the account: account.xml and one calendar-&lt;id&gt;.xml per calendar.</summary>
    internal static class LocalFolder
    {
        private static readonly object Lock = new object();

        private static string Dir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GDATA_STANDIN_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GDataStandIn") : dir;
            }
        }

        /// <summary>Refuses every user but the one in account.xml; the user's own calendar (id = user name) always exists.</summary>
        internal static void SignIn(string user, string password)
        {
            string file = Path.Combine(Dir, "account.xml");
            if (!File.Exists(file)) throw new InvalidCredentialsException("No account: " + file + " is missing (<account user=\"...\" password=\"...\"/>).");
            var account = XDocument.Load(file).Root;
            if (string.IsNullOrEmpty(user) || user != (string)account.Attribute("user") || password != (string)account.Attribute("password"))
                throw new InvalidCredentialsException("Invalid credentials");
            lock (Lock)
            {
                if (!Calendars().Any(c => (string)c.Attribute("id") == user))
                    new XElement("calendar", new XAttribute("title", user)).Save(PathOf(user));
            }
        }

        internal static List<XElement> Calendars()
        {
            lock (Lock)
            {
                return Directory.GetFiles(Dir, "calendar-*.xml").OrderBy(f => f, StringComparer.Ordinal).Select(f =>
                {
                    var calendar = XDocument.Load(f).Root;
                    calendar.SetAttributeValue("id", Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(f).Substring("calendar-".Length)));
                    return calendar;
                }).ToList();
            }
        }

        internal static XElement Calendar(string id)
        {
            string file = PathOf(id);
            lock (Lock)
            {
                if (!File.Exists(file)) throw new GDataRequestException("Execution of request failed: 404 calendar " + id + " not found");
                return XDocument.Load(file).Root;
            }
        }

        /// <summary>Reads, changes and writes back one calendar file.</summary>
        internal static void Change(string calendarId, Action<XElement> change)
        {
            lock (Lock)
            {
                var calendar = Calendar(calendarId);
                change(calendar);
                calendar.Save(PathOf(calendarId));
            }
        }

        private static string PathOf(string calendarId)
        {
            return Path.Combine(Dir, "calendar-" + Uri.EscapeDataString(calendarId ?? "") + ".xml");
        }
    }
}
