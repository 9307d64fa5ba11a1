/*
 * Shows one or more appointment calendars in a scheduling view. The side panel offers a month
 * picker, a checkable list of the manager's calendars and a switch that merges them into one view.
 * The constructor builds a shared calendar model from the initial calendar. Only then does the
 * form wire up the designer controls, add any holidays and attach the model to the view. Checking
 * or unchecking a calendar in the list adds or removes its appointments in that model and, unless
 * the merge switch is on, adds or removes its name as a displayed owner tab. Double-clicking an
 * appointment opens a read-only details panel in the hosting tab control, or reuses the tab
 * already open for the same appointment.
 */
namespace Desk_Timer.Formulare {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using DeskTimer.net.items.desktimer.appointment;
    using Desk_Timer.items.manager;

    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar.Schedule;
    using DevComponents.Editors.DateTimeAdv;
    using DevComponents.Schedule.Model;

    using DeskTimer.net.Formulare;

    using DateNavigator = DevComponents.DotNetBar.Schedule.DateNavigator;

    public class AppointmentCalendarPanel : UserControl {
        /// <summary>
        /// Der Verweis auf den Kalender, welcher aktuell betrachtet werden soll.
        /// </summary>
        private readonly AppointmentKalender _appointmentKalender;

        /// <summary>
        /// Der Verweis auf den zugehörigen AppointmentKalenderManager
        /// </summary>
        private readonly AppointmentKalenderManager _appointmentmanager;

        /// <summary>
        /// Der Verweis auf die benötigten Daten für diese Ansicht.
        /// </summary>
        private readonly CalendarViewModelData _modeldata;

        /// <summary>
        /// Der Verweis auf das SuperTabControl, in welchem dieses Control angezeigt wird
        /// </summary>
        private readonly SuperTabControl _tabControl;

        /// <summary>
        /// Benötigt für den Designer
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Shows the model held in _modeldata; InitializeForm assigns it after any holidays have
        /// been appended.
        /// </summary>
        private CalendarView calendarView1;

        private DateNavigator dateNavigator1;

        private Bar bar1;

        private ButtonItem btn_tag;

        private ButtonItem btn_week;

        private ButtonItem btn_month;

        private ButtonItem btn_year;

        private ButtonItem btn_timeline;

        private ExpandablePanel expandablePanel1;

        private MonthCalendarAdv monthCalendarAdv1;

        /// <summary>
        /// Each row's Tag holds its AppointmentKalender, and sub-item 1 holds the calendar name
        /// that is used as the owner key in the calendar view.
        /// </summary>
        private ListViewEx listViewEx_calendar;

        private ColumnHeader columnHeader;

        private ColumnHeader columnHeaderFarbe;

        /// <summary>
        /// While checked, the calendar view has no displayed owners, so appointments from all
        /// checked calendars appear together instead of as separate owner tabs.
        /// </summary>
        private CheckBoxX checkBoxX_singlecalendar;

        private ButtonX buttonX_alle_auswaehlen;

        private ImageList imageList_calendarView;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AppointmentCalendarPanel"/> Klasse.
        /// </summary>
        /// <param name="appointmentKalender">Der initial zuordnende Kalender.</param>
        /// <param name="appointmentmanager">Der Kalendermanager.</param>
        /// <param name="parentControl">Der entsprechende Tab (wenn diese Klasse in einem Tab angezeigt wird)</param>
        public AppointmentCalendarPanel(AppointmentKalender appointmentKalender, AppointmentKalenderManager appointmentmanager,
                                        SuperTabControl parentControl) {
            // May be null; in that case double-clicking an appointment does nothing.
            _tabControl = parentControl;
            _appointmentKalender = appointmentKalender;
            _appointmentmanager = appointmentmanager;
            // The model must exist before InitializeForm runs, because that method appends
            // holidays to it and binds it to the view.
            _modeldata = CalendarViewModelConverter.CreateModel(appointmentKalender);
            this.InitializeForm(appointmentKalender, appointmentmanager);
        }

