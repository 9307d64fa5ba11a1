using System;
using System.Globalization;

namespace DeskTimer.net.helper
{
	/// <summary>
	/// Stellt Methoden zur Verfügung um Datumsberechnungen durchzuführen.
	/// </summary>
	public class DateTimeHelper
	{			
		/// <summary>
		/// Gibt die Anzahl der Jahre, Monate, Tage oder kompletten Monaten zwischen zwei Daten zurück.
		/// </summary>
		/// <param name="datumStart">Das erste Datum.</param>
		/// <param name="datumEnde">Das zweite Datum.</param>
		/// <param name="Art">Die Art der Differenz.</param>
		/// <returns>-1 bei ungültigen Daten, die Diferenz als vorzeichenbehaftete Ganzzahl ansonsten.</returns>
		/// <remarks>
		/// Nach: http://www.netzwelt.de/forum/faq/40044-datumsberechungen-csharp.html
		/// </remarks>
		public static double DateDiff( DateTime datumStart, DateTime datumEnde, DiffType Art ) 
		{
			// Seconds, days and weeks return fractional values straight from TimeSpan. Month and
			// year modes truncate toward incomplete periods.
			double diff=-1.0;
			switch (Art) 
			{
				case DiffType.Sekunden:
					return (datumEnde-datumStart).TotalSeconds;
				case DiffType.Tage:
					return (datumEnde-datumStart).TotalDays;
				case DiffType.Wochen:
					return (datumEnde-datumStart).TotalDays/7;
				case DiffType.Monate:
					{
						int nYear  = datumEnde.Year - datumStart.Year;
						int nMonth = datumEnde.Month - datumStart.Month;
						nMonth += nYear*12;
						// nMonth is the total month difference. The day checks below take off a
						// month that is not complete in the direction of travel.
						if(nMonth==0 && nYear>0)
						{
							int nDay=datumEnde.Day-datumStart.Day;
							if(nDay<0) nMonth--;
						}
						else if(nMonth==0 && nYear<0) 
						{
							int nDay=datumStart.Day-datumEnde.Day;
							if(nDay<0) nMonth++;
						}
						else if(nMonth>0) 
						{
							int nDay=datumEnde.Day-datumStart.Day;
							if(nDay<0) nMonth--;
						}
						else if(nMonth<0) 
						{
							int nDay=datumStart.Day-datumEnde.Day;
							if(nDay<0) nMonth++;
						}
						diff=nMonth;
						break;
					}
				case DiffType.MonateIntervall:
					{
						int nYear = datumEnde.Year - datumStart.Year;
						int nMonth = datumEnde.Month - datumStart.Month;
						nMonth += nYear*12;
						diff = nMonth;
						break;
					}
				case DiffType.Jahre:
					{
						int nYear = datumEnde.Year-datumStart.Year;
						// A year counts only once the end month and day have reached the start
						// month and day, so 15 March to 14 March of the next year gives 0.
						if(nYear>0) 
						{
							int nMonth=datumEnde.Month-datumStart.Month;
							if(nMonth==0)
							{
								int nDay=datumEnde.Day-datumStart.Day;
								if(nDay<0) nYear--;
							}
							else if(nMonth<0) nYear--;
						}
						else if(nYear<0) 
						{
							int nMonth=datumStart.Month-datumEnde.Month;
							if(nMonth==0) 
							{
								int nDay=datumStart.Day-datumEnde.Day;
								if(nDay<0) nYear++;
							}
							else if(nMonth<0) nYear++;
						}
						diff=nYear;
						break;
					}							
			}	
			return diff;
		}

		/// <summary>
		/// Bestimme Kalenderwoche
		/// </summary>
		/// <param name="date">Zu bestimmendes Datum</param>
		/// <returns>Kalenderwoche zu gegebenem Datum</returns>
		public static int GetCalendarWeek(DateTime date)
		{
			var cultureInfo = CultureInfo.CurrentCulture;
			var dateTimeFormatInfo = cultureInfo.DateTimeFormat;
			var calendar = cultureInfo.Calendar;

			var calendarWeek = calendar.GetWeekOfYear(date, dateTimeFormatInfo.CalendarWeekRule, dateTimeFormatInfo.FirstDayOfWeek);
			// Weeks 53 and above are checked against the date seven days later. If that date is
			// week 2, this date is reported as week 1 of the next year.
			if (calendarWeek > 52)
			{
				date = date.AddDays(7);
				int calendarWeek2 = calendar.GetWeekOfYear(date, dateTimeFormatInfo.CalendarWeekRule, dateTimeFormatInfo.FirstDayOfWeek);
				if (calendarWeek2==2)
				{
					calendarWeek = 1;
				}
			}
			return calendarWeek;
		}

