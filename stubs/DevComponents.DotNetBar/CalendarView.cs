// Stand-in for the DevComponents DotNetBar control library: the calendar view. An owner-drawn
// Windows Forms control that shows the model's appointments as boxes with their text in day,
// week, month, year and timeline views, one strip per displayed owner.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.Schedule.Model;
using ModelAppointment = DevComponents.Schedule.Model.Appointment;

namespace DevComponents.DotNetBar.Schedule
{
    public enum eCalendarView { Day, Week, Month, Year, TimeLine }
    public enum eTimeIndicatorVisibility { AllResources }
    public enum eTimeIndicatorArea { Header }

    /// <summary>A colour gradient: colours and their positions (0..1).</summary>
    public class ColorDef
    {
        public ColorDef(Color[] colors, float[] positions) { Colors = colors; Positions = positions; }
        public Color[] Colors { get; private set; }
        public float[] Positions { get; private set; }
    }

    /// <summary>Marks the current time (plus offset) in the time ruler of the day and week views.</summary>
    public class TimeIndicator
    {
        public int Thickness { get; set; }
        public TimeSpan IndicatorTimeOffset { get; set; }
        public Color BorderColor { get; set; }
        public ColorDef IndicatorColor { get; set; }
        public eTimeIndicatorVisibility Visibility { get; set; }
        public eTimeIndicatorArea IndicatorArea { get; set; }
        public object Tag { get; set; }
    }

    public class CalendarItem
    {
        public DateTime StartTime { get; protected set; }
        public DateTime EndTime { get; protected set; }
    }

    /// <summary>The shown box of one model appointment.</summary>
    public class AppointmentView : CalendarItem
    {
        internal AppointmentView(ModelAppointment appointment)
        {
            Appointment = appointment;
            StartTime = appointment.StartTime;
            EndTime = appointment.EndTime;
        }
        public ModelAppointment Appointment { get; private set; }
    }

    public class BaseView { }

    public class DayColumn
    {
        private readonly List<CalendarItem> _items = new List<CalendarItem>();
        public List<CalendarItem> CalendarItems { get { return _items; } }
    }

    public class WeekView : BaseView
    {
        internal WeekView(DayColumn[] columns) { DayColumns = columns; }
        public DayColumn[] DayColumns { get; private set; }
        public int NumberOfColumns { get { return DayColumns.Length; } }
    }

    public class ViewLoadCompleteEventArgs : EventArgs
    {
        internal ViewLoadCompleteEventArgs(BaseView view) { View = view; }
        public BaseView View { get; private set; }
    }

    public class GetDisplayTemplateTextEventArgs : EventArgs
    {
        internal GetDisplayTemplateTextEventArgs(CalendarItem item, string template, string text)
        {
            CalendarItem = item;
            DisplayTemplate = template;
            DisplayText = text;
        }
        public CalendarItem CalendarItem { get; private set; }
        public string DisplayTemplate { get; private set; }
        public string DisplayText { get; set; }
    }

    public class CalendarView : Control
    {
        private const int SlotHeight = 20, HeaderHeight = 22, RulerWidth = 48, ItemHeight = 18, TimeLineDays = 14;
        /// <summary>Template of the second text line of each box; GetDisplayTemplateText may replace it.</summary>
        private const string DescriptionTemplate = "[Beschreibung]";

        private readonly VScrollBar _scroll = new VScrollBar { Dock = DockStyle.Right };
        private readonly List<KeyValuePair<Rectangle, AppointmentView>> _hits = new List<KeyValuePair<Rectangle, AppointmentView>>();
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private readonly TimeIndicator _timeIndicator = new TimeIndicator();
        private readonly List<TimeIndicator> _timeIndicators = new List<TimeIndicator>();
        private readonly ObservableCollection<string> _owners = new ObservableCollection<string>();
        private CalendarModel _model;
        private eCalendarView _view = eCalendarView.Week;
        private DateTime _date = DateTime.Today;
        private bool _loadPending = true;
        private Rectangle _clip;

        public CalendarView()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            TimeSlotDuration = 30;
            Controls.Add(_scroll);
            _scroll.ValueChanged += (s, e) => Invalidate();
            _owners.CollectionChanged += (s, e) => Invalidate();
        }

