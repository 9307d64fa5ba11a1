using System;
using System.Collections.Generic;
using System.Text;
using DeskConnect.basedata;
using DeskConnect.synchronize;
using DeskTimer.net.helper;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.todo;
using Outlook = Microsoft.Office.Interop.Outlook;
using log4net;

using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using AddinExpress.Outlook;

namespace DeskConnect.items.connector.outlook
{
    public partial class OutlookTodoConnector : IRemoteConnector
    {
        /// <summary>
        /// Task folder in use. DefaultFolder and GetAvailableCalendars treat a null value here as
        /// "not connected" and call InitializeConnect.
        /// </summary>
        private Outlook.MAPIFolder _folder;
        /// <summary>
        /// Items collection of _folder, cached by SetFolderFromFolderInfo. The position-based
        /// lookups index it from 1, as Outlook collections do.
        /// </summary>
        private Outlook.Items _folderitems = null;
        private Outlook._Application _olApp = null;
        /// <summary>
        /// MAPI namespace used for folder and item lookups by ID. The Folder setter resolves a COM
        /// folder only while this is open.
        /// </summary>
        private Outlook.NameSpace _mapiNs = null;

        /// <summary>
        /// Description of the folder to open. Null selects the default task folder.
        /// </summary>
        private CalendarFolderInfo _mFolderinfo;
        private SyncFilter _mSyncfilter;
        private IStatus _status;

        /// <summary>
        /// When set, its object-model warnings are switched back on in Disconnect's finally block,
        /// even if releasing the COM objects throws.
        /// </summary>
        SecurityManager _outlooksecuritymanager = null;

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set by GetEntry(int) when it meets an item of unrecognised type. It makes Disconnect
        /// quit Outlook whatever its window state.
        /// </summary>
        private bool _forcequit = false;
        /// <summary>
        /// Outlook's "no date" value. ConvertToDeskTimer reads it as DateTime.MinValue and
        /// ConvertToOutlook writes it for absent dates. Only its date part is compared.
        /// </summary>
        private static DateTime _nonedate = new DateTime(4501, 1, 1);

        private ResourceManager _resourcemanager;
        public bool DisableSecurityCheck { get; set; }

        /// <summary>
        /// Checked at the start of GetAvailableCalendars, SearchFolders and SearchFolder. When
        /// true, a UserAbortException stops the operation.
        /// </summary>
        public bool Abort { get; set; }

        public string ProfileName { get; set; }

        public ResourceManager ResourceManager
        {
            get
            {
                return _resourcemanager;
            }
            set
            {
                this._resourcemanager = value;
            }
        }

        /// <summary>
        /// Reason text from the CheckFilter call that last produced one, such as "private",
        /// "notprivate", "normal" or a matched category.
        /// </summary>
        public string FilterComment { get; private set; }

        /// <summary>
        /// The resource manager supplies localised status texts. Every use elsewhere in the class
        /// falls back to a built-in German string when it is null or a key is missing.
        /// </summary>
        public OutlookTodoConnector(ResourceManager resourcemanager)
        {
            _resourcemanager = resourcemanager;
            Abort = false;
            DisableSecurityCheck = false;
        }

