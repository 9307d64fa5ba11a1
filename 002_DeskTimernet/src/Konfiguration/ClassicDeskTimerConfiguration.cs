using System;
using System.IO;
using System.Xml;

namespace DeskTimer.net.Konfiguration
{
    public class ClassicDeskTimerConfiguration
    {
        private string _appointmentpath;
        private string _todopath;
        private string _holidaypath;

        private readonly BaseConfiguration _baseconfig;

        private readonly BackupData _backupData = new BackupData();
        public BackupData BackupData
        {
            get { return _backupData; }
        }

        public ClassicDeskTimerConfiguration(BaseConfiguration baseconfig)
        {
            _baseconfig = baseconfig;
            // A later call to Initialize with another baseconfig reads from that one's directory,
            // while the BaseConfiguration property still returns the constructor's instance.
            Initialize(baseconfig);
        }

        public void Initialize(BaseConfiguration baseconfig)
        {
            string deskTimer = Path.Combine(baseconfig.BasePathDeskTimerConfiguration, "DeskTimer.xml");
            if (File.Exists(deskTimer))
            {
                Stream configurationstream = File.OpenRead(deskTimer);
                try
                {
                    ReadConfiguration(configurationstream, baseconfig);
                }
                finally
                {
                    // Closing in finally releases the file handle even when ReadConfiguration
                    // throws.
                    configurationstream.Close();
                }
            } else
            throw new Exception("Die Desk-Timer Konfigurationsdatei wird nicht gefunden. Den Desk-Timer bitte zuerst starten.");
        }

        private void ReadConfiguration(Stream configurationsstream, BaseConfiguration baseconfig)
        {
            try
            {
                var reader = new XmlTextReader(configurationsstream);
                // Without a resolver, the reader does not fetch external resources such as DTDs or
                // external entities referenced by the file.
                reader.XmlResolver = null;
                // Only the first element is checked as the root. After that, elements with other
                // names are ignored, and matching names are accepted at any nesting depth.
                bool expect = true;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (expect)
                        {
                            if (reader.Name == "DeskTimerConfiguration")
                                expect = false;
                            else
                                throw new Exception("Dies ist keine gültige Desk-Timer Konfigurationsatei");
                        }
                        else if (reader.Name == "appointmentpath")
                            _appointmentpath = reader.ReadString();
                        else if (reader.Name == "todopath")
                            _todopath = reader.ReadString();
                        else if (reader.Name == "holidaypath")
                            _holidaypath = reader.ReadString();
                        else if (reader.Name == "backup")
                            HandleBackup(reader);
                    }
                }
                // Conversion runs after the whole document is read. A path element that is absent
                // leaves the field with its earlier value, which is null on the first load.
                _appointmentpath = baseconfig.ReConvertDeskTimerConfigurationPath(_appointmentpath);
                _holidaypath = baseconfig.ReConvertDeskTimerConfigurationPath(_holidaypath);
                _todopath = baseconfig.ReConvertDeskTimerConfigurationPath(_todopath);
            }
            catch (XmlException ex)
            {
                // Only XmlException is wrapped here; the invalid-root exception and any exception
                // from the path conversion propagate unchanged.
                throw new Exception("Fehler beim lesen der Konfigurationsdatei:" + ex.Message, ex);
            }
        }


        private void HandleBackup(XmlTextReader xmlreader)
        {
            // An empty backup element leaves BackupData untouched. The attribute is read before
            // the reader moves on, because GetAttribute refers to the current element.
            if (!xmlreader.IsEmptyElement)
            {
                string repeatattribute = xmlreader.GetAttribute("repeat");
                try
                {
                    if (!String.IsNullOrEmpty(repeatattribute))
                        _backupData.Repeat = short.Parse(repeatattribute);
                }
                catch (Exception)
                {
                    // A value that is not a number or is out of short range, such as "abc" or
                    // "40000", falls back to 1. An empty or missing attribute keeps the existing
                    // value.
                    _backupData.Repeat = 1;
                }

                // Reads until the closing backup tag. If that tag never appears, the rest of the
                // document is consumed and the outer loop then ends too.
                while (xmlreader.Read())
                {
                    if (xmlreader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlreader.Name == "path")
                            _backupData.Path = xmlreader.ReadString();
                        else if (xmlreader.Name == "maxbackups")
                        {
                            string maxbackupsstring = xmlreader.ReadString();
                            try
                            {
                                if (!String.IsNullOrEmpty(maxbackupsstring))
                                    _backupData.Maxbackups = short.Parse(maxbackupsstring);
                            }
                            catch
                            {
                                // An unparseable count falls back to 10, while an empty one keeps
                                // the previous value.
                                _backupData.Maxbackups = 10;
                            }
                        }
                        else if (xmlreader.Name == "exclude")
                        {
                            // Clearing first means an exclude element replaces the list rather
                            // than appending to it. Its nested path elements are consumed here, so
                            // they never reach the backup path branch above.
                            _backupData.Excluded.Clear();
                            if (!xmlreader.IsEmptyElement)
                            {
                                while (xmlreader.Read())
                                {
                                    if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "exclude")
                                        break;
                                    if (xmlreader.NodeType == XmlNodeType.Element && xmlreader.Name == "path")
                                        _backupData.Excluded.Add(xmlreader.ReadString());
                                }
                            }
                        }
                    }
                    else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "backup")
                        return;
                }
            }
        }

        public string HolidayPath
        {
            get { return _holidaypath; }
        }

        public string AppointmentPath
        {
            get { return _appointmentpath; }
        }

        public string TodoPath
        {
            get { return _todopath; }
        }

        public BaseConfiguration BaseConfiguration
        {
            get { return _baseconfig; }
        }
    }
}
