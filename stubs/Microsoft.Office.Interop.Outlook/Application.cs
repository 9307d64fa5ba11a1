// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): a small local replacement so
// DeskConnect runs without Outlook. Application, the MAPI NameSpace, Explorer, the enums and the item
// types the connectors only test for. Plain managed objects, not COM objects.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderTasks = 13 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olTaskItem = 3 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
    public enum OlSensitivity { olNormal = 0, olPrivate = 2 }
    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
    public enum OlTaskStatus { olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3, olTaskDeferred = 4 }
    public enum OlRecurrenceType { olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursMonthNth = 3, olRecursYearly = 5, olRecursYearNth = 6 }
    [Flags]
    public enum OlDaysOfWeek { olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32, olSaturday = 64 }

    public interface _Application
    {
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        void Quit();
    }

    /// <summary>The Outlook program. It has no windows here, so ActiveExplorer is always null.</summary>
    public class Application : _Application
    {
        public NameSpace GetNamespace(string Type)
        {
            if (Type != "MAPI") throw new ArgumentException("Only the MAPI namespace exists.", "Type");
            return new NameSpace(Store.Current);
        }

        public Explorer ActiveExplorer() { return null; }

        public void Quit() { }
    }

    /// <summary>The class name older interop code creates instead of Application.</summary>
    public class ApplicationClass : Application { }

    public class Explorer
    {
        public OlWindowState WindowState { get; set; }
    }

    public class NameSpace
    {
        private readonly Store _store;

        internal NameSpace(Store store) { _store = store; }

        /// <summary>Every profile opens the one data file; logging on re-reads it.</summary>
        public void Logon(object Profile = null, object Password = null, object ShowDialog = null, object NewSession = null)
        {
            _store.Load();
        }

        /// <summary>Every change is already written by Save/Delete, so there is nothing left to do.</summary>
        public void Logoff() { }

        /// <summary>The store root folders.</summary>
        public Folders Folders
        {
            get { return new Folders(_store, null); }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return new MAPIFolder(_store, (string)_store.DefaultFolder(FolderType).Attribute("id"));
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            _store.Folder(EntryIDFolder);
            if (!string.IsNullOrEmpty(EntryIDStore as string) && _store.StoreIdOf(EntryIDFolder) != (string)EntryIDStore) throw Store.NotFound();
            return new MAPIFolder(_store, EntryIDFolder);
        }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            string store = EntryIDStore as string;
            return _store.GetItem(EntryIDItem, string.IsNullOrEmpty(store) ? null : store);
        }
    }

    // Item kinds the connectors only test for with "is"; the stand-in holds none of them.
    public interface MailItem { }
    public interface ContactItem { }
    public interface JournalItem { }
    public interface MeetingItem { }
    public interface NoteItem { }
    public interface PostItem { }
    public interface ReportItem { }
    public interface RemoteItem { }
    public interface TaskRequestItem { }
    public interface TaskRequestAcceptItem { }
    public interface TaskRequestDeclineItem { }
    public interface DistListItem { }
    public interface DocumentItem { }
}
