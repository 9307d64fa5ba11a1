/*
 * Computes sunrise and sunset for a date and position with a low-precision solar formula, filling
 * both public fields in the constructor. Times are built as hours after midnight of the date, then
 * converted with ToLocalTime, which treats these unspecified-kind values as UTC.
 */
using System;

namespace DeskTimer.net.helper.astrononmy
{
	public class Sun
	{
		public DateTime Sunrise;
		public DateTime Sunset;

		public Sun(double latitude, double longtitude, DateTime date)
		{
			int year = date.Year;
			int month = date.Month;
			int day = date.Day;

			double Latitude = latitude;
			double Longtitude = longtitude;
			DateTime currentDate = DateTime.Now;

			//Rechenvorbereitungen
			const double GRAD_PRO_RADIANT = 57.29577951308232;
            Latitude = 0.017453292519943295 * Latitude;				//Breitengrad;
			
			//Tag im Jahr
			int n = 275*month/9 - 2*((month+9)/12) + day - 30;

			//Sonnenanomalie
			double M = 4.8771 + 0.0172 * (n+0.5-Longtitude/360);

			//Mittelpunktsgleichung
			double C = 0.03342 * Math.Sin(M+1.345);

			//Rektaszension
			double RA = GRAD_PRO_RADIANT * (Math.Atan(Math.Tan(M+C)) - Math.Atan(0.9175 * Math.Tan(M+C)) - C);

			//Deklination
			double SD = 0.3978 * Math.Sin(M+C);

			//Nebenrechnung
			double tempMult = Math.Sqrt(1-SD*SD);
			// Latitude is in radians here; SD is the sine and tempMult the cosine of the
			// declination. Values outside [-1, 1] go to the else branch.
			double Cos_Declination=(SD*Math.Sin(Latitude)+0.0145)/(Math.Cos(Latitude)*tempMult);

			//Berechnen
			if(Math.Abs(Cos_Declination) <=1)
			{
				//Sonnenaufgang und -untergang berechnen
				double T = GRAD_PRO_RADIANT*Math.Atan(Cos_Declination / Math.Sqrt(1-Cos_Declination*Cos_Declination));
				// T is the arcsine of Cos_Declination in degrees. Dividing degrees by 15 gives
				// hours, and hour and minute are truncated, so 6.75 becomes 6:45.
				double SAufgangU = 6 - (Longtitude+RA+T)/15;
				int hourOfSAufgangU = (int) SAufgangU;
				int minuteOfSAufgangU = (int) ( (SAufgangU-hourOfSAufgangU) * 60);
				Sunrise = new DateTime(year, month, day).AddHours(hourOfSAufgangU).AddMinutes(minuteOfSAufgangU);

				double SUntergangU = 18 - (Longtitude+RA-T)/15;
				int hourOfSUntergU = (int) SUntergangU;
				int minuteOfSUntergU = (int) ( (SUntergangU-hourOfSUntergU) * 60);
				Sunset = new DateTime(year, month, day).AddHours(hourOfSUntergU).AddMinutes(minuteOfSUntergU);
			}
			else 
			{
				// These cases ignore the date and use the current time shifted by a year instead.
				if(Cos_Declination > 1)
				{
					Sunset = new DateTime( currentDate.Year+1, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second);
					Sunrise = new DateTime( currentDate.Year-1, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second).AddMinutes(-1);
				}
				if(Cos_Declination < -1)
				{
					Sunrise = new DateTime( currentDate.Year+1, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second);
					Sunset = new DateTime( currentDate.Year+1, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second);
				}
			}
			Sunrise = Sunrise.ToLocalTime();
			Sunset = Sunset.ToLocalTime();
		}
	}
}
