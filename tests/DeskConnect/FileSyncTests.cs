/*
 * Drives file-based sync entries end to end. Each test writes a local DeskTimer XML file and a
 * remote ics or XML file in a private temp folder, builds an entry with AppEntry or Entry, and
 * calls DoSynchronization through Run, which fails on any logged error. The preview, list and
 * conflict dialogs are modal, so Answer starts a Windows Forms timer before the run; its ticks
 * arrive inside the dialog's message loop, find the open form and press its buttons. Afterwards
 * the tests read both files back, either through the XML connectors or by pulling single events
 * out of the ics text with Event. The last two tests only check how timer settings are read from
 * and written to XML.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DeskConnect;
using DeskConnect.Properties;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.ical;
using DeskConnect.SyncFormulare.filesync;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Sync entries against files, run as the main window runs them (DoSynchronization). The
    /// preview and conflict dialogs are answered the way a user would, by a timer on the test
    /// thread that ticks inside their modal loop.
    /// </summary>
    public class FileSyncTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose removes with everything in it, so
        /// the files of one test never meet another's.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "filesync-" + Guid.NewGuid().ToString("N"));

        public FileSyncTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_dir, name);
        }

        /// <summary>
        /// The entry syncs its own local file (source = its sync type), so the test needs no
        /// DeskTimer.xml.
        /// </summary>
        private T Entry<T>(T sync, SyncEntryData.SyncTypeEnum direction) where T : SyncEntrySettings
        {
            SyncEntryData data = sync.Data;
            data.Name = "Datei";
            data.SyncType = direction;
            SyncTypeData type = data.SyncTypes.AppointmentSyncType ?? data.SyncTypes.TodoSyncType;
            type.Id = "file1";
            type.LocalFilePath = PathOf("local.xml");
            type.SyncHistoryPath = PathOf("file1.sync");
            // local.xml and file1.sync are reused by every run of the entry, so a second Run with
            // the same entry sees the history of the first.
            data.SyncSource = type.Id;
            return sync;
        }

        private SyncEntrySettingsAppFile AppEntry(string remote, SyncEntryData.SyncTypeEnum direction)
        {
            var sync = Entry(new SyncEntrySettingsAppFile(), direction);
            var data = (SyncEntryDataAppFile)sync.Data;
            data.FilePath = remote;
            data.SyncTimeZoneDeactivated = true;
            return sync;
        }

        private static void Run(SyncEntrySettings sync)
        {
            sync.DoSynchronization();
            // The error buffer is the assertion message, so a failing run shows what the sync
            // logged.
            Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
        }

        /// <summary>
        /// Calls act once a visible form of type T is open on this thread.
        /// </summary>
        private static Timer Answer<T>(Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the thread that started it, through that thread's
            // message loop. ShowDialog runs such a loop while DoSynchronization waits, so the
            // tick, polling every 100 ms, can find the dialog.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Only a visible form counts, so a form that is created but not yet shown, or
                // already hidden, is passed over.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopping before act makes the action run once, even when act opens another
                    // modal form and the message loop keeps running.
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Controls.Find also searches nested containers. The first control with the name is taken
        /// as a Button, and a missing name throws.
        /// </summary>
        private static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, true)[0]).PerformClick();
        }

        /// <summary>
        /// The preview's counters are text boxes, so their values are compared as strings such as
        /// "4".
        /// </summary>
        private static string Count(Form form, string name)
        {
            return form.Controls.Find(name, true)[0].Text;
        }

        private static Appointment Termin(string id, string name, DateTime start, DateTime end, bool withTime)
        {
            // Creation and change times are fixed, so the one-day step in Rename is the only thing
            // that makes an entry newer.
            var termin = new Appointment { Id = id, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
            termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            termin.Occurence.Termin.Terminstart = start;
            termin.Occurence.Termin.Terminende = end;
            // Both time flags follow withTime. With false the appointment is all-day, which the
            // ics file shows as DTEND;VALUE=DATE.
            termin.Occurence.Termin.HasUhrzeitVon = withTime;
            termin.Occurence.Termin.HasUhrzeitBis = withTime;
            return termin;
        }

        private static void WriteAppointments(string path, params Appointment[] termine)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            foreach (Appointment termin in termine)
                connector.AppointmentContainer.AddTermin(termin, true);
            connector.WriteTermineSecure(path);
        }

        private static AppointmentContainer ReadAppointments(string path)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            connector.ReadTermineSecure(path);
            return connector.AppointmentContainer;
        }

        /// <summary>
        /// The lines of the event with this UID, one per line.
        /// </summary>
        private static string Event(string ics, string uid)
        {
            // Line ends are turned into \n first, so the split marker and the UID check do not
            // depend on how the file ends its lines.
            string text = File.ReadAllText(ics).Replace("\r\n", "\n");
            // The text after each BEGIN:VEVENT up to the next one is one candidate. Requiring the
            // newline after the UID keeps UID:messe from matching UID:messe2.
            string found = text.Split(new[] { "BEGIN:VEVENT\n" }, StringSplitOptions.None).FirstOrDefault(e => e.Contains("UID:" + uid + "\n"));
            // A missing event fails the test with the whole file text in the message.
            Assert.True(found != null, uid + " fehlt in " + text);
            return found;
        }

        [Fact]
        public void AppointmentsGoOutToAnIcsFileAfterThePreview()
        {
            // The four entries cover different repeat rules: a weekly Monday series with one
            // excluded Monday and a note, a monthly series on the last Friday (week number −1), a
            // yearly date-only event, and a three-day date-only stay.
            Appointment sport = Termin("sport", "Sport", new DateTime(2030, 5, 6, 18, 0, 0), new DateTime(2030, 12, 30, 19, 0, 0), true);
            sport.Occurence.Type = Occurence.RepeatType.TerminWoechentlich;
            sport.Occurence.Wochentage = Occurence.Weekday.Montag;
            sport.Occurence.AddTerminDeleted(new DateTime(2030, 5, 13));
            sport.Bemerkung = "Halle 2";
            Appointment stammtisch = Termin("stamm", "Stammtisch", new DateTime(2030, 5, 31, 20, 0, 0), new DateTime(2031, 5, 30, 23, 0, 0), true);
            stammtisch.Occurence.Type = Occurence.RepeatType.TerminMonatlichSpecial;
            stammtisch.Occurence.MonatSpecialWochentag = Occurence.Weekday.Freitag;
            stammtisch.Occurence.MonatSpecialWochennummer = -1;
            Appointment geburtstag = Termin("geb", "Geburtstag", new DateTime(2030, 6, 15), new DateTime(2040, 6, 15), false);
            geburtstag.Occurence.Type = Occurence.RepeatType.TerminJaehrlich;
            Appointment urlaub = Termin("urlaub", "Urlaub", new DateTime(2030, 7, 1), new DateTime(2030, 7, 3), false);
            WriteAppointments(PathOf("local.xml"), sport, stammtisch, geburtstag, urlaub);
            string ics = PathOf("kalender.ics");
            // The remote ics file is written from an empty connector before the run, so the sync
            // finds a file to add to.
            new VEventConnector(null).WriteTermineSecure(ics, null);

            SyncEntrySettingsAppFile sync = AppEntry(ics, SyncEntryData.SyncTypeEnum.OUT);
            string newcount = null;
            // The preview's textBox_radd counter must show all four entries as new before the run
            // is confirmed.
            Answer<SyncStatistik>(preview =>
            {
                newcount = Count(preview, "textBox_radd");
                Click(preview, "button_okay");
            });
            Run(sync);

            Assert.Equal("4", newcount);
            Assert.Contains("RRULE:FREQ=WEEKLY;BYDAY=MO;WKST=MO;UNTIL=20301230", Event(ics, "sport"));
            Assert.Contains("EXDATE:20300513", Event(ics, "sport"));
            Assert.Contains("RRULE:FREQ=MONTHLY;UNTIL=20310530;BYDAY=-1FR", Event(ics, "stamm"));
            Assert.Contains("RRULE:FREQ=YEARLY;BYMONTH=6;BYMONTHDAY=15;UNTIL=20400615", Event(ics, "geb"));
            // The desk calendar ends the stay on its last day, while the ics DTEND of a date-only
            // event names the following day.
            Assert.Contains("DTEND;VALUE=DATE:20300704", Event(ics, "urlaub"));

            // The history carries the update: the series becomes a one-off without its note.
            sport.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            sport.Occurence.Termin.Terminende = new DateTime(2030, 5, 6, 19, 0, 0);
            sport.Bemerkung = "";
            sport.Geaendert = new DateTime(2030, 2, 1);
            // Urlaub is left out of the local file. Because the first run's history knows it, the
            // second run deletes it from the ics file.
            WriteAppointments(PathOf("local.xml"), sport, stammtisch, geburtstag);
            // No timer answers a preview on this run, so with a history in place the run must
            // complete without showing one.
            Run(sync);

            string changed = Event(ics, "sport");
            Assert.DoesNotContain("RRULE", changed);
            Assert.DoesNotContain("EXDATE", changed);
            Assert.DoesNotContain("DESCRIPTION", changed);
            Assert.Contains("DTEND:20300506T190000", changed);
            Assert.DoesNotContain("UID:urlaub", File.ReadAllText(ics));
        }

        [Fact]
        public void HandWrittenIcsComesIntoTheDeskCalendar()
        {
            string ics = PathOf("ferien.ics");
            // The file holds a weekly Monday and Wednesday series with one excluded date, a
            // monthly date-only event limited by COUNT=3, and a two-day date-only event with a
            // category.
            File.WriteAllText(ics, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\n" +
                "BEGIN:VEVENT\r\nUID:chor\r\nSUMMARY:Chor\r\nDTSTART:20300902T190000\r\nDTEND:20300902T210000\r\n" +
                "RRULE:FREQ=WEEKLY;BYDAY=MO,WE;UNTIL=20301216T235959\r\nEXDATE:20300909T190000\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nUID:zahl\r\nSUMMARY:Zahltag\r\nDTSTART;VALUE=DATE:20300915\r\nDTEND;VALUE=DATE:20300916\r\n" +
                "RRULE:FREQ=MONTHLY;BYMONTHDAY=15;COUNT=3\r\nEND:VEVENT\r\n" +
                "BEGIN:VEVENT\r\nUID:messe\r\nSUMMARY:Messe\r\nDTSTART;VALUE=DATE:20301005\r\nDTEND;VALUE=DATE:20301007\r\n" +
                "CATEGORIES:Arbeit\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            SyncEntrySettingsAppFile sync = AppEntry(ics, SyncEntryData.SyncTypeEnum.IN);
            ((SyncEntryDataAppFile)sync.Data).IcalSyncComp = true;
            string newcount = null;
            Answer<SyncStatistik>(preview =>
            {
                // textBox_ladd counts the entries to be added locally; all three events are
                // expected.
                newcount = Count(preview, "textBox_ladd");
                Click(preview, "button_okay");
            });
            Run(sync);

            Assert.Equal("3", newcount);
            AppointmentContainer local = ReadAppointments(PathOf("local.xml"));
            Occurence chor = local.GetTermin("chor").Occurence;
            Assert.Equal(Occurence.RepeatType.TerminWoechentlich, chor.Type);
            Assert.Equal(Occurence.Weekday.Montag | Occurence.Weekday.Mittwoch, chor.Wochentage);
            // The series ends on the last day UNTIL allows, at the event's own end time of 21:00,
            // not at the 23:59:59 given in UNTIL.
            Assert.Equal(new DateTime(2030, 12, 16, 21, 0, 0), chor.Termin.Terminende);
            Assert.Contains(new DateTime(2030, 9, 9), chor.TermineDeleted.Select(d => d.Date));
            Occurence zahltag = local.GetTermin("zahl").Occurence;
            Assert.Equal(Occurence.RepeatType.TerminMonatlich, zahltag.Type);
            // COUNT=3 gives three monthly dates, the last two months after the first, and that
            // last date becomes the series end.
            Assert.Equal(new DateTime(2030, 11, 15), zahltag.Termin.Terminende.Date);
            Appointment messe = local.GetTermin("messe");
            // The exclusive DTEND becomes an end one day earlier in the desk calendar.
            Assert.Equal(new DateTime(2030, 10, 6), messe.Occurence.Termin.Terminende);
            Assert.Equal(new[] { "Arbeit" }, messe.Kategorien);

            // Gone from the file, gone from the desk calendar; the statistics name its date.
            File.WriteAllText(ics, File.ReadAllText(ics).Replace("UID:messe", "UID:messe2"));
            // With the UID changed, the old event is gone from the file and a new one appears, so
            // the history lets this run delete the old entry locally.
            Run(sync);
            Assert.Null(ReadAppointments(PathOf("local.xml")).GetTermin("messe"));
            // Single also checks that exactly one local deletion is listed. Its text carries the
            // start date in the current culture's short date form.
            string deleted = sync.Data.SyncContainer.SyncStatistikData.LocalListDeletedEntries.Single().Text;
            Assert.Contains(new DateTime(2030, 10, 5).ToShortDateString(), deleted);
        }

        [Fact]
        public void TwoWaySyncCarriesChangesAndAsksOnAConflict()
        {
            string remote = PathOf("remote.xml");
            // The remote side starts as an empty DeskTimer XML file.
            new DeskTimerAppointmentXmlSerializer().WriteTermineSecure(remote);
            WriteAppointments(PathOf("local.xml"),
                Termin("a", "A", new DateTime(2030, 5, 1, 9, 0, 0), new DateTime(2030, 5, 1, 10, 0, 0), true),
                Termin("b", "B", new DateTime(2030, 5, 2, 9, 0, 0), new DateTime(2030, 5, 2, 10, 0, 0), true),
                Termin("c", "C", new DateTime(2030, 5, 3, 9, 0, 0), new DateTime(2030, 5, 3, 10, 0, 0), true));
            SyncEntrySettingsAppFile sync = AppEntry(remote, SyncEntryData.SyncTypeEnum.BOTH);
            Answer<SyncStatistik>(preview => Click(preview, "button_okay"));
            // The first run copies all three appointments out and sets up the history that the
            // later runs compare against.
            Run(sync);
            Assert.Equal(3, ReadAppointments(remote).Count);

            AppointmentContainer local = ReadAppointments(PathOf("local.xml"));
            // Local changes a and c and the remote side changes b and c, so only c changed on both
            // sides and causes a conflict.
            Rename(local.GetTermin("a"), "A lokal");
            Rename(local.GetTermin("c"), "C lokal");
            WriteAppointments(PathOf("local.xml"), local.Termine.ToArray());
            AppointmentContainer other = ReadAppointments(remote);
            Rename(other.GetTermin("b"), "B entfernt");
            Rename(other.GetTermin("c"), "C entfernt");
            WriteAppointments(remote, other.Termine.ToArray());

            string conflict = null;
            // The first button of the conflict dialog is pressed; the checks below show c keeping
            // its local name on both sides.
            Answer<ConflictSync>(dialog =>
            {
                conflict = dialog.Text;
                dialog.Controls.OfType<Button>().First().PerformClick();
            });
            Run(sync);

            Assert.NotNull(conflict);
            // After the run both files agree: each one-sided change went across, and c kept its
            // local version.
            foreach (AppointmentContainer side in new[] { ReadAppointments(PathOf("local.xml")), ReadAppointments(remote) })
            {
                Assert.Equal("A lokal", side.GetTermin("a").Name);
                Assert.Equal("B entfernt", side.GetTermin("b").Name);
                Assert.Equal("C lokal", side.GetTermin("c").Name);
            }

            // A deletion on one side carries over to the other.
            local = ReadAppointments(PathOf("local.xml"));
            // Removing a locally and running again deletes it on the remote side as well, since
            // the history knows it.
            local.RemoveTermin("a");
            WriteAppointments(PathOf("local.xml"), local.Termine.ToArray());
            Run(sync);
            Assert.Null(ReadAppointments(remote).GetTermin("a"));
        }

        [Fact]
        public void KeepBothAsksOnceAndLeavesBothVersionsOnEachSide()
        {
            string remote = PathOf("remote.xml");
            new DeskTimerAppointmentXmlSerializer().WriteTermineSecure(remote);
            WriteAppointments(PathOf("local.xml"), Termin("c", "C", new DateTime(2030, 5, 3, 9, 0, 0), new DateTime(2030, 5, 3, 10, 0, 0), true));
            SyncEntrySettingsAppFile sync = AppEntry(remote, SyncEntryData.SyncTypeEnum.BOTH);
            Answer<SyncStatistik>(preview => Click(preview, "button_okay"));
            Run(sync);
            AppointmentContainer local = ReadAppointments(PathOf("local.xml"));
            Rename(local.GetTermin("c"), "C lokal");
            WriteAppointments(PathOf("local.xml"), local.Termine.ToArray());
            AppointmentContainer other = ReadAppointments(remote);
            Rename(other.GetTermin("c"), "C entfernt");
            WriteAppointments(remote, other.Termine.ToArray());

            int asked = 0;
            var keepBoth = new Timer { Interval = 100 };
            // Unlike Answer, this timer keeps running through the whole sync, so a second conflict
            // dialog would also be answered and counted.
            keepBoth.Tick += delegate
            {
                ConflictSync dialog = Application.OpenForms.OfType<ConflictSync>().FirstOrDefault(f => f.Visible);
                // A dialog whose DialogResult is already set is closing; skipping it keeps one
                // dialog from being counted on more than one tick.
                if (dialog != null && dialog.DialogResult == DialogResult.None)
                {
                    asked++;
                    // The third button keeps both versions.
                    dialog.Controls.OfType<Button>().ElementAt(2).PerformClick();
                }
            };
            keepBoth.Start();
            Run(sync);
            keepBoth.Stop();

            Assert.Equal(1, asked);
            foreach (string side in new[] { PathOf("local.xml"), remote })
            {
                // Ordinal sorting puts "C entfernt" before "C lokal", because e comes before l.
                Assert.Equal(new[] { "C entfernt", "C lokal" }, ReadAppointments(side).Termine.Select(t => t.Name).OrderBy(n => n, StringComparer.Ordinal));
                // The text of each <id> element runs up to the next '<'. Two distinct ids on each
                // side show that the two versions do not share one id.
                string[] ids = File.ReadAllText(side).Split(new[] { "<id>" }, StringSplitOptions.None).Skip(1).Select(id => id.Split('<')[0]).ToArray();
                Assert.Equal(new[] { 2, 2 }, new[] { ids.Length, ids.Distinct().Count() });
            }
        }

        private static void Rename(Appointment termin, string name)
        {
            termin.Name = name;
            // Moving the change time one day later makes the next run see the entry as edited.
            termin.Geaendert = termin.Geaendert.AddDays(1);
        }

        [Fact]
        public void PreviewBlackListKeepsAnEntryOutForGood()
        {
            string ics = PathOf("liste.ics");
            string gut = "BEGIN:VEVENT\r\nUID:gut\r\nSUMMARY:Gut\r\nDTSTART:20300902T190000\r\nDTEND:20300902T210000\r\nEND:VEVENT\r\n";
            string weg = "BEGIN:VEVENT\r\nUID:weg\r\nSUMMARY:Weg\r\nDTSTART:20300903T190000\r\nDTEND:20300903T210000\r\nEND:VEVENT\r\n";
            File.WriteAllText(ics, "BEGIN:VCALENDAR\r\n" + gut + "END:VCALENDAR\r\n");
            SyncEntrySettingsAppFile sync = AppEntry(ics, SyncEntryData.SyncTypeEnum.IN);
            Answer<SyncStatistik>(preview => Click(preview, "button_okay"));
            // The first run imports only gut and gives the entry its history.
            Run(sync);

            // With a history the user asks for the preview and puts the new entry on the black list.
            File.WriteAllText(ics, "BEGIN:VCALENDAR\r\n" + gut + weg + "END:VCALENDAR\r\n");
            sync.SyncWithPreview = true;
            Answer<SyncStatistik>(preview =>
            {
                // This inner timer starts from within the preview handler and answers the info
                // list, which button_ladd opens modally on top of the preview.
                Answer<SyncStatistikInfoList>(list =>
                {
                    ListView view = list.Controls.OfType<ListView>().First();
                    view.Items.Cast<ListViewItem>().First(i => i.Text.Contains("Weg")).Selected = true;
                    // The second context menu item puts the selected Weg entry on the black list.
                    view.ContextMenuStrip.Items[1].PerformClick();
                    // The list's OK button closes the list and returns control to the Click below,
                    // so the counters are read only after the list is gone.
                    list.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                });
                Click(preview, "button_ladd");
                // With weg black-listed, nothing is left to add locally, and one entry is counted
                // in textBox_runbekannt.
                Assert.Equal("0", Count(preview, "textBox_ladd"));
                Assert.Equal("1", Count(preview, "textBox_runbekannt"));
                Click(preview, "button_okay");
            });
            Run(sync);
            Assert.Null(ReadAppointments(PathOf("local.xml")).GetTermin("weg"));

            sync.SyncWithPreview = false;
            // Appending a blank line changes the file without changing its events, so the third
            // run sees a changed file; weg must stay out with no preview shown.
            File.AppendAllText(ics, "\r\n");
            Run(sync);
            Assert.Null(ReadAppointments(PathOf("local.xml")).GetTermin("weg"));
            Assert.NotNull(ReadAppointments(PathOf("local.xml")).GetTermin("gut"));
        }

        [Fact]
        public void FilterAndCategoryRuleTakeEffectOnTheWayOut()
        {
            Appointment arzt = Termin("arzt", "Arzttermin", new DateTime(2030, 5, 6, 8, 0, 0), new DateTime(2030, 5, 6, 9, 0, 0), true);
            Appointment tagebuch = Termin("tb", "Tagebuch", new DateTime(2030, 5, 7, 8, 0, 0), new DateTime(2030, 5, 7, 9, 0, 0), true);
            // Only tagebuch is private, so the private filter keeps it out of the ics file and the
            // preview counts it as the one filtered entry.
            tagebuch.IsPrivat = true;
            WriteAppointments(PathOf("local.xml"), arzt, tagebuch);
            string ics = PathOf("aus.ics");
            new VEventConnector(null).WriteTermineSecure(ics, null);
            SyncEntrySettingsAppFile sync = AppEntry(ics, SyncEntryData.SyncTypeEnum.OUT);
            sync.Data.SyncFilter.Private = true;
            // The category rule with name arzt and value Gesundheit gives the Arzttermin event the
            // category Gesundheit on its way out.
            sync.Data.SyncModifier.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>(
                new[] { new KategorieReplaceCondition { Name = "arzt", Value = "Gesundheit" } });
            string filtered = null;
            Answer<SyncStatistik>(preview =>
            {
                filtered = Count(preview, "textBox_lfiltered");
                Click(preview, "button_okay");
            });
            Run(sync);

            Assert.Equal("1", filtered);
            Assert.Contains("CATEGORIES:Gesundheit", Event(ics, "arzt"));
            Assert.DoesNotContain("UID:tb", File.ReadAllText(ics));
        }

        [Fact]
        public void TodosGoBothWaysWithAnIcsFile()
        {
            var local = new DeskTimerTodoXmlConnector(new KategorieContainer());
            // Local priority 2 is written to the ics file as PRIORITY:8, and the file's PRIORITY:1
            // comes in as 9; each pair adds up to 10.
            local.TodoContainer.AddAufgabe(new Todo { Id = "t1", Name = "Steuer", Prioritaet = 2, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) }, true);
            local.WriteAufgabenSecure(PathOf("local.xml"));
            string ics = PathOf("aufgaben.ics");
            File.WriteAllText(ics, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:t2\r\nSUMMARY:Reifen wechseln\r\n" +
                "DUE:20301015T120000\r\nPRIORITY:1\r\nLAST-MODIFIED:20300101T120000\r\nEND:VTODO\r\nEND:VCALENDAR\r\n");
            var sync = Entry(new SyncEntrySettingsTodoFile(), SyncEntryData.SyncTypeEnum.BOTH);
            ((SyncEntryDataTodoFile)sync.Data).FilePath = ics;
            Answer<SyncStatistik>(preview => Click(preview, "button_okay"));
            Run(sync);

            Assert.Contains("SUMMARY:Steuer", File.ReadAllText(ics));
            Assert.Contains("PRIORITY:8", File.ReadAllText(ics));
            local = new DeskTimerTodoXmlConnector(new KategorieContainer());
            local.ReadAufgabenSecure(PathOf("local.xml"));
            Todo reifen = local.TodoContainer.Aufgaben.Single(t => t.Id == "t2");
            Assert.Equal("Reifen wechseln", reifen.Name);
            Assert.Equal(9, reifen.Prioritaet);
            Assert.Equal(new DateTime(2030, 10, 15, 12, 0, 0), reifen.FaelligDate);
        }

        [Fact]
        public void TimerSettingsFallBackToTheirDefaults()
        {
            var data = new SyncEntryDataAppFile();
            // BackgroundSync is on, but the startup delay is not a number and the interval is
            // empty, so both fall back to their defaults: 5 for the interval and 1 for the startup
            // delay.
            var reader = new XmlTextReader(new StringReader("<SyncEntryDataAppFile><SyncTimerData><BackgroundSync>True</BackgroundSync>" +
                "<SyncIntervallStartup>x</SyncIntervallStartup><SyncIntervall></SyncIntervall></SyncTimerData></SyncEntryDataAppFile>"));
            // Read moves the reader onto the root element before ReadFromXml takes over.
            reader.Read();
            XmlFileTransfer.ReadFromXml(data, reader);

            Assert.True(data.SyncTimerData.IsSyncIntervall);
            Assert.Equal(5, data.SyncTimerData.SyncIntervall);
            Assert.Equal(1, data.SyncTimerData.SyncIntervallStartup);
            // The next background sync lies one interval, five minutes, from when the data were
            // read; the range allows for the time that passes before this check.
            Assert.InRange(data.SyncTimerData.NextAutoSync, DateTime.Now.AddMinutes(4), DateTime.Now.AddMinutes(5));
        }

        [Fact]
        public void FixedSyncTimeSurvivesAChangeOfRegionalSettings()
        {
            var data = new SyncEntryDataAppFile();
            data.SyncTimerData.IsBackgroundSync = true;
            data.SyncTimerData.IsSyncTime = true;
            data.SyncTimerData.SyncTime = new DateTime(2030, 12, 17, 20, 15, 0);
            var text = new StringWriter();
            // The culture is changed on this thread only for this test and restored in finally, so
            // later tests on the same thread parse numbers and dates as before.
            CultureInfo old = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                // The data are written under en-US and read under de-DE, and the time of day must
                // come back unchanged, so the stored text has to read the same in both cultures.
                XmlFileTransfer.WriteToXml(data, new XmlTextWriter(text));
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var back = new SyncEntryDataAppFile();
                var reader = new XmlTextReader(new StringReader(text.ToString()));
                reader.Read();
                XmlFileTransfer.ReadFromXml(back, reader);
                Assert.Equal(new TimeSpan(20, 15, 0), back.SyncTimerData.SyncTime.TimeOfDay);

                // A file that an earlier version wrote in the current culture still loads.
                reader = new XmlTextReader(new StringReader("<SyncEntryDataAppFile><SyncTimerData><SyncTime>17.12.2030 06:45:00</SyncTime></SyncTimerData></SyncEntryDataAppFile>"));
                reader.Read();
                // The older text uses day.month.year with a 24-hour time, the form of the de-DE
                // culture that is current at this point.
                XmlFileTransfer.ReadFromXml(back, reader);
                Assert.Equal(new TimeSpan(6, 45, 0), back.SyncTimerData.SyncTime.TimeOfDay);
            }
            finally
            {
                CultureInfo.CurrentCulture = old;
            }
        }
    }
}
