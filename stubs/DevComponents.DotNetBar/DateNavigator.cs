// Stand-in for the DevComponents DotNetBar control library: the date navigator, a Windows Forms
// control with back and forward buttons that pages its calendar view and shows the shown dates.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Schedule
{
    public class DateNavigator : Control
    {
        private readonly Button _back = new Button { Text = "<", Dock = DockStyle.Left, Width = 28 };
        private readonly Button _forward = new Button { Text = ">", Dock = DockStyle.Right, Width = 28 };
        private readonly ItemStyle _style = new ItemStyle();
        private CalendarView _view;

        public DateNavigator()
        {
            Controls.Add(_back);
            Controls.Add(_forward);
            _back.Click += (s, e) => { if (_view != null) _view.Page(-1); };
            _forward.Click += (s, e) => { if (_view != null) _view.Page(1); };
        }

        public CalendarView CalendarView
        {
            get { return _view; }
            set
            {
                if (_view != null) _view.DisplayChanged -= ViewDisplayChanged;
                _view = value;
                if (_view != null) _view.DisplayChanged += ViewDisplayChanged;
                Invalidate();
            }
        }

        /// <summary>
        /// CanvasColor and Style are only stored and never painted by this stub, while the library
        /// paints the navigator with them.
        /// </summary>
        public Color CanvasColor { get; set; }
        public ItemStyle Style { get { return _style; } }
        // Date formats of the label, by view and by whether start and end share year and month.
        public string CurrentDayLabel { get; set; }
        public string CurrentTimeLineDayEndLabel { get; set; }
        public string CurrentTimeLineDaySameMonthYearStartLabel { get; set; }
        public string CurrentTimeLineDaySameYearEndLabel { get; set; }
        public string CurrentTimeLineDaySameYearStartLabel { get; set; }
        public string CurrentTimeLineDayStartLabel { get; set; }
        public string CurrentTimeLineHourLabel { get; set; }
        public string CurrentWeekEndLabel { get; set; }
        public string CurrentWeekSameMonthYearStartLabel { get; set; }
        public string CurrentWeekSameYearEndLabel { get; set; }
        public string CurrentWeekSameYearStartLabel { get; set; }
        public string CurrentWeekStartLabel { get; set; }

        private void ViewDisplayChanged(object sender, EventArgs e) { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_view == null) return;
            TextRenderer.DrawText(e.Graphics, Label(), Font, new Rectangle(_back.Width, 0, Width - _back.Width - _forward.Width, Height),
                                  ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private string Label()
        {
            DateTime first = _view.FirstDay, last = _view.LastDay;
            switch (_view.SelectedView)
            {
                case eCalendarView.Day: return Format(first, CurrentDayLabel);
                case eCalendarView.Month: return first.ToString("MMMM yyyy");
                case eCalendarView.Year: return first.ToString("yyyy");
                case eCalendarView.Week:
                    return Range(first, last, CurrentWeekStartLabel, CurrentWeekSameYearStartLabel, CurrentWeekSameMonthYearStartLabel,
                                 CurrentWeekEndLabel, CurrentWeekSameYearEndLabel);
                default:
                    return Range(first, last, CurrentTimeLineDayStartLabel, CurrentTimeLineDaySameYearStartLabel,
                                 CurrentTimeLineDaySameMonthYearStartLabel, CurrentTimeLineDayEndLabel, CurrentTimeLineDaySameYearEndLabel);
            }
        }

        private static string Range(DateTime first, DateTime last, string start, string sameYearStart, string sameMonthYearStart,
                                    string end, string sameYearEnd)
        {
            if (first.Year != last.Year) return Format(first, start) + " - " + Format(last, end);
            return Format(first, first.Month == last.Month ? sameMonthYearStart : sameYearStart) + " - " + Format(last, sameYearEnd);
        }

        private static string Format(DateTime date, string format)
        {
            return date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
        }
    }
}
