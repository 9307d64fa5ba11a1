/*
 * Writes objects to XML and reads them back by reflecting over their public properties, and hands
 * the program's nested settings types to their own helper classes. WriteToXml emits one element
 * named after the object's runtime type, with one child per non-null property. ReadFromXml expects
 * the reader on that same element and fills matching properties until the closing tag.
 * Credential-named properties pass through ConnectionHelper's encode and decode with an encrypted
 * attribute, and colours are stored as four ARGB attributes. A few bare element names are
 * redirected to the first SyncTypeData found by GetFirstSyncTypeData.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DeskConnect.Properties;
using DeskConnect.sync;
using System.Windows.Forms;
using DeskConnect.issues;
using DeskTimer.net.logging;
using DeskConnect.Forms;
using DeskConnect.DeskTimerServerSync;
using DeskConnect.Helper;
using DeskConnect.SyncFormulare.filesync;
using DeskConnect.SyncFormulare.gmail;
using DeskConnect.synchronize;
using DeskConnect.synctimer;
using DeskConnect.basedata;

namespace DeskConnect.Properties
{
    /// <summary>
    /// Über Reflection beschreiben
    /// Op-Codes:
    /// 
    /// ID             : Identifikation des Elements (String)
    /// LastSync       : Zeitpunkt der letztrn Synchronisierung (DateTime)
    /// SyncEntryTyp.  : Typ des Synchronisierungeintrags (SyncEntryType) 
    /// LocalFilePath  : DeskTimer DB-Pfad Pfad (String)
    /// </summary>
    public class XmlFileTransfer
    {
        /// <summary>
        /// Does nothing when the writer is null. Properties come in the order GetProperties returns
        /// them, and a null value produces no element at all, so the reader must cope with absent
        /// children. Nested types are matched by exact declared property type, so a property
        /// declared as a base or derived type falls through to the generic branch at the end.
        /// </summary>
        public static void WriteToXml(Object source, XmlTextWriter xmlwriter)
        {
            if (xmlwriter != null)
            {
                // The element is named by the runtime type's short name, and ReadFromXml accepts
                // only an element with that same name, so renaming the class stops existing files
                // from being read.
                xmlwriter.WriteStartElement(source.GetType().Name);                
                System.Reflection.PropertyInfo[] properties = source.GetType().GetProperties();
                foreach (System.Reflection.PropertyInfo property in properties)
                {
                    Object vl = property.GetValue(source, null);
                    if (vl != null) {
                        // These typed branches write nested objects through their helpers and,
                        // unlike the final branch, do not require a public setter.
                        if (typeof(DeskConnect.Helper.ConnectionData).Equals(property.PropertyType))
                        {
                            DeskConnect.Helper.ConnectionData t = (DeskConnect.Helper.ConnectionData)vl;
                            DeskConnect.Helper.ConnectionHelper.WriteToXML(t, xmlwriter);
                        } else if (typeof(DeskConnect.synchronize.SyncFilter).Equals(property.PropertyType))
                        {
                            DeskConnect.synchronize.SyncFilter t = (DeskConnect.synchronize.SyncFilter)vl;
                            DeskConnect.synchronize.SyncFilterHelper.WriteToXml(t, xmlwriter);
                        }
                        else if (typeof(DeskConnect.synchronize.SyncModifier).Equals(property.PropertyType))
                        {
                            DeskConnect.synchronize.SyncModifier t = (DeskConnect.synchronize.SyncModifier)vl;
                            DeskConnect.synchronize.SyncModifierHelper.WriteToXml(t, xmlwriter);
                        }
                        else if (typeof(DeskConnect.basedata.CalendarFolderInfo).Equals(property.PropertyType))
                        {
                            DeskConnect.basedata.CalendarFolderInfo t = (DeskConnect.basedata.CalendarFolderInfo)vl;
                            DeskConnect.basedata.CalendarFolderInfoHelper.WriteToXml(t, xmlwriter);
                        }
                        else if (typeof(DeskConnect.synctimer.SyncTimerData).Equals(property.PropertyType))
                        {
                            DeskConnect.synctimer.SyncTimerData t = (DeskConnect.synctimer.SyncTimerData)vl;
                            DeskConnect.synctimer.SyncTimerDataHelper.WriteToXML(t, xmlwriter);
                        }
                        else if (typeof(SyncTypes).Equals(property.PropertyType))
                        {
                            SyncTypes t = (SyncTypes)vl;
                            // A SyncTypes whose Values is null writes nothing, not even an empty
                            // SyncTypes element.
                            if (t.Values != null)
                            {
                                xmlwriter.WriteStartElement("SyncTypes");
                                IEnumerator<SyncTypeData> emumsytypedata = t.Values.GetEnumerator();
                                while (emumsytypedata.MoveNext())
                                {
                                    DeskConnect.synctimer.SyncTypeDataHelper.WriteToXml(emumsytypedata.Current, xmlwriter);
                                }
                                xmlwriter.WriteEndElement();
                            }
                        } else if (typeof(SyncTypeData).Equals(property.PropertyType))
                        {
                            SyncTypeData t = (SyncTypeData)vl;
                            DeskConnect.synctimer.SyncTypeDataHelper.WriteToXml(t, xmlwriter);
                        } 
                        else if (typeof(LinkedList<DTServerUser>).Equals(property.PropertyType))
                        {                            
                            LinkedList<DTServerUser> t = (LinkedList<DTServerUser>)vl;
                            // An empty list still writes an empty DTServerUsers element. Only
                            // DTServerAppUser and DTServerTodoUser entries are written, and an
                            // entry of any other DTServerUser type is left out.
                            xmlwriter.WriteStartElement("DTServerUsers");
                            IEnumerator<DTServerUser> emumregdata = t.GetEnumerator();
                            while (emumregdata.MoveNext())
                            {
                                if (emumregdata.Current is DTServerAppUser)
                                {
                                    DTServerUserHelper.WriteToXml((DTServerAppUser)emumregdata.Current, xmlwriter);
                                }
                                else if (emumregdata.Current is DTServerTodoUser)
                                {
                                    DTServerUserHelper.WriteToXml((DTServerTodoUser)emumregdata.Current, xmlwriter);
                                }
                            }
                            xmlwriter.WriteEndElement();                            
                        }
                        else if (property.GetSetMethod() != null)
                        {
                            // These four exact, case-sensitive names hold credentials. Their text
                            // goes through ConnectionHelper.EncodePassword with scheme type1, and
                            // the element carries encrypted="type1" so the reader knows to decode
                            // it.
                            if (property.Name == "Password" || property.Name == "User" ||
                                property.Name == "Passwort" || property.Name == "UserName")
                            {
                                xmlwriter.WriteStartElement(property.Name);
                                xmlwriter.WriteAttributeString("encrypted", "type1");
                                xmlwriter.WriteString(ConnectionHelper.EncodePassword(vl.ToString(), "type1"));
                                xmlwriter.WriteEndElement();
                            } else if (typeof(System.Drawing.Color).Equals(property.PropertyType))
                            {
                                System.Drawing.Color t = (System.Drawing.Color)vl;
                                xmlwriter.WriteStartElement(property.Name);
                                xmlwriter.WriteAttributeString("A", t.A.ToString());
                                xmlwriter.WriteAttributeString("R", t.R.ToString());
                                xmlwriter.WriteAttributeString("G", t.G.ToString());
                                xmlwriter.WriteAttributeString("B", t.B.ToString());
                                xmlwriter.WriteEndElement();
                            } else
                            {
                                // Everything else, including numbers, DateTime and Boolean, is
                                // written with ToString in the current culture's format, and
                                // DateTime.Parse on reading also uses the current culture.
                                xmlwriter.WriteElementString(property.Name, vl.ToString());
                            }
                        }
                    }
                }
                xmlwriter.WriteEndElement();
            }
        }


        /// <summary>
        /// Expects the reader on the start element for dest. Returns false without reading when
        /// that element is empty, when dest is null, or when the element name differs from dest's
        /// runtime type name. Otherwise it consumes nodes up to the matching end element and
        /// returns true. Child elements with no matching property are passed over, and so are text
        /// nodes that no branch reads itself, because the loop acts only on element and end-element
        /// nodes.
        /// </summary>
        public static Boolean ReadFromXml(Object dest, XmlTextReader xmlreader)
        {
            // An empty element such as <SyncEntrySettingsAppFile/> has no end tag, so reading on
            // would run into the next sibling; returning here leaves every property unchanged.
            if (xmlreader.IsEmptyElement)
            {
                return false;
            }
            if (dest != null && xmlreader.Name == dest.GetType().Name)
            {                
                // Each child element is looked up by name among all public properties of dest;
                // once a property has taken the element, break leaves the for loop and the while
                // loop reads the next node.
                while (xmlreader.Read())
                {                    
                    if (xmlreader.NodeType == XmlNodeType.Element)
                    {                        
                        System.Reflection.PropertyInfo[] properties = dest.GetType().GetProperties();
                        for (int k = 0; k < properties.Length; k++)
                        {                            
                            if (properties[k].Name == xmlreader.Name)
                            {                                
                                Type vt = properties[k].PropertyType;
                                // The typed branches convert the element text to the property's
                                // type; a DateTime or Boolean text that does not parse throws
                                // FormatException out of this method.
                                if (vt == typeof(DateTime))
                                {                                 
                                    properties[k].SetValue(dest, DateTime.Parse(xmlreader.ReadString()), null);
                                    break;
                                } else if (vt == typeof(SyncEntryData.SyncTypeEnum))
                                {
                                    String sv = xmlreader.ReadString();
                                    // Enum.Parse is case-sensitive here, so the text must match
                                    // the member name exactly (IN, not in). A bad value is
                                    // rethrown as a general Exception with the parse error as its
                                    // inner exception.
                                    try
                                    {
                                        properties[k].SetValue(dest, Enum.Parse(typeof(SyncEntryData.SyncTypeEnum), sv), null);
                                    }
                                    catch (Exception ee)
                                    {
                                        throw new Exception("Fehler in der Auflistung SyncEntryData.SyncTypeEnum, ungütliger Wert", ee);
                                    }
                                    break;
                                }
                                else if (vt == typeof(DeskTimer.net.items.SyncEntryType))
                                {
                                    String sv = xmlreader.ReadString();
                                    try
                                    {
                                        properties[k].SetValue(dest, Enum.Parse(typeof(DeskTimer.net.items.SyncEntryType), sv), null);
                                    } catch (Exception ee)
                                    {
                                        throw new Exception("Fehler in der Auflistung SyncEntryData.SyncEntryTypeEnum, ungütliger Wert", ee);
                                    }
                                    break;
                                } else if (vt == typeof(DeskConnect.synctimer.SyncTimerData))
                                {
                                    // For SyncTimerData, and below for SyncTypes and
                                    // ConnectionData, an instance the property already holds is
                                    // filled in place, so references held elsewhere keep seeing
                                    // the new values; a new instance is assigned only when the
                                    // property is null.
                                    DeskConnect.synctimer.SyncTimerData v = (DeskConnect.synctimer.SyncTimerData)properties[k].GetValue(dest, null);
                                    if (v == null)
                                    {
                                        v = new DeskConnect.synctimer.SyncTimerData();
                                        SyncTimerDataHelper.ReadFromXML(v, xmlreader);
                                        properties[k].SetValue(dest, v, null);
                                    }
                                    else
                                    {
                                        SyncTimerDataHelper.ReadFromXML(v, xmlreader);
                                    }
                                    break;
                                } else if (vt == typeof(SyncTypes))
                                {
                                    SyncTypes v = (SyncTypes)properties[k].GetValue(dest, null);
                                    if (v == null)
                                    {
                                        v = new SyncTypes();
                                        SyncTypeDataHelper.ReadFromXML(v, xmlreader);
                                        properties[k].SetValue(dest, v, null);
                                    }
                                    else
                                    {
                                        SyncTypeDataHelper.ReadFromXML(v, xmlreader);
                                    }
                                    break;
                                } else if (vt == typeof(SyncTypeData))
                                {
                                    // As in the neighbouring branches, a new SyncTypeData is
                                    // created only when the property is null.
                                    SyncTypeData v = (SyncTypeData)properties[k].GetValue(dest, null);
                                    if (v == null)
                                    {                                        
                                        v = new SyncTypeData();
                                        SyncTypeDataHelper.ReadFromXML(v, xmlreader);
                                        properties[k].SetValue(dest, v, null);
                                    }
                                    else
                                    {
                                        SyncTypeDataHelper.ReadFromXML(v, xmlreader);
                                    }
                                    break;
                                }    
                                else if (vt == typeof(DeskConnect.Helper.ConnectionData))
                                {
                                    DeskConnect.Helper.ConnectionData v = (DeskConnect.Helper.ConnectionData)properties[k].GetValue(dest, null);
                                    if (v == null)
                                    {
                                        v = new DeskConnect.Helper.ConnectionData();
                                        ConnectionHelper.ReadFromXML(v, xmlreader);
                                        properties[k].SetValue(dest, v, null);
                                    }
                                    else
                                    {
                                        ConnectionHelper.ReadFromXML(v, xmlreader);
                                    }
                                    break;
                                } else if (vt == typeof(DeskConnect.basedata.CalendarFolderInfo))
                                {
                                    // CalendarFolderInfo, both DTServer user types, SyncFilter and
                                    // SyncModifier are always replaced by a freshly read instance,
                                    // so any value the previous object held that the XML lacks
                                    // falls back to that type's constructor default.
                                    DeskConnect.basedata.CalendarFolderInfo v = new DeskConnect.basedata.CalendarFolderInfo();
                                    DeskConnect.basedata.CalendarFolderInfoHelper.ReadFromXml(v, xmlreader);
                                    properties[k].SetValue(dest, v, null);
                                    break;
                                } else if (vt == typeof(DTServerAppUser))
                                {
                                    DTServerAppUser v = new DTServerAppUser();
                                    DTServerUserHelper.ReadFromXML(v, xmlreader);
                                    properties[k].SetValue(dest, v, null);
                                    break;
                                }
                                else if (vt == typeof(DTServerTodoUser))
                                {
                                    DTServerTodoUser v = new DTServerTodoUser();
                                    DTServerUserHelper.ReadFromXML(v, xmlreader);
                                    properties[k].SetValue(dest, v, null);
                                    break;
                                }
                                else if (vt == typeof(DeskConnect.synchronize.SyncFilter))
                                {
                                    DeskConnect.synchronize.SyncFilter v = new DeskConnect.synchronize.SyncFilter();
                                    SyncFilterHelper.ReadFromXml(v, xmlreader);
                                    properties[k].SetValue(dest, v, null);
                                    break;
                                }
                                else if (vt == typeof(DeskConnect.synchronize.SyncModifier))
                                {
                                    DeskConnect.synchronize.SyncModifier v = new DeskConnect.synchronize.SyncModifier();
                                    SyncModifierHelper.ReadFromXml(v, xmlreader);
                                    properties[k].SetValue(dest, v, null);
                                    break;
                                }                                
                                else if (vt == typeof(Boolean))
                                {
                                    // Boolean.Parse accepts the True/False text that ToString
                                    // writes, ignoring case and surrounding white space.
                                    properties[k].SetValue(dest, Boolean.Parse(xmlreader.ReadString()), null);
                                    break;
                                }
                                else if (properties[k].Name == "Password" || properties[k].Name == "User" ||
                                    properties[k].Name == "Passwort" || properties[k].Name == "UserName")
                                {
                                    properties[k].SetValue(dest, xmlreader.GetAttribute("encrypted") == "type1" ?
                                                               ConnectionHelper.DecodePassword(xmlreader.ReadString(), "type1") :
                                                               xmlreader.ReadString(), null);
                                    break;
                                } else if (typeof(System.Drawing.Color).Equals(properties[k].PropertyType))
                                {
                                    properties[k].SetValue(dest, System.Drawing.Color.FromArgb(int.Parse(xmlreader.GetAttribute("A") ?? "255"), int.Parse(xmlreader.GetAttribute("R") ?? "255"),
                                                                                               int.Parse(xmlreader.GetAttribute("G") ?? "255"), int.Parse(xmlreader.GetAttribute("B") ?? "255"))
                                                                                               , null);
                                    break;
                                }
                                else
                                {
                                    properties[k].SetValue(dest, xmlreader.ReadString(), null);
                                    break;
                                }
                            }
                            else if (xmlreader.Name == "LastSync")
                            {
                                SyncTypeData ssd = GetFirstSyncTypeData(dest);
                                // Without a SyncTypes property or a SyncTypeData inside it, the
                                // element is ignored, and its text is then skipped by the outer
                                // loop.
                                if (ssd == null)
                                    break;
                                String dts = xmlreader.ReadString();
                                // An empty LastSync element yields DateTime.MinValue instead of a
                                // parse error.
                                ssd.LastSync = !String.IsNullOrEmpty(dts) ? DateTime.Parse(dts) : DateTime.MinValue;
                                break;
                            }
                            else if (xmlreader.Name == "ID")
                            {
                                SyncTypeData ssd = GetFirstSyncTypeData(dest);
                                if (ssd == null)
                                    break;
                                ssd.Id = xmlreader.ReadString();
                                break;
                            }
                            else if (xmlreader.Name == "SyncHistoryPath")
                            {
                                SyncTypeData ssd = GetFirstSyncTypeData(dest);
                                if (ssd == null)
                                    break;
                                ssd.SyncHistoryPath = xmlreader.ReadString();
                                break;
                            }
                            else if (xmlreader.Name == "LocalFilePath")
                            {
                                SyncTypeData ssd = GetFirstSyncTypeData(dest);
                                if (ssd == null)
                                    break;
                                ssd.LocalFilePath = xmlreader.ReadString();
                                break;
                            }
                            else if (xmlreader.Name == "SyncEntryType")
                            {
                                SyncTypeData ssd = GetFirstSyncTypeData(dest);
                                if (ssd == null)
                                    break;                                
                                String settyp = xmlreader.ReadString();
                                // Unlike the SyncEntryType property branch above, a bad value here
                                // surfaces as Enum.Parse's own ArgumentException, without
                                // wrapping.
                                ssd.SyncSyncEntryType = (DeskTimer.net.items.SyncEntryType)Enum.Parse(typeof(DeskTimer.net.items.SyncEntryType), settyp);
                                break;
                            } else if (xmlreader.Name == "DTServerUsers" && 
                                       properties[k].PropertyType == typeof(LinkedList<DTServerUser>))
                            {
                                LinkedList<DTServerUser> p = (LinkedList<DTServerUser>)properties[k].GetValue(dest, null);
                                if (!xmlreader.IsEmptyElement)
                                {
                                    while (xmlreader.Read())
                                    {
                                        if (xmlreader.NodeType == XmlNodeType.Element)
                                        {
                                            // An element named DTServerUser is also read as a
                                            // DTServerAppUser; any other element name inside the
                                            // list is passed over.
                                            if (xmlreader.Name == typeof(DTServerAppUser).Name ||
                                                xmlreader.Name == "DTServerUser")
                                            { 
                                                DTServerAppUser dstu = new DTServerAppUser();
                                                DTServerUserHelper.ReadFromXML(dstu, xmlreader);
                                                p.AddLast(dstu);
                                            } else if (xmlreader.Name == typeof(DTServerTodoUser).Name)
                                            {
                                                DTServerTodoUser dstu = new DTServerTodoUser();
                                                DTServerUserHelper.ReadFromXML(dstu, xmlreader);
                                                p.AddLast(dstu);
                                            }
                                        }
                                        else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "DTServerUsers")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }                      
                    } else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == dest.GetType().Name)
                    {
                        break;                                             
                    }
                }
                return true;
            } else
            {
                return false;
            }
        }


        private static SyncTypeData GetFirstSyncTypeData(Object dest)
        {
            System.Reflection.PropertyInfo syncdata = dest.GetType().GetProperty("SyncTypes");
            if (syncdata != null)
            {
                SyncTypes vsd = (SyncTypes)syncdata.GetValue(dest, null);
                if (vsd != null)
                    return vsd.AppointmentSyncType != null ? vsd.AppointmentSyncType : vsd.TodoSyncType; 
            }
            return null;
        }
    }
}
