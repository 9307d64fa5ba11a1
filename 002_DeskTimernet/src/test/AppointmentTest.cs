/*
 * Exercises the recurrence lookup of a single Appointment. It reconfigures the appointment's
 * Occurence for weekly, daily, monthly, monthly-by-weekday, one-time and yearly repetition, then
 * prints what FindNextOccurence returns for probe dates around the start, middle and end of each
 * range. Nothing is asserted, so correctness is judged by reading the console output. The same
 * appointment object is reused throughout: each section overwrites only the fields it sets, and
 * anything it leaves alone (weekday flags, interval, deleted and moved entries) carries over from
 * earlier sections. Most start dates come from DateTime.Now, so the printed results depend on the
 * day the test runs.
 */
using System;
using DeskTimer.net.items.desktimer.appointment;
namespace DeskTimer.net.test
{
	/// <summary>
	/// Console driver with a single static entry point; it keeps no state of its own between calls.
	/// </summary>
	public class AppointmentTest
	{
		/// <summary>
		/// Runs every section in one call and in this order; because the sections share one
		/// appointment, reordering them changes the state each section starts from.
		/// </summary>
		public static void Test()
		{
			Appointment appointment = new Appointment();
			appointment.Occurence.Type = Occurence.RepeatType.TerminWoechentlich;
			// Terminstart and Terminende each read DateTime.Now separately, so the end is 29 years
			// after a slightly later instant than the start; AddYears turns 29 February into 28
			// February when the target year is not a leap year.
			appointment.Occurence.Termin.Terminstart = DateTime.Now;
			appointment.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
			appointment.Occurence.Intervall=2; // alle zwei Wochen
			// The weekdays are combined with bitwise OR, so one flags value carries Monday,
			// Tuesday and Friday together.
			appointment.Occurence.Wochentage=Occurence.Weekday.Montag | Occurence.Weekday.Dienstag | Occurence.Weekday.Freitag;

			Console.WriteLine("Prüfe Termin alle 2 Wochen Mo,Mi,Fr , " + appointment.Occurence.Termin.Terminstart.ToLongDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToLongDateString());

			DateTime dt;
			// Every probe reads DateTime.Now again, so the AddDays(0) probe below lies a few ticks
			// after Terminstart rather than exactly on it, while this one lies a day before the
			// range begins.
			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			// These probes straddle the two-week cycle: Intervall 2 times 7 days is 14, so day 13
			// is the last day of the first cycle, day 14 starts the next one and day 15 lies one
			// day into it.
			dt = DateTime.Now.AddDays(7);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(13);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(14);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(15);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			// Probes around 16 years check the middle of the range; AddDays is applied first and
			// AddYears to that result.
			dt = DateTime.Now.AddDays(-1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(0).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(3).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			// Near 29 years the AddDays(0) probe falls just after Terminende, because it is read
			// later than the end was set, and the +3 probe lies clearly beyond it, so these lines
			// show what the lookup returns once the series is over.
			dt = DateTime.Now.AddDays(-1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(0).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			dt = DateTime.Now.AddDays(3).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToLongDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToLongDateString());

			// Tagtermine

			appointment.Occurence.Type = Occurence.RepeatType.TerminTaeglich;
			// Only type, range and interval are reset here; the weekday flags from the weekly case
			// stay set on the object.
			appointment.Occurence.Termin.Terminstart = DateTime.Now;
			appointment.Occurence.Termin.Terminende = DateTime.Now.AddYears(29);
			appointment.Occurence.Intervall=2; // alle zwei Tage

			Console.WriteLine("Prüfe Termin alle 2 Tage, " + appointment.Occurence.Termin.Terminstart.ToShortDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToShortDateString());

			// Thirty days before the start probes a point far ahead of the first occurrence, not
			// just the day before it.
			dt = DateTime.Now.AddDays(-30);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			// TagTermine mit Besonderheiten

			appointment.Occurence.Termin.Terminstart = new DateTime(2005,1,2);
			appointment.Occurence.Termin.Terminende = new DateTime(2005,1,31);
			appointment.Occurence.Intervall=2;

			// No FindNextOccurence call follows in this section, so the output only shows whether
			// the additions succeed.
			appointment.Occurence.AddTerminDeleted(new DateTime(2005,1,4));						// lösche 4.1.2005
			// Any exception from the two additions is caught and its message printed, so the run
			// continues to the monthly section instead of stopping.
			try
			{
				AppointmentDate ad= new AppointmentDate();
				// Originaldate and Terminstart are equal, so the entry names the 6 January
				// occurrence and places it on that same day.
				ad.Originaldate = new DateTime(2005,1,6);
				ad.Terminstart = new DateTime(2005,1,6);
				appointment.Occurence.AddTerminMoved(ad);
				
				Console.WriteLine("Alles klar... ");
			}
			catch(Exception ex2)
			{
				Console.WriteLine("Fehler beim hinzufügen: " + ex2.Message);
			}

			// Monatstermine

			appointment.Occurence.Type = Occurence.RepeatType.TerminMonatlich;
			// Resetting the range to DateTime.Now replaces the 2005 dates; the deleted and moved
			// 2005 entries added above are not cleared here.
			appointment.Occurence.Termin.Terminstart = System.DateTime.Now;
			appointment.Occurence.Termin.Terminende = System.DateTime.Now.AddYears(29);
			appointment.Occurence.Intervall=2; // alle zwei Monate

			Console.WriteLine("Prüfe Termin alle 2 Monate, " + appointment.Occurence.Termin.Terminstart.ToShortDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToShortDateString());

			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			// The header is printed before the type is switched, so it shows the range from the
			// plain monthly case, which the special case keeps together with Intervall 2.
			Console.WriteLine("Prüfe Termin alle 2 Monate, letzter Sonntag, " + appointment.Occurence.Termin.Terminstart.ToShortDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToShortDateString());

			// Switches from a fixed day of the month to a weekday position within the month; the
			// header above calls this the last Sunday, set through week number -1 and Sonntag.
			appointment.Occurence.Type = Occurence.RepeatType.TerminMonatlichSpecial;
			appointment.Occurence.MonatSpecialWochennummer = -1;
			appointment.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;

			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(29);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			// Einmalige Termine

			appointment.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
			// One-time appointment spanning two days from now; the probes from -1 to +3 days cover
			// the time before the start, inside the range, around the end day and after the end.
			appointment.Occurence.Termin.Terminstart = System.DateTime.Now;
			appointment.Occurence.Termin.Terminende = System.DateTime.Now.AddDays(2);
			Console.WriteLine("Prüfe Termin mehrtägigen Termin, " + appointment.Occurence.Termin.Terminstart.ToShortDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToShortDateString());

			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(2);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());
	
			dt = DateTime.Now.AddDays(3);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());
	
