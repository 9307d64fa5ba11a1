#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskTimer.net.helper;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using paraceventlist = System.Collections.Generic.LinkedList<DeskConnect.Helper.HashList<string, DeskConnect.items.connector.ical.VCalendarContentLine>>;

using log4net;

#endregion

namespace DeskConnect.items.connector.ical
{
    /// <summary>
    /// Connects iCalendar files with desktop appointments. For sync it keeps each VEVENT as raw
    /// property lines, so properties it does not convert survive a rewrite of the file.
    /// </summary>
    public class VEventConnector : IAppointmentSerializer, IRemoteConnector
    {
        /// <summary>
        /// UTF-8 without a byte order mark, used for both reading and writing. StreamReader still
        /// detects a mark if a file has one.
        /// </summary>
        private readonly UTF8Encoding _utf8 = new UTF8Encoding(false);

        /// <summary>
        /// Holds one map per VEVENT, from property name to line. It is filled only by a sync read,
        /// and SearchEntry and ConvertFromDeskTimer use it without a null check.
        /// </summary>
        private LinkedList<HashList<string, VCalendarContentLine>> _icstermine;
        private SyncFilter _syncfilter;
        private string _filtercomment;
        /// <summary>
        /// Days added to a date-only DTEND on reading, in ConvertTermin and GetEntry. With -1, an
        /// all-day DTEND of D+1 reads back as day D.
        /// </summary>
        private int _fullEndDaysDiff;

        /// <summary>
        /// Passed as the last argument to every ParseDateTime and to CalcDateTime.
        /// GenerateRecurrenceRule forces true there instead when a time zone name is given.
        /// </summary>
        private bool _mSynctimezonedeactivated;
        private readonly ResourceManager _resourcemanager;


        private string _timezone;

        #region IRemoteConnector Members

        public SyncModifier SyncModifier { get; set; }

        public string FilterComment
        {
            get { return _filtercomment; }
        } 
        #endregion IRemoteConnector Members

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public VEventConnector(ResourceManager resourcemanager)
        {
            _resourcemanager = resourcemanager;
            _mSynctimezonedeactivated = false;
        }

        #region properties

        public SyncFilter SyncFilter
        {
            get { return _syncfilter; }
            set { _syncfilter = value; }
        }

        public string TimeZone
        {
            get { return _timezone; }
            set { _timezone = value; }
        }

        public int FullEndDaysDiff
        {
            get { return _fullEndDaysDiff; }
            set { _fullEndDaysDiff = value; }
        }

        public bool SyncTimeZoneDeactivated
        {
            get { return _mSynctimezonedeactivated; }
            set { _mSynctimezonedeactivated = value; }
        }

        #endregion properties

        #region Filterfunctions

        /// <summary>
        /// A null or unknown entry is filtered out with the comment "notfound".
        /// </summary>
        public bool CheckFilter(ISyncEntry nr)
        {
            HashList<string, VCalendarContentLine> evententry = null;
            if (nr != null)
                evententry = SearchEntry(nr);

            if (evententry != null) return CheckFilter(evententry);

            _filtercomment = "notfound";
            return false;
        }

