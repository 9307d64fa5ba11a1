using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using DeskConnect;
using DeskConnect.SyncFormulare.filesync;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Starts DeskConnect.exe as a user would, each test with its own home folder, and looks at
    /// what the verbs do and what the program leaves in its configuration file.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh home folder, so the program reads and writes only this test's
        /// configuration. Dispose deletes the folder again.
        /// </summary>
        private readonly string _home = Path.Combine(Path.GetTempPath(), "dc-start-" + Guid.NewGuid().ToString("N"));
        private readonly List<Process> _started = new List<Process>();

        private string BasePath
        {
            get { return Path.Combine(_home, ".config", "DeskTimer"); }
        }

        private string ConfigPath
        {
            get { return Path.Combine(BasePath, "DeskConnect.xml"); }
        }

        public void Dispose()
        {
            // Instances still running are killed before the folder goes, so none keeps its files
            // open or writes there after deletion.
            foreach (Process p in _started)
            {
                if (!p.HasExited)
                    p.Kill();
            }
            if (Directory.Exists(_home))
                Directory.Delete(_home, true);
        }

        private static string Entry(string name, bool dtchange, bool isdefault)
        {
            // Booleans concatenate as "True" or "False", which is the form the assertions below
            // look for in the saved file.
            return "<SyncEntryDataAppFile><Name>" + name + "</Name><SyncTimerData><SyncDeskTimerChange>" + dtchange +
                   "</SyncDeskTimerChange><DefaultSync>" + isdefault + "</DefaultSync></SyncTimerData></SyncEntryDataAppFile>";
        }

        private void WriteConfig(bool offline, params string[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, "<DeskConnectConfiguration version=\"1.0\"><offlinemodusaktiv>" + offline +
                "</offlinemodusaktiv><SyncEntrySettings>" + String.Concat(entries) + "</SyncEntrySettings></DeskConnectConfiguration>");
        }

        private Process Start(string verb)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeskConnect.exe");
            // Under Mono the exe is not started directly: it goes to "mono" as its first, quoted
            // argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + verb);
            info.UseShellExecute = false;
            // Both variables point into the test's home, so the program finds its configuration
            // under BasePath whichever of the two it consults.
            info.EnvironmentVariables["HOME"] = _home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_home, ".config");
            Process p = Process.Start(info);
            _started.Add(p);
            return p;
        }

        [Fact]
        public void SyncbackEndsAtOnceWhenOfflineOrWithoutAutomaticEntry()
        {
            WriteConfig(true, Entry("Ferien", true, false));
            Process offline = Start("syncback");
            Assert.True(offline.WaitForExit(30000), "offline: syncback should end");
            Assert.Equal(0, offline.ExitCode);
            WriteConfig(false, Entry("Ferien", false, true));
            Process noauto = Start("syncback");
            Assert.True(noauto.WaitForExit(30000), "no automatic entry: syncback should end");
            Assert.Equal(0, noauto.ExitCode);
        }

        [Fact]
        public void SyncbackWithAutomaticEntryStaysAndLaterStartsHandTheirVerbOver()
        {
            WriteConfig(false, Entry("Ferien", true, false));
            Process first = Start("syncback");
            // WaitForExit returning false after 8 s means the process is still running, which is
            // the expected outcome here.
            Assert.False(first.WaitForExit(8000), "an entry follows Desk-Timer changes: syncback should stay");

            Process second = Start("sync");
            Assert.True(second.WaitForExit(30000), "a second start hands its verb over and ends");
            Assert.Equal(0, second.ExitCode);
            Assert.False(first.HasExited);

            // quit is handed over to the running instance like any other verb; after it the first
            // instance must end as well.
            Assert.True(Start("quit").WaitForExit(30000));
            Assert.True(first.WaitForExit(30000), "quit ends the running instance");
        }

        [Fact]
        public void EntriesAndTheirOrderSurviveLoadAndSave()
        {
            WriteConfig(false, Entry("Zeugnisse", false, false), Entry("Arbeit", true, false), Entry("Ferien", false, true));
            Process first = Start("syncback");
            // The configuration is read only after this instance has ended, so the file holds what
            // the program itself wrote.
            Assert.False(first.WaitForExit(8000));
            Assert.True(Start("quit").WaitForExit(30000));
            Assert.True(first.WaitForExit(30000));

            string saved = File.ReadAllText(ConfigPath);
            MatchCollection names = Regex.Matches(saved, "<Name>([^<]*)</Name>");
            // The names must come back in the order they were written.
            Assert.Equal(new[] { "Zeugnisse", "Arbeit", "Ferien" }, new[] { names[0].Groups[1].Value, names[1].Groups[1].Value, names[2].Groups[1].Value });
            Assert.Equal(3, names.Count);
            // Exactly one entry was written with each flag set to true, and loading and saving
            // must not change that.
            Assert.Single(Regex.Matches(saved, "<DefaultSync>True</DefaultSync>").Cast<Match>());
            Assert.Single(Regex.Matches(saved, "<SyncDeskTimerChange>True</SyncDeskTimerChange>").Cast<Match>());
            // Written by the program: each entry got its sync type with an id on loading.
            Assert.Equal(3, Regex.Matches(saved, "<Id>[0-9a-f]+</Id>").Count);
        }

        /// <summary>
        /// Three entries on iCalendar files, each with an (empty) history so no preview is forced:
        /// active and default, inactive and default, active and not default.
        /// </summary>
        [Fact]
        public void DefaultSyncRunsOnlyTheActiveDefaultEntries()
        {
            Directory.CreateDirectory(BasePath);
            File.WriteAllText(Path.Combine(BasePath, "DeskTimer.xml"), "<DeskTimerConfiguration><appointmentpath>termine.xml</appointmentpath><todopath>aufgaben.xml</todopath></DeskTimerConfiguration>");
            string[] entries = new string[3];
            for (int i = 0; i < 3; i++)
            {
                // Entries a, b and c are, in turn, active and default, inactive and default, and
                // active and not default. Each letter is also the file name, the id and the
                // history name.
                string n = "abc".Substring(i, 1);
                File.WriteAllText(Path.Combine(_home, n + ".ics"), "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:" + n + "\r\nDTSTART:20300101T100000Z\r\nDTEND:20300101T110000Z\r\nSUMMARY:Termin " + n + "\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
                // An empty history file makes this a first sync without the preview.
                File.WriteAllText(Path.Combine(BasePath, "sync_" + n + ".xml"), "");
                entries[i] = "<SyncEntryDataAppFile><FilePath>" + Path.Combine(_home, n + ".ics") + "</FilePath><Name>" + n + "</Name><SyncSource>0</SyncSource><SyncTypes><SyncTypeData><Id>" + n +
                    "</Id><SyncEntryType>Appointment</SyncEntryType><Active>" + (i != 1) + "</Active><SyncHistoryPath>sync_" + n + ".xml</SyncHistoryPath><LocalFilePath>termine_" + n +
                    ".xml</LocalFilePath></SyncTypeData></SyncTypes><SyncTimerData><DefaultSync>" + (i != 2) + "</DefaultSync></SyncTimerData></SyncEntryDataAppFile>";
            }
            WriteConfig(false, entries);

            Process first = Start("sync");
            // Polls up to 60 × 500 ms = 30 s until the history of a has content, which shows that
            // its sync ran.
            for (int wait = 0; wait < 60 && new FileInfo(Path.Combine(BasePath, "sync_a.xml")).Length == 0; wait++)
                Thread.Sleep(500);
            // The extra 3 s means that a sync of b or c, had one started, would also have written
            // its history before quit.
            Thread.Sleep(3000);
            Assert.True(Start("quit").WaitForExit(30000));
            Assert.True(first.WaitForExit(30000));

            Assert.NotEqual(0, new FileInfo(Path.Combine(BasePath, "sync_a.xml")).Length);
            Assert.Equal(0, new FileInfo(Path.Combine(BasePath, "sync_b.xml")).Length);
            Assert.Equal(0, new FileInfo(Path.Combine(BasePath, "sync_c.xml")).Length);
            string termine = File.ReadAllText(Path.Combine(BasePath, "termine.xml"));
            Assert.Contains("Termin a", termine);
            Assert.DoesNotContain("Termin b", termine);
            Assert.DoesNotContain("Termin c", termine);
        }

        [Fact]
        public void MoveEntryStopsAtBothEndsOfTheList()
        {
            // MoveEntry reorders the list in place and returns false when the move would leave the
            // list.
            SyncEntrySettings a = new SyncEntrySettingsAppFile(), b = new SyncEntrySettingsAppFile(), c = new SyncEntrySettingsAppFile();
            List<SyncEntrySettings> list = new List<SyncEntrySettings> { a, b, c };
            Assert.False(MainForm.MoveEntry(list, a, -1));
            Assert.False(MainForm.MoveEntry(list, c, 1));
            Assert.True(MainForm.MoveEntry(list, a, 1));
            Assert.Equal(new[] { b, a, c }, list);
            Assert.True(MainForm.MoveEntry(list, c, -1));
            Assert.Equal(new[] { b, c, a }, list);
        }
    }
}
