// Stand-in for the DeskTimer server, the appointment and todo server that DeskConnect's
// DeskTimerServerConnect talks to. It speaks the same protocol: an HTTP POST whose body is
// "ACTION=..&PWD=..&NETID=..[&KEY=VALUE..]" (ISO-8859-1, not URL-encoded), optionally followed by
// "\r\n" and the posted XML documents. The answer is "KEY=VALUE\r\n" header lines, then an XML
// document where one is sent. Users, rights and categories come from <data>/users.txt; each
// user's appointments and todos are kept in <data>/<user>/termine.xml and aufgaben.xml.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace DeskTimerServer
{
    internal class Grant
    {
        public string Owner, RightsAppointment, CategoryFilter, RightsTodo;
        public List<string> Categories = new List<string>();
    }

    internal static class Program
    {
        static readonly Encoding Iso = Encoding.GetEncoding("ISO-8859-1");
        static readonly string[] Rights = { "ReadAll", "ReadWrite", "None" };
        static readonly string[] Filters = { "alle", "normal", "normalund", "normalauser", "nur" };
        const string Denied = "Zugriff verweigert";
        static string _data;

        static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: DeskTimerServer.exe <port> <datafolder> [pid to end with]");
                return 2;
            }
            if (args.Length == 3)
                new Thread(() => { while (Alive(int.Parse(args[2]))) Thread.Sleep(1000); Environment.Exit(0); }) { IsBackground = true }.Start();
            _data = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(_data);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("DeskTimer server stand-in on port " + args[0] + ", data in " + _data);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                byte[] answer;
                try
                {
                    answer = Handle(ReadAll(ctx.Request.InputStream));
                }
                catch (Exception ex)
                {
                    answer = Iso.GetBytes("STATUS=Fehler: " + ex.Message.Replace("\r", " ").Replace("\n", " ") + "\r\n");
                }
                ctx.Response.ContentType = "text/plain; charset=ISO-8859-1";
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        }

        static bool Alive(int pid)
        {
            try { return !Process.GetProcessById(pid).HasExited; }
            catch (ArgumentException) { return false; }
        }

        static byte[] ReadAll(Stream s)
        {
            MemoryStream ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }

        static byte[] Handle(byte[] raw)
        {
            string body = Iso.GetString(raw);
            int nl = body.IndexOf('\n');
            string line = (nl < 0 ? body : body.Substring(0, nl)).TrimEnd('\r');
            string postdata = nl < 0 ? "" : body.Substring(nl + 1);
            Dictionary<string, string> p = new Dictionary<string, string>();
            foreach (string pair in line.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    p[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }

            Dictionary<string, string> users;
            Dictionary<string, Dictionary<string, Grant>> grants;
            LoadUsers(out users, out grants);
            string netid = Get(p, "NETID"), hash;
            if (netid == null || !users.TryGetValue(netid, out hash) || !string.Equals(hash, Get(p, "PWD"), StringComparison.OrdinalIgnoreCase))
                return Header(Denied);

            Dictionary<string, Grant> mine;
            if (!grants.TryGetValue(netid, out mine))
                mine = new Dictionary<string, Grant>();
            string action = Get(p, "ACTION");
            if (action == "CHECKUSER")
                return Header("OKAY");
            if (action == "AVAILABLEUSER")
            {
                StringBuilder sb = new StringBuilder("STATUS=OKAY\r\n");
                foreach (Grant g in mine.Values)
                    sb.Append("USER=" + g.Owner + "|" + g.RightsAppointment + "|" + g.CategoryFilter + "|" + g.RightsTodo + "\r\n");
                return Iso.GetBytes(sb.ToString());
            }
            bool todo = action == "AUFAQUIRE" || action == "AUFCHANGE";
            bool change = action == "TRMCHANGE" || action == "AUFCHANGE";
            if (!todo && !change && action != "TRMAQUIRE")
                return Header("Unbekannte Aktion " + action);

            Grant grant;
            string owner = Get(p, "USERFILE") ?? netid;
            if (!mine.TryGetValue(owner, out grant))
                return Header(Denied);
            string right = todo ? grant.RightsTodo : grant.RightsAppointment;
            if (right == "None" || (change && right != "ReadWrite"))
                return Header(Denied);

            string path = Path.Combine(_data, owner, todo ? "aufgaben.xml" : "termine.xml");
            XmlDocument store = Load(path, todo);
            DateTime since;
            if (change && !TryParseDate(Get(p, "DATE"), out since))
                return Header("Ungültiges Datum: " + Get(p, "DATE"));
            if (change)
            {
                string rootname = store.DocumentElement.Name;
                List<string> parts = postdata.Split(new[] { "<?xml" }, StringSplitOptions.None).Skip(1).ToList();
                foreach (string part in parts)
                {
                    XmlDocument upload = new XmlDocument();
                    upload.Load(new MemoryStream(Iso.GetBytes("<?xml" + part)));
                    if (upload.DocumentElement.Name != rootname)
                        return Header("Falsches Format: " + upload.DocumentElement.Name + " statt " + rootname);
                    foreach (XmlElement entry in Entries(upload))
                    {
                        XmlNode copy = store.ImportNode(entry, true);
                        XmlElement old = Find(store, Id(entry));
                        if (old != null)
                            store.DocumentElement.ReplaceChild(copy, old);
                        else
                            store.DocumentElement.AppendChild(copy);
                    }
                }
                foreach (string id in (Get(p, "CLEAR") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    XmlElement old = Find(store, id);
                    if (old != null)
                        store.DocumentElement.RemoveChild(old);
                }
                // Only a real change moves the file's time, so other clients still get NOTCHANGED.
                byte[] updated = Serialize(store);
                if (!updated.SequenceEqual(File.ReadAllBytes(path)))
                    File.WriteAllBytes(path, updated);
            }

            if (!todo)
                foreach (XmlElement entry in Entries(store).Where(e => !Visible(e, grant)))
                    store.DocumentElement.RemoveChild(entry);
            byte[] xml = Serialize(store);
            DateTime changed = File.GetLastWriteTimeUtc(path);
            changed = changed.AddTicks(-(changed.Ticks % TimeSpan.TicksPerSecond));
            string status = "OKAY";
            if (p.ContainsKey("NOTSEND"))
            {
                if (TryParseDate(Get(p, "DATE"), out since) && changed <= since && Get(p, "LENGTH") == xml.Length.ToString())
                    status = "NOTCHANGED";
            }
            byte[] head = Iso.GetBytes("STATUS=" + status + "\r\nLENGTH=" + xml.Length + "\r\nDATE="
                + changed.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) + "\r\n");
            return p.ContainsKey("NOTSEND") ? head : head.Concat(xml).ToArray();
        }

        static string Get(Dictionary<string, string> p, string key)
        {
            string v;
            return p.TryGetValue(key, out v) ? v : null;
        }

        static byte[] Header(string status)
        {
            return Iso.GetBytes("STATUS=" + status + "\r\n");
        }

        /// <summary>
        /// The client sends DATE in UTC as "dd.MM.yyyy HH:mm:ss GMT"; ISO 8601 UTC is taken too. A time
        /// without its zone is refused.
        /// </summary>
        static bool TryParseDate(string s, out DateTime utc)
        {
            DateTimeStyles st = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            return DateTime.TryParseExact(s, new[] { "dd.MM.yyyy HH:mm:ss 'GMT'", "yyyy-MM-dd'T'HH:mm:ss'Z'" }, CultureInfo.InvariantCulture, st, out utc);
        }

        /// <summary>
        /// users.txt: "user &lt;name&gt; &lt;md5&gt;" and
        /// "grant &lt;name&gt; &lt;owner&gt; &lt;appointment rights&gt; &lt;category filter&gt; &lt;todo rights&gt; [cat;cat..]".
        /// </summary>
        static void LoadUsers(out Dictionary<string, string> users, out Dictionary<string, Dictionary<string, Grant>> grants)
        {
            users = new Dictionary<string, string>();
            grants = new Dictionary<string, Dictionary<string, Grant>>();
            string file = Path.Combine(_data, "users.txt");
            if (!File.Exists(file))
                return;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] f = raw.Trim().Split(new[] { ' ', '\t' }, 7, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 3 && f[0] == "user")
                    users[f[1]] = f[2];
                else if (f.Length >= 6 && f[0] == "grant" && Rights.Contains(f[3]) && Filters.Contains(f[4]) && Rights.Contains(f[5]))
                {
                    Grant g = new Grant { Owner = f[2], RightsAppointment = f[3], CategoryFilter = f[4], RightsTodo = f[5] };
                    if (f.Length == 7)
                        g.Categories.AddRange(f[6].Split(';').Select(c => c.Trim()).Where(c => c.Length > 0));
                    if (!grants.ContainsKey(f[1]))
                        grants[f[1]] = new Dictionary<string, Grant>();
                    grants[f[1]][g.Owner] = g;
                }
                else if (f.Length > 0 && !f[0].StartsWith("#"))
                    Console.Error.WriteLine("users.txt: line ignored: " + raw);
            }
        }

        static XmlDocument Load(string path, bool todo)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(path))
                doc.Load(path);
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                doc.LoadXml(todo ? "<DeskTimerAufgaben version=\"2.1\"/>" : "<DeskTimer version=\"2.3\"/>");
                File.WriteAllBytes(path, Serialize(doc));
            }
            return doc;
        }

        static byte[] Serialize(XmlDocument doc)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = Iso, Indent = true }))
                doc.Save(w);
            return ms.ToArray();
        }

        /// <summary>Appointments and todos are the root's child elements that have an "id" child.</summary>
        static List<XmlElement> Entries(XmlDocument doc)
        {
            return doc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e["id"] != null).ToList();
        }

        static string Id(XmlElement entry)
        {
            return entry["id"].InnerText.Trim();
        }

        static XmlElement Find(XmlDocument doc, string id)
        {
            return Entries(doc).FirstOrDefault(e => Id(e) == id);
        }

        /// <summary>
        /// The grant's category filter: alle = all, normal = only appointments without category,
        /// normalund = those plus the listed categories, normalauser = all but the listed
        /// categories, nur = only the listed categories. Categories are erweitert/@special "#A##B#".
        /// </summary>
        static bool Visible(XmlElement entry, Grant g)
        {
            XmlElement ext = entry["erweitert"];
            string cats = ext == null ? "" : (ext.GetAttribute("special") + ext.GetAttribute("kategorie"));
            string[] own = cats.Split('#').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
            bool listed = own.Any(c => g.Categories.Contains(c));
            switch (g.CategoryFilter)
            {
                case "normal": return own.Length == 0;
                case "normalund": return own.Length == 0 || listed;
                case "normalauser": return !listed;
                case "nur": return listed;
                default: return true;
            }
        }
    }
}