        /// <summary>
        /// Linear search by UID that returns the first match. It needs a sync read first.
        /// </summary>
        private HashList<string, VCalendarContentLine> SearchEntry(ISyncEntry nr)
        {
            VCalendarContentLine currenttag;

            paraceventlist.Enumerator paraceventenum = _icstermine.GetEnumerator();
            while (paraceventenum.MoveNext())
            {
                HashList<string, VCalendarContentLine> evententry = paraceventenum.Current;
                if (evententry != null)
                {
                    currenttag = evententry["UID"];
                    if (currenttag != null)
                    {
                        if (currenttag.Value == nr.Id)
                        {
                            return evententry;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// With no filter, everything passes. The filters run in a fixed order, and each exclusion
        /// overwrites _filtercomment, so the last reason found is the one reported.
        /// </summary>
        private bool CheckFilter(HashList<string, VCalendarContentLine> evententry)
        {
            bool addentry = true;

            if (_syncfilter != null)
            {
                bool isprivate = false;
                VCalendarContentLine currenttag = evententry["CLASS"];
                if (currenttag != null)
                {
                    if (currenttag.Value == "PRIVATE")
                    {
                        isprivate = true;
                    }
                }

                // If both Private and NotPrivate are set, every entry is excluded.
                if (_syncfilter.Private)
                {
                    if (isprivate)
                    {
                        addentry = false;
                        _filtercomment = "private";
                    }
                }

                if (_syncfilter.NotPrivate)
                {
                    if (!isprivate)
                    {
                        addentry = false;
                        _filtercomment = "notprivate";
                    }
                }

                if (_syncfilter.Past)
                {
                    // The temporary Appointment exists only to get the last occurrence.
                    // ConvertTermin throws for an entry without DTSTART.
                    Appointment termin = new Appointment();
                    ConvertTermin(evententry, termin);
                    DateTime lastdaybefilter = termin.Occurence.LastDateTime;

                    DateTime nowdate = DateTime.Now;
                    DateTime daylastfiltertime = nowdate.Date.AddDays(-1*_syncfilter.PastDays);

                    // Example: with PastDays 7, an entry whose last occurrence is 8 or more days
                    // ago is dropped. One exactly 7 days ago is kept.
                    if (daylastfiltertime > lastdaybefilter.Date)
                    {
                        addentry = false;
                        _filtercomment = "old";
                    }
                }

                if (addentry)
                {
                    //Filter auf Kategorie
                    bool add_without_category = true;
                    bool add_with_category = true;

                    // Only add_with_category is read below. It is false for WithCategory and
                    // WithoutCategory, and true for NormalAndWithoutCategory and EveryEvent.
                    switch (_syncfilter.CategoriesSync)
                    {
                        case SyncFilterCategories.SyncfilterWithCategory:
                            add_with_category = false;
                            break;
                        case SyncFilterCategories.SyncfilterWithoutCategory:
                            add_without_category = false;
                            add_with_category = false;
                            break;
                        case SyncFilterCategories.SyncfilterNormalAndWithoutCategory:
                            add_without_category = false;
                            break;
                        case SyncFilterCategories.SyncfilterEveryEvent:
                            break;
                    }

                    VCalendarContentLine categorytag = evententry["CATEGORIES"];
                    if (addentry)
                    {
                        // With add_with_category true, an entry with a missing or empty CATEGORIES
                        // value is excluded as "normal".
                        if ((categorytag == null) || string.IsNullOrEmpty(categorytag.Value))
                        {
                            if (add_with_category)
                            {
                                _filtercomment = "normal";
                                addentry = false;
                            }
                        }
                    }

                    // Filter and event categories are split at commas, trimmed and compared
                    // exactly, with case. Example: filter "Work, Home" and event "Home,Sport"
                    // match on "Home".
                    if (addentry && !string.IsNullOrEmpty(_syncfilter.Categories))
                    {
                        if (categorytag != null && !string.IsNullOrEmpty(categorytag.Value))
                        {
                            char[] sep = {','};
                            string[] categories = _syncfilter.Categories.Split(sep);
                            string[] categoriescontent = categorytag.Value.Split(sep);
                            bool found = false;
                            for (int i = 0; i < categories.Length; i++)
                            {
                                string filter_category = categories[i].Trim();
                                for (int j = 0; j < categoriescontent.Length; j++)
                                {
                                    string event_category = categoriescontent[j].Trim();
                                    if (event_category == filter_category)
                                    {
                                        found = true;
                                        string filtermessage = "Kategorie: {0}";
                                        if (_resourcemanager != null)
                                        {
                                            filtermessage = _resourcemanager.GetString("syncfilter_category") ?? filtermessage;
                                        }
                                        _filtercomment = string.Format(filtermessage, event_category);
                                        // break only leaves the inner loop. The outer loop keeps
                                        // going, so the comment names the last filter category
                                        // that matched.
                                        break;
                                    }
                                }
                            }
                            // With add_with_category true, a match excludes the entry. With it
                            // false, an entry is excluded when none of its categories is in the
                            // list.
                            if (add_with_category && (found))
                            {
                                addentry = false;
                            }
                            else if (!add_with_category)
                            {
                                if (!found)
                                {
                                    _filtercomment = _resourcemanager.GetString("syncfilter_category_nil");
                                    addentry = false;
                                }
                            }
                        }
                    }
                }
            }
            return addentry;
        }

        #endregion Filterfunctions

        #region ReadTermine

        public bool ReadTermineSecure(string dateiname, AppointmentContainer terminContainer)
        {
            return ReadTermineSecure(dateiname, terminContainer, false);
        }

        /// <summary>
        /// readforsync keeps the raw events for synchronisation instead of adding appointments to
        /// the container.
        /// </summary>
        public bool ReadTermineSecure(string dateiname, AppointmentContainer terminContainer, bool readforsync)
        {
            // The save order in WriteTermineSecure moves the main file away only after .temp is
            // fully written. If the main file is missing, .temp holds the newest content and .bak
            // the one before.
            if (!File.Exists(dateiname))
            {
                if (File.Exists(dateiname + ".temp"))
                    dateiname += ".temp";
                else
                    if (File.Exists(dateiname + ".bak"))
                        dateiname += ".bak";
                    else
                        return false;
            }

            Stream inputstream = null;
            while (inputstream == null)
            {
                // There are six attempts, 1 second apart, then an exception. The outer loop never
                // runs twice, because failure throws and success ends it.
                int triecount = 6;
                while (triecount > 0)
                {
                    try
                    {
                        inputstream = new FileStream(dateiname, FileMode.Open);
                        triecount = 0;
                    }
                    catch (Exception)
                    {
                        triecount--;
                        Thread.Sleep(1000);
                    }
                }
                if (inputstream == null)
                {
                    throw new Exception("Datei " + dateiname + " konnte nicht gelesen werden. Synchronisierung wird zurückgestellt");
                }
            }

            try
            {
                return ReadTermine(inputstream, terminContainer, readforsync);
            }
            finally
            {
                inputstream.Close();
            }
        }

        private bool ReadTermine(Stream inputstream, AppointmentContainer terminContainer, bool readforsync)
        {
            // Only a sync read replaces the stored event list. A plain read into a container
            // leaves the previous sync list as it was.
            if (readforsync)
            {
                _icstermine = new LinkedList<HashList<string, VCalendarContentLine>>();
            }

            StreamReader reader = new StreamReader(inputstream, _utf8);

            HashList<string, VCalendarContentLine> evententry = new HashList<string, VCalendarContentLine>();
            bool calendarcontainer = false;
            bool eventcontainer = false;
            int nesteddepth = 0;
            string line = reader.ReadLine();
            while (line != null)
            {
                // Reading runs one line ahead, so folded lines can be joined. Each following line
                // that starts with a space or tab loses that one character and is appended.
                // Example: "SUMMARY:Te" then " am" gives "SUMMARY:Team".
                string linedata = line;
                line = reader.ReadLine();
                //nächste zeile prüfen. Folgt weiter hinten eine weitere Zeile, dann gehört diese zu dieser
                while (!string.IsNullOrEmpty(line) && (line[0] == ' ' || line[0] == '\t'))
                {
                    linedata += line.Substring(1);
                    line = reader.ReadLine();
                }

                VCalendarContentLine tagcontent = new VCalendarContentLine();
                tagcontent.ParseLine(linedata);


                if ((tagcontent.Name == "BEGIN") && (tagcontent.Value == "VCALENDAR"))
                {
                    calendarcontainer = true;
                }
                else if ((tagcontent.Name == "BEGIN") && (tagcontent.Value == "VEVENT"))
                {
                    eventcontainer = true;
                }
                else if ((tagcontent.Name == "END") && (tagcontent.Value == "VCALENDAR"))
                {
                    calendarcontainer = false;
                }
                else if ((tagcontent.Name == "END") && (tagcontent.Value == "VEVENT"))
                {
                    // In sync mode the map stays in _icstermine, so a fresh map is needed for the
                    // next event. Otherwise ConvertTermin takes the values into an Appointment,
                    // and the same map is cleared and reused.
                    eventcontainer = false; //Ein neuer Termin wird erzeugt und gespeichert.
                    if (readforsync)
                    {
                        _icstermine.AddLast(evententry);
                        evententry = new HashList<string, VCalendarContentLine>();
                    }
                    else
                    {
                        if (terminContainer != null)
                        {
                            Appointment entry = new Appointment();
                            ConvertTermin(evententry, entry);
                            terminContainer.AddTermin(entry, true);
                            evententry.Clear();
                        }
                    }
                }
                else if (calendarcontainer) //gehöhrt zum Termin?
                {
                    // Only properties inside both VCALENDAR and VEVENT are collected. Lines with
                    // no parsed name, and lines of components nested inside the VEVENT (such as
                    // VALARM), are dropped.
                    if (eventcontainer && tagcontent.Name == "BEGIN")
                    {
                        nesteddepth++;
                    }
                    else if (eventcontainer && tagcontent.Name == "END")
                    {
                        nesteddepth--;
                    }
                    else if (eventcontainer && tagcontent.Name != null && nesteddepth == 0)
                    {
                        VCalendarContentLine evententrytag = evententry[tagcontent.Name];
                        // A repeated property is appended to the first one with a comma. Example:
                        // two CATEGORIES lines "A" and "B" give "A,B". Repeated EXDATE lines are
                        // merged the same way and split again in ConvertTermin.
                        if (evententrytag == null)
                        {
                            evententry[tagcontent.Name] = tagcontent;
                        }
                        else
                        {
                            //Doppelte Einträge zum Beispiel bei Kategorien
                            evententrytag.Value = evententrytag.Value + "," + tagcontent.Value;
                        }
                    }
                }
            }
            reader.Close();
            return true;
        }

        #endregion ReadTermine

        #region WriteTermine

        /// <summary>
        /// Saving takes four steps in this order: write .temp, delete the old .bak, rename the main
        /// file to .bak, then rename .temp to the main name. Up to the final rename, the previous
        /// content stays on disk, as the main file or as .bak.
        /// </summary>
        public bool WriteTermineSecure(string trmpath, AppointmentContainer termincontainer)
        {
            string trmnewpath = trmpath + ".temp";

            Stream outputstream = null;

            if (termincontainer != null)
                Log.Debug("Schreibe " + termincontainer.Count + " Termine nach " + trmnewpath);
            else
                Log.Debug("Schreibe leere Terminedatei nach " + trmnewpath);

            const string saveErrorMsg =
                "Es ist ein Fehler beim Speichern der Termine nach\r\n\r\n{0}\r\n\r\n" +
                 "aufgetreten ({1}). Möchten Sie es nochmal versuchen ? Ansonsten können " +
                 "die Termine verloren gehen.";

            const string deleteErrorMsg =
                "Es ist ein Fehler beim Löschen der Termine \r\n\r\n{0}\r\n\r\n" +
                 "aufgetreten ({1}). Möchten Sie es nochmal versuchen ? Ansonsten können " +
                 "die Termine verloren gehen.";

            bool retry = false;

            do
            {
                retry = false;
                try
                {
                    // FileMode.Create truncates, so every retry starts again from an empty .temp
                    // file.
                    outputstream = new FileStream(trmnewpath, FileMode.Create);

                    // ReSharper disable AssignNullToNotNullAttribute
                    if (!WriteTermine(outputstream, termincontainer))
                        throw new SaveEntriesFailed("Fehler beim Speichern der Termine");
                    // ReSharper restore AssignNullToNotNullAttribute
                }
                catch (IOException exception)
                {
                    // An IOException such as a locked file asks the user. Cancel rethrows the
                    // original IOException. A false return from WriteTermine raises
                    // SaveEntriesFailed inside the try, and the general catch below wraps it a
                    // second time.
                    retry = MessageBox.Show(
                        string.Format(saveErrorMsg, trmnewpath, exception.Message),
                        Resources.SaveErrorTitle,
                        MessageBoxButtons.RetryCancel) == DialogResult.Retry;

                    if (!retry)
                        throw;
                }
                catch (Exception exception)
                {
                    throw new SaveEntriesFailed("Fehler beim Speichern nach " + trmnewpath, exception);
                }
                finally
                {
                    // The stream is closed and reset after every round, so the next attempt can
                    // create the file again.
                    if (outputstream != null)
                        outputstream.Close();

                    outputstream = null;
                }
            } while (retry);

            string trmbackuppath = trmpath + ".bak";

            if (File.Exists(trmbackuppath))
            {
                // retry is false on entry, because the write loop above only exits with it false.
                // After a Retry answer it stays true, so the File.Exists test ends the loop once
                // the delete has worked.
                do
                {
                    try
                    {
                        File.Delete(trmbackuppath);
                    }
                    catch (IOException exception)
                    {
                        retry = MessageBox.Show(
                            string.Format(deleteErrorMsg, trmbackuppath, exception.Message),
                            Resources.SaveErrorTitle,
                            MessageBoxButtons.RetryCancel) == DialogResult.Retry;

                        if (!retry)
                            throw;
                    }
                    catch (Exception exception)
                    {
                        throw new SaveEntriesFailed("Fehler beim Löschen von " + trmbackuppath, exception);
                    }
                } while(retry && File.Exists(trmbackuppath));
            }

            //Datei Terminedatei trm nach Terminedatei trm.bak umbenennen.
            if (File.Exists(trmpath))
            {
                int moveTries = 0;
                // retry can still be true from an earlier failed attempt, so the File.Exists test
                // is what ends this loop once the move has worked. Without it, a later successful
                // attempt would try to move a file that is gone.
                do
                {
                    try
                    {
                        File.Move(trmpath, trmbackuppath);
                    }
                    catch (IOException exception)
                    {
                        // The first three failures wait 3 seconds each and try again silently,
                        // about 9 seconds in all, before asking the user. After a Retry answer the
                        // counter starts at 0 again, so three more silent tries follow.
                        if (moveTries < 3)
                        {
                            moveTries++;
                            Thread.Sleep(3000);
                            retry = true;
                        }
                        else
                        {
                            moveTries = 0;
                            retry = MessageBox.Show(
                                string.Format(
                                    "Es ist ein Fehler beim Umbenennen der Termine von \r\n\r\n{0}" +
                                    "\r\n\r\nnach\r\n\r\n{1}\r\n\r\naufgetreten ({2}). Möchten Sie es nochmal versuchen ? Ansonsten können " +
                                    "die Termine verloren gehen.", trmpath, trmbackuppath, exception.Message),
                                Resources.SaveErrorTitle,
                                MessageBoxButtons.RetryCancel) == DialogResult.Retry;

                            if (!retry)
                                throw;
                        }
                    }
                    catch (Exception exception)
                    {
                        throw new SaveEntriesFailed(
                            "Fehler beim Umbenennen von " + trmpath + " nach " + trmbackuppath, exception);
                    }
                } while(retry && File.Exists(trmpath));
            }

            //Datei Terminedatei trm.new nach Terminedatei trm umbenennen
            do
            {
                // Last step: .temp becomes the main file. If the user cancels, the previous
                // content is still in .bak and the new content in .temp.
                retry = false;
                try
                {
                    File.Move(trmnewpath, trmpath);
                }
                catch (IOException exception)
                {
                    retry = MessageBox.Show(
                        string.Format(
                            "Es ist ein Fehler beim Umbenennen der Termine von" +
                            "\r\n\r\n{0}" +
                            "nach\r\n\r\n{1}\r\n\r\naufgetreten ({2}). Möchten Sie es nochmal versuchen ? Ansonsten können " +
                            "die Termine verloren gehen.", trmnewpath, trmpath, exception.Message),
                        Resources.SaveErrorTitle,
                        MessageBoxButtons.RetryCancel) == DialogResult.Retry;

                    if (!retry)
                        throw;
                }
                catch (Exception exception)
                {
                    throw new SaveEntriesFailed("Fehler beim Umbenennen von " + trmnewpath + " nach " + trmpath, exception);
                }
            } while (retry);

            return true;
        }

        /// <summary>
        /// With no container, the stored sync events are written back exactly as read or changed.
        /// Closing the writer also closes the stream.
        /// </summary>
        public bool WriteTermine(Stream outputstream, AppointmentContainer terminContainer)
        {
            StreamWriter writer = new StreamWriter(outputstream, _utf8);

            // write session information
            VCalendarContentLine currenttag = new VCalendarContentLine {Name = "BEGIN", Value = "VCALENDAR"};
            writer.WriteLine(currenttag.ToString());

            currenttag.Name = "VERSION";
            currenttag.Value = "2.0";
            writer.WriteLine(currenttag.ToString());

            currenttag.Name = "PRODID";
            currenttag.Value = "http://www.calendar-app.example";
            writer.WriteLine(currenttag.ToString());

            currenttag.Name = "METHOD";
            currenttag.Value = "PUBLISH";
            writer.WriteLine(currenttag.ToString());

            currenttag.Name = "X-WR-TIMEZONE";
            currenttag.Value = "TEXT:Europe/Berlin";
            writer.WriteLine(currenttag.ToString());

            currenttag.Name = "CALSCALE";
            currenttag.Value = "GREGORIAN";
            writer.WriteLine(currenttag.ToString());

            // write appointment entrys
            if (terminContainer != null)
            {
                HashList<string, VCalendarContentLine> evententry = new HashList<string, VCalendarContentLine>();
                foreach (Appointment termin in terminContainer.Termine)
                {
                    currenttag.Name = "BEGIN";
                    currenttag.Value = "VEVENT";
                    writer.WriteLine(currenttag.ToString());
                    ConvertToIcal(evententry, termin);
                    foreach (VCalendarContentLine curtag in evententry)
                    {
                        writer.WriteLine(curtag.ToString());
                    }
                    currenttag.Name = "END";
                    currenttag.Value = "VEVENT";
                    writer.WriteLine(currenttag.ToString());
                }
            }
            else
            {
                if (_icstermine != null)
                {
                    paraceventlist.Enumerator paraceventenum = _icstermine.GetEnumerator();
                    while (paraceventenum.MoveNext())
                    {
                        HashList<string, VCalendarContentLine> evententry = paraceventenum.Current;
                        if (evententry != null)
                        {
                            currenttag.Name = "BEGIN";
                            currenttag.Value = "VEVENT";
                            writer.WriteLine(currenttag.ToString());
                            ICollection<string> parentrykeys = evententry.Keys;
                            foreach (string key in parentrykeys)
                            {
                                VCalendarContentLine curtag = evententry[key];
                                writer.WriteLine(curtag.ToString());
                            }
                            currenttag.Name = "END";
                            currenttag.Value = "VEVENT";
                            writer.WriteLine(currenttag.ToString());
                        }
                    }
                }
            }


            currenttag.Name = "END";
            currenttag.Value = "VCALENDAR";
            writer.WriteLine(currenttag.ToString());

            writer.Close();
            return true;
        }

        #endregion WriteTermine

        #region Converter Ical to Termine

        /// <summary>
        /// UID, SUMMARY, CLASS and the three timestamps are always set. DESCRIPTION, LOCATION,
        /// CATEGORIES and EXDATE are set only when the appointment has values for them.
        /// </summary>
        private void ConvertToIcal(HashList<string, VCalendarContentLine> evententry, Appointment termin)
        {
            VCalendarContentLine currenttag;

            currenttag = new VCalendarContentLine();
            currenttag.Name = "UID";
            currenttag.Value = termin.Id;
            evententry[currenttag.Name] = currenttag;

            if (!string.IsNullOrEmpty(termin.Bemerkung))
            {
                currenttag = new VCalendarContentLine();
                currenttag.Name = "DESCRIPTION";
                currenttag.Value = termin.Bemerkung;
                evententry[currenttag.Name] = currenttag;
            }

            if (!string.IsNullOrEmpty(termin.Ort))
            {
                currenttag = new VCalendarContentLine();
                currenttag.Name = "LOCATION";
                currenttag.Value = termin.Ort;
                evententry[currenttag.Name] = currenttag;
            }

            currenttag = new VCalendarContentLine();
            currenttag.Name = "SUMMARY";
            currenttag.Value = termin.Name;
            evententry[currenttag.Name] = currenttag;

            VEventConnector.GenerateRecurrenceRule(evententry, termin.Occurence, _mSynctimezonedeactivated, _timezone);
            currenttag.ClearParameter();

            if (termin.Kategorien.Count > 0)
            {
                currenttag = new VCalendarContentLine();
                currenttag.Name = "CATEGORIES";
                currenttag.Value = "";
                foreach (string kat in termin.Kategorien)
                {
                    if (currenttag.Value != "") currenttag.Value += ",";
                    currenttag.Value += kat;
                }
                evententry[currenttag.Name] = currenttag;
            }

            //Check deleted termins
            if (termin.Occurence.TermineDeleted != null)
            {
                if (termin.Occurence.TermineDeleted.Count > 0)
                {
                    currenttag = new VCalendarContentLine();
                    currenttag.Name = "EXDATE";
                    currenttag.Value = "";
                    foreach (DateTime termindate in termin.Occurence.TermineDeleted)
                    {
                        if (currenttag.Value != "") currenttag.Value += ",";
                        // Deleted occurrences are written as a comma list of dates, with the
                        // second argument false.
                        currenttag.Value += VCalendarContentLine.CalcDateTime(termindate, false, _mSynctimezonedeactivated);
                    }
                    evententry[currenttag.Name] = currenttag;
                }
            }

            {
                currenttag = new VCalendarContentLine();
                currenttag.Name = "CLASS";
                currenttag.Value = termin.IsPrivat ? "PRIVATE" : "PUBLIC";
                evententry[currenttag.Name] = currenttag;

                currenttag = new VCalendarContentLine();
                currenttag.Name = "DTSTAMP";
                currenttag.Value = VCalendarContentLine.CalcDateTime(termin.Erstellt, true, _mSynctimezonedeactivated);
                evententry[currenttag.Name] = currenttag;

                currenttag = new VCalendarContentLine();
                currenttag.Name = "CREATED";
                currenttag.Value = VCalendarContentLine.CalcDateTime(termin.Erstellt, true, _mSynctimezonedeactivated);
                evententry[currenttag.Name] = currenttag;

                currenttag = new VCalendarContentLine();
                currenttag.Name = "LAST-MODIFIED";
                currenttag.Value = VCalendarContentLine.CalcDateTime(termin.Geaendert, true, _mSynctimezonedeactivated);
                evententry[currenttag.Name] = currenttag;
            }
        }

        /// <summary>
        /// Makes RecurrenceRules
        /// </summary>
        /// <param name="ical"></param>
        /// <param name="termin"></param>
        /// <returns></returns>
        public static HashList<string, VCalendarContentLine> GenerateRecurrenceRule(HashList<string, VCalendarContentLine> ical, Occurence termin)
        {
            return GenerateRecurrenceRule(ical, termin, false, null);
        }

        public static HashList<string, VCalendarContentLine> GenerateRecurrenceRule(HashList<string, VCalendarContentLine> ical, Occurence termin, bool synctimezonedeactivated)
        {
            return GenerateRecurrenceRule(ical, termin, synctimezonedeactivated, null);
        }

        /// <summary>
        /// Adds DTSTART, DTEND and, for repeating types, RRULE to the map, creating the map when it
        /// is null. A time zone name adds TZID to timed values and forces the third CalcDateTime
        /// argument to true.
        /// </summary>
        public static HashList<string, VCalendarContentLine> GenerateRecurrenceRule(HashList<string, VCalendarContentLine> ical, Occurence termin, bool synctimezonedeactivated, string timezone)
        {
            if (ical == null) ical = new HashList<string, VCalendarContentLine>();
            VCalendarContentLine tagcontent;

            // date information for recurrance
            tagcontent = new VCalendarContentLine();
            tagcontent.Name = "DTSTART";
            tagcontent.Value = timezone == null ? VCalendarContentLine.CalcDateTime(
                termin.Termin.Terminstart, termin.Termin.HasUhrzeitVon, synctimezonedeactivated) :
                VCalendarContentLine.CalcDateTime(termin.Termin.Terminstart, termin.Termin.HasUhrzeitVon, true);
            // A start without a time is written as a plain date with VALUE=DATE and never gets a
            // TZID.
            if (!termin.Termin.HasUhrzeitVon)
            {
                tagcontent.AddParameter("VALUE", "DATE");
            }
            else if (timezone != null)
            {
                tagcontent.AddParameter("TZID", timezone);
            }
            ical[tagcontent.Name] = tagcontent;

            tagcontent = new VCalendarContentLine();
            // Without an end time, DTEND is the day after the start as a date, the exclusive end
            // of an all-day event. A start on day D gives DTEND D+1.
            if (!termin.Termin.HasUhrzeitBis)
            {
                tagcontent.Name = "DTEND";
                tagcontent.Value = VCalendarContentLine.CalcDateTime(termin.Termin.Terminstart.AddDays(1),
                                                                     false, timezone != null ? true : synctimezonedeactivated);
                tagcontent.AddParameter("VALUE", "DATE");
            }
            else
            {
                tagcontent.Name = "DTEND";
                tagcontent.Value = VCalendarContentLine.CalcDateTime(termin.Termin.Terminstart,
                                                                     termin.Termin.Terminende, timezone != null ? true : synctimezonedeactivated);
                if (timezone != null)
                {
                    tagcontent.AddParameter("TZID", timezone);
                }
            }
            ical[tagcontent.Name] = tagcontent;

            // The tag keys are property names. So for NONE this third tag replaces the DTEND
            // written above, built from Terminende. For repeating types the DTEND above stays, and
            // Terminende only feeds UNTIL as the series end.
            tagcontent = new VCalendarContentLine();
            switch (termin.Type)
            {
                case Occurence.RepeatType.TerminEinmalig:
                    // Without an end time DTEND is the day after the (inclusive) end day, as a date.
                    tagcontent.Name = "DTEND";
                    tagcontent.Value = VCalendarContentLine.CalcDateTime(
                        termin.Termin.HasUhrzeitBis ? termin.Termin.Terminende : termin.Termin.Terminende.AddDays(1), termin.Termin.HasUhrzeitBis, synctimezonedeactivated);
                    if (!termin.Termin.HasUhrzeitBis) tagcontent.AddParameter("VALUE", "DATE");
                    ical[tagcontent.Name] = tagcontent;
                    break;
                case Occurence.RepeatType.TerminTaeglich:
                    tagcontent.Name = "RRULE";
                    tagcontent.AddParameter("FREQ", "DAILY");
                    if (termin.Intervall > 1)
                        tagcontent.AddParameter("INTERVAL", termin.Intervall.ToString());
                    // With a time zone, UNTIL is the end date plus the start's time of day.
                    // Example: a series starting at 09:30 that ends on day D gets UNTIL = D 09:30,
                    // built with the third argument false.
                    tagcontent.AddParameter(
                        "UNTIL", timezone == null ? VCalendarContentLine.CalcDateTime(termin.Termin.Terminende, false, synctimezonedeactivated) : VCalendarContentLine.CalcDateTime(termin.Termin.Terminende.Date + termin.Termin.Terminstart.TimeOfDay, true, false));
                    // The FREQ, INTERVAL, UNTIL and other values were collected as parameters.
                    // They become the RRULE value here and are then cleared, so the line does not
                    // carry them a second time as parameters.
                    tagcontent.Value = tagcontent.ToParameterString();
                    tagcontent.ClearParameter();
                    ical[tagcontent.Name] = tagcontent;
                    break;
                case Occurence.RepeatType.TerminWoechentlich:
                    tagcontent.Name = "RRULE";
                    tagcontent.AddParameter("FREQ", "WEEKLY");
                    if (termin.Intervall > 1)
                        tagcontent.AddParameter("INTERVAL", termin.Intervall.ToString());
                    string days = "";
                    // Weekday flags are written in the fixed order MO to SU, and the week start is
                    // always MO. With no flag set, BYDAY is written with an empty value.
                    if ((termin.Wochentage & Occurence.Weekday.Montag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "MO";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Dienstag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "TU";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Mittwoch) != 0)
                    {
                        if (days != "") days += ",";
                        days += "WE";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Donnerstag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "TH";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Freitag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "FR";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Samstag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "SA";
                    }
                    if ((termin.Wochentage & Occurence.Weekday.Sonntag) != 0)
                    {
                        if (days != "") days += ",";
                        days += "SU";
                    }
                    tagcontent.AddParameter("BYDAY", days);
                    tagcontent.AddParameter("WKST", "MO");
                    tagcontent.AddParameter(
                        "UNTIL", timezone == null ? VCalendarContentLine.CalcDateTime(termin.Termin.Terminende, false, synctimezonedeactivated) : VCalendarContentLine.CalcDateTime(termin.Termin.Terminende.Date + termin.Termin.Terminstart.TimeOfDay, true, false));
                    tagcontent.Value = tagcontent.ToParameterString();
                    tagcontent.ClearParameter();
                    ical[tagcontent.Name] = tagcontent;
                    break;
                case Occurence.RepeatType.TerminMonatlich:
                    tagcontent.Name = "RRULE";
                    // A monthly step that is a whole number of years is written as a yearly rule.
                    // Example: Intervall 24 gives FREQ=YEARLY, INTERVAL=2 and BYMONTH set to the
                    // start month. BYMONTHDAY is added in both branches.
                    if ((termin.Intervall % 12) == 0)
                    {
                        tagcontent.AddParameter("FREQ", "YEARLY");
                        tagcontent.AddParameter("BYMONTH", termin.Termin.Terminstart.Month.ToString());
                        tagcontent.AddParameter("INTERVAL", (termin.Intervall / 12).ToString());
                    }
                    else
                    {
                        tagcontent.AddParameter("FREQ", "MONTHLY");
                        if (termin.Intervall > 1)
                            tagcontent.AddParameter("INTERVAL", termin.Intervall.ToString());
                    }
                    tagcontent.AddParameter("BYMONTHDAY", termin.Termin.Terminstart.Day.ToString());
                    tagcontent.AddParameter(
                        "UNTIL", timezone == null ? VCalendarContentLine.CalcDateTime(termin.Termin.Terminende, false, synctimezonedeactivated) : VCalendarContentLine.CalcDateTime(termin.Termin.Terminende.Date + termin.Termin.Terminstart.TimeOfDay, true, false));
                    tagcontent.Value = tagcontent.ToParameterString();
                    tagcontent.ClearParameter();
                    ical[tagcontent.Name] = tagcontent;
                    break;
                case Occurence.RepeatType.TerminMonatlichSpecial:
                    tagcontent.Name = "RRULE";
                    tagcontent.AddParameter("FREQ", "MONTHLY");
                    if (termin.Intervall > 1)
                        tagcontent.AddParameter("INTERVAL", termin.Intervall.ToString());
                    tagcontent.AddParameter(
                        "UNTIL", timezone == null ? VCalendarContentLine.CalcDateTime(termin.Termin.Terminende, false, synctimezonedeactivated) : VCalendarContentLine.CalcDateTime(termin.Termin.Terminende.Date + termin.Termin.Terminstart.TimeOfDay, true, false));
                    string dayname = "";
                    switch (termin.MonatSpecialWochentag)
                    {
                        case Occurence.Weekday.Montag:
                            dayname = "MO";
                            break;
                        case Occurence.Weekday.Dienstag:
                            dayname = "TU";
                            break;
                        case Occurence.Weekday.Mittwoch:
                            dayname = "WE";
                            break;
                        case Occurence.Weekday.Donnerstag:
                            dayname = "TH";
                            break;
                        case Occurence.Weekday.Freitag:
                            dayname = "FR";
                            break;
                        case Occurence.Weekday.Samstag:
                            dayname = "SA";
                            break;
                        case Occurence.Weekday.Sonntag:
                            dayname = "SU";
                            break;
                    }
                    // -1 stands for the last weekday of the month, and 0 to 3 for the 1st to 4th.
                    // Example: Wochennummer 2 with DI gives BYDAY "3TU". Any other number writes
                    // no BYDAY at all.
                    if (termin.MonatSpecialWochennummer == -1)
                    {
                        tagcontent.AddParameter("BYDAY", "-1" + dayname);
                    }
                    else if (termin.MonatSpecialWochennummer >= 0 && termin.MonatSpecialWochennummer <= 3)
                    {
                        tagcontent.AddParameter("BYDAY", (termin.MonatSpecialWochennummer + 1) + dayname);
                    }

                    tagcontent.Value = tagcontent.ToParameterString();
                    tagcontent.ClearParameter();
                    ical[tagcontent.Name] = tagcontent;
                    break;
                case Occurence.RepeatType.TerminJaehrlich:
                    tagcontent.Name = "RRULE";
                    tagcontent.AddParameter("FREQ", "YEARLY");
                    if (termin.Intervall > 1)
                        tagcontent.AddParameter("INTERVAL", termin.Intervall.ToString());
                    tagcontent.AddParameter("BYMONTH", termin.Termin.Terminstart.Month.ToString());
                    tagcontent.AddParameter("BYMONTHDAY", termin.Termin.Terminstart.Day.ToString());
                    tagcontent.AddParameter(
                        "UNTIL", timezone == null ? VCalendarContentLine.CalcDateTime(termin.Termin.Terminende, false, synctimezonedeactivated) : VCalendarContentLine.CalcDateTime(termin.Termin.Terminende.Date + termin.Termin.Terminstart.TimeOfDay, true, false));
                    tagcontent.Value = tagcontent.ToParameterString();
                    tagcontent.ClearParameter();
                    ical[tagcontent.Name] = tagcontent;
                    break;
                // Serial appointments get no RRULE, and IsSyncSupported rejects them before sync.
                case Occurence.RepeatType.TerminEinmaligListe:
                    break;
            }
            return ical;
        }

        /// <summary>
        /// Throws when DTSTART is missing and otherwise returns true. Properties that are absent
        /// leave the matching fields of the appointment as they were, except the texts, which
        /// become empty.
        /// </summary>
        public bool ConvertTermin(HashList<string, VCalendarContentLine> contentzeilen, Appointment deststruct)
        {
            VCalendarContentLine curline;
            curline = contentzeilen["DTSTART"];
            if (curline == null) throw new Exception("Attribut DTSTART fehlt");

            deststruct.Occurence.Termin.Terminstart = curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated);
            // A start at exactly 00:00 counts as having no start time, so a timed event at
            // midnight reads back as all-day.
            deststruct.Occurence.Termin.HasUhrzeitVon = (deststruct.Occurence.Termin.Terminstart.TimeOfDay.TotalMinutes == 0 ? false : true);
            curline = contentzeilen["DTEND"];
            // Without DTEND, the end is open, with MaxValue and no end time.
            if (curline == null)
            {
                deststruct.Occurence.Termin.Terminende = DateTime.MaxValue;
                deststruct.Occurence.Termin.HasUhrzeitBis = false;
            }
            else
            {
                // An 8-character value is a date without a time of day.
                if (curline.Value.Length == 8)
                {
                    deststruct.Occurence.Termin.Terminende =
                        curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated).AddDays(_fullEndDaysDiff);
                    // If the shift puts the end before the start, one day is added back. Example:
                    // start D, DTEND D, diff -1 gives D-1, which becomes D again.
                    if (deststruct.Occurence.Termin.Terminstart > deststruct.Occurence.Termin.Terminende)
                        deststruct.Occurence.Termin.Terminende = deststruct.Occurence.Termin.Terminende.AddDays(1);
                    if (deststruct.Occurence.Termin.HasUhrzeitVon)
                    {
                        deststruct.Occurence.Termin.HasUhrzeitBis = 
                            (deststruct.Occurence.Termin.Terminende.TimeOfDay.TotalMinutes == 0 ? false : true);
                    }
                    else deststruct.Occurence.Termin.HasUhrzeitBis = false;
                }
                else
                {
                    deststruct.Occurence.Termin.Terminende = curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated);
                    if (deststruct.Occurence.Termin.HasUhrzeitVon)
                    {
                        deststruct.Occurence.Termin.HasUhrzeitBis = 
                            (deststruct.Occurence.Termin.Terminende.TimeOfDay.TotalMinutes == 0 ? false : true);
                    }
                    else deststruct.Occurence.Termin.HasUhrzeitBis = false;
                }
            }

            deststruct.Kategorien.Clear();
            curline = contentzeilen["CATEGORIES"];
            if (curline != null)
            {
                if (curline.Value != null)
                {
                    string[] kat = curline.Value.Split(',');
                    // Only the first category is kept. "A,B" gives just "A", and that includes
                    // values merged from repeated CATEGORIES lines.
                    deststruct.Kategorien.Add(kat[0]);
                }
            }

            curline = contentzeilen["CLASS"];
            if (curline != null)
            {
                // Other CLASS values leave IsPrivat unchanged.
                if (curline.Value == "PUBLIC") deststruct.IsPrivat = false;
                if (curline.Value == "PRIVATE") deststruct.IsPrivat = true;
            }

            curline = contentzeilen["DTSTAMP"];
            if (curline != null)
            {
                deststruct.Erstellt = curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated);
            }

            // CREATED is read after DTSTAMP, so CREATED wins for Erstellt when both are present.
            // On writing, both come from Erstellt.
            curline = contentzeilen["CREATED"];
            if (curline != null)
            {
                deststruct.Erstellt = curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated);
            }

            curline = contentzeilen["LAST-MODIFIED"];
            if (curline != null)
            {
                deststruct.Geaendert = curline.ParseDateTime(curline.Value, _mSynctimezonedeactivated);
            }

            curline = contentzeilen["DESCRIPTION"];
            deststruct.Bemerkung = (curline != null ? CleanString(curline.Value) : "");

            curline = contentzeilen["LOCATION"];
            deststruct.Ort = (curline != null ? CleanString(curline.Value) : "");

            curline = contentzeilen["SUMMARY"];
            deststruct.Name = (curline != null ? CleanString(curline.Value) : "");

            curline = contentzeilen["UID"];
            if (curline != null)
            {
                deststruct.Id = curline.Value;
            }

            // The RRULE has to be converted after DTSTART and DTEND are read. BYMONTHDAY, BYHOUR
            // and BYMINUTE rewrite Terminstart, and UNTIL keeps the time of day already in
            // Terminende.
            curline = contentzeilen["RRULE"];
            if (curline != null)
            {
                ConvertReccurancePattern(curline, deststruct.Occurence);
            }
            else
            {
                deststruct.Occurence.Type = Occurence.RepeatType.TerminEinmalig;
            }

            //Termindeleted auswerten
            curline = contentzeilen["EXDATE"];
            if (curline != null)
            {
                string[] deleted = curline.Value.Split(',');
                foreach (string date in deleted)
                {
                    deststruct.Occurence.AddTerminDeleted(curline.ParseDateTime(date, _mSynctimezonedeactivated));
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the en dash with a hyphen, and nothing else. Used for DESCRIPTION, LOCATION and
        /// SUMMARY.
        /// </summary>
        private static string CleanString(string cl)
        {
            return cl.Replace('–', '-');
        }

        /// <summary>
        /// Returns false for any line other than RRULE. Parts of the rule that cannot be held in an
        /// Occurence throw.
        /// </summary>
        public bool ConvertReccurancePattern(VCalendarContentLine cl, Occurence destruct)
        {
            if (cl.Name == "RRULE")
            {
                //Frequenz ist ein muss
                string freq = cl.GetParameter("FREQ");
                // FREQ is required. Sub-daily frequencies throw, and an unknown value leaves Type
                // unchanged.
                if (freq == null) throw new Exception("Frequenz ist nicht spezifiziert.");
                if (freq == "SECONDLY") throw new Exception("SECONDLY wird als Frequenz nicht unterstüzt");
                if (freq == "MINUTELY") throw new Exception("MINUTELY wird als Frequenz nicht unterstüzt");
                if (freq == "HOURLY") throw new Exception("HOURLY wird als Frequenz nicht unterstüzt");
                if (freq == "DAILY") { destruct.Type = Occurence.RepeatType.TerminTaeglich; }
                else if (freq == "WEEKLY") { destruct.Type = Occurence.RepeatType.TerminWoechentlich; }
                else if (freq == "MONTHLY") { destruct.Type = Occurence.RepeatType.TerminMonatlich; }
                else if (freq == "YEARLY") { destruct.Type = Occurence.RepeatType.TerminJaehrlich; }
                string intervall = cl.GetParameter("INTERVAL");
                // Without INTERVAL the step is 1. A value that is not a number is rethrown with
                // the text attached.
                if (intervall == null) destruct.Intervall = 1;
                else
                {
                    try { destruct.Intervall = int.Parse(intervall); }
                    catch (Exception exc)
                    {
                        throw new Exception("Fehler beim Auswerten des Intervalls: " + intervall, exc);
                    }
                }

                //anderen Parameter
                string byparam;
                byparam = cl.GetParameter("BYSECOND");
                if (byparam != null) throw new Exception("Der Parameter BYSECOND wird nicht unterstützt");
                byparam = cl.GetParameter("BYYEARDAY");
                if (byparam != null) throw new Exception("Der Parameter BYYEARDAY wird nicht unterstützt");
                byparam = cl.GetParameter("BYWEEKNO");
                if (byparam != null) throw new Exception("Der Parameter BYWEEKNO wird nicht unterstützt");
                byparam = cl.GetParameter("BYSETPOS");
                if (byparam != null) throw new Exception("Der Parameter BYSETPOS wird nicht unterstützt");


                byparam = cl.GetParameter("BYDAY");
                if (byparam != null)
                {
                    // A BYDAY shorter than two characters cannot hold a weekday.
                    if (byparam.Length < 2) throw new Exception("Fehlerhafter Wert im BYDAY Attribut: " + byparam);
                    else
                    {
                        // Monthly and yearly rules accept exactly one weekday with a position,
                        // such as "2TU". Lists and bare weekdays throw.
                        if (destruct.Type == Occurence.RepeatType.TerminMonatlich || destruct.Type == Occurence.RepeatType.TerminJaehrlich)
                        {
                            //Montatlich 2.Dienstag im Monat

                            //Komma wird nicht unterstüzt.
                            if (byparam.IndexOf(',') != -1) throw new Exception("Auflistungen in einem BYDAY Attribut werden nicht unterstüzt :" + byparam);

                            int i = 0;
                            int sign = +1;

                            //+/- ermitteln
                            if (byparam[i] == '+') i++;
                            else if (byparam[i] == '-')
                            {
                                i++;
                                sign = -1;
                            }
                            //Wievielter Wochentag?
                            if (char.IsNumber(byparam[i]))
                            {
                                int j = i + 1;
                                while (char.IsNumber(byparam[j])) j++;
                                int Wochennummer = int.Parse(byparam.Substring(i, j - i));
                                // A position of 0 is read as "last", the same as -1. Positive
                                // positions 1 to 4 become Wochennummer 0 to 3. With a minus sign
                                // only 1 is accepted. Example: "-1FR" gives Wochennummer -1 and
                                // FR.
                                if (Wochennummer == 0)
                                {
                                    Wochennummer = 1;
                                    sign = -1;
                                }

                                if (sign == 1)
                                {
                                    if (Wochennummer > 4 || Wochennummer < 1)
                                        throw new NotSupportedException("Es wird nur der 1.,2.,3. oder 4. Wochentag im Monat unterstüzt: " + byparam);
                                    if (destruct.Type == Occurence.RepeatType.TerminMonatlich)
                                        destruct.Type = Occurence.RepeatType.TerminMonatlichSpecial;
                                    else
                                    {
                                        destruct.Type = Occurence.RepeatType.TerminMonatlichSpecial;
                                        // A yearly rule with an nth weekday is stored as
                                        // monthly-special with the interval counted in months.
                                        // INTERVAL=1 becomes 12, INTERVAL=2 becomes 24. On
                                        // writing, it goes out as FREQ=MONTHLY with that month
                                        // count.
                                        destruct.Intervall *= 12;
                                    }
                                    destruct.MonatSpecialWochennummer = Wochennummer - 1;
                                }
                                else
                                {
                                    if (Wochennummer != 1)
                                        throw new NotSupportedException("Es wird nur der letzte Wochentagunterstützt: " + byparam);
                                    if (destruct.Type == Occurence.RepeatType.TerminJaehrlich) destruct.Intervall *= 12;
                                    destruct.Type = Occurence.RepeatType.TerminMonatlichSpecial;
                                    destruct.MonatSpecialWochennummer = -1;
                                }


                                if ((byparam.Length - i) < 2) throw new NotSupportedException("Der Wochentag ist nicht korrekt gesetzt: " + byparam);

                                // The weekday always comes from the last two characters, whatever
                                // the length of the number in front. "+3WE" and "3WE" both give
                                // WE.
                                string wochentagparam = byparam.Substring(byparam.Length - 2, 2);
                                bool isSunday = false; //Als Wochenanfang herausfiltern
                                bool isSaturday = false; //Muss zusammen mit Sonntag herausgefiltert werden
                                if (wochentagparam == "MO") destruct.MonatSpecialWochentag = Occurence.Weekday.Montag;
                                else if (wochentagparam == "TU") destruct.MonatSpecialWochentag = Occurence.Weekday.Dienstag;
                                else if (wochentagparam == "WE") destruct.MonatSpecialWochentag = Occurence.Weekday.Mittwoch;
                                else if (wochentagparam == "TH") destruct.MonatSpecialWochentag = Occurence.Weekday.Donnerstag;
                                else if (wochentagparam == "FR") destruct.MonatSpecialWochentag = Occurence.Weekday.Freitag;
                                else if (wochentagparam == "SA") { destruct.MonatSpecialWochentag = Occurence.Weekday.Samstag; isSaturday = true; }
                                else if (wochentagparam == "SU") { destruct.MonatSpecialWochentag = Occurence.Weekday.Sonntag; isSunday = true; isSaturday = true; }
                                else throw new NotSupportedException("Der Wochentag konnte nicht bestimmt werden: " + byparam);
                                //Wochentagstart
                                if (destruct.Intervall > 1)
                                {
                                    // The week start is checked only when the interval is above 1.
                                    // WKST=SU rejects a Sunday rule, and WKST=SA rejects Saturday
                                    // and Sunday rules, since isSaturday is also set for SU. MO
                                    // and all other values pass.
                                    byparam = cl.GetParameter("WKST");
                                    if (byparam != null)
                                    {
                                        if (byparam != "MO")
                                        {
                                            if (byparam == "SU")
                                            {
                                                if (isSunday)
                                                {
                                                    throw new NotSupportedException("Der Wochenstart ist nicht auf Montag eingestellt (WKST unterstützt nur MO)");
                                                }
                                            }
                                            if (byparam == "SA")
                                            {
                                                if (isSaturday)
                                                {
                                                    throw new NotSupportedException("Der Wochenstart ist nicht auf Montag eingestellt (WKST unterstützt nur MO)");
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                throw new NotSupportedException("Alleinstehende Wochentage im Monatsintervall werden nicht unterstüzt: " + byparam);
                            }
                        }

                        else if (destruct.Type == Occurence.RepeatType.TerminWoechentlich)
                        {
                            string[] bydays = byparam.Split(',');
                            // The flags are cleared first, so only the days in this BYDAY remain
                            // set.
                            destruct.Wochentage = (Occurence.Weekday)0;
                            foreach (string bydaytag in bydays)
                            {
                                string byday = bydaytag;

                                if (byday.Length >= 2)
                                {
                                    if (byday.Length > 2)
                                    {
                                        byday = byday.Substring(byday.Length - 2, 2);
                                    }
                                    if (byday == "MO") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Montag;
                                    else if (byday == "TU") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Dienstag;
                                    else if (byday == "WE") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Mittwoch;
                                    else if (byday == "TH") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Donnerstag;
                                    else if (byday == "FR") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Freitag;
                                    else if (byday == "SA") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Samstag;
                                    else if (byday == "SU") destruct.Wochentage = destruct.Wochentage | Occurence.Weekday.Sonntag;
                                    else throw new NotSupportedException("Der Wochentag konnte nicht bestimmt werden: " + byday + ".");
                                }
                                else throw new NotSupportedException("Fehler beim Wochentagparameter: " + byday);
                            }
                        }
                        else
                        {
                            throw new NotSupportedException("BYDAY Attribut wird nur in wöchentlichen, monatlichen und jährlichen Terminen unterstüzt.");
                        }
                    }
                }

                byparam = cl.GetParameter("BYMONTHDAY");
                if (byparam != null)
                {
                    if (byparam.Length == 0) throw new NotSupportedException("BYMONTHDAY muss einen Wert haben.");
                    if (byparam.IndexOf(',') != -1) throw new NotSupportedException("mehrfache Tage in einem Monat wird nicht unterstützt. BYMONTHDAY: " + byparam);
                    // Outside monthly and yearly rules, BYMONTHDAY is only printed to the console
                    // and otherwise ignored.
                    if (!(destruct.Type == Occurence.RepeatType.TerminMonatlich || destruct.Type == Occurence.RepeatType.TerminJaehrlich))
                    {
                        Console.WriteLine(Resources.VEventSerializer_Exception_BYMONTHDAY);
                    }
                    else
                    {
                        if (byparam[0] == '-')
                        {
                            throw new NotSupportedException("negative Werte werden nicht unterstützt. BYMONTHDAY: " + byparam);
                        }
                        int day;
                        if (byparam[0] == '+')
                        {
                            day = int.Parse(byparam.Substring(1));
                        }
                        else if (char.IsNumber(byparam[0]))
                        {
                            day = int.Parse(byparam);
                        }
                        else
                        {
                            throw new NotSupportedException("Fehler beim auswerten des Attributes BYMONTHDAY: " + byparam);
                        }
                        DateTime tmp = destruct.Termin.Terminstart;
                        // The start moves to the given day, and seconds are dropped. A day the
                        // month does not have, such as 31 in a 30-day month, throws
                        // ArgumentOutOfRangeException.
                        destruct.Termin.Terminstart = new DateTime(tmp.Year, tmp.Month, day, tmp.Hour, tmp.Minute, 0);
                    }
                }

                //BYMINUTE
                byparam = cl.GetParameter("BYMINUTE");
                // BYMINUTE and BYHOUR take one value each, which replaces the start's minute or
                // hour. Every error, including the rejected list, is rethrown as a plain
                // Exception.
                if (byparam != null)
                {
                    try
                    {
                        if (byparam.IndexOf(',') != -1)
                        {
                            throw new NotSupportedException("BYMINUTE List unsupported: " + byparam);
                        }
                        int minute = int.Parse(byparam);
                        DateTime tmp = destruct.Termin.Terminstart;
                        destruct.Termin.Terminstart = new DateTime(tmp.Year, tmp.Month, tmp.Day, tmp.Hour, minute, 0);
                    }
                    catch (Exception exc)
                    {
                        throw new Exception("BYMINUTE Error: " + byparam, exc);
                    }
                }
                //BYHOUR
                byparam = cl.GetParameter("BYHOUR");
                if (byparam != null)
                {
                    try
                    {
                        if (byparam.IndexOf(',') != -1)
                        {
                            throw new NotSupportedException("BYHOUR List unsupported: " + byparam);
                        }
                        int hour = int.Parse(byparam);
                        DateTime tmp = destruct.Termin.Terminstart;
                        destruct.Termin.Terminstart = new DateTime(tmp.Year, tmp.Month, tmp.Day, hour, tmp.Minute, 0);
                    }
                    catch (Exception exc)
                    {
                        throw new Exception("BYHOUR Error: " + byparam, exc);
                    }
                }



                //Terminende
                string until = cl.GetParameter("UNTIL");
                if (until != null)
                {
                    try
                    {
                        // When Terminende already holds a value (set from DTEND before the RRULE
                        // is read), only its date is taken from UNTIL. Example: DTEND at 11:00 and
                        // UNTIL on day D give Terminende = D 11:00.
                        if (destruct.Termin.Terminende != DateTime.MinValue)
                        {
                            //nur das Datum einstellen.
                            destruct.Termin.Terminende = cl.ParseDateTime(until, _mSynctimezonedeactivated).Date + destruct.Termin.Terminende.TimeOfDay;
                        }
                        else
                        {
                            destruct.Termin.Terminende = cl.ParseDateTime(until, _mSynctimezonedeactivated);
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new Exception("Fehler beim auswerten des UNTIL-Parameter: " + until, exc);
                    }
                }
                else
                {
                    string count = cl.GetParameter("COUNT");
                    if (count != null)
                    {
                        try
                        {
                            int countnr = int.Parse(count);

                            // For COUNT, the end is first opened to MaxValue. It is then replaced
                            // by the date of the countnr-th occurrence, with the end time of day
                            // kept as for UNTIL. A count of 0 leaves the start date as the end.
                            TimeSpan endtime = destruct.Termin.Terminende.TimeOfDay;
                            destruct.Termin.Terminende = DateTime.MaxValue;
                            DateTime datelast = destruct.Termin.Terminstart;
                            for (int i = 0; i < countnr; i++)
                            {
                                datelast = destruct.FindNextOccurence(datelast);
                                datelast = datelast.AddDays(1);
                            }
                            //Datum des letzten Termins feststellen.
                            if (countnr > 0) datelast = datelast.AddDays(-1);
                            destruct.Termin.Terminende = datelast.Date + endtime;
                        }
                        catch (Exception exc)
                        {
                            throw new Exception("Fehler beim auswerten des COUNT-Parameters: " + count, exc);
                        }
                    }
                    else
                    {
                        if (destruct.Type != Occurence.RepeatType.TerminEinmalig)
                        {
                            // With neither UNTIL nor COUNT, the series has no end. The date goes
                            // to the last representable day, and the end time of day is kept.
                            destruct.Termin.Terminende = DateTime.MaxValue.Date + destruct.Termin.Terminende.TimeOfDay;
                        }
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Converter Ical to Termine

        #region IRemoteConnector Members

        public bool InitializeConnect()
        {
            return true;
        }

        public void Disconnect()
        {
        }

        #endregion

        #region IRemoteConnector Members

        /// <summary>
        /// 0 before any sync read.
        /// </summary>
        public int EntryCount
        {
            get
            {
                if (_icstermine == null || _icstermine.Count == 0) return 0;
                return _icstermine.Count;
            }
        }

        /// <summary>
        /// Walks the list up to position nr, which becomes Count. Out-of-range positions return
        /// null.
        /// </summary>
        public ISyncEntry GetEntry(int nr)
        {
            if (_icstermine == null || _icstermine.Count == 0) return null;
            if (nr >= _icstermine.Count || nr < 0) return null;
            paraceventlist.Enumerator paraceventenum = _icstermine.GetEnumerator();
            HashList<string, VCalendarContentLine> evententry = null;
            int count = 0;
            while (paraceventenum.MoveNext())
            {
                if (nr == count)
                {
                    evententry = paraceventenum.Current;
                    break;
                }
                count++;
            }
            if (evententry == null) return null;

            SyncEntry remoteentry = new SyncEntry();

            VCalendarContentLine currenttag = evententry["UID"];
            if (currenttag == null) throw new Exception("VCAl in UID kann nicht sychronisiert werden");
            remoteentry.Id = currenttag.Value;

            // Changed comes from LAST-MODIFIED, then DTSTAMP, then the current time.
            currenttag = evententry["LAST-MODIFIED"];
            if (currenttag != null)
            {
                remoteentry.Changed = currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated);
            }
            else
            {
                currenttag = evententry["DTSTAMP"];
                remoteentry.Changed = (currenttag == null ?
                    DateTime.Now : currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated));
            }
            remoteentry.Count = nr;

            // Without DTSTART, start and end are both MinValue.
            currenttag = evententry["DTSTART"];
            if (currenttag == null)
            {
                remoteentry.EntryStart = DateTime.MinValue;
                remoteentry.EntryEnd = DateTime.MinValue;
            }
            else
            {
                remoteentry.EntryStart = currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated);
                // A date-only DTEND is shifted by FullEndDaysDiff as in ConvertTermin, but without
                // the extra day when it falls before the start.
                currenttag = evententry["DTEND"];
                if (currenttag == null) remoteentry.EntryEnd = DateTime.MinValue;
                else remoteentry.EntryEnd = (currenttag.Value.Length == 8 ? currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated).AddDays(_fullEndDaysDiff) : currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated));
            }
            currenttag = evententry["SUMMARY"];
            remoteentry.Name = (currenttag != null) ? currenttag.Value : "";
            return remoteentry;
        }

        public ISyncEntry GetEntry(string id)
        {
            if (_icstermine == null || _icstermine.Count == 0) return null;
            if (string.IsNullOrEmpty(id)) return null;
            paraceventlist.Enumerator paraceventenum = _icstermine.GetEnumerator();
            // count includes null nodes too, so Count is the same position that GetEntry(int)
            // uses.
            int count = 0;
            while (paraceventenum.MoveNext())
            {
                HashList<string, VCalendarContentLine> evententry = paraceventenum.Current;
                if (evententry != null)
                {
                    VCalendarContentLine currenttag = evententry["UID"];
                    if (currenttag != null)
                    {
                        if (currenttag.Value == id)
                        {
                            SyncEntry remoteentry = new SyncEntry();

                            currenttag = evententry["UID"];
                            if (currenttag == null) throw new Exception("VCAl in UID kann nicht sychronisiert werden");
                            remoteentry.Id = currenttag.Value;

                            currenttag = evententry["LAST-MODIFIED"];
                            if (currenttag == null)
                            {
                                currenttag = evententry["DTSTAMP"];
                                remoteentry.Changed = (currenttag == null ?
                                    DateTime.Now : currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated));
                            }
                            else
                            {
                                remoteentry.Changed = currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated);
                            }
                            currenttag = evententry["DTSTART"];
                            if (currenttag == null)
                            {
                                remoteentry.EntryStart = DateTime.MinValue;
                                remoteentry.EntryEnd = DateTime.MinValue;
                            }
                            else
                            {
                                remoteentry.EntryStart = currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated);
                                currenttag = evententry["DTEND"];
                                if (currenttag == null) remoteentry.EntryEnd = DateTime.MinValue;
                                else remoteentry.EntryEnd = (currenttag.Value.Length == 8 ? currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated).AddDays(_fullEndDaysDiff) : currenttag.ParseDateTime(currenttag.Value, _mSynctimezonedeactivated));
                            }
                            remoteentry.Count = count;
                            currenttag = evententry["SUMMARY"];
                            remoteentry.Name = (currenttag != null) ? currenttag.Value : "";
                            return remoteentry;
                        }
                    }
                }
                count++;
            }
            return null;
        }

        /// <summary>
        /// Each remote entry is applied in turn to the same target, so the last one wins. It always
        /// returns true.
        /// </summary>
        public bool ConvertToDeskTimer(List<ISyncEntry> nr, ISyncEntry dtaufgabe)
        {
            for (int dtindex = 0; dtindex < nr.Count; dtindex++)
            {
                ConvertToDeskTimer(nr[dtindex], dtaufgabe);
            }
            return true;
        }

        public bool ConvertToDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            Appointment dtentry = dtsyncentry.SourceData as Appointment;
            if (dtentry != null)
            {
                HashList<string, VCalendarContentLine> evententry = SearchEntry(nr);
                if (nr != null && ConvertTermin(evententry, dtentry))
                {
                    dtsyncentry.Changed = dtentry.Geaendert;
                    return true;
                }               
            }
            return false;
        }

        /// <summary>
        /// An unknown entry is built from the appointment and appended. An existing one is updated
        /// in place: the keys ConvertToIcal writes only when the appointment has them are dropped
        /// first, other properties keep their previous values.
        /// </summary>
        public List<ISyncEntry> ConvertFromDeskTimer(ISyncEntry nr, ISyncEntry dtsyncentry)
        {
            Appointment dtentry = dtsyncentry.SourceData as Appointment;

            HashList<string, VCalendarContentLine> evententry = null;
            if (nr != null) evententry = SearchEntry(nr);
            if (evententry == null)
            {
                SyncEntry newRemoteEntry = new SyncEntry();
                evententry = new HashList<string, VCalendarContentLine>();
                ConvertToIcal(evententry, dtentry);
                _icstermine.AddLast(evententry);
                VCalendarContentLine tag = evententry["UID"];
                if (tag == null) throw new Exception("VCAl in UID kann nicht sychronisiert werden");
                newRemoteEntry.Id = tag.Value;
                tag = evententry["LAST-MODIFIED"];
                newRemoteEntry.Changed = (tag == null ? DateTime.Now : tag.ParseDateTime(tag.Value, _mSynctimezonedeactivated));
                // -1 marks an entry added here rather than one read from the file.
                newRemoteEntry.Count = -1; //AddEntry
                tag = evententry["SUMMARY"];
                newRemoteEntry.Name = tag.Value;
                nr = newRemoteEntry;
            }
            else
            {
                foreach (string key in new[] { "RRULE", "EXDATE", "CATEGORIES", "DESCRIPTION", "LOCATION" }) evententry.Remove(key);
                ConvertToIcal(evententry, dtentry);
                VCalendarContentLine tag = evententry["LAST-MODIFIED"];
                if (tag != null) nr.Changed = tag.ParseDateTime(tag.Value, _mSynctimezonedeactivated);
            }

            List<ISyncEntry> result = new List<ISyncEntry>();
            result.Add(nr);
            return result;
        }

        public bool RemoveEntryById(string id)
        {
            if (_icstermine == null || _icstermine.Count == 0) return false;
            if (string.IsNullOrEmpty(id)) return false;
            paraceventlist.Enumerator paraceventenum = _icstermine.GetEnumerator();
            while (paraceventenum.MoveNext())
            {
                HashList<string, VCalendarContentLine> evententry = paraceventenum.Current;
                if (evententry != null)
                {
                    VCalendarContentLine currenttag = evententry["UID"];
                    if (currenttag != null)
                    {
                        if (currenttag.Value == id)
                        {
                            // Returns right after the removal, because the enumerator throws once
                            // the list has changed.
                            _icstermine.Remove(paraceventenum.Current);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites or removes CATEGORIES of the stored event, only for two-way or outgoing sync,
        /// and only when the event has a SUMMARY.
        /// </summary>
        public void ApplyConversion(ISyncEntry syncentryremote)
        {
            if (SyncModifier != null)
            {
                if (SyncModifier.KategorieReplaceConditionList != null && SyncModifier.KategorieReplaceConditionList.Count > 0)
                {
                    if ((SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.TWOWAYSYNC) ||
                        (SyncModifier.SyncDirection == SyncEntryData.SyncTypeEnum.OUT))
                    {
                        //Bedingung ist Löschen von Kategorien    
                        HashList<string, VCalendarContentLine> evententry = SearchEntry(syncentryremote);
                        if (evententry != null)
                        {
                            VCalendarContentLine summarytag = evententry["SUMMARY"];
                            if (summarytag != null && summarytag.Value != null)
                            {
                                foreach (KategorieReplaceCondition ccond in SyncModifier.KategorieReplaceConditionList)
                                {
                                    bool isconditionmatch = false;
                                    // An empty Name matches every event. Otherwise Name must
                                    // appear in SUMMARY, ignoring case: "meeting" matches "Team
                                    // Meeting". All conditions run in order, so a later match
                                    // overrides an earlier one.
                                    if (string.IsNullOrEmpty(ccond.Name))
                                    {
                                        isconditionmatch = true;
                                    }
                                    else if (summarytag.Value.IndexOf(ccond.Name, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        isconditionmatch = true;
                                    }
                                    if (isconditionmatch)
                                    {
                                        // An empty Value removes CATEGORIES, and any other value
                                        // replaces it whole.
                                        if (string.IsNullOrEmpty(ccond.Value))
                                        {
                                            evententry.Remove("CATEGORIES");
                                        }
                                        else
                                        {
                                            evententry["CATEGORIES"] = new VCalendarContentLine { Name = "CATEGORIES", Value = ccond.Value };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the entry holds no Appointment. It throws for serial appointments and
        /// for monthly-special ones set to all workdays or to the weekend.
        /// </summary>
        public bool IsSyncSupported(ISyncEntry dtsyncentry)
        {
            Appointment dtentry = dtsyncentry.SourceData as Appointment;
            if (dtentry != null)
            {
                if (dtentry.Occurence.Type == Occurence.RepeatType.TerminEinmaligListe)
                {
                    throw new SyncNotSupported("Terminlisten können nicht synchronisiert werden");
                }
                if (dtentry.Occurence.Type == Occurence.RepeatType.TerminMonatlichSpecial)
                {
                    if (dtentry.Occurence.Wochentage == Occurence.Weekday.Arbeitstag ||
                        dtentry.Occurence.Wochentage == Occurence.Weekday.Wochenende)
                        throw new SyncNotSupported("Monatliche Termine mit Arbeitstag oder Wochenende werden nicht unterstüzt");
                }
                return true;
            }
            return false;
        }

        public bool IsUpdatePossible(ISyncEntry syncentry, ISyncEntry dtsyncentry)
        {
            return true;
        }

        #endregion
    }
}
