using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DeskConnect;
using DeskConnect.DeskTimerLibrary;
using DeskConnect.SyncFormulare.UrlSync;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    [Collection("DeskConnect URL")]
    public class UrlLibraryTests
    {
        /// <summary>
        /// The first entry has alias, iCal flag, author and description. The second has only the
        /// fields an entry needs.
        /// </summary>
        private const string Library = "<?xml version=\"1.0\" encoding=\"utf-8\"?><DeskTimerLibrary>" +
            "<DTLibraryEntry><Id>lib-ferien</Id><Name>Schulferien</Name><Alias>SF</Alias><Url>http://kalender.example/ferien.ics</Url>" +
            "<SyncEntryType>Event</SyncEntryType><IcalSyncComp>true</IcalSyncComp><Author>Anna</Author><Description>Ferientermine</Description></DTLibraryEntry>" +
            "<DTLibraryEntry><Id>lib-todo</Id><Name>Einkauf</Name><Url>ftp://kalender.example/einkauf.xml</Url><SyncEntryType>Todo</SyncEntryType></DTLibraryEntry>" +
            "</DeskTimerLibrary>";

        /// <summary>Does with a new entry what the main window does: add it to the settings.</summary>
        private class Editor : ISyncEntryEditor
        {
            public readonly List<SyncEntrySettings> Added = new List<SyncEntrySettings>();
            public SyncEntrySettings Edited;

            /// <summary>
            /// As the main window does, ids are checked before the entry joins the shared
            /// SyncSettings list; the finally block below removes it again.
            /// </summary>
            public void CallNewEntry(SyncEntrySettings destsettings)
            {
                destsettings.Data.CheckIds();
                Added.Add(destsettings);
                ((List<SyncEntrySettings>)UrlTestKit.Get("SyncSettings")).Add(destsettings);
            }

            public void CallEdit(SyncEntrySettings se)
            {
                Edited = se;
            }

            /// <summary>
            /// No existing item is ever found to select.
            /// </summary>
            public bool SelectItem(string id)
            {
                return false;
            }
        }

        [Fact]
        public void LibraryListsItsEntriesAndAddsOneAsUrlEntry()
        {
            string dir = Path.Combine(Path.GetTempPath(), "urllibrary-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var editor = new Editor();
            string prefix;
            using (UrlTestKit.UseBasePath(dir))
            using (UrlTestKit.Http(out prefix, c => UrlTestKit.Answer(c, Encoding.UTF8.GetBytes(Library))))
            using (var library = new DeskTimerLibraryMain(editor, prefix + "Library.xml"))
            {
                try
                {
                    library.Show();
                    var list = (ListView)library.Controls.Find("listView_library", true).Single();
                    Assert.Equal(new[] { "Schulferien", "Einkauf" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                    // applyDeskTimerLibraryItem is private, so it is invoked through reflection on
                    // the selected item.
                    MethodInfo apply = typeof(DeskTimerLibraryMain).GetMethod("applyDeskTimerLibraryItem", BindingFlags.NonPublic | BindingFlags.Instance);
                    list.Items[0].Selected = true;
                    apply.Invoke(library, null);

                    var added = (SyncEntrySettingsAppUrl)editor.Added.Single();
                    var data = (SyncEntryDataAppUrl)added.Data;
                    Assert.Equal("Schulferien", data.Name);
                    Assert.Equal("SF", data.Alias);
                    Assert.True(data.IcalSyncComp);
                    Assert.Equal("http://kalender.example/ferien.ics", data.ConnectionData.Uri);
                    // An entry that is already added is shown in light gray.
                    Assert.Equal(Color.LightGray, list.Items[0].BackColor);

                    // Applying it again opens the entry now configured.
                    list.Items[0].Selected = true;
                    apply.Invoke(library, null);
                    // Applying a second time adds nothing; it only edits the entry added before.
                    Assert.Single(editor.Added);
                    Assert.Same(added, editor.Edited);
                }
                finally
                {
                    ((List<SyncEntrySettings>)UrlTestKit.Get("SyncSettings")).RemoveAll(editor.Added.Contains);
                }
            }
            // The folder is deleted only after the form and the HTTP server are disposed.
            Directory.Delete(dir, true);
        }
    }
}
