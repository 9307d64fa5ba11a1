using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using DeskConnect.Helper;
using DeskTimer.net.helper;
using Xunit;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// Being in this collection keeps these tests from running in parallel with the other URL
    /// tests, which change the same process-wide settings.
    /// </summary>
    [Collection("DeskConnect URL")]
    public class UrlFileTransferTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "urltransfer-" + Guid.NewGuid().ToString("N"));

        public UrlFileTransferTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Keeps every status line. Status reads the latest one, or null before any has been set.
        /// </summary>
        private class Recorder : IStatus
        {
            public readonly List<string> Lines = new List<string>();
            public bool HasEnded { get; set; }

            public string Status
            {
                get { return Lines.Count == 0 ? null : Lines[Lines.Count - 1]; }
                set { Lines.Add(value); }
            }
        }

        [Fact]
        public void FtpTransfersCountEveryByte()
        {
            string remote = Path.Combine(_dir, "remote");
            Directory.CreateDirectory(remote);
            byte[] content = new byte[5000];
            // The fixed seed gives the same 5000 bytes on every run.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(Path.Combine(remote, "daten.bin"), content);
            string local = Path.Combine(_dir, "daten.bin");
            string prefix;
            using (UrlTestKit.Ftp(remote, out prefix))
            {
                var status = new Recorder();
                var helper = new UrlFileTransferHelper { Status = status };
                helper.ReadUrl(new ConnectionData { Uri = prefix + "daten.bin", User = "anna", Password = "geheim" }, local);
                // The last status reports the byte count, here the 5000 bytes of the file.
                Assert.Equal("5000 Bytes eingelesen", status.Status);

                helper.WriteUrl(new ConnectionData { Uri = prefix + "kopie.bin", User = "anna", Password = "geheim" }, local);
                Assert.Equal("5000 Bytes geschrieben", status.Status);
            }
            // local is checked after the upload too, so the upload must not have changed the
            // downloaded copy.
            Assert.Equal(content, File.ReadAllBytes(local));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(remote, "kopie.bin")));
        }

        [Fact]
        public void HttpUploadIsAWellFormedMultipartPost()
        {
            string file = Path.Combine(_dir, "termine.xml");
            File.WriteAllText(file, "<DeskTimer/>");
            string contentType = null, body = null;
            string prefix;
            using (UrlTestKit.Http(out prefix, c =>
            {
                contentType = c.Request.ContentType;
                // The body is read inside the handler because the response, and with it the
                // request, is closed right after the handler returns.
                body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                UrlTestKit.Answer(c, Encoding.UTF8.GetBytes("saved"));
            }))
            {
                new UrlFileTransferHelper().WriteUrl(new ConnectionData { Uri = prefix + "post" }, file, false, new NameValueCollection { { "action", "post" } });
            }
            // 9 is the length of "boundary=". The rest of the header is the boundary itself.
            string boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9);
            // Each form field is followed by the next boundary line. The file part comes last, and
            // the body ends with the boundary followed by "--".
            Assert.Contains("Content-Disposition: form-data; name=\"action\";\r\n\r\npost\r\n--" + boundary + "\r\n", body);
            Assert.EndsWith("\"\r\nContent-Type: application/octet-stream\r\n\r\n<DeskTimer/>\r\n--" + boundary + "--\r\n", body);
        }

        [Fact]
        public void ParametersAreSentAsFormPost()
        {
            string method = null, body = null;
            string prefix;
            using (UrlTestKit.Http(out prefix, c =>
            {
                method = c.Request.HttpMethod + " " + c.Request.ContentType;
                body = new StreamReader(c.Request.InputStream).ReadToEnd();
                UrlTestKit.Answer(c, Encoding.UTF8.GetBytes("antwort"));
            }))
            {
                string file = Path.Combine(_dir, "antwort.txt");
                // Passing parameters turns the read into a form POST. The space in "anna maier" is
                // encoded as '+'.
                new UrlFileTransferHelper().ReadUrl(new ConnectionData { Uri = prefix + "login" }, file, new NameValueCollection { { "user", "anna maier" }, { "typ", "1" } });
                Assert.Equal("antwort", File.ReadAllText(file));
            }
            Assert.Equal("POST application/x-www-form-urlencoded", method);
            Assert.Equal("user=anna+maier&typ=1", body);
        }

        [Fact]
        public void ConnectionDataIsStoredEncryptedAndSentWithLoginAndCookies()
        {
            string auth = null, cookie = null;
            string prefix;
            using (UrlTestKit.Http(out prefix, c =>
            {
                var identity = (HttpListenerBasicIdentity)c.User.Identity;
                auth = identity.Name + ":" + identity.Password;
                cookie = c.Request.Headers["Cookie"];
                UrlTestKit.Answer(c, Encoding.UTF8.GetBytes("BEGIN:VCALENDAR"));
            }, AuthenticationSchemes.Basic))
            {
                // What the connection data form leaves in the settings on OK.
                UrlTestKit.Set("syncentry_curl", prefix + "privat.ics");
                UrlTestKit.Set("syncentry_cuser", "anna");
                UrlTestKit.Set("syncentry_cpwd", "geheim");
                // The cookie list is a shared settings object. It is cleared before and after, so
                // no other test sends "sitzung".
                var cookies = (List<Cookie>)UrlTestKit.Get("CookieList");
                cookies.Clear();
                cookies.Add(new Cookie("sitzung", "42"));
                UrlTestKit.Set("syncentry_csaveconnection", true);
                // Reads what was just set into a new ConnectionData: URL, user, password, cookies
                // and the save flag.
                ConnectionData entered = ConnectionDataSettingsTransfer.TransferFromSettings(new ConnectionData());
                // The settings are reset at once, so the request below can rely only on what went
                // through the XML.
                cookies.Clear();
                UrlTestKit.Set("syncentry_csaveconnection", false);

                var xml = new StringWriter();
                var writer = new XmlTextWriter(xml);
                ConnectionHelper.WriteToXML(entered, writer);
                writer.Flush();
                // Neither the password nor the user name may appear in plain text in the stored
                // XML.
                Assert.DoesNotContain("geheim", xml.ToString());
                Assert.DoesNotContain(">anna<", xml.ToString());

                var reader = new XmlTextReader(new StringReader(xml.ToString()));
                reader.MoveToContent();
                var stored = new ConnectionData();
                ConnectionHelper.ReadFromXML(stored, reader);
                Assert.True(stored.SaveConnection);
                string file = Path.Combine(_dir, "privat.ics");
                new UrlFileTransferHelper().ReadUrl(stored, file);
                Assert.Equal("BEGIN:VCALENDAR", File.ReadAllText(file));
            }
            // auth and cookie are set on the listener thread and checked after the listener is
            // disposed.
            Assert.Equal("anna:geheim", auth);
            Assert.Equal("sitzung=42", cookie);
        }

        [Fact]
        public void RequestsGoThroughTheProxyFromTheSettings()
        {
            // Port 0 picks a free port. This listener acts as the proxy.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string requestLine = null;
            var thread = new Thread(() =>
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    requestLine = reader.ReadLine();
                    // Skips the headers up to the blank line that ends them, then answers.
                    while (reader.ReadLine().Length > 0)
                    {
                    }
                    // Content-Length 5 matches the five bytes of "ferie".
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nferie");
                    stream.Write(answer, 0, answer.Length);
                }
            }) { IsBackground = true };
            thread.Start();
            // The previous default proxy is restored in finally in case the proxy settings
            // replaced it for the whole process.
            IWebProxy old = WebRequest.DefaultWebProxy;
            try
            {
                UrlTestKit.Set("proxyurl", "127.0.0.1");
                UrlTestKit.Set("proxyport", ((IPEndPoint)proxy.LocalEndpoint).Port.ToString());
                UrlTestKit.Set("proxyaktiviert", true);
                string file = Path.Combine(_dir, "ferien.ics");
                new UrlFileTransferHelper().ReadUrl(new ConnectionData { Uri = "http://kalender.example/ferien.ics" }, file);

                Assert.Equal("ferie", File.ReadAllText(file));
                // Through a proxy the request line carries the absolute URI. Only the proxy on
                // loopback is contacted, never the named host.
                Assert.Equal("GET http://kalender.example/ferien.ics HTTP/1.1", requestLine);
            }
            finally
            {
                UrlTestKit.Set("proxyaktiviert", false);
                WebRequest.DefaultWebProxy = old;
                proxy.Stop();
            }
        }
    }
}
