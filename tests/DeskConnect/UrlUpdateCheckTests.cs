using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DeskConnect.update;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Tests in this xunit collection run one at a time, because they change the shared "updateurl"
    /// setting.
    /// </summary>
    [Collection("DeskConnect URL")]
    public class UrlUpdateCheckTests
    {
        private static string Pad(string version)
        {
            return "<?xml version=\"1.0\"?><XML_DIZ_INFO><Program_Info><Program_Version>" + version + "</Program_Version>" +
                   "<File_Info><Filename_Long>DeskTimerSetup.exe</Filename_Long></File_Info></Program_Info></XML_DIZ_INFO>";
        }

        /// <summary>
        /// Pumps the form's message loop on the test thread so its work can finish. It gives up
        /// after 20 seconds and then fails.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
                Application.DoEvents();
            Assert.True(done());
        }

        [Fact]
        public void UpdateCheckFindsNewerVersionAndDownloadsTheInstaller()
        {
            string dir = Path.Combine(Path.GetTempPath(), "urlupdate-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The installed version, where the installer leaves it.
            string installed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Desk-Timer", "desktimer.xml");
            // Record the folder and any existing file so the finally block can put the machine
            // back as it was.
            bool hadFolder = Directory.Exists(Path.GetDirectoryName(installed));
            string before = File.Exists(installed) ? File.ReadAllText(installed) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(installed));
            // 2.8 is below the 2.9 the local server offers, so the check has to report an update.
            File.WriteAllText(installed, Pad("2.8"));
            object oldUrl = UrlTestKit.Get("updateurl");
            string prefix;
            try
            {
                using (UrlTestKit.UseBasePath(dir))
                using (UrlTestKit.Http(out prefix, c => UrlTestKit.Answer(c, Encoding.UTF8.GetBytes(
                    c.Request.Url.AbsolutePath == "/download/desktimer.xml" ? Pad("2.9") : c.Request.Url.AbsolutePath == "/download/DeskTimerSetup.exe" ? "setup" : "?"))))
                using (var check = new CheckUpdate())
                {
                    UrlTestKit.Set("updateurl", prefix + "download/desktimer.xml");
                    var button = (Button)check.Controls.Find("button_update", true).Single();
                    check.Show();
                    WaitFor(() => button.Visible && button.Enabled);
                    Assert.EndsWith("liegt zum Herunterladen bereit", check.Status);

                    button.PerformClick();
                    WaitFor(() => button.Enabled);

                    // The installer lands in the temp folder under the redirected base path.
                    Assert.Equal(Path.Combine(dir, "temp", "DeskTimerSetup.exe"), check.StartSetupPath);
                    Assert.Equal("setup", File.ReadAllText(check.StartSetupPath));
                    // Once the download is done, a second click closes the dialog with Yes.
                    button.PerformClick();
                    Assert.Equal(DialogResult.Yes, check.DialogResult);
                }
            }
            finally
            {
                UrlTestKit.Set("updateurl", oldUrl);
                if (!hadFolder)
                    Directory.Delete(Path.GetDirectoryName(installed), true);
                else if (before == null)
                    File.Delete(installed);
                else
                    File.WriteAllText(installed, before);
                Directory.Delete(dir, true);
            }
        }
    }
}
