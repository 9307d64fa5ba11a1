/*
 * Loads and stores SyncTimerData as XML and computes its next automatic sync time. The reader
 * consumes child elements up to the end tag of the runtime type name, then calls initNextAutoSync
 * so NextAutoSync matches the loaded settings. The writer emits SyncTime or SyncIntervall only
 * when background sync is on. Reading either element sets its Is flag, so the chosen mode survives
 * a round trip.
 */
using System;
using System.Globalization;
using System.Xml;

namespace DeskConnect.synctimer
{
	/// <summary>
	/// Summary description for SyncTimerDataHelper.
	/// </summary>
	class SyncTimerDataHelper
	{
		/// <summary>
		/// Time-of-day sync wins over interval sync. Example: with SyncTime 14:30, at 10:00 the
		/// result is today 14:30; at 15:00 today 14:30 has passed, so it becomes tomorrow 14:30.
		/// With interval 15 at 10:00 the result is 10:15. With background sync off it is MinValue;
		/// with it on but neither mode set, NextAutoSync is left unchanged.
		/// </summary>
		public static void initNextAutoSync(SyncTimerData data)
		{
			if (data.IsBackgroundSync)
			{
				if (data.IsSyncTime)
				{
					data.NextAutoSync = DateTime.Now.Date.Add(data.SyncTime.TimeOfDay);
					if (data.NextAutoSync < DateTime.Now)
						data.NextAutoSync = data.NextAutoSync.AddDays(1);
				}
				else if (data.IsSyncIntervall)
				{
					data.NextAutoSync = DateTime.Now.AddMinutes(data.SyncIntervall);
				}
			}
			else
			{
				data.NextAutoSync = DateTime.MinValue;
			}
		}

		public static void ReadFromXML(SyncTimerData data, XmlTextReader xmlreader)
		{
			if (xmlreader.Name == data.GetType().Name)
			{
				while (xmlreader.Read())
				{
					if (xmlreader.NodeType == XmlNodeType.Element)
					{
						if (xmlreader.Name == "SyncOnStartup")
						{
							bool active = false;
							bool.TryParse(xmlreader.ReadString(), out active);
							data.IsSyncOnStartup = active;
						}
						else if (xmlreader.Name == "BackgroundSync")
						{
							bool active = false;
							bool.TryParse(xmlreader.ReadString(), out active);
							data.IsBackgroundSync = active;
						}
						else if (xmlreader.Name == "SyncTime")
						{
							// The element's presence alone turns time mode on, before its text is
							// parsed.
							data.IsSyncTime = true;
							// WriteToXML uses the invariant culture; text that it does not parse
							// comes from a file written in the current culture. DateTime.Parse
							// throws on bad text.
							string time = xmlreader.ReadString();
							DateTime synctime;
							// Only TimeOfDay is used later by initNextAutoSync, so the date part
							// of the parsed value does not matter.
							data.SyncTime = DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out synctime) ? synctime : DateTime.Parse(time);
						}
						else if (xmlreader.Name == "SyncDeskTimerChange")
						{
							bool active = false;
							bool.TryParse(xmlreader.ReadString(), out active);
							data.IsDTUpdateSync = active;
						}
						else if (xmlreader.Name == "SyncIntervall")
						{
							// As with SyncTime, the element's presence selects interval mode.
							data.IsSyncIntervall = true;
							int minute;
							// A missing or bad value gives the default of 5 minutes (the startup
							// value below: 1 day).
							if (!int.TryParse(xmlreader.ReadString(), out minute))
								minute = 5;
							data.SyncIntervall = minute;
						}
						else if (xmlreader.Name == "SyncIntervallStartup")
						{
							int minute;
							// A missing or bad startup value becomes 1.
							if (!int.TryParse(xmlreader.ReadString(), out minute))
								minute = 1;
							data.SyncIntervallStartup = minute;
						}
						else if (xmlreader.Name == "DefaultSync")
						{
							bool active = false;
							bool.TryParse(xmlreader.ReadString(), out active);
							data.IsDefaultSync = active;
						}
					}
					else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == data.GetType().Name)
					{
						break;
					}
				}
				// Runs after the whole element is read, so the computation sees every flag
				// regardless of child order.
				initNextAutoSync(data);
			}
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", which the reader's case-insensitive bool.TryParse
		/// accepts. If both time and interval are set, only SyncTime is written, so interval mode
		/// is off after reloading.
		/// </summary>
		internal static void WriteToXML(SyncTimerData value, XmlTextWriter xmlwriter)
		{
			xmlwriter.WriteStartElement(value.GetType().Name);
			xmlwriter.WriteElementString("SyncOnStartup", value.IsSyncOnStartup.ToString());
			xmlwriter.WriteElementString("SyncIntervallStartup", value.SyncIntervallStartup.ToString());
			xmlwriter.WriteElementString("BackgroundSync", value.IsBackgroundSync.ToString());
			xmlwriter.WriteElementString("SyncDeskTimerChange", value.IsDTUpdateSync.ToString());
			xmlwriter.WriteElementString("DefaultSync", value.IsDefaultSync.ToString());
			if (value.IsBackgroundSync)
			{
				if (value.IsSyncTime)
				{
					xmlwriter.WriteElementString("SyncTime", value.SyncTime.ToString(CultureInfo.InvariantCulture));
				}
				else if (value.IsSyncIntervall)
				{
					xmlwriter.WriteElementString("SyncIntervall", value.SyncIntervall.ToString());
				}
			}
			xmlwriter.WriteEndElement();
		}
	}
}
