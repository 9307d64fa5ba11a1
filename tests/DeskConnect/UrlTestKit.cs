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
            Process process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -u anna -P geheim -d \"" + dir + "\"")
                { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            process.ErrorDataReceived += delegate { };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return new Undo(() => { process.Kill(); process.WaitForExit(5000); });
                }
                catch (SocketException)
                {
                    if (process.HasExited)
                        break;
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("FTP server (python3-pyftpdlib) did not start");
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
