using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DeskConnect;
using DeskTimer.net.Konfiguration;

namespace DeskTimer.Tests.DeskConnect
{
    /// <summary>
    /// The URL tests change process-wide settings and open windows, so they run alone.
    /// </summary>
    [Xunit.CollectionDefinition("DeskConnect URL", DisableParallelization = true)]
    public class UrlCollection
    {
    }

    /// <summary>
    /// What the URL tests share: DeskConnect's (internal) settings, a temporary base folder, a
    /// loopback HTTP server answering with a handler, and a loopback FTP server (Debian's
    /// python3-pyftpdlib) on a folder.
    /// </summary>
    internal static class UrlTestKit
    {
        private static readonly Type SettingsType = typeof(SyncEntryData).Assembly.GetType("DeskConnect.Properties.Settings");

        public static object Settings
        {
            get { return SettingsType.GetProperty("Default").GetValue(null); }
        }

        public static object Get(string name)
        {
            return SettingsType.GetProperty(name).GetValue(Settings);
        }

        public static void Set(string name, object value)
        {
            SettingsType.GetProperty(name).SetValue(Settings, value);
        }

        /// <summary>Points the settings' base folder at dir until disposed.</summary>
        public static IDisposable UseBasePath(string dir)
        {
            FieldInfo field = SettingsType.GetField("_baseConfiguration", BindingFlags.NonPublic | BindingFlags.Instance);
            object old = field.GetValue(Settings);
            field.SetValue(Settings, new BaseConfiguration(dir));
            return new Undo(() => field.SetValue(Settings, old));
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>HttpListener on 127.0.0.1; handle answers each request.</summary>
        public static HttpListener Http(out string prefix, Action<HttpListenerContext> handle, AuthenticationSchemes schemes = AuthenticationSchemes.Anonymous)
        {
            prefix = "http://127.0.0.1:" + FreePort() + "/";
            var listener = new HttpListener { AuthenticationSchemes = schemes };
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { handle(context); }
                    finally { context.Response.Close(); }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        public static void Answer(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>FTP server for user "anna" / "geheim" on dir; ends when disposed.</summary>
        public static IDisposable Ftp(string dir, out string prefix)
        {
            int port = FreePort();
            prefix = "ftp://127.0.0.1:" + port + "/";
            Process process = StartServer("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -u anna -P geheim -d \"" + dir + "\"", port,
                "FTP server (python3-pyftpdlib)");
            return new Undo(() => { process.Kill(); process.WaitForExit(5000); });
        }

        /// <summary>
        /// Starts a server program (its output drained) and returns once it listens on port of
        /// 127.0.0.1; throws when it ends or does not listen within 10 s.
        /// </summary>
        public static Process StartServer(string program, string arguments, int port, string name)
        {
            Process process = Process.Start(new ProcessStartInfo(program, arguments)
                { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            process.ErrorDataReceived += delegate { };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return process;
                }
                catch (SocketException)
                {
                    if (process.HasExited)
                        break;
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException(name + " did not start");
        }

        /// <summary>Starts a stand-in server built beside the tests with mono.</summary>
        public static Process StartStandIn(string exe, int port, string arguments)
        {
            string path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(UrlTestKit).Assembly.CodeBase).LocalPath), exe);
            return StartServer("mono", "\"" + path + "\" " + port + " " + arguments, port, exe);
        }

        private class Undo : IDisposable
        {
            private readonly Action _action;

            public Undo(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action();
            }
        }
    }
}