        public ElementStyle BackgroundStyle { get { return _backgroundStyle; } }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool HighlightCurrentDay { get; set; }
        public bool Is24HourFormat { get; set; }
        public bool LabelTimeSlots { get; set; }
        /// <summary>
        /// This stub only stores the key and never checks it, unlike DotNetBar, which uses it for
        /// its licence check.
        /// </summary>
        public string LicenseKey { get; set; }
        public int MultiUserTabHeight { get; set; }
        public TimeIndicator TimeIndicator { get { return _timeIndicator; } }
        public List<TimeIndicator> TimeIndicators { get { return _timeIndicators; } }
        /// <summary>Minutes per row of the day and week views.</summary>
        public int TimeSlotDuration { get; set; }
        public ImageList Images { get; set; }
        /// <summary>Owners shown side by side; empty: all appointments in one view.</summary>
        public Collection<string> DisplayedOwners { get { return _owners; } }

        public eCalendarView SelectedView
        {
            get { return _view; }
            set { _view = value; ViewChanged(); }
        }

        public CalendarModel CalendarModel
        {
            get { return _model; }
            set
            {
                if (_model != null) _model.Changed -= ModelChanged;
                _model = value;
                if (_model != null) _model.Changed += ModelChanged;
                ViewChanged();
            }
        }

        public event EventHandler<ViewLoadCompleteEventArgs> ViewLoadComplete;
        /// <summary>Raised with the double-clicked AppointmentView as sender.</summary>
        public event MouseEventHandler ItemDoubleClick;
        public event EventHandler<GetDisplayTemplateTextEventArgs> GetDisplayTemplateText;
        /// <summary>Raised when the view or the shown dates change (for the date navigator).</summary>
        internal event EventHandler DisplayChanged;

        /// <summary>
        /// Only the start date is used here. The end and the time of day are ignored and nothing
        /// scrolls, unlike DotNetBar, whose EnsureVisible brings the whole time range into view.
        /// </summary>
        public void EnsureVisible(DateTime start, DateTime end)
        {
            _date = start.Date;
            ViewChanged();
        }

        public void ScrollToTime(int hour, int minute)
        {
            int y = (hour * 60 + minute) / Math.Max(1, TimeSlotDuration) * SlotHeight;
            _scroll.Maximum = 1440 / Math.Max(1, TimeSlotDuration) * SlotHeight;
            _scroll.Value = Math.Max(0, Math.Min(y, _scroll.Maximum - _scroll.LargeChange + 1));
        }

        internal DateTime FirstDay
        {
            get
            {
                switch (_view)
                {
                    case eCalendarView.Week: return WeekStart(_date);
                    case eCalendarView.Month: return new DateTime(_date.Year, _date.Month, 1);
                    case eCalendarView.Year: return new DateTime(_date.Year, 1, 1);
                    default: return _date;
                }
            }
        }

        internal DateTime LastDay
        {
            get
            {
                switch (_view)
                {
                    case eCalendarView.Week: return FirstDay.AddDays(6);
                    case eCalendarView.Month: return FirstDay.AddMonths(1).AddDays(-1);
                    case eCalendarView.Year: return FirstDay.AddYears(1).AddDays(-1);
                    case eCalendarView.TimeLine: return _date.AddDays(TimeLineDays - 1);
                    default: return _date;
                }
            }
        }

        /// <summary>Moves the shown dates one page back (-1) or forward (1).</summary>
        internal void Page(int direction)
        {
            switch (_view)
            {
                case eCalendarView.Day: _date = _date.AddDays(direction); break;
                case eCalendarView.Week: _date = _date.AddDays(7 * direction); break;
                case eCalendarView.Month: _date = _date.AddMonths(direction); break;
                case eCalendarView.Year: _date = _date.AddYears(direction); break;
                default: _date = _date.AddDays(TimeLineDays * direction); break;
            }
            ViewChanged();
        }

        private void ModelChanged(object sender, EventArgs e) { Invalidate(); }

        private void ViewChanged()
        {
            _loadPending = true;
            Invalidate();
            if (DisplayChanged != null) DisplayChanged(this, EventArgs.Empty);
        }

