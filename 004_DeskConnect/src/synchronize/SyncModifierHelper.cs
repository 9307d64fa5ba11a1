/*
 * Writes a SyncModifier as an XML element named after its runtime type and reads it back from that
 * element. WriteToXml emits DisableAlarm, one KategorieReplaceCondition per list entry with a name
 * attribute, and CountActivationCategories when it has text. ReadFromXml accepts the same
 * elements, plus an AutoCategory element that becomes a condition with a null name when its
 * enabled attribute is true.
 */
using System.Collections.Generic;
using System.Xml;

namespace DeskConnect.synchronize
{
    public class SyncModifierHelper
    {
        /// <summary>
        /// Does nothing unless the reader stands on an element named after data's runtime type; it
        /// then reads up to the matching end tag. Conditions are appended to any existing list, so
        /// reading twice into one object duplicates them.
        /// </summary>
        public static void ReadFromXml(SyncModifier data, XmlTextReader xmlreader)
        {
            if (xmlreader.Name == data.GetType().Name)
            {
                while (xmlreader.Read())
                {
                    if (xmlreader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlreader.Name == "DisableAlarm")
                        {
                            // bool.Parse accepts only true or false in any letter case and throws
                            // on any other text.
                            data.DisableAlarm = bool.Parse(xmlreader.ReadString());
                        }
                        else if (xmlreader.Name == "AutoCategory")
                        {
                            // A missing enabled attribute counts as "false", so the element is
                            // ignored.
                            bool enabled = bool.Parse(xmlreader.GetAttribute("enabled") ?? "false");
                            if (enabled)
                            {
                                if (data.KategorieReplaceConditionList == null)
                                {
                                    data.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                                }
                                var newConditem = new KategorieReplaceCondition
                                                      {
                                                          Name = null,
                                                          Value = xmlreader.ReadString()
                                                      };
                                data.KategorieReplaceConditionList.AddLast(newConditem);
                            }
                        }
                        else if (xmlreader.Name == "KategorieReplaceCondition")
                        {
                            if (data.KategorieReplaceConditionList == null)
                            {
                                data.KategorieReplaceConditionList = new LinkedList<KategorieReplaceCondition>();
                            }
                            var newConditem = new KategorieReplaceCondition
                                                  {
                                                      Name = xmlreader.GetAttribute("name"),
                                                      Value = xmlreader.ReadString()
                                                  };
                            data.KategorieReplaceConditionList.AddLast(newConditem);
                        }
                        else if (xmlreader.Name == "CountActivationCategories")
                        {
                            data.Zaehlung = xmlreader.ReadString();
                        }
                    }
                    else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == data.GetType().Name)
                    {
                        return;
                    }
                }
            }
        }

        public static void WriteToXml(SyncModifier value, XmlTextWriter xmlwriter)
        {
            xmlwriter.WriteStartElement(value.GetType().Name);
            // bool.ToString gives "True" or "False", which bool.Parse in ReadFromXml reads back.
            xmlwriter.WriteElementString("DisableAlarm", value.DisableAlarm.ToString());

            // Without conditions no KategorieReplaceCondition element is written, and reading
            // leaves the list as it was.
            if (value.KategorieReplaceConditionList != null && value.KategorieReplaceConditionList.Count > 0)
            {
                foreach (KategorieReplaceCondition kategorieReplaceCondition in value.KategorieReplaceConditionList)
                {
                    xmlwriter.WriteStartElement("KategorieReplaceCondition");
                    xmlwriter.WriteAttributeString("name", kategorieReplaceCondition.Name);
                    xmlwriter.WriteString(kategorieReplaceCondition.Value);
                    xmlwriter.WriteEndElement();
                }
            }

            // Empty or null text is not written, and ReadFromXml then leaves Zaehlung unchanged.
            if (!string.IsNullOrEmpty(value.Zaehlung))
            {
                xmlwriter.WriteElementString("CountActivationCategories", value.Zaehlung);
            }
            xmlwriter.WriteEndElement();
        }
    }
}
