using System;
using System.Globalization;
using System.Xml;
using DeskTimer.net.items;

namespace DeskConnect.synctimer
{
    /// <summary>
    /// Writes a SyncTypeData as a SyncTypeData element and reads it back, also as the children of
    /// a SyncTypes element.
    /// </summary>
    public static class SyncTypeDataHelper
    {
        public static void WriteToXml(SyncTypeData value, XmlTextWriter xmlwriter)
        {
            if (value == null)
                return;
            xmlwriter.WriteStartElement("SyncTypeData");
            if (value.Id != null)
                xmlwriter.WriteElementString("Id", value.Id);
            // Written by its first name: with aliases, ToString may give any of the equal names.
            xmlwriter.WriteElementString("SyncEntryType", value.SyncSyncEntryType == SyncEntryType.Todo ? "Todo" : "Appointment");
            xmlwriter.WriteElementString("Active", value.Active.ToString());
            xmlwriter.WriteElementString("LastSync", value.LastSync.ToString("s", CultureInfo.InvariantCulture));
            if (value.SyncHistoryPath != null)
                xmlwriter.WriteElementString("SyncHistoryPath", value.SyncHistoryPath);
            if (value.LocalFilePath != null)
                xmlwriter.WriteElementString("LocalFilePath", value.LocalFilePath);
            xmlwriter.WriteEndElement();
        }

        /// <summary>
        /// The reader stands on a SyncTypes element; each SyncTypeData in it becomes the
        /// appointment or todo type of synctypes, by its entry type.
        /// </summary>
        public static void ReadFromXML(SyncTypes synctypes, XmlTextReader xmlreader)
        {
            if (xmlreader.IsEmptyElement)
                return;
            while (xmlreader.Read())
            {
                if (xmlreader.NodeType == XmlNodeType.Element && xmlreader.Name == "SyncTypeData")
                {
                    SyncTypeData synctypedata = new SyncTypeData();
                    ReadFromXML(synctypedata, xmlreader);
                    if (synctypedata.SyncSyncEntryType == SyncEntryType.Todo)
                        synctypes.TodoSyncType = synctypedata;
                    else
                        synctypes.AppointmentSyncType = synctypedata;
                }
                else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "SyncTypes")
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The reader stands on a SyncTypeData element and is left on its end. Without a target
        /// the element is skipped.
        /// </summary>
        public static void ReadFromXML(SyncTypeData synctypedata, XmlTextReader xmlreader)
        {
            if (xmlreader.IsEmptyElement)
                return;
            if (synctypedata == null)
            {
                xmlreader.Skip();
                return;
            }
            while (xmlreader.Read())
            {
                if (xmlreader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlreader.Name)
                    {
                        case "Id":
                        case "ID":
                            synctypedata.Id = xmlreader.ReadString();
                            break;
                        case "SyncEntryType":
                        case "SyncSyncEntryType":
                            synctypedata.SyncSyncEntryType = (SyncEntryType)Enum.Parse(typeof(SyncEntryType), xmlreader.ReadString());
                            break;
                        case "Active":
                            bool active;
                            synctypedata.Active = !bool.TryParse(xmlreader.ReadString(), out active) || active;
                            break;
                        case "LastSync":
                            DateTime lastsync;
                            if (DateTime.TryParse(xmlreader.ReadString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out lastsync))
                                synctypedata.LastSync = lastsync;
                            break;
                        case "SyncHistoryPath":
                            synctypedata.SyncHistoryPath = xmlreader.ReadString();
                            break;
                        case "LocalFilePath":
                            synctypedata.LocalFilePath = xmlreader.ReadString();
                            break;
                    }
                }
                else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "SyncTypeData")
                {
                    break;
                }
            }
        }
    }
}
