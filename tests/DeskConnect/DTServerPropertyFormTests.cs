using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DeskConnect;
using DeskConnect.DeskTimerServerSync;
using DeskConnect.desktimerserversync;
using DeskConnect.Helper;
using DeskConnect.SyncFormulare.DeskTimerServerSync;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    [Collection("DeskConnect DTServer")]
    public class DTServerPropertyFormTests : IDisposable
    {
        private readonly DTServerStandIn _server = new DTServerStandIn("anna anna ReadWrite alle ReadWrite", "anna bernd ReadAll normal ReadAll");
        private DTServerPropertyForm _form;

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
            _server.Dispose();
        }

        /// <summary>The form as CallPropertyForm opens it for an entry.</summary>
        private DTServerPropertyForm Open(string password)
        {
            var sync = new SyncronizeLogicDtServer();
            var data = (SyncEntryDataDTServer)sync.Data;
            data.Name = "Server";
            data.URL = "127.0.0.1";
            data.Port = _server.Port.ToString();
            data.User = "anna";
            data.Password = password;
            // The entry is stored in the settings before the form is built, as CallPropertyForm
            // does.
            SyncronizeLogicDtServer.TransferToSettings(sync);
            _form = new DTServerPropertyForm(data);
            _form.Show();
            return _form;
        }

        private T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a button that opens a modal dialog; answer is offered every open dialog until it
        /// returns true (it closes the dialog), at most 20 seconds.
        /// </summary>
        private static void Click(Button button, Func<Form, bool> answer)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // A Forms timer ticks on the UI thread, and the modal dialog's message loop keeps it
            // ticking while PerformClick blocks.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (answer(dialog) || watch.Elapsed.TotalSeconds > 20)
                    {
                        timer.Stop();
                        // A dialog the answer already closed with a result is not closed again.
                        if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                            dialog.Close();
                    }
                }
            };
            timer.Start();
            button.PerformClick();
            timer.Stop();
        }

        private string TestStatus(Button button)
        {
            // A button on a hidden tab page does not take a click.
            Control page = button;
            // The button must lie on some tab page; otherwise Parent runs out to null and this
            // throws.
            while (!(page is TabPage))
                page = page.Parent;
            Find<TabControl>("tabControl1").SelectedTab = (TabPage)page;
            string status = null;
            Click(button, dialog =>
            {
                var progress = dialog as TestConnectionStatus;
                // Other dialogs, and a progress window still running, are left alone until a later
                // tick.
                if (progress == null || !progress.HasEnded)
                    return false;
                status = progress.Status;
                return true;
            });
            return status;
        }

        [Fact]
        public void TestButtonAcceptsTheLoginAndRefusesAWrongPassword()
        {
            Open("geheim");
            Assert.Contains("OKAY", TestStatus(Find<Button>("button_testconnect")));

            Find<TextBox>("textBox_dtserverpassword").Text = "falsch";
            Assert.Contains("Zugriff verweigert", TestStatus(Find<Button>("button_testconnect")));
        }

        [Fact]
        public void RefreshListsTheServerUsersWithRightsAndCategoryFilter()
        {
            Open("geheim");
            TestStatus(Find<Button>("button_aktualize"));

            var rows = Find<ListView>("listView_user").Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToList();
            Assert.Equal(new[] { "anna|lesen und schreiben|alle|anna", "anna|lesen und schreiben||anna", "bernd|lesen|ohne Kategorie|bernd", "bernd|lesen||bernd" }, rows);
        }

        [Fact]
        public void AliasIsEditedFromTheUserList()
        {
            Open("geheim");
            TestStatus(Find<Button>("button_aktualize"));
            // Index 2 is bernd's appointment row, in the order asserted in the refresh test.
            ListViewItem bernd = Find<ListView>("listView_user").Items[2];
            bernd.Selected = true;

            Click(Find<Button>("button_editalias"), dialog =>
            {
                if (!(dialog is QueryAlias))
                    return false;
                dialog.Controls.Find("textBox_alias", true).Single().Text = "Bernd (Vertrieb)";
                ((Button)dialog.Controls.Find("button_okay", true).Single()).PerformClick();
                return true;
            });

            Assert.Equal("Bernd (Vertrieb)", ((DTServerUser)bernd.Tag).Alias);
            // The alias is shown in the fourth column.
            Assert.Equal("Bernd (Vertrieb)", bernd.SubItems[3].Text);
        }
    }
}
