/*
 * Checks recurrence rules and date helpers against fixed calendar dates whose weekdays decide the
 * expected results. Series builds a bare Appointment from type, start, series end and interval,
 * and most assertions go through Next. Next cuts FindNextOccurence down to a date so that the time
 * of day does not matter. The last test temporarily redirects Console output to check the
 * library's built-in self-check. It restores the output afterwards.
 */
using System;
using System.IO;
using System.Linq;
using DeskTimer.net.helper;
using DeskTimer.net.helper.astrononmy;
using DeskTimer.net.items.desktimer.appointment;
using Xunit;

namespace DeskTimer.Tests.Library
{
    public class AppointmentRulesTests
    {
        /// <summary>
        /// The interval defaults to 1. The end is the last day of the series.
        /// </summary>
        private static Appointment Series(Occurence.RepeatType type, DateTime start, DateTime end, int intervall = 1)
        {
            Appointment appointment = new Appointment();
            appointment.Occurence.Type = type;
            appointment.Occurence.Termin.Terminstart = start;
            appointment.Occurence.Termin.Terminende = end;
            appointment.Occurence.Intervall = intervall;
            return appointment;
        }

        private static DateTime Next(Appointment appointment, DateTime from)
        {
            // .Date makes expected values midnight. A DateTime.MinValue result stays MinValue.
            return appointment.Occurence.FindNextOccurence(from).Date;
        }

