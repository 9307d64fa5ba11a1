/*
 * Parses a Desk-Timer 4.x library XML stream into a linked list of DTLibraryEntry objects.
 * ReadEntries walks the stream with a forward-only XmlTextReader and checks that the first element
 * is DeskTimerLibrary. Inside each DTLibraryEntry element it hands every nested element to
 * parseXmlDTLibraryEntry, which copies that element's text into the matching property. The reader
 * position is the shared state: the helper consumes text with ReadString, and the loops continue
 * from wherever it leaves the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Policy;
using DeskTimer.file;
using System.Net.Security;
using System.Xml;
using DeskTimer.net.items;
using DeskConnect.synchronize;
using System.Xml.Serialization;
using System.Reflection;

using log4net;

namespace DeskConnect.DeskTimerLibrary
{
    /// <summary>
    /// Lesen und Schreiben von Dateien im Desk-Timer 4.x Library XML - Format. Diese Klasse ist spezifisch für Desk-Timer 4.x
    /// </summary>
    public class DTLibrarySerializer
    {

        /// <summary>
        /// One logger for the class, named after its declaring type; it only records XML syntax
        /// errors before they are rethrown.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns entries in document order. Elements other than the root and DTLibraryEntry are
        /// skipped, so a library without entries yields an empty list. The exception thrown for a
        /// wrong root is not an XmlException, so it passes through the catch block unchanged.
        /// </summary>
        public LinkedList<DTLibraryEntry> ReadEntries(Stream inputstream)
        {
            LinkedList<DTLibraryEntry> list = new LinkedList<DTLibraryEntry>();
            XmlTextReader reader = new XmlTextReader(inputstream);
            // With no resolver, DTD or external entity references in the input are not fetched
            // from disk or network.
            reader.XmlResolver = null;
            bool isfirst = true;
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Only the very first element decides validity; e.g. a file starting with
                        // <Library> fails here even if DTLibraryEntry elements follow.
                        if (isfirst)
                        {
                            if (reader.Name == "DeskTimerLibrary")
                            {
                                isfirst = false;
                            }
                            else
                            {
                                throw new Exception("Dies ist keine gültige Desk-Timer Library-Datei");
                            }
                        }
                        else
                        {
                            if (reader.Name == "DTLibraryEntry")
                            {
                                DTLibraryEntry entry = new DTLibraryEntry();

                                // Reads until the closing DTLibraryEntry tag, ignoring the end
                                // tags of children such as </Id>. Every element met goes to the
                                // helper, including one nested inside an unknown child, so
                                // <Extra><Name>x</Name></Extra> would still set Name.
                                while (reader.Read())
                                {
                                    if (reader.NodeType == XmlNodeType.Element)
                                    {
                                        parseXmlDTLibraryEntry(reader, entry);
                                    }
                                    else if (reader.NodeType == XmlNodeType.EndElement)
                                    {
                                        if (reader.Name == "DTLibraryEntry")
                                        {
                                            break;
                                        }
                                    }
                                }
                                // The entry is added even when none of its children matched,
                                // leaving its properties at their defaults.
                                list.AddLast(entry);
                            }
                        }
                    }
                }

                return list;
            }
            catch (XmlException e)
            {
                // The XmlException is kept only in the log; callers receive a plain Exception
                // without an inner exception.
                log.Error("Fehler ", e);
                throw new Exception("Dies ist keine gültige Desk-Timer Library-Datei");
            }
        }

        /// <summary>
        /// Dispatches on the current element's name and, for a known name, reads its text with
        /// ReadString, which leaves the reader on that element's end tag. On an element node
        /// MoveToContent returns Element, so the None checks pass. ReadEntries ignores the boolean
        /// result.
        /// </summary>
        private bool parseXmlDTLibraryEntry(XmlTextReader xmlreader, DTLibraryEntry entry)
        {
            if (xmlreader.Name == "Id")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Id = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Alias")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Alias = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Author")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Author = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Category")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Category = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Description")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Description = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "SyncEntryType")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    String syncentytypestr = xmlreader.ReadString();
                    // Enum.Parse is case-sensitive here and throws for a name that is not a
                    // SyncEntryType member; ReadEntries does not catch that exception.
                    entry.SyncSyncEntryType = (SyncEntryType)Enum.Parse(typeof(SyncEntryType), syncentytypestr);
                    return true;
                }
            }
            else if (xmlreader.Name == "Name")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Name = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Url")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Url = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "User")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.User = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "Password")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    entry.Password = xmlreader.ReadString();
                    return true;
                }
            }
            else if (xmlreader.Name == "IcalSyncComp")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    bool icalsynccomp = false;
                    // Text other than "true" or "false" (case-insensitive) leaves icalsynccomp at
                    // false instead of failing.
                    bool.TryParse(xmlreader.ReadString(), out icalsynccomp);
                    entry.IcalSyncComp = icalsynccomp;
                    return true;
                }
            }
            else if (xmlreader.Name == "Changed")
            {
                if (xmlreader.MoveToContent() != XmlNodeType.None)
                {
                    String changedstr = xmlreader.ReadString();
                    try
                    {
                        // DateTime.Parse uses the current culture, so the same text can parse
                        // differently or fail under other regional settings.
                        DateTime changed = DateTime.Parse(changedstr);
                        entry.Changed = changed;
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Fehlerhafte Changed-formatierung: " + changedstr, e);
                    }
                }
            }
            return false;
        }
    }
}
