using System;
using System.IO;
using System.Linq;
using System.Threading;
using DeskConnect;
using DeskConnect.items.connector.desktimer;
using DeskConnect.SyncFormulare.GoogleSync;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using Google.GData.Calendar;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    public class GoogleCalendarSyncTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own directory, so every test starts with an empty calendar and
        /// sync history; Dispose deletes it recursively afterwards.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "googlesync-" + Guid.NewGuid().ToString("N"));

        public GoogleCalendarSyncTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("GDATA_STANDIN_DIR", _dir);
            // Calendar("geheim") and Entry("geheim") log in with this password; the wrong-password
            // test depends on "falsch" not matching it.
            File.WriteAllText(Path.Combine(_dir, "account.xml"), "<account user=\"anna\" password=\"geheim\"/>");
            // The title must equal the EntryId set in Entry and the query in Calendar, or neither
            // side finds the calendar.
            File.WriteAllText(Path.Combine(_dir, "calendar-Arbeit.xml"), "<calendar title=\"Arbeit\"/>");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Local
        {
            get { return Path.Combine(_dir, "termine.xml"); }
        }

        /// <summary>
        /// Builds a two-way appointment sync against calendar "Arbeit". Only the password varies,
        /// so a failed login is the sole difference between the tests.
        /// </summary>
        private SyncEntrySettingsGoogleCalendar Entry(string password)
        {
            var sync = new SyncEntrySettingsGoogleCalendar();
            var data = (SyncEntryDataGoogleCalendar)sync.Data;
            data.Name = "Google";
            data.User = "anna";
            data.Password = password;
            data.CalendarFolderInfo.EntryId = "Arbeit";
            data.SyncType = SyncEntryData.SyncTypeEnum.BOTH;
            SyncTypeData type = data.SyncTypes.AppointmentSyncType;
            type.Id = "google1";
            data.SyncSource = type.Id;
            type.LocalFilePath = Local;
            type.SyncHistoryPath = Path.Combine(_dir, "google.sync");
            // An empty history is a first sync without the preview dialog.
            File.WriteAllText(type.SyncHistoryPath, "");
            return sync;
        }

        private void WriteLocal(params Appointment[] termine)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            foreach (Appointment termin in termine)
                connector.AppointmentContainer.AddTermin(termin, true);
            connector.WriteTermineSecure(Local);
        }

        private static Appointment Termin(string id, string name, DateTime start, DateTime end)
        {
            var termin = new Appointment { Id = id, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
            termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            termin.Occurence.Termin.Terminstart = start;
            termin.Occurence.Termin.Terminende = end;
            termin.Occurence.Termin.HasUhrzeitVon = true;
            termin.Occurence.Termin.HasUhrzeitBis = true;
            return termin;
        }

        /// <summary>
        /// Reads the calendar independently of the sync entry, so the asserts see what actually
        /// arrived.
        /// </summary>
        private static EventFeed Calendar(string password)
        {
            var service = new CalendarService("test");
            service.setUserCredentials("anna", password);
            return service.Query(new EventQuery("Arbeit"));
        }

        [Fact]
        public void SyncSendsDeskCalendarToGoogleAndTakesChangesBack()
        {
            Appointment meeting = Termin("1", "Besprechung", new DateTime(2030, 5, 10, 9, 0, 0), new DateTime(2030, 5, 10, 10, 30, 0));
            meeting.Bemerkung = "Raum 4";
            // Weekly on Mondays from 2030-05-06 until 2030-12-30. 2030-05-13 is the second Monday;
            // removing it must come out as EXDATE:20300513.
            Appointment sport = Termin("2", "Sport", new DateTime(2030, 5, 6, 18, 0, 0), new DateTime(2030, 12, 30, 19, 0, 0));
            sport.Occurence.Type = Occurence.RepeatType.TerminWoechentlich;
            sport.Occurence.Wochentage = Occurence.Weekday.Montag;
            sport.Occurence.AddTerminDeleted(new DateTime(2030, 5, 13));
            WriteLocal(meeting, sport);

            SyncEntrySettingsGoogleCalendar sync = Entry("geheim");
            sync.DoSynchronization();

            Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            EventFeed feed = Calendar("geheim");
            EventEntry google = feed.Entries.Single(e => e.Title.Text == "Besprechung");
            Assert.Equal(new DateTime(2030, 5, 10, 9, 0, 0), google.Times[0].StartTime);
            Assert.Equal(new DateTime(2030, 5, 10, 10, 30, 0), google.Times[0].EndTime);
            Assert.Equal("Raum 4", google.Content.Content);
            string rule = feed.Entries.Single(e => e.Title.Text == "Sport").Recurrence.Value;
            Assert.Contains("FREQ=WEEKLY;BYDAY=MO", rule);
            Assert.Contains("EXDATE:20300513", rule);

            // The calendar stamps changes to the second; a change in the same second would look
            // unchanged.
            Thread.Sleep(1100);
            // Only the one-off is changed in the calendar. The series is checked afterwards to
            // make sure it kept its weekly type.
            google.Title.Text = "Besprechung verschoben";
            google.Times[0].StartTime = new DateTime(2030, 5, 10, 11, 0, 0);
            google.Times[0].EndTime = new DateTime(2030, 5, 10, 12, 0, 0);
            google.Update();
            sync.DoSynchronization();

            Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            var local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            local.ReadTermineSecure(Local);
            Appointment back = local.AppointmentContainer.GetTermin("1");
            Assert.Equal("Besprechung verschoben", back.Name);
            Assert.Equal(new DateTime(2030, 5, 10, 11, 0, 0), back.Occurence.Termin.Terminstart);
            Assert.Equal(new DateTime(2030, 5, 10, 12, 0, 0), back.Occurence.Termin.Terminende);
            Appointment series = local.AppointmentContainer.GetTermin("2");
            Assert.Equal(Occurence.RepeatType.TerminWoechentlich, series.Occurence.Type);
            // Still two entries means the second sync updated the existing events instead of
            // adding copies.
            Assert.Equal(2, Calendar("geheim").Entries.Count);
        }

        [Fact]
        public void WrongPasswordReportsFailedConnection()
        {
            WriteLocal(Termin("1", "Besprechung", new DateTime(2030, 5, 10, 9, 0, 0), new DateTime(2030, 5, 10, 10, 30, 0)));

            SyncEntrySettingsGoogleCalendar sync = Entry("falsch");
            sync.DoSynchronization();

            // A failed login must show up as an error, not as an empty but successful sync.
            Assert.True(sync.Data.SyncContainer.HasError);
            Assert.Contains("Verbindung zum Google Kalender fehlgeschlagen", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            // Read with the right password: nothing may have reached the calendar.
            Assert.Empty(Calendar("geheim").Entries);
        }
    }
}
