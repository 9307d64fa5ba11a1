using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using DeskTimer.net.items.desktimer.serializer;
using DeskTimer.net.items.desktimer.todo;
using DeskTimer.net.helper;
using DeskTimer.net;
using DeskConnect.synchronize;

namespace DeskConnect.items.connector.ical {
    /// <summary>
    ///  Connector zum Lesen und Schreiben von Aufgaben in der ics-Datei
    /// </summary>
    public class VTodoConnector: ITodoSerializer, IRemoteConnector
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cached VTODO components from the last sync-mode read, one Hashtable per component
        /// mapping a property name such as UID or SUMMARY to its VCalendarContentLine. It stays
        /// null until ReadAufgaben runs with readforsync set, is changed in place by the sync
        /// members, and is written back by WriteAufgaben when that is given no container.
        /// </summary>
        LinkedList<Hashtable> _icsaufgaben;
        SyncFilter _syncfilter;
        /// <summary>
        /// Reason text of the last rejection by CheckFilter ("notfound", "private", "notprivate" or
        /// "Kategorie: ..."); a passing check leaves the previous text in place.
        /// </summary>
        string _filtercomment;
        /// <summary>
        /// Passed unchanged to every CalcDateTime and ParseDateTime call, so it steers how all date
        /// properties are written and read.
        /// </summary>
        bool _synctimezonedeactivated;

        public string FilterComment {
            get {
                return _filtercomment;
            }
        }

        public VTodoConnector()
        {
            _synctimezonedeactivated = false;
        }

        /// <summary>
        /// Filter used by CheckFilter; while it is null every component passes.
        /// </summary>
        public SyncFilter SyncFilter {
            get {
                return _syncfilter;
            }
            set {
                _syncfilter = value;
            }
        }

        public bool SyncTimeZoneDeactivated {
            get {
                return _synctimezonedeactivated;
            }
            set {
                _synctimezonedeactivated = value;
            }
        }

        /// <summary>
        /// Finds the cached component whose UID equals nr.Id by linear scan and applies the filter
        /// to it. A null nr or an unknown id returns false with the comment "notfound". It walks
        /// _icsaufgaben, so it needs a prior sync-mode read.
        /// </summary>
        public bool CheckFilter(ISyncEntry nr)
        {
            Hashtable todoentry = null;

            if (nr != null)
            {
                foreach (Hashtable hash in _icsaufgaben)
                {
                    if (hash != null)
                    {
                        VCalendarContentLine cline = (VCalendarContentLine)hash["UID"];
                        if (cline != null)
                        {
                            if (cline.Value == nr.Id)
                            {
                                todoentry = hash;
                                break;
                            }
                        }
                    }
                }
            }

            if (todoentry != null) {
                return CheckFilter(todoentry);
            } else {
                _filtercomment = "notfound";
                return false;
            }
        }

