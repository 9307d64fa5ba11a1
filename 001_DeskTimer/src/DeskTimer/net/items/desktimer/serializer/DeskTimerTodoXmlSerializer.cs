using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using DeskTimer.net.helper;
using DeskTimer.net.items.desktimer.todo;
using Desk_Timer.items.desktimer.serializer;

namespace DeskTimer.net.items.desktimer.serializer
{
    /// <summary>
    /// Reads and writes the desk calendar's todo file: a DeskTimerAufgaben root holding one Aufgabe
    /// element per todo, with the children that the appointment file's Aufgabe element has (Name,
    /// Priorität, Bemerkung, Faellig) plus the todo's own fields. Dates are written as short date
    /// and short time of the current culture, as in the appointment file.
    /// </summary>
    public class DeskTimerTodoXmlSerializer : ISecureFileHandler
    {
        private readonly Encoding _encoding;

        public DeskTimerTodoXmlSerializer() : this(Encoding.UTF8)
        {
        }

        public DeskTimerTodoXmlSerializer(Encoding encoding)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// Returns null when the file was read, else the error text.
        /// </summary>
        public string ReadAufgabenSecure(string filename, TodoContainer container)
        {
            return SecureFileHandler.LoadFileSecure(filename, this, container);
        }

        /// <summary>
        /// Writes the todos; a null container writes an empty todo file.
        /// </summary>
        public bool WriteAufgabenSecure(string filename, TodoContainer container)
        {
            return SecureFileHandler.SaveFileSecure(filename, this, container);
        }

        public bool ReadAufgaben(Stream inputstream, TodoContainer container)
        {
            XmlTextReader xmlreader = new XmlTextReader(inputstream);
            // No DTD or external entity is fetched while the file is read.
            xmlreader.XmlResolver = null;
            // Skips the XML declaration, comments and whitespace, so Name is the root element's
            // name.
            xmlreader.MoveToContent();
            if (xmlreader.Name != "DeskTimerAufgaben")
                throw new Exception("Dies ist keine gültige Desk-Timer Aufgabendatei");
            while (xmlreader.Read())
            {
                if (xmlreader.NodeType == XmlNodeType.Element && xmlreader.Name == "Aufgabe")
                    container.AddAufgabe(ReadAufgabe(xmlreader), false);
            }
            return true;
        }

        private static Todo ReadAufgabe(XmlTextReader xmlreader)
        {
            Todo aufgabe = new Todo();
            if (xmlreader.IsEmptyElement)
                return aufgabe;
            while (xmlreader.Read())
            {
                if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == "Aufgabe")
                    break;
                if (xmlreader.NodeType != XmlNodeType.Element)
                    continue;
                switch (xmlreader.Name)
                {
                    case "id": aufgabe.Id = xmlreader.ReadString(); break;
                    case "Name": aufgabe.Name = xmlreader.ReadString(); break;
                    // Int32.Parse throws on text that is no number, which ends the whole read.
                    case "Priorität": aufgabe.Prioritaet = Int32.Parse(xmlreader.ReadString()); break;
                    case "Bemerkung": aufgabe.Bemerkung = xmlreader.ReadString(); break;
                    // Dates are parsed with the current culture, as WriteDate writes them. A file
                    // written under a culture with another date format can throw here.
                    case "Erstellt": aufgabe.Erstellt = DateTime.Parse(xmlreader.ReadString()); break;
                    case "Geaendert": aufgabe.Geaendert = DateTime.Parse(xmlreader.ReadString()); break;
                    case "Faellig": aufgabe.FaelligDate = DateTime.Parse(xmlreader.ReadString()); break;
                    case "Aktivierung": aufgabe.ActivationDate = DateTime.Parse(xmlreader.ReadString()); break;
                    case "Erledigt": aufgabe.FinishingDate = DateTime.Parse(xmlreader.ReadString()); break;
                    // Only the presence of Privat counts; its content is ignored, and without it
                    // IsPrivat stays false.
                    case "Privat": aufgabe.IsPrivat = true; break;
                }
            }
            return aufgabe;
        }

        public bool WriteAufgaben(Stream outputstream, TodoContainer container)
        {
            return WriteAufgaben(outputstream, container == null ? new List<Todo>() : new List<Todo>(container.Aufgaben));
        }

        public bool WriteAufgaben(Stream outputstream, List<Todo> aufgaben)
        {
            CustomXmlTextWriter xmlwriter = new CustomXmlTextWriter(outputstream, _encoding);
            xmlwriter.Formatting = Formatting.Indented;
            xmlwriter.Indentation = 3;
            xmlwriter.IndentChar = ' ';
            // true writes standalone="yes" into the XML declaration.
            xmlwriter.WriteStartDocument(true);
            xmlwriter.WriteStartElement("DeskTimerAufgaben");
            xmlwriter.WriteAttributeString("version", "2.1");
            foreach (Todo aufgabe in aufgaben)
            {
                xmlwriter.WriteStartElement("Aufgabe");
                xmlwriter.WriteElementString("id", aufgabe.Id);
                xmlwriter.WriteElementString("Name", aufgabe.Name);
                xmlwriter.WriteElementString("Priorität", aufgabe.Prioritaet.ToString());
                xmlwriter.WriteElementString("Bemerkung", aufgabe.Bemerkung);
                WriteDate(xmlwriter, "Erstellt", aufgabe.Erstellt);
                WriteDate(xmlwriter, "Geaendert", aufgabe.Geaendert);
                WriteDate(xmlwriter, "Faellig", aufgabe.FaelligDate);
                WriteDate(xmlwriter, "Aktivierung", aufgabe.ActivationDate);
                WriteDate(xmlwriter, "Erledigt", aufgabe.FinishingDate);
                if (aufgabe.IsPrivat)
                {
                    xmlwriter.WriteStartElement("Privat");
                    xmlwriter.WriteEndElement();
                }
                xmlwriter.WriteEndElement();
            }
            xmlwriter.WriteEndElement();
            xmlwriter.WriteEndDocument();
            // The writer is only flushed, not closed, so the stream stays open for the caller.
            xmlwriter.Flush();
            return true;
        }

        private static void WriteDate(CustomXmlTextWriter xmlwriter, string name, DateTime date)
        {
            // MinValue means "no date": the element is left out, and reading leaves the property
            // at MinValue. Short time has no seconds in most cultures, so a date read back usually
            // has zero seconds.
            if (date != DateTime.MinValue)
                xmlwriter.WriteElementString(name, date.ToShortDateString() + " " + date.ToShortTimeString());
        }

        public bool ReadFile(Stream inputstream, object data)
        {
            // After a main file that failed part-way, SecureFileHandler reads the .bak copy into
            // the same container: start from an empty list.
            ((TodoContainer)data).Clear();
            return ReadAufgaben(inputstream, (TodoContainer)data);
        }

        public bool WriteFile(Stream outputstream, object data)
        {
            return WriteAufgaben(outputstream, (TodoContainer)data);
        }
    }
}
