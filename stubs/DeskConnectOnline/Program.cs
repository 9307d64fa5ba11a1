// Stand-in for DeskConnect Online, the online calendar store that DeskConnect's DCO property forms
// reach at Resources.DeskConnectLink through UrlFileTransferHelper. It answers the same requests:
// form POSTs (action=login / get / logout) and the multipart POST (action=post, file part
// "xmldata") with the same plain-text replies. Accounts come from <data>/accounts.txt; sessions
// are kept in memory; each account's calendars are stored as
// <data>/<user>/termine/<name>.xml (appointments) and <data>/<user>/aufgaben/<name>.xml (type=todo).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace DeskConnectOnline
{
    internal static class Program
    {
        static readonly Encoding Iso = Encoding.GetEncoding("ISO-8859-1");
        static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        static string _data;

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DeskConnectOnline.exe <port> <datafolder>");
                return 2;
            }
            _data = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(_data);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("DeskConnect Online stand-in on port " + args[0] + ", data in " + _data);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                byte[] answer;
                try
                {
                    MemoryStream ms = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(ms);
                    answer = Handle(ctx.Request.ContentType ?? "", Iso.GetString(ms.ToArray()));
                }
                catch (Exception ex)
                {
                    answer = Iso.GetBytes("error" + ex.Message);
                }
                ctx.Response.ContentType = "text/plain; charset=ISO-8859-1";
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        }

        static byte[] Handle(string contentType, string body)
        {
            NameValueCollection p = new NameValueCollection();
            string file = null;
            Match b = Regex.Match(contentType, "boundary=\"?([^\";]+)");
            if (contentType.StartsWith("multipart/form-data") && b.Success)
                file = ParseMultipart("\r\n" + body, b.Groups[1].Value, p);
            else
                p = HttpUtility.ParseQueryString(body, Encoding.UTF8);

            string action = p["action"];
            if (action == "login")
            {
                string hash;
                if (!Accounts().TryGetValue(p["user"] ?? "", out hash) || !string.Equals(hash, p["passwordenc"], StringComparison.OrdinalIgnoreCase))
                    return Iso.GetBytes("failed");
                string sid = Guid.NewGuid().ToString("N");
                Sessions[sid] = p["user"];
                string dir = Folder(p);
                List<string> names = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToList()
                    : new List<string>();
                // No calendar: no line break, so the client lists none.
                return Iso.GetBytes("id" + sid + (names.Count > 0 ? "\r\n" + string.Join("\r\n", names) : ""));
            }
            string user;
            if (p["sid"] == null || !Sessions.TryGetValue(p["sid"], out user))
                return Iso.GetBytes("errorSitzung ungültig oder abgelaufen");
            if (action == "logout")
            {
                Sessions.Remove(p["sid"]);
                return Iso.GetBytes("loggedout");
            }
            string name = p["filename"] ?? "";
            if (name.Length == 0 || name.StartsWith(".") || name.Any(char.IsControl) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Contains("\\"))
                return Iso.GetBytes("errorUngültiger Kalendername");
            string path = Path.Combine(Folder(p, user), name + ".xml");
            if (action == "get")
                return File.Exists(path) ? File.ReadAllBytes(path) : Iso.GetBytes("errorKalender " + name + " nicht gefunden");
            if (action == "post")
            {
                if (file == null)
                    return Iso.GetBytes("errorKeine Datei (xmldata) gesendet");
                byte[] bytes = Iso.GetBytes(file);
                XmlDocument doc = new XmlDocument();
                doc.Load(new MemoryStream(bytes));
                string root = p["type"] == "todo" ? "DeskTimerAufgaben" : "DeskTimer";
                if (doc.DocumentElement.Name != root)
                    return Iso.GetBytes("errorKeine Desk-Timer Datei (" + root + " erwartet)");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
                return Iso.GetBytes("saved" + name);
            }
            return Iso.GetBytes("errorUnbekannte Aktion " + action);
        }

        /// <summary>
        /// Fields go into p; returns the "xmldata" part's content. Tolerates the client's form (every
        /// part starts with "\r\n--boundary", no closing "--") as well as the standard one.
        /// </summary>
        static string ParseMultipart(string body, string boundary, NameValueCollection p)
        {
            string file = null;
            foreach (string raw in body.Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None))
            {
                if (raw.StartsWith("--"))
                    break;
                string part = raw.StartsWith("\r\n") ? raw.Substring(2) : raw;
                int end = part.IndexOf("\r\n\r\n");
                if (end < 0)
                    continue;
                Match name = Regex.Match(part.Substring(0, end), "\\bname=\"([^\"]*)\"");
                if (!name.Success)
                    continue;
                string value = part.Substring(end + 4);
                if (name.Groups[1].Value == "xmldata")
                    file = value;
                else
                    p[name.Groups[1].Value] = value;
            }
            return file;
        }

        /// <summary>accounts.txt: one "&lt;user&gt; &lt;md5 hex of the password&gt;" a line; # starts a comment.</summary>
        static Dictionary<string, string> Accounts()
        {
            Dictionary<string, string> accounts = new Dictionary<string, string>();
            string file = Path.Combine(_data, "accounts.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 2 && !f[0].StartsWith("#"))
                        accounts[f[0]] = f[1];
                }
            return accounts;
        }

        static string Folder(NameValueCollection p, string user = null)
        {
            return Path.Combine(_data, user ?? p["user"], p["type"] == "todo" ? "aufgaben" : "termine");
        }
    }
}
