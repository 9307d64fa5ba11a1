using System;
using System.IO;
using System.Linq;
using System.Text;
using DeskConnect.Helper;
using DeskConnect.items.connector.ical;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// How VEventConnector turns iCalendar rules into desk calendar repeat rules and back.
    /// </summary>
    public class ICalRuleTests
    {
        /// <summary>
        /// Lines are keyed by property name, so a later line with the same name replaces an earlier
        /// one.
        /// </summary>
        private static HashList<string, VCalendarContentLine> Lines(params string[] lines)
        {
            var evententry = new HashList<string, VCalendarContentLine>();
            foreach (string text in lines)
            {
                var line = new VCalendarContentLine();
                line.ParseLine(text);
                evententry[line.Name] = line;
            }
            return evententry;
        }

        private static Occurence Read(int fullEndDaysDiff, params string[] lines)
        {
            var termin = new Appointment();
            // With time zone handling off, the times asserted below are those written in DTSTART
            // and DTEND.
            new VEventConnector(null) { SyncTimeZoneDeactivated = true, FullEndDaysDiff = fullEndDaysDiff }.ConvertTermin(Lines(lines), termin);
            return termin.Occurence;
        }

        private static Occurence Read(string rule)
        {
            // 2030-09-02 is a Monday, 19:00 to 21:00; the counts and ends below are measured from
            // it.
            return Read(0, "DTSTART:20300902T190000", "DTEND:20300902T210000", rule);
        }

        [Fact]
        public void ReadsWeeklyMonthlyAndYearlyRules()
        {
            // The ordinal in "+1WE" is dropped in a weekly rule; only the weekday counts. UNTIL
            // gives the series end, with the event's end time of 21:00 added.
            Occurence weekly = Read("RRULE:FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,+1WE;UNTIL=20301216");
            Assert.Equal(Occurence.RepeatType.TerminWoechentlich, weekly.Type);
            Assert.Equal(2, weekly.Intervall);
            Assert.Equal(Occurence.Weekday.Montag | Occurence.Weekday.Mittwoch, weekly.Wochentage);
            Assert.Equal(new DateTime(2030, 12, 16, 21, 0, 0), weekly.Termin.Terminende);

            // "2TU" is stored as week number 1, so the number is zero-based. "-1" (last) stays -1.
            Occurence second = Read("RRULE:FREQ=MONTHLY;BYDAY=2TU");
            Assert.Equal(Occurence.RepeatType.TerminMonatlichSpecial, second.Type);
            Assert.Equal(1, second.MonatSpecialWochennummer);
            Assert.Equal(Occurence.Weekday.Dienstag, second.MonatSpecialWochentag);
            // A rule with neither UNTIL nor COUNT runs open-ended up to the largest date.
            Assert.Equal(DateTime.MaxValue.Date, second.Termin.Terminende.Date);

            Occurence last = Read("RRULE:FREQ=MONTHLY;BYDAY=-1FR");
            Assert.Equal(Occurence.RepeatType.TerminMonatlichSpecial, last.Type);
            Assert.Equal(-1, last.MonatSpecialWochennummer);
            Assert.Equal(Occurence.Weekday.Freitag, last.MonatSpecialWochentag);

            Occurence yearlyLast = Read("RRULE:FREQ=YEARLY;BYMONTH=11;BYDAY=-1SU");
            Assert.Equal(Occurence.RepeatType.TerminMonatlichSpecial, yearlyLast.Type);
            // A yearly rule on a weekday of one month becomes a monthly rule every 12 months.
            Assert.Equal(12, yearlyLast.Intervall);

            Occurence monthday = Read("RRULE:FREQ=MONTHLY;BYMONTHDAY=20");
            Assert.Equal(Occurence.RepeatType.TerminMonatlich, monthday.Type);
            // The start moves to the first matching month day: 2030-09-02 becomes 2030-09-20.
            Assert.Equal(new DateTime(2030, 9, 20, 19, 0, 0), monthday.Termin.Terminstart);
        }

        [Fact]
        public void CountEndsTheSeriesAtItsLastOccurrence()
        {
            Occurence weekly = Read("RRULE:FREQ=WEEKLY;BYDAY=MO;COUNT=4");
            // Four Mondays from 2030-09-02 are 2, 9, 16 and 23 September, so the series ends
            // 2030-09-23 at 21:00.
            Assert.Equal(new DateTime(2030, 9, 23, 21, 0, 0), weekly.Termin.Terminende);

            Occurence daily = Read("RRULE:FREQ=DAILY;INTERVAL=3;COUNT=2");
            // Two occurrences three days apart: 2 and 5 September.
            Assert.Equal(new DateTime(2030, 9, 5, 21, 0, 0), daily.Termin.Terminende);
        }

        [Fact]
        public void RulesADeskCalendarCannotHoldAreRefused()
        {
            // Hourly repeats, BYSETPOS, a fifth week, several weekdays in a monthly rule and a
            // missing DTSTART cannot be held, so they throw.
            Assert.ThrowsAny<Exception>(() => Read("RRULE:FREQ=HOURLY"));
            Assert.ThrowsAny<Exception>(() => Read("RRULE:FREQ=MONTHLY;BYDAY=FR;BYSETPOS=-1"));
            Assert.ThrowsAny<Exception>(() => Read("RRULE:FREQ=MONTHLY;BYDAY=5FR"));
            Assert.ThrowsAny<Exception>(() => Read("RRULE:FREQ=MONTHLY;BYDAY=MO,TU"));
            Assert.ThrowsAny<Exception>(() => Read(0, "SUMMARY:ohne Beginn"));
        }

        [Fact]
        public void AllDayEndFollowsTheEndDayOption()
        {
            string[] allday = { "DTSTART;VALUE=DATE:20301005", "DTEND;VALUE=DATE:20301006" };
            Occurence inclusive = Read(0, allday);
            Assert.Equal(new DateTime(2030, 10, 6), inclusive.Termin.Terminende);
            // With -1, DTEND is taken as exclusive: 2030-10-06 becomes 2030-10-05.
            Occurence exclusive = Read(-1, allday);
            Assert.Equal(new DateTime(2030, 10, 5), exclusive.Termin.Terminende);
            Assert.False(exclusive.Termin.HasUhrzeitVon);
            // A DTEND on the start day itself never ends before the start.
            Assert.Equal(new DateTime(2030, 10, 5), Read(-1, "DTSTART;VALUE=DATE:20301005", "DTEND;VALUE=DATE:20301005").Termin.Terminende);
        }

        [Fact]
        public void ConvertingAnUpdateReplacesTheCategories()
        {
            var termin = new Appointment();
            termin.Kategorien.Add("Alt");
            var connector = new VEventConnector(null);
            connector.ConvertTermin(Lines("DTSTART:20300902T190000", "CATEGORIES:Neu,Zweit"), termin);
            // Only the first category is kept, and it replaces the earlier "Alt".
            Assert.Equal(new[] { "Neu" }, termin.Kategorien);
            // An update without CATEGORIES clears them instead of keeping the old ones.
            connector.ConvertTermin(Lines("DTSTART:20300902T190000"), termin);
            Assert.Empty(termin.Kategorien);
        }

        private static Occurence Rule(Occurence.RepeatType type, DateTime start, DateTime end, bool withTime)
        {
            var termin = new Appointment();
            Occurence occurence = termin.Occurence;
            occurence.Type = type;
            occurence.Termin.Terminstart = start;
            occurence.Termin.Terminende = end;
            occurence.Termin.HasUhrzeitVon = withTime;
            occurence.Termin.HasUhrzeitBis = withTime;
            return occurence;
        }

        private static string Write(Occurence occurence)
        {
            return string.Join("\n", VEventConnector.GenerateRecurrenceRule(null, occurence, true).Values.Select(l => l.ToString()));
        }

        [Fact]
        public void WritesOneOffsWithTheirEnd()
        {
            string allday = Write(Rule(Occurence.RepeatType.TerminEinmalig, new DateTime(2030, 7, 1), new DateTime(2030, 7, 3), false));
            Assert.Contains("DTSTART;VALUE=DATE:20300701", allday);
            // An all-day end is inclusive in the desk calendar, so 2030-07-03 is written as the
            // exclusive DTEND 20300704.
            Assert.Contains("DTEND;VALUE=DATE:20300704", allday);
            string timed = Write(Rule(Occurence.RepeatType.TerminEinmalig, new DateTime(2030, 7, 1, 9, 0, 0), new DateTime(2030, 7, 2, 11, 30, 0), true));
            Assert.Contains("DTEND:20300702T113000", timed);
            Assert.DoesNotContain("RRULE", timed);
        }

        [Fact]
        public void WritesRepeatRules()
        {
            Occurence weekly = Rule(Occurence.RepeatType.TerminWoechentlich, new DateTime(2030, 5, 6, 18, 0, 0), new DateTime(2030, 12, 30, 19, 0, 0), true);
            weekly.Wochentage = Occurence.Weekday.Montag | Occurence.Weekday.Freitag;
            weekly.Intervall = 2;
            string text = Write(weekly);
            // WKST=MO is always added. The series end goes into UNTIL, while DTEND holds the first
            // occurrence's end on the start day.
            Assert.Contains("RRULE:FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,FR;WKST=MO;UNTIL=20301230", text);
            Assert.Contains("DTEND:20300506T190000", text);

            Occurence everyTwoYears = Rule(Occurence.RepeatType.TerminMonatlich, new DateTime(2030, 3, 14), new DateTime(2040, 3, 14), false);
            everyTwoYears.Intervall = 24;
            // Every 24 months is written as yearly with INTERVAL=2, pinned to month 3 and day 14.
            Assert.Contains("RRULE:FREQ=YEARLY;BYMONTH=3;INTERVAL=2;BYMONTHDAY=14;UNTIL=20400314", Write(everyTwoYears));

            Occurence secondTuesday = Rule(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2030, 5, 14), new DateTime(2031, 5, 13), false);
            secondTuesday.MonatSpecialWochentag = Occurence.Weekday.Dienstag;
            secondTuesday.MonatSpecialWochennummer = 1;
            // 2030-05-14 is the second Tuesday of May, and week number 1 is written as "2TU".
            Assert.Contains("RRULE:FREQ=MONTHLY;UNTIL=20310513;BYDAY=2TU", Write(secondTuesday));
        }

        [Fact]
        public void LastWeekdayRuleSurvivesARoundTrip()
        {
            // 2030-05-31 is the last Friday of May. The end time of 23:00 must survive being put
            // into UNTIL and read back.
            Occurence written = Rule(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2030, 5, 31, 20, 0, 0), new DateTime(2031, 5, 30, 23, 0, 0), true);
            written.MonatSpecialWochentag = Occurence.Weekday.Freitag;
            written.MonatSpecialWochennummer = -1;
            string[] lines = Write(written).Split('\n');

            Occurence back = Read(0, lines);
            Assert.Equal(Occurence.RepeatType.TerminMonatlichSpecial, back.Type);
            Assert.Equal(-1, back.MonatSpecialWochennummer);
            Assert.Equal(Occurence.Weekday.Freitag, back.MonatSpecialWochentag);
            Assert.Equal(new DateTime(2031, 5, 30, 23, 0, 0), back.Termin.Terminende);
        }

        [Fact]
        public void NestedAlarmsAreNoPropertiesAndASummaryMayBeMissing()
        {
            // The alarm has its own DESCRIPTION. Since lines are keyed by name, it must not
            // replace the event's or task's DESCRIPTION.
            string alarm = "BEGIN:VALARM\nACTION:DISPLAY\nDESCRIPTION:Erinnerung\nTRIGGER:-PT15M\nEND:VALARM\n";
            string path = Path.Combine(Path.GetTempPath(), "valarm-" + Guid.NewGuid().ToString("N") + ".ics");
            File.WriteAllText(path, "BEGIN:VCALENDAR\nBEGIN:VEVENT\nUID:e1\nDTSTART:20300902T190000\nDTEND:20300902T210000\n" +
                                    "SUMMARY:Zahnarzt\nDESCRIPTION:Bohren\n" + alarm + "END:VEVENT\nEND:VCALENDAR\n");
            try
            {
                var appointments = new AppointmentContainer(new KategorieContainer());
                new VEventConnector(null) { SyncTimeZoneDeactivated = true }.ReadTermineSecure(path, appointments);
                Assert.Equal("Bohren", appointments.Termine.Single().Bemerkung);
            }
            finally
            {
                // Deleted even when an assert fails, so no file is left in the temp directory.
                File.Delete(path);
            }

            string todo = "BEGIN:VCALENDAR\nBEGIN:VTODO\nUID:t1\nDESCRIPTION:Reifen\n" + alarm + "END:VTODO\nEND:VCALENDAR\n";
            var todos = new TodoContainer(new KategorieContainer());
            new VTodoConnector().ReadAufgaben(new MemoryStream(Encoding.UTF8.GetBytes(todo)), todos);
            Assert.Equal("Reifen", todos.Aufgaben.Single().Bemerkung);

            var forSync = new VTodoConnector();
            // The task has no SUMMARY. Its entry is reachable by index and by UID, and the name
            // comes back empty rather than null.
            forSync.ReadAufgaben(new MemoryStream(Encoding.UTF8.GetBytes(todo)), null, true);
            Assert.Equal("", forSync.GetEntry(0).Name);
            Assert.Equal("", forSync.GetEntry("t1").Name);
        }
    }
}
