using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Desk_Timer.items.manager;
using DeskTimer.net.items.desktimer.appointment;

namespace DeskTimer.net.Formulare
{
    /// <summary>
    /// Zeigt die Angaben eines Termins an einem Tag: Kalender, Name, Zeit, Ort, Wiederholung,
    /// Kategorien und Bemerkung.
    /// </summary>
    public class AppointmentDetailsViewPanel : UserControl
    {
        private readonly List<TextBox> _felder = new List<TextBox>();
        private readonly TableLayoutPanel _tabelle;

        /// <param name="appointment">Der Termin.</param>
        /// <param name="start">Beginn des angezeigten Vorkommens.</param>
        /// <param name="appointmentmanager">Der Kalendermanager, der den Kalender des Termins kennt.</param>
        public AppointmentDetailsViewPanel(Appointment appointment, DateTime start, AppointmentKalenderManager appointmentmanager)
        {
            // Two columns: labels sized to their text, fields taking the remaining width.
            _tabelle = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            _tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.Controls.Add(_tabelle);

            AppointmentKalender kalender = null;
            if (appointmentmanager != null)
            {
                // The calendar is matched by its appointment container. If no regular calendar has
                // it, the holiday calendar is tried, and without a manager the Kalender field
                // stays empty.
                kalender = appointmentmanager.AppointmentKalenders.Find(k => k.AppointmentContainer == appointment.AppointmentContainer);
                if (kalender == null && appointmentmanager.HolidayKalender != null
                    && appointmentmanager.HolidayKalender.AppointmentContainer == appointment.AppointmentContainer)
                {
                    kalender = appointmentmanager.HolidayKalender;
                }
            }
            // A start at exactly midnight is shown as a date without a time.
            string zeit = start.ToString(start.TimeOfDay == TimeSpan.Zero ? "dddd, dd. MMMM yyyy" : "dddd, dd. MMMM yyyy HH:mm");
            DateTime ende = appointment.Occurence.GetEndTime(start.Date);
            // The end time is appended only for a start with a time; MinValue and MaxValue from
            // GetEndTime are both taken as no end.
            if (start.TimeOfDay != TimeSpan.Zero && ende != DateTime.MinValue && ende != DateTime.MaxValue)
            {
                zeit += " - " + ende.ToString("HH:mm");
            }

            AddFeld("Kalender", kalender != null ? kalender.Name : "", false);
            AddFeld("Termin", appointment.Name, false);
            AddFeld("Zeit", zeit, false);
            AddFeld("Ort", appointment.Ort, false);
            AddFeld("Wiederholung", appointment.Occurence.ToString(), false);
            AddFeld("Kategorien", string.Join(", ", appointment.Kategorien), false);
            AddFeld("Bemerkung", appointment.Bemerkung, true);
        }

        /// <summary>
        /// Die Angaben können nur gelesen werden.
        /// </summary>
        public void SetReadOnly()
        {
            foreach (TextBox feld in _felder)
            {
                feld.ReadOnly = true;
            }
        }

        private void AddFeld(string name, string wert, bool mehrzeilig)
        {
            var feld = new TextBox { Text = wert ?? "", Dock = DockStyle.Fill, Multiline = mehrzeilig };
            if (mehrzeilig)
            {
                feld.Height = 120;
                feld.ScrollBars = ScrollBars.Vertical;
            }
            // Label and field fill the two columns in turn, so each call adds one row in call
            // order.
            _tabelle.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            _tabelle.Controls.Add(feld);
            _felder.Add(feld);
        }
    }
}
