/*
 * Connects the sync engine to one Outlook calendar through the Outlook object model. It opens a
 * calendar folder, hands out its appointments as sync entries by position or by EntryID, filters
 * them with a SyncFilter, and converts between Outlook AppointmentItem objects and Desk-Timer
 * Appointment objects in both directions, including recurrence patterns and their deleted and
 * moved occurrences. The open folder, its Items collection, the MAPI namespace and the Outlook
 * application are state shared by all members. GetEntry(int) sets each entry's Count to the
 * one-based item position, and ConvertToDeskTimer and CheckFilter use that Count to fetch the same
 * item again. Several methods connect on their own when nothing is open and disconnect before
 * returning; Disconnect releases the COM references and may also quit Outlook.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using AddinExpress.Outlook;
using DeskConnect.basedata;
using DeskConnect.synchronize;
using DeskTimer.net.helper;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using log4net;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace DeskConnect.items.connector.outlook {
    /// <summary>
    /// Implementiert die Serialisierung für den Typ Outlook.Appointment.
    /// </summary>
    public partial class OutlookAppointmentConnector : IRemoteConnector {
        /// <summary>
        /// Exact masks compared against a MonthNth pattern's DayOfWeekMask in ConvertToDeskTimer.
        /// Equality with the first maps to Arbeitstag and equality with the second maps to
        /// Wochenende; any other mask falls back to its first set day.
        /// </summary>
        private const OlDaysOfWeek DayOfWeekMaskMo2Fr = OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday;
        private const OlDaysOfWeek DayOfWeekMaskWeekend = OlDaysOfWeek.olSunday | OlDaysOfWeek.olSaturday;

        /// <summary>
        /// The open calendar folder and its Items collection. _folderitems is assigned only when
        /// SetFolderFromFolderInfo obtains a folder, and like every Outlook collection it is
        /// indexed from 1.
        /// </summary>
        private MAPIFolder _folder;
        private Items _folderitems;
        /// <summary>
        /// Outlook application and MAPI namespace. Disconnect logs off, releases both and sets them
        /// to null, and ReadTermine treats a null _mapiNs as the sign that it must connect first.
        /// </summary>
        private _Application _olApp;
        private NameSpace _mapiNs;
        /// <summary>
        /// Disconnect sets DisableOOMWarnings back to false inside its finally block, so this
        /// happens even when releasing the other COM objects throws, and then drops the reference.
        /// </summary>
        private SecurityManager _outlooksecuritymanager;
        private CalendarFolderInfo _folderinfo;
        private SyncFilter _syncfilter;
        /// <summary>
        /// Reason written by the private CheckFilter for the last rule that applied, and exposed
        /// through FilterComment. It is never cleared, so after an accepted appointment it still
        /// holds whatever an earlier call wrote.
        /// </summary>
        private string _filtercomment;
        private IStatus _status;
        private readonly ResourceManager _resourcemanager;
        /// <summary>
        /// One logger per class, named after the declaring type found by reflection.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _profilename;
        /// <summary>
        /// Set by GetEntry(int) when it meets an item of a type it does not recognise. Disconnect
        /// then quits Outlook whatever the state of its window.
        /// </summary>
        private bool _forcequit;

        /// <summary>
        /// Read at entry by GetAvailableCalendars, SearchFolders and SearchFolder, each of which
        /// throws UserAbortException while it is true.
        /// </summary>
        public bool Abort { get; set; }


        public bool DisableSecurityCheck { get; set; }

        /// <summary>
        /// Optional sink for progress and error texts. Every write to it in this class is guarded
        /// by a null check.
        /// </summary>
        public IStatus Status {
            get { return _status; }
            set { _status = value; }
        }

        public string ProfileName {
            get { return _profilename; }
            set { _profilename = value; }
        }

        public string FilterComment {
            get { return _filtercomment; }
        }

        /// <summary>
        /// Only the resource manager is set here. It supplies the localised status and error masks,
        /// and most lookups fall back to a built-in German text when it is null.
        /// </summary>
        public OutlookAppointmentConnector(ResourceManager resourcemanager) {
            _resourcemanager = resourcemanager;
        }

        /// <summary>
        /// Releases the COM references in the order items, folder, namespace, application, and sets
        /// each to null so that a second call skips them. An error from Logoff is only logged, so
        /// the namespace is still released.
        /// </summary>
        public void Disconnect() {
            try {
                if (_folderitems != null) {
                    Marshal.ReleaseComObject(_folderitems);
                    _folderitems = null;
                }
                if (_folder != null) {
                    Marshal.ReleaseComObject(_folder);
                    _folder = null;
                }
                if (_mapiNs != null) {
                    try {
                        _mapiNs.Logoff();
                    } catch (Exception e) {
                        Log.Error("Fehler beim schließen der Outlook Verbindung", e);
                    }
                    Marshal.ReleaseComObject(_mapiNs);
                    _mapiNs = null;
                }
                // Outlook is quit when _forcequit is set or when no explorer window is open. With
                // an explorer open, Outlook is left running if that window is minimized, maximized
                // or normal, and quit for any other window state.
                if (_olApp != null) {
                    if (_forcequit) {
                        _olApp.Quit();
                    } else {
                        if (_olApp.ActiveExplorer() == null) {
                            _olApp.Quit();
                        } else {
                            switch (_olApp.ActiveExplorer().WindowState) {
                                case OlWindowState.olMinimized:
                                case OlWindowState.olMaximized:
                                case OlWindowState.olNormalWindow:
                                    break;
                                default:
                                    _olApp.Quit();
                                    break;
                            }
                        }
                    }
                    Marshal.ReleaseComObject(_olApp);
                    _olApp = null;
                }
            } finally {
                if (_outlooksecuritymanager != null) {
                    _outlooksecuritymanager.DisableOOMWarnings = false;
                }
                _outlooksecuritymanager = null;
            }
        }

        /// <summary>
        /// Filter used by CheckFilter. When it is null, every appointment passes.
        /// </summary>
        public SyncFilter SyncFilter {
            get { return _syncfilter; }

            set { _syncfilter = value; }
        }


        /// <summary>
        /// Rules applied by ApplyConversion after a sync step. When it is null, that method changes
        /// nothing.
        /// </summary>
        public SyncModifier SyncModifier { get; set; }

        /// <summary>
        /// The folder is opened at once only when a non-null value is set while a namespace is
        /// open, and SetFolderFromFolderInfo may then throw FolderNotFoundException. In every other
        /// case, null included, only the info is stored.
        /// </summary>
        public CalendarFolderInfo Folder {
            get { return _folderinfo; }
            set {
                if (value != null && _mapiNs != null) {
                    Log.Debug("Setze Folderinformationen");
                    _folderinfo = value;
                    SetFolderFromFolderInfo();
                    _folderinfo = value;
                }
                _folderinfo = value;
            }
        }

        /// <summary>
        /// Opens the folder described by _folderinfo and caches its Items collection. It first
        /// tries a direct GetFolderFromID lookup. If that throws, it walks the whole folder tree of
        /// the namespace with SearchFolder, and if that also finds nothing it raises
        /// FolderNotFoundException with the original error as inner exception. A null info selects
        /// the default calendar instead. _mapiNs must be open before this is called.
        /// </summary>
        private void SetFolderFromFolderInfo() {
            if (_folderinfo != null) {
                try {
                    // A previously opened folder is released before it is replaced, so switching
                    // folders does not leave its COM reference held.
                    if (_folder != null) {
                        Marshal.ReleaseComObject(_folder);
                        _folder = null;
                    }
                    _folder = _mapiNs.GetFolderFromID(_folderinfo.EntryId, _folderinfo.StoreId);
                } catch (Exception ex) {
                    Log.Debug("Fehler beim direkten Zugriff...", ex);
                    if (_status != null && _resourcemanager != null) {
                        _status.Status = _resourcemanager.GetString("outlookserializer_foldersearch");
                    }
                    _folder = SearchFolder(_folderinfo, _mapiNs.Folders);
                    if (_folder == null) {
                        Log.Debug("Ordner nicht gefunden");
                        if (_status != null && _resourcemanager != null) {
                            _status.Status = _resourcemanager.GetString("outlookserializer_foldererror");
                        }
                        throw new FolderNotFoundException("Ordner wurde nicht gefunden..", ex);
                    }
                }
            } else {
                if (_status != null && _resourcemanager != null) {
                    _status.Status = _resourcemanager.GetString("outlookserializer_defaultfolder");
                }
                _folder = _mapiNs.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            }
            if (_folder != null) {
                _folderitems = _folder.Items;
            }
        }

        /// <summary>
        /// Builds a CalendarFolderInfo for the store's default calendar, flagged Isdefault. If no
        /// folder is open it connects for the length of the call. A FolderNotFoundException from
        /// connecting is swallowed because only the namespace is used below, and the finally block
        /// disconnects again even if reading the folder fails.
        /// </summary>
        public CalendarFolderInfo DefaultFolder {
            get {
                bool disconnect = false;
                if (_folder == null) {
                    try {
                        InitializeConnect();
                    } catch (FolderNotFoundException) {
                    }
                    disconnect = true;
                }
                CalendarFolderInfo result;
                try {
                    // The default calendar is looked up afresh and released once its three
                    // identifying values have been copied out.
                    MAPIFolder folder = _mapiNs.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    result = new CalendarFolderInfo { Name = folder.Name, StoreId = folder.StoreID, EntryId = folder.EntryID, Isdefault = true };
                    Marshal.ReleaseComObject(folder);
                } finally {
                    if (disconnect) {
                        Disconnect();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Starts the folder walk with an empty list.
        /// </summary>
        public List<CalendarFolderInfo> GetAvailableCalendars() {
            return GetAvailableCalendars(new List<CalendarFolderInfo>());
        }

        /// <summary>
        /// Appends the calendar folders found under all top-level namespace folders to folderlist
        /// (a new list when it is null) and returns that same list. It connects first when no
        /// folder is open and disconnects once the walk returns.
        /// </summary>
        public List<CalendarFolderInfo> GetAvailableCalendars(List<CalendarFolderInfo> folderlist) {
            if (Abort) {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }
            bool disconnect = false;
            if (_folder == null) {
                InitializeConnect();
                disconnect = true;
            }
            if (folderlist == null) {
                folderlist = new List<CalendarFolderInfo>();
            }
            SearchFolders(folderlist, _mapiNs.Folders);
            if (disconnect) {
                Disconnect();
            }
            return folderlist;
        }

        /// <summary>
        /// Depth-first walk over a one-based Folders collection. Each folder whose default item
        /// type is appointment is added with its name, store ID and entry ID, and the comment below
        /// explains where its children go. An error on one folder is logged and reported, and the
        /// loop moves on to the next index. A UserAbortException raised by a nested call is caught
        /// here like any other error, so once Abort is set the walk stops descending but finishes
        /// the current level.
        /// </summary>
        private void SearchFolders(ICollection<CalendarFolderInfo> folderlist, Folders folders) {
            if (Abort) {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }
            if (folders != null) {
                CalendarFolderInfo folderinfo = null;
                for (int j = 1; j <= folders.Count; j++) {
                    MAPIFolder folder = null;
                    // Reset on every pass, so a calendar found at an earlier index cannot receive
                    // the subfolders of a later non-calendar folder.
                    folderinfo = null;
                    try {
                        folder = folders.Item(j);
                        if (folder.DefaultItemType == OlItemType.olAppointmentItem) {
                            folderinfo = new CalendarFolderInfo { Name = folder.Name, StoreId = folder.StoreID, EntryId = folder.EntryID };
                            folderlist.Add(folderinfo);
                        }
                        // Subfolders of a calendar go under it; those of any other folder go into
                        // the current list.
                        if (folder.Folders != null && folder.Folders.Count > 0) {
                            if (folderinfo != null) {
                                if (folderinfo.Subfolders == null) {
                                    folderinfo.Subfolders = new List<CalendarFolderInfo>();
                                }
                                SearchFolders(folderinfo.Subfolders, folder.Folders);
                            } else {
                                SearchFolders(folderlist, folder.Folders);
                            }
                        }
                    } catch (COMException com) {
                        // A resource text, when present, replaces the built-in mask and receives
                        // the COM error message as {0}.
                        String mask = "Fehler beim Durchsuchen der Order: {0}";
                        if (_resourcemanager != null) {
                            mask = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? mask;
                        }
                        Log.Error(string.Format(mask, com.Message), com);
                        if (_status != null) {
                            _status.Status = com.StackTrace;
                            _status.Status = string.Format(mask, com.Message);
                        }
                    } catch (Exception ex) {
                        string mask = "Fehler beim Durchsuchen der Order: {0}";
                        if (_resourcemanager != null) {
                            mask = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? mask;
                        }
                        Log.Error(string.Format(mask, ex.Message), ex);
                        if (_status != null) {
                            _status.Status = ex.StackTrace;
                            _status.Status = string.Format(mask, ex.Message);
                        }
                    } finally {
                        if (folder != null) {
                            Marshal.ReleaseComObject(folder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the calendar folder whose Name, StoreID and EntryID all equal those in info,
        /// searching depth-first, and returns the first match or null. Only folders whose default
        /// item type is not appointment are descended into, so a calendar nested below another
        /// calendar is not visited. The caller receives an unreleased reference and must release
        /// it.
        /// </summary>
        private MAPIFolder SearchFolder(CalendarFolderInfo info, Folders folders) {
            if (Abort) {
                throw new UserAbortException("Aktion wurde von Benutzer abgebrochen");
            }
            if (folders == null || info == null) {
                return null;
            }
            MAPIFolder resultfolder = null;
            for (int j = 1; j <= folders.Count; j++) {
                MAPIFolder folder = null;
                try {
                    folder = folders.Item(j);
                    if (folder != null && folder.DefaultItemType == OlItemType.olAppointmentItem) {
                        // All three values must match. A folder with the same name in another
                        // store, or with another entry ID, is skipped.
                        if (info.Name == folder.Name && info.StoreId == folder.StoreID && info.EntryId == folder.EntryID) {
                            resultfolder = folder;
                        }
                    } else if (folder != null && folder.Folders != null && folder.Folders.Count > 0) {
                        // A match from a deeper level leaves this loop through the return below.
                        // Errors there, an abort included, come back as null and the search goes
                        // on with the next sibling.
                        resultfolder = SearchFolder(info, folder.Folders);
                        Log.Debug("searchFolder:! " + _folder);
                    }
                    if (resultfolder != null) {
                        return resultfolder;
                    }
                } catch (COMException com) {
                    String mask = "Fehler beim Durchsuchen der Ordner";
                    if (_resourcemanager != null) {
                        mask = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? mask;
                    }
                    Log.Error(string.Format(mask, com.Message), com);
                    if (_status != null) {
                        _status.Status = com.StackTrace;
                        _status.Status = string.Format(mask, com.Message);
                    }
                } catch (Exception ex) {
                    String mask = "Fehler beim Durchsuchen der Ordner";
                    if (_resourcemanager != null) {
                        mask = _resourcemanager.GetString("outlookserializer_foldersearcherror") ?? mask;
                    }
                    Log.Error(string.Format(mask, ex.Message), ex);
                    if (_status != null) {
                        _status.Status = ex.StackTrace;
                        _status.Status = string.Format(mask, ex.Message);
                    }
                } finally {
                    // The matching folder is not released because it is handed to the caller.
                    // Every other folder is released, including the parent folders on the path to
                    // the match.
                    if (folder != null && folder != resultfolder) {
                        Marshal.ReleaseComObject(folder);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Number of items in the open folder, or 0 when none is open.
        /// </summary>
        public int EntryCount {
            get {
                if (_folder != null) {
                    return _folderitems.Count;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Deletes the appointment with the given EntryID from the open folder's store. Returns
        /// false for a null id, no open folder, an empty folder, or any error (which is logged and
        /// reported). Returns true when the lookup succeeds, even if the item was not an
        /// appointment and was left alone.
        /// </summary>
        public bool RemoveEntryById(string id) {
            if (id == null || _folder == null || _folderitems.Count == 0) {
                return false;
            }
            try {
                AppointmentItem aitem;
                var obj = _mapiNs.GetItemFromID(id, _folder.StoreID);
                if (obj is AppointmentItem) {
                    aitem = obj as AppointmentItem;
                    aitem.Delete();
                }
                // The looked-up object is released whether or not it was deleted.
                Marshal.ReleaseComObject(obj);
            } catch (Exception ex) {
                String mask = "Fehler bei ID " + id + " {0}";
                if (_resourcemanager != null) {
                    mask = _resourcemanager.GetString("global_errormessage") ?? mask;
                }
                Log.Error(string.Format(mask, ex.Message), ex);
                if (_status != null) {
                    _status.Status = string.Format(mask, ex.Message);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns the item at zero-based position nr into a SyncEntry whose Count is nr + 1, the
        /// one-based position that ConvertToDeskTimer and CheckFilter use to fetch it again. For
        /// example, nr 0 reads Item(1) and yields Count 1. A position outside 0 to Count - 1
        /// returns null after the folder size has been logged.
        /// </summary>
        public ISyncEntry GetEntry(int nr) {
            if (_folder == null || _folderitems.Count == 0 || nr >= _folderitems.Count || nr < 0) {
                Log.Info("Folder hat nur " + (_folderitems == null ? 0 : _folderitems.Count) + " Items. Gesucht wurde " + nr);
                return null;
            }
            var item = _folderitems.Item(nr + 1);
            if (item is AppointmentItem) {
                SyncEntry result;
                var appointmentItem = item as AppointmentItem;
                result = new SyncEntry {
                    Id = appointmentItem.EntryID,
                    Changed = appointmentItem.LastModificationTime,
                    Count = nr + 1,
                    Name = appointmentItem.Subject,
                    EntryStart = appointmentItem.Start,
                    EntryEnd = appointmentItem.End
                };
                Marshal.ReleaseComObject(appointmentItem);
                return result;
            }
            // A non-appointment item yields null. Recognised Outlook item types are logged
            // together with their MessageClass, which is read through late-bound reflection
            // because the item is held only as object. An unrecognised type is released, marks
            // Outlook for a forced quit and throws InvalidItemException.
            if (item != null) {
                String objectstring = item.ToString();
                String mask = "Eintrag ist kein Termin {0}";
                if (_resourcemanager != null) {
                    mask = _resourcemanager.GetString("outlookserializer_wrongitem") ?? mask;
                }
                String msgString = string.Format(mask, objectstring);
                if (_status != null) {
                    _status.Status = msgString;
                }
                String itemtypestring;
                if (item is MailItem) {
                    itemtypestring = "MailItem";
                } else if (item is ContactItem) {
                    itemtypestring = "ContactItem";
                } else if (item is JournalItem) {
                    itemtypestring = "JournalItem";
                } else if (item is MeetingItem) {
                    itemtypestring = "MeetingItem";
                } else if (item is NoteItem) {
                    itemtypestring = "NoteItem";
                } else if (item is PostItem) {
                    itemtypestring = "PostItem";
                } else if (item is ReportItem) {
                    itemtypestring = "ReportItem";
                } else if (item is RemoteItem) {
                    itemtypestring = "RemoteItem";
                } else if (item is TaskItem) {
                    itemtypestring = "TaskItem";
                } else if (item is TaskRequestItem) {
                    itemtypestring = "TaskRequestItem";
                } else if (item is TaskRequestAcceptItem) {
                    itemtypestring = "TaskRequestAcceptItem";
                } else if (item is TaskRequestDeclineItem) {
                    itemtypestring = "TaskRequestDeclineItem";
                } else if (item is DistListItem) {
                    itemtypestring = "DistListItem";
                } else if (item is DocumentItem) {
                    itemtypestring = "DocumentItem";
                } else {
                    Marshal.ReleaseComObject(item);
                    _forcequit = true;
                    throw new InvalidItemException(msgString);
                }
                object objectmessageclass = item.GetType().InvokeMember("MessageClass",
                    BindingFlags.GetProperty, null, item, null);
                Log.Info("Item ist kein Appointment sondern: " + itemtypestring + " / " + item.GetType() + " / " +
                         objectmessageclass);
                Marshal.ReleaseComObject(item);
            } else {
                Log.Info("Folder Item" + nr + " nicht gefunden (" + _folderitems.Count + ")");
            }
            return null;
        }

        /// <summary>
        /// Looks up an appointment by EntryID in the open folder's store. A failed lookup is logged
        /// and returns null, and so does a non-appointment item. Count is -1 here, unlike the
        /// positive one-based position set by GetEntry(int).
        /// </summary>
        public ISyncEntry GetEntry(String id) {
            if (id == null || _folder == null || _folderitems.Count == 0) {
                return null;
            }
            SyncEntry result = null;
            AppointmentItem aitem = null;
            try {
                var obj = _mapiNs.GetItemFromID(id, _folder.StoreID);
                if (obj is AppointmentItem) {
                    aitem = obj as AppointmentItem;
                }
            } catch (Exception ex) {
                Log.Error("Fehler bei ID " + id + "/" + _folder.StoreID, ex);
                return null;
            }
            if (aitem != null) {
                result = new SyncEntry {
                    Id = aitem.EntryID,
                    Changed = aitem.LastModificationTime,
                    Count = -1,
                    Name = aitem.Subject,
                    EntryStart = aitem.Start,
                    EntryEnd = aitem.End
                };
                Marshal.ReleaseComObject(aitem);
            }
            return result;
        }


        /// <summary>
        /// Converts each entry in turn into the same Desk-Timer entry, so later items overwrite the
        /// fields that earlier ones wrote. The result is true unless a conversion throws.
        /// </summary>
        public bool ConvertToDeskTimer(List<ISyncEntry> nr, ISyncEntry dtaufgabe) {
            for (int i = 0; i < nr.Count; i++) {
                ConvertToDeskTimer(nr[i], dtaufgabe);
            }
            return true;
        }

        /// <summary>
        /// Reads the Outlook item at one-based position nr.Count and copies it in place into the
        /// Appointment held in dtsyncentry.SourceData. Returns false when SourceData is not an
        /// Appointment or the item is not an appointment. Conversion errors propagate after the
        /// item has been released.
        /// </summary>
        public bool ConvertToDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry) {
            var dttermin = dtsyncentry.SourceData as Appointment;
            if (dttermin != null) {
                var o = _folderitems.Item(nr.Count);
                if (o is AppointmentItem) {
                    var appointment = o as AppointmentItem;
                    try {
                        // The private converter returns the object it was given or throws, so
                        // result is true whenever this line completes.
                        var result = (ConvertToDeskTimer(appointment, dttermin) != null);
                        if (result) {
                            // Geaendert was just set from the Outlook item's LastModificationTime,
                            // so the sync entry carries the Outlook change time.
                            dtsyncentry.Changed = dttermin.Geaendert;
                        } 
                        return result;
                    } finally {
                        Marshal.ReleaseComObject(o);   
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes a Desk-Timer appointment to Outlook. nr names the target item by EntryID. When nr
        /// is null, its lookup throws, or the item is not an appointment, a new item is created in
        /// the open folder and a fresh SyncEntry for it takes the place of nr. Returns a
        /// one-element list holding the resulting entry, or null when SourceData is not an
        /// Appointment.
        /// </summary>
        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry) {
            var dttermin = dtsyncentry.SourceData as Appointment;
            if (dttermin == null) {
                return null;
            }
            AppointmentItem appointment = null;
            if (nr != null) {
                object obj;
                try {
                    // A failed lookup, for instance an unknown or null Id, is not an error here.
                    // It only leads to a new item being created.
                    obj = _mapiNs.GetItemFromID(nr.Id, _folder.StoreID);
                } catch (Exception) {
                    obj = null;
                }
                if (obj is AppointmentItem) {
                    appointment = obj as AppointmentItem;
                }
            }
            try {
                if (appointment == null) {
                    var result = new SyncEntry();
                    // The EntryID read below is taken after ConvertToOutlook has called Save on
                    // the new item.
                    appointment = (AppointmentItem)_folderitems.Add(OlItemType.olAppointmentItem);
                    if (ConvertToOutlook(appointment, dttermin)) {
                        result.Id = appointment.EntryID;
                        result.Changed = appointment.LastModificationTime;
                        result.Count = -1;
                        result.Name = dttermin.Name;
                        nr = result;
                    }
                } else if (ConvertToOutlook(appointment, dttermin)) {
                    // For an existing item only Changed is refreshed. Its Id, Count and Name stay
                    // as they were.
                    nr.Changed = appointment.LastModificationTime;
                }
            } finally {
                if (appointment != null) {
                    Marshal.ReleaseComObject(appointment);
                }
            }
            var resultentries = new List<ISyncEntry>();
            resultentries.Add(nr);
            return resultentries;
        }

        /// <summary>
        /// Fetches the item at one-based position nr.Count and applies the filter. Returns false
        /// for a null entry or a non-appointment item.
        /// </summary>
        public bool CheckFilter(ISyncEntry nr) {
            AppointmentItem aitem = null;
            if (nr != null) {
                var obj = _folderitems.Item(nr.Count);
                if (obj is AppointmentItem) {
                    aitem = obj as AppointmentItem;
                }
            }
            if (aitem != null) {
                try {
                    return CheckFilter(aitem);
                } finally {
                    Marshal.ReleaseComObject(aitem);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the appointment passes _syncfilter and should be synced, and false
        /// when a rule rejects it; with no filter everything passes. The privacy and age rules each
        /// can reject on their own, while the two category rules are skipped once something earlier
        /// has rejected. _filtercomment records the latest rule that applied.
        /// </summary>
        private bool CheckFilter(AppointmentItem appointmentItem) {
            bool returnvalue = true;
            if (_syncfilter != null) {
                if (_syncfilter.Private) {
                    /*wenn Privat einschalten muss das appointment privat sein*/
                    if (appointmentItem.Sensitivity == OlSensitivity.olPrivate) {
                        returnvalue = false;
                        _filtercomment = "private";
                    }
                }
                if (_syncfilter.NotPrivate) {
                    /*wenn nicht Privat einschalten, dann darf das appointment nicht privat sein*/
                    if (appointmentItem.Sensitivity != OlSensitivity.olPrivate) {
                        returnvalue = false;
                        _filtercomment = "notprivate";
                    }
                }
                // The date checked is the appointment's end, or the pattern end date for a series.
                // The appointment is rejected only when that date lies strictly before today minus
                // PastDays. For example, with PastDays 30, an end 30 days ago is kept and one 31
                // days ago is rejected.
                if (_syncfilter.Past) {
                    DateTime pastDate = appointmentItem.End; //Termine für die Vergangenheit..
                    if (appointmentItem.IsRecurring) {
                        pastDate = appointmentItem.GetRecurrencePattern().PatternEndDate;
                    }
                    var now = DateTime.Now;
                    if (now.Date.AddDays(-_syncfilter.PastDays) > pastDate.Date) {
                        returnvalue = false;
                        _filtercomment = "old";
                    }
                }
                // The category mode is reduced to two flags. allowNormal true rejects appointments
                // without any category (modes Normal and NormalAndWithoutCategory). syncNormal
                // decides the category match below: when true, appointments carrying a listed
                // category are rejected; when false, appointments carrying none of them are
                // rejected. Any mode not listed keeps both flags true.
                bool syncNormal = true;
                bool allowNormal = true;
                switch (_syncfilter.CategoriesSync) {
                    case SyncFilterCategories.SyncfilterNormal:
                        break;
                    case SyncFilterCategories.SyncfilterWithCategory:
                        allowNormal = false;
                        break;
                    case SyncFilterCategories.SyncfilterWithoutCategory:
                        syncNormal = false;
                        allowNormal = false;
                        break;
                    case SyncFilterCategories.SyncfilterNormalAndWithoutCategory:
                        syncNormal = false;
                        break;

                }
                if (returnvalue && string.IsNullOrEmpty(appointmentItem.Categories)) {
                    if (allowNormal) {
                        _filtercomment = "normal";
                        returnvalue = false;
                    }
                }
                // Filter categories are split on commas and Outlook's on semicolons. Both sides
                // are trimmed and compared exactly, case included. For example, a filter of "Work,
                // Home" against "Home; Travel" matches on "Home". This rule runs only when both
                // lists are non-empty, so an empty filter list leaves categorised appointments
                // accepted.
                if (returnvalue && !string.IsNullOrEmpty(_syncfilter.Categories) && !string.IsNullOrEmpty(appointmentItem.Categories)) {
                    char[] delimiterChars = {','};
                    char[] delimiterChars2 = {';'};
                    String[] sathwords = _syncfilter.Categories.Split(delimiterChars);
                    String[] eathwords = appointmentItem.Categories.Split(delimiterChars2);
                    bool foundcategory = false;
                    // The outer loop stops at the first match. The break ends the inner loop for
                    // that filter word.
                    for (int i = 0; i < sathwords.Length && !foundcategory; i++) {
                        String sword = sathwords[i].Trim();
                        for (int j = 0; j < eathwords.Length; j++) {
                            String eword = eathwords[j].Trim();
                            if (eword == sword) {
                                string mask = "Kategorie: {0}";
                                if (_resourcemanager != null) {
                                    mask = _resourcemanager.GetString("syncfilter_category") ?? mask;
                                }
                                _filtercomment = string.Format(mask, eword);
                                foundcategory = true;
                                break;
                            }
                        }
                    }
                    // A match has already written its category into _filtercomment, even when the
                    // appointment ends up accepted because syncNormal is false.
                    if (syncNormal && foundcategory != false) {
                        returnvalue = false;
                    } else if (!syncNormal && !foundcategory) {
                        _filtercomment = _resourcemanager.GetString("syncfilter_category_nil");
                        returnvalue = false;
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Reads every appointment of the open folder that passes CheckFilter, converts it into a
        /// new Desk-Timer Appointment and adds it to terminContainer. It connects first when no
        /// namespace is open and disconnects in the finally block. An error on one item is logged
        /// with the calendar name and reported, and the loop goes on with the next position. The
        /// return value is always false.
        /// </summary>
        public bool ReadTermine(String kalender, AppointmentContainer terminContainer, KategorieContainer kategoriecontainer) {
            bool disconnect = false;
            if (_mapiNs == null) {
                InitializeConnect();
                disconnect = true;
            }
            try {
                if (_folder != null) {
                    // Items are one-based, so positions run from 1 to Count inclusive.
                    for (int nr = 1; nr <= _folderitems.Count; nr++) {
                        try {
                            var o = _folderitems.Item(nr);
                            try {
                                if (o is AppointmentItem) {
                                    var appointment = o as AppointmentItem;
                                    var dttermin = new Appointment();
                                    var dotermin = CheckFilter(appointment);
                                    if (dotermin) {
                                        dttermin = ConvertToDeskTimer(appointment, dttermin);
                                        if (dttermin != null) {
                                            if (_status != null && _resourcemanager != null) {
                                                String mask = _resourcemanager.GetString("serializer_read") ?? "{0} - Termin {1} eingelesen";
                                                // The count shown is the container size before this
                                                // appointment is added.
                                                _status.Status = string.Format(mask, terminContainer.Count, dttermin.Name);
                                            }
                                            terminContainer.AddTermin(dttermin, true);
                                        }
                                    }
                                }
                            } finally {
                                // Each item is released whether it was an appointment, filtered
                                // out or failed to convert.
                                if (o != null) {
                                    Marshal.ReleaseComObject(o);
                                }
                            }
                        } catch (Exception ex) {
                            Log.Error("Error Kalender: "+kalender, ex);
                            if (_status != null) {
                                String mask = "{0}";
                                if (_resourcemanager != null) {
                                    mask = _resourcemanager.GetString("global_error") ?? mask;
                                }
                                _status.Status = string.Format(mask, ex.StackTrace);
                                mask = "Es ist ein Fehler aufgetreten: {0}";
                                if (_resourcemanager != null) {
                                    mask = _resourcemanager.GetString("global_errormessage") ?? mask;
                                }
                                _status.Status = string.Format(mask, ex.Message);
                            }
                        }
                    }
                }
            } finally {
                if (disconnect) {
                    Disconnect();
                }
            }
            return false;
        }

        /**
         * Outlook.Appointment->Desk-Timer Appointment
         */

        private static Appointment ConvertToDeskTimer(AppointmentItem appointment, Appointment dttermin) {
            // Copies an Outlook appointment into dttermin in place and returns that same object.
            // It copies the times, reminder, sensitivity, creation and change times, first
            // category, body, location and subject. For a series it also translates the recurrence
            // type, interval, weekday data and the deleted and moved occurrences. Any failure, an
            // unsupported Nth instance included, is rethrown wrapped in an Exception that names
            // the subject.
            try {
                dttermin.Occurence.Termin.Terminstart = appointment.Start;
                if (!appointment.AllDayEvent) {
                    dttermin.Occurence.Termin.HasUhrzeitVon = true;
                    if (appointment.ReminderSet) {
                        dttermin.Occurence.Termin.HasAlarmUhrzeit = true;
                        // The alarm time is the start's minutes since midnight minus
                        // ReminderMinutesBeforeStart, clamped at 0 and wrapped into one day, and
                        // it always lies on the start's date. For example, a start at 09:30 (570)
                        // with a 15-minute reminder gives 555, i.e. 09:15; a 600-minute reminder
                        // gives -30, which is clamped to 00:00.
                        int minutes = appointment.Start.Hour * 60 + appointment.Start.Minute;
                        int minAlarm = appointment.ReminderMinutesBeforeStart;
                        minutes -= minAlarm;
                        if (minutes < 0) {
                            minutes = 0;
                        }
                        // Minutes can reach 1440 only if the reminder value is negative. The
                        // subtraction keeps the remainder, so 1500 becomes 60, i.e. 01:00.
                        if (minutes >= 1440) {
                            minutes -= minutes / 1440 * 1440;
                        }
                        int hours = minutes / 60;
                        // Leaves the minutes past the full hour, e.g. 555 gives hours 9 and
                        // minutes 15.
                        minutes -= minutes / 60 * 60;
                        dttermin.Occurence.Termin.AlarmUhrzeit = new DateTime(appointment.Start.Year,
                                                                              appointment.Start.Month,
                                                                              appointment.Start.Day, hours,
                                                                              minutes, 0);
                    }
                }
                if (!appointment.AllDayEvent) {
                    // When both start and end fall exactly on midnight, the appointment is treated
                    // as having no times at all, and both time flags are cleared. Otherwise the
                    // end is taken, and HasUhrzeitBis is set only when the start and end times of
                    // day differ.
                    if (!(appointment.Start.Hour == 0 && appointment.Start.Minute == 0 && appointment.End.Hour == 0 && appointment.End.Minute == 0)) {
                        dttermin.Occurence.Termin.Terminende = appointment.End;
                        if (appointment.Start.TimeOfDay != appointment.End.TimeOfDay) {
                            dttermin.Occurence.Termin.HasUhrzeitBis = true;
                        }
                    } else {
                        dttermin.Occurence.Termin.HasUhrzeitVon = false;
                        dttermin.Occurence.Termin.HasUhrzeitBis = false;
                    }
                }
                dttermin.Geaendert = appointment.LastModificationTime;
                var privat = appointment.Sensitivity;
                dttermin.IsPrivat = privat == OlSensitivity.olPrivate;
                dttermin.Erstellt = appointment.CreationTime;
                // An existing Id is kept, so a Desk-Timer appointment that already has one is not
                // given the Outlook EntryID.
                if (string.IsNullOrEmpty(dttermin.Id)) {
                    dttermin.Id = appointment.EntryID;
                }
                dttermin.Bemerkung = "";
                dttermin.Ort = "";
                // Categories are cleared before filling, so converting into an existing
                // Appointment does not keep old ones.
                if (dttermin.Kategorien.Count != 0) {
                    dttermin.Kategorien.Clear();
                }
                // Only the first Outlook category is kept, cut at the first ";" without trimming;
                // "Work;Private" becomes "Work".
                if (!string.IsNullOrEmpty(appointment.Categories)) {
                    string clist = appointment.Categories;
                    int pos = clist.IndexOf(";", 0);
                    if (pos != -1) {
                        clist = clist.Substring(0, pos);
                    }
                    dttermin.Kategorien.Add(clist);
                }
                dttermin.Bemerkung = appointment.Body;
                dttermin.Ort = appointment.Location;
            
                if (appointment.IsRecurring) {
                    /*Termindatum von PatternDaten holen*/
                    var pattern = appointment.GetRecurrencePattern();
                    // For a series, the Desk-Timer start is the pattern's start date combined with
                    // the appointment's start time, and the end is the pattern's end date combined
                    // with the end time of day already stored. A series without an end gets
                    // DateTime.MaxValue's date, the marker that ConvertToOutlook turns back into
                    // NoEndDate.
                    dttermin.Occurence.Termin.Terminstart = pattern.PatternStartDate.Subtract(pattern.PatternStartDate.TimeOfDay).Add(dttermin.Occurence.Termin.Terminstart.TimeOfDay);
                    dttermin.Occurence.Termin.Terminende = pattern.NoEndDate ? DateTime.MaxValue.Subtract(DateTime.MaxValue.TimeOfDay).Add(dttermin.Occurence.Termin.Terminende.TimeOfDay) : pattern.PatternEndDate.Subtract(pattern.PatternEndDate.TimeOfDay).Add(dttermin.Occurence.Termin.Terminende.TimeOfDay);

                    int intervall = pattern.Interval;
                    // An interval of 0 is stored as 1.
                    if (intervall == 0) {
                        intervall = 1;
                    }
                    dttermin.Occurence.Intervall = intervall;
                    switch (pattern.RecurrenceType) {
                        case OlRecurrenceType.olRecursDaily:
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminTaeglich;
                            break;
                        case OlRecurrenceType.olRecursWeekly:
                            // The Desk-Timer weekday set starts empty and receives one flag for
                            // each Outlook weekday bit that is set.
                            var wochentage = pattern.DayOfWeekMask;
                            dttermin.Occurence.Wochentage = 0;
                            if ((wochentage & OlDaysOfWeek.olSunday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Sonntag;
                            }
                            if ((wochentage & OlDaysOfWeek.olMonday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Montag;
                            }
                            if ((wochentage & OlDaysOfWeek.olTuesday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Dienstag;
                            }
                            if ((wochentage & OlDaysOfWeek.olWednesday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Mittwoch;
                            }
                            if ((wochentage & OlDaysOfWeek.olThursday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Donnerstag;
                            }
                            if ((wochentage & OlDaysOfWeek.olFriday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Freitag;
                            }
                            if ((wochentage & OlDaysOfWeek.olSaturday) != 0) {
                                dttermin.Occurence.Wochentage |= Occurence.Weekday.Samstag;
                            }
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminWoechentlich;

                            break;
                        case OlRecurrenceType.olRecursMonthly:
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminMonatlich;
                            break;
                        case OlRecurrenceType.olRecursMonthNth:
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminMonatlichSpecial;
                            OlDaysOfWeek dayofweek = pattern.DayOfWeekMask;
                            // Only the exact Mo–Fr or Sa+Su masks map to the combined values. Any
                            // other mask, a mixed one included, keeps just its first set day in
                            // the order Sunday to Saturday; e.g. Tuesday plus Thursday yields
                            // Dienstag.
                            if (dayofweek == DayOfWeekMaskMo2Fr) {
                                /*Mo-Fr*/
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Arbeitstag;
                            } else if (dayofweek == DayOfWeekMaskWeekend) {
                                /*Sa/So*/
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Wochenende;
                            } else {
                                if ((dayofweek & OlDaysOfWeek.olSunday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;
                                } else if ((dayofweek & OlDaysOfWeek.olMonday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Montag;
                                } else if ((dayofweek & OlDaysOfWeek.olTuesday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Dienstag;
                                } else if ((dayofweek & OlDaysOfWeek.olWednesday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Mittwoch;
                                } else if ((dayofweek & OlDaysOfWeek.olThursday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Donnerstag;
                                } else if ((dayofweek & OlDaysOfWeek.olFriday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Freitag;
                                } else if ((dayofweek & OlDaysOfWeek.olSaturday) != 0) {
                                    dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Samstag;
                                }
                            }
                            // Outlook Instance values 1 to 4 become week numbers 0 to 3, and
                            // Instance 5 becomes -1. Any other instance throws, and the catch at
                            // the end of the method wraps that exception.
                            if (pattern.Instance == 5) {
                                dttermin.Occurence.MonatSpecialWochennummer = -1;
                            } else if ((pattern.Instance >= 1) && (pattern.Instance <= 4)) {
                                dttermin.Occurence.MonatSpecialWochennummer = pattern.Instance - 1;
                            } else {
                                throw new NotSupportedException("olRecursMonthNth von " + pattern.Instance +
                                                                " wird nicht unterstützt");
                            }
                            break;
                        case OlRecurrenceType.olRecursYearly:
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminJaehrlich;
                            // The interval is divided by 12 here and multiplied by 12 in
                            // ConvertToOutlook, so 12 becomes 1 and back again. Integer division
                            // drops any remainder, e.g. 18 gives 1.
                            dttermin.Occurence.Intervall = pattern.Interval/12;
                            break;
                        case OlRecurrenceType.olRecursYearNth:
                            if (pattern.Instance == 5) {
                                dttermin.Occurence.MonatSpecialWochennummer = -1;
                            } else if ((pattern.Instance >= 1) && (pattern.Instance <= 4)) {
                                dttermin.Occurence.MonatSpecialWochennummer = pattern.Instance - 1;
                            } else {
                                throw new NotSupportedException("olRecursYearNth von " + pattern.Instance +
                                                                " wird nicht unterstützt");
                            }
                            // A YearNth pattern is stored as a monthly special series with
                            // Outlook's interval copied unchanged. Only its first set weekday is
                            // kept, without the Mo–Fr or weekend check of the MonthNth case.
                            dttermin.Occurence.Type = Occurence.RepeatType.TerminMonatlichSpecial;
                            dttermin.Occurence.Intervall = pattern.Interval;
                            OlDaysOfWeek weekday = pattern.DayOfWeekMask;
                            if ((weekday & OlDaysOfWeek.olSunday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Sonntag;
                            } else if ((weekday & OlDaysOfWeek.olMonday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Montag;
                            } else if ((weekday & OlDaysOfWeek.olTuesday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Dienstag;
                            } else if ((weekday & OlDaysOfWeek.olWednesday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Mittwoch;
                            } else if ((weekday & OlDaysOfWeek.olThursday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Donnerstag;
                            } else if ((weekday & OlDaysOfWeek.olFriday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Freitag;
                            } else if ((weekday & OlDaysOfWeek.olSaturday) != 0) {
                                dttermin.Occurence.MonatSpecialWochentag = Occurence.Weekday.Samstag;
                            }
                            break;
                    }
                    var o = pattern.Exceptions;
                    // Both exception lists are cleared first, so converting into an existing
                    // Appointment does not keep old exceptions.
                    if (dttermin.Occurence.TermineDeleted != null) {
                        dttermin.Occurence.TermineDeleted.Clear();
                    }
                    if (dttermin.Occurence.TermineMoved != null) {
                        dttermin.Occurence.TermineMoved.Clear();
                    }
                    if (o != null) {
                        // All deleted occurrences are collected first, then the moved ones. The
                        // Exceptions collection is one-based. OriginalDate holds the start time
                        // too; the Desk-Timer lists keep only the date.
                        for (int i = 0; i < o.Count; i++) {
                            var e = o.Item(i + 1);
                            if (e.Deleted) {
                                dttermin.Occurence.AddTerminDeleted(e.OriginalDate.Date);
                            }
                        }
                        for (int i = 0; i < o.Count; i++) {
                            var e = o.Item(i + 1);
                            if (!e.Deleted) {
                                var m = new AppointmentDate();
                                m.Originaldate = e.OriginalDate.Date;
                                // For a moved occurrence, the time flags, end and alarm are taken
                                // from its own AppointmentItem by the same rules as for the series
                                // above. An all-day moved occurrence has all three flags cleared.
                                AppointmentItem nOAppointment = e.AppointmentItem;
                                m.Terminstart = nOAppointment.Start;
                                if (!nOAppointment.AllDayEvent) {
                                    m.HasUhrzeitVon = true;
                                    if (nOAppointment.ReminderSet) {
                                        m.HasAlarmUhrzeit = true;
                                        int minutes = nOAppointment.Start.Hour * 60 + nOAppointment.Start.Minute;
                                        int minAlarm = nOAppointment.ReminderMinutesBeforeStart;
                                        minutes -= minAlarm;
                                        if (minutes < 0) {
                                            minutes = 0;
                                        }
                                        if (minutes >= 1440) {
                                            minutes -= minutes / 1440 * 1440;
                                        }
                                        int hours = minutes / 60;
                                        minutes -= minutes / 60 * 60;
                                        m.AlarmUhrzeit = new DateTime(nOAppointment.Start.Year,
                                                                      nOAppointment.Start.Month,
                                                                      nOAppointment.Start.Day, hours, minutes, 0);
                                    } else {
                                        m.HasAlarmUhrzeit = false;
                                    }
                                } else {
                                    m.HasUhrzeitVon = false;
                                    m.HasUhrzeitBis = false;
                                    m.HasAlarmUhrzeit = false;
                                }
                                if (!nOAppointment.AllDayEvent) {
                                    if (
                                        !(nOAppointment.Start.Hour == 0 && nOAppointment.Start.Minute == 0 && nOAppointment.End.Hour == 0 && nOAppointment.End.Minute == 0)) {
                                        m.Terminende = nOAppointment.End;
                                        if (m.Terminstart.TimeOfDay != m.Terminende.TimeOfDay) {
                                            m.HasUhrzeitBis = true;
                                        }
                                    } else {
                                        m.HasUhrzeitVon = false;
                                        m.HasUhrzeitBis = false;
                                    }
                                }
                                dttermin.Occurence.AddTerminMoved(m);
                            }
                        }
                    }
                } else {
                    // For a one-off all-day appointment the end is moved back by one day, so an
                    // end at the midnight after the last day becomes that last day itself.
                    dttermin.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
                    dttermin.Occurence.Termin.Terminende = appointment.AllDayEvent ? appointment.End.AddDays(-1.0) : appointment.End;
                }
                dttermin.Name = appointment.Subject;
                return dttermin;
            }
            catch (Exception e) {
                if (appointment != null) {
                    throw new Exception("Fehler beim konvertieren zum Desk-Timer! ('" + appointment.Subject + "') ", e);
                }
                throw new Exception("Fehler beim konvertieren zum Desk-Timer! (Termin nicht vorhanden) ", e);
            }
        }

        /**
         * DeskTimer.net.items.desktimer.appointment.Appointment -> Outlook.Appointment
         */

        private static bool ConvertToOutlook(AppointmentItem appointment, Appointment dttermin) {
            // Writes dttermin into an Outlook appointment, saves it, and then applies the deleted
            // and moved occurrences to the saved series. Appointment lists are refused before
            // anything is written. The method returns true or throws; every failure inside the try
            // block is rethrown wrapped with the name and occurrence text.
            if (dttermin.Occurence.Type == Occurence.RepeatType.TerminEinmaligListe) {
                throw new SyncNotSupported("Terminlisten können nicht synchronisiert werden.");
            }
            try {
                // FindNextOccurence from the start must yield a real date. DateTime.MinValue's
                // date counts as no occurrence and stops the conversion.
                DateTime nextoccurence = dttermin.Occurence.FindNextOccurence(dttermin.Occurence.Termin.Terminstart);
                if (nextoccurence.Date == DateTime.MinValue.Date) {
                    throw new Exception("Der erste Termin konnte nicht ermittelt werden. (" + dttermin.Name + ") ");
                }
                // Any existing recurrence is removed before the new values are written, so an item
                // turned into a one-off or into another pattern type does not keep its old
                // pattern.
                appointment.ClearRecurrencePattern();
                DateTime start = dttermin.Occurence.Termin.Terminstart;
                if (dttermin.Occurence.Termin.HasUhrzeitVon) {
                    appointment.Start = start;
                    if (dttermin.Occurence.Termin.HasUhrzeitBis) {
                        if (dttermin.Occurence.Type == Occurence.RepeatType.TerminEinmalig) {
                            // A one-off appointment whose end lies before its start on the same day
                            // is treated as running overnight, and one day is added to the end.
                            if (dttermin.Occurence.Termin.Terminende.CompareTo(dttermin.Occurence.Termin.Terminstart) < 0 && dttermin.Occurence.Termin.Terminende.Date.Equals(dttermin.Occurence.Termin.Terminstart.Date)) {
                                appointment.End = dttermin.Occurence.Termin.Terminende.AddDays(1.0);
                            } else {
                                appointment.End = dttermin.Occurence.Termin.Terminende;
                            }
                        } else {
                            // For a series only the time of day counts, and the short time strings
                            // are compared as text. If the end is not later than the start, the
                            // end falls on the next day; with 24-hour text such as 22:00 and 01:00
                            // the end becomes 01:00 on the day after the start. Otherwise the end
                            // keeps the start's date.
                            if (dttermin.Occurence.Termin.Terminstart.ToShortTimeString().CompareTo(dttermin.Occurence.Termin.Terminende.ToShortTimeString()) < 0) {
                                appointment.End = start
                                    .AddHours(-start.Hour + dttermin.Occurence.Termin.Terminende.Hour)
                                    .AddMinutes(-start.Minute + dttermin.Occurence.Termin.Terminende.Minute);
                            } else {
                                appointment.End = start
                                    .AddHours(-start.Hour + dttermin.Occurence.Termin.Terminende.Hour)
                                    .AddMinutes(-start.Minute + dttermin.Occurence.Termin.Terminende.Minute)
                                    .AddDays(1.0);
                            }
                        }
                    } else {
                        // Without an end time, the appointment gets zero duration and ends at its
                        // start.
                        appointment.Duration = 0;
                    }
                } else {
                    // No start time means an all-day appointment of one day (1440 minutes) on the
                    // start date. The one-off case below may widen this span.
                    appointment.Start = start.Date;
                    int duration = 1440; /*ein ganzer Tag*/
                    appointment.Duration = duration;
                    appointment.AllDayEvent = true;
                }

                appointment.Subject = dttermin.Name;
                appointment.Body = dttermin.Bemerkung;
                appointment.Location = dttermin.Ort;
                appointment.Sensitivity = dttermin.IsPrivat ? OlSensitivity.olPrivate : OlSensitivity.olNormal;
                if (dttermin.Occurence.Termin.HasAlarmUhrzeit) {
                    // Without a start time, the reminder fires 0 minutes before the start.
                    // Otherwise the alarm time is placed on the start's day, and its distance to
                    // the start becomes ReminderMinutesBeforeStart, clamped at 0. For example, a
                    // 09:30 start with a 09:15 alarm gives 15, and a 10:00 alarm gives -30, which
                    // becomes 0.
                    if (!dttermin.Occurence.Termin.HasUhrzeitVon) {
                        appointment.ReminderMinutesBeforeStart = 0;
                    } else {
                        DateTime alarm = start.AddHours(dttermin.Occurence.Termin.AlarmUhrzeit.Hour -
                                                        dttermin.Occurence.Termin.Terminstart.Hour).AddMinutes(
                                                            dttermin.Occurence.Termin.AlarmUhrzeit.Minute -
                                                            dttermin.Occurence.Termin.Terminstart.Minute);
                        var ts = dttermin.Occurence.Termin.Terminstart - alarm;
                        if (ts.TotalMinutes < 0) {
                            appointment.ReminderMinutesBeforeStart = 0;
                        } else {
                            appointment.ReminderMinutesBeforeStart = (int) ts.TotalMinutes;
                        }
                    }
                    appointment.ReminderSet = true;
                } else {
                    appointment.ReminderSet = false;
                }
                // Only the first category the collection enumerates is written, the counterpart of
                // the single category ConvertToDeskTimer reads back. With no categories, the
                // Outlook value is left unchanged.
                if (dttermin.Kategorien.Count > 0) {
                    var e = dttermin.Kategorien.GetEnumerator();
                    e.MoveNext();
                    appointment.Categories = e.Current;
                }
                // Each series type obtains its pattern from GetRecurrencePattern. An end on
                // DateTime.MaxValue's date is the no-end marker and becomes NoEndDate; any other
                // end sets PatternEndDate.
                switch (dttermin.Occurence.Type) {
                    case Occurence.RepeatType.TerminJaehrlich:
                        var yearlyPatern = appointment.GetRecurrencePattern();
                        yearlyPatern.RecurrenceType = OlRecurrenceType.olRecursYearly;
                        yearlyPatern.PatternStartDate = dttermin.Occurence.Termin.Terminstart;
                        if (dttermin.Occurence.Termin.Terminende.Date == DateTime.MaxValue.Date) {
                            yearlyPatern.NoEndDate = true;
                        } else {
                            yearlyPatern.PatternEndDate = dttermin.Occurence.Termin.Terminende;
                        }
                        // Multiplied by 12 to undo the division in ConvertToDeskTimer, so 1
                        // becomes 12.
                        yearlyPatern.Interval = dttermin.Occurence.Intervall*12;
                        break;
                    case Occurence.RepeatType.TerminTaeglich:
                        var dailyPatern = appointment.GetRecurrencePattern();
                        dailyPatern.RecurrenceType = OlRecurrenceType.olRecursDaily;
                        dailyPatern.PatternStartDate = dttermin.Occurence.Termin.Terminstart;
                        if (dttermin.Occurence.Termin.Terminende.Date == DateTime.MaxValue.Date) {
                            dailyPatern.NoEndDate = true;
                        } else {
                            dailyPatern.PatternEndDate = dttermin.Occurence.Termin.Terminende;
                        }
                        dailyPatern.Interval = dttermin.Occurence.Intervall;

                        break;
                    case Occurence.RepeatType.TerminMonatlich:
                        var monthlyPatern = appointment.GetRecurrencePattern();
                        monthlyPatern.RecurrenceType = OlRecurrenceType.olRecursMonthly;
                        monthlyPatern.PatternStartDate = dttermin.Occurence.Termin.Terminstart;
                        if (dttermin.Occurence.Termin.Terminende.Date == DateTime.MaxValue.Date) {
                            monthlyPatern.NoEndDate = true;
                        } else {
                            monthlyPatern.PatternEndDate = dttermin.Occurence.Termin.Terminende;
                        }
                        monthlyPatern.Interval = dttermin.Occurence.Intervall;
                        // The monthly pattern repeats on the day of month of the start.
                        monthlyPatern.DayOfMonth = dttermin.Occurence.Termin.Terminstart.Day;
                        break;
                    case Occurence.RepeatType.TerminMonatlichSpecial:
                        var monthlySpecilPatern = appointment.GetRecurrencePattern();
                        monthlySpecilPatern.RecurrenceType = OlRecurrenceType.olRecursMonthNth;
                        monthlySpecilPatern.PatternStartDate = dttermin.Occurence.Termin.Terminstart;
                        monthlySpecilPatern.Interval = dttermin.Occurence.Intervall;
                        // Week number -1 becomes Instance 5 and 0 to 3 become 1 to 4, the reverse
                        // of ConvertToDeskTimer. Any other value throws.
                        if (dttermin.Occurence.MonatSpecialWochennummer == -1) {
                            monthlySpecilPatern.Instance = 5;
                        } else if (dttermin.Occurence.MonatSpecialWochennummer >= -1 &&
                                   dttermin.Occurence.MonatSpecialWochennummer < 4) {
                            monthlySpecilPatern.Instance = dttermin.Occurence.MonatSpecialWochennummer + 1;
                        } else {
                            throw new NotSupportedException("Der Intervall dieses Termins wird nicht unterstützt! ('" +
                                                            dttermin.Name + "'): " + monthlySpecilPatern.Instance);
                        }
                        OlDaysOfWeek dayofweek = 0;
                        // Combined weekday values have no case here: Sa/So is refused by
                        // IsSyncSupported, and Mo–Fr cannot be held in a desk-calendar file.
                        switch (dttermin.Occurence.MonatSpecialWochentag) {
                            case Occurence.Weekday.Montag:
                                dayofweek = OlDaysOfWeek.olMonday;
                                break;
                            case Occurence.Weekday.Dienstag:
                                dayofweek = OlDaysOfWeek.olTuesday;
                                break;
                            case Occurence.Weekday.Mittwoch:
                                dayofweek = OlDaysOfWeek.olWednesday;
                                break;
                            case Occurence.Weekday.Donnerstag:
                                dayofweek = OlDaysOfWeek.olThursday;
                                break;
                            case Occurence.Weekday.Freitag:
                                dayofweek = OlDaysOfWeek.olFriday;
                                break;
                            case Occurence.Weekday.Samstag:
                                dayofweek = OlDaysOfWeek.olSaturday;
                                break;
                            case Occurence.Weekday.Sonntag:
                                dayofweek = OlDaysOfWeek.olSunday;
                                break;
                        }
                        // A weekday value with no case above leaves the mask at 0.
                        monthlySpecilPatern.DayOfWeekMask = dayofweek;
                        if (dttermin.Occurence.Termin.Terminende.Date == DateTime.MaxValue.Date) {
                            monthlySpecilPatern.NoEndDate = true;
                        } else {
                            monthlySpecilPatern.PatternEndDate = dttermin.Occurence.Termin.Terminende;
                        }
                        break;
                    case Occurence.RepeatType.TerminWoechentlich:
                        var weekPatern = appointment.GetRecurrencePattern();
                        weekPatern.RecurrenceType = OlRecurrenceType.olRecursWeekly;
                        weekPatern.PatternStartDate = dttermin.Occurence.Termin.Terminstart;
                        if (dttermin.Occurence.Termin.Terminende.Date == DateTime.MaxValue.Date) {
                            weekPatern.NoEndDate = true;
                        } else {
                            weekPatern.PatternEndDate = dttermin.Occurence.Termin.Terminende;
                        }
                        weekPatern.Interval = dttermin.Occurence.Intervall;
                        // Each Desk-Timer weekday flag sets the matching Outlook bit in a mask
                        // that starts at 0.
                        OlDaysOfWeek weekOfMask = 0;
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Samstag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olSaturday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Montag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olMonday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Dienstag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olTuesday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Mittwoch) != 0) {
                            weekOfMask |= OlDaysOfWeek.olWednesday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Donnerstag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olThursday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Freitag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olFriday;
                        }
                        if ((dttermin.Occurence.Wochentage & Occurence.Weekday.Sonntag) != 0) {
                            weekOfMask |= OlDaysOfWeek.olSunday;
                        }
                        weekPatern.DayOfWeekMask = weekOfMask;
                        break;
                    // For a one-off, start and end are set again here, and AllDayEvent is set
                    // explicitly in both branches. An all-day one-off spans whole days from the
                    // start date to the end date inclusive; start and end two days apart give (2 +
                    // 1) × 1440 = 4320 minutes. An end on the no-end marker leaves End as it was
                    // set earlier.
                    case Occurence.RepeatType.TerminEinmalig:
                        if (dttermin.Occurence.Termin.HasUhrzeitVon) {
                            appointment.Start = dttermin.Occurence.Termin.Terminstart;
                            if (dttermin.Occurence.Termin.HasUhrzeitBis) {
                                if (dttermin.Occurence.Termin.Terminende.CompareTo(dttermin.Occurence.Termin.Terminstart) < 0 && dttermin.Occurence.Termin.Terminende.Date.Equals(dttermin.Occurence.Termin.Terminstart.Date)) {
                                    appointment.End = dttermin.Occurence.Termin.Terminende.AddDays(1.0);
                                } else {
                                    appointment.End = dttermin.Occurence.Termin.Terminende;
                                }
                            } else {
                                appointment.Duration = 0;
                            }
                            appointment.AllDayEvent = false;
                        } else {
                            appointment.Start = dttermin.Occurence.Termin.Terminstart.Date;
                            if (!(dttermin.Occurence.Termin.Terminende.Date.Equals(DateTime.MaxValue.Date))) {
                                appointment.End = dttermin.Occurence.Termin.Terminende.Date;
                            }
                            int duration = (appointment.End.Subtract(appointment.Start).Days + 1)*1440;
                            appointment.Duration = duration;
                            appointment.AllDayEvent = true;
                        }
                        break;
                }
                // The item is saved before any exceptions are applied; each exception is then
                // saved or deleted separately. For a new item, this save is what gives it the
                // EntryID that ConvertFromDeskTimer reads.
                appointment.Save();
                if (dttermin.Occurence.Type != Occurence.RepeatType.TerminEinmalig) {
                    RecurrencePattern o = appointment.GetRecurrencePattern();

                    /*Nach dem save()-Aufruf wird die Parentreferenz auf "unbekannt (negative Value)" gesetzt
                    http://msdn.microsoft.com/en-us/library/bb210732.aspx
                    .... reference a Recurrence. If a recurring Microsoft Outlook item is modified and saved, 
                    this property returns an invalid Recurrence reference....
                    */
                    if (o != null) {
                        // ds lists each original date of a deleted or moved occurrence once. Each
                        // date is then handled as a deletion, a move, or both checks in turn.
                        var ds = new List<DateTime>();
                        if (dttermin.Occurence.TermineDeleted != null) {
                            foreach (DateTime d in dttermin.Occurence.TermineDeleted) {
                                if (!ds.Contains(d)) {
                                    ds.Add(d);
                                }
                            }
                        }
                        if (dttermin.Occurence.TermineMoved != null) {
                            foreach (var d in dttermin.Occurence.TermineMoved) {
                                if (!ds.Contains(d.Originaldate)) {
                                    ds.Add(d.Originaldate);
                                }
                            }
                        }
                        /*weil Outlook sonst Exceptions nicht findet*/
                        ds.Sort(new DateTimeComparable());
                        /* Exceptions für den Termin */
                        foreach (
                            DateTime d in
                                ds) {
                            if (dttermin.Occurence.TermineDeleted != null) {
                                DateTime dm = DateTime.MinValue;
                                foreach (DateTime dmd in dttermin.Occurence.TermineDeleted) {
                                    if (dmd.Equals(d)) {
                                        dm = dmd;
                                        break;
                                    }
                                }
                                // A deleted date that also has a moved entry on the same calendar
                                // day is not deleted, because the move below handles that
                                // occurrence. Deleted dates are matched to d exactly, while moved
                                // ones are matched by calendar day.
                                if (dm != DateTime.MinValue) {
                                    bool hassameday = false;
                                    if (dttermin.Occurence.TermineMoved != null) {
                                        foreach (
                                            var od in
                                                dttermin.Occurence.TermineMoved) {
                                            if (dm.Date == od.Originaldate.Date) {
                                                hassameday = true;
                                            }
                                        }
                                    }
                                    if (!hassameday) {
                                        // The occurrence is addressed by its original date plus
                                        // the series' start time, since GetOccurrence takes the
                                        // occurrence's start. If no occurrence starts there, the
                                        // call throws and the whole conversion fails through the
                                        // outer catch.
                                        AppointmentItem exc = o.GetOccurrence(dm.Add(dttermin.Occurence.Termin.Terminstart.TimeOfDay));
                                        exc.Subject = dttermin.Name;
                                        exc.Delete();
                                        Marshal.ReleaseComObject(exc);
                                    }
                                }
                            }

                            /*EXC Termine neu anlegen*/
                            if (dttermin.Occurence.TermineMoved != null) {
                                AppointmentDate moved = null;
                                foreach (
                                    var dm in
                                        dttermin.Occurence.TermineMoved) {
                                    // Only the first moved entry whose original date equals d is
                                    // applied.
                                    if (dm.Originaldate.Equals(d)) {
                                        moved = dm;
                                        break;
                                    }
                                }
                                if (moved != null) {
                                    AppointmentItem exc = o.GetOccurrence(moved.Originaldate.Add(dttermin.Occurence.Termin.Terminstart.TimeOfDay));
                                    exc.Subject = dttermin.Name;
                                    exc.Start = moved.Terminstart;
                                    // A moved occurrence with a start time but no end time ends at
                                    // its start time on its end date, which gives zero length when
                                    // both dates agree.
                                    if (moved.HasUhrzeitVon && !moved.HasUhrzeitBis) {
                                        exc.End = moved.Terminende.Date.Add(moved.Terminstart.TimeOfDay);
                                    } else {
                                        exc.End = moved.Terminende;
                                    }
                                    // The reminder follows the same rule as for the series.
                                    // Without an alarm, the occurrence's reminder settings are
                                    // left untouched.
                                    if (moved.HasAlarmUhrzeit) {
                                        exc.ReminderSet = true;
                                        var alarm = moved.Terminstart
                                            .AddHours(moved.AlarmUhrzeit.Hour - moved.Terminstart.Hour)
                                            .AddMinutes(moved.AlarmUhrzeit.Minute - moved.Terminstart.Minute);

                                        var ts = moved.Terminstart - alarm;
                                        if (ts.TotalMinutes < 0) {
                                            exc.ReminderMinutesBeforeStart = 0;
                                        } else {
                                            exc.ReminderMinutesBeforeStart = (int) ts.TotalMinutes;
                                        }
                                    }
                                    exc.Save();
                                    Marshal.ReleaseComObject(exc);
                                }
                            }
                        }
                    }
                }
            } catch (Exception e) {
                if (appointment != null) {
                    throw new Exception(
                        "Fehler beim konvertieren nach Outlook! ('" + dttermin.Name + "/" + dttermin.Occurence + "'): " +
                        e.Message, e);
                }
                throw new Exception("Fehler beim konvertieren nach Outlook! (Termin nicht vorhanden): " + e.Message, e);
            }
            return true;
        }

        /// <summary>
        /// Applies the SyncModifier rules to the Outlook appointment with the given EntryID after a
        /// sync step. Both rule kinds act only when the sync direction is BIDIRECTIONAL or OUT and
        /// the item was found as an appointment, and each kind saves the item. With no id, no
        /// modifier, or an item that is not an appointment, nothing changes.
        /// </summary>
        public void ApplyConversion(ISyncEntry syncentryremote) {
            AppointmentItem appointment = null;
            if (syncentryremote != null && syncentryremote.Id != null) {
                // Needs an open folder, since its StoreID is used for the lookup.
                var obj = _mapiNs.GetItemFromID(syncentryremote.Id, _folder.StoreID);
                if (obj is AppointmentItem) {
                    appointment = obj as AppointmentItem;
                }
            }
            /*Modifier prüfen (zB Kategorienersetzen)*/
            if (SyncModifier != null && SyncModifier.KategorieReplaceConditionList != null && SyncModifier.KategorieReplaceConditionList.Count > 0) {
                if ((SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.BIDIRECTIONAL || SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.OUT) && appointment != null) {
                    // Rules run in list order and each one writes Categories directly, so a later
                    // matching rule overrides an earlier one. A rule without a Name applies to
                    // every appointment: with no Value it clears the categories, and with a Value
                    // it sets them. A rule with a Name applies when the subject contains that
                    // Name, ignoring case.
                    foreach (var kr in SyncModifier.KategorieReplaceConditionList) {
                        bool replace = false;
                        if (string.IsNullOrEmpty(kr.Name)) {
                            if (string.IsNullOrEmpty(kr.Value)) {
                                if (!string.IsNullOrEmpty(appointment.Categories)) {
                                    /*Kategorien vollständig entfernen*/
                                    int catcount = appointment.Categories.Length;
                                    // Cuts the string from the end, one position at a time, until
                                    // it is empty; "Work" becomes "Wor", "Wo", "W", then "".
                                    for (int ictcount = catcount - 1; ictcount >= 0; ictcount--) {
                                        appointment.Categories = appointment.Categories.Remove(ictcount);
                                    }
                                }
                            } else {
                                /*Kategorien hinzufügen*/
                                replace = true;
                            }
                        } else {
                            var result = appointment.Subject.IndexOf(kr.Name, StringComparison.OrdinalIgnoreCase);
                            if (result >= 0) {
                                replace = true;
                            }
                        }
                        if (replace) {
                            if (string.IsNullOrEmpty(kr.Value)) {
                                if (!string.IsNullOrEmpty(appointment.Categories)) {
                                    /*Kategorien vollständig entfernen*/
                                    int catcount = appointment.Categories.Length;
                                    for (int ictcount = catcount - 1; ictcount >= 0; ictcount--) {
                                        appointment.Categories = appointment.Categories.Remove(ictcount);
                                    }
                                }
                            } else {
                                appointment.Categories = kr.Value;
                            }
                        }
                    }
                    // A single Save covers all category rules.
                    appointment.Save();
                }
            }
            // DisableAlarm switches the reminder off and saves separately from the category rules.
            if (SyncModifier != null && SyncModifier.DisableAlarm) {
                if ((SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.BIDIRECTIONAL || SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.OUT) && appointment != null) {
                    appointment.ReminderSet = false;
                    appointment.Save();
                }
            }
            if (appointment != null) {
                Marshal.ReleaseComObject(appointment);
            }
        }

        /// <summary>
        /// Returns false when SourceData is not an Appointment. Throws SyncNotSupported for
        /// appointment lists and for monthly special series on Wochenende, and returns true for
        /// everything else.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry) {
            var dttermin = dtsyncentry.SourceData as Appointment;
            if (dttermin == null) {
                return false;
            }
            if (dttermin.Occurence.Type == Occurence.RepeatType.TerminEinmaligListe) {
                throw new SyncNotSupported("Terminlisten können nicht synchronisiert werden");
            }
            if (dttermin.Occurence.Type == Occurence.RepeatType.TerminMonatlichSpecial &&
                dttermin.Occurence.MonatSpecialWochentag == Occurence.Weekday.Wochenende) {
                throw new SyncNotSupported("Monatliche Termine mit Wochenende wird nicht unterstüzt");
            }
            return true;
        }


        /// <summary>
        /// Always returns true, whatever entries are passed.
        /// </summary>
        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry) {
            return true;
        }
    }
}
