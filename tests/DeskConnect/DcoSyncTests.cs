using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DeskConnect;
using DeskConnect.items.connector.desktimer;
using DeskConnect.SyncFormulare.DeskConnectOnline;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Runs the DeskConnect Online stand-in (built beside the tests) on a free loopback port with
    /// the account anna / "geheim", and points DeskConnect's setting and base folder at it.
    /// </summary>
    internal sealed class DcoStandIn : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "dco-" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;
        private readonly IDisposable _basePath;
        private readonly object _oldLink = UrlTestKit.Get("DeskConnectLink");

        public DcoStandIn()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "server"));
            // The accounts file holds the user name and the password's MD5 as lowercase hex: 16
            // bytes give 32 characters. A login with "geheim" matches and "falsch" does not.
            string md5 = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("geheim")).Select(b => b.ToString("x2")));
            File.WriteAllText(Path.Combine(Dir, "server", "accounts.txt"), "anna " + md5 + "\n");
            int port = UrlTestKit.FreePort();
            // Quoted because the temp path may contain spaces.
            _server = UrlTestKit.StartStandIn("DeskConnectOnline.exe", port, "\"" + Path.Combine(Dir, "server") + "\"");
            _basePath = UrlTestKit.UseBasePath(Dir);
            UrlTestKit.Set("DeskConnectLink", "http://127.0.0.1:" + port + "/sync");
        }

        /// <summary>The file the server keeps for anna's calendar (termine) or todo list (aufgaben).</summary>
        public string Stored(string kind, string name)
        {
            // For example, Stored("termine", "Familie") is <Dir>\server\anna\termine\Familie.xml.
            return Path.Combine(Dir, "server", "anna", kind, name + ".xml");
        }

        public void Dispose()
        {
            UrlTestKit.Set("DeskConnectLink", _oldLink);
            _basePath.Dispose();
            // Checked first so Kill is not called on a process that has already ended.
            if (!_server.HasExited)
                _server.Kill();
            // Wait before deleting the folder, because the server may still hold files in it.
            _server.WaitForExit(5000);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// The tests change the global DeskConnectLink setting, so they share a collection and xUnit
    /// runs them one after another.
    /// </summary>
    [Collection("DeskConnect URL")]
    public class DcoSyncTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own server process, folder
        /// and history.
        /// </summary>
        private readonly DcoStandIn _server = new DcoStandIn();

        public void Dispose()
        {
            _server.Dispose();
        }

        private string Local
        {
            get { return Path.Combine(_server.Dir, "local.xml"); }
        }

        /// <summary>A two-way entry on its own local file, with an empty history (no preview).</summary>
        private T Entry<T>(T sync) where T : SyncEntrySettings
        {
            SyncEntryData data = sync.Data;
            data.Name = "Online";
            data.SyncType = SyncEntryData.SyncTypeEnum.BOTH;
            // Only the sync type that matches the entry kind is set; the other is null.
            SyncTypeData type = data.SyncTypes.AppointmentSyncType ?? data.SyncTypes.TodoSyncType;
            type.Id = "dco1";
            type.LocalFilePath = Local;
            type.SyncHistoryPath = Path.Combine(_server.Dir, "dco1.sync");
            // An empty history file means the first run shows no preview, so these tests install
            // no preview answerer.
            File.WriteAllText(type.SyncHistoryPath, "");
            data.SyncSource = type.Id;
            return sync;
        }

        private SyncEntrySettingsAppDco AppEntry(string password)
        {
            var sync = Entry(new SyncEntrySettingsAppDco());
            var data = (SyncEntryDataAppDco)sync.Data;
            data.User = "anna";
            data.Password = password;
            data.CalendarName = "Familie";
            return sync;
        }

        private static void WriteAppointments(string path, params string[] names)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            if (File.Exists(path))
                connector.ReadTermineSecure(path);
            foreach (string name in names)
            {
                var termin = new Appointment { Id = name, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
                termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
                termin.Occurence.Termin.Terminstart = new DateTime(2030, 5, 10, 9, 0, 0);
                termin.Occurence.Termin.Terminende = new DateTime(2030, 5, 10, 10, 0, 0);
                connector.AppointmentContainer.AddTermin(termin, true);
            }
            connector.WriteTermineSecure(path);
        }

        private static string[] Appointments(string path)
        {
            var connector = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            connector.ReadTermineSecure(path);
            return connector.AppointmentContainer.Termine.Select(t => t.Name).OrderBy(n => n).ToArray();
        }

        private static void WriteTodos(string path, params string[] names)
        {
            var connector = new DeskTimerTodoXmlConnector(new KategorieContainer());
            foreach (string name in names)
                connector.TodoContainer.AddAufgabe(new Todo { Id = name, Name = name, Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) }, true);
            connector.WriteAufgabenSecure(path);
        }

        private static string[] Todos(string path)
        {
            var connector = new DeskTimerTodoXmlConnector(new KategorieContainer());
            connector.ReadAufgabenSecure(path);
            return connector.TodoContainer.Aufgaben.Select(t => t.Name).OrderBy(n => n).ToArray();
        }

        private static void Run(SyncEntrySettings sync)
        {
            sync.DoSynchronization();
            // The error buffer's text becomes the failure message.
            Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
        }

        [Fact]
        public void AppointmentsGoOutToTheCalendarAndAServerChangeComesBack()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_server.Stored("termine", "Familie")));
            // With no names this writes an empty calendar. The file must exist, or the sync stops,
            // as MissingCalendarStopsTheSync shows.
            WriteAppointments(_server.Stored("termine", "Familie"));
            WriteAppointments(Local, "Zahnarzt", "Projekttreffen");
            SyncEntrySettingsAppDco sync = AppEntry("geheim");

            Run(sync);
            Assert.Equal(new[] { "Projekttreffen", "Zahnarzt" }, Appointments(_server.Stored("termine", "Familie")));

            // Another client's upload.
            WriteAppointments(_server.Stored("termine", "Familie"), "Elternabend");
            Run(sync);
            Assert.Equal(new[] { "Elternabend", "Projekttreffen", "Zahnarzt" }, Appointments(Local));
        }

        [Fact]
        public void TodosAreMergedWithTheServerList()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_server.Stored("aufgaben", "Haushalt")));
            WriteTodos(_server.Stored("aufgaben", "Haushalt"), "Fenster putzen");
            WriteTodos(Local, "Einkaufen");
            var sync = Entry(new SyncEntrySettingsTodoDco());
            var data = (SyncEntryDataTodoDco)sync.Data;
            data.User = "anna";
            data.Password = "geheim";
            data.CalendarName = "Haushalt";

            Run(sync);

            Assert.Equal(new[] { "Einkaufen", "Fenster putzen" }, Todos(Local));
            Assert.Equal(new[] { "Einkaufen", "Fenster putzen" }, Todos(_server.Stored("aufgaben", "Haushalt")));

            // The list is gone from the server. Created anew (Yes), it gets the local todos and none is deleted.
            File.Delete(_server.Stored("aufgaben", "Haushalt"));
            var yes = new System.Windows.Forms.Timer { Interval = 100 };
            yes.Tick += delegate
            {
                // Matched by type name because the message box form type is not referenced here.
                // The timer ticks on the test thread inside the box's modal loop.
                var box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box != null)
                {
                    // Stop before clicking so the accept button is pressed only once.
                    yes.Stop();
                    ((System.Windows.Forms.Button)box.AcceptButton).PerformClick();
                }
            };
            yes.Start();
            Run(sync);
            // Stop also covers the case where no box appeared.
            yes.Stop();
            Assert.Equal(new[] { "Einkaufen", "Fenster putzen" }, Todos(Local));
            Assert.Equal(new[] { "Einkaufen", "Fenster putzen" }, Todos(_server.Stored("aufgaben", "Haushalt")));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            WriteAppointments(Local, "Zahnarzt");
            SyncEntrySettingsAppDco sync = AppEntry("falsch");

            // Called directly rather than through Run because an error is expected here.
            sync.DoSynchronization();

            Assert.True(sync.Data.SyncContainer.HasError);
            Assert.Contains("Anmeldung am DeskConnect-Online fehlgeschlagen: failed", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            // A refused login must not upload anything.
            Assert.False(File.Exists(_server.Stored("termine", "Familie")));
        }

        [Fact]
        public void MissingCalendarStopsTheSync()
        {
            // No calendar folder is created on the server, so "Familie" is missing there.
            WriteAppointments(Local, "Zahnarzt");
            SyncEntrySettingsAppDco sync = AppEntry("geheim");

            sync.DoSynchronization();

            Assert.Contains("Der Kalender \"Familie\" wurde auf dem Server nicht gefunden.", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            // The local file stays as it was when the sync stops.
            Assert.Equal(new[] { "Zahnarzt" }, Appointments(Local));
        }
    }
}