        /// <summary>
        /// Returns true when the component passes and false when the filter excludes it. Private
        /// and NotPrivate are exclusion switches, so setting both rejects every component, and the
        /// later "notprivate" comment does not replace "private" because only one of the two can
        /// apply.
        /// </summary>
        private bool CheckFilter(Hashtable todoentry)
        {
            bool rueck = true;

            if (_syncfilter != null)
            {
                bool isprivate = false;

                // Only the exact value PRIVATE counts as private; a missing CLASS or any other
                // value, such as CONFIDENTIAL, is treated as not private.
                VCalendarContentLine line = (VCalendarContentLine)todoentry["CLASS"];
                if (line != null)
                {
                    if (line.Value == "PRIVATE")
                    {
                        isprivate = true;
                    }
                }

                if (_syncfilter.Private)
                {
                    if (isprivate)
                    {
                        rueck = false;
                        _filtercomment = "private";
                    }
                }

                if (_syncfilter.NotPrivate)
                {
                    if (!isprivate)
                    {
                        rueck = false;
                        _filtercomment = "notprivate";
                    }
                }

                VCalendarContentLine categories = (VCalendarContentLine)todoentry["CATEGORIES"];
                // Categories are checked only while the entry is still accepted, so a privacy
                // rejection keeps its own comment.
                if (rueck && !String.IsNullOrEmpty(_syncfilter.Categories))
                {
                    if ((categories != null) && (!String.IsNullOrEmpty(categories.Value)))
                    {
                        char[] split_syncfilter_char = new char[] { ',' };

                        string[] filterkat = _syncfilter.Categories.Split(split_syncfilter_char);
                        string[] icalkat = categories.Value.Split(split_syncfilter_char);

                        // Rejects on any shared category, compared after trimming and
                        // case-sensitively. For example, filter "Work, Home" against CATEGORIES
                        // "Home,Misc" matches "Home" and sets the comment to "Kategorie: Home".
                        // The outer loop stops once rueck turns false.
                        for (int kat = 0; kat < filterkat.Length && rueck == true; kat++)
                        {
                            string filter_entry = filterkat[kat].Trim();
                            for (int i = 0; i < icalkat.Length; i++)
                            {
                                string ical_entry = icalkat[i].Trim();
                                if (ical_entry == filter_entry)
                                {
                                    rueck = false;
                                    _filtercomment = "Kategorie: " + ical_entry;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return rueck;
        }

        /// <summary>
        /// Plain load into the container that leaves the sync cache untouched.
        /// </summary>
        public bool ReadAufgaben(Stream inputstream, TodoContainer aufgabenContainer)
        {
            return ReadAufgaben(inputstream, aufgabenContainer, false); ;
        }

        public bool ReadAufgaben(Stream inputstream, TodoContainer aufgabenContainer, bool readforsync)
        {
            if (readforsync)
            {
                _icsaufgaben = new LinkedList<Hashtable>();
            }

            StreamReader reader = new StreamReader(inputstream, Encoding.UTF8);
            Hashtable aufgcont = new Hashtable();
            bool readingvcalendar = false;
            bool readingvtodo = false;
            // Counts open sub-components inside the current VTODO; properties are taken only at
            // depth 0.
            int nesteddepth = 0;

            //es sollen die Zeilen gelesen werden, die mit einem Blank beginnen sofort an die vorangegangene Zeile angehängt werden.
            string nextLine = reader.ReadLine();
            while(nextLine != null) {
                string currentLineBuf = nextLine;
                nextLine = reader.ReadLine(); 
                
                // Only the first space of a continuation line is dropped, so "SUMMARY:Buy"
                // followed by " milk" becomes "SUMMARY:Buymilk". An empty line stops the
                // unfolding, and the look-ahead line is kept for the next outer pass.
                while((String.IsNullOrEmpty(nextLine)==false) && nextLine[0]==' ') {

                    currentLineBuf = currentLineBuf + nextLine.Substring(1);
                    nextLine = reader.ReadLine();
                }

                VCalendarContentLine line = new VCalendarContentLine();
                line.ParseLine(currentLineBuf); 

                // The BEGIN/END checks for VCALENDAR and VTODO come before the nesting logic, so
                // those markers never change nesteddepth.
                if (line.Name == "BEGIN" && line.Value=="VCALENDAR") {
                    readingvcalendar = true;
                } 
                else if (line.Name == "BEGIN" && line.Value=="VTODO") {
                    readingvtodo=true;
                } 
                else if (line.Name == "END" && line.Value=="VCALENDAR") {
                    readingvcalendar = false;
                } 
                else if (line.Name == "END" && line.Value=="VTODO") {
                    readingvtodo = false;
                    if (readforsync)
                    {
                        // The table object itself is cached, so a new one must be started for the
                        // next component rather than cleared.
                        _icsaufgaben.AddLast(aufgcont);
                        aufgcont = new Hashtable();
                    }
                    else if (aufgabenContainer != null)
                    {
                        DeskTimer.net.items.desktimer.todo.Todo todo = new DeskTimer.net.items.desktimer.todo.Todo();
                        ConvertAufgabe(aufgcont, todo);
                        // The table is cleared and reused right after conversion, so
                        // ConvertAufgabe must have copied every value it needs by then.
                        aufgabenContainer.AddAufgabe(todo, true);

                        aufgcont.Clear();
                    }
                } 
                else if (readingvcalendar) {
                    if (readingvtodo) {
                        // Lines of components nested inside the VTODO (such as VALARM) are
                        // skipped.
                        if (line.Name == "BEGIN")
                        {
                            nesteddepth++;
                        }
                        else if (line.Name == "END")
                        {
                            nesteddepth--;
                        }
                        else if (line.Name != null && nesteddepth == 0)
                        {
                            // A repeated property keeps the first line object and appends the new
                            // value after a comma. For example, two CATEGORIES lines A and B give
                            // the value A,B, which matches the comma split in CheckFilter.
                            VCalendarContentLine containerentry = (VCalendarContentLine)aufgcont[line.Name];
                            if (null == containerentry)
                            {
                                aufgcont.Add(line.Name, line);
                            }
                            else
                            {
                                containerentry.Value = containerentry.Value + "," + line.Value;
                            }
                        }
                    }
                }
            }

            reader.Close();
            return true;
        }

        /// <summary>
        /// Saves in four steps: write aufpath.temp, delete aufpath.bak, rename aufpath to
        /// aufpath.bak, then rename the temp file to aufpath. An IOException in any step shows a
        /// Retry/Cancel dialog, Cancel rethrows it, and any other exception is wrapped in
        /// SaveEntriesFailed. The old file therefore survives as .bak until the final rename
        /// succeeds.
        /// </summary>
        public void WriteAufgabenSecure(string aufpath, TodoContainer aufgabenContainer) {
            //zuerst nach icstmppath schreiben
            string icstmppath = aufpath + ".temp";
            Stream icstmpstream = null;

            if (aufgabenContainer != null)
            {
                Log.Debug("Schreibe " +aufgabenContainer.Count+ " Aufgaben nach " + icstmppath);
            }
            else
            {
                Log.Debug("Schreibe leere Aufgabendatei nach " + icstmppath);
            }

            // Shared retry flag for every loop below; each step resets it to false on success.
            bool ask = false; 

            do
            {
                try { 
                    // FileMode.Create truncates a temp file left over from an earlier failed save.
                    icstmpstream = new FileStream(icstmppath, FileMode.Create);
                    if (!WriteAufgaben(icstmpstream, aufgabenContainer))
                    {
                        throw new SaveEntriesFailed("Fehler beim Speichern der Aufgaben");
                    }
                    else {
                        ask = false;
                    }
                } 
                catch(System.IO.IOException ex2) {
                    /*  Methods on File, FileInfo directory, DirectoryInfo and Path will throw the following standard exceptions:

                        ArgumentException — one of the path parameters is a zero length string or contains only whitespace or contains one or more invalid characters.
                        ArgumentNullException — one of the path parameters is null.
                        ArgumentOutOfRange — path contains a colon (“:”) that is not part of a volume identifier (e.g. “c:\”)
                        PathTooLongException — the path length exceeds the systems defined maximum.
                        NotSupportedException — the path contains a colon (“:”) that is not part of a volume identifier (e.g. “c:\”)
                        SecurityException — the caller does not have the required permissions.
                        IOException — some kind of disk or network error has occurred. A common exception is FileNotFoundException when the file specified cannot be found.

                        The following can also be thrown but are not documented by MSDN
                        UnauthorizedAccessException — the file or directory specified cannot be accessed.
                        */

                    ask = MessageBox.Show(String.Format("Es ist ein Fehler beim Speichern der Aufgaben nach\r\n\r\n{0}\r\n\r\naufgetreten ({1}). Möchten Sie es nochmal versuchen ? Ansonsten können die Termine verloren gehen.", icstmppath, ex2.Message), Properties.Resources.SaveErrorTitle, MessageBoxButtons.RetryCancel) == DialogResult.Retry;
                    if (!ask)
                    {
                        // Rethrows the original IOException when the user cancels; the finally
                        // block still closes the stream.
                        throw;
                    }

                } catch (Exception ex) {
                    throw new SaveEntriesFailed("Fehler beim Speichern nach " + icstmppath, ex);
                } 
                finally{

                    // Closing on every pass lets a retry recreate the file and lets the later
                    // rename move it.
                    if (icstmpstream != null)
                    {
                        icstmpstream.Close();
                    }
                    icstmpstream = null;
                }
            } while (ask);

            string icsbackuppath = aufpath + ".bak";
            // The old backup has to be gone before File.Move, which fails when the target exists;
            // the loop also ends if the file disappears in the meantime.
            if (System.IO.File.Exists(icsbackuppath))
            {
                do
                {
                    try
                    {
                        System.IO.File.Delete(icsbackuppath);
                        ask = false;
                    }
                    catch (System.IO.IOException ex2)
                    {
                        ask = MessageBox.Show(String.Format("Es ist ein Fehler beim Löschen der Aufgaben \r\n\r\n{0}\r\n\r\naufgetreten ({1}). Möchten Sie es nochmal versuchen ? Ansonsten können die Aufgaben verloren gehen.", icsbackuppath, ex2.Message), Properties.Resources.SaveErrorTitle, MessageBoxButtons.RetryCancel) == DialogResult.Retry;
                        if (!ask)
                        {
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new SaveEntriesFailed("Fehler beim Löschen von " + icsbackuppath, ex);
                    }
                } while (ask && System.IO.File.Exists(icsbackuppath));
            }

            if (System.IO.File.Exists(aufpath))
            {
                int retrycount = 0;
                do
                {
                    try
                    {
                        System.IO.File.Move(aufpath, icsbackuppath);
                        ask = false;
                    }
                    
                    catch (System.IO.IOException ex2)
                    {
                        // retry 3 times with 3 second wait
                        if (retrycount < 3)
                        {
                            retrycount++;
                            System.Threading.Thread.Sleep(3000);
                            ask = true;
                        }
                        else
                        {
                            // After three quiet retries of three seconds each, the user is asked;
                            // choosing Retry resets the counter, so another three quiet attempts
                            // follow.
                            retrycount = 0;
                            ask = MessageBox.Show(String.Format("Es ist ein Fehler beim Umbenennen der Aufgaben von \r\n\r\n{0}\r\n\r\nnach\r\n\r\n{1}\r\n\r\naufgetreten ({2}). Möchten Sie es nochmal versuchen ? Ansonsten können die Aufgaben verloren gehen.", aufpath, icsbackuppath, ex2.Message), Properties.Resources.SaveErrorTitle, MessageBoxButtons.RetryCancel) == DialogResult.Retry;
                            if (!ask)
                            {
                                throw;
                            }
                        }
                    }                    
                    catch (Exception ex)
                    {
                        throw new SaveEntriesFailed("Fehler beim Umbenennen von " + aufpath + " nach " + icsbackuppath, ex);
                    }
                } while (ask && System.IO.File.Exists(aufpath));
            }

            do
            {
                try
                {
                    // The new file takes the original name only after the original has become the
                    // backup, so one copy is on disk at every moment.
                    System.IO.File.Move(icstmppath, aufpath);
                    ask = false;
                }
                catch (System.IO.IOException ex2)
                {
                    ask = MessageBox.Show(String.Format("Es ist ein Fehler beim Umbenennen der Aufgaben von\r\n\r\n{0}nach\r\n\r\n{1}\r\n\r\naufgetreten ({2}). Möchten Sie es nochmal versuchen ? Ansonsten können die Aufgaben verloren gehen.", icstmppath, aufpath, ex2.Message), Properties.Resources.SaveErrorTitle, MessageBoxButtons.RetryCancel) == DialogResult.Retry;
                    if (!ask)
                    {
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    throw new SaveEntriesFailed("Fehler beim Umbenennen von " + icstmppath + " nach " + aufpath, ex);
                }
            } while (ask);
        }

        /// <summary>
        /// Writes a fixed VCALENDAR header, then either the container's tasks converted through
        /// ConvertToIcal or, when the container is null, the cached sync tables as they stand. With
        /// both null, only the header and footer are written. Closing the writer also closes
        /// outputstream.
        /// </summary>
        public bool WriteAufgaben(Stream outputstream, TodoContainer aufgabenContainer)
        {
            StreamWriter sw = new StreamWriter(outputstream, Encoding.UTF8);

            // One line object is reused for every fixed marker line, each written right after it
            // is set.
            VCalendarContentLine line = new VCalendarContentLine();
            line.Name = "BEGIN";
            line.Value = "VCALENDAR";
            sw.WriteLine(line.ToString());

            line.Name = "VERSION";
            line.Value = "2.0";
            sw.WriteLine(line.ToString());

            line.Name = "PRODID";
            line.Value = "http://www.planner-vendor.example";
            sw.WriteLine(line.ToString());

            line.Name = "METHOD";
            line.Value = "PUBLISH";
            sw.WriteLine(line.ToString());

            line.Name = "X-WR-TIMEZONE";
            line.Value = "TEXT:Europe/Berlin";
            sw.WriteLine(line.ToString());

            line.Name = "CALSCALE";
            line.Value = "GREGORIAN";
            sw.WriteLine(line.ToString());

            if (aufgabenContainer != null)
            {
                // One table is cleared and refilled per task, since ConvertToIcal uses
                // Hashtable.Add, which throws on a key already present.
                Hashtable todoentry = new Hashtable();

                foreach (Todo aufg in aufgabenContainer.Aufgaben)
                {
                    line.Name = "BEGIN";
                    line.Value = "VTODO";
                    sw.WriteLine(line.ToString());

                    todoentry.Clear();
                    ConvertToIcal(todoentry, aufg);

                    // Property order within a component follows Hashtable enumeration, which is
                    // not defined, so it can differ from the order in which ConvertToIcal adds
                    // them.
                    foreach (VCalendarContentLine cline in todoentry.Values)
                    {
                        sw.WriteLine(cline.ToString());
                    }

                    line.Name = "END";
                    line.Value = "VTODO";
                    sw.WriteLine(line.ToString());
                }
            }
            else if (_icsaufgaben != null)
            {
                foreach (Hashtable todo in _icsaufgaben)
                {
                    if (todo != null)
                    {
                        line.Name = "BEGIN";
                        line.Value = "VTODO";
                        sw.WriteLine(line.ToString());

                        foreach (VCalendarContentLine cline in todo.Values)
                        {
                            sw.WriteLine(cline.ToString());
                        }

                        line.Name = "END";
                        line.Value = "VTODO";
                        sw.WriteLine(line.ToString());
                    }
                }
            }

            line.Name = "END";
            line.Value = "VCALENDAR";
            sw.WriteLine(line.ToString());

            sw.Close();

            return true;
        }

        private void ConvertToIcal(Hashtable todoentry, Todo aufgabe)
        {
            VCalendarContentLine cline;

            VCalendarContentLine uid = new VCalendarContentLine();
            uid.Name = "UID";
            uid.Value = aufgabe.Id;
            cline = uid;
            todoentry.Add(cline.Name, cline);

            if (!String.IsNullOrEmpty(aufgabe.Bemerkung))
            {
                VCalendarContentLine description = new VCalendarContentLine();
                description.Name = "DESCRIPTION";
                description.Value = aufgabe.Bemerkung;
                cline = description;
                todoentry.Add(cline.Name, cline);
            }
            VCalendarContentLine summary = new VCalendarContentLine();
            summary.Name = "SUMMARY";
            summary.Value = aufgabe.Name;
            cline = summary;
            todoentry.Add(cline.Name, cline);
            cline.ClearParameter();
            VCalendarContentLine icalclass = new VCalendarContentLine();
            icalclass.Name = "CLASS";
            icalclass.Value = aufgabe.IsPrivat ? "PRIVATE" : "PUBLIC";
            cline = icalclass;
            todoentry.Add(cline.Name, cline);

            // DateTime.MinValue means the task has no due date.
            if (aufgabe.FaelligDate != DateTime.MinValue)
            {
                VCalendarContentLine due = new VCalendarContentLine();
                due.Name = "DUE";
                due.Value = VCalendarContentLine.CalcDateTime(aufgabe.FaelligDate, true, _synctimezonedeactivated);
                cline = due;
                todoentry.Add(cline.Name, cline);
            }
            VCalendarContentLine status = new VCalendarContentLine();
            status.Name = "STATUS";
            // Only the presence of a finishing date is written, not its value; ConvertAufgabe
            // derives one again from the other dates on read.
            status.Value = aufgabe.HasFinishingDate ? "COMPLETED" : "IN-PROCESS";
            cline = status;
            todoentry.Add(cline.Name, cline);
            VCalendarContentLine priority = new VCalendarContentLine();
            priority.Name = "PRIORITY";
            // Priority is mirrored around 10, with 0 kept as 0: Prioritaet 3 becomes "7", and
            // ConvertAufgabe reverses it as 10 - 7 = 3.
            priority.Value = aufgabe.Prioritaet == 0 ? "0" : (10 - aufgabe.Prioritaet).ToString();
            cline = priority;
            todoentry.Add(cline.Name, cline);
            VCalendarContentLine dtstamp = new VCalendarContentLine();
            dtstamp.Name = "DTSTAMP";
            // DTSTAMP and CREATED both carry Erstellt; on read CREATED is taken last, so it
            // decides.
            dtstamp.Value = VCalendarContentLine.CalcDateTime(aufgabe.Erstellt, true, _synctimezonedeactivated);
            cline = dtstamp;
            todoentry.Add(cline.Name, cline);
            VCalendarContentLine created = new VCalendarContentLine();
            created.Name = "CREATED";
            created.Value = VCalendarContentLine.CalcDateTime(aufgabe.Erstellt, true, _synctimezonedeactivated);
            cline = created;
            todoentry.Add(cline.Name, cline);
            VCalendarContentLine lastmodified = new VCalendarContentLine();
            lastmodified.Name = "LAST-MODIFIED";
            lastmodified.Value = VCalendarContentLine.CalcDateTime(aufgabe.Geaendert, true, _synctimezonedeactivated);
            cline = lastmodified;
            todoentry.Add(cline.Name, cline);

        }
                
        /// <summary>
        /// Copies the properties found in the table into deststruct. A missing CLASS, date, STATUS
        /// or UID leaves that field unchanged, while a missing DESCRIPTION, SUMMARY or PRIORITY
        /// resets it to empty text or 0. Returns true in every case.
        /// </summary>
        public bool ConvertAufgabe(Hashtable contentzeilen, Todo deststruct) {
            VCalendarContentLine line = (VCalendarContentLine)contentzeilen["CLASS"];
            if (line != null)
            {
                if (line.Value == "PUBLIC")
                {
                    deststruct.IsPrivat = false;
                }
                if (line.Value == "PRIVATE")
                {
                    deststruct.IsPrivat = true;
                }
            }

            line = (VCalendarContentLine)contentzeilen["DTSTAMP"];
            if (line != null)
            {
                deststruct.Erstellt = line.ParseDateTime(line.Value, _synctimezonedeactivated);
            }
            // CREATED is read after DTSTAMP, so when both are present Erstellt ends up with
            // CREATED.
            line = (VCalendarContentLine)contentzeilen["CREATED"];
            if (line != null)
            {
                deststruct.Erstellt = line.ParseDateTime(line.Value, _synctimezonedeactivated);
            }
            line = (VCalendarContentLine)contentzeilen["LAST-MODIFIED"];
            if (line != null)
            {
                deststruct.Geaendert = line.ParseDateTime(line.Value, _synctimezonedeactivated);
            }
            line = (VCalendarContentLine)contentzeilen["DUE"];
            if (line != null)
            {
                deststruct.FaelligDate = line.ParseDateTime(line.Value, _synctimezonedeactivated);
            }

            // STATUS is handled after the dates because the finishing date is derived from them:
            // Geaendert, else Erstellt, else the current time when both are DateTime.MinValue.
            line = (VCalendarContentLine)contentzeilen["STATUS"];
            if (line != null)
            {
                //if weder completed noch cancelled, so ist das DONE Datum zu entfernen
                if (line.Value == "COMPLETED" || line.Value == "CANCELLED")
                {
                    deststruct.FinishingDate = deststruct.Geaendert;
                    if (DateTime.MinValue.Equals(deststruct.FinishingDate)) {
                        deststruct.FinishingDate = deststruct.Erstellt;
                    }
                    if (DateTime.MinValue.Equals(deststruct.FinishingDate))
                    {
                        deststruct.FinishingDate = DateTime.Now;
                    }
                }
                else
                {
                    deststruct.FinishingDate = DateTime.MinValue;
                }
            }

            line = (VCalendarContentLine)contentzeilen["DESCRIPTION"];
            deststruct.Bemerkung = (line != null)?line.Value:"";

            // Reverses the mapping in ConvertToIcal: "0" stays 0, "3" becomes 7, and text that
            // int.Parse rejects, such as "high", gives 0.
            line = (VCalendarContentLine)contentzeilen["PRIORITY"];
            if (line != null)
            {
                if(line.Value == "0") {
                    deststruct.Prioritaet = 0;
                } else {
                    try {
                        deststruct.Prioritaet = 10- int.Parse(line.Value);
                    } catch (Exception) {
                        deststruct.Prioritaet = 0;
                    }
                }
            }
            else {
                deststruct.Prioritaet = 0;
            }
            

            line = (VCalendarContentLine)contentzeilen["SUMMARY"];
            deststruct.Name = (line != null) ? line.Value : "";

            line = (VCalendarContentLine)contentzeilen["UID"];
            if (line != null)
            {
                deststruct.Id = line.Value;
            }

            return true;
        }
        #region IRemoteConnector Members

        /// <summary>
        /// There is nothing to connect for a file, so this reports success.
        /// </summary>
        public bool InitializeConnect()
        {
            return true;
        }

        public void Disconnect()
        {
        }

        /// <summary>
        /// Number of cached components, or 0 before any sync-mode read.
        /// </summary>
        public int EntryCount
        {
            get
            {
                if (_icsaufgaben == null || _icsaufgaben.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return _icsaufgaben.Count;
                }
            }
        }

        /// <summary>
        /// Builds a SyncEntry for the component at position nr by walking the linked list from the
        /// start. An out-of-range or negative nr and an empty cache return null, while a component
        /// without UID throws.
        /// </summary>
        public ISyncEntry GetEntry(int nr)
        {
            if (_icsaufgaben == null || _icsaufgaben.Count == 0 || nr >= _icsaufgaben.Count || nr < 0)
            {
                return null;
            }

            LinkedList<Hashtable>.Enumerator iter = _icsaufgaben.GetEnumerator();
            Hashtable todoentry = null;
            int cnt = 0;
            while (iter.MoveNext())
            {
                if (nr == cnt)
                {
                    todoentry = iter.Current;
                    break;
                }
                cnt++;
            }

            if (todoentry == null)
            {
                return null;
            }

            SyncEntry entr = new SyncEntry();

            VCalendarContentLine cline = (VCalendarContentLine)todoentry["UID"]; ;

            if (cline == null)
            {
                throw new Exception("VCAl in UID kann nicht sychronisiert werden");
            }

            entr.Id = cline.Value;
            cline = (VCalendarContentLine)todoentry["LAST-MODIFIED"];
            // Without LAST-MODIFIED, the entry is stamped with the current time.
            entr.Changed = (cline != null)?cline.ParseDateTime(cline.Value, _synctimezonedeactivated): DateTime.Now;

            entr.Count = nr;
            
            // ConvertToIcal writes no DTSTART or DTEND, so components it produced get
            // DateTime.MinValue for both.
            cline = (VCalendarContentLine)todoentry["DTSTART"];
            if (cline == null)
            {
                entr.EntryStart = DateTime.MinValue;
                entr.EntryEnd = DateTime.MinValue;
            }
            else
            {
                entr.EntryStart = cline.ParseDateTime(cline.Value, _synctimezonedeactivated);
                cline = (VCalendarContentLine)todoentry["DTEND"];
                if (cline == null)
                {
                    entr.EntryEnd = DateTime.MinValue;
                }
                else
                {
                    // An 8-character value is a date-only DTEND, which iCalendar treats as
                    // exclusive, so one day is subtracted to get the last included day.
                    entr.EntryEnd = (cline.Value.Length == 8) ? cline.ParseDateTime(cline.Value, _synctimezonedeactivated).AddDays(-1) : cline.ParseDateTime(cline.Value, _synctimezonedeactivated);
                }
            }

            cline = (VCalendarContentLine)todoentry["SUMMARY"];
            entr.Name = (cline != null) ? cline.Value : "";
            return entr;
        }

        /// <summary>
        /// Finds the component whose UID equals id and builds the same SyncEntry as GetEntry(int).
        /// A null or empty id, an empty cache or no match returns null.
        /// </summary>
        public ISyncEntry GetEntry(string id)
        {
            if (_icsaufgaben != null && _icsaufgaben.Count > 0 && !String.IsNullOrEmpty(id))
            {
                LinkedList<Hashtable>.Enumerator iter = _icsaufgaben.GetEnumerator();
                VCalendarContentLine cline;
                int counter = 0;
                while (iter.MoveNext())
                {
                    Hashtable todoentry = iter.Current;
                    if (todoentry != null)
                    {
                        cline = (VCalendarContentLine)todoentry["UID"];
                        if (cline != null)
                        {
                            if (cline.Value == id)
                            {
                                SyncEntry entr = new SyncEntry();
                                cline = (VCalendarContentLine)todoentry["UID"];
                                if (cline == null)
                                {
                                    throw new Exception("VCAl in UID kann nicht sychronisiert werden");
                                }
                                entr.Id = cline.Value;

                                cline = (VCalendarContentLine)todoentry["LAST-MODIFIED"];
                                entr.Changed = cline != null ? cline.ParseDateTime(cline.Value, _synctimezonedeactivated) : DateTime.Now;

                                cline = (VCalendarContentLine)todoentry["DTSTART"];
                                if (cline == null)
                                {
                                    entr.EntryStart = DateTime.MinValue;
                                    entr.EntryEnd = DateTime.MinValue;
                                }
                                else
                                {
                                    entr.EntryStart = cline.ParseDateTime(cline.Value, _synctimezonedeactivated);
                                    cline = (VCalendarContentLine)todoentry["DTEND"];
                                    if (cline == null)
                                    {
                                        entr.EntryEnd = DateTime.MinValue;
                                    }
                                    else
                                    {
                                        entr.EntryEnd = (cline.Value.Length == 8) ? cline.ParseDateTime(cline.Value, _synctimezonedeactivated).AddDays(-1) : cline.ParseDateTime(cline.Value, _synctimezonedeactivated);
                                    }
                                }
                                // counter counts only the non-null tables passed before the match.
                                entr.Count = counter;
                                cline = (VCalendarContentLine)todoentry["SUMMARY"];
                                entr.Name = (cline != null) ? cline.Value : "";
                                return entr;
                            }
                        }
                        counter++;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Applies every remote entry to the same target task in turn, so fields set by a later
        /// entry overwrite those of an earlier one; the single results are ignored.
        /// </summary>
        public bool ConvertToDeskTimer(List<ISyncEntry> nr, ISyncEntry dtaufgabe)
        {
            for (int i = 0; i < nr.Count; i++)
            {
                ConvertToDeskTimer(nr[i], dtaufgabe);
            }
            return true;
        }
        public bool ConvertToDeskTimer(ISyncEntry nr, ISyncEntry dtaufgabe)
        {
            if (nr == null)
            {
                return false;
            }

            Todo dtaufg = dtaufgabe.SourceData as Todo; 

            LinkedList<Hashtable>.Enumerator iter = _icsaufgaben.GetEnumerator();
            while (iter.MoveNext())
            {
                Hashtable todoentry = iter.Current;
                VCalendarContentLine cline;
                if (todoentry != null)
                {
                    cline = (VCalendarContentLine)todoentry["UID"];
                    if (cline != null)
                    {
                        if (cline.Value == nr.Id)
                        {
                            return ConvertAufgabe(todoentry, dtaufg);
                        }
                    }
                }
            }
            return false;
        }

        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry nr, ISyncEntry aufgabe)
        {
            Todo dtaufg = aufgabe.SourceData as Todo; 

            Hashtable todoentry = null;
            if (nr != null)
            {
                LinkedList<Hashtable>.Enumerator iter = _icsaufgaben.GetEnumerator();
                while (iter.MoveNext())
                {
                    Hashtable nexttodoentry = iter.Current;
                    if (nexttodoentry != null)
                    {
                        VCalendarContentLine cline = (VCalendarContentLine)nexttodoentry["UID"];
                        if ((cline != null) && (cline.Value == nr.Id))
                        {
                            todoentry = nexttodoentry;
                            break;
                        }
                    }
                }
            }
             
            if (todoentry == null)
            {
                SyncEntry entr = new SyncEntry();
                todoentry = new Hashtable();
                ConvertToIcal(todoentry, dtaufg);
                _icsaufgaben.AddLast(todoentry);

                VCalendarContentLine cline = (VCalendarContentLine)todoentry["UID"]; ;

                if (cline == null)
                {
                    throw new Exception("VCAl in UID kann nicht sychronisiert werden");
                }

                entr.Id = cline.Value;
                cline = (VCalendarContentLine)todoentry["LAST-MODIFIED"];
                entr.Changed = cline != null ? cline.ParseDateTime(cline.Value, _synctimezonedeactivated) : DateTime.Now;

                entr.Count = -1;
                cline = (VCalendarContentLine)todoentry["SUMMARY"];
                entr.Name = cline.Value;

                nr = entr;
            }
            else
            {
                // Clearing and rebuilding keeps the table's place in the list. Properties that
                // ConvertToIcal does not produce, such as CATEGORIES or DTSTART read from the
                // file, are dropped.
                todoentry.Clear();
                ConvertToIcal(todoentry, dtaufg);
                VCalendarContentLine cline = (VCalendarContentLine)todoentry["LAST-MODIFIED"];
                if (cline != null)
                {
                    nr.Changed = cline.ParseDateTime(cline.Value, _synctimezonedeactivated);
                }
            }
           
            List<ISyncEntry> rueck = new List<ISyncEntry>();
            rueck.Add(nr);
            return rueck;
        }

        /// <summary>
        /// Removes the first cached component with that UID. Returns false for a null or empty id,
        /// an empty cache or no match.
        /// </summary>
        public bool RemoveEntryById(string id)
        {
            if (_icsaufgaben == null || _icsaufgaben.Count == 0 || String.IsNullOrEmpty(id))
            {
                return false;
            }

            LinkedList<Hashtable>.Enumerator iter = _icsaufgaben.GetEnumerator();
            while (iter.MoveNext())
            {
                Hashtable todoentry = iter.Current;
                if (todoentry != null)
                {
                    VCalendarContentLine cline = (VCalendarContentLine)todoentry["UID"];

                    if (cline != null)
                    {
                        if (cline.Value == id)
                        {
                            // Returning right after Remove avoids advancing an enumerator whose
                            // list has changed, which would throw.
                            _icsaufgaben.Remove(iter.Current);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// There is nothing to adjust for this connector.
        /// </summary>
        public void ApplyConversion(ISyncEntry syncentryremote)
        {
        }

        /// <summary>
        /// Every entry is reported as syncable.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry)
        {
            return true;
        }

        /// <summary>
        /// Every entry is reported as updatable.
        /// </summary>
        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry)
        {
            return true;
        }
        #endregion
    }
}