        private static DateTime WeekStart(DateTime date)
        {
            int diff = ((int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            return date.Date.AddDays(-diff);
        }

        private static bool IsAllDay(ModelAppointment a)
        {
            return a.StartTime.TimeOfDay == TimeSpan.Zero && a.EndTime.TimeOfDay == TimeSpan.Zero;
        }

        /// <summary>The appointments of the owner (or all: null) that overlap from..to, by start.</summary>
        private List<ModelAppointment> Items(DateTime from, DateTime to, string owner)
        {
            var list = new List<ModelAppointment>();
            if (_model == null) return list;
            foreach (ModelAppointment a in _model.Appointments)
                if (a.StartTime < to && a.EndTime > from && (owner == null || string.IsNullOrEmpty(a.OwnerKey) || a.OwnerKey == owner))
                    list.Add(a);
            list.Sort((x, y) => x.StartTime.CompareTo(y.StartTime));
            return list;
        }

        private void RaiseViewLoadComplete()
        {
            BaseView view = new BaseView();
            if (_view == eCalendarView.Week)
            {
                var columns = new DayColumn[7];
                for (int i = 0; i < 7; i++)
                {
                    columns[i] = new DayColumn();
                    foreach (ModelAppointment a in Items(FirstDay.AddDays(i), FirstDay.AddDays(i + 1), null))
                        columns[i].CalendarItems.Add(new AppointmentView(a));
                }
                view = new WeekView(columns);
            }
            if (ViewLoadComplete != null) ViewLoadComplete(this, new ViewLoadCompleteEventArgs(view));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The load event comes before drawing, so its handler can still scroll the view.
            if (_loadPending)
            {
                _loadPending = false;
                RaiseViewLoadComplete();
            }
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            _hits.Clear();
            bool timeGrid = _view == eCalendarView.Day || _view == eCalendarView.Week;
            _scroll.Visible = timeGrid;
            var area = new Rectangle(0, 0, Width - (timeGrid ? _scroll.Width : 0), Height);
            if (_owners.Count == 0)
            {
                DrawView(g, area, null);
                return;
            }
            int width = area.Width / _owners.Count, tab = Math.Max(MultiUserTabHeight, 16);
            for (int i = 0; i < _owners.Count; i++)
            {
                var tabRect = new Rectangle(i * width, 0, width - 3, tab);
                g.FillRectangle(SystemBrushes.ControlLight, tabRect);
                g.DrawRectangle(Pens.Gray, tabRect);
                TextRenderer.DrawText(g, _owners[i], Font, tabRect, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                DrawView(g, new Rectangle(i * width, tab, width - 3, area.Height - tab), _owners[i]);
            }
        }

        private void DrawView(Graphics g, Rectangle r, string owner)
        {
            _clip = r;
            switch (_view)
            {
                case eCalendarView.Day: DrawDays(g, r, owner, _date, 1); break;
                case eCalendarView.Week: DrawDays(g, r, owner, FirstDay, 7); break;
                case eCalendarView.Month: DrawMonth(g, r, owner); break;
                case eCalendarView.Year: DrawYear(g, r, owner); break;
                default: DrawTimeLine(g, r, owner); break;
            }
        }

        private void DrawHeader(Graphics g, Rectangle r, DateTime day, string format)
        {
            if (HighlightCurrentDay && day == DateTime.Today) g.FillRectangle(Brushes.LightGoldenrodYellow, r);
            g.DrawRectangle(Pens.Gray, r);
            TextRenderer.DrawText(g, day.ToString(format), Font, r, ForeColor,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }

        private string TimeText(DateTime time) { return time.ToString(Is24HourFormat ? "HH:mm" : "h:mm tt"); }

        /// <summary>Day and week view: a header per day, a row of all-day boxes, then the time grid.</summary>
        private void DrawDays(Graphics g, Rectangle r, string owner, DateTime first, int days)
        {
            int colWidth = (r.Width - RulerWidth) / days, slot = Math.Max(1, TimeSlotDuration), rows = 1;
            var allDay = new List<ModelAppointment>[days];
            var timed = new List<ModelAppointment>[days];
            for (int i = 0; i < days; i++)
            {
                List<ModelAppointment> items = Items(first.AddDays(i), first.AddDays(i + 1), owner);
                allDay[i] = items.FindAll(IsAllDay);
                timed[i] = items.FindAll(a => !IsAllDay(a));
                rows = Math.Max(rows, allDay[i].Count);
            }
            int top = r.Y + HeaderHeight + rows * ItemHeight + 4;
            for (int i = 0; i < days; i++)
            {
                var header = new Rectangle(r.X + RulerWidth + i * colWidth, r.Y, colWidth, HeaderHeight);
                DrawHeader(g, header, first.AddDays(i), "ddd dd.MM.");
                for (int j = 0; j < allDay[i].Count; j++)
                    DrawItem(g, new Rectangle(header.X + 1, header.Bottom + 2 + j * ItemHeight, colWidth - 2, ItemHeight - 1), allDay[i][j]);
            }
            _scroll.Maximum = 1440 / slot * SlotHeight;
            _scroll.LargeChange = Math.Max(1, r.Bottom - top);
            _clip = new Rectangle(r.X, top, r.Width, Math.Max(0, r.Bottom - top));
            g.SetClip(_clip);
            int y0 = top - _scroll.Value;
            for (int i = 0; i < days; i++)
                if (HighlightCurrentDay && first.AddDays(i) == DateTime.Today)
                    g.FillRectangle(Brushes.LightYellow, r.X + RulerWidth + i * colWidth, top, colWidth, r.Bottom - top);
            for (int s = 0; s < 1440 / slot; s++)
            {
                int y = y0 + s * SlotHeight;
                g.DrawLine(Pens.Gainsboro, r.X + RulerWidth, y, r.Right, y);
                if (s * slot % 60 == 0 || LabelTimeSlots)
                    TextRenderer.DrawText(g, TimeText(DateTime.Today.AddMinutes(s * slot)), Font, new Point(r.X + 2, y + 2), ForeColor);
            }
            for (int i = 0; i < days; i++)
            {
                DateTime day = first.AddDays(i);
                int x = r.X + RulerWidth + i * colWidth;
                g.DrawLine(Pens.Gray, x, top, x, r.Bottom);
                int[] lane = Lanes(timed[i], out int lanes);
                int laneWidth = (colWidth - 4) / lanes;
                for (int k = 0; k < timed[i].Count; k++)
                {
                    ModelAppointment a = timed[i][k];
                    double from = ((a.StartTime < day ? day : a.StartTime) - day).TotalMinutes;
                    double to = ((a.EndTime > day.AddDays(1) ? day.AddDays(1) : a.EndTime) - day).TotalMinutes;
                    int ys = y0 + (int)(from / slot * SlotHeight), ye = y0 + (int)(to / slot * SlotHeight);
                    DrawItem(g, new Rectangle(x + 2 + lane[k] * laneWidth, ys, laneWidth - 1, Math.Max(ItemHeight, ye - ys) - 1), a);
                }
            }
            foreach (TimeIndicator indicator in _timeIndicators)
            {
                DateTime now = DateTime.Now + indicator.IndicatorTimeOffset;
                if (now.Date < first || now.Date >= first.AddDays(days)) continue;
                int y = y0 + (int)(now.TimeOfDay.TotalMinutes / slot * SlotHeight);
                var mark = new Rectangle(r.X, y - indicator.Thickness / 2, RulerWidth, Math.Max(1, indicator.Thickness));
                using (Brush brush = IndicatorBrush(indicator, mark))
                    g.FillRectangle(brush, mark);
                int x = r.X + RulerWidth + (now.Date - first).Days * colWidth;
                using (var pen = new Pen(indicator.BorderColor.IsEmpty ? Color.Red : indicator.BorderColor))
                    g.DrawLine(pen, x, y, x + colWidth, y);
            }
            g.ResetClip();
        }

        private static Brush IndicatorBrush(TimeIndicator indicator, Rectangle r)
        {
            ColorDef def = indicator.IndicatorColor;
            if (def == null || def.Colors.Length < 2 || def.Colors.Length != def.Positions.Length)
                return new SolidBrush(indicator.BorderColor);
            var brush = new LinearGradientBrush(r, Color.Transparent, Color.Transparent, LinearGradientMode.Horizontal);
            brush.InterpolationColors = new ColorBlend
                                        {
                                            Colors = Array.ConvertAll(def.Colors, c => c.IsEmpty ? Color.Transparent : c),
                                            Positions = def.Positions
                                        };
            return brush;
        }

        /// <summary>Side-by-side lanes for overlapping appointments (sorted by start); with
        /// wholeDays, by the days each timeline bar covers.</summary>
        private static int[] Lanes(List<ModelAppointment> items, out int count, bool wholeDays = false)
        {
            var ends = new List<DateTime>();
            var lane = new int[items.Count];
            for (int k = 0; k < items.Count; k++)
            {
                DateTime start = items[k].StartTime, end = items[k].EndTime;
                if (wholeDays)
                {
                    start = start.Date;
                    end = start.AddDays(Math.Max(1, Math.Ceiling((end - start).TotalDays)));
                }
                int l = ends.FindIndex(laneEnd => laneEnd <= start);
                if (l < 0)
                {
                    l = ends.Count;
                    ends.Add(end);
                }
                else
                {
                    ends[l] = end;
                }
                lane[k] = l;
            }
            count = Math.Max(1, ends.Count);
            return lane;
        }

        /// <summary>Month view: six weeks of day cells with the day's boxes.</summary>
        private void DrawMonth(Graphics g, Rectangle r, string owner)
        {
            DateTime first = FirstDay, start = WeekStart(first);
            int colWidth = r.Width / 7, rowHeight = (r.Height - HeaderHeight) / 6;
            for (int c = 0; c < 7; c++)
                DrawHeader(g, new Rectangle(r.X + c * colWidth, r.Y, colWidth, HeaderHeight), start.AddDays(c), "dddd");
            for (int k = 0; k < 42; k++)
            {
                DateTime day = start.AddDays(k);
                var cell = new Rectangle(r.X + k % 7 * colWidth, r.Y + HeaderHeight + k / 7 * rowHeight, colWidth, rowHeight);
                if (day.Month != first.Month) g.FillRectangle(Brushes.WhiteSmoke, cell);
                if (HighlightCurrentDay && day == DateTime.Today) g.FillRectangle(Brushes.LightGoldenrodYellow, cell);
                g.DrawRectangle(Pens.Gray, cell);
                TextRenderer.DrawText(g, day.Day.ToString(), Font, new Point(cell.X + 2, cell.Y + 1), ForeColor);
                List<ModelAppointment> items = Items(day, day.AddDays(1), owner);
                int room = Math.Max(1, (rowHeight - 16) / ItemHeight);
                for (int j = 0; j < items.Count; j++)
                {
                    if (j == room - 1 && items.Count > room)
                    {
                        TextRenderer.DrawText(g, "+" + (items.Count - j), Font, new Point(cell.X + 4, cell.Y + 16 + j * ItemHeight), ForeColor);
                        break;
                    }
                    DrawItem(g, new Rectangle(cell.X + 2, cell.Y + 16 + j * ItemHeight, colWidth - 4, ItemHeight - 1), items[j]);
                }
            }
        }

        /// <summary>Year view: twelve months; a day with appointments is filled with the first one's colour.</summary>
        private void DrawYear(Graphics g, Rectangle r, string owner)
        {
            int monthWidth = r.Width / 4, monthHeight = r.Height / 3;
            for (int m = 0; m < 12; m++)
            {
                var first = new DateTime(_date.Year, m + 1, 1);
                var mr = new Rectangle(r.X + m % 4 * monthWidth, r.Y + m / 4 * monthHeight, monthWidth, monthHeight);
                TextRenderer.DrawText(g, first.ToString("MMMM"), Font, new Rectangle(mr.X, mr.Y, monthWidth, 18), ForeColor, TextFormatFlags.HorizontalCenter);
                int cw = (monthWidth - 8) / 7, ch = (monthHeight - 20) / 6;
                DateTime start = WeekStart(first);
                for (int k = 0; k < 42; k++)
                {
                    DateTime day = start.AddDays(k);
                    if (day.Month != first.Month) continue;
                    var cell = new Rectangle(mr.X + 4 + k % 7 * cw, mr.Y + 20 + k / 7 * ch, cw - 1, ch - 1);
                    List<ModelAppointment> items = Items(day, day.AddDays(1), owner);
                    if (items.Count > 0)
                    {
                        using (var brush = new SolidBrush(ItemColor(items[0])))
                            g.FillRectangle(brush, cell);
                        _hits.Add(new KeyValuePair<Rectangle, AppointmentView>(cell, new AppointmentView(items[0])));
                    }
                    if (HighlightCurrentDay && day == DateTime.Today) g.DrawRectangle(Pens.Red, cell);
                    TextRenderer.DrawText(g, day.Day.ToString(), Font, cell, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>Timeline: fourteen day columns; each appointment is a bar over its days.</summary>
        private void DrawTimeLine(Graphics g, Rectangle r, string owner)
        {
            int colWidth = r.Width / TimeLineDays;
            for (int i = 0; i < TimeLineDays; i++)
            {
                var header = new Rectangle(r.X + i * colWidth, r.Y, colWidth, HeaderHeight);
                DrawHeader(g, header, _date.AddDays(i), "ddd dd.MM.");
                g.DrawLine(Pens.Gainsboro, header.X, header.Bottom, header.X, r.Bottom);
            }
            List<ModelAppointment> items = Items(_date, _date.AddDays(TimeLineDays), owner);
            int[] lane = Lanes(items, out int lanes, true);
            for (int k = 0; k < items.Count; k++)
            {
                ModelAppointment a = items[k];
                int from = Math.Max(0, (a.StartTime.Date - _date).Days);
                int to = Math.Min(TimeLineDays, (int)Math.Ceiling((a.EndTime - _date).TotalDays));
                DrawItem(g, new Rectangle(r.X + from * colWidth + 2, r.Y + HeaderHeight + 2 + lane[k] * (ItemHeight + 2),
                                          Math.Max(1, to - from) * colWidth - 4, ItemHeight), a);
            }
        }

        private static Color ItemColor(ModelAppointment a)
        {
            try
            {
                if (!string.IsNullOrEmpty(a.CategoryColor)) return ColorTranslator.FromHtml(a.CategoryColor);
            }
            catch (Exception)
            {
                // not a colour: the default below
            }
            return Color.LightSteelBlue;
        }

        /// <summary>One box: colour, image, time, subject and the template line.</summary>
        private void DrawItem(Graphics g, Rectangle box, ModelAppointment a)
        {
            var view = new AppointmentView(a);
            using (var brush = new SolidBrush(ItemColor(a)))
                g.FillRectangle(brush, box);
            g.DrawRectangle(Pens.DimGray, box);
            Rectangle text = box;
            if (Images != null && !string.IsNullOrEmpty(a.ImageKey) && Images.Images.ContainsKey(a.ImageKey))
            {
                g.DrawImage(Images.Images[a.ImageKey], box.X + 1, box.Y + 1);
                text = new Rectangle(box.X + 17, box.Y, box.Width - 17, box.Height);
            }
            var args = new GetDisplayTemplateTextEventArgs(view, DescriptionTemplate, a.Description);
            if (GetDisplayTemplateText != null) GetDisplayTemplateText(this, args);
            string s = (IsAllDay(a) ? "" : TimeText(a.StartTime) + " ") + a.Subject;
            if (!string.IsNullOrEmpty(args.DisplayText)) s += "\n" + args.DisplayText;
            TextRenderer.DrawText(g, s, Font, text, Color.Black, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            _hits.Add(new KeyValuePair<Rectangle, AppointmentView>(Rectangle.Intersect(box, _clip), view));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            for (int i = _hits.Count - 1; i >= 0; i--)
                if (_hits[i].Key.Contains(e.Location))
                {
                    if (ItemDoubleClick != null) ItemDoubleClick(_hits[i].Value, e);
                    return;
                }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_scroll.Visible) ScrollToTime(0, (_scroll.Value / SlotHeight - Math.Sign(e.Delta) * 3) * Math.Max(1, TimeSlotDuration));
        }
    }
}
