/*
 * Derives the moon's phase and age for a date from a day count, and draws a shaded moon disc. The
 * constructor sets Phase, then calls CalcMoonAge, which fills _ip and _ag through JulianDate.
 * NextMoon, Ip, MoonAge and the drawing code read those two fields. DrawMoon builds a mask from
 * _ip and uses it as the alpha channel of a supplied picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
 
namespace DeskTimer.net.helper.astrononmy {
	public class Moon {
		private const double SynodischerMonat = 29.530588853; // lenght of month
		public MoonPhases Phase;

		#region Interfaces
		public Moon(DateTime date) {
			_year = date.Year;
			_month = date.Month;
			_day = date.Day;

			// The year is shifted to start in March, so the leap day falls at its end: January
			// gives b = year - 1 and b2 = 10, while March gives b = year and b2 = 0.
			int b = _year - (12 - _month) / 10;
			int b2 = _month + 9;
			if (b2 >= 12) {
				b2 -= 12;
			}

			int c = (int)(365.25 * (b + 4712));
			int d = (int)((30.6 * b2) + 0.5);
			int e = (int)((((b / 100) + 49) * 0.75) - 38);
			int jd = c + d + _day + 59;

			if (jd > 2299160) {
				jd -= e;
			}

			double IP = (jd - 2451550.1) / SynodischerMonat;
			IP -= (int) IP;
			if(IP < 0) {
				IP++;
			}
			double i = IP * 29.53;

			this.CalcMoonAge();

			// IP is the cycle fraction in [0, 1) and i its age in days. The bounds are odd
			// sixteenths of the synodic month (about 1.846 days), so each of the eight phases
			// spans about 3.69 days, and new moon wraps around both ends.
			if (i > 27.6849270496875 || i <= 1.8456618033125) {
				Phase = MoonPhases.Neumond;
			} else if (i > 1.8456618033125 && i <= 5.5369854099375) {
				Phase = MoonPhases.ZunehmenderMond;
			} else if (i > 5.5369854099375 && i <= 9.2283090165625) {
				Phase = MoonPhases.ErstesViertel;
			} else if (i > 9.2283090165625 && i <= 12.9196326231875) {
				Phase = MoonPhases.ZunehmendeHalbmondphase;
			} else if (i > 12.9196326231875 && i <= 16.6109562298125) {
				Phase = MoonPhases.Vollmond;
			} else if (i > 16.6109562298125 && i <= 20.3022798364375) {
				Phase = MoonPhases.AbnehmndeHalbmondphase;
			} else if (i > 20.3022798364375 && i <= 23.9936034430625) {
				Phase = MoonPhases.LetztesViertel;
			} else if (i > 23.9936034430625 && i <= 27.6849270496875) {
				Phase = MoonPhases.AbnehmenderMond;
			} else {
				Phase = MoonPhases.Vollmond;
			}
		}

		/// <summary>
		/// Adds the gap between the target age (a half, a quarter or three quarters of the month,
		/// or a full month) and MoonAge to the date at midnight. The gap is negative once MoonAge
		/// is past the target: MoonAge 20 with Vollmond gives the date minus about 5.23 days. Any
		/// other phase returns the date itself.
		/// </summary>
		public DateTime NextMoon(MoonPhases phase) {
			switch (phase) {
				case MoonPhases.Neumond:
					return new DateTime(_year, _month, _day).AddDays(SynodischerMonat - this.MoonAge);
				case MoonPhases.Vollmond:
					return new DateTime(_year, _month, _day).AddDays(14.7652944265 - this.MoonAge);
				case MoonPhases.ErstesViertel:
					return new DateTime(_year, _month, _day).AddDays(7.38264721325 - this.MoonAge);
				case MoonPhases.LetztesViertel:
					return new DateTime(_year, _month, _day).AddDays(22.14794163975 - this.MoonAge);
			}
			return new DateTime(_year, _month, _day);
		}

		/// <summary>
		/// Computes an integer day count. For 1 January 2000: b = 1999, b2 = 10, c = 2451192, d =
		/// 306 and e = 13, giving 2451558 - 13 = 2451545. Counts above 2299160 get the century
		/// correction e subtracted.
		/// </summary>
		public int JulianDate() {
			int day = _day;
			int month = _month;
			int year = _year;

			int b = year - (12 - month) / 10;
			int b2 = month + 9;
			if (b2 >= 12) {
				b2 -= 12;
			}

			int c = (int)(365.25 * (b + 4712));
			int d = (int)(30.6001 * b2 + 0.5);
			int e = (int)((((b / 100) + 49) * 0.75) - 38);
			int jd = c + d + day + 59;

			if (jd > 2299160) {
				jd -= e;
			}
			return jd;
		}

		public double MoonAge {
			get { return _ag; }
		}

		public double Ip {
			get { return _ip; }
		}

		#endregion

		#region Implementation of the methods
		private readonly int _year;
		private readonly int _month;
		private readonly int _day;
		private double _ag;
		private double _ip;

		/// <summary>
		/// _ag is half a synodic month away from _ip's position, so _ip near 0 means an age near 15
		/// days. Flooring and adding 1 makes the age whole: _ip = 0.25 gives 7.38 + 14.77 = 22.15,
		/// which is stored as 23.
		/// </summary>
		private void CalcMoonAge() {
			int t1=this.JulianDate();
			_ip = (t1 + 4.867) / SynodischerMonat;
			_ip -= Math.Floor(_ip);

			if (_ip < 0.5) {
				_ag = (_ip * SynodischerMonat) + 14.7652944265;
			}
			else {
				_ag = (_ip * SynodischerMonat) - 14.7652944265;
			}
			_ag = Math.Floor(_ag) + 1;
		}

		/// <summary>
		/// Draws a bitmap of width*2 by height*2 at the given position. Its colour comes from mond,
		/// scaled into a square of width*2 on each side. Its alpha comes from the mask's first
		/// byte, blended with the neighbouring pixels.
		/// </summary>
		public void DrawMoon(Moon moon, Graphics graphics, int xposition, int yposition, int width, int height, Bitmap mond) {
			var m = CreateMondMaske(width, height);
			var r = new Rectangle(0, 0, width*2, height*2);
			BitmapData maskenData = m.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			var b = new Bitmap(width*2, height*2, PixelFormat.Format32bppPArgb);
			Graphics g = Graphics.FromImage(b);
			g.DrawImage(mond, new Rectangle(0, 0, width*2, width*2), 0, 0, mond.Width, mond.Height, GraphicsUnit.Pixel);
			BitmapData dataImg = b.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

			var f = new Bitmap(width*2, height*2, PixelFormat.Format32bppPArgb);
			BitmapData dataResult = f.LockBits(r, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Color.FromArgb(0, 0, 0, 0);

			for (int y = 0; y < height * 2; y++) {
				unsafe {
					var pMaske = (byte*)maskenData.Scan0 + y * maskenData.Stride;
					var pImg = (byte*)dataImg.Scan0 + y * dataImg.Stride;
					var pResult = (byte*)dataResult.Scan0 + y * dataResult.Stride;

					// In this 32 bpp layout, bytes 0 to 2 of a pixel are blue, green and red, and
					// byte 3 is alpha.
					for (int x = 0; x < width * 2; x++) {
						*(pResult + 4 * x) = *(pImg + 4 * x);
						*(pResult + 4*x + 1) = *(pImg + 4*x + 1);
						*(pResult + 4*x + 2) = *(pImg + 4*x + 2);
						int alpha;

						if (x == 0) {
							alpha = *(pMaske + 4*x) +
									  *(pMaske + 4*x + 4); //Pixel Right
						}
						else if (x + 1 == width * 2) {
							alpha = *(pMaske + 4*x) +
									  *(pMaske + 4*x - 4);											  //Pixel Left
						}
						else {
							alpha = *(pMaske + 4*x) +
									  *(pMaske + 4*x - 4) + //Pixel Left
									  *(pMaske + 4*x + 4); //Pixel Right
						}
						// The sum of up to five mask samples is always divided by 5, so border
						// pixels, which have three or four samples, come out more transparent.
						if (y == 0) {
							alpha += *(pMaske + 4 * x + maskenData.Stride); //Pixel Up
						}
						else if (y + 1 == height * 2) {
							alpha += *(pMaske + 4 * x - maskenData.Stride);										//Pixel Down
						}
						else {
							alpha += (*(pMaske + 4 * x + maskenData.Stride) + //Pixel Up
									  *(pMaske + 4 * x - maskenData.Stride)); //Pixel Down
						}
						*(pResult + 4*x + 3) = (byte) (alpha/5);
					}
				}
			}

			m.UnlockBits(maskenData);
			b.UnlockBits(dataImg);
			f.UnlockBits(dataResult);
			graphics.DrawImage(f, new Point(xposition, yposition));
			g.Dispose();
			m.Dispose();
			b.Dispose();
			f.Dispose();
		}

		/// <summary>
		/// Draws a disc of radius width, centred on a bitmap twice that size, one pair of rows
		/// above and below the centre at a time. Each row gets a dark full chord and then a white
		/// span set by _ip.
		/// </summary>
		private Bitmap CreateMondMaske(int width, int height) {
			var b = new Bitmap(width * 2, height * 2, PixelFormat.Format32bppPArgb);
			Graphics g = Graphics.FromImage(b);
			double j = (double) width/(double) height;
			double f = _ip; //Moonfase
			var DUNKEL = new Pen(Color.FromArgb(255, 25, 25, 25));
			var HELL = new Pen(Color.White);
			int x = width;
			int y = height;
			int invert = 0;

			double i = 0;
			while (i <= width) {
				var j1 = (int)Math.Sqrt(width * width - i*i);
				//RING 
				var p1 = new Point(x - j1, y + invert);
				var p2 = new Point(j1 + x, y + invert);
				var p3 = new Point(x - j1, y - invert);
				var p4 = new Point(j1 + x, y - invert);
				g.DrawLine(DUNKEL, p1, p2);
				g.DrawLine(DUNKEL, p3, p4);

				//Moon
				int f2 = 2*j1;
				int t1, t2;
				// Below 0.5 the lit span runs from the left edge to j1(1 - 4f); at or above 0.5 it
				// runs from the right edge to j1(3 - 4f). With j1 = 100 and f = 0.25, t2 = 200 -
				// 100 - 100 = 0, which lights the left half.
				if (f < 0.5) {
					t1 = -j1;
					t2 = (int) (f2 - 2*f*f2 - j1);
				}
				else {
					t1 = j1;
					t2 = (int) (j1 - 2*f*f2 + f2);
				}

				var p5 = new Point(t1 + x, y - invert);
				var p6 = new Point(t2 + x, y - invert);
				var p7 = new Point(t1 + x, y + invert);
				var p8 = new Point(t2 + x, y + invert);
				g.DrawLine(HELL, p5, p6);
				g.DrawLine(HELL, p7, p8);

				i += j;
				invert++;
			}

			DUNKEL.Dispose();
			HELL.Dispose();
			g.Dispose();
			return b;
		}

		#endregion
	}
}