        [Fact]
        public void NextOccurrenceOfEachRepeatType()
        {
            DateTime end = new DateTime(2030, 12, 31);
            // An every-second-day series from 1 January gives 1, 3, 5 and so on, so from 2 January
            // the next date is 3 January.
            Appointment daily = Series(Occurence.RepeatType.TerminTaeglich, new DateTime(2024, 1, 1, 9, 0, 0), end, 2);
            Assert.Equal(new DateTime(2024, 1, 3), Next(daily, new DateTime(2024, 1, 2)));

            Appointment weekly = Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2024, 1, 1), end);
            weekly.Occurence.Wochentage = Occurence.Weekday.Montag | Occurence.Weekday.Freitag;
            // 1 January 2024 is a Monday. From Tuesday 2 January, the next Monday-or-Friday is
            // Friday 5 January.
            Assert.Equal(new DateTime(2024, 1, 5), Next(weekly, new DateTime(2024, 1, 2)));
            Appointment fromSunday = Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2026, 3, 1), end);
            fromSunday.Occurence.Wochentage = Occurence.Weekday.Montag;
            // The series starts on Sunday 1 March 2026 but only Mondays are set. Counting from 3
            // March, the Monday of 2 March is past, so the result is 9 March.
            Assert.Equal(new DateTime(2026, 3, 9), Next(fromSunday, new DateTime(2026, 3, 3)));
            Appointment noWeekday = Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2026, 3, 4), end);
            // No weekday is set and the start, 4 March 2026, is a Wednesday. The result is the
            // following Wednesday, one week after the start.
            Assert.Equal(new DateTime(2026, 3, 11), Next(noWeekday, new DateTime(2026, 3, 5)));

            Appointment monthly = Series(Occurence.RepeatType.TerminMonatlich, new DateTime(2024, 1, 15), end);
            // The February date on the 15th has passed by the 16th, so the result is 15 March.
            Assert.Equal(new DateTime(2024, 3, 15), Next(monthly, new DateTime(2024, 2, 16)));

            Appointment yearly = Series(Occurence.RepeatType.TerminJaehrlich, new DateTime(2020, 2, 10), end);
            // The 2024 anniversary passed on 10 February, so querying from 1 March gives 2025.
            Assert.Equal(new DateTime(2025, 2, 10), Next(yearly, new DateTime(2024, 3, 1)));

            Appointment oneoff = Series(Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 5, 10), new DateTime(2024, 5, 12));
            // Any day within the one-off's span, 10 to 12 May, returns that day. After the end the
            // raw result is MinValue.
            Assert.Equal(new DateTime(2024, 5, 11), Next(oneoff, new DateTime(2024, 5, 11)));
            Assert.Equal(DateTime.MinValue, oneoff.Occurence.FindNextOccurence(new DateTime(2024, 5, 13)));

            Appointment list = Series(Occurence.RepeatType.TerminEinmaligListe, new DateTime(2024, 1, 1), end);
            list.Occurence.AddTerminToList(new AppointmentDate { Terminstart = new DateTime(2024, 1, 5) });
            list.Occurence.AddTerminToList(new AppointmentDate { Terminstart = new DateTime(2024, 2, 10) });
            // From 6 January, the earlier list entry on 5 January is skipped.
            Assert.Equal(new DateTime(2024, 2, 10), Next(list, new DateTime(2024, 1, 6)));
        }

        [Fact]
        public void DeletedDatesAreSkippedAndMovedDatesReplaceTheirOriginal()
        {
            Appointment daily = Series(Occurence.RepeatType.TerminTaeglich, new DateTime(2024, 1, 1, 9, 0, 0), new DateTime(2024, 12, 31), 2);
            // Deleting 3 January from the every-second-day series makes the next date after 2
            // January the 5th.
            daily.Occurence.AddTerminDeleted(new DateTime(2024, 1, 3));
            Assert.Equal(new DateTime(2024, 1, 5), Next(daily, new DateTime(2024, 1, 2)));

            // The 5th is moved to the 6th. The plain query then returns the 6th, while the
            // three-argument call with false, true still yields the original 5 January.
            daily.Occurence.AddTerminMoved(new AppointmentDate { Terminstart = new DateTime(2024, 1, 6, 9, 0, 0), Originaldate = new DateTime(2024, 1, 5) });
            Assert.Equal(new DateTime(2024, 1, 6), Next(daily, new DateTime(2024, 1, 4)));
            Assert.Equal(new DateTime(2024, 1, 5), daily.Occurence.FindNextOccurence(new DateTime(2024, 1, 4), false, true).Date);

            Appointment mondays = Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            mondays.Occurence.Wochentage = Occurence.Weekday.Montag;
            // Monday 8 January is moved to Wednesday the 10th. After it, the regular Mondays
            // resume with the 15th.
            mondays.Occurence.AddTerminMoved(new AppointmentDate { Terminstart = new DateTime(2024, 1, 10), Originaldate = new DateTime(2024, 1, 8) });
            Assert.Equal(new DateTime(2024, 1, 10), Next(mondays, new DateTime(2024, 1, 9)));
            Assert.Equal(new DateTime(2024, 1, 15), Next(mondays, new DateTime(2024, 1, 11)));
        }

        [Fact]
        public void MonthlySpecialFindsTheNthAndLastWeekdayInTheQueryMonth()
        {
            DateTime end = new DateTime(2030, 12, 31);
            Appointment secondMonday = Series(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2024, 1, 1), end);
            secondMonday.Occurence.MonatSpecialWochentag = Occurence.Weekday.Montag;
            // Week number 1 means the second weekday. June 2024 has Mondays on the 3rd and 10th,
            // so the result is the 10th. After that, July's second Monday is the 8th.
            secondMonday.Occurence.MonatSpecialWochennummer = 1;
            Assert.Equal(new DateTime(2024, 6, 10), Next(secondMonday, new DateTime(2024, 6, 3)));
            Assert.Equal(new DateTime(2024, 7, 8), Next(secondMonday, new DateTime(2024, 6, 11)));

            Appointment lastSunday = Series(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2024, 1, 1), end);
            lastSunday.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;
            // With -1, the result is the last Sunday. 31 March 2024 is itself a Sunday and is
            // returned when queried on that same day.
            lastSunday.Occurence.MonatSpecialWochennummer = -1;
            Assert.Equal(new DateTime(2024, 1, 28), Next(lastSunday, new DateTime(2024, 1, 1)));
            Assert.Equal(new DateTime(2024, 3, 31), Next(lastSunday, new DateTime(2024, 3, 31)));

            // The series starts on Saturday 31 January 2026, the day after January's last Friday,
            // so the first hit is 27 February. Likewise, 13 January, the second Tuesday, lies
            // before the start on the 20th, so the result is 10 February.
            Appointment lastFriday = Series(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2026, 1, 31), end);
            lastFriday.Occurence.MonatSpecialWochentag = Occurence.Weekday.Freitag;
            lastFriday.Occurence.MonatSpecialWochennummer = -1;
            Assert.Equal(new DateTime(2026, 2, 27), Next(lastFriday, new DateTime(2026, 1, 1)));
            Appointment secondTuesday = Series(Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2026, 1, 20), end);
            secondTuesday.Occurence.MonatSpecialWochentag = Occurence.Weekday.Dienstag;
            secondTuesday.Occurence.MonatSpecialWochennummer = 1;
            Assert.Equal(new DateTime(2026, 2, 10), Next(secondTuesday, new DateTime(2026, 1, 1)));
            Assert.Equal("Jeden Monat am letzten Freitag", lastFriday.Occurence.ToString());
        }

        [Fact]
        public void CountingNumbersTheOccurrencesOfTheSeries()
        {
            Appointment monthly = Series(Occurence.RepeatType.TerminMonatlich, new DateTime(2024, 1, 15), new DateTime(2030, 1, 1));
            // With counting starting at 1, 15 January is number 1, 15 February is 2 and 15 March
            // is 3.
            monthly.TerminZaehlungStart = 1;
            Assert.Equal(3, monthly.CountAppointmentNumber(new DateTime(2024, 3, 15)));
        }

        [Fact]
        public void MonthDifferenceCountsCompleteMonthsOnly()
        {
            DateTime start = new DateTime(2024, 1, 15);
            // From 15 January, 14 February is one day short of a full month. 16 February makes one
            // month, and 20 March makes two.
            Assert.Equal(0, DateTimeHelper.DateDiff(start, new DateTime(2024, 2, 14), DateTimeHelper.DiffType.Monate));
            Assert.Equal(1, DateTimeHelper.DateDiff(start, new DateTime(2024, 2, 16), DateTimeHelper.DiffType.Monate));
            Assert.Equal(2, DateTimeHelper.DateDiff(start, new DateTime(2024, 3, 20), DateTimeHelper.DiffType.Monate));
        }

        [Fact]
        public void TimedMultiDayOneOffHasTimesOnFirstAndLastDay()
        {
            // This is a timed span from 10 May 9:00 to 12 May 17:00. The first day returns the
            // 9:00 start, and the last day returns midnight of 12 May.
            Appointment oneoff = Series(Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 5, 10, 9, 0, 0), new DateTime(2024, 5, 12, 17, 0, 0));
            oneoff.Occurence.Termin.HasUhrzeitVon = true;
            oneoff.Occurence.Termin.HasUhrzeitBis = true;
            Assert.Equal(new DateTime(2024, 5, 10, 9, 0, 0), oneoff.Occurence.GetTime(new DateTime(2024, 5, 10)));
            Assert.Equal(new DateTime(2024, 5, 12), oneoff.Occurence.GetTime(new DateTime(2024, 5, 12)));
        }

        [Fact]
        public void HashWithoutLimitKeepsTheEndOfAFiniteSeries()
        {
            Appointment weekly = Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2024, 1, 1), new DateTime(2024, 6, 30));
            // A finite series puts its end date in short-date format into the hash. An end in 2999
            // yields "-endlos-" instead.
            Assert.Contains(new DateTime(2024, 6, 30).ToShortDateString(), weekly.GetHash(DateTime.MinValue));
            Assert.Contains("-endlos-", Series(Occurence.RepeatType.TerminWoechentlich, new DateTime(2024, 1, 1), new DateTime(2999, 12, 31)).GetHash(DateTime.MinValue));
        }

        [Fact]
        public void MoonPhaseAndSunTimes()
        {
            // The first assertion checks 25 January 2024 against full moon, and the second checks
            // 11 January against new moon.
            Assert.Equal(MoonPhases.Vollmond, new Moon(new DateTime(2024, 1, 25)).Phase);
            Assert.Equal(MoonPhases.Neumond, new Moon(new DateTime(2024, 1, 11)).Phase);

            Sun berlin = new Sun(52.52, 13.405, new DateTime(2024, 6, 21));
            // These are fifteen-minute windows on 21 June. Berlin's results are compared without
            // conversion, unlike the Tokyo and Los Angeles results below.
            Assert.InRange(berlin.Sunrise, new DateTime(2024, 6, 21, 2, 35, 0), new DateTime(2024, 6, 21, 2, 50, 0));
            Assert.InRange(berlin.Sunset, new DateTime(2024, 6, 21, 19, 25, 0), new DateTime(2024, 6, 21, 19, 40, 0));

            // Far east the sunrise falls on the day before in UTC, far west the sunset on the day after.
            Sun tokyo = new Sun(35.68, 139.69, new DateTime(2024, 6, 21));
            Assert.InRange(tokyo.Sunrise.ToUniversalTime(), new DateTime(2024, 6, 20, 19, 15, 0), new DateTime(2024, 6, 20, 19, 40, 0));
            Sun losAngeles = new Sun(34.05, -118.24, new DateTime(2024, 6, 21));
            Assert.InRange(losAngeles.Sunset.ToUniversalTime(), new DateTime(2024, 6, 22, 2, 55, 0), new DateTime(2024, 6, 22, 3, 20, 0));
        }

        [Fact]
        public void SelfCheckRunsAndPrintsItsLines()
        {
            // Output is captured by redirecting Console.Out. It is restored in finally, so a
            // throwing self-check never leaves the console redirected.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                DeskTimer.net.test.AppointmentTest.Test();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("GetFirstTermin", output.ToString());
            // This checks for more than 30 lines. Only the first ten GetFirstTermin lines are
            // checked, and none may end with MinValue, the not-found result.
            Assert.True(output.ToString().Split('\n').Length > 30);
            // The weekly series' probes up to 16 years after its start all lie inside the series.
            string[] weekly = output.ToString().Split('\n').Where(line => line.StartsWith("GetFirstTermin")).Take(10).ToArray();
            Assert.DoesNotContain(weekly, line => line.TrimEnd().EndsWith("--> " + DateTime.MinValue.ToLongDateString()));
        }
    }
}
