/*
 * Runs the DeskTimer server sync end to end against a fresh server process on a loopback port,
 * which has its own data folder and user file. Each test builds sync entries the way the property
 * form would and calls DoSynchronization on them. Entry asks the server which other users'
 * calendars the login may see, and gives each one its own local file and history file in the
 * server folder. Because of that, Local names every file a test writes or reads. Run fails a test
 * on any logged error and hands back the status log. One theory instead serves a hand-built answer
 * over an HttpListener to check how the connector separates header lines from data.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DeskConnect;
using DeskConnect.DeskTimerServerSync;
using DeskConnect.desktimerserversync;
using DeskConnect.items.connector.desktimer;
using DeskConnect.SyncFormulare.DeskTimerServerSync;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Runs the DeskTimer server stand-in (built beside the tests) on a free loopback port with the
    /// users anna (password "geheim") and bernd ("passwort").
    /// </summary>
    internal sealed class DTServerStandIn : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder, named from a Guid in its 32-digit form without
        /// dashes, so the user file and stored calendars of one test never meet another's; Dispose
        /// deletes the folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "dtserver-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        private readonly Process _server;

        /// <summary>
        /// The folder must exist before Grants writes users.txt into it. The port is picked before
        /// the process starts because it goes on the command line, together with the quoted folder
        /// and this process's id.
        /// </summary>
        public DTServerStandIn(params string[] grants)
        {
            Directory.CreateDirectory(Dir);
            // The connector keeps its transfer files in the DeskConnect base folder.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DeskTimer"));
            Grants(grants);
            Port = UrlTestKit.FreePort();
            // The server ends with the test process, even when that does not get to Dispose.
            _server = UrlTestKit.StartStandIn("DeskTimerServer.exe", Port, "\"" + Dir + "\" " + Process.GetCurrentProcess().Id);
        }

        /// <summary>Replaces the users' grants ("login owner apptRights filter todoRights").</summary>
        public void Grants(params string[] grants)
        {
            // The whole file is rewritten on each call: two user lines with the password hashes,
            // then one grant line per argument. A call with fewer grants therefore takes the
            // missing ones away.
            File.WriteAllLines(Path.Combine(Dir, "users.txt"), new[] { "user anna " + Md5("geheim"), "user bernd " + Md5("passwort") }
                .Concat(grants.Select(g => "grant " + g)));
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the password wrapped in fixed text before and after it, and
        /// returns the 16 hash bytes as 32 lower-case hex digits.
        /// </summary>
        private static string Md5(string password)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("DT" + password + "SERVER"));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        public void Dispose()
        {
            // Kill is only called on a live process. The wait, capped at five seconds, gives the
            // process time to end before its folder is deleted with everything in it.
            if (!_server.HasExited)
                _server.Kill();
            _server.WaitForExit(5000);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// The server tests share the connector's transfer files and open forms, so nothing else runs
    /// beside them.
    /// </summary>
    [CollectionDefinition("DeskConnect DTServer", DisableParallelization = true)]
    public class DTServerCollection
    {
    }

    /// <summary>
    /// Joining this collection keeps these tests from running beside each other, as the definition
    /// above sets.
    /// </summary>
    [Collection("DeskConnect DTServer")]
    public class DTServerSyncTests : IDisposable
    {
        private readonly DTServerStandIn _server = new DTServerStandIn(
            "anna anna ReadWrite alle ReadWrite", "anna bernd ReadAll alle ReadAll",
            "bernd bernd ReadWrite alle ReadWrite", "bernd anna ReadWrite alle ReadAll");

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// For example, Local("anna", "bernd-termine") is client-anna-bernd-termine.xml in the
        /// server folder, so Dispose clears the client files too.
        /// </summary>
        private string Local(string login, string name)
        {
            return Path.Combine(_server.Dir, "client-" + login + "-" + name + ".xml");
        }

        /// <summary>
        /// A server entry as the property form leaves it: the login's own calendar plus every other
        /// user the server offers, each with its own local files and (empty) history.
        /// </summary>
        private SyncronizeLogicDtServer Entry(string login, string password)
        {
            var sync = new SyncronizeLogicDtServer();
            var data = (SyncEntryDataDTServer)sync.Data;
            data.Name = "Server";
            data.URL = "127.0.0.1";
            data.Port = _server.Port.ToString();
            data.User = login;
            data.Password = password;
            data.SyncSource = "keine";
            Paths(data.SyncTypes.AppointmentSyncType, login, "termine");
            Paths(data.SyncTypes.TodoSyncType, login, "aufgaben");
            var connect = new DeskTimerServerConnect(data, null);
            if (connect.GetAvailableUsers())
            {
                foreach (DTServerUser user in connect.Users.Where(u => u.Name != login))
                {
                    // The ?? takes whichever sync type the offered user has set. The suffix is
                    // -termine for a DTServerAppUser and -aufgaben for any other user, so for
                    // bernd, anna's appointments land in client-bernd-anna-termine.xml.
                    Paths(user.SyncTypes.AppointmentSyncType ?? user.SyncTypes.TodoSyncType, login, user.Name + (user is DTServerAppUser ? "-termine" : "-aufgaben"));
                    data.Users.AddLast(user);
                }
            }
            return sync;
        }

        private void Paths(SyncTypeData type, string login, string name)
        {
            // The id joins login and name, for example anna-termine, so each file pair of an entry
            // has its own id.
            type.Id = login + "-" + name;
            type.LocalFilePath = Local(login, name);
            type.SyncHistoryPath = Local(login, name + "-sync");
            // An empty history is a first sync without the preview dialog.
            File.WriteAllText(type.SyncHistoryPath, "");
        }

        private void WriteAppointments(string path, params string[] names)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            for (int i = 0; i < names.Length; i++)
            {
                // Id and Name are the same text, so the names passed in one call must differ. The
                // i-th appointment is a one-hour slot from nine on day 10 + i of the month, so the
                // entries never overlap.
                var termin = new Appointment { Id = names[i], Name = names[i], Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
                termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
                termin.Occurence.Termin.Terminstart = new DateTime(2030, 5, 10 + i, 9, 0, 0);
                termin.Occurence.Termin.Terminende = new DateTime(2030, 5, 10 + i, 10, 0, 0);
                connector.AppointmentContainer.AddTermin(termin, true);
            }
            connector.WriteTermineSecure(path);
        }

        private static string[] Appointments(string path)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            connector.ReadTermineSecure(path);
            // Names come back sorted, so the assertions do not depend on the order the container
            // or the server keeps.
            return connector.AppointmentContainer.Termine.Select(t => t.Name).OrderBy(n => n).ToArray();
        }

        private void WriteTodo(string path, string name)
        {
            var connector = new DeskTimerTodoXmlConnector(new KategorieContainer());
            connector.TodoContainer.AddAufgabe(new Todo { Id = name, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) }, true);
            connector.WriteAufgabenSecure(path);
        }

        private static string[] Todos(string path)
        {
            var connector = new DeskTimerTodoXmlConnector(new KategorieContainer());
            connector.ReadAufgabenSecure(path);
            return connector.TodoContainer.Aufgaben.Select(t => t.Name).ToArray();
        }

        private static string Run(SyncronizeLogicDtServer sync)
        {
            // A sync that logs any error fails the test here, with the error text shown as the
            // difference. Otherwise the status log is returned so tests can check its messages.
            sync.DoSynchronization();
            Assert.Equal("", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            return sync.Data.SyncContainer.ProgressStatusBuffer.ToString();
        }

        [Fact]
        public void SyncUploadsDeskCalendarAndSecondClientReceivesIt()
        {
            WriteAppointments(Local("anna", "termine"), "Zahnarzt", "Projekttreffen");
            WriteTodo(Local("anna", "aufgaben"), "Steuererklärung");
            WriteAppointments(Local("bernd", "termine"), "Kundentermin");

            // Bernd syncs first and uploads his appointment. Anna then uploads hers and receives
            // bernd's. Bernd's second run, with the same entry and history, fetches what anna
            // sent; without that last run bernd's copies of anna's files would lack her data.
            SyncronizeLogicDtServer bernd = Entry("bernd", "passwort");
            Run(bernd);
            Run(Entry("anna", "geheim"));
            Run(bernd);

            Assert.Equal(new[] { "Kundentermin" }, Appointments(Local("anna", "bernd-termine")));
            Assert.Equal(new[] { "Projekttreffen", "Zahnarzt" }, Appointments(Local("bernd", "anna-termine")));
            Assert.Equal(new[] { "Steuererklärung" }, Todos(Local("bernd", "anna-aufgaben")));
        }

        [Fact]
        public void UnchangedSidesAreReportedAsNotChanged()
        {
            WriteAppointments(Local("anna", "termine"), "Zahnarzt");
            WriteTodo(Local("anna", "aufgaben"), "Steuererklärung");
            SyncronizeLogicDtServer anna = Entry("anna", "geheim");
            Run(anna);

            string log = Run(anna);

            Assert.Contains("Die Termine haben sich auf beiden Seiten nicht geändert.", log);
            Assert.Contains("Die Aufgaben haben sich auf beiden Seiten nicht geändert.", log);
        }

        [Theory]
        [InlineData(1100)]
        [InlineData(995)]
        public void AnswerLinesAndDataAreSplitWhereverAReadEnds(int dataStart)
        {
            // The connector reads 1000 bytes at a time: the data begin after the first read, or across its end.
            string head = "STATUS=OKAY\r\nLENGTH=79\r\n";
            string xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><DeskTimer version=\"2.3\"></DeskTimer>";
            // The two header lines take 24 characters, and "INFO=" plus the closing line break
            // take 7 more. Padding with dataStart − 31 x characters therefore puts the XML at byte
            // dataStart. With 1100, the first read ends inside the INFO line; with 995, it already
            // holds the first five bytes of the XML. ISO-8859-1 uses one byte per character, so
            // characters and bytes agree.
            byte[] answer = Encoding.GetEncoding("ISO-8859-1").GetBytes(head + "INFO=" + new string('x', dataStart - head.Length - 7) + "\r\n" + xml);
            string prefix;
            // The listener answers every request with these bytes, and the out prefix carries the
            // port it listens on.
            using (HttpListener listener = UrlTestKit.Http(out prefix, c => UrlTestKit.Answer(c, answer)))
            {
                var data = new SyncEntryDataDTServer { URL = "127.0.0.1", Port = new Uri(prefix).Port.ToString(), User = "anna", Password = "geheim" };
                // DestPath lies in the server folder, so Dispose removes the written file.
                var connect = new DeskTimerServerConnect(data, null) { DestPath = Path.Combine(_server.Dir, "antwort.xml") };

                Assert.True(connect.ReadTermine());
                Assert.Equal("OKAY", connect.Status);
                // The file must hold exactly the XML, with no header bytes from the read that
                // crossed into it.
                Assert.Equal(xml, File.ReadAllText(connect.DestPath));
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            WriteAppointments(Local("anna", "termine"), "Zahnarzt");

            SyncronizeLogicDtServer anna = Entry("anna", "falsch");
            // DoSynchronization is called directly rather than through Run, because an error is
            // expected here.
            anna.DoSynchronization();

            Assert.True(anna.Data.SyncContainer.HasError);
            Assert.Contains("Zugriff verweigert", anna.Data.SyncContainer.ProgressErrorBuffer.ToString());
            // After the refused login, no appointment file is stored for anna in the server's
            // folder.
            Assert.False(File.Exists(Path.Combine(_server.Dir, "anna", "termine.xml")));
        }

        [Fact]
        public void RefusedUploadShowsTheServerStatus()
        {
            SyncronizeLogicDtServer bernd = Entry("bernd", "passwort");
            // This first run happens while bernd may still write anna's appointments, so the entry
            // includes her calendar.
            Run(bernd);
            // The server takes the write right away after the entry was set up.
            _server.Grants("bernd bernd ReadWrite alle ReadWrite", "bernd anna ReadAll alle ReadAll");
            // A local change in bernd's copy of anna's appointments makes the next run try to
            // upload it, which the reduced grants refuse.
            WriteAppointments(Local("bernd", "anna-termine"), "Fremdtermin");

            bernd.DoSynchronization();

            Assert.Contains("Die Termine konnten nicht übertragen werden: Zugriff verweigert", bernd.Data.SyncContainer.ProgressErrorBuffer.ToString());
        }

        [Fact]
        public void ReadOnlyTodoUserOnlyReceives()
        {
            WriteTodo(Local("bernd", "aufgaben"), "Angebot schreiben");
            Run(Entry("bernd", "passwort"));
            SyncronizeLogicDtServer anna = Entry("anna", "geheim");
            WriteTodo(Local("anna", "bernd-aufgaben"), "Eigene Notiz");

            Run(anna);

            Assert.Equal(new[] { "Angebot schreiben" }, Todos(Local("anna", "bernd-aufgaben")));
        }
    }
}
