// Stand-in for the DevComponents DotNetBar control library: the schedule model that the calendar
// view shows (appointments with start, end, text, owner and colour).
using System;
using System.Collections.ObjectModel;

namespace DevComponents.Schedule.Model
{
    public class CalendarModel
    {
        private readonly AppointmentCollection _appointments;

        public CalendarModel() { _appointments = new AppointmentCollection(this); }

        public AppointmentCollection Appointments { get { return _appointments; } }

        /// <summary>Raised when appointments are added or removed, so a view can redraw.</summary>
        internal event EventHandler Changed;

        internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }

    public class AppointmentCollection : Collection<Appointment>
    {
        private readonly CalendarModel _model;
        internal AppointmentCollection(CalendarModel model) { _model = model; }
        protected override void InsertItem(int index, Appointment item) { base.InsertItem(index, item); _model.OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _model.OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); _model.OnChanged(); }
    }

    public class Appointment
    {
        public string Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        /// <summary>Name of the owner (calendar) the appointment belongs to; empty for all owners.</summary>
        public string OwnerKey { get; set; }
        /// <summary>Key of an image in the view's Images.</summary>
        public string ImageKey { get; set; }
        /// <summary>Background colour as HTML colour text, e.g. "#87CEFA".</summary>
        public string CategoryColor { get; set; }
    }
}