        /// <summary>
        /// Initialisiert die Form.
        /// </summary>
        /// <param name="appointmentKalender">Das übergebene Kalendarium, welches dargestellt werden soll.</param>
        /// <param name="appointmentmanager">Der Verweis auf den AppointmentKalenderManager.</param>
        private void InitializeForm(AppointmentKalender appointmentKalender, AppointmentKalenderManager appointmentmanager) {
            // Must run first: it creates calendarView1 and the list view, which the steps below
            // use.
            this.InitializeComponent();
            if (appointmentmanager.HolidayKalender != null) {
                // Holidays are added only when the manager has a holiday calendar; otherwise the
                // model holds just the appointments converted in the constructor.
                CalendarViewModelConverter.AppendFeiertageToModel(this.calendarView1, this._modeldata, appointmentmanager.HolidayKalender);
            }

            // Assigned after the holiday step, so the view receives the model with holidays
            // already included.
            this.calendarView1.CalendarModel = this._modeldata.CalendarModel;
            this.calendarView1.Images = this.imageList_calendarView;
            this.calendarView1.GetDisplayTemplateText += this.CalendarViewGetDisplayTemplateText;

            // A 10-pixel marker in the header, drawn for every resource, with a gradient from
            // empty at 0 through GreenYellow at 0.5 to Green at 1, placed at the current time with
            // no offset.
            var indicator =
                    new TimeIndicator {
                                              Thickness = 10,
                                              IndicatorTimeOffset = TimeSpan.Zero,
                                              BorderColor = Color.Green,
                                              IndicatorColor =
                                                      new ColorDef(
                                                              new[] { Color.Empty, Color.GreenYellow, Color.Green },
                                                              new[] { 0f, 0.5f, 1f }),
                                              Visibility = eTimeIndicatorVisibility.AllResources,
                                              IndicatorArea = eTimeIndicatorArea.Header
                                      };
            this.calendarView1.TimeIndicators.Add(indicator);

            // Adds one checkable row per calendar, with its colour as the row background and its
            // name in the second column.
            List<AppointmentKalender> list = appointmentmanager.AppointmentKalenders;
            foreach (AppointmentKalender kalender in list) {
                var item = new ListViewItem { Text = "", BackColor = kalender.Farbe };
                item.SubItems.Add(kalender.Name);
                item.Tag = kalender;
                // Rows are matched by name, so any calendar that shares the initial calendar's
                // name also starts checked.
                item.Checked = appointmentKalender.Name == kalender.Name;
                this.listViewEx_calendar.Items.Add(item);
            }
            // With a single calendar, neither selecting all nor merging has any effect, so both
            // controls are hidden.
            if (this.listViewEx_calendar.Items.Count == 1) {
                this.buttonX_alle_auswaehlen.Visible = false;
                this.checkBoxX_singlecalendar.Visible = false;
            }
        }

