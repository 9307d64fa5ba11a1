/*
 * Talks to an appointment and task server over HTTP: each public operation fills a parameter table
 * and hands it to sendRequest. sendRequest posts an ISO-8859-1 form body built from the connection
 * data in m_data and the selected user, then splits the reply into key=value header lines and a
 * trailing XML document. The headers land in hrahmendaten and the user list, and the XML is
 * written to destpath. Callers read the outcome afterwards through Status, Rahmendaten, Users and
 * SetStateFromResult, so those reflect only the most recent request that produced a reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Collections;
using DeskConnect.synchronize;
using DeskConnect.DeskTimerServerSync;
using DeskTimer.net.helper;
using DeskTimer.net.data;
using System.Resources;
using System.Windows.Forms;

namespace DeskConnect.desktimerserversync
{
    /// <summary>
    /// Diese Klasse kapselt die Verbindung zum Desk-Timer Terminserver
    /// </summary>
    public class DeskTimerServerConnect
    {
        /// <summary>
        /// Die verschiedenen Befehle, die zum Terminserver geschickt werden können
        /// </summary>
        public enum DeskTimerServerCommand
        {
            /// <summary>
            /// einen einzelnen Termin abholen
            /// </summary>
            TRMAQUIRE,
            /// <summary>
            /// Vorhandenen Benutzer lesen
            /// </summary>
            AVAILABLEUSER,
            /// <summary>
            /// überprüft, ob der Benutzer berechtigt ist
            /// </summary>
            CHECKUSER,
            /// <summary>
            /// Synchronisation für Termine
            /// </summary>
            TRMCHANGE,
            /// <summary>
            /// Each member name is sent verbatim as the ACTION value via ToString, so renaming a
            /// member changes what the server receives; these two are the task counterparts of
            /// TRMAQUIRE and TRMCHANGE.
            /// </summary>
            AUFAQUIRE,
            AUFCHANGE,
        }
        /// <summary>
        /// Supplies URL, Port, User and Password for every request.
        /// </summary>
        private SyncEntryDataDTServer m_data;
        /// <summary>
        /// Used only for the localized status texts, and each use is guarded by a null check.
        /// </summary>
        private System.Resources.ResourceManager m_resourcemanager;
        /// <summary>
        /// die einzelnen Rahmendaten (HTTP)
        /// </summary>
        private System.Collections.Hashtable hrahmendaten;
        /// <summary>
        /// der Zielpfad für die empfangenen Daten
        /// </summary>
        private String destpath;
        /// <summary>
        /// der alte Quellpfad
        /// </summary>
        private String sourcepath;
        /// <summary>
        /// der neue Quellpfad, der bei der Synchronisation verwendet wird.
        /// </summary>
        private String updatedsourcepath;
        /// <summary>
        /// die Benutzer
        /// </summary>
        private LinkedList<DTServerUser> user = new LinkedList<DTServerUser>();
        /// <summary>
        /// der ausgewählte Benutzer
        /// </summary>
        private ISyncLocation currentuser;
        /// <summary>
        /// Infofenster mit Statusanzeige
        /// </summary>
        private DeskTimer.net.helper.IStatus status;
        /// <summary>
        /// für die Kodierung von Befehlen und Termindaten
        /// </summary>
        private Encoding isoencoding;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DeskTimerServerConnect(SyncEntryDataDTServer data, ResourceManager m_resourcemanager)
        {
            this.m_data = data;
            this.m_resourcemanager = m_resourcemanager;
            // The same single-byte encoding encodes the request body, decodes the reply and reads
            // the source files, so every byte value 0–255 survives a decode/encode round trip
            // unchanged.
            isoencoding = System.Text.Encoding.GetEncoding("ISO-8859-1");
        }

        /// <summary>
        /// Infofenster mit der Statusanzeige
        /// </summary>
        public DeskTimer.net.helper.IStatus StatusForm
        {
            set { status = value; }
            get { return status; }
        }

        /// <summary>
        /// der Zielpfad für die empfangenen Daten
        /// </summary>
        public String DestPath
        {
            get { return destpath; }
            set { destpath = value; }
        }

        /// <summary>
        /// der alte Quellpfad
        /// </summary>
        public String SourcePath
        {
            get { return sourcepath; }
            set { sourcepath = value; }
        }

        /// <summary>
        /// der neue Quellpfad, der bei der Synchronisation verwendet wird.
        /// </summary>
        public String UpdatedSourcePath
        {
            get { return updatedsourcepath; }
            set { updatedsourcepath = value; }
        }

        /// <summary>
        /// setzt nach dem Vorgang den Zustand
        /// </summary>
        public void SetStateFromResult(SyncEntryState state)
        {
            // Does nothing before the first reply has been parsed. If LENGTH or DATE is missing or
            // unparsable, TryParse leaves 0 and DateTime.MinValue in the state.
            if (hrahmendaten != null && state != null)
            {
                String strlength = (String)hrahmendaten["LENGTH"];
                String strdate = (String)hrahmendaten["DATE"];
                int i;
                Int32.TryParse(strlength, out i);
                state.Length = i;
                DateTime t;
                // Parses with the current culture, unlike the fixed "dd.MM.yyyy HH:mm:ss" format
                // used when sending DATE.
                DateTime.TryParse(strdate, out t);
                state.LastSyncDate = t;
            }
        }


        /// <summary>
        /// gibt die Rahmendaten der letzten Kommunikation mit dem Server per HTTP befehl an
        /// </summary>
        public System.Collections.Hashtable Rahmendaten
        {
            get { return hrahmendaten; }
        }

        /// <summary>
        /// gibt den Status der letzten empfangenen Antwort zurück
        /// </summary>
        public String Status
        {
            get
            {
                // Yields "-" both when no reply has been parsed yet and when the last reply
                // carried no STATUS line.
                String s = "-";
                if (hrahmendaten != null)
                {
                    String str = (String)Rahmendaten["STATUS"];
                    if (str != null)
                        s = str;
                }
                else 
                {
                    return "-";
                }
                return s;
            }
        }

        /// <summary>
        /// überprüft die angegebene Kombination von Name und Password am Desk-Timer Terminserver
        /// </summary>
        public bool CheckUser()
        {
            if (status != null && m_resourcemanager != null)
                status.Status = String.Format(m_resourcemanager.GetString("dtserversync_checkuser"), m_data.User);
            System.Collections.Hashtable hparam = new System.Collections.Hashtable();
            // NOTSEND and dummy are passed through as plain form fields; their meaning lies with
            // the server.
            hparam.Add("NOTSEND","");
            hparam.Add("dummy", "10");
            // The return value is false only on an exception or on the access-denied STATUS, so an
            // unknown user with another status text still returns true.
            return sendRequest(DeskTimerServerCommand.CHECKUSER, hparam, null);
        }

        /// <summary>
        /// liest alle Termine vom Server
        /// </summary>
        public bool ReadTermine()
        {
            // Sends no DATE or LENGTH, unlike CheckTerminChange.
            return sendRequest(DeskTimerServerCommand.TRMAQUIRE, null, null);
        }
        /// <summary>
        /// überträgt neue oder geänderte Termine an den Server
        /// </summary>
        public bool TransferTermine(SyncEntryState state, LinkedList<SyncStatistikEntry> deletedlist)
        {
            System.Collections.Hashtable hparam = new System.Collections.Hashtable();
            // The timestamp is converted to UTC and tagged with a literal GMT, so the server gets
            // e.g. "dd.MM.yyyy 14:30:00 GMT" regardless of the local zone.
            hparam.Add("DATE", state.LastSyncDate.ToUniversalTime().ToString("dd.MM.yyyy HH:mm:ss \"GMT\""));
            hparam.Add("LENGTH", state.Length);
            // An empty CLEAR field is sent when nothing was deleted, so the key is always present.
            if (deletedlist == null || deletedlist.Count == 0)
            {
                hparam.Add("CLEAR", "");
            }
            else
            {
                // Joins the deleted IDs with semicolons and no trailing separator, e.g. IDs 4, 7
                // and 9 give "4;7;9".
                String cleanlist = "";
                foreach (SyncStatistikEntry syncEntry in deletedlist)
                {
                    if (cleanlist.Length != 0)
                        cleanlist += ";";
                    cleanlist += syncEntry.ID;
                }
                hparam.Add("CLEAR", cleanlist);
            }
            // The body always carries exactly two XML documents, old then updated, each ending in
            // CRLF; a missing file is replaced by an empty DeskTimer root so the count stays two.
            String sourcedata = "";
            if (SourcePath != null && File.Exists(SourcePath))
            {
                StreamReader fs = new StreamReader(SourcePath, isoencoding);
                try
                {
                    sourcedata += fs.ReadToEnd();
                    sourcedata += "\r\n";
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                sourcedata += "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><DeskTimer version=\"2.3\"></DeskTimer>\r\n";
            }
            if (UpdatedSourcePath != null && File.Exists(UpdatedSourcePath))
            {
                StreamReader fs = new StreamReader(UpdatedSourcePath, isoencoding);
                try
                {
                    sourcedata += fs.ReadToEnd();
                    sourcedata += "\r\n";
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                sourcedata += "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><DeskTimer version=\"2.3\"></DeskTimer>\r\n";
            }
            return sendRequest(DeskTimerServerCommand.TRMCHANGE, hparam, sourcedata);
        }

        /// <summary>
        /// fragt den Server nach verfügbaren Benutzern
        /// </summary>
        public bool GetAvailableUsers()
        {
            if (status != null && m_resourcemanager != null)
                status.Status = String.Format(m_resourcemanager.GetString("dtserversync_availableuser"), m_data.User);
            return sendRequest(DeskTimerServerCommand.AVAILABLEUSER, null, null);
        }

        /// <summary>
        /// überprüft ob Termine auf dem Server nachsynchronisiert werden müssen
        /// </summary>
        public bool CheckTerminChange(SyncEntryState state)
        {
            System.Collections.Hashtable hparam = new System.Collections.Hashtable();
            //!!! UTC WICHTIG, nicht vergessen UTC anzugeben
            hparam.Add("DATE", state.LastSyncDate.ToUniversalTime().ToString("dd.MM.yyyy HH:mm:ss \"GMT\""));
            hparam.Add("LENGTH", state.Length);
            hparam.Add("NOTSEND", "");
            hparam.Add("dummy", "10");

            // Same command as ReadTermine, but with the last sync date and length plus NOTSEND.
            return sendRequest(DeskTimerServerCommand.TRMAQUIRE, hparam, null);
        }

        /// <summary>
        /// sendet eine HTTP Request an den Terminserver
        /// </summary>
        /// <param name="command">der zu sendende Befehl</param>
        /// <param name="param">zusätzliche Parameter</param>
        /// <param name="postdata">die zu übertragenden Daten</param>
        private bool sendRequest(DeskTimerServerCommand command, System.Collections.Hashtable param, String postdata)
        {
            HttpWebRequest request = null;
            WebResponse response = null;
            System.IO.Stream receiveStream = null;
            FileStream outStream = null;
            bool returnvalue = false;
            try
            {
                // With no explicit DestPath, received XML goes to server.xml resolved through the
                // base configuration, and that path then stays set for later calls.
                if (destpath == null)
                    destpath = DeskConnect.Properties.Settings.Default.BaseConfiguration.ReConvertPath("./server.xml");
                // Only host and port form the URL; the command travels in the body.
                request = WebRequest.Create("http://" + m_data.URL + ":" + m_data.Port) as HttpWebRequest;
                request.Method = "POST";
                String pw = m_data.Password;
                String netid = m_data.User;
                // The password is wrapped as "DT" + password + "SERVER" before hashing, e.g. "abc"
                // is sent as the MD5 of "DTabcSERVER"; only the hash leaves the machine.
                pw = "DT" + pw + "SERVER";
                pw = DeskTimer.net.helper.TextHelper.Convert2Md5(pw);
                String data = "ACTION=" + command.ToString() + "&PWD=" + pw + "&NETID=" + netid;
                // USERFILE and RIGHTS are added only after CurrentUser has been set to one of
                // these two user types, so CheckUser and GetAvailableUsers before a selection send
                // just the account fields.
                if (currentuser is DTServerAppUser || currentuser is DTServerTodoUser)
                {
                    data = data + "&USERFILE=" + currentuser.Name;
                    if (currentuser is DTServerAppUser)
                    {
                        DTServerAppUser dtuser = (DTServerAppUser)currentuser;
                        data = data + "&CATEGORIES=" + dtuser.CategoryFilterAppointments + "&RIGHTS=" + dtuser.RightsAppointment;
                    }
                    else if (currentuser is DTServerTodoUser)
                    {
                        DTServerTodoUser dtuser = (DTServerTodoUser)currentuser;
                        data = data + "&RIGHTS=" + dtuser.RightsTodo;
                    }
                }

                // Hashtable key order is unspecified, so the extra fields may appear in any order;
                // values are appended through their ToString without escaping.
                if (param != null)
                {
                    IEnumerator iter = param.Keys.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        String para = (String)iter.Current;
                        data += "&";
                        data += para;
                        data += "=";
                        data = data + param[para];
                    }
                }
                // Form fields and payload are separated by CRLF, and the body always ends in a
                // single LF.
                if (postdata != null)
                {
                    data += "\r\n";
                    data += postdata;
                    data += "\n";
                }
                else
                {
                    data += "\n";
                }

                if (status != null && m_resourcemanager != null)
                    status.Status = String.Format(m_resourcemanager.GetString("dtserversync_connect"), m_data.URL);
                

                // Because the encoding is single-byte, ContentLength equals the character count;
                // characters outside Latin-1 become '?'.
                byte[] byteArrayPostdata = isoencoding.GetBytes(data);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = byteArrayPostdata.Length;
                System.IO.Stream outputstream = null;
                try
                {
                    // The request stream must be closed before GetResponse, otherwise the upload
                    // is not completed.
                    outputstream = request.GetRequestStream();
                    outputstream.Write(byteArrayPostdata, 0, byteArrayPostdata.Length);
                }
                finally
                {
                    if (outputstream != null)
                        outputstream.Close();
                }
                int bytesRead = 0;
                long countwritten = 0;
                
                Byte[] readBuffer = new Byte[1000];

                response = request.GetResponse();
                
                //get the stream containing the response
                receiveStream = response.GetResponseStream();
                if (receiveStream != null)
                {
                    if (status != null && m_resourcemanager != null)
                        status.Status = String.Format(m_resourcemanager.GetString("dtserversync_connect"), m_data.URL);
                    String responseString = "";
                    bool writenow = true;
                    bytesRead = 0;
                    countwritten = 0;
                    // Marks where the header lines stop and the XML payload starts in the reply.
                    String seekString = "<?xml version";

                    //read the response and create a file
                    readBuffer = new Byte[1000];
                    do
                    {
                        // Reads until Read returns 0; countwritten totals all received bytes,
                        // headers included.
                        bytesRead = receiveStream.Read(readBuffer, 0, 1000);
                        countwritten += bytesRead;
                        if (bytesRead > 0)
                        {
                            if (writenow)
                            {
                                // gesucht wird im bisher Gelesenen, da die Kennung über zwei Reads verteilt sein kann
                                responseString += isoencoding.GetString(readBuffer, 0, bytesRead);
                                // Ordinal search avoids culture rules on the marker text.
                                int ind = responseString.IndexOf(seekString, StringComparison.Ordinal);
                                if (ind != -1)
                                {
                                    // die Antwort ist in zwei Teile geteilt, einmal Antwort und einmal Daten
                                    Byte[] xmldata = isoencoding.GetBytes(responseString.Substring(ind));
                                    responseString = responseString.Substring(0, ind);
                                    writenow = false;
                                    if (outStream == null)
                                    {
                                        // FileMode.Create truncates any existing file, but only
                                        // once the marker is seen, so a reply without XML leaves
                                        // the previous file untouched and responseString then
                                        // holds the whole reply.
                                        outStream = new FileStream(destpath, FileMode.Create);
                                    }
                                    outStream.Write(xmldata, 0, xmldata.Length);
                                }
                            }
                            else
                            {
                                // After the split, later chunks go to the file byte for byte
                                // without decoding.
                                outStream.Write(readBuffer, 0, bytesRead);
                            }
                        }
                        // Reports the running byte count after every chunk.
                        if (status != null && m_resourcemanager != null)
                            status.Status = String.Format(m_resourcemanager.GetString("dtserversync_response"), countwritten);
                    }
                    while (bytesRead > 0);

                    // parsen der Antwort
                    hrahmendaten = new System.Collections.Hashtable();
                    // The list is rebuilt from each parsed reply, so Users only shows users from
                    // the last one.
                    user.Clear();
                    // Lines without '=' are skipped, and splitting at the first '=' keeps later
                    // '=' inside the value, e.g. "STATUS=a=b" stores "a=b" under STATUS.
                    String[] split = responseString.Split(new String[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (String s in split)
                    {
                        int ind = s.IndexOf("=");
                        if (ind != -1)
                        {
                            String var = s.Substring(0, ind);
                            if (var == "USER")
                            {
                                String userline = s.Substring(ind + 1);
                                // Each USER line produces two entries, an appointment user and a
                                // task user, each with a fresh SyncTypeData for its kind and
                                // linked back to m_data.
                                DTServerAppUser t = DTServerAppUser.ParseDeskTimerServerUserStrings(userline);
                                t.ParentSync = m_data;
                                t.SyncTypes.AppointmentSyncType = new SyncTypeData();
                                user.AddLast(t);
                                DTServerTodoUser t2 = DTServerTodoUser.ParseDeskTimerServerUserStrings(userline);
                                t2.ParentSync = m_data;
                                t2.SyncTypes.TodoSyncType = new SyncTypeData();
                                user.AddLast(t2);

                            }
                            else
                            {
                                // Hashtable.Add throws on a repeated key; the catch then keeps the
                                // partly filled table, because hrahmendaten is already non-null,
                                // and the method returns false.
                                hrahmendaten.Add(var, s.Substring(ind + 1));
                            }
                        }
                    }

                    // A missing STATUS compares as null and so also counts as success.
                    if ((String)hrahmendaten["STATUS"] != "Zugriff verweigert")
                        returnvalue = true;
                }
            }
            catch (Exception ex)
            {
                // An error text is stored only when no table exists yet; if an earlier reply was
                // parsed, its data including its STATUS remain visible after a failed request.
                if (hrahmendaten == null)
                {
                    hrahmendaten = new System.Collections.Hashtable();
                    hrahmendaten["STATUS"] = "Fehler beim Verbinden: " + ex.Message;
                }

            }
            finally
            {
                try
                {
                    // Cleanup errors are swallowed so they cannot hide the result already decided.
                    if (request != null)
                        request.Abort();
                    if (response != null)
                        response.Close();
                    if (receiveStream != null)
                        receiveStream.Close();
                    if (outStream != null)
                        outStream.Close();
                }
                catch
                {
                }
            }
            return returnvalue;
        }
        /// <summary>
        /// gibt die Benutzer zurück
        /// </summary>
        public LinkedList<DTServerUser> Users
        {
            // Returns the live list, which the next reply clears and refills.
            get { return user; }
        }
        /// <summary>
        /// gibt den momentan ausgewählten Benutzer an
        /// </summary>
        public ISyncLocation CurrentUser
        {
            get { return currentuser; }
            // The selected user determines USERFILE, CATEGORIES and RIGHTS on every following
            // request.
            set { currentuser = value; }
        }
        /// <summary>
        /// überprüft ob die Aufgaben auf dem Server nachsynchronisiert werden müssen
        /// </summary>
        public bool CheckAufgabenChange(SyncEntryState state)
        {
            // Task version of CheckTerminChange, with the same UTC DATE, LENGTH and NOTSEND
            // fields.
            System.Collections.Hashtable hparam = new System.Collections.Hashtable();
            //!!! UTC WICHTIG, nicht vergessen UTC anzugeben
            hparam.Add("DATE", state.LastSyncDate.ToUniversalTime().ToString("dd.MM.yyyy HH:mm:ss \"GMT\""));
            hparam.Add("LENGTH", state.Length);
            hparam.Add("NOTSEND", "");
            hparam.Add("dummy", "10");

            return sendRequest(DeskTimerServerCommand.AUFAQUIRE, hparam, null);
        }

        /// <summary>
        /// liest alle Aufgaben vom Server
        /// </summary>
        public bool ReadAufgaben()
        {
            // Task counterpart of ReadTermine with no DATE or LENGTH.
            return sendRequest(DeskTimerServerCommand.AUFAQUIRE, null, null);
        }
        /// <summary>
        /// überträgt neue oder geänderte Aufgaben an den Server
        /// </summary>
        public bool TransferAufgaben(SyncEntryState state, LinkedList<SyncStatistikEntry> deletedlist)
        {
            System.Collections.Hashtable hparam = new System.Collections.Hashtable();
            hparam.Add("DATE", state.LastSyncDate.ToUniversalTime().ToString("dd.MM.yyyy HH:mm:ss \"GMT\""));
            hparam.Add("LENGTH", state.Length);
            // Same CLEAR rule as TransferTermine: an empty value when nothing was deleted,
            // otherwise IDs joined by semicolons.
            if (deletedlist == null || deletedlist.Count == 0)
            {
                hparam.Add("CLEAR", "");
            }
            else
            {
                String cleanlist = "";
                foreach (SyncStatistikEntry syncEntry in deletedlist)
                {
                    if (cleanlist.Length != 0)
                        cleanlist += ";";
                    cleanlist += syncEntry.ID;
                }
                hparam.Add("CLEAR", cleanlist);
            }
            String sourcedata = "";
            if (SourcePath != null && File.Exists(SourcePath))
            {
                StreamReader fs = new StreamReader(SourcePath, isoencoding);
                try
                {
                    sourcedata += fs.ReadToEnd();
                    sourcedata += "\r\n";
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                // A missing file is replaced by an empty DeskTimerAufgaben root, version 2.1,
                // rather than the appointment root used in TransferTermine.
                sourcedata += "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><DeskTimerAufgaben version=\"2.1\"></DeskTimerAufgaben>\r\n";
            }
            if (UpdatedSourcePath != null && File.Exists(UpdatedSourcePath))
            {
                StreamReader fs = new StreamReader(UpdatedSourcePath, isoencoding);
                try
                {
                    sourcedata += fs.ReadToEnd();
                    sourcedata += "\r\n";
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                sourcedata += "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><DeskTimerAufgaben version=\"2.1\"></DeskTimerAufgaben>\r\n";
            }
            // Sends both task documents as payload under AUFCHANGE; the reply is handled exactly
            // as for appointments.
            return sendRequest(DeskTimerServerCommand.AUFCHANGE, hparam, sourcedata);
        }
    }
}
