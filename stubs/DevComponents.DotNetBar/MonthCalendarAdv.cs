// Stand-in for the DevComponents DotNetBar control library: the month calendar, an owner-drawn
// Windows Forms control (title with month arrows, weekday row, optional week numbers, six weeks
// of days with marked days in bold, and a today button).
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors.DateTimeAdv
{
    public class MonthCalendarAdv : Control
    {
        private const int TitleHeight = 20, DayNameHeight = 16, TodayHeight = 18, ArrowWidth = 20;
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private readonly ElementStyle _commandsBackgroundStyle = new ElementStyle();
        private readonly ElementStyle _navigationBackgroundStyle = new ElementStyle();
        private DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private DateTime _selected = DateTime.MinValue;

        public MonthCalendarAdv()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
            AnnuallyMarkedDates = MarkedDates = MonthlyMarkedDates = new DateTime[0];
            WeeklyMarkedDays = new DayOfWeek[0];
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            WeekOfYearRule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
        }

        public DateTime[] AnnuallyMarkedDates { get; set; }
        public DateTime[] MarkedDates { get; set; }
        public DateTime[] MonthlyMarkedDates { get; set; }
        public DayOfWeek[] WeeklyMarkedDays { get; set; }
        /// <summary>
        /// These styles are only stored; this stub paints with system colours, while the library
        /// draws the calendar's parts from them.
        /// </summary>
        public ElementStyle BackgroundStyle { get { return _backgroundStyle; } }
        public ElementStyle CommandsBackgroundStyle { get { return _commandsBackgroundStyle; } }
        public ElementStyle NavigationBackgroundStyle { get { return _navigationBackgroundStyle; } }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool ShowWeekNumbers { get; set; }
        public bool TodayButtonVisible { get; set; }
        public DateTime DisplayMonth
        {
            get { return _month; }
            set { _month = new DateTime(value.Year, value.Month, 1); Invalidate(); }
        }
        public DayOfWeek FirstDayOfWeek { get; set; }
        public CalendarWeekRule WeekOfYearRule { get; set; }
        /// <summary>The clicked day; DateTime.MinValue while none was clicked.</summary>
        public DateTime SelectedDate { get { return _selected; } }
        public event EventHandler ItemClick;

        private DateTime GridStart { get { return _month.AddDays(-(((int)_month.DayOfWeek - (int)FirstDayOfWeek + 7) % 7)); } }
        private int CellWidth { get { return Width / (ShowWeekNumbers ? 8 : 7); } }
        private int RowHeight { get { return Math.Max(1, (Height - TitleHeight - DayNameHeight - (TodayButtonVisible ? TodayHeight : 0)) / 6); } }
        private int GridLeft { get { return ShowWeekNumbers ? CellWidth : 0; } }

        private bool IsMarked(DateTime day)
        {
            return Array.Exists(MarkedDates, d => d.Date == day)
                   || Array.Exists(AnnuallyMarkedDates, d => d.Month == day.Month && d.Day == day.Day)
                   || Array.Exists(MonthlyMarkedDates, d => d.Day == day.Day)
                   || Array.IndexOf(WeeklyMarkedDays, day.DayOfWeek) >= 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            var title = new Rectangle(0, 0, Width, TitleHeight);
            g.FillRectangle(SystemBrushes.ActiveCaption, title);
            var center = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(g, "<", Font, new Rectangle(0, 0, ArrowWidth, TitleHeight), SystemColors.ActiveCaptionText, center);
            TextRenderer.DrawText(g, ">", Font, new Rectangle(Width - ArrowWidth, 0, ArrowWidth, TitleHeight), SystemColors.ActiveCaptionText, center);
            TextRenderer.DrawText(g, _month.ToString("MMMM yyyy"), Font, title, SystemColors.ActiveCaptionText, center);
            DateTime start = GridStart;
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames;
            for (int c = 0; c < 7; c++)
                TextRenderer.DrawText(g, names[(int)start.AddDays(c).DayOfWeek], Font,
                                      new Rectangle(GridLeft + c * CellWidth, TitleHeight, CellWidth, DayNameHeight), SystemColors.GrayText, center);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                for (int k = 0; k < 42; k++)
                {
                    DateTime day = start.AddDays(k);
                    var cell = new Rectangle(GridLeft + k % 7 * CellWidth, TitleHeight + DayNameHeight + k / 7 * RowHeight, CellWidth, RowHeight);
                    if (ShowWeekNumbers && k % 7 == 0)
                    {
                        int week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(day, WeekOfYearRule, FirstDayOfWeek);
                        TextRenderer.DrawText(g, week.ToString(), Font, new Rectangle(0, cell.Y, CellWidth, RowHeight), SystemColors.GrayText, center);
                    }
                    if (day == _selected) g.FillRectangle(SystemBrushes.Highlight, cell);
                    if (day == DateTime.Today) g.DrawRectangle(Pens.Red, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                    Color color = day == _selected ? SystemColors.HighlightText : day.Month == _month.Month ? ForeColor : SystemColors.GrayText;
                    TextRenderer.DrawText(g, day.Day.ToString(), IsMarked(day) ? bold : Font, cell, color, center);
                }
            }
            if (TodayButtonVisible)
                TextRenderer.DrawText(g, "Heute: " + DateTime.Today.ToShortDateString(), Font,
                                      new Rectangle(0, Height - TodayHeight, Width, TodayHeight), ForeColor, center);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int gridTop = TitleHeight + DayNameHeight;
            if (e.Y < TitleHeight)
            {
                if (e.X < ArrowWidth) DisplayMonth = _month.AddMonths(-1);
                else if (e.X >= Width - ArrowWidth) DisplayMonth = _month.AddMonths(1);
                return;
            }
            if (TodayButtonVisible && e.Y >= Height - TodayHeight)
            {
                SelectDay(DateTime.Today);
            }
            else if (e.Y >= gridTop && e.Y < gridTop + 6 * RowHeight && e.X >= GridLeft)
            {
                SelectDay(GridStart.AddDays((e.Y - gridTop) / RowHeight * 7 + Math.Min(6, (e.X - GridLeft) / CellWidth)));
            }
        }

        private void SelectDay(DateTime day)
        {
            _selected = day;
            DisplayMonth = day;
            if (ItemClick != null) ItemClick(this, EventArgs.Empty);
        }
    }
}
