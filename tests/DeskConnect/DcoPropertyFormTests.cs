using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DeskConnect;
using DeskConnect.Helper;
using DeskConnect.SyncFormulare.DeskConnectOnline;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items.desktimer.todo;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// The DeskConnect Online property forms against the stand-in, clicked as a user would; the
    /// dialogs they open are answered by a timer on the test thread.
    /// </summary>
    [Collection("DeskConnect URL")]
    public class DcoPropertyFormTests : IDisposable
    {
        private readonly DcoStandIn _server = new DcoStandIn();
        private Form _form;

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
            _server.Dispose();
        }

        /// <summary>Opens the form as CallPropertyForm does, for an entry of anna's.</summary>
        private void Open(SyncEntrySettings sync, string password, string calendar)
        {
            SyncEntryData data = sync.Data;
            data.Name = "Online";
            data.SyncSource = "0";
            if (sync is SyncEntrySettingsTodoDco)
            {
                var todo = (SyncEntryDataTodoDco)data;
                todo.User = "anna";
                todo.Password = password;
                todo.CalendarName = calendar;
                // The entry is stored in the settings before the form is built, as
                // CallPropertyForm does.
                SyncEntrySettingsTodoDco.TransferToSettings((SyncEntrySettingsTodoDco)sync);
                _form = new TodoDcoSyncPropertyForm(todo);
            }
            else
            {
                var app = (SyncEntryDataAppDco)data;
                app.User = "anna";
                app.Password = password;
                app.CalendarName = calendar;
                SyncEntrySettingsAppDco.TransferToSettings((SyncEntrySettingsAppDco)sync);
                _form = new AppDcoSyncPropertyForm(app);
            }
            _form.Show();
        }

        private T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a button; every modal dialog that opens is offered to answer until it returns true
        /// (a dialog still open then is closed), at most 20 seconds. Returns the last status shown.
        /// </summary>
        private string Click(string button, Func<Form, bool> answer = null)
        {
            string status = null;
            Stopwatch watch = Stopwatch.StartNew();
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Hidden dialogs are skipped, so a dialog already being closed is not answered
                // twice.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    var progress = dialog as TestConnectionStatus;
                    if (progress != null && progress.HasEnded)
                        status = progress.Status;
                    // An ended progress window is closed even without an answer; status keeps the
                    // last one seen.
                    if ((answer != null && answer(dialog)) || (progress != null && progress.HasEnded) || watch.Elapsed.TotalSeconds > 20)
                    {
                        if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                            dialog.BeginInvoke((MethodInvoker)dialog.Close);
                    }
                }
            };
            timer.Start();
            Find<Button>(button).PerformClick();
            timer.Stop();
            return status;
        }

        /// <summary>Names the new calendar in the AddCalendar dialog.</summary>
        private static Func<Form, bool> NewCalendar(string name)
        {
            return dialog =>
            {
                if (!(dialog is AddCalendar))
                    return false;
                dialog.Controls.Find("textBox1", true).Single().Text = name;
                ((Button)dialog.Controls.Find("button_okay", true).Single()).PerformClick();
                return true;
            };
        }

        /// <summary>Answers a yes/no message box with No (Mono's: its cancel button) and counts it.</summary>
        private static Func<Form, bool> AnswerNo(int[] asked)
        {
            return dialog =>
            {
                // Matched by type name, since Mono's message box class is not public.
                if (dialog.GetType().Name != "MessageBoxForm")
                    return false;
                // The count goes through an array so the caller sees it after the click.
                asked[0]++;
                dialog.BeginInvoke((MethodInvoker)((Button)dialog.CancelButton).PerformClick);
                return true;
            };
        }

        private string[] Calendars
        {
            get { return Find<ComboBox>("comboBox_calendar").Items.Cast<string>().ToArray(); }
        }

        [Fact]
        public void TestLogsInAndANewCalendarIsCreatedAndChosen()
        {
            Open(new SyncEntrySettingsAppDco(), "geheim", null);

            Assert.Contains("Verbindung erfolgreich, 0 Kalender verfügbar", Click("button_testconnect"));
            Assert.Contains("Kalender wurde erfolgreich angelegt", Click("button_newcalender", NewCalendar("Familie")));

            Assert.True(File.Exists(_server.Stored("termine", "Familie")));
            Assert.Equal(new[] { "Familie" }, Calendars);
            Click("button_okay");
            // Okay stores the chosen calendar under syncentry_calname.
            Assert.Equal("Familie", UrlTestKit.Get("syncentry_calname"));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Open(new SyncEntrySettingsTodoDco(), "falsch", null);

            Assert.Contains("Fehler bei der Anmeldung. Bitte Benutzerdaten und Kennwort prüfen", Click("button_testconnect"));
            // After a failed login no calendar may be created.
            Assert.False(Find<Button>("button_newcalender").Enabled);
        }

        [Fact]
        public void AnExistingTodoListIsNotOverwrittenWithoutAsking()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_server.Stored("aufgaben", "Haushalt")));
            var list = new TodoContainer(new DeskTimer.net.items.KategorieContainer());
            list.AddAufgabe(new Todo { Id = "t1", Name = "Fenster putzen" }, true);
            new DeskTimerTodoXmlSerializer().WriteAufgabenSecure(_server.Stored("aufgaben", "Haushalt"), list);
            new DeskTimerTodoXmlSerializer().WriteAufgabenSecure(_server.Stored("aufgaben", "Zeitung"), new TodoContainer(new DeskTimer.net.items.KategorieContainer()));
            Open(new SyncEntrySettingsTodoDco(), "geheim", null);
            Click("button_testconnect");
            var asked = new int[1];

            // The first answer names the calendar; the question about overwriting the existing
            // list is answered No, and the list must survive.
            Click("button_newcalender", dialog => NewCalendar("Haushalt")(dialog) || AnswerNo(asked)(dialog));

            Assert.Equal(1, asked[0]);
            Assert.Contains("Fenster putzen", File.ReadAllText(_server.Stored("aufgaben", "Haushalt")));
        }

        [Fact]
        public void OkayAsksToClearTheHistoryOnlyWhenTheTodoListChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_server.Stored("aufgaben", "Haushalt")));
            // A null container writes an empty list.
            new DeskTimerTodoXmlSerializer().WriteAufgabenSecure(_server.Stored("aufgaben", "Haushalt"), (TodoContainer)null);
            new DeskTimerTodoXmlSerializer().WriteAufgabenSecure(_server.Stored("aufgaben", "Zeitung"), (TodoContainer)null);
            var sync = new SyncEntrySettingsTodoDco();
            sync.Data.SyncTypes.TodoSyncType.SyncHistoryPath = "dco1.sync";
            File.WriteAllText(Path.Combine(_server.Dir, "dco1.sync"), "");
            Open(sync, "geheim", "Haushalt");
            Click("button_testconnect");
            var asked = new int[1];

            // Keeping the same list must not ask about the history.
            Click("button_okay", AnswerNo(asked));
            Assert.Equal(0, asked[0]);
            Assert.Equal(DialogResult.OK, _form.DialogResult);

            // Reset so that the second Okay starts from no result.
            _form.DialogResult = DialogResult.None;
            Find<ComboBox>("comboBox_calendar").SelectedItem = "Zeitung";
            Click("button_okay", AnswerNo(asked));
            // Switching to another list asks exactly once.
            Assert.Equal(1, asked[0]);
        }
    }
}