        public IStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Releases the COM references from the innermost (Items) to the outermost (application)
        /// and nulls each field, so a second call skips what is already gone and a later connect
        /// starts from scratch.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_folderitems != null)
                {
                    Marshal.ReleaseComObject(_folderitems);
                    _folderitems = null;
                }
                if (_folder != null)
                {
                    Marshal.ReleaseComObject(_folder);
                    _folder = null;
                }
                if (_mapiNs != null)
                {
                    // A failing Logoff is only logged, so the namespace and the application are
                    // still released.
                    try
                    {
                        _mapiNs.Logoff();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Fehler beim schließen der Outlook Verbindung", ex);

                    }
                    Marshal.ReleaseComObject(_mapiNs);
                    _mapiNs = null;
                }
                if (_olApp != null)
                {
                    // Outlook is quit when forced, when it has no explorer window, or when the
                    // explorer's window state is none of maximised, minimised or normal. Otherwise
                    // Outlook is left running.
                    if (_forcequit)
                    {
                        _olApp.Quit();
                    }
                    else if (_olApp.ActiveExplorer() == null)
                    {
                        _olApp.Quit();
                    }
                    else
                    {
                        switch (_olApp.ActiveExplorer().WindowState)
                        {
                            case Outlook.OlWindowState.olMaximized:
                            case Outlook.OlWindowState.olMinimized:
                            case Outlook.OlWindowState.olNormalWindow:
                                break;
                            default:
                                _olApp.Quit();
                                break;
                        }
                    }
                    Marshal.ReleaseComObject(_olApp);
                    _olApp = null;
                }
            }
            finally
            {
                // Runs even when a release above throws, so the warning suppression never outlives
                // the connection.
                if (_outlooksecuritymanager != null)
                {
                    _outlooksecuritymanager.DisableOOMWarnings = false;
                }
                _outlooksecuritymanager = null;
            }
        }

        public SyncFilter SyncFilter
        {
            get
            {
                return _mSyncfilter;
            }
            set
            {
                _mSyncfilter = value;
            }
        }

        public CalendarFolderInfo Folder
        {
            get
            {
                return _mFolderinfo;
            }
            set
            {
                // The COM folder is resolved only while a namespace is open. Otherwise only the
                // description is stored.
                if (value != null && _mapiNs != null)
                {
                    _mFolderinfo = value;
                    SetFolderFromFolderInfo();
                } else
                {
                    _mFolderinfo = value;
                }
            }
        }

        /// <summary>
        /// Turns _mFolderinfo into a COM folder and caches its Items. A null description selects
        /// the default task folder. The exception thrown when the folder cannot be found leaves
        /// _folder null.
        /// </summary>
        private void SetFolderFromFolderInfo()
        {
            if (_mFolderinfo != null)
            {
                try
                {
                    // The previous folder is released before it is replaced, so switching folders
                    // does not keep the old COM reference alive.
                    if (_folder != null)
                    {
                        Marshal.ReleaseComObject(_folder);
                        _folder = null;
                    }
                    // Direct lookup by entry ID within the store. If it throws, the whole folder
                    // tree is searched for a task folder whose name, store ID and entry ID all
                    // match.
                    _folder = _mapiNs.GetFolderFromID(_mFolderinfo.EntryId, _mFolderinfo.StoreId);
                }
                catch (Exception ex)
                {
                    _folder = SearchFolder(_mFolderinfo, _mapiNs.Folders);
                    if (_folder == null)
                    {
                        // Reaching this point means neither lookup found the folder. A localised
                        // message goes to the status line before the exception leaves.
                        if (_status != null && _resourcemanager != null)
                        {
                            _status.Status = _resourcemanager.GetString("outlookserializer_foldererror");
                        }
                        throw new FolderNotFoundException("Ordner wurde nicht gefunden..", ex);
                    }
                }
            }
            else
            {
                _folder = _mapiNs.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks);
            }
            if (_folder != null)
            {
                _folderitems = _folder.Items;
            }
        }



        public CalendarFolderInfo DefaultFolder
        {
            get
            {
                // mappiinitialized records that this getter opened the connection itself. It then
                // closes the connection in finally and leaves a connection opened by someone else
                // untouched.
                bool mappiinitialized = false;
                if (_folder == null)
                {
                    try
                    {
                        // A FolderNotFoundException for the configured folder is ignored here,
                        // because only the namespace is needed to read the default task folder.
                        InitializeConnect();
                    }
                    catch (FolderNotFoundException)
                    {}
                    mappiinitialized = true;
                }
                try
                {
                    Outlook.MAPIFolder testfolder = _mapiNs.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks);
                    // Only strings are copied out, so the COM folder can be released before
                    // returning. Isdefault marks the result as the default task folder.
                    CalendarFolderInfo ret = new CalendarFolderInfo() { Name = testfolder.Name, StoreId = testfolder.StoreID, EntryId = testfolder.EntryID, Isdefault = true };
                    Marshal.ReleaseComObject(testfolder);
                    return ret;
                }
                finally
                {
                    if (mappiinitialized)
                    {
                        Disconnect();
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh list. The overload below fills and returns it.
        /// </summary>
        public List<CalendarFolderInfo> GetAvailableCalendars()
        {
            return GetAvailableCalendars(new List<CalendarFolderInfo>());
        }

        /// <summary>
        /// Adds the task folders found under the namespace's root folders to folderlist, after
        /// anything already in it. A null list is replaced by a new one.
        /// </summary>
        public List<CalendarFolderInfo> GetAvailableCalendars(List<CalendarFolderInfo> folderlist)
        {
            if (Abort)
            {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }
            if (_folder == null)
            {
                InitializeConnect();
            }
            if (folderlist == null)
            {
                folderlist = new List<CalendarFolderInfo>();
            }

            
            SearchFolders(folderlist, _mapiNs.Folders);

            return folderlist;
        }

        /// <summary>
        /// Recursive walk over one Folders collection. Task folders are appended to folderlist and
        /// their subfolders nest in that entry's Subfolders list. Subfolders of other folders are
        /// added flat to the same list. Example: Mailbox &gt; Tasks &gt; Project gives Tasks at
        /// this level, with Project inside Tasks.Subfolders.
        /// </summary>
        private void SearchFolders(List<CalendarFolderInfo> folderlist, Outlook.Folders folders)
        {
            if (Abort)
            {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }

            if (folders != null)
            {
                CalendarFolderInfo currentinfo = null;
                // Outlook collections are 1-based, so i runs from 1 to Count inclusive.
                for (int i = 1; i <= folders.Count; i++)
                {
                    Outlook.MAPIFolder folder = null;
                    currentinfo = null;
                    try
                    {
                        folder = folders[i];
                        if (folder.DefaultItemType == Outlook.OlItemType.olTaskItem)
                        {
                            currentinfo = new CalendarFolderInfo() { Name = folder.Name, StoreId = folder.StoreID, EntryId = folder.EntryID };                                
                            folderlist.Add(currentinfo);
                        }

                        // currentinfo is set only when this folder is a task folder. That is what
                        // decides between nesting and flattening below.
                        if (folder.Folders != null && folder.Folders.Count > 0)
                        {
                            if (currentinfo != null)
                            {
                                if (currentinfo.Subfolders == null)
                                {
                                    currentinfo.Subfolders = new List<CalendarFolderInfo>();
                                }
                                SearchFolders(currentinfo.Subfolders, folder.Folders);
                            }
                            else
                            {
                                SearchFolders(folderlist, folder.Folders);
                            }
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        // A folder that fails is logged and shown on the status line. The loop
                        // then continues with its siblings.
                        string strmsg = "Fehler beim Durchsuchen der Order: {0}";
                        if (_resourcemanager != null)
                        {
                            strmsg = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? strmsg;
                        }
                        Log.Error(string.Format(strmsg, ex.Message), ex);
                        if (_status != null)
                        {
                            _status.Status = string.Format(strmsg, ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        string strmsg = "Fehler beim Durchsuchen der Order: {0}";
                        if (_resourcemanager != null)
                        {
                            strmsg = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? strmsg;
                        }
                        Log.Error(string.Format(strmsg, ex.Message), ex);
                        if (_status != null)
                        {
                            _status.Status = ex.StackTrace;
                            _status.Status = string.Format(strmsg, ex.Message);
                        }
                    }
                    finally
                    {
                        // Each folder is released whether or not an error occurred. The collected
                        // descriptions hold only copies of its strings.
                        if (folder != null)
                        {
                            Marshal.ReleaseComObject(folder);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Depth-first search for the task folder matching info by name, store ID and entry ID,
        /// returning the first match or null. Unlike SearchFolders, it descends only into folders
        /// that are not task folders, so a task folder nested inside another task folder is not
        /// reached.
        /// </summary>
        private Outlook.MAPIFolder SearchFolder(CalendarFolderInfo info, Outlook.Folders folders)
        {
            if (Abort)
            {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }

            Outlook.MAPIFolder ret = null;
            for (int i = 1; i <= folders.Count; i++)
            {
                Outlook.MAPIFolder folder = null;
                try
                {
                    folder = folders[i];
                    if (folder.DefaultItemType == Outlook.OlItemType.olTaskItem)
                    {
                        if (info.Name == folder.Name && info.StoreId == folder.StoreID && info.EntryId == folder.EntryID)
                        {
                            // The matched folder goes to the caller unreleased. The finally block
                            // skips it because folder equals ret, so the caller owns it.
                            ret = folder;
                        }
                    }
                    else if (folder.Folders != null && folder.Folders.Count > 0)
                    {
                        // A match found deeper is a different object, so this parent folder is
                        // still released in finally.
                        ret = SearchFolder(info, folder.Folders);
                    }

                    if (ret != null)
                    {
                        return ret;
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    String strmsg = "Fehler beim Durchsuchen der Order: {0}";
                    if (_resourcemanager != null)
                    {
                        // Errors on one folder are logged and reported, and the search moves on to
                        // the next sibling.
                        strmsg = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? strmsg;
                    }
                    Log.Error(string.Format(strmsg, ex.Message), ex);
                    if (_status != null)
                    {
                        _status.Status = string.Format(strmsg, ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    String strmsg = "Fehler beim Durchsuchen der Order: {0}";
                    if (_resourcemanager != null)
                    {
                        strmsg = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? strmsg;
                    }
                    Log.Error(string.Format(strmsg, ex.Message), ex);
                    if (_status != null)
                    {
                        _status.Status = ex.StackTrace;
                        _status.Status = string.Format(strmsg, ex.Message);
                    }
                }
                finally
                {
                    if (folder != null && folder != ret)
                    {
                        Marshal.ReleaseComObject(folder);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Number of items in the open folder, non-task items included. It is 0 when no folder is
        /// open.
        /// </summary>
        public int EntryCount
        {
            get
            {
                if (_folder != null)
                {
                    return _folderitems.Count;
                }
                return 0;
            }
        }



        /// <summary>
        /// Linear scan over Items for a task whose EntryID equals id. The first match is removed
        /// and the scan stops. It returns false only for a null id, no folder or an empty folder,
        /// so true does not mean a task was removed.
        /// </summary>
        public bool RemoveEntryById(string id)
        {
            if (id == null || _folder == null || _folderitems.Count == 0)
                return false;
            for (int i = 1; i <= _folderitems.Count; i++)
            {
                try
                {
                    object odelete = _folderitems.Item(i);
                    if (odelete is Outlook.TaskItem)
                    {
                        Outlook.TaskItem taskitem = odelete as Outlook.TaskItem;

                        if (id == taskitem.EntryID)
                        {
                            // Remove works by position, using the same 1-based index i that the
                            // item was read from.
                            _folderitems.Remove(i);
                            break;
                        }
                    }
                    Marshal.ReleaseComObject(odelete);
                }
                catch (Exception ex)
                {
                    // An item that fails is reported and skipped, and scanning continues with the
                    // next position.
                    Log.Error("RemoveEntryById: " + id, ex);

                    String strmsg = "Fehler bei ID " + id + " {0}";
                    if (_resourcemanager != null)
                    {
                        strmsg = _resourcemanager.GetString("global_errormessage") ?? strmsg;
                    }
                    if (_status != null)
                    {
                        _status.Status = string.Format(strmsg, ex.Message);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// nr is 0-based and must be below Items.Count; the item is read at nr + 1. For a task,
        /// Count stores that 1-based position, so CheckFilter and ConvertToDeskTimer can fetch the
        /// same item later. Example: nr = 0 with three items reads Items(1) and sets Count = 1.
        /// </summary>
        public ISyncEntry GetEntry(int nr)
        {
            if (_folder == null || _folderitems.Count == 0 || nr >= _folderitems.Count || nr < 0)
                return null;

            object oglobalitem = _folderitems.Item(nr + 1);

            if (oglobalitem is Outlook.TaskItem)
            {
                Outlook.TaskItem item = oglobalitem as Outlook.TaskItem;
                // Only scalar values are copied, so the COM item can be released before returning.
                // EntryStart carries the task's due date.
                SyncEntry ret = new SyncEntry() { Id = item.EntryID, Changed = item.LastModificationTime, Count = nr + 1, Name = item.Subject, EntryStart = item.DueDate };
                Marshal.ReleaseComObject(oglobalitem);

                return ret;
            }
            else if (oglobalitem != null)
            {
                
                String strmsg = "Eintrag ist kein Termin {0}";
                if (_resourcemanager != null)
                {
                    strmsg = _resourcemanager.GetString("outlookserializer_wrongitem") ?? strmsg;
                }
                // The status message is formatted with the item object itself.
                String comment = string.Format(strmsg, oglobalitem);
                if (_status != null)
                {
                    _status.Status = comment;
                }

                // Items of the listed Outlook types are only logged, and null is returned for
                // them.
                String extype;
                if (oglobalitem is Outlook.MailItem)
                {
                    extype = "MailItem";
                }
                else if (oglobalitem is Outlook.ContactItem)
                {
                    extype = "ContactItem";
                }
                else if (oglobalitem is Outlook.JournalItem)
                {
                    extype = "JournalItem";
                }
                else if (oglobalitem is Outlook.MeetingItem)
                {
                    extype = "MeetingItem";
                }
                else if (oglobalitem is Outlook.NoteItem)
                {
                    extype = "NoteItem";
                }
                else if (oglobalitem is Outlook.PostItem)
                {
                    extype = "PostItem";
                }
                else if (oglobalitem is Outlook.ReportItem)
                {
                    extype = "ReportItem";
                }
                else if (oglobalitem is Outlook.RemoteItem)
                {
                    extype = "RemoteItem";
                }
                else if (oglobalitem is Outlook.TaskRequestItem)
                {
                    extype = "TaskRequestItem";
                }
                else if (oglobalitem is Outlook.TaskRequestAcceptItem)
                {
                    extype = "TaskRequestAcceptItem";
                }
                else if (oglobalitem is Outlook.TaskRequestDeclineItem)
                {
                    extype = "TaskRequestDeclineItem";
                }
                else if (oglobalitem is Outlook.DistListItem)
                {
                    extype = "DistListItem";
                }
                else if (oglobalitem is Outlook.DocumentItem)
                {
                    extype = "DocumentItem";
                }
                else
                {
                    // An unrecognised item type ends the read. The object is released, Disconnect
                    // is told to quit Outlook, and InvalidItemException is raised with the status
                    // message.
                    Marshal.ReleaseComObject(oglobalitem);
                    _forcequit = true;
                    throw new InvalidItemException(comment);
                }
                // MessageClass is read late-bound through reflection, because the item is known
                // here only as object.
                string msgclass = (string)oglobalitem.GetType().InvokeMember("MessageClass", System.Reflection.BindingFlags.GetProperty, null, oglobalitem, null);
                Log.Info("Item ist kein Todo, sondern: " + extype + " / " + oglobalitem.GetType() + " / " + msgclass);
                Marshal.ReleaseComObject(oglobalitem);
                
            }
            else
            {
                // A null item at a valid index is only logged, and null is returned.
                Log.Info("Folder Item" + nr + " nicht gefunden (" + _folderitems.Count + ")");
            }

            return null;
        }

        /// <summary>
        /// Looks the task up by EntryID within the open folder's store instead of by position, so
        /// Count is -1. A failing lookup gives null. A non-task item gives null after being
        /// released.
        /// </summary>
        public ISyncEntry GetEntry(string id)
        {
            if (id == null || _folder == null || _folderitems.Count == 0)
                return null;
            SyncEntry ret = null;

            Outlook.TaskItem entry = null;
            object oglobalitem;
            try
            {
                oglobalitem = _mapiNs.GetItemFromID(id, _folder.StoreID);
                if (oglobalitem is Outlook.TaskItem)
                {
                    entry = oglobalitem as Outlook.TaskItem;
                }
            }
            catch (Exception)
            {
                return null;
            }

            if (entry != null)
            {
                ret = new SyncEntry() { Id = entry.EntryID, Changed = entry.LastModificationTime, Count = -1, Name = entry.Subject, EntryStart = entry.DueDate };
            }
            Marshal.ReleaseComObject(oglobalitem);
            return ret;
        }

        /// <summary>
        /// Converts each entry in turn. The result is true whatever the individual outcomes;
        /// exceptions from a conversion propagate.
        /// </summary>
        public bool ConvertToDeskTimer(List<ISyncEntry> nr, ISyncEntry dtaufgabe)
        {
            for (int i = 0; i < nr.Count; i++)
            {
                ConvertToDeskTimer(nr[i], dtaufgabe);                
            }
            return true;
        }

        public bool ConvertToDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            Todo aufgabe = dtsyncentry.SourceData as Todo;
            object oglobalitem = _folderitems.Item(nr.Count);

            if (oglobalitem is Outlook.TaskItem)
            {
                Outlook.TaskItem item = oglobalitem as Outlook.TaskItem;
                try
                {
                    return ConvertToDeskTimer(item, aufgabe) != null;
                }
                finally
                {
                    Marshal.ReleaseComObject(item);
                }
            }
            return false;
        }

        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            Todo aufgabe = dtsyncentry.SourceData as Todo;

            Outlook.TaskItem entry = null;
            object oglobalitem;
            if (nr != null)
            {
                try
                {
                    oglobalitem = _mapiNs.GetItemFromID(nr.Id, _folder.StoreID);
                }
                catch (Exception)
                {
                    oglobalitem = null;
                }
                if (oglobalitem is Outlook.TaskItem)
                {
                    entry = oglobalitem as Outlook.TaskItem;
                }
            }
            try
            {
                if (entry == null)
                {
                    nr = new SyncEntry();
                    entry = (Outlook.TaskItem)_folderitems.Add(Outlook.OlItemType.olTaskItem);
                    // ConvertToOutlook ends with Save, so the entry ID and modification time read
                    // next belong to the stored task.
                    ConvertToOutlook(entry, aufgabe);
                    ((SyncEntry)nr).Id = entry.EntryID;
                    nr.Changed = entry.LastModificationTime;
                    ((SyncEntry)nr).Count = -1;
                    ((SyncEntry)nr).Name = aufgabe.Name;
                }
                else
                {
                    ConvertToOutlook(entry, aufgabe);
                    // Changed takes the modification time Outlook set when saving this write.
                    nr.Changed = entry.LastModificationTime;
                }
            }
            finally
            {
                if (entry != null)
                {
                    Marshal.ReleaseComObject(entry);
                }
            }
            List<ISyncEntry> ret = new List<ISyncEntry>();
            ret.Add(nr);
            return ret;
        }

        /// <summary>
        /// Überprüfen ob der Filter zutriffft
        /// </summary>
        /// <param name="nr">OutlookId</param>
        public bool CheckFilter(ISyncEntry nr)
        {
            // Fetches the task at the 1-based position nr.Count and applies the filter. A null
            // entry or a non-task item gives false.
            Outlook.TaskItem entry = null;
            if (nr != null)
            {
                object oglobalitem = _folderitems.Item(nr.Count);
                if (oglobalitem is Outlook.TaskItem)
                {
                    entry = oglobalitem as Outlook.TaskItem;
                }
            }
            if (entry != null)
            {
                try
                {
                    return CheckFilter(entry);
                }
                finally
                {
                    Marshal.ReleaseComObject(entry);
                }
            }
            return false;
        }

        /// <summary>
        /// Starts with the task included, and each active rule may exclude it. Private excludes
        /// private tasks and NotPrivate excludes all others, so with both set nothing passes.
        /// FilterComment is written only when a reason arises and is not cleared at the start.
        /// </summary>
        private bool CheckFilter(Outlook.TaskItem todoitem)
        {
            bool ret = true;
            if (_mSyncfilter != null)
            {
                if (_mSyncfilter.Private)
                {
                    if (todoitem.Sensitivity == Outlook.OlSensitivity.olPrivate)
                    {
                        ret = false;
                        FilterComment = "private";
                    }
                }
                if (_mSyncfilter.NotPrivate)
                {
                    if (todoitem.Sensitivity != Outlook.OlSensitivity.olPrivate)
                    {
                        ret = false;
                        FilterComment = "notprivate";
                    }
                }
                // The category mode sets two flags. WithCategory sets hascategory to false;
                // WithoutCategory sets both to false; NormalAndWithoutCategory sets iswithcategory
                // to false; any other mode keeps both true. hascategory true excludes tasks
                // without categories. iswithcategory decides whether a category match excludes
                // (true) or a missing match excludes (false).
                bool iswithcategory = true;
                bool hascategory = true;
                switch (_mSyncfilter.CategoriesSync)
                {
                    case SyncFilterCategories.SyncfilterWithCategory:
                        hascategory = false;
                        break;
                    case SyncFilterCategories.SyncfilterWithoutCategory:
                        iswithcategory = false;
                        hascategory = false;
                        break;
                    case SyncFilterCategories.SyncfilterNormalAndWithoutCategory:
                        iswithcategory = false;
                        break;
                }
                // A task with no categories passes here only when hascategory is false, that is,
                // in the WithCategory and WithoutCategory modes.
                if (ret && string.IsNullOrEmpty(todoitem.Categories))
                {
                    if (hascategory)
                    {
                        FilterComment = "normal";
                        ret = false;
                    }
                }
                //** Kategorien
                if (ret && !string.IsNullOrEmpty(_mSyncfilter.Categories) && !string.IsNullOrEmpty(todoitem.Categories))
                {
                    // Filter categories are comma-separated and Outlook's are semicolon-separated.
                    // Both sides are trimmed and compared exactly, including case. Example: filter
                    // "Work, Home" and task "Home; Misc" match on "Home".
                    String[] katfilterlist = _mSyncfilter.Categories.Split(new char[] { ',' });
                    String[] todokatlist = todoitem.Categories.Split(new char[] { ';' });
                    bool katfound = false;
                    for (int i = 0; i < katfilterlist.Length; i++)
                    {
                        string filterkat = katfilterlist[i].Trim();
                        for (int j = 0; j < todokatlist.Length; j++)
                        {
                            String outlookkat = todokatlist[j].Trim();
                            if (outlookkat == filterkat)
                            {
                                katfound = true;
                                String strmsg = "Kategorie: {0}";
                                if (_resourcemanager != null)
                                {
                                    strmsg = _resourcemanager.GetString("syncfilter_category") ?? strmsg;
                                }
                                FilterComment = string.Format(strmsg, outlookkat);
                                // break leaves only the inner loop, so later filter entries are
                                // still checked and FilterComment ends up holding the last
                                // matching category.
                                break;
                            }
                        }
                    }
                    // Following the example, the match on "Home" excludes the task when
                    // iswithcategory is true. With iswithcategory false the task passes, while a
                    // task carrying only "Misc" would be excluded.
                    if (iswithcategory && katfound != false)
                    {
                        ret = false;
                    }
                    else if (!iswithcategory && !katfound)
                    {
                        FilterComment = ResourceManager.GetString("syncfilter_category_nil");
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Einlesen der Aufgaben aus dem gewählten Outlook Ordner
        /// </summary>
        public bool ReadAufgaben(string kalender, TodoContainer aufgabenContainer, KategorieContainer kategoriecontainer)
        {
            // Opens the connection only when no namespace exists, and in that case closes it again
            // in finally. Each task that passes CheckFilter is converted and added to
            // aufgabenContainer. kalender appears only in error texts, and the method returns
            // false in every case.
            bool mapiinitialized = false;
            if (_mapiNs == null)
            {
                InitializeConnect();
                mapiinitialized = true;
            }
            try
            {

                if (_folder != null)
                {
                    for (int i = 1; i <= _folderitems.Count; i++)
                    {
                        try
                        {
                            object otodoitem = _folderitems.Item(i);

                            // Items that are not tasks are skipped without a message.
                            if (otodoitem is Outlook.TaskItem)
                            {

                                Outlook.TaskItem todoitem = otodoitem as Outlook.TaskItem;
                                try
                                {
                                    Todo todo = new Todo();
                                    bool syncit = CheckFilter(todoitem);

                                    if (syncit)
                                    {
                                        todo = ConvertToDeskTimer(todoitem, todo);
                                        if (todo != null)
                                        {
                                            String strmsg = "{0} - Aufgabe {1} eingelesen";
                                            if (_resourcemanager != null)
                                            {
                                                strmsg = _resourcemanager.GetString("serializer_readTodo") ?? strmsg;
                                            }
                                            if (_status != null)
                                            {
                                                // The count shown is the container size before this
                                                // task is added.
                                                _status.Status = string.Format(strmsg, aufgabenContainer.Count, todo.Name);
                                            }
                                            aufgabenContainer.AddAufgabe(todo, true);
                                        }
                                    }
                                }
                                finally
                                {
                                    Marshal.ReleaseComObject(todoitem);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error on one item is logged and reported, and the loop moves on
                            // to the next position.
                            Log.Error("ReadAufgaben: " + kalender, ex);
                            String strmsg = "ReadAufgaben" + kalender + " {0}";
                            if (_resourcemanager != null)
                            {
                                strmsg = _resourcemanager.GetString("global_errormessage") ?? strmsg;
                            }
                            if (_status != null)
                            {
                                _status.Status = string.Format(strmsg, ex.Message);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (mapiinitialized)
                {
                    Disconnect();
                }
            }
            return false;
        }
       

        // ReSharper disable InconsistentNaming
        private static Todo ConvertToDeskTimer(Outlook.TaskItem todoitem, Todo dttodo)
        {
            // Copies an Outlook task onto dttodo and returns it. Failures are rethrown with the
            // task's subject in the message.
            try
            {
                dttodo.Name = todoitem.Subject;
                dttodo.Bemerkung = todoitem.Body;
                // The Outlook no-date value becomes DateTime.MinValue. Only the date part is
                // compared.
                dttodo.FaelligDate = todoitem.DueDate.Date == _nonedate.Date ? DateTime.MinValue : todoitem.DueDate;
                dttodo.ActivationDate = todoitem.StartDate.Date == _nonedate.Date ? DateTime.MinValue : todoitem.StartDate;

                // Importance is coarser than Prioritaet, so an existing priority inside the
                // matching band is kept. Low keeps 1–4 and otherwise becomes 1; Normal always
                // becomes 0; High keeps 5–7 and otherwise becomes 7. Example: Prioritaet 3 with
                // Low stays 3, while Prioritaet 0 with High becomes 7.
                switch (todoitem.Importance)
                {
                    case Outlook.OlImportance.olImportanceLow:
                        if (dttodo.Prioritaet < 1 || dttodo.Prioritaet > 4)
                        {
                            dttodo.Prioritaet = 1;
                        }
                        break;
                    case Outlook.OlImportance.olImportanceNormal:
                        dttodo.Prioritaet = 0;
                        break;
                    case Outlook.OlImportance.olImportanceHigh:
                        if (dttodo.Prioritaet < 5 || dttodo.Prioritaet > 7)
                        {
                            dttodo.Prioritaet = 7;
                        }
                        break;
                }

                // Only a completed task gets a finishing date. Every other status handled here
                // sets it to DateTime.MinValue.
                switch (todoitem.Status)
                {
                    case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskDeferred:
                        //zurückgestellt
                        dttodo.FinishingDate = DateTime.MinValue;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress:
                        // Aufgabe wird ausgeführt
                        dttodo.FinishingDate = DateTime.MinValue;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete:
                        // Komplettstatus
                        dttodo.FinishingDate = todoitem.DateCompleted;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted:
                        // nicht Begonnen
                        dttodo.FinishingDate = DateTime.MinValue;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskWaiting:
                        // warte auf andere person
                        dttodo.FinishingDate = DateTime.MinValue;
                        break;
                }
                // Private sensitivity maps to IsPrivat. ConvertToOutlook maps it back to private
                // or normal.
                dttodo.IsPrivat = (todoitem.Sensitivity == Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate);
                if (string.IsNullOrEmpty(dttodo.Id))
                {
                    dttodo.Id = todoitem.EntryID;
                }
                if (dttodo.Erstellt == DateTime.MinValue)
                {
                    dttodo.Erstellt = todoitem.CreationTime;
                }
                dttodo.Geaendert = todoitem.LastModificationTime;
                return dttodo;
            }
            catch (Exception ex)
            {
                if (todoitem != null)
                {
                    throw new Exception("Fehler beim konvertieren zum Desk-Timer! ('" + todoitem.Subject + "'): " + ex.Message, ex);
                }
                throw new Exception("Fehler beim konvertieren zum Desk-Timer! (Aufgabe nicht vorhanden): " + ex.Message, ex);
            }
        }

        private static void ConvertToOutlook(Outlook.TaskItem todoitem, Todo dttodo)
        {
            try
            {
                todoitem.Subject = dttodo.Name;
                todoitem.Body = dttodo.Bemerkung;
                todoitem.StartDate = dttodo.HasActivationDate ? dttodo.ActivationDate : _nonedate;
                todoitem.DueDate = dttodo.HasFaelligDate ? dttodo.FaelligDate : _nonedate;


                // Priority 0 maps to Normal, 1–4 to Low and 5–7 to High, matching the bands
                // ConvertToDeskTimer reads back. Any other value leaves Importance as it was.
                switch (dttodo.Prioritaet)
                {
                    case 0:
                        todoitem.Importance = Outlook.OlImportance.olImportanceNormal;
                        break;
                    case 1:
                        todoitem.Importance = Outlook.OlImportance.olImportanceLow;
                        break;
                    case 2:
                        todoitem.Importance = Outlook.OlImportance.olImportanceLow;
                        break;
                    case 3:
                        todoitem.Importance = Outlook.OlImportance.olImportanceLow;
                        break;
                    case 4:
                        todoitem.Importance = Outlook.OlImportance.olImportanceLow;
                        break;
                    case 5:
                        todoitem.Importance = Outlook.OlImportance.olImportanceHigh;
                        break;
                    case 6:
                        todoitem.Importance = Outlook.OlImportance.olImportanceHigh;
                        break;
                    case 7:
                        todoitem.Importance = Outlook.OlImportance.olImportanceHigh;
                        break;
                }

                // Status comes from the dates. A finishing date means complete at 100 percent. No
                // activation date means in progress. Otherwise the task is in progress when the
                // activation date is now or earlier, and not started when it is later.
                if (dttodo.HasFinishingDate)
                {
                    todoitem.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
                    todoitem.Complete = true;
                    todoitem.PercentComplete = 100;
                    todoitem.DateCompleted = dttodo.FinishingDate;
                }
                else if (!dttodo.HasActivationDate)
                {
                    todoitem.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress;
                }
                else
                {
                    todoitem.Status = dttodo.ActivationDate <= DateTime.Now ?
                         Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress
                         : Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted;
                }

                // Anything other than private is written as normal sensitivity.
                todoitem.Sensitivity = dttodo.IsPrivat ? Outlook.OlSensitivity.olPrivate : Outlook.OlSensitivity.olNormal;

                // Save persists every change above. ConvertFromDeskTimer reads EntryID and
                // LastModificationTime after this call.
                todoitem.Save();
            }
            catch (Exception ex)
            {
                if (todoitem != null)
                {
                    throw new Exception("Fehler beim konvertieren nach Outlook! ('" + dttodo.Name + "'): " + ex.Message, ex);
                }
                throw new Exception("Fehler beim konvertieren nach Outlook! (Aufgabe nicht vorhanden): " + ex.Message, ex);
            }
        }

        public void ApplyConversion(ISyncEntry syncentryremote)
        {

        }

        /// <summary>
        /// Every entry is reported as syncable, and the next method reports every update as
        /// possible, without inspecting either entry.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry)
        {
            return true;
        }

        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry)
        {
            return true;
        }

        // ReSharper restore InconsistentNaming

    }
}
