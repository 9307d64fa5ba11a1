/*
 * Tests synchronization between the DeskTimer XML files and Outlook calendar and task folders,
 * which are reached through the Outlook interop API. Each test gets its own temporary directory.
 * The constructor points OUTLOOK_STANDIN_FILE at an outlook.xml inside that directory, and Dispose
 * removes the directory again. The round-trip tests first write the local XML file and build a
 * sync entry with Entry, then call DoSynchronization. They inspect the Outlook folder through a
 * fresh MAPI namespace, change or add Outlook items, sync again and read the local file back. The
 * remaining tests call the connectors directly and never build a sync entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DeskConnect;
using DeskConnect.basedata;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.outlook;
using DeskConnect.SyncFormulare.OutlookSync;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.todo;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a fresh directory and
    /// environment value, and Dispose runs after each one.
    /// </summary>
    public class OutlookSyncTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so repeated runs never share a
        /// directory name.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "outlooksync-" + Guid.NewGuid().ToString("N"));

        public OutlookSyncTests()
        {
            Directory.CreateDirectory(_dir);
            // This is set before any connector or MAPI session exists. The file itself is not
            // created here; only the folder test writes it, to define its own folder tree.
            Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_FILE", Path.Combine(_dir, "outlook.xml"));
        }

        public void Dispose()
        {
            // The recursive delete also removes what the syncs wrote here: lokal.xml, the .sync
            // history files and outlook.xml.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// This is the one local file shared by the initial write, the sync entry's LocalFilePath
        /// and the read-back after syncing.
        /// </summary>
        private string Local
        {
            get { return Path.Combine(_dir, "lokal.xml"); }
        }

        /// <summary>
        /// Every call opens a new Application and namespace. Logon uses an empty profile name, no
        /// password, no dialog and no new session.
        /// </summary>
        private static NameSpace Mapi()
        {
            NameSpace mapi = new Application().GetNamespace("MAPI");
            mapi.Logon("", null, false, false);
            return mapi;
        }

        /// <summary>
        /// The method is generic so callers get their own settings type back. It syncs in both
        /// directions and ties SyncSource to the type's Id, both of which equal name. For "outlook"
        /// the history file is _dir/outlook.sync.
        /// </summary>
        private T Entry<T>(T sync, SyncTypeData type, string name) where T : SyncEntrySettings
        {
            sync.Data.Name = name;
            sync.Data.SyncType = SyncEntryData.SyncTypeEnum.BOTH;
            type.Id = name;
            sync.Data.SyncSource = type.Id;
            type.LocalFilePath = Local;
            type.SyncHistoryPath = Path.Combine(_dir, name + ".sync");
            // An empty history is a first sync without the preview dialog.
            File.WriteAllText(type.SyncHistoryPath, "");
            return sync;
        }

        /// <summary>
        /// The appointment sync type is taken from the same entry's Data, so the settings and the
        /// type configured by Entry belong together.
        /// </summary>
        private SyncEntrySettingsAppOutlook AppEntry(string name)
        {
            var sync = new SyncEntrySettingsAppOutlook();
            return Entry(sync, sync.Data.SyncTypes.AppointmentSyncType, name);
        }

        /// <summary>
        /// The collected error text becomes the failure message, so a failed sync shows why it
        /// failed.
        /// </summary>
        private static void AssertNoError(SyncEntrySettings sync)
        {
            Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
        }

        /// <summary>
        /// Created and changed stamps are fixed, and both start and end are flagged as having a
        /// time of day, so start and end carry full timestamps.
        /// </summary>
        private static Appointment Termin(string id, string name, Occurence.RepeatType type, DateTime start, DateTime end)
        {
            var termin = new Appointment { Id = id, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
            termin.Occurence.Type = type;
            termin.Occurence.Termin.Terminstart = start;
            termin.Occurence.Termin.Terminende = end;
            termin.Occurence.Termin.HasUhrzeitVon = true;
            termin.Occurence.Termin.HasUhrzeitBis = true;
            return termin;
        }

        /// <summary>
        /// Converts one appointment into the default Outlook folder and reads it straight back.
        /// Single requires that exactly one item comes back. Disconnect sits in finally so that a
        /// failing read still disconnects.
        /// </summary>
        private static Appointment ThereAndBack(Appointment termin)
        {
            var connector = new OutlookAppointmentConnector(null);
            connector.InitializeConnect();
            try
            {
                connector.ConvertFromDeskTimer(null, new AppointmentISyncEntry(termin));
                var container = new AppointmentContainer(new KategorieContainer());
                connector.ReadTermine("default", container, new KategorieContainer());
                return container.Termine.Single();
            }
            finally
            {
                connector.Disconnect();
            }
        }

        [Fact]
        public void SyncSendsDeskCalendarToOutlookAndTakesChangesBack()
        {
            // 6 May 2030 is a Monday. The weekly pattern therefore starts on its first Monday and
            // runs until 30 December 2030.
            Appointment sport = Termin("2", "Sport", Occurence.RepeatType.TerminWoechentlich, new DateTime(2030, 5, 6, 18, 0, 0), new DateTime(2030, 12, 30, 19, 0, 0));
            sport.Occurence.Wochentage = Occurence.Weekday.Montag;
            // Deleting the 13 May occurrence must reach Outlook as exception 1, whose OriginalDate
            // carries the 18:00 start.
            sport.Occurence.AddTerminDeleted(new DateTime(2030, 5, 13));
            Appointment miete = Termin("3", "Miete", Occurence.RepeatType.TerminMonatlich, new DateTime(2030, 5, 15, 8, 0, 0), new DateTime(2031, 5, 15, 8, 30, 0));
            var local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            local.AppointmentContainer.AddTermin(Termin("1", "Besprechung", Occurence.RepeatType.TerminEinmalig, new DateTime(2030, 5, 10, 9, 0, 0), new DateTime(2030, 5, 10, 10, 30, 0)), true);
            local.AppointmentContainer.AddTermin(sport, true);
            local.AppointmentContainer.AddTermin(miete, true);
            local.WriteTermineSecure(Local);

            SyncEntrySettingsAppOutlook sync = AppEntry("outlook");
            // Because the history file is empty, the first sync sends all three local appointments
            // to Outlook.
            sync.DoSynchronization();

            AssertNoError(sync);
            Items items = Mapi().GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
            // The Outlook Items collection is 1-based, hence Range(1, Count).
            var all = Enumerable.Range(1, items.Count).Select(i => (AppointmentItem)items.Item(i)).ToList();
            Assert.Equal(3, all.Count);
            RecurrencePattern weekly = all.Single(a => a.Subject == "Sport").GetRecurrencePattern();
            Assert.Equal(OlRecurrenceType.olRecursWeekly, weekly.RecurrenceType);
            Assert.Equal(OlDaysOfWeek.olMonday, weekly.DayOfWeekMask);
            Assert.Equal(new DateTime(2030, 5, 13, 18, 0, 0), weekly.Exceptions.Item(1).OriginalDate);
            Assert.Equal(OlRecurrenceType.olRecursMonthly, all.Single(a => a.Subject == "Miete").GetRecurrencePattern().RecurrenceType);
            AppointmentItem meeting = all.Single(a => a.Subject == "Besprechung");
            Assert.False(meeting.IsRecurring);
            Assert.Equal(new DateTime(2030, 5, 10, 10, 30, 0), meeting.End);

            // The stand-in stamps changes to the second; a change in the same second would look
            // unchanged.
            Thread.Sleep(1100);
            meeting.Subject = "Besprechung verschoben";
            // Only Start moves, from 9:00 to 11:00. The expected end of 12:30 shows that the
            // 1.5-hour duration is kept.
            meeting.Start = new DateTime(2030, 5, 10, 11, 0, 0);
            meeting.Save();
            // The second sync must update appointment "1" in place. The counts of 3 on both sides
            // below confirm that nothing was duplicated.
            sync.DoSynchronization();

            AssertNoError(sync);
            // A new connector reads from the file, so the values come from what the sync wrote and
            // not from memory.
            local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            local.ReadTermineSecure(Local);
            Appointment back = local.AppointmentContainer.GetTermin("1");
            Assert.Equal("Besprechung verschoben", back.Name);
            Assert.Equal(new DateTime(2030, 5, 10, 11, 0, 0), back.Occurence.Termin.Terminstart);
            Assert.Equal(new DateTime(2030, 5, 10, 12, 30, 0), back.Occurence.Termin.Terminende);
            Assert.Equal(3, local.AppointmentContainer.Count);
            Assert.Equal(3, Mapi().GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Count);
        }

        [Fact]
        public void SyncSendsTodosToOutlookAndTakesNewTasksBack()
        {
            var local = new DeskTimerTodoXmlConnector(new KategorieContainer());
            // Priority 7 is expected to arrive in Outlook as high importance.
            local.TodoContainer.AddAufgabe(new Todo { Id = "1", Name = "Steuererklärung", FaelligDate = new DateTime(2030, 5, 31), Prioritaet = 7, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) }, true);
            local.WriteAufgabenSecure(Local);
            var sync = new SyncEntrySettingsTodoOutlook();
            // The return value is ignored because Entry configures sync in place.
            Entry(sync, sync.Data.SyncTypes.TodoSyncType, "aufgaben");

            sync.DoSynchronization();

            AssertNoError(sync);
            Items items = Mapi().GetDefaultFolder(OlDefaultFolders.olFolderTasks).Items;
            var task = (TaskItem)items.Item(1);
            Assert.Equal(1, items.Count);
            Assert.Equal("Steuererklärung", task.Subject);
            Assert.Equal(new DateTime(2030, 5, 31), task.DueDate);
            Assert.Equal(OlImportance.olImportanceHigh, task.Importance);

            Thread.Sleep(1100);
            var neu = (TaskItem)items.Add(OlItemType.olTaskItem);
            neu.Subject = "Blumen gießen";
            neu.DueDate = new DateTime(2030, 6, 1);
            neu.Save();
            sync.DoSynchronization();

            AssertNoError(sync);
            local = new DeskTimerTodoXmlConnector(new KategorieContainer());
            local.ReadAufgabenSecure(Local);
            Assert.Equal(2, local.TodoContainer.Count);
            Todo back = local.TodoContainer.Aufgaben.Single(t => t.Name == "Blumen gießen");
            Assert.Equal(new DateTime(2030, 6, 1), back.FaelligDate);
        }

        [Fact]
        public void TaskStatusFollowsTheActivationDate()
        {
            // This drives the connector without a sync entry. Activation dates three days ahead
            // and three days back keep the expected statuses independent of the run date.
            var connector = new OutlookTodoConnector(null);
            connector.InitializeConnect();
            try
            {
                connector.ConvertFromDeskTimer(null, new TodoISyncEntry(new Todo { Id = "1", Name = "später", ActivationDate = DateTime.Now.AddDays(3) }));
                connector.ConvertFromDeskTimer(null, new TodoISyncEntry(new Todo { Id = "2", Name = "begonnen", ActivationDate = DateTime.Now.AddDays(-3) }));
            }
            finally
            {
                connector.Disconnect();
            }

            // The tasks are read after Disconnect through a new MAPI session.
            Items items = Mapi().GetDefaultFolder(OlDefaultFolders.olFolderTasks).Items;
            var tasks = Enumerable.Range(1, items.Count).Select(i => (TaskItem)items.Item(i)).ToList();
            Assert.Equal(OlTaskStatus.olTaskNotStarted, tasks.Single(t => t.Subject == "später").Status);
            Assert.Equal(OlTaskStatus.olTaskInProgress, tasks.Single(t => t.Subject == "begonnen").Status);
        }

        [Fact]
        public void SyncUsesTheChosenFolderOfAnotherStoreAndReportsAGoneOne()
        {
            // Writes two stores: S1 holds the default calendar K1, and S2 holds a non-default
            // calendar, Team, with id T2.
            File.WriteAllText(Path.Combine(_dir, "outlook.xml"), "<outlook><folder name=\"Persönliche Ordner\" id=\"S1\">"
                + "<folder name=\"Kalender\" id=\"K1\" type=\"olAppointmentItem\" default=\"olFolderCalendar\" /></folder>"
                + "<folder name=\"Archiv\" id=\"S2\"><folder name=\"Team\" id=\"T2\" type=\"olAppointmentItem\" /></folder></outlook>");
            var local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            local.AppointmentContainer.AddTermin(Termin("1", "Besprechung", Occurence.RepeatType.TerminEinmalig, new DateTime(2030, 5, 10, 9, 0, 0), new DateTime(2030, 5, 10, 10, 30, 0)), true);
            local.WriteTermineSecure(Local);
            SyncEntrySettingsAppOutlook sync = AppEntry("team");
            ((SyncEntryDataAppOutlook)sync.Data).CalendarFolderInfo = new CalendarFolderInfo { Name = "Team", EntryId = "T2", StoreId = "S2" };

            sync.DoSynchronization();

            AssertNoError(sync);
            // The appointment must land only in Team, found by entry id and store id, and the
            // default calendar must stay empty.
            Assert.Equal(1, Mapi().GetFolderFromID("T2", "S2").Items.Count);
            Assert.Equal(0, Mapi().GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items.Count);

            ((SyncEntryDataAppOutlook)sync.Data).CalendarFolderInfo.EntryId = "weg";
            sync.DoSynchronization();

            Assert.True(sync.Data.SyncContainer.HasError);
            Assert.Contains("Ordner wurde nicht gefunden", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
        }

        [Fact]
        public void MonthlyWeekendDayIsRefused()
        {
            // 4 May 2030 is a Saturday. A monthly pattern on a weekend day must be rejected before
            // anything is connected.
            Appointment termin = Termin("8", "Wochenende", Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2030, 5, 4, 10, 0, 0), new DateTime(2030, 12, 31, 11, 0, 0));
            termin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Wochenende;

            Assert.Throws<SyncNotSupported>(() => new OutlookAppointmentConnector(null).IsSyncSupported(new AppointmentISyncEntry(termin)));
        }

        [Fact]
        public void NoEntryWhileNoFolderIsConnected()
        {
            // A connector that was never connected returns null for index 0 instead of throwing.
            Assert.Null(new OutlookAppointmentConnector(null).GetEntry(0));
        }

        /// <summary>
        /// Each row gives a type, interval, weekday flag and week number. For monthly-special rows,
        /// 1 means the second and -1 the last weekday of the month. The last row is therefore the
        /// last Friday every two months.
        /// </summary>
        [Theory]
        [InlineData(Occurence.RepeatType.TerminTaeglich, 2, Occurence.Weekday.Montag, 0)]
        [InlineData(Occurence.RepeatType.TerminWoechentlich, 2, Occurence.Weekday.Montag | Occurence.Weekday.Mittwoch, 0)]
        [InlineData(Occurence.RepeatType.TerminMonatlich, 1, Occurence.Weekday.Montag, 0)]
        [InlineData(Occurence.RepeatType.TerminMonatlichSpecial, 1, Occurence.Weekday.Dienstag, 1)]
        [InlineData(Occurence.RepeatType.TerminMonatlichSpecial, 2, Occurence.Weekday.Freitag, -1)]
        [InlineData(Occurence.RepeatType.TerminJaehrlich, 1, Occurence.Weekday.Montag, 0)]
        public void RecurrenceComesBackUnchangedFromOutlook(Occurence.RepeatType type, int intervall, Occurence.Weekday tag, int nummer)
        {
            Appointment termin = Termin("7", "Serie", type, new DateTime(2030, 5, 6, 18, 0, 0), new DateTime(2031, 12, 30, 19, 0, 0));
            termin.Occurence.Intervall = intervall;
            termin.Occurence.Wochentage = tag;
            termin.Occurence.MonatSpecialWochentag = tag;
            termin.Occurence.MonatSpecialWochennummer = nummer;
            // The start is moved to the first real occurrence, so that the pattern start in
            // Outlook and the local start agree. For the second-Tuesday row that is 14 May 2030.
            DateTime first = termin.Occurence.FindNextOccurence(termin.Occurence.Termin.Terminstart);
            termin.Occurence.Termin.Terminstart = first;
            // The occurrence after the first is deleted, so every repeat type also tests the
            // exceptions. The comparison at the end requires exactly this one date to come back.
            DateTime second = termin.Occurence.FindNextOccurence(first.AddDays(1)).Date;
            termin.Occurence.AddTerminDeleted(second);

            Occurence back = ThereAndBack(termin).Occurence;

            Assert.Equal(type, back.Type);
            Assert.Equal(intervall, back.Intervall);
            Assert.Equal(first, back.Termin.Terminstart);
            Assert.Equal(new DateTime(2031, 12, 30, 19, 0, 0), back.Termin.Terminende);
            // Weekday fields are only compared for the types that use them.
            if (type == Occurence.RepeatType.TerminWoechentlich) Assert.Equal(tag, back.Wochentage);
            if (type == Occurence.RepeatType.TerminMonatlichSpecial) Assert.Equal(tag, back.MonatSpecialWochentag);
            if (type == Occurence.RepeatType.TerminMonatlichSpecial) Assert.Equal(nummer, back.MonatSpecialWochennummer);
            Assert.Equal(new[] { second }, back.TermineDeleted);
        }
    }
}