        /// <summary>
        /// Der Verweis auf die Quelle der Felder im Kalender Item
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void CalendarViewGetDisplayTemplateText(object sender, GetDisplayTemplateTextEventArgs e) {
            // Only appointment items are handled; other calendar items keep their default template
            // text.
            var appointmentview = e.CalendarItem as AppointmentView;
            if (appointmentview != null) {
                switch (e.DisplayTemplate) {
                    // The "[Beschreibung]" placeholder is filled with the Ort of the matching
                    // original appointment, or with an empty string when there is no original or
                    // Ort is empty.
                    case "[Beschreibung]":
                        DeskTimer.net.items.desktimer.appointment.Appointment appointment =
                                this._modeldata.GetDeskTimerOriginal(appointmentview.Appointment);
                        if (appointment != null && !string.IsNullOrEmpty(appointment.Ort)) {
                            e.DisplayText = appointment.Ort;
                        } else {
                            e.DisplayText = "";
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Der Aufruf um den Tag-Anzeigemodus zu starten.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void BtnTagClick(object sender, EventArgs e) {
            this.calendarView1.SelectedView = eCalendarView.Day;
            this.SetButtonPressed(sender);
        }

        /// <summary>
        /// Aktiviert den Knopf, welcher gesetzt werden solle, selektiert das anhand des sendes anzusteuernde.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        private void SetButtonPressed(object sender) {
            // Makes the toolbar behave like a radio group: only the clicked button stays checked.
            // A sender that is not a ButtonItem leaves every button unchecked.
            var item = sender as ButtonItem;
            foreach (object o in this.bar1.Items) {
                var button = o as ButtonItem;
                if (button != null) {
                    button.Checked = ReferenceEquals(button, item);
                }
            }
        }

        /// <summary>
        /// Der Aufruf, um den Wochenansicht-Anzeigemodus zu setzen
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void BtnWeekClick(object sender, EventArgs e) {
            this.calendarView1.SelectedView = eCalendarView.Week;
            this.SetButtonPressed(sender);
        }

        /// <summary>
        /// Der Aufruf, um den Monatansicht-Anzeigemodus zu setzen
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void BtnMonthClick(object sender, EventArgs e) {
            this.calendarView1.SelectedView = eCalendarView.Month;
            this.SetButtonPressed(sender);
        }

        /// <summary>
        /// Der Aufruf, um den Jahransicht-Anzeigemodus zu setzen
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void BtnYearClick(object sender, EventArgs e) {
            this.calendarView1.SelectedView = eCalendarView.Year;
            this.SetButtonPressed(sender);
        }

        /// <summary>
        /// Der Aufruf, um den Zeitstrahl-Anzeigemodus zu setzen.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void BtnTimelineClick(object sender, EventArgs e) {
            this.calendarView1.SelectedView = eCalendarView.TimeLine;
            this.SetButtonPressed(sender);
        }

        /// <summary>
        /// Der Aufruf, welcher ausgeführt wird, wenn im CalendarView ein Eintrag ausgewählt wird.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void CalendarView1ItemDoubleClick(object sender, MouseEventArgs e) {
            // The sender is the clicked AppointmentView itself, not the calendar view.
            var appointmentview = sender as AppointmentView;
            if (appointmentview != null) {
                DeskTimer.net.items.desktimer.appointment.Appointment appointment =
                        this._modeldata.GetDeskTimerOriginal(appointmentview.Appointment);
                if (appointment != null) {
                    bool found = false;
                    // An open tab is recognised by a Tag equal to the model appointment's Id, so a
                    // second double-click selects that tab instead of opening a duplicate.
                    if (this._tabControl != null) {
                        foreach (SuperTabItem item in this._tabControl.Tabs) {
                            if (item.Tag != null && item.Tag.Equals(appointmentview.Appointment.Id)) {
                                this._tabControl.SelectedTab = item;
                                found = true;
                                break;
                            }
                        }
                    }
                    // A new tab is created only when no matching tab exists and a tab control was
                    // supplied.
                    if (!found && this._tabControl != null) {
                        SuperTabItem tab = this._tabControl.CreateTab(appointment.Name);
                        // The details panel receives the start time of the clicked occurrence and
                        // is switched to read-only before it is shown.
                        var detailsPanel = new AppointmentDetailsViewPanel(appointment, appointmentview.Appointment.StartTime,
                                                                           this._appointmentmanager);
                        detailsPanel.SetReadOnly();
                        tab.CloseButtonVisible = true;
                        tab.ImageIndex = 1;
                        tab.AttachedControl.Controls.Add(detailsPanel);
                        // Storing the Id here lets the search loop above find this tab on a later
                        // double-click.
                        tab.Tag = appointmentview.Appointment.Id;
                        detailsPanel.Dock = DockStyle.Fill;
                        this._tabControl.SelectedTab = tab;
                    }
                }
            }
        }

        /// <summary>
        /// Der Aufruf, welche beim Verwenden des MonatsKalenders ausgeführt wird.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void MonthCalendarAdv1ItemClick(object sender, EventArgs e) {
            DateTime dt = this.monthCalendarAdv1.SelectedDate;
            // DateTime.MinValue is treated as no selection, so the view falls back to the current
            // moment.
            if (dt == DateTime.MinValue) {
                dt = DateTime.Now;
            }
            // Start and end are the same instant, which asks the view to bring that single date
            // into view.
            this.calendarView1.EnsureVisible(dt, dt);
        }

