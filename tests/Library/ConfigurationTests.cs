using System;
using System.IO;
using DeskTimer.net.Konfiguration;
using Xunit;

namespace DeskTimer.Tests.Library
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dt-config-" + Guid.NewGuid().ToString("N"));

        public ConfigurationTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The deletion is recursive because tests leave files in the folder.
            Directory.Delete(_folder, true);
        }

        private ClassicDeskTimerConfiguration Load(string content)
        {
            File.WriteAllText(Path.Combine(_folder, "DeskTimer.xml"), content);
            return new ClassicDeskTimerConfiguration(new BaseConfiguration(_folder));
        }

        [Fact]
        public void ReadsPathsRelativeToTheConfigurationFolder()
        {
            // The relative, "./" and absolute forms must all resolve against the configuration
            // folder.
            ClassicDeskTimerConfiguration configuration = Load("<DeskTimerConfiguration><appointmentpath>./termine.xml</appointmentpath><todopath>aufgaben.xml</todopath><holidaypath>" + Path.Combine(_folder, "feiertage.xml") + "</holidaypath></DeskTimerConfiguration>");
            Assert.Equal(Path.Combine(_folder, "termine.xml"), configuration.AppointmentPath);
            Assert.Equal(Path.Combine(_folder, "aufgaben.xml"), configuration.TodoPath);
            Assert.Equal(Path.Combine(_folder, "feiertage.xml"), configuration.HolidayPath);
        }

        [Fact]
        public void MissingOrForeignFileIsRefused()
        {
            // No file has been written yet. Assert.Throws needs exactly Exception, so a derived
            // type fails the test.
            Exception missing = Assert.Throws<Exception>(() => new ClassicDeskTimerConfiguration(new BaseConfiguration(_folder)));
            Assert.Contains("Konfigurationsdatei wird nicht gefunden", missing.Message);
            // The file exists, but its root element is not DeskTimerConfiguration.
            Exception foreign = Assert.Throws<Exception>(() => Load("<other/>"));
            Assert.Contains("keine gültige", foreign.Message);
        }

        [Fact]
        public void BackupSectionDoesNotSwallowTheElementsAfterIt()
        {
            // The nested exclude path must not overwrite the backup path, and the element after
            // the backup must still be read.
            ClassicDeskTimerConfiguration configuration = Load("<DeskTimerConfiguration><backup repeat=\"3\"><path>Backup/</path><exclude><path>Plugins</path></exclude><maxbackups>5</maxbackups></backup><appointmentpath>termine.xml</appointmentpath></DeskTimerConfiguration>");
            Assert.Equal("Backup/", configuration.BackupData.Path);
            Assert.Equal(5, configuration.BackupData.Maxbackups);
            Assert.Equal(3, configuration.BackupData.Repeat);
            // The leading slash still matches the excluded entry.
            Assert.True(configuration.BackupData.IsExcluded("/Plugins"));
            Assert.False(configuration.BackupData.IsExcluded("Backup"));
            Assert.Equal(Path.Combine(_folder, "termine.xml"), configuration.AppointmentPath);
        }
    }
}
