using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.Library
{
    public class AppointmentSerializerTests
    {
        /// <summary>
        /// A fixed stamp for creation, change and net date, so round-tripped values compare
        /// exactly.
        /// </summary>
        private static readonly DateTime Stamp = new DateTime(2024, 1, 2, 8, 15, 0);

        /// <summary>
        /// Runs the action under de-DE and restores the previous culture even on failure. The files
        /// use German dates such as "01.01.2024", so writing and reading need the same culture.
        /// </summary>
        private static T InGerman<T>(Func<T> action)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { return action(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        private static Appointment Create(string id, Occurence.RepeatType type, DateTime start, DateTime end)
        {
            Appointment appointment = new Appointment { Id = id, Name = "Termin " + id, Erstellt = Stamp, Geaendert = Stamp.AddHours(1) };
            appointment.Occurence.Type = type;
            appointment.Occurence.Termin.Terminstart = start;
            appointment.Occurence.Termin.Terminende = end;
            return appointment;
        }

        private static byte[] Write(DeskTimerAppointmentXmlSerializer serializer, params Appointment[] termine)
        {
            return InGerman(() =>
            {
                MemoryStream stream = new MemoryStream();
                // The 3 and the stamp come back on reading as Netlength and Netdate.
                serializer.WriteTermine(stream, termine.ToList(), 3, Stamp);
                return stream.ToArray();
            });
        }

        private static AppointmentContainer Read(byte[] data)
        {
            return InGerman(() =>
            {
                // Categories named in the file are registered in this category container while
                // reading.
                AppointmentContainer container = new AppointmentContainer(new KategorieContainer());
                // Every read in these tests is expected to return false.
                Assert.False(new DeskTimerAppointmentXmlSerializer().ReadTermine(new MemoryStream(data), container));
                return container;
            });
        }

        private static AppointmentContainer RoundTrip(params Appointment[] termine)
        {
            return Read(Write(new DeskTimerAppointmentXmlSerializer(), termine));
        }

        [Fact]
        public void OneOffRoundTripWithAlarmTodoCategoriesAndEndDay()
        {
            Appointment a = Create("1", Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 5, 10, 9, 0, 0), new DateTime(2024, 5, 12, 17, 30, 0));
            a.Occurence.Termin.HasUhrzeitVon = true;
            a.Occurence.Termin.HasUhrzeitBis = true;
            a.Occurence.Termin.AlarmUhrzeit = new DateTime(2024, 5, 10, 8, 30, 0);
            a.Occurence.Termin.HasAlarmUhrzeit = true;
            a.Occurence.Termin.HasReminder = true;
            a.Occurence.Termin.RemindTagevorher = 2;
            a.AlarmWavFile = "ding.wav";
            a.ShowAlarmMessage = false;
            a.Kategorien.Add("Arbeit");
            a.Kategorien.Add("Reise");
            a.Aufgabe.Name = "Koffer";
            a.Aufgabe.Bemerkung = "packen";
            a.Aufgabe.Prioritaet = 2;
            a.EmailAktiv = true;
            a.EmailTo = "a@example.org";
            a.EmailSubject = "Betreff";
            a.EmailText = "Text";
            a.Bemerkung = "Anmerkung";
            a.IsPrivat = true;
            a.IsArbeitsfrei = true;
            a.ShowInHeute = false;

            AppointmentContainer container = RoundTrip(a);
            Appointment b = container.GetTermin("1");
            Assert.Equal(Occurence.RepeatType.TerminEinmalig, b.Occurence.Type);
            // Fields are compared as one array, so a failure shows all of them at once.
            Assert.Equal(new object[] { a.Name, a.Erstellt, a.Geaendert, a.Occurence.Termin.Terminstart, a.Occurence.Termin.Terminende, true, a.Occurence.Termin.AlarmUhrzeit, 2, "ding.wav", false },
                new object[] { b.Name, b.Erstellt, b.Geaendert, b.Occurence.Termin.Terminstart, b.Occurence.Termin.Terminende, b.Occurence.Termin.HasUhrzeitBis, b.Occurence.Termin.AlarmUhrzeit, b.Occurence.Termin.RemindTagevorher, b.AlarmWavFile, b.ShowAlarmMessage });
            Assert.Equal(new[] { "Arbeit", "Reise" }, b.Kategorien);
            Assert.NotNull(container.KategorieContainer.GetKategorie("Reise"));
            Assert.Equal(new object[] { "Koffer", "packen", 2 }, new object[] { b.Aufgabe.Name, b.Aufgabe.Bemerkung, b.Aufgabe.Prioritaet });
            // ShowInVorschau is never set on the original and still reads back as true.
            Assert.Equal(new object[] { true, "a@example.org", "Betreff", "Text", "Anmerkung", true, true, false, true },
                new object[] { b.EmailAktiv, b.EmailTo, b.EmailSubject, b.EmailText, b.Bemerkung, b.IsPrivat, b.IsArbeitsfrei, b.ShowInHeute, b.ShowInVorschau });
        }

        [Fact]
        public void SeriesRoundTripWithDeletedAndMovedDates()
        {
            DateTime end = new DateTime(2024, 12, 31);
            Appointment daily = Create("d", Occurence.RepeatType.TerminTaeglich, new DateTime(2024, 1, 1, 9, 0, 0), end);
            daily.Occurence.Termin.HasUhrzeitVon = true;
            daily.Occurence.Intervall = 2;
            daily.Occurence.AddTerminDeleted(new DateTime(2024, 1, 3));
            daily.Occurence.AddTerminMoved(new AppointmentDate { Originaldate = new DateTime(2024, 1, 5), Terminstart = new DateTime(2024, 1, 6, 10, 0, 0), HasUhrzeitVon = true });
            Appointment weekly = Create("w", Occurence.RepeatType.TerminWoechentlich, new DateTime(2024, 1, 1), end);
            weekly.Occurence.Wochentage = Occurence.Weekday.Montag | Occurence.Weekday.Freitag;
            Appointment monthly = Create("m", Occurence.RepeatType.TerminMonatlich, new DateTime(2024, 1, 15), end);
            Appointment yearly = Create("y", Occurence.RepeatType.TerminJaehrlich, new DateTime(2024, 3, 1), end);
            yearly.Occurence.Intervall = 3;

            AppointmentContainer container = RoundTrip(daily, weekly, monthly, yearly);
            Assert.Equal(3, container.Netlength);
            Assert.Equal(Stamp, container.Netdate);
            foreach (Appointment a in new[] { daily, weekly, monthly, yearly })
            {
                Appointment b = container.GetTermin(a.Id);
                // Series end dates come back without their time, so only the original's date part
                // is expected.
                Assert.Equal(new object[] { a.Occurence.Type, a.Occurence.Termin.Terminstart, a.Occurence.Termin.Terminende.Date, a.Occurence.Intervall },
                    new object[] { b.Occurence.Type, b.Occurence.Termin.Terminstart, b.Occurence.Termin.Terminende, b.Occurence.Intervall });
            }
            Occurence read = container.GetTermin("d").Occurence;
            Assert.Equal(new[] { new DateTime(2024, 1, 3) }, read.TermineDeleted);
            AppointmentDate moved = read.TermineMoved.Single();
            Assert.Equal(new object[] { new DateTime(2024, 1, 5), new DateTime(2024, 1, 6, 10, 0, 0), true }, new object[] { moved.Originaldate, moved.Terminstart, moved.HasUhrzeitVon });
            // The moved date from 4 January comes back with its own 10:00 time.
            Assert.Equal(new DateTime(2024, 1, 6, 10, 0, 0), read.FindNextOccurence(new DateTime(2024, 1, 4)));
            Assert.Equal(Occurence.Weekday.Montag | Occurence.Weekday.Freitag, container.GetTermin("w").Occurence.Wochentage);
        }

        [Fact]
        public void MonthlySpecialKeepsItsTypeAndWeekNumber()
        {
            Appointment last = Create("l", Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2024, 1, 28), new DateTime(2024, 12, 31));
            last.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;
            last.Occurence.MonatSpecialWochennummer = -1;
            Appointment first = Create("f", Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            first.Occurence.MonatSpecialWochentag = Occurence.Weekday.Montag;
            // The first (0), fourth (3) and last (-1) week numbers must all survive the round
            // trip.
            first.Occurence.MonatSpecialWochennummer = 0;
            Appointment fourth = Create("v", Occurence.RepeatType.TerminMonatlichSpecial, new DateTime(2024, 1, 26), new DateTime(2024, 12, 31));
            fourth.Occurence.MonatSpecialWochentag = Occurence.Weekday.Freitag;
            fourth.Occurence.MonatSpecialWochennummer = 3;

            AppointmentContainer container = RoundTrip(last, first, fourth);
            foreach (Appointment a in new[] { last, first, fourth })
            {
                Occurence b = container.GetTermin(a.Id).Occurence;
                Assert.Equal(new object[] { Occurence.RepeatType.TerminMonatlichSpecial, a.Occurence.MonatSpecialWochentag, a.Occurence.MonatSpecialWochennummer },
                    new object[] { b.Type, b.MonatSpecialWochentag, b.MonatSpecialWochennummer });
            }
        }

        [Fact]
        public void ListRoundTripAndEmptyListIsWritten()
        {
            Appointment list = Create("t", Occurence.RepeatType.TerminEinmaligListe, new DateTime(2024, 3, 2), new DateTime(2024, 3, 2));
            list.Occurence.AddTerminToList(new AppointmentDate { Terminstart = new DateTime(2024, 3, 2, 14, 0, 0), Terminende = new DateTime(2024, 3, 2, 15, 30, 0), HasUhrzeitVon = true, HasUhrzeitBis = true, Name = "Probe", Ort = "Saal", Status = AppointmentDate.Erledigt });
            list.Occurence.AddTerminToList(new AppointmentDate { Terminstart = new DateTime(2024, 3, 5) });
            Appointment empty = Create("e", Occurence.RepeatType.TerminEinmaligListe, new DateTime(2024, 3, 2), new DateTime(2024, 3, 2));

            AppointmentContainer container = RoundTrip(list, empty);
            List<AppointmentDate> entries = container.GetTermin("t").Occurence.TerminListe.ToList();
            Assert.Equal(2, entries.Count);
            Assert.Equal(new object[] { new DateTime(2024, 3, 2, 14, 0, 0), new DateTime(2024, 3, 2, 15, 30, 0), "Probe", "Saal", AppointmentDate.Erledigt },
                new object[] { entries[0].Terminstart, entries[0].Terminende, entries[0].Name, entries[0].Ort, entries[0].Status });
            Assert.Equal(new DateTime(2024, 3, 5), entries[1].Terminstart);
            // A list series with no entries reads back with a null list, not an empty one.
            Assert.Null(container.GetTermin("e").Occurence.TerminListe);
        }

        [Fact]
        public void EmptyErweitertAndWochentageDoNotSwallowTheFollowingAppointments()
        {
            Appointment plain = Create("p", Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 2, 1), new DateTime(2024, 2, 1));
            // With both flags off, the writer emits an empty <erweitert /> element. Reading must
            // not consume the next appointment, so both must be found.
            plain.ShowInHeute = false;
            plain.ShowInVorschau = false;
            Appointment next = Create("n", Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 2, 2), new DateTime(2024, 2, 2));
            byte[] data = Write(new DeskTimerAppointmentXmlSerializer(), plain, next);
            Assert.Contains("<erweitert />", Encoding.UTF8.GetString(data));
            Assert.Equal(2, Read(data).Count);

            // A hand-written file with empty Wochentage and erweitert elements. Reading it must
            // still yield the following one-off.
            string xml = "<DeskTimer version=\"2.6\"><woechentlich><id>w</id><Starttermin>01.01.2024</Starttermin><Endtermin>31.12.2024</Endtermin>"
                + "<Wochentage /><erweitert /></woechentlich><einmalig><id>x</id><Starttermin>03.01.2024</Starttermin></einmalig></DeskTimer>";
            AppointmentContainer container = Read(Encoding.UTF8.GetBytes(xml));
            // An empty Wochentage element reads back as Monday.
            Assert.Equal(Occurence.Weekday.Montag, container.GetTermin("w").Occurence.Wochentage);
            Assert.Equal(new DateTime(2024, 1, 3), container.GetTermin("x").Occurence.Termin.Terminstart);
        }

        [Fact]
        public void EuroSurvivesIso88591()
        {
            Appointment a = Create("1", Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 5, 10), new DateTime(2024, 5, 10));
            // The euro sign is not part of ISO-8859-1, yet it must come back intact from a file
            // written in that encoding.
            a.Name = "Miete 500 €";
            a.Bemerkung = "€ bar";
            byte[] data = Write(new DeskTimerAppointmentXmlSerializer(Encoding.GetEncoding("ISO-8859-1")), a);
            // The XML declaration is plain ASCII, so the declared encoding can be checked this
            // way.
            Assert.Contains("encoding=\"iso-8859-1\"", Encoding.ASCII.GetString(data));
            Appointment b = Read(data).GetTermin("1");
            Assert.Equal(new[] { "Miete 500 €", "€ bar" }, new[] { b.Name, b.Bemerkung });
        }

        [Fact]
        public void SecureWritesAnEmptyFileAndAChosenList()
        {
            string folder = Path.Combine(Path.GetTempPath(), "apptser-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "termine.xml");
            try
            {
                DeskTimerAppointmentXmlSerializer serializer = new DeskTimerAppointmentXmlSerializer();
                // The folder does not exist yet, so this call has to create it. Without a list,
                // the file holds no appointments.
                Assert.True(InGerman(() => serializer.WriteTermineSecure(file)));
                Assert.Equal(0, Read(File.ReadAllBytes(file)).Count);

                Appointment a = Create("1", Occurence.RepeatType.TerminEinmalig, new DateTime(2024, 5, 10), new DateTime(2024, 5, 10));
                Assert.True(InGerman(() => serializer.WriteTermineSecure(file, new List<Appointment> { a }, 9, Stamp)));
                AppointmentContainer container = Read(File.ReadAllBytes(file));
                // The 9 and the stamp passed in are returned as Netlength and Netdate.
                Assert.Equal(new object[] { 1, 9, Stamp }, new object[] { container.Count, container.Netlength, container.Netdate });
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TodoFileDamagedPartWayIsReadFromItsBackupOnce()
        {
            string folder = Path.Combine(Path.GetTempPath(), "todoser-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "aufgaben.xml");
            try
            {
                DeskTimerTodoXmlSerializer serializer = new DeskTimerTodoXmlSerializer();
                TodoContainer todos = new TodoContainer(new KategorieContainer());
                todos.AddAufgabe(new Todo { Id = "1", Name = "Reifen" }, false);
                todos.AddAufgabe(new Todo { Id = "2", Name = "Steuer" }, false);
                // The file is written twice. The read below is then expected to fall back on an
                // earlier copy holding both entries.
                Assert.True(serializer.WriteAufgabenSecure(file, todos) && serializer.WriteAufgabenSecure(file, todos));
                string text = File.ReadAllText(file);
                // Putting "x" into the last priority value spoils the file after its first
                // entries, so a read fails part way.
                File.WriteAllText(file, text.Insert(text.LastIndexOf("<Priorität>") + "<Priorität>".Length, "x"));

                TodoContainer read = new TodoContainer(new KategorieContainer());
                Assert.Null(serializer.ReadAufgabenSecure(file, read));
                Assert.Equal(new[] { "1 Reifen", "2 Steuer" }, read.Aufgaben.Select(todo => todo.Id + " " + todo.Name));
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
