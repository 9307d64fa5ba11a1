/*
 * Saves the application Settings as an indented UTF-8 XML document and loads them back. The public
 * SaveSettings and LoadSettings take the file path from the base configuration and hand this
 * object and the settings to SecureFileHandler; the ISecureFileHandler members WriteFile and
 * ReadFile cast the data back to Settings and call the private stream overloads. Writing emits
 * each set, non-default property whose name does not start with an excluded prefix, then a
 * SyncEntrySettings block of sync entries. Reading checks the root element, rebuilds each sync
 * entry by its element name and assigns plain properties according to their type. Both stream
 * overloads take one static lock, and GenerateSyncEntryId makes ids not yet used by any entry in
 * Settings.Default.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DeskConnect.Properties;
using DeskConnect.SyncFormulare.DeskConnectOnline;
using DeskConnect.SyncFormulare.DeskTimerServerSync;
using DeskConnect.SyncFormulare.filesync;
using DeskConnect.SyncFormulare.GoogleSync;
using DeskConnect.SyncFormulare.OutlookSync;
using DeskConnect.SyncFormulare.UrlSync;
using DeskConnect.desktimerserversync;
using DeskConnect.DeskTimerServerSync;
using DeskTimer.net.helper;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace DeskConnect.Properties
{
    /// <summary>
    /// Aufgabe: Serialisierung und Desarialisierung von Einstellungen
    /// da die Klasse für Settings nicht implementiert werden kann.
    /// </summary>
    internal class SettingsSerializer : ISecureFileHandler
    {
        /// <summary>
        /// Name prefixes of properties that are never written as plain elements; the StartsWith
        /// test is case-sensitive, so a property named "SyncEntry…" would still be written.
        /// </summary>
        private static readonly String[] Serializeexceptions = new String[] { "syncentry", "googlecal", "dtserver" };
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by GenerateSyncEntryId: the counter is added to every hash input and raised after
        /// each attempt, so two ids made within the same second still get different inputs.
        /// </summary>
        private static readonly Random Random = new Random();
        private static int _randomcount = 1;

        /// <summary>
        /// Taken by both stream overloads, so within this process one save or load of a Settings
        /// object runs at a time.
        /// </summary>
        private static readonly object ThisLock = new object();

        /// <summary>
        /// The handler gets this object and the settings as data, so the write itself ends up in
        /// WriteFile and the private overload below.
        /// </summary>
        public bool SaveSettings(Properties.Settings settings)
        {
            string filename = settings.BaseConfiguration.DeskConnectConfigXmlPath;
            return SecureFileHandler.SaveFileSecure(filename, this, settings);
        }

        /// <summary>
        /// Always returns true; an exception from the writer leaves through the finally block,
        /// which closes the writer first.
        /// </summary>
        private bool SaveSettings(Stream outputstream, Properties.Settings settings)
        {
            lock (ThisLock)
            {
                // Sorting first makes the order of the written sync entries match the order
                // SortSyncSettings gives.
                settings.SortSyncSettings();

                var propvalues = settings.PropertyValues;
                XmlTextWriter xmlWriter = null;
                try
                {
                    xmlWriter = new XmlTextWriter(outputstream, Encoding.UTF8) { Formatting = Formatting.Indented, Indentation = 3, IndentChar = ' ' };
                    // The true argument marks the XML declaration as standalone.
                    xmlWriter.WriteStartDocument(true);
                    xmlWriter.WriteStartElement("DeskConnectConfiguration");
                    // The root element is not ended explicitly; XmlTextWriter.Close closes any
                    // elements still open.
                    xmlWriter.WriteAttributeString("version", "1.0");

                    foreach (SettingsPropertyValue settingsPropertyValue in propvalues)
                    {
                        bool serialize = true;
                        foreach (string exceptionstr in Serializeexceptions)
                        {
                            if (settingsPropertyValue.Name.StartsWith(exceptionstr))
                            {
                                serialize = false;
                                break;
                            }
                        }

                        // A setting still at its default (known once its value was read) is left
                        // out, so loading keeps the default; Mono serialises it as an empty text.
                        if (serialize && settingsPropertyValue.PropertyValue != null && !settingsPropertyValue.UsingDefaultValue)
                        {
                            // Each kept property becomes one element named after it, holding its
                            // serialized text, which LoadSettings reads back with ReadString and
                            // matches by that name.
                            xmlWriter.WriteElementString(settingsPropertyValue.Name, (string)settingsPropertyValue.SerializedValue);
                        }
                    }


                    // Synceinträge speichern
                    xmlWriter.WriteStartElement("SyncEntrySettings");
                    // Each entry writes its own Data element through XmlFileTransfer; LoadSettings
                    // rebuilds only entries whose element names appear in its list, so a new entry
                    // type needs a matching branch there.
                    foreach (SyncEntrySettings syncsetting in settings.SyncSettings)
                    {
                        XmlFileTransfer.WriteToXml(syncsetting.Data, xmlWriter);
                    }
                    xmlWriter.WriteEndElement();

                    xmlWriter.Close();
                    xmlWriter = null; // verhindert doppeltes schließen
                }
                finally
                {
                    // The writer is non-null here only when an exception was thrown after it was
                    // created, so the stream is still closed on failure.
                    if (xmlWriter != null)
                    {
                        xmlWriter.Close();
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The read goes through ReadFile and the private overload below.
        /// </summary>
        public void LoadSettings(Settings settings)
        {
            string filename = settings.BaseConfiguration.DeskConnectConfigXmlPath;
            SecureFileHandler.LoadFileSecure(filename, this, settings);
        }

        private void LoadSettings(Stream inputstream, Properties.Settings settings)
        {
            lock (ThisLock)
            {
                // These three library settings are set before parsing, so they keep these values
                // unless the file holds elements with the same names.
                settings.LibraryPath = "http://www.calendar-library.example/download/Library.xml";
                settings.LibraryName2 = "Schulferien";
                settings.LibraryPath2 = "http://www.calendar-library.example/download/LibrarySchulferien.xml";

                XmlTextReader xmlreader = null;

                try
                {
                    xmlreader = new XmlTextReader(inputstream);
                    // DTDs are refused and no resolver is used, so no external DTD or entity is
                    // fetched; a DOCTYPE in the file raises an XmlException, which is rethrown
                    // below.
                    xmlreader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlreader.XmlResolver = null;
                    bool firstelement = true;

                    while (xmlreader.Read())
                    {
                        if (xmlreader.NodeType == XmlNodeType.Element)
                        {
                            if (firstelement)
                            { // Konfigurationsdatei check
                                if (xmlreader.Name == "DeskConnectConfiguration")
                                {
                                    firstelement = false;
                                    settings.SyncSettings.Clear(); // hier löschen, da ansonten die anderen Settings
                                }                                // gelöscht werden können (falsche Fehlermeldung)
                                else
                                {
                                    // This plain Exception is not caught by the XmlException
                                    // handler and leaves the method unchanged, before any setting
                                    // has been touched.
                                    throw new Exception("Dies ist keine gültige DeskConnect Konfigurationsdatei");
                                }
                            }
                            else
                            {
                                string elementname = xmlreader.Name;
                                // An empty SyncEntrySettings element fails this test and goes to
                                // the plain-setting branch below, where it is looked up like a
                                // property name.
                                if (elementname == "SyncEntrySettings" && !xmlreader.IsEmptyElement)
                                {
                                    // Reads until the SyncEntrySettings end tag; elements with
                                    // other names are passed over. Each known name builds a fresh
                                    // entry that is checked with CheckIds and added only when
                                    // ReadFromXml returns true.
                                    while (xmlreader.Read())
                                    {
                                        if (xmlreader.NodeType == XmlNodeType.Element)
                                        {
                                            if (xmlreader.Name == "SyncEntryDataAppFile")
                                            {
                                                var sync = new SyncEntrySettingsAppFile();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataTodoFile")
                                            {
                                                var sync = new SyncEntrySettingsTodoFile();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataAppUrl")
                                            {
                                                var sync = new SyncEntrySettingsAppUrl();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataGoogleCalendar")
                                            {
                                                var sync = new SyncEntrySettingsGoogleCalendar();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataDTServer" || xmlreader.Name == "SyncEntryDataDtServer")
                                            {
                                                var sync = new SyncronizeLogicDtServer();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();

                                                    settings.SyncSettings.Add(sync);
                                                    // Data is expected to be an SyncEntryDataDTServer
                                                    // here, otherwise the cast throws.
                                                    var d = ((SyncEntryDataDTServer)sync.Data);
                                                    //Darf hier passieren da ansonsten Keine ID ist und sich nicht wieder zuordnen läßt
                                                    if (d.Users != null && d.Users.Count > 0)
                                                    {
                                                        // SyncSubLocations must hold at least Users.Count
                                                        // items, each a DTServerUser, or the index or the
                                                        // cast throws; ParentSync is set before CheckIds.
                                                        for (int i = 0; i < d.Users.Count; i++)
                                                        {
                                                            DTServerUser suser = (DTServerUser)sync.Data.SyncSubLocations[i];
                                                            suser.ParentSync = sync.Data;
                                                            suser.CheckIds();
                                                        }
                                                    }
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataAppOutlook")
                                            {
                                                var sync = new SyncEntrySettingsAppOutlook();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataTodoOutlook")
                                            {
                                                var sync = new SyncEntrySettingsTodoOutlook();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataTodoUrl")
                                            {
                                                var sync = new SyncEntrySettingsTodoUrl();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataAppDco" || xmlreader.Name=="SyncEntryDataAppDCO")
                                            {
                                                var sync = new SyncEntrySettingsAppDco();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                            else if (xmlreader.Name == "SyncEntryDataTodoDco"|| xmlreader.Name=="SyncEntryDataTodoDCO")
                                            {
                                                var sync = new SyncEntrySettingsTodoDco();
                                                if (XmlFileTransfer.ReadFromXml(sync.Data, xmlreader))
                                                {
                                                    sync.Data.CheckIds();
                                                    settings.SyncSettings.Add(sync);
                                                }
                                            }
                                        }

                                        // Tested on whatever node the reader is at after an entry
                                        // was read, since ReadFromXml moves the reader forward.
                                        if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "SyncEntrySettings")
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // ReadString returns the element's text; an unknown name is
                                    // only logged and its value dropped.
                                    String value = xmlreader.ReadString();
                                    SettingsPropertyValue pv = settings.PropertyValues[elementname];
                                    if (pv == null)
                                    {
                                        Log.Error("Einstellung " + elementname + " nicht gefunden");
                                    }
                                    else
                                    {
                                        // Only String, Boolean and DateTime properties also get a
                                        // PropertyValue here; other types get only
                                        // SerializedValue.
                                        pv.SerializedValue = value;
                                        if (pv.Property.PropertyType == typeof(String))
                                        {
                                            pv.PropertyValue = value;
                                        }
                                        else if (pv.Property.PropertyType == typeof(Boolean))
                                        {
                                            // Only the exact text "True" gives true; "true", "1"
                                            // or empty text give false.
                                            pv.PropertyValue = "True".Equals(value);
                                        }
                                        else if (pv.Property.PropertyType == typeof(DateTime))
                                        {
                                            try
                                            {
                                                // Parsed with the invariant culture; text that fails
                                                // to parse, including empty text, becomes
                                                // DateTime.MinValue instead of failing the load.
                                                pv.PropertyValue = DateTime.Parse(value, CultureInfo.InvariantCulture);
                                            }
                                            catch (FormatException)
                                            {
                                                pv.PropertyValue = DateTime.MinValue;
                                            }
                                        }
                                        Log.Debug("gelesen: " + elementname + "-->" + pv.PropertyValue + "(" + value + ")");
                                    }
                                }

                            }

                        }
                    }
                    // Sorted again after loading, as before saving.
                    settings.SortSyncSettings();
                    // Reads the flag from Settings.Default, not from the settings argument, and
                    // only ever raises the root logger to Debug here; it is never lowered.
                    if (Settings.Default.loggeractive)
                    {
                        var hierarchy = (Hierarchy)LogManager.GetRepository();
                        Logger root = hierarchy.Root;
                        root.Level = Level.Debug;
                    }

                }
                catch (XmlException ex)
                {
                    // XML syntax errors are logged with their position and rethrown with the same
                    // message as a wrong root element, the original kept as inner exception.
                    Log.Debug(ex.Message);
                    Log.Debug("Exception object Line, pos: (" + ex.LineNumber + "," + ex.LinePosition + ")");
                    Log.Debug("Exception source URI: (" + ex.SourceUri + ")");
                    if (xmlreader != null)
                    {
                        Log.Debug("XmlReader Line, pos: (" + xmlreader.LineNumber + "," + xmlreader.LinePosition + ")");
                    }
                    throw new Exception("Dies ist keine gültige DeskConnect Konfigurationsdatei", ex);
                }
                finally
                {
                    if (xmlreader != null)
                    {
                        xmlreader.Close();
                    }
                }
            }

        }

        /// <summary>
        /// Generiert einen eindeutigen Schlüssel für alle Einträge einer Synchronisation.
        /// </summary>
        /// <returns>eindeutiger Schlüssel</returns>
        public static string GenerateSyncEntryId()
        {
            // The hash input is the long date and time (seconds precision) plus the counter and a
            // random number from 1 to 999999; with counter 5 and random 42 the tail is "542". The
            // loop hashes again with the next counter until no entry in Settings.Default holds the
            // id.
            DateTime now = DateTime.Now;
            var nowstr = now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();

            string md5 = TextHelper.Convert2Md5(nowstr + _randomcount + Random.Next(1, 1000000));
            _randomcount++;

            while (IsSyncEntryIdExisting(md5))
            {
                md5 = TextHelper.Convert2Md5(nowstr + _randomcount + Random.Next(1, 1000000));
                _randomcount++;
            }
            return md5;
        }

        /// <summary>
        /// Scans every sync entry in Settings.Default in turn; ContainsSyncId decides for each one.
        /// </summary>
        private static bool IsSyncEntryIdExisting(string id)
        {
            foreach (SyncEntrySettings syncEntrySettings in Settings.Default.SyncSettings)
            {
                if (syncEntrySettings.Data.ContainsSyncId(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Casts data to Settings, so any other object throws InvalidCastException; returns true,
        /// and read failures surface only as exceptions.
        /// </summary>
        public bool ReadFile(Stream inputstream, object data)
        {
            LoadSettings(inputstream, (Settings)data);
            return true;
        }

        /// <summary>
        /// Same cast as ReadFile; the private overload always reports true, so failures surface
        /// only as exceptions.
        /// </summary>
        public bool WriteFile(Stream outputstream, object data)
        {
            SaveSettings(outputstream, (Settings)data);
            return true;
        }
    }
}
