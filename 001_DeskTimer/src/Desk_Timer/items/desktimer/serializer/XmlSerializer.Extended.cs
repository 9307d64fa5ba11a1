using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Schema;
namespace Desk_Timer.items.desktimer.serializer
{
    public class CustomXmlTextWriter : XmlTextWriter
    {
        public CustomXmlTextWriter(TextWriter writer) : base(writer)
        {
        }

        public CustomXmlTextWriter(Stream stream, Encoding encoding) : base(stream, encoding)
        {
        }
        /// <summary>
        /// Hides the base WriteElementString so that euro signs are written as the character
        /// reference instead of as a literal character.
        /// </summary>
        public void WriteElementString(String name, String value)
        {
            if (name == null) return;
            // A null value goes straight to the base writer unchanged; a null name writes nothing
            // at all.
            if (value == null)
            {
                base.WriteElementString(name, value);
                return;
            }
            int pos = value.IndexOf('€');
            if (pos == -1)
            {
                base.WriteElementString(name, value);
                return;
            }
            base.WriteStartElement(name);
            // Each pass writes the text before the next euro sign, emits it as the numeric
            // character reference, then drops everything up to and including that sign, so the
            // loop ends when no euro sign is left. Example: "5€ und 3€" becomes "5&#8364; und
            // 3&#8364;".
            for (; pos != -1; pos = value.IndexOf('€'))
            {
                string val = value.Substring(0, pos);
                base.WriteString(val);
                // WriteRaw is needed because WriteString would escape the ampersand and the
                // reference would appear as literal text.
                base.WriteRaw("&#8364;");
                value = value.Substring(pos + 1);
            }
            // A value ending in a euro sign leaves an empty remainder, so no empty text node is
            // written after the last reference.
            if (value.Length > 0)
                base.WriteString(value);
            base.WriteEndElement();
        }
    }
}