        /// <summary>
        /// Der Aufruf, um den CalendarView an einer bestimmte Stelle scrollen kann
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void CalendarView1ViewLoadComplete(object sender, ViewLoadCompleteEventArgs e) {
            // Only the week view is scrolled; other views keep their default scroll position.
            if (e.View is WeekView) {
                var weekView = e.View as WeekView;
                DateTime firsttime = DateTime.MinValue;
                bool calculationdone = false;
                for (int i = 0; i < weekView.NumberOfColumns; i++) {
                    List<CalendarItem> calendarItems = weekView.DayColumns[i].CalendarItems;
                    foreach (CalendarItem item in calendarItems) {
                        // Items that start or end exactly at midnight are skipped, so they never
                        // decide the scroll position.
                        if (item.StartTime.TimeOfDay != TimeSpan.Zero && item.EndTime.TimeOfDay != TimeSpan.Zero) {
                            // Compares only the time of day across all day columns, so the
                            // earliest clock time in the week wins regardless of its date.
                            if (firsttime == DateTime.MinValue || firsttime.TimeOfDay > item.StartTime.TimeOfDay) {
                                firsttime = item.StartTime;
                                calculationdone = true;
                            }
                        }
                    }
                }
                if (calculationdone) {
                    // Scrolls to one hour before the earliest start, clamped at 0. Example:
                    // earliest 08:30 gives hour 7 and a scroll to 07:00; 00:15 gives -1, clamped
                    // to 0.
                    int hour = firsttime.Hour - 1;
                    if (hour < 0) {
                        hour = 0;
                    }
                    this.calendarView1.ScrollToTime(hour, 0);
                }
            }
        }

        /// <summary>
        /// Der Aufruf, welcher die auszugebenden Werte festlegt.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void ListViewExCalendarItemChecked(object sender, ItemCheckedEventArgs e) {
            // Assumes every row's Tag holds an AppointmentKalender, as set in InitializeForm; any
            // other Tag makes this cast throw.
            var appointmentKalender = (AppointmentKalender)e.Item.Tag;
            if (e.Item.Checked) {
                // Owner tabs change only when merging is off, but the model's appointments are
                // always added or removed, so the merged view stays in sync as well.
                if (!this.checkBoxX_singlecalendar.Checked) {
                    this.calendarView1.DisplayedOwners.Add(appointmentKalender.Name);
                }
                CalendarViewModelConverter.AddAppointmentsToModel(appointmentKalender, this._modeldata, null);
            } else {
                if (!this.checkBoxX_singlecalendar.Checked) {
                    this.calendarView1.DisplayedOwners.Remove(appointmentKalender.Name);
                }
                CalendarViewModelConverter.RemoveAppointementsFromModel(appointmentKalender, this._modeldata);
            }
        }

        /// <summary>
        /// Der Aufruf, wenn 'Alle Termine in einem Kalender' ausgewählt wird
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void CheckBoxXSinglecalendarCheckedChanged(object sender, EventArgs e) {
            // Turning merging on removes every owner one at a time from the front until the
            // collection is empty.
            if (this.checkBoxX_singlecalendar.Checked) {
                while (this.calendarView1.DisplayedOwners.Count > 0) {
                    this.calendarView1.DisplayedOwners.RemoveAt(0);
                }
            } else {
                // Turning merging off rebuilds owners from the checked rows, using the name text
                // in sub-item 1.
                foreach (ListViewItem item in this.listViewEx_calendar.Items) {
                    if (item.Checked) {
                        this.calendarView1.DisplayedOwners.Add(item.SubItems[1].Text);
                    }
                }
            }
        }