			// Jahrestermine

			appointment.Occurence.Type = Occurence.RepeatType.TerminJaehrlich;
			// With Intervall 2 the yearly cycle falls 0, 2, 4 … years after the start. Terminende
			// lies at 29 years, an odd count, so 28 is the last even year inside the range, and
			// the final probes use 28 rather than 29.
			appointment.Occurence.Termin.Terminstart = System.DateTime.Now;
			appointment.Occurence.Termin.Terminende = System.DateTime.Now.AddYears(29);
			appointment.Occurence.Intervall=2; // alle zwei Jahre

				// Distanz größer 365 Tage
			Console.WriteLine("Prüfe Termin alle 2 Jahre, " + appointment.Occurence.Termin.Terminstart.ToShortDateString()  + " bis " + appointment.Occurence.Termin.Terminende.ToShortDateString());

			dt = DateTime.Now.AddDays(-1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(16);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(-1).AddYears(28);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(0).AddYears(28);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());

			dt = DateTime.Now.AddDays(1).AddYears(28);
			Console.WriteLine("GetFirstTermin: " + dt.ToShortDateString() + " --> " + appointment.Occurence.FindNextOccurence(dt).ToShortDateString());
			
			// Prints the last probe date (28 years and one day ahead) in further formats;
			// ToFileTime converts local time to UTC and gives the count of 100-nanosecond
			// intervals since 1 January 1601.
			Console.WriteLine(dt.ToShortTimeString());
			Console.WriteLine(dt.ToLongDateString());
			Console.WriteLine(dt.ToLongTimeString());
			Console.WriteLine(dt.ToFileTime());
		}
	}
}
