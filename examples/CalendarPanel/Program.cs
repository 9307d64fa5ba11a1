// Example for the library's calendar panel: loads DeskTimer appointment files (one calendar each)
// and optionally a holiday file, and shows Desk_Timer.Formulare.AppointmentCalendarPanel in a window.
// Aufruf: CalendarPanelExample.exe [--feiertage FEIERTAGE.xml] TERMINE.xml [TERMINE2.xml ...]
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Desk_Timer.Formulare;
using Desk_Timer.items.manager;
using DeskTimer.net.items;
using DeskTimer.net.items.desktimer.appointment;
using DeskTimer.net.items.desktimer.serializer;
using DevComponents.DotNetBar;

namespace CalendarPanelExample
{
    internal static class Program
    {
        private static readonly Color[] Farben = { Color.LightSkyBlue, Color.LightGreen, Color.Khaki, Color.Plum, Color.LightSalmon };

        [STAThread]
        private static int Main(string[] args)
        {
            var manager = new AppointmentKalenderManager();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--feiertage" && i + 1 < args.Length)
                    manager.HolidayKalender = Lade(args[++i], Color.LightCoral);
                else
                    manager.AppointmentKalenders.Add(Lade(args[i], Farben[manager.AppointmentKalenders.Count % Farben.Length]));
            }
            if (manager.AppointmentKalenders.Count == 0)
            {
                Console.Error.WriteLine("Aufruf: CalendarPanelExample.exe [--feiertage FEIERTAGE.xml] TERMINE.xml [TERMINE2.xml ...]");
                return 1;
            }

            Application.EnableVisualStyles();
            // Double-clicking an appointment opens its details in a new tab beside the calendar.
            var form = new Form { Text = "Kalender", ClientSize = new Size(1000, 600) };
            var tabs = new SuperTabControl { Dock = DockStyle.Fill };
            form.Controls.Add(tabs);
            // Added once the window is loaded, so that Mono fits the panel's anchored controls to the tab.
            form.Load += (s, e) =>
            {
                var panel = new AppointmentCalendarPanel(manager.AppointmentKalenders[0], manager, tabs) { Dock = DockStyle.Fill };
                tabs.CreateTab("Kalender").AttachedControl.Controls.Add(panel);
            };
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// Ein Kalender aus einer Termindatei; sein Name ist der Dateiname.
        /// </summary>
        private static AppointmentKalender Lade(string datei, Color farbe)
        {
            var container = new AppointmentContainer(new KategorieContainer());
            using (Stream stream = File.OpenRead(datei))
            {
                // ReadTermine returns true on an error.
                if (new DeskTimerAppointmentXmlSerializer().ReadTermine(stream, container))
                    throw new InvalidDataException("Fehler beim Laden von " + datei);
            }
            return new AppointmentKalender { Name = Path.GetFileNameWithoutExtension(datei), Farbe = farbe, AppointmentContainer = container };
        }
    }
}