        /// <summary>
        /// Der Aufruf, um alle Kalendar anzeigen zu lassen.
        /// </summary>
        /// <param name="sender">Das Senderobjekt.</param>
        /// <param name="e">Die Argumente.</param>
        private void ButtonXAlleAuswaehlenClick(object sender, EventArgs e) {
            // Each row that changes raises ItemChecked, which loads that calendar's appointments.
            // Rows that are already checked are left alone, so their appointments are not added a
            // second time.
            foreach (ListViewItem item in this.listViewEx_calendar.Items) {
                if (!item.Checked) {
                    item.Checked = true;
                }
            }
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            // Only managed components in the designer container are released here, and only when
            // disposing is true.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(AppointmentCalendarPanel));
            this.calendarView1 = new CalendarView();
            this.dateNavigator1 = new DateNavigator();
            this.bar1 = new Bar();
            this.btn_tag = new ButtonItem();
            this.btn_week = new ButtonItem();
            this.btn_month = new ButtonItem();
            this.btn_year = new ButtonItem();
            this.btn_timeline = new ButtonItem();
            this.expandablePanel1 = new ExpandablePanel();
            this.buttonX_alle_auswaehlen = new ButtonX();
            this.checkBoxX_singlecalendar = new CheckBoxX();
            this.listViewEx_calendar = new ListViewEx();
            this.columnHeaderFarbe = new ColumnHeader();
            this.columnHeader = new ColumnHeader();
            this.monthCalendarAdv1 = new MonthCalendarAdv();
            this.imageList_calendarView = new ImageList(this.components);
            ((ISupportInitialize)(this.bar1)).BeginInit();
            this.expandablePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // calendarView1
            // 
            this.calendarView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                          | AnchorStyles.Left)
                                                         | AnchorStyles.Right)));
            this.calendarView1.BackColor = Color.White;
            this.calendarView1.BackgroundStyle.CornerType = eCornerType.Square;
            this.calendarView1.ContainerControlProcessDialogKey = true;
            this.calendarView1.ForeColor = Color.Black;
            this.calendarView1.HighlightCurrentDay = true;
            this.calendarView1.Is24HourFormat = true;
            this.calendarView1.LabelTimeSlots = true;
            this.calendarView1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.calendarView1.Location = new Point(213, 34);
            this.calendarView1.MultiUserTabHeight = 19;
            this.calendarView1.Name = "calendarView1";
            this.calendarView1.SelectedView = eCalendarView.Week;
            this.calendarView1.Size = new Size(596, 423);
            this.calendarView1.TabIndex = 6;
            this.calendarView1.Text = "calendarView1";
            this.calendarView1.TimeIndicator.BorderColor = Color.Empty;
            this.calendarView1.TimeIndicator.Tag = null;
            this.calendarView1.TimeSlotDuration = 30;
            this.calendarView1.ViewLoadComplete += this.CalendarView1ViewLoadComplete;
            this.calendarView1.ItemDoubleClick += this.CalendarView1ItemDoubleClick;
            // 
            // dateNavigator1
            // 
            this.dateNavigator1.CalendarView = this.calendarView1;
            this.dateNavigator1.CanvasColor = Color.Transparent;
            this.dateNavigator1.CurrentDayLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentTimeLineDayEndLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentTimeLineDaySameMonthYearStartLabel = "ddd, dd. MMMM";
            this.dateNavigator1.CurrentTimeLineDaySameYearEndLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentTimeLineDaySameYearStartLabel = "ddd, dd. MMMM";
            this.dateNavigator1.CurrentTimeLineDayStartLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentTimeLineHourLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentWeekEndLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentWeekSameMonthYearStartLabel = "ddd, dd. MMMM";
            this.dateNavigator1.CurrentWeekSameYearEndLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.CurrentWeekSameYearStartLabel = "ddd, dd. MMMM";
            this.dateNavigator1.CurrentWeekStartLabel = "ddd, dd. MMMM yyyy";
            this.dateNavigator1.Location = new Point(213, 3);
            this.dateNavigator1.Name = "dateNavigator1";
            this.dateNavigator1.Size = new Size(355, 28);
            this.dateNavigator1.Style.BackColor1.Color = Color.Transparent;
            this.dateNavigator1.TabIndex = 9;
            this.dateNavigator1.Text = "dateNavigator1";
            // 
            // bar1
            // 
            this.bar1.AntiAlias = true;
            this.bar1.Font = new Font("Segoe UI", 9F);
            this.bar1.Items.AddRange(new BaseItem[] {
                                                            this.btn_tag,
                                                            this.btn_week,
                                                            this.btn_month,
                                                            this.btn_year,
                                                            this.btn_timeline});
            this.bar1.Location = new Point(584, 6);
            this.bar1.Name = "bar1";
            this.bar1.Size = new Size(210, 25);
            this.bar1.Stretch = true;
            this.bar1.Style = eDotNetBarStyle.VS2005;
            this.bar1.TabIndex = 10;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // btn_tag
            // 
            this.btn_tag.Name = "btn_tag";
            this.btn_tag.Text = "Tag";
            this.btn_tag.Click += this.BtnTagClick;
            // 
            // btn_week
            // 
            this.btn_week.Checked = true;
            this.btn_week.Name = "btn_week";
            this.btn_week.Text = "Woche";
            this.btn_week.Click += this.BtnWeekClick;
            // 
            // btn_month
            // 
            this.btn_month.Name = "btn_month";
            this.btn_month.Text = "Monat";
            this.btn_month.Click += this.BtnMonthClick;
            // 
            // btn_year
            // 
            this.btn_year.Name = "btn_year";
            this.btn_year.Text = "Jahr";
            this.btn_year.Click += this.BtnYearClick;
            // 
            // btn_timeline
            // 
            this.btn_timeline.Name = "btn_timeline";
            this.btn_timeline.Text = "Zeitstrahl";
            this.btn_timeline.Click += this.BtnTimelineClick;
            // 
            // expandablePanel1
            // 
            this.expandablePanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.expandablePanel1.CanvasColor = SystemColors.Control;
            this.expandablePanel1.ColorSchemeStyle = eDotNetBarStyle.Office2010;
            this.expandablePanel1.Controls.Add(this.buttonX_alle_auswaehlen);
            this.expandablePanel1.Controls.Add(this.checkBoxX_singlecalendar);
            this.expandablePanel1.Controls.Add(this.listViewEx_calendar);
            this.expandablePanel1.Controls.Add(this.monthCalendarAdv1);
            this.expandablePanel1.Location = new Point(3, 0);
            this.expandablePanel1.Name = "expandablePanel1";
            this.expandablePanel1.Size = new Size(204, 463);
            this.expandablePanel1.Style.Alignment = StringAlignment.Center;
            this.expandablePanel1.Style.BackColor1.ColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.expandablePanel1.Style.Border = eBorderType.SingleLine;
            this.expandablePanel1.Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
            this.expandablePanel1.Style.GradientAngle = 90;
            this.expandablePanel1.TabIndex = 11;
            this.expandablePanel1.TitleStyle.Alignment = StringAlignment.Center;
            this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = eColorSchemePart.ItemPressedBackground;
            this.expandablePanel1.TitleStyle.Border = eBorderType.Rounded;
            this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = eColorSchemePart.ItemPressedText;
            this.expandablePanel1.TitleStyle.GradientAngle = 90;
            this.expandablePanel1.TitleText = "Kalender";
            // 
            // buttonX_alle_auswaehlen
            // 
            this.buttonX_alle_auswaehlen.AccessibleRole = AccessibleRole.PushButton;
            this.buttonX_alle_auswaehlen.ColorTable = eButtonColor.BlueWithBackground;
            this.buttonX_alle_auswaehlen.Location = new Point(56, 409);
            this.buttonX_alle_auswaehlen.Name = "buttonX_alle_auswaehlen";
            this.buttonX_alle_auswaehlen.Size = new Size(88, 23);
            this.buttonX_alle_auswaehlen.Style = eDotNetBarStyle.VS2005;
            this.buttonX_alle_auswaehlen.TabIndex = 10;
            this.buttonX_alle_auswaehlen.Text = "Alle auswählen";
            this.buttonX_alle_auswaehlen.Click += this.ButtonXAlleAuswaehlenClick;
            // 
            // checkBoxX_singlecalendar
            // 
            this.checkBoxX_singlecalendar.BackgroundStyle.CornerType = eCornerType.Square;
            this.checkBoxX_singlecalendar.Checked = true;
            this.checkBoxX_singlecalendar.CheckState = CheckState.Checked;
            this.checkBoxX_singlecalendar.CheckValue = "Y";
            this.checkBoxX_singlecalendar.Location = new Point(4, 434);
            this.checkBoxX_singlecalendar.Name = "checkBoxX_singlecalendar";
            this.checkBoxX_singlecalendar.Size = new Size(193, 23);
            this.checkBoxX_singlecalendar.Style = eDotNetBarStyle.VS2005;
            this.checkBoxX_singlecalendar.TabIndex = 9;
            this.checkBoxX_singlecalendar.Text = "Alle Termine in einem Kalender";
            this.checkBoxX_singlecalendar.CheckedChanged += this.CheckBoxXSinglecalendarCheckedChanged;
            // 
            // listViewEx_calendar
            // 
            this.listViewEx_calendar.BackColor = Color.White;
            this.listViewEx_calendar.Border.Class = "ListViewBorder";
            this.listViewEx_calendar.Border.CornerType = eCornerType.Square;
            this.listViewEx_calendar.CheckBoxes = true;
            this.listViewEx_calendar.Columns.AddRange(new[] { this.columnHeaderFarbe, this.columnHeader });
            this.listViewEx_calendar.ForeColor = Color.Black;
            this.listViewEx_calendar.Location = new Point(3, 214);
            this.listViewEx_calendar.Name = "listViewEx_calendar";
            this.listViewEx_calendar.Size = new Size(193, 189);
            this.listViewEx_calendar.TabIndex = 8;
            this.listViewEx_calendar.UseCompatibleStateImageBehavior = false;
            this.listViewEx_calendar.View = View.Details;
            this.listViewEx_calendar.ItemChecked += this.ListViewExCalendarItemChecked;
            // 
            // columnHeaderFarbe
            // 
            this.columnHeaderFarbe.Text = "Farbe";
            this.columnHeaderFarbe.Width = 40;
            // 
            // columnHeader
            // 
            this.columnHeader.Text = "Name";
            this.columnHeader.Width = 150;
            // 
            // monthCalendarAdv1
            // 
            this.monthCalendarAdv1.AnnuallyMarkedDates = new DateTime[0];
            this.monthCalendarAdv1.AutoSize = true;
            this.monthCalendarAdv1.BackgroundStyle.BackColor = SystemColors.Window;
            this.monthCalendarAdv1.BackgroundStyle.BorderBottom = eStyleBorderType.Solid;
            this.monthCalendarAdv1.BackgroundStyle.BorderBottomWidth = 1;
            this.monthCalendarAdv1.BackgroundStyle.BorderColorSchemePart = eColorSchemePart.BarDockedBorder;
            this.monthCalendarAdv1.BackgroundStyle.BorderLeft = eStyleBorderType.Solid;
            this.monthCalendarAdv1.BackgroundStyle.BorderLeftWidth = 1;
            this.monthCalendarAdv1.BackgroundStyle.BorderRight = eStyleBorderType.Solid;
            this.monthCalendarAdv1.BackgroundStyle.BorderRightWidth = 1;
            this.monthCalendarAdv1.BackgroundStyle.BorderTop = eStyleBorderType.Solid;
            this.monthCalendarAdv1.BackgroundStyle.BorderTopWidth = 1;
            this.monthCalendarAdv1.BackgroundStyle.CornerType = eCornerType.Square;
            this.monthCalendarAdv1.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            this.monthCalendarAdv1.ContainerControlProcessDialogKey = true;
            this.monthCalendarAdv1.DisplayMonth = new DateTime(2012, 1, 1, 0, 0, 0, 0);
            this.monthCalendarAdv1.FirstDayOfWeek = DayOfWeek.Monday;
            this.monthCalendarAdv1.Location = new Point(3, 37);
            this.monthCalendarAdv1.MarkedDates = new DateTime[0];
            this.monthCalendarAdv1.MonthlyMarkedDates = new DateTime[0];
            this.monthCalendarAdv1.Name = "monthCalendarAdv1";
            this.monthCalendarAdv1.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.monthCalendarAdv1.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.monthCalendarAdv1.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.monthCalendarAdv1.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            this.monthCalendarAdv1.ShowWeekNumbers = true;
            this.monthCalendarAdv1.Size = new Size(194, 161);
            this.monthCalendarAdv1.TabIndex = 6;
            this.monthCalendarAdv1.Text = "monthCalendarAdv1";
            this.monthCalendarAdv1.TodayButtonVisible = true;
            this.monthCalendarAdv1.WeeklyMarkedDays = new DayOfWeek[0];
            this.monthCalendarAdv1.WeekOfYearRule = CalendarWeekRule.FirstFourDayWeek;
            this.monthCalendarAdv1.ItemClick += this.MonthCalendarAdv1ItemClick;
            // 
            // imageList_calendarView
            // 
            this.imageList_calendarView.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList_calendarView.ImageStream")));
            this.imageList_calendarView.TransparentColor = Color.Transparent;
            this.imageList_calendarView.Images.SetKeyName(0, "alarm");
            this.imageList_calendarView.Images.SetKeyName(1, "holiday");
            // 
            // AppointmentCalendarPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.expandablePanel1);
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.dateNavigator1);
            this.Controls.Add(this.calendarView1);
            this.Name = "AppointmentCalendarPanel";
            this.Size = new Size(812, 463);
            ((ISupportInitialize)(this.bar1)).EndInit();
            this.expandablePanel1.ResumeLayout(false);
            this.expandablePanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
