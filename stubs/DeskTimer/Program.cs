// Stand-in for the desk-calendar main program DeskTimer.exe, which DeskBackup starts and notifies
// (Desk_Timer.helper.DeskTimerInterCommunication). It records each request as a line in
// DeskTimer-stub.log in the configuration folder (application data folder, "DeskTimer") and exits:
// no argument = started, "wallpaper" = refresh wallpaper, "reload" = reload appointments.
using System;
using System.IO;

namespace DeskTimerStub
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string request = args.Length == 0 ? "started" : args[0] == "wallpaper" ? "refresh wallpaper" : args[0] == "reload" ? "reload appointments" : "unknown " + args[0];
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DeskTimer");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "DeskTimer-stub.log"), DateTime.Now.ToString("s") + " " + request + Environment.NewLine);
        }
    }
}