		public static string GetSternzeichen(DateTime dateTime)
		{
			// The boundary table is built once, using the year of the first call. Later calls map
			// their month and day onto that year.
			if (_sternzeichen == null)
			{
				_sternzeichen = new DateTime[13];
				_sternzeichenName = new string[13];

				_sternzeichenName[0] = "Steinbock";
				_sternzeichen[0] = new DateTime(dateTime.Year, 01, 21);

				_sternzeichenName[1] = "Wassermann";
				_sternzeichen[1] = new DateTime(dateTime.Year, 02, 20);

				_sternzeichenName[2] = "Fische";
				_sternzeichen[2] = new DateTime(dateTime.Year, 3, 21);

				_sternzeichenName[3] = "Widder";
				_sternzeichen[3] = new DateTime(dateTime.Year, 4, 21);

				_sternzeichenName[4] = "Stier";
				_sternzeichen[4] = new DateTime(dateTime.Year, 5, 21);

				_sternzeichenName[5] = "Zwilling";
				_sternzeichen[5] = new DateTime(dateTime.Year, 6, 22);

				_sternzeichenName[6] = "Krebs";
				_sternzeichen[6] = new DateTime(dateTime.Year, 7, 23);

				_sternzeichenName[7] = "Löwe";
				_sternzeichen[7] = new DateTime(dateTime.Year, 8, 24);

				_sternzeichenName[8] = "Jungfrau";
				_sternzeichen[8] = new DateTime(dateTime.Year, 9, 24);

				_sternzeichenName[9] = "Waage";
				_sternzeichen[9] = new DateTime(dateTime.Year, 10, 24);

				_sternzeichenName[10] = "Skorpion";
				_sternzeichen[10] = new DateTime(dateTime.Year, 11, 23);

				_sternzeichenName[11] = "Schütze";
				_sternzeichen[11] = new DateTime(dateTime.Year, 12, 22);

				_sternzeichenName[12] = "Steinbock";
				_sternzeichen[12] = DateTime.MinValue;
			}

			int year = _sternzeichen[0].Year;
			// Day is clamped to the month length of the cached year, so 29 February becomes 28
			// February when that year is not a leap year.
			var comparer = new DateTime(year, dateTime.Month, Math.Min(dateTime.Day, DateTime.DaysInMonth(year, dateTime.Month)));
			// Returns the first sign whose start date lies after the given day; days after 22
			// December fall through to the final Capricorn entry.
			for (int i=0; i<12; i++)
			{
				if (DateTime.Compare(_sternzeichen[i], comparer) > 0)
				{
					return _sternzeichenName[i];
				}
			}
			return _sternzeichenName[12];
		}

        #region Enums and static Elements
        /// <summary> 
        /// Die verfügbaren Arten für das Berechnen von Diffenzen.
		/// </summary>
		public enum DiffType 
		{
            /// <summary>
            /// Differenz wird in Jahren angegeben.
            /// </summary>
            Jahre = 1,
            /// <summary>
            /// Differenz wird in kompletten Monaten angegeben.
            /// </summary>
            Monate = 2,
            /// <summary>
            /// Differenz wird in Tage angegeben.
            /// </summary>
            Tage = 4,
            /// <summary>
            /// Differenz wird in kompletten Sekunden angegeben.
            /// </summary>
            Sekunden = 64,
            /// <summary>
            /// Differenz wird in Wochen angegeben.
            /// </summary>
            Wochen = 8,
            /// <summary>
            /// Differenz wird in Monaten angegeben.
            /// </summary>
            MonateIntervall = 16
        }

		private static DateTime[] _sternzeichen;
		private static string[] _sternzeichenName;
        #endregion
    }
}
