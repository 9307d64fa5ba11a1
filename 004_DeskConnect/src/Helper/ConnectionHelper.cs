using System;
using System.Xml;
using System.Net;

namespace DeskConnect.Helper
{
    /// <summary>
    /// Reads and writes a ConnectionData as one XML element named after its runtime type. User and
    /// password are always written encrypted, and cookies are written only for the stored Uri.
    /// </summary>
    public class ConnectionHelper
    {
        private static SymmetricEncryptor encrypt;

        static ConnectionHelper()
        {
            encrypt = new SymmetricEncryptor();
        }

        #region XML Deserialize

        /// <summary>
        /// The reader must be positioned on the element named after data's runtime type. Otherwise,
        /// or if that element is empty, nothing is read. Reading stops at the matching end element.
        /// </summary>
        public static void ReadFromXML(ConnectionData data, XmlTextReader xmlreader)
        {
            if (!xmlreader.IsEmptyElement && xmlreader.Name == data.GetType().Name)
            {
                while (xmlreader.Read())
                {
                    if (xmlreader.NodeType == XmlNodeType.Element)
                    {
                        if ("Uri" == xmlreader.Name)
                        {
#pragma warning disable 612,618
                            data.Uri = xmlreader.ReadString();
#pragma warning restore 612,618
                        }
                        else if ("User" == xmlreader.Name)
                        {
                            // An element without encrypted="type1" is read as plain text.
                            // WriteToXML always adds the attribute, so files it writes are always
                            // decrypted here.
                            if (xmlreader.GetAttribute("encrypted") == "type1")
                            {
                                data.User = DecodePassword(xmlreader.ReadString(), "type1");
                            }
                            else
                            {
#pragma warning disable 612,618
                                data.User = xmlreader.ReadString();
#pragma warning restore 612,618
                            }
                        }
                        else if ("Password" == xmlreader.Name)
                        {
                            if (xmlreader.GetAttribute("encrypted") == "type1")
                            {
                                data.Password = DecodePassword(xmlreader.ReadString(), "type1");
                            }
                            else
                            {
#pragma warning disable 612,618
                                data.Password = xmlreader.ReadString();
#pragma warning restore 612,618
                            }
                        }
                        else if ("SaveConnection" == xmlreader.Name)
                        {
                            data.SaveConnection = Boolean.Parse(xmlreader.ReadString());
                        }
                        else if ("Cookies" == xmlreader.Name && !xmlreader.IsEmptyElement)
                        {
                            // A non-empty Cookies element replaces any existing container, even
                            // when no cookie inside it gets added.
                            data.CookieContainer = new CookieContainer();
                            while (xmlreader.Read())
                            {
                                if (xmlreader.NodeType == XmlNodeType.Element)
                                {
                                    // A cookie needs the Uri to be added, so cookies are skipped
                                    // unless Uri was read first. WriteToXML writes Uri before
                                    // Cookies to keep that order.
                                    if ("Cookie" == xmlreader.Name && data.Uri != null)
                                    {
                                        Cookie c = new Cookie(
                                            xmlreader.GetAttribute("Name"),
                                            xmlreader.GetAttribute("Value"));
                                        data.CookieContainer.Add(new Uri(data.Uri), c);
                                    }
                                }
                                else if (xmlreader.NodeType == XmlNodeType.EndElement && "Cookies" == xmlreader.Name)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (xmlreader.NodeType == XmlNodeType.EndElement && data.GetType().Name == xmlreader.Name)
                    {
                        break;
                    }
                }
            }
        }

        #endregion

        #region XML Serialize

        public static void WriteToXML(ConnectionData value, XmlTextWriter xmlwriter)
        {
            xmlwriter.WriteStartElement(value.GetType().Name);
            if (value.Uri != null)
            {
                xmlwriter.WriteElementString("Uri", value.Uri);
            }
            if (value.User != null)
            {
                xmlwriter.WriteStartElement("User");
                xmlwriter.WriteAttributeString("encrypted", "type1");
                xmlwriter.WriteString(EncodePassword(value.User, "type1"));
                xmlwriter.WriteEndElement();
            }
            if (value.Password != null)
            {
                xmlwriter.WriteStartElement("Password");
                xmlwriter.WriteAttributeString("encrypted", "type1");
                xmlwriter.WriteString(EncodePassword(value.Password, "type1"));
                xmlwriter.WriteEndElement();
            }
            xmlwriter.WriteElementString("SaveConnection", value.SaveConnection.ToString());
            // Only the cookies GetCookies returns for this Uri are saved; others in the container
            // are lost. A malformed Uri throws here, after User and Password were already written.
            if (value.Uri != null)
            {
                Uri u = new Uri(value.Uri);
                if (value.CookieContainer != null)
                {
                    xmlwriter.WriteStartElement("Cookies");
                    CookieCollection cookies = value.CookieContainer.GetCookies(u);
                    foreach (Cookie current in cookies)
                    {
                        xmlwriter.WriteStartElement("Cookie");
                        xmlwriter.WriteAttributeString("Name", current.Name);
                        xmlwriter.WriteAttributeString("Value", current.Value);
                        xmlwriter.WriteEndElement();
                    }
                    xmlwriter.WriteEndElement();
                }
            }
            xmlwriter.WriteEndElement();
        }
        #endregion

        #region Helper

        /// <summary>
        /// The type argument is ignored, so every type uses the same shared encryptor.
        /// </summary>
        public static string EncodePassword(string password, string type)
        {
            string encpassword = encrypt.Encrypt(password);
            return encpassword;
        }

        public static string DecodePassword(string encodedpassword, string type)
        {
            string password = encrypt.Decrypt(encodedpassword);
            return password;
        }
        #endregion
    }
}
