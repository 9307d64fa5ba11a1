using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DeskConnect;
using DeskConnect.items.connector.desktimer;
using DeskConnect.SyncFormulare.UrlSync;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    [Collection("DeskConnect URL")]
    public class UrlSyncTests : IDisposable
    {
        /// <summary>
        /// DTSTART and DTEND have no zone, so the expected start below is a plain DateTime with the
        /// same clock time.
        /// </summary>
        private const string Ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//test//EN\r\nBEGIN:VEVENT\r\nUID:fest1\r\nDTSTAMP:20300101T000000Z\r\n" +
                                   "DTSTART:20300510T090000\r\nDTEND:20300510T100000\r\nSUMMARY:Sommerfest\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "urlsync-" + Guid.NewGuid().ToString("N"));
        private readonly string _remote;
        /// <summary>
        /// Every test redirects the base folder, and Dispose restores it before deleting the
        /// folder.
        /// </summary>
        private readonly IDisposable _base;

        public UrlSyncTests()
        {
            _remote = Path.Combine(_dir, "remote");
            Directory.CreateDirectory(_remote);
            _base = UrlTestKit.UseBasePath(_dir);
        }

        public void Dispose()
        {
            _base.Dispose();
            Directory.Delete(_dir, true);
        }

        private string Local
        {
            get { return Path.Combine(_dir, "termine.xml"); }
        }

        private T Entry<T>(string uri, SyncEntryData.SyncTypeEnum direction) where T : SyncEntrySettings, new()
        {
            var sync = new T();
            SyncEntryData data = sync.Data;
            data.Name = "Url";
            data.SyncType = direction;
            // A URL entry has exactly one sync type; Single throws if there are more.
            SyncTypeData type = data.SyncTypes.Values.Single();
            type.Id = "url1";
            // SyncSource names the sync type by its id, so both get "url1".
            data.SyncSource = type.Id;
            type.LocalFilePath = Local;
            type.SyncHistoryPath = Path.Combine(_dir, "url.sync");
            // An empty history is a first sync without the preview dialog.
            File.WriteAllText(type.SyncHistoryPath, "");
            // ConnectionData is reached through reflection because T is known only as
            // SyncEntrySettings.
            var connection = (global::DeskConnect.Helper.ConnectionData)data.GetType().GetProperty("ConnectionData").GetValue(data);
            connection.Uri = uri;
            connection.User = "anna";
            connection.Password = "geheim";
            return sync;
        }

        private AppointmentContainer ReadLocal()
        {
            var local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            local.ReadTermineSecure(Local);
            return local.AppointmentContainer;
        }

        [Fact]
        public void IcsServedOverHttpIsReadIntoTheDeskCalendar()
        {
            string prefix;
            using (UrlTestKit.Http(out prefix, c => UrlTestKit.Answer(c, Encoding.UTF8.GetBytes(Ics))))
            {
                var sync = Entry<SyncEntrySettingsAppUrl>(prefix + "ferien.ics", SyncEntryData.SyncTypeEnum.IN);
                sync.DoSynchronization();

                // On failure the error buffer becomes the assertion message.
                Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
                Appointment fest = ReadLocal().Termine.Single();
                Assert.Equal("Sommerfest", fest.Name);
                Assert.Equal(new DateTime(2030, 5, 10, 9, 0, 0), fest.Occurence.Termin.Terminstart);
            }
        }

        [Fact]
        public void ChangeIsUploadedOverFtpKeepingTheOldFileAsBak()
        {
            File.WriteAllText(Path.Combine(_remote, "kalender.ics"), Ics);
            var termin = new Appointment { Id = "b1", Name = "Besprechung", Erstellt = new DateTime(2030, 1, 1), Geaendert = new DateTime(2030, 1, 1) };
            termin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            termin.Occurence.Termin.Terminstart = new DateTime(2030, 5, 12, 14, 0, 0);
            termin.Occurence.Termin.Terminende = new DateTime(2030, 5, 12, 15, 0, 0);
            termin.Occurence.Termin.HasUhrzeitVon = true;
            termin.Occurence.Termin.HasUhrzeitBis = true;
            var local = new DeskTimerAppointmentXmlConnector(new KategorieContainer());
            // The local calendar holds only this appointment, so the remote file must gain it and
            // the local file must gain the remote one.
            local.AppointmentContainer.AddTermin(termin, true);
            local.WriteTermineSecure(Local);

            string prefix;
            using (UrlTestKit.Ftp(_remote, out prefix))
            {
                var sync = Entry<SyncEntrySettingsAppUrl>(prefix + "kalender.ics", SyncEntryData.SyncTypeEnum.BOTH);
                // With SecureTransfer the old remote file stays as kalender.ics.bak next to the
                // new one.
                sync.Data.SecureTransfer = true;
                sync.DoSynchronization();

                Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            }
            string uploaded = File.ReadAllText(Path.Combine(_remote, "kalender.ics"));
            Assert.Contains("SUMMARY:Besprechung", uploaded);
            Assert.Contains("SUMMARY:Sommerfest", uploaded);
            Assert.Equal(Ics, File.ReadAllText(Path.Combine(_remote, "kalender.ics.bak")));
            // Exactly these two files may remain in the remote folder.
            Assert.Equal(new[] { "kalender.ics", "kalender.ics.bak" }, Directory.GetFiles(_remote).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "Besprechung", "Sommerfest" }, ReadLocal().Termine.Select(t => t.Name).OrderBy(n => n));
        }

        [Fact]
        public void MissingFtpFileIsCreatedInTheChosenFormat()
        {
            // Clicks "iCalendar" in the format dialog the sync opens for the FTP 550 reply.
            var click = new Timer { Interval = 200 };
            // Every 200 ms the timer looks for an open format dialog and clicks "iCalendar" on it.
            click.Tick += delegate
            {
                Form choose = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is ChooseFormat);
                if (choose != null)
                    ((Button)choose.Controls.Find("button_ical", true).Single()).PerformClick();
            };
            click.Start();
            string prefix;
            using (UrlTestKit.Ftp(_remote, out prefix))
            {
                var sync = Entry<SyncEntrySettingsAppUrl>(prefix + "neu.ics", SyncEntryData.SyncTypeEnum.BOTH);
                sync.DoSynchronization();

                Assert.False(sync.Data.SyncContainer.HasError, sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            }
            // Stopped so that it never clicks in a later test.
            click.Stop();
            Assert.StartsWith("BEGIN:VCALENDAR", File.ReadAllText(Path.Combine(_remote, "neu.ics")));
        }

        [Fact]
        public void HttpReply550OfAReadOnlySourceIsAnErrorWithoutCreatingAFile()
        {
            string prefix;
            // Every request is answered with status 550 and an empty body.
            using (UrlTestKit.Http(out prefix, c => c.Response.StatusCode = 550))
            {
                var sync = Entry<SyncEntrySettingsTodoUrl>(prefix + "aufgaben.ics", SyncEntryData.SyncTypeEnum.IN);
                Stopwatch watch = Stopwatch.StartNew();
                sync.DoSynchronization();

                // The format dialog, which would wait 30 s, is not offered for a source that
                // cannot be written.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20));
                Assert.True(sync.Data.SyncContainer.HasError);
                Assert.Contains("550", sync.Data.SyncContainer.ProgressErrorBuffer.ToString());
            }
        }
    }
}
