using System;
using System.Linq;
using Desk_Timer.Formulare;
using Desk_Timer.items.manager;
using DeskTimer.net.Formulare;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Schedule;
using Xunit;
using Appointment = DeskTimer.net.items.desktimer.appointment.Appointment;

namespace DeskTimer.Tests.Library
{
    public class CalendarPanelTests
    {
        private static Appointment Termin(string name, Occurence.RepeatType type, DateTime start, DateTime ende)
        {
            var termin = new Appointment { Name = name };
            termin.Occurence.Type = type;
            termin.Occurence.Termin.Terminstart = start;
            termin.Occurence.Termin.Terminende = ende;
            return termin;
        }

        private static AppointmentKalender Kalender(string name, params Appointment[] termine)
        {
            var container = new AppointmentContainer(new KategorieContainer());
            foreach (Appointment termin in termine)
                container.AddTermin(termin, false);
            return new AppointmentKalender { Name = name, AppointmentContainer = container };
        }

        [Fact]
        public void ConverterPutsEachOccurrenceOfTheRangeIntoTheModel()
        {
            // Days back to Monday: (DayOfWeek + 6) % 7 maps Monday to 0 and Sunday to 6, so a
            // Wednesday goes back 2 days and a Sunday 6.
            DateTime montag = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            // The range runs from Monday 10:00 to 11:00 on day 27. It covers the Mondays at days
            // 0, 7, 14 and 21, and day 28 lies outside it.
            Appointment serie = Termin("Teamrunde", Occurence.RepeatType.TerminWoechentlich, montag.AddHours(10), montag.AddDays(27).AddHours(11));
            serie.Occurence.Wochentage = Occurence.Weekday.Montag;
            // The end assertion below expects each occurrence to keep the 10:00 to 11:00 times.
            serie.Occurence.Termin.HasUhrzeitVon = true;
            serie.Occurence.Termin.HasUhrzeitBis = true;
            // Deleting day 7 leaves the three starts asserted below.
            serie.Occurence.AddTerminDeleted(montag.AddDays(7));
            Appointment neujahr = Termin("Neujahr", Occurence.RepeatType.TerminJaehrlich, new DateTime(2000, 1, 1), new DateTime(2100, 12, 31));

            CalendarViewModelData data = CalendarViewModelConverter.CreateModel(Kalender("Arbeit", serie, neujahr));

            // The two calendars' items share one model, so occurrences are matched back to their
            // source series.
            var teamrunden = data.CalendarModel.Appointments.Where(a => data.GetDeskTimerOriginal(a) == serie).ToList();
            Assert.Equal(new[] { montag.AddHours(10), montag.AddDays(14).AddHours(10), montag.AddDays(21).AddHours(10) },
                         teamrunden.Select(a => a.StartTime));
            Assert.All(teamrunden, a => Assert.Equal(a.StartTime.AddHours(1), a.EndTime));
            // A series without end gets one model appointment per year of the model's range.
            Assert.Equal(data.Ende.Year - data.Start.Year, data.CalendarModel.Appointments.Count(a => data.GetDeskTimerOriginal(a) == neujahr));
        }

        [Fact]
        public void UncheckingACalendarRemovesItsAppointments()
        {
            DateTime morgen = DateTime.Today.AddDays(1);
            AppointmentKalender arbeit = Kalender("Arbeit", Termin("Messe", Occurence.RepeatType.TerminEinmalig, morgen, morgen));
            AppointmentKalender privat = Kalender("Privat", Termin("Zahnarzt", Occurence.RepeatType.TerminEinmalig, morgen, morgen));
            var manager = new AppointmentKalenderManager();
            manager.AppointmentKalenders.Add(arbeit);
            manager.AppointmentKalenders.Add(privat);

            var panel = new AppointmentCalendarPanel(arbeit, manager, null);
            // Index 1 is the other calendar. Checking it adds that calendar's appointments to the
            // view.
            ListViewEx liste = panel.Controls.OfType<ExpandablePanel>().Single().Controls.OfType<ListViewEx>().Single();
            CalendarView view = panel.Controls.OfType<CalendarView>().Single();
            liste.Items[1].Checked = true;
            // Sorting keeps the assertion independent of the model's insertion order.
            Assert.Equal(new[] { "Messe", "Zahnarzt" }, view.CalendarModel.Appointments.Select(a => a.Subject).OrderBy(s => s));

            liste.Items[0].Checked = false;
            Assert.Equal(new[] { "Zahnarzt" }, view.CalendarModel.Appointments.Select(a => a.Subject));
        }
    }
}
