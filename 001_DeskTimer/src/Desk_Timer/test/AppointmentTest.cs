/*
 * Exercises the recurrence logic of one Appointment by reconfiguring its Occurence for weekly,
 * daily, monthly, "monthly special", one-off and yearly repetition, then printing the result of
 * FindNextOccurence for a set of probe dates next to each probe. The same Appointment instance is
 * reused throughout, so every section only overwrites the properties it sets, and anything set
 * earlier (weekdays, interval, deleted and moved entries) stays in place for later sections.
 * Nothing is asserted; the printed pairs must be read by a person. Probe dates are offsets from
 * DateTime.Now, so the output differs with the day the routine is run.
 */
using System;
using Desk_Timer.items.desktimer.appointment;

namespace Desk_Timer.test
{
    
    /// <summary>
    ///     Testklasse zum überprüfen der Funktionen eines Termins
    /// </summary>
    public class AppointmentTest
    {
        /// <summary>
        ///     Testroutine
        /// </summary>
        public static void Test()
        {
            // The code below dereferences Occurence and Occurence.Termin straight away, so it
            // relies on a freshly constructed Appointment already holding both objects.
            var termin = new Appointment();

            // Weekly scenario: repeats every 2 weeks on the chosen weekdays, from now until 29
            // years from now.
            termin.Occurence.Type = Occurence.RepeatType.TerminWoechentlich;
            termin.Occurence.Termin.Terminstart = DateTime.Now;
            // Each DateTime.Now call reads the clock again, so the end is 29 years after a moment
            // a few ticks later than Terminstart, not exactly 29 years after it.
            termin.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
            termin.Occurence.Intervall = 2;
            // The three days are combined with bitwise OR into a single Weekday value, so a day is
            // added or removed by changing this expression rather than by a separate list.
            termin.Occurence.Wochentage = Occurence.Weekday.Montag | Occurence.Weekday.Dienstag | Occurence.Weekday.Freitag;

            // ToLongDateString formats with the current culture, so the header text depends on the
            // machine's regional settings.
            Console.WriteLine("Prüfe Termin alle 2 Wochen Mo,Mi,Fr , " + termin.Occurence.Termin.Terminstart.ToLongDateString() + " bis " + termin.Occurence.Termin.Terminende.ToLongDateString());
            
            // One variable holds each probe date in turn; every assignment below replaces the
            // previous probe before it is printed.
            DateTime start;
            // The first three probes sit on the day before, the day of and the day after the
            // start, to show how a search beginning before, at and just after the first occurrence
            // is resolved.
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            // AddDays(0.0) with a new DateTime.Now gives a value a few ticks later than
            // Terminstart, not an identical one; how that is treated depends on FindNextOccurence.
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            // With a 2-week interval, day 7 lies in the week between two active weeks, so this
            // probe shows whether the search skips over the inactive week.
            start = DateTime.Now.AddDays(7.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            // Days 13, 14 and 15 straddle the start of the second active fortnight (14 = 2 × 7),
            // the boundary where the interval is applied.
            start = DateTime.Now.AddDays(13.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(14.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(15.0);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            // AddDays runs before AddYears; if the shifted day is the 29th of February and the
            // target year is not a leap year, AddYears returns the 28th, so the probe can move by
            // one day.
            start = DateTime.Now.AddDays(-1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(0.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(3.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            // These three probes straddle Terminende (now plus 29 years) to show what is returned
            // on, just before and just after the last allowed day of the series.
            start = DateTime.Now.AddDays(-1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(0.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());
            start = DateTime.Now.AddDays(3.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + start.ToLongDateString() + " --> " + termin.Occurence.FindNextOccurence(start).ToLongDateString());

            // Daily scenario: every 2 days over the same 29-year range; the Wochentage value from
            // the weekly scenario is still set on the object.
            termin.Occurence.Type = Occurence.RepeatType.TerminTaeglich;
            termin.Occurence.Termin.Terminstart = DateTime.Now;
            termin.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
            termin.Occurence.Intervall = 2;

            // From here on dates are printed through BaseConfiguration.GetDate instead of
            // ToLongDateString, so the format comes from that method.
            Console.WriteLine("Prüfe Termin alle 2 Tage, " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminstart) + " bis " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminende));
            // The probe 30 days before the start lies well ahead of the series, so the result
            // shows what is returned when the search begins long before the first occurrence.
            start = DateTime.Now.AddDays(-30.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // Years 16 and 29 probe the middle and the end of the range; with a 2-day interval the
            // day parity against the start decides which neighbouring day is an occurrence.
            start = DateTime.Now.AddDays(-1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(-1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            
            // The type is still daily and the interval is set to 2 again, so starting on the 2nd
            // of the month gives occurrences on the 4th, 6th, 8th and so on up to the 31st.
            termin.Occurence.Termin.Terminstart = new DateTime(2005,1,2);
            termin.Occurence.Termin.Terminende = new DateTime(2005,1,31);
            termin.Occurence.Intervall = 2;

            // The 4th is the second occurrence of that series (2nd + 2 days), so this removes a
            // date that the rule itself produces.
            termin.Occurence.AddTerminDeleted(new DateTime(2005,1,4));
            // Only AddTerminMoved is guarded; the outcome is reported as text instead of ending
            // the routine.
            try
            {
                // The moved entry refers to the 6th, the third occurrence (2nd + 2 + 2 days), with
                // its start on the same day as its original date.
                var tod = new AppointmentDate();
                tod.Originaldate = new DateTime(2005,1,6);
                tod.Terminstart = new DateTime(2005,1,6);
                termin.Occurence.AddTerminMoved(tod);
                // Printed only if AddTerminMoved returns without throwing.
                Console.WriteLine("Alles klar... ");
            }
            catch (Exception ex)
            {
                // Prints the exception text and carries on with the next scenario.
                Console.WriteLine("Fehler beim hinzufügen: " + ex.Message);
            }
            // Monthly scenario: every 2 months from now over 29 years; nothing shown here clears
            // the deleted and moved entries added above, which now lie long before the new start.
            termin.Occurence.Type = Occurence.RepeatType.TerminMonatlich;
            termin.Occurence.Termin.Terminstart = DateTime.Now;
            termin.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
            termin.Occurence.Intervall = 2;

            Console.WriteLine("Prüfe Termin alle 2 Monate, " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminstart) + " bis " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminende));
            // The probes match the daily scenario (−1, 0, +1 days at 0, 16 and 29 years), so the
            // outputs of both scenarios can be compared line by line.
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // Sixteen years is 192 months, a multiple of 2, so this probe falls on the month cycle
            // of the start and shows how an occurrence near that day is resolved.
            start = DateTime.Now.AddDays(-1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // The last three monthly probes again straddle Terminende, here 29 years or 348 months
            // after the start, also a multiple of 2.
            start = DateTime.Now.AddDays(-1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));

            // The header is printed before Type is changed, using the start and end left over from
            // the monthly scenario; the interval of 2 set above also carries over.
            Console.WriteLine("Prüfe Termin alle 2 Monate, letzter Sonntag, " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminstart) + " bis " +
                              DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminende));
            // Special monthly scenario: instead of a fixed day of the month, a week number and a
            // weekday pick the day in each month.
            termin.Occurence.Type = Occurence.RepeatType.TerminMonatlichSpecial;
            // The header text describes this setting as the last Sunday; the negative week number
            // is how the code requests that case.
            termin.Occurence.MonatSpecialWochennummer = -1;
            termin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;
            // The probes repeat the monthly set so the special rule can be compared with the plain
            // monthly one over the same range.
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(-1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(-1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(29);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));

            // One-off scenario lasting several days; Intervall, Wochentage and the special monthly
            // settings remain set from earlier but belong to other repeat types.
            termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            termin.Occurence.Termin.Terminstart = DateTime.Now;
            // The appointment spans two days, so the probes from −1 to +3 days cover before the
            // start, each day inside the span, the end day and the day after.
            termin.Occurence.Termin.Terminende = DateTime.Now.AddDays(2.0);
            Console.WriteLine("Prüfe Termin mehrtägigen Termin, " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminstart) + " bis " +
                              DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminende));
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // This probe lies on the end day of the span and shows whether a search starting on a
            // running multi-day appointment still finds it.
            start = DateTime.Now.AddDays(2.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(3.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));

            // Yearly scenario: every 2 years from now until 29 years from now.
            termin.Occurence.Type = Occurence.RepeatType.TerminJaehrlich;
            termin.Occurence.Termin.Terminstart = DateTime.Now;
            termin.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
            termin.Occurence.Intervall = 2;

            Console.WriteLine("Prüfe Termin alle 2 Jahre, " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminstart) + " bis " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.Termin.Terminende));
            start = DateTime.Now.AddDays(-1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // Sixteen is even, so with a 2-year interval now plus 16 years is itself a possible
            // occurrence and the probes test the day before, on and after it.
            start = DateTime.Now.AddDays(-1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(16);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            // Twenty-eight is the last even year before the end at 29 years, so these probes test
            // the final occurrence the series can produce and what follows after it.
            start = DateTime.Now.AddDays(-1.0).AddYears(28);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(0.0).AddYears(28);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));
            start = DateTime.Now.AddDays(1.0).AddYears(28);
            Console.WriteLine("GetFirstTermin: " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(start) + " --> " + DeskTimer.net.Konfiguration.BaseConfiguration.GetDate(termin.Occurence.FindNextOccurence(start)));

            // Prints the last probe date (now plus 1 day plus 28 years) in several standard
            // formats; ToFileTime converts the local time to UTC and returns it as a count of
            // 100-nanosecond intervals.
            Console.WriteLine(start.ToShortTimeString());
            Console.WriteLine(start.ToLongDateString());
            Console.WriteLine(start.ToLongTimeString());
            Console.WriteLine(start.ToFileTime());
        }
    }
}
