using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Text;

namespace  Termine.Termine
{
	/// <summary>
	/// XML Serializer für Desk-Timer Termine
	/// </summary>
	public class DeskTimerXmlSerializer : ITerminSerializer
	{

		#region ITerminSerializer Member

		/// <summary>
		/// Liest die Termine aus einem Stream ein
		/// </summary>
		/// <param name="inputstream">Stream, aus dem die Termindatei geladen werden soll</param>
		/// <param name="terminContainer">Terminstruktur</param>
		/// <param name="kategoriecontainer">Kategoriestruktur</param>
		/// <returns>false: kein Fehler, true: fehler beim laden</returns>
		public bool ReadTermine(Stream inputstream, TerminContainer terminContainer, KategorieContainer kategoriecontainer)
		{
			XmlTextReader xmlreader = new XmlTextReader(inputstream);
			// A null resolver stops external entities and DTD references in the file from being
			// fetched.
			xmlreader.XmlResolver = null;
			bool rootread=true;

            
			// main xml-loop
			while (xmlreader.Read())
			{
				// We are only interested on nodes (not CData or comments)
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					// The first element has to be the DeskTimer root. Any other root aborts
					// loading with an exception before any appointment is added.
					if (rootread) {
						// prüfe ob die Datei ein DeskTimer Termindatei ist,
						if (xmlreader.Name=="DeskTimer")
							rootread=false;
						else
							throw (new Exception("Dies ist keine gültige Desk-Timer Termindatei"));
					}
					else
					{
						TerminStruct trm;

						// Each appointment kind reads its child elements until its own end tag and
						// adds the appointment only after that. An unknown element name at this
						// level is skipped together with its children, because the outer loop just
						// keeps reading.
						if (xmlreader.Name=="einmalig")
						{
							#region einmaliger Termin einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=1;

							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else
										ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer);
								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="einmalig")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						} 
						else if (xmlreader.Name=="woechentlich") 
						{
							#region wöchentlicher Termin einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=5;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
                                    else if (xmlreader.Name == "Wochentage")
										ParseXmlWochentage(xmlreader, trm);
									else if (xmlreader.Name == "Ausnahmenliste")
										ParseXmlAusnahmenliste(xmlreader, trm);
									else
										ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer);

								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="woechentlich")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						}
						else if (xmlreader.Name=="taeglich") 
						{
							#region täglicher Termin einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=6;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else if (xmlreader.Name=="Ausnahmenliste")
										ParseXmlAusnahmenliste(xmlreader, trm);
									else
										ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer);

								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="taeglich")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						}
						else if (xmlreader.Name=="monatlich") 
						{
							#region monatlicher Termin einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=3;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else if (xmlreader.Name=="Ausnahmenliste")
										ParseXmlAusnahmenliste(xmlreader, trm);
									else if (!ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer))
									{
                                        if (xmlreader.Name=="Wochentag")
										{
											// Only Wochentag and Wochennummer select the special
											// weekday rule. Occurence.Type stays 3 here even
											// though the writer emits type 4 under the same
											// "monatlich" element.
											if (xmlreader.MoveToContent()!=XmlNodeType.None)
											{
												string val = xmlreader.ReadString();
												if (val=="So") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Sunday;
												else if (val=="Mo") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Monday;
												else if (val=="Di") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Tuesday;
												else if (val=="Mi") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Wednesday;
												else if (val=="Do") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Thursday;
												else if (val=="Fr") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Friday;
												else if (val=="Sa") trm.Occurence.MonatSpecialWochentag=DayOfWeek.Saturday;			
											}
										}
										else if (xmlreader.Name=="Wochennummer")
										{
											if (xmlreader.MoveToContent()!=XmlNodeType.None)
											{
												string val = xmlreader.ReadString();
												if (val=="erste") trm.Occurence.MonatSpecialWochennummer=1;
												else if (val=="zweite") trm.Occurence.MonatSpecialWochennummer=2;
												else if (val=="dritte") trm.Occurence.MonatSpecialWochennummer=3;
												else if (val=="vierte") trm.Occurence.MonatSpecialWochennummer=4;
												else trm.Occurence.MonatSpecialWochennummer=5;			
											}
										}
									}
								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="monatlich")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						}
						else if (xmlreader.Name=="jaehrlich") 
						{
							#region jährlicher Termin einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=2;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else if (xmlreader.Name=="Ausnahmenliste")
										ParseXmlAusnahmenliste(xmlreader, trm);
									else
										ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer);

								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="jaehrlich")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						}
						else if (xmlreader.Name=="terminliste") 
						{
							#region Terminliste einlesen
							trm = TerminContainer.CreateTermin();
							trm.Occurence.Type=7;

							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else if (xmlreader.Name=="Zeitenliste")
										ParseXmlTerminliste(xmlreader, trm);
									else
										ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer);

								}
								else if (xmlreader.NodeType==XmlNodeType.EndElement)
								{
									if (xmlreader.Name=="terminliste")
										break;
								}
							}
							terminContainer.AddTermin(trm);
							#endregion
						}
						else if (xmlreader.Name=="NetLength")
						{
							if (xmlreader.MoveToContent()!=XmlNodeType.None)
							{
								string val = xmlreader.ReadString();
								try
								{
									// A value that does not parse as an int aborts the whole load.
									// The same applies to every date and number below, which are
									// all parsed with the current culture, matching the short date
									// and time strings the writer produces.
									terminContainer.Netlength = int.Parse(val);
								}
								catch(Exception e)
								{
									throw (new Exception("Fehlerhafter Wert für Netlength "+val, e));
								}
							}
						}
						else if (xmlreader.Name=="NetDate")
						{
							if (xmlreader.MoveToContent()!=XmlNodeType.None)
							{
								string val = xmlreader.ReadString();
								try
								{
									DateTime dtm = DateTime.Parse(val);
									terminContainer.Netdate=dtm;
								}
								catch(Exception e)
								{
									throw (new Exception("Fehlerhafte NetDate-formatierung: "+val, e));
								}
							}
						}
					}
				}
			} 

			// Parse errors are raised as exceptions rather than reported through the return value,
			// so a completed read always returns false, meaning no error.
			return false;
		}

	
		private bool ParseXmlTerminCommonContent(XmlTextReader xmlreader, TerminStruct terminstruct, KategorieContainer kategoriecontainer)
		{
			#region einzelne Elemente einlesen

			// Each branch returns true when it handled the element. The monthly loop relies on
			// false to try Wochentag and Wochennummer afterwards.
			if (xmlreader.Name=="id" && xmlreader.MoveToContent()!=XmlNodeType.None)
			{
				terminstruct.Id = xmlreader.ReadString();
				return true;
			}
			else if (xmlreader.Name == "Beschreibung" && xmlreader.MoveToContent()!=XmlNodeType.None)
			{
				terminstruct.Name = xmlreader.ReadString();
				return true;
			}
			else if (xmlreader.Name == "Anmerkung" && xmlreader.MoveToContent()!=XmlNodeType.None)
			{
				terminstruct.Bemerkung = xmlreader.ReadString();
				return true;
			}
			else if (xmlreader.Name == "Starttermin")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					string val = xmlreader.ReadString();
					try
					{
						terminstruct.Occurence.Termin.Terminstart = DateTime.Parse(val);
					}
					catch(Exception e)
					{
						throw (new Exception("Fehlerhafte Terminstart-formatierung: "+val, e));
					}
				}
				return true;
			}
			else if (xmlreader.Name == "EMail")
			{
				terminstruct.EmailAktiv=true;
				// Any EMail element switches e-mail on, even one with no Empfänger attribute, in
				// which case EmailTo becomes null.
				terminstruct.EmailTo = xmlreader.GetAttribute("Empfänger");
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					terminstruct.EmailSubject = xmlreader.ReadString();
				}
				return true;
			}
			else if (xmlreader.Name == "EMailText")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					terminstruct.EmailText = xmlreader.ReadString();
				}
				return true;
			}
			else if (xmlreader.Name == "Uhrzeit")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					string val = xmlreader.ReadString();
					try
					{
						DateTime dtm = DateTime.Parse(val);
						// Only the hour and minute of the parsed value are added on top of
						// Terminstart, so Starttermin has to be read first and has to hold a
						// midnight date. For example, Starttermin "03.05.2010" followed by Uhrzeit
						// "14:30" gives 03.05.2010 14:30. If the order is reversed, the later
						// Starttermin overwrites the time.
						terminstruct.Occurence.Termin.Terminstart=terminstruct.Occurence.Termin.Terminstart.AddHours(dtm.Hour).AddMinutes(dtm.Minute);
						terminstruct.Occurence.Termin.HasUhrzeitVon=true;
					}
					catch(Exception e)
					{
						throw (new Exception("Fehlerhafte Terminstartzeit-formatierung: "+val, e));
					}
				}

				return true;
			}
			else if (xmlreader.Name == "Uhrzeitende")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					string val = xmlreader.ReadString();
					try
					{
						DateTime dtm = DateTime.Parse(val);
						// The time is added to whatever Terminende already holds. For recurring
						// appointments that is the date from Endtermin, so Endtermin must come
						// before Uhrzeitende. For a one-off appointment Endtermin is not read at
						// all, so the time is added to the value Terminende has after
						// CreateTermin.
						terminstruct.Occurence.Termin.Terminende=terminstruct.Occurence.Termin.Terminende.AddHours(dtm.Hour).AddMinutes(dtm.Minute);							
						terminstruct.Occurence.Termin.HasUhrzeitBis=true;
					}
					catch(Exception e)
					{
						throw (new Exception("Fehlerhafte Terminendzeit-formatierung: "+val, e));
					}
				}

				return true;
			}
			else if (xmlreader.Name == "Erstellt")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					string val = xmlreader.ReadString();
					try
					{
						terminstruct.Erstellt = DateTime.Parse(val);
					}
					catch(Exception e)
					{
						throw (new Exception("Fehlerhafte Erstelltdatums-formatierung: "+val, e));
					}
				}
				return true;
			}
			else if (xmlreader.Name == "Geaendert")
			{
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					string val = xmlreader.ReadString();
					try
					{
						terminstruct.Geaendert = DateTime.Parse(val);
					}
					catch(Exception e)
					{
						throw (new Exception("Fehlerhafte Änderungdatums-formatierung: "+val, e));
					}
				}
				return true;
			}
			else if (xmlreader.Name=="arbeitsfrei")
			{
				// An empty marker element: its presence alone sets the flag, and any content it
				// has is not read.
				terminstruct.IsArbeitsfrei = true;
				return true;
			}
			else if (xmlreader.Name == "erweitert")
			{
				return parseXMLTerminErweitert(xmlreader, terminstruct, kategoriecontainer);
			}
			else if (xmlreader.Name == "Aufgabe")
			{
				return parseXmlTerminaufgabe(xmlreader, terminstruct);
			}
			// Endtermin, Zaehlung and Intervall count as common content only for recurring
			// appointments. For type 1 they fall through, false is returned and the element is
			// ignored.
			if (terminstruct.Occurence.Type!=1) {
				// Nicht Einmalig
				if (xmlreader.Name == "Endtermin")
				{
					if (xmlreader.MoveToContent()!=XmlNodeType.None)
					{
						string val = xmlreader.ReadString();
						try
						{
							terminstruct.Occurence.Termin.Terminende = DateTime.Parse(val);
						}
						catch(Exception e)
						{
							throw (new Exception("Fehlerhafte Terminende-formatierung: "+val, e));
						}
					}
					return true;
				}
				else if (xmlreader.Name == "Zaehlung")
				{
					terminstruct.HasTerminZaehlung=true;
					if (xmlreader.MoveToContent()!=XmlNodeType.None)
					{
						string val = xmlreader.ReadString();
						try
						{
							terminstruct.TerminZaehlungStart = int.Parse(val);
						}
						catch(Exception e)
						{
							throw (new Exception("Fehlerhafter Wert für TerminZahlungsstart "+val, e));
						}
					}
					else
						terminstruct.TerminZaehlungStart=0;
					return true;
				}
				else if (xmlreader.Name == "Intervall")
				{
					if (xmlreader.MoveToContent()!=XmlNodeType.None)
					{
						string val = xmlreader.ReadString();
						try
						{
							terminstruct.Occurence.Intervall = int.Parse(val);
						}
						catch(Exception e)
						{
							throw (new Exception("Fehlerhafter Wert für das Wiederholungsintervall "+val, e));
						}
					}
					else 
						terminstruct.Occurence.Intervall=1;
					return true;
				}
			}
			
			#endregion

			return false;
		}

		private bool parseXMLTerminErweitert(XmlTextReader xmlreader, TerminStruct terminstruct, KategorieContainer kategoriecontainer)
		{
			string sval = xmlreader.GetAttribute("special");

			// The "kategorie" attribute is read only when "special" is missing, and the writer
			// always uses "special".
			if (sval==null)
				sval = xmlreader.GetAttribute("kategorie");
			if (sval!=null)
			{
				// Categories are stored as "#Name#" pairs, so splitting on '#' yields empty pieces
				// between the names, and those are skipped. For example, "#A##B#" gives A and B. A
				// name that is unknown is created and registered in the container before it is
				// attached to the appointment.
				string[] arr = sval.Split(new char[]{'#'});
				foreach (string kat in arr)
				{
					string katnname = kat.Replace('#',' ').Trim();
					if (katnname.Length>0)
					{
						Kategorie kategorie = kategoriecontainer.GetKategorie(katnname);
						if (kategorie==null)
						{
							kategorie = new Kategorie();
							kategorie.SetName(katnname);
							kategoriecontainer.AddKategorie(kategorie);
						}
						terminstruct.AddKategorie(kategorie);
					}
				}
			}
			// The flags are empty marker elements, and elements with other names inside erweitert
			// are ignored.
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Heute")
						terminstruct.ShowInHeute=true;
					else if (xmlreader.Name=="Vorschau")
						terminstruct.ShowInVorschau=true;
					else if (xmlreader.Name=="Privat")
						terminstruct.IsPrivat=true;
					else if (xmlreader.Name=="erledigt")
						terminstruct.IsErledigt=true;
				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="erweitert")
						return true;
				}
			}
			return false;
		}


		private bool parseXmlAlarm(XmlTextReader xmlreader, TerminStruct terminstruct)
		{
			while (xmlreader.Read())
			{

				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Zeit")
					{
						if (xmlreader.MoveToContent()!=XmlNodeType.None)
						{
							string val = xmlreader.ReadString();
							try
							{
								DateTime dtm = DateTime.Parse(val);
								// The alarm takes its date from Terminstart as it stands when Zeit
								// is read, and keeps only the hour and minute of the parsed value
								// with seconds set to 0. The writer therefore places Alarm after
								// Starttermin. If Alarm came earlier, the alarm would sit on the
								// date that CreateTermin left in Terminstart.
								terminstruct.Occurence.Termin.AlarmUhrzeit= new DateTime(terminstruct.Occurence.Termin.Terminstart.Year, terminstruct.Occurence.Termin.Terminstart.Month, terminstruct.Occurence.Termin.Terminstart.Day, dtm.Hour, dtm.Minute, 0);
								terminstruct.Occurence.Termin.HasAlarmUhrzeit=true;
							}
							catch(Exception e)
							{
								throw (new Exception("Fehlerhafte Terminalarmzeit-formatierung: "+val, e));
							}
						}

					}
					else if (xmlreader.Name=="Wavfile")
					{
						if (xmlreader.MoveToContent()!=XmlNodeType.None)
						{
							terminstruct.AlarmWavFile = xmlreader.ReadString();		
						}
					}
					else if (xmlreader.Name=="Programmfile")
					{
						if (xmlreader.MoveToContent()!=XmlNodeType.None)
						{
							terminstruct.AlarmFile = xmlreader.ReadString();
						}
					}
					else if (xmlreader.Name=="Erinnerung")
					{
						// Unlike the other values, Erinnerung is read without a content check, so
						// an empty element gives "" and int.Parse throws, which aborts the load.
						string val = xmlreader.ReadString();
						try
						{
							terminstruct.Occurence.Termin.RemindTagevorher = int.Parse(val);
							terminstruct.Occurence.Termin.HasReminder=true;
						}
						catch(Exception e)
						{
							throw (new Exception("Fehlerhafter Wert für Erinnerung "+val, e));
						}						
					}
					else if (xmlreader.Name=="Fileparameter")
					{
						if (xmlreader.MoveToContent()!=XmlNodeType.None)
						{
							terminstruct.AlarmFileParm=xmlreader.ReadString();
						}
					}
					else if (xmlreader.Name=="KeineAlarmMessage")
						terminstruct.ShowAlarmMessage=false;
				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="Alarm")
						// end elem Alarm ->
						return true;
				}
			}
			return false;
		}

		private bool ParseXmlTerminliste(XmlTextReader xmlreader, TerminStruct terminstruct)
		{
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Eintrag")
					{
						Termin trm = new Termin();
						// Each list entry starts from reset data, so flags from one Eintrag never
						// carry over into the next.
						trm.ResetData();
						while (xmlreader.Read())
						{
							if (xmlreader.NodeType==XmlNodeType.Element)
							{
								if (xmlreader.Name=="Starttermin")
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											trm.Terminstart = DateTime.Parse(val);
											// Terminende and AlarmUhrzeit are set to the entry's
											// date here so that a later Uhrzeitende or Alarmzeit
											// adds its time to that date. Starttermin must
											// therefore come before those elements inside an
											// Eintrag.
											trm.Terminende=trm.Terminstart;
											trm.AlarmUhrzeit=trm.Terminstart;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminstart-formatierung in Terminliste: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Uhrzeit")
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trm.Terminstart=trm.Terminstart.AddHours(dtm.Hour).AddMinutes(dtm.Minute);
											trm.HasUhrzeitVon=true;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminstartzeit-formatierung in Terminliste:: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Uhrzeitende")
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trm.Terminende=trm.Terminende.AddHours(dtm.Hour).AddMinutes(dtm.Minute);
											trm.HasUhrzeitBis=true;

											// An end time earlier than the start time is taken as
											// running past midnight and is moved to the next day.
											// For example, start 22:00 and end 02:00 on the same
											// date gives an end on the following day at 02:00.
											if (trm.Terminstart>trm.Terminende)
											{
												// Übernacht-Termin
												trm.Terminende=trm.Terminende.AddDays(1);
											}
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminendzeit-formatierung in Terminliste:: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Alarmzeit")
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trm.AlarmUhrzeit=trm.AlarmUhrzeit.AddHours(dtm.Hour).AddMinutes(dtm.Minute);							
											trm.HasAlarmUhrzeit=true;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminalarmzeit-formatierung in Terminliste:: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Erinnerung")
								{
									string val = xmlreader.ReadString();
									try
									{
										trm.RemindTagevorher = int.Parse(val);
										trm.HasReminder=true;
									}
									catch(Exception e)
									{
										throw (new Exception("Fehlerhafter Wert für Erinnerung in Terminliste "+val, e));
									}						
								}
								else if (xmlreader.Name=="arbeitsfrei")
									trm.Status=4;
								else if (xmlreader.Name=="erledigt")
									trm.Status=2;
								else if (xmlreader.Name=="nicht erledigt")
									trm.Status=1;
                                else if (xmlreader.Name == "Ort")
                                    trm.Ort = xmlreader.ReadString();
                                else if (xmlreader.Name == "Name")
                                    trm.Name = xmlreader.ReadString();

							}
							else if (xmlreader.NodeType==XmlNodeType.EndElement)
							{
								if (xmlreader.Name=="Eintrag")
								{
									// The entry is added only when its own end tag is reached.
									// Reaching the end of the stream before that drops it.
									terminstruct.Occurence.AddTerminToList(trm);
									break;
								}

							}

						}

					}

				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="Zeitenliste")
						return true;
				}
			}
			return false;

		}

		private bool ParseXmlAusnahmenliste(XmlTextReader xmlreader, TerminStruct terminstruct)
		{
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Eintrag")
					{
						string stx = xmlreader.GetAttribute("Status");
						Termin trmx = null;
						// Only Status "verschoben" creates a Termin. Any other status, including a
						// missing attribute, leaves trmx null, and then only Originaltermin is
						// evaluated: it is recorded as a deleted date.
						if (stx=="verschoben") {
							trmx=new Termin();
							trmx.ResetData();
						}
						else if (stx=="geloescht") {
							// nichts zu tun, geloesch
						}
						while (xmlreader.Read())
						{
							if (xmlreader.NodeType==XmlNodeType.Element)
							{
								if (xmlreader.Name=="Starttermin" && trmx!=null)
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											trmx.Terminstart = DateTime.Parse(val);
											trmx.Terminende=trmx.Terminstart;
											trmx.AlarmUhrzeit=trmx.Terminstart;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminstart-formatierung in Terminliste: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Originaltermin")
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											// A null trmx means the entry is not a moved one, so
											// its Originaltermin is stored as a deleted date. For
											// a moved entry it becomes that entry's Originaldate
											// instead.
											if (trmx==null)												
												terminstruct.Occurence.AddTerminDeleted(DateTime.Parse(val));
											else
												trmx.Originaldate=DateTime.Parse(val);
                                        }
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminstart-formatierung in Terminliste: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Uhrzeit" && trmx!=null)
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trmx.Terminstart=trmx.Terminstart.AddHours(dtm.Hour).AddMinutes(dtm.Minute);
											trmx.HasUhrzeitVon=true;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminstartzeit-formatierung in Terminliste:: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Uhrzeitende" && trmx!=null)
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trmx.Terminende=trmx.Terminende.AddHours(dtm.Hour).AddMinutes(dtm.Minute);
											trmx.HasUhrzeitBis=true;

											if (trmx.Terminstart>trmx.Terminende)
											{
												// Übernacht-Termin
												trmx.Terminende=trmx.Terminende.AddDays(1);
											}
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminendzeit-formatierung in Terminliste: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Alarmzeit" && trmx!=null)
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											DateTime dtm = DateTime.Parse(val);
											trmx.AlarmUhrzeit=trmx.AlarmUhrzeit.AddHours(dtm.Hour).AddMinutes(dtm.Minute);							
											trmx.HasAlarmUhrzeit=true;
										}
										catch(Exception e)
										{
											throw (new Exception("Fehlerhafte Terminalarmzeit-formatierung in Terminliste:: "+val, e));
										}
									}
								}
								else if (xmlreader.Name=="Erinnerung" && trmx!=null)
								{
									string val = xmlreader.ReadString();
									try
									{
										trmx.RemindTagevorher = int.Parse(val);
										trmx.HasReminder=true;
									}
									catch(Exception e)
									{
										throw (new Exception("Fehlerhafter Wert für Erinnerung in Terminliste "+val, e));
									}						
								}
								else if (xmlreader.Name=="arbeitsfrei" && trmx!=null)
									trmx.Status=4;
								else if (xmlreader.Name=="erledigt" && trmx!=null)
									trmx.Status=2;
								else if (xmlreader.Name=="nicht erledigt" && trmx!=null)
									trmx.Status=1;

							}
							else if (xmlreader.NodeType==XmlNodeType.EndElement)
							{
								if (xmlreader.Name=="Eintrag")
								{
									// The entry is added to the moved list even when trmx is null,
									// which is the case for every status other than "verschoben".
									terminstruct.Occurence.AddTerminMoved(trmx);					
									break;
								}

							}

						}

					}
				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="Ausnahmenliste")
						return true;
				}
			}
			return false;

		}

		private static bool ParseXmlWochentage(XmlTextReader xmlreader, TerminStruct terminstruct)
		{
			// The weekdays are collected as a bit mask from scratch: Montag=1, Dienstag=2,
			// Mittwoch=4 and so on up to Sonntag=64. For example, Montag plus Freitag gives 17.
			terminstruct.Occurence.Wochentage=0;

			while (xmlreader.Read())
			{

				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Montag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|1;
					else if (xmlreader.Name=="Dienstag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|2;
					else if (xmlreader.Name=="Mittwoch")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|4;
					else if (xmlreader.Name=="Donnerstag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|8;
					else if (xmlreader.Name=="Freitag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|16;
					else if (xmlreader.Name=="Samstag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|32;
					else if (xmlreader.Name=="Sonntag")
						terminstruct.Occurence.Wochentage=terminstruct.Occurence.Wochentage|64;
				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="Wochentage") 
					{
						// An empty Wochentage list falls back to Monday (1), so a weekly
						// appointment never ends up with no weekdays.
						if (terminstruct.Occurence.Wochentage==0)
							terminstruct.Occurence.Wochentage=1;
						return true;
					}
				}
			}
			return false;
		}

        private bool parseXmlTerminaufgabe(XmlTextReader xmlreader, TerminStruct terminstruct)
        {
            while (xmlreader.Read())
            {

                if (xmlreader.NodeType == XmlNodeType.Element)
                {
                    if (xmlreader.Name == "Name")
                    {
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                            terminstruct.Aufgabe.Name = xmlreader.ReadString();
                    }
                    else if (xmlreader.Name == "Priorität")
                    {
                        // Priorität, Faellig and PreCreate are recognised but their values are not
                        // taken over.
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                        }
                    }
                    else if (xmlreader.Name == "Bemerkung")
                    {
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                            terminstruct.Aufgabe.Bemerkung = xmlreader.ReadString();
                    }
                    else if (xmlreader.Name == "Faellig")
                    {
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                        }
                    }
                    else if (xmlreader.Name == "PreCreate")
                    {
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                        }
                    }

                }
                else if (xmlreader.NodeType == XmlNodeType.EndElement)
                {
                    if (xmlreader.Name == "Aufgabe")
                    {
                        return true;
                    }
                }
            }
            return false;
        }


		#region write

		/// <summary>
		/// Schreibt die Termine in einen Stream
		/// </summary>
		/// <param name="outputstream">Outputstream</param>
		/// <param name="terminContainer">Termincontainer, der die Termine beinhaltet</param>
		/// <returns>false wenn fehlgeschlagen</returns>
		public bool WriteTermine(Stream outputstream, TerminContainer terminContainer)
		{
			// die termine als XML speichern
			XmlTextWriter xmlwriter = new XmlTextWriter(outputstream, System.Text.Encoding.UTF8);
			xmlwriter.Formatting=Formatting.Indented;
			xmlwriter.Indentation=3;
			xmlwriter.IndentChar=' ';

			xmlwriter.WriteStartDocument(true);
            xmlwriter.WriteStartElement("DeskTimer");
            xmlwriter.WriteAttributeString("version", "2.6");
			xmlwriter.WriteElementString("NetLength", terminContainer.Netlength.ToString());
			// NetDate is written as short date plus short time in the current culture, so the file
			// round-trips only under the same culture, because DateTime.Parse on read uses the
			// current culture as well.
			xmlwriter.WriteElementString("NetDate", terminContainer.Netdate.ToShortDateString()+" "+terminContainer.Netdate.ToShortTimeString());

#region termine
			for (int i=0;i<terminContainer.Count;i++)
			{
				TerminStruct trm = terminContainer.GetTermin(i);
				switch (trm.Occurence.Type)
				{
					// Element order matters to the reader. Starttermin has to come before Uhrzeit
					// and Alarm, because those add a time to the date already stored.
					case 1:
						// einmalig
                        
						xmlwriter.WriteStartElement("einmalig");
						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						xmlwriter.WriteElementString("Starttermin", trm.Occurence.Termin.Terminstart.ToShortDateString());
						if (trm.IsArbeitsfrei) 
						{
							xmlwriter.WriteStartElement("arbeitsfrei");
							xmlwriter.WriteEndElement();
						}
						WriteAlarm(xmlwriter, trm);
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						if (trm.Occurence.Termin.HasUhrzeitVon)
						{
							xmlwriter.WriteElementString("Uhrzeit", trm.Occurence.Termin.Terminstart.ToShortTimeString());
							if (trm.Occurence.Termin.HasUhrzeitBis)
							{
								// For one-off appointments the end time is written only when a
								// start time exists as well.
								xmlwriter.WriteElementString("Uhrzeitende", trm.Occurence.Termin.Terminende.ToShortTimeString());
							}
						}
						if (trm.Bemerkung!=null)
							xmlwriter.WriteElementString("Anmerkung", trm.Bemerkung);
						WriteErweitert(xmlwriter, trm);
						xmlwriter.WriteEndElement();
						break;
                    case 7:
                        // Terminliste   
						xmlwriter.WriteStartElement("terminliste");
						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						if (trm.HasTerminZaehlung)
						{
							xmlwriter.WriteElementString("Zaehlung", trm.TerminZaehlungStart.ToString());
						}
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						// The list variant checks against "" instead of null, and it writes no
						// Zeit, because alarm times are stored on each list entry.
						if (trm.AlarmWavFile!="" || trm.AlarmFile!="" || trm.AlarmFileParm!="" || !trm.ShowAlarmMessage)
						{
							xmlwriter.WriteStartElement("Alarm");
							if (trm.AlarmWavFile!="")
								xmlwriter.WriteElementString("Wavfile", trm.AlarmWavFile);
							if (trm.AlarmFile!="")
								xmlwriter.WriteElementString("Programmfile", trm.AlarmFile);
                            if (trm.AlarmFileParm != "")
								xmlwriter.WriteElementString("Fileparameter", trm.AlarmFileParm);
							if (!trm.ShowAlarmMessage)
							{
								WriteEmptyElement(xmlwriter,"KeineAlarmMessage");
							}

							if (trm.Occurence.Termin.HasReminder)
								xmlwriter.WriteElementString("Erinnerung", trm.Occurence.Termin.RemindTagevorher.ToString());

							xmlwriter.WriteEndElement();
						}
						if (trm.Occurence.TerminListe.Count>0)
						{
							xmlwriter.WriteStartElement("Zeitenliste");
							IEnumerator trmenum = trm.Occurence.TerminListe.GetEnumerator();
							int xc=0;
							while (trmenum.MoveNext())
							{
								Termin trmxx = (Termin)trmenum.Current;
								xmlwriter.WriteStartElement("Eintrag");
								xmlwriter.WriteElementString("Starttermin", trmxx.Terminstart.ToShortDateString());
								if (trmxx.HasUhrzeitVon)
									xmlwriter.WriteElementString("Uhrzeit", trmxx.Terminstart.ToShortTimeString());
								if (trmxx.HasUhrzeitBis)
									xmlwriter.WriteElementString("Uhrzeitende", trmxx.Terminende.ToShortTimeString());
								if (trmxx.HasAlarmUhrzeit)
									xmlwriter.WriteElementString("Alarmzeit", trmxx.AlarmUhrzeit.ToShortTimeString());
								if (trmxx.HasReminder)
									xmlwriter.WriteElementString("Erinnerung", trmxx.RemindTagevorher.ToString());

								switch (trmxx.Status)
								{
									case 4:
										WriteEmptyElement(xmlwriter,"arbeitsfrei");
										break; 
									case 2:
										WriteEmptyElement(xmlwriter,"erledigt");
										break; 
									case 1: 
										WriteEmptyElement(xmlwriter,"nicht erledigt");
										break; 
								}

								if (!String.IsNullOrEmpty(trmxx.Name))
								    xmlwriter.WriteElementString("Name", trmxx.Name);
                                if (!String.IsNullOrEmpty(trmxx.Ort))
                                    xmlwriter.WriteElementString("Ort", trmxx.Ort);

								xmlwriter.WriteEndElement();
								xc++;
							}
							xmlwriter.WriteEndElement();
						}
						if (trm.Bemerkung!=null)
							xmlwriter.WriteElementString("Anmerkung", trm.Bemerkung);
						WriteErweitert(xmlwriter, trm);
						xmlwriter.WriteEndElement();
						break; 
					case 5:
					case 6:
					case 3:
					// Type 4 (special monthly weekday) shares the "monatlich" element with type 3.
					// The reader tells the two apart only by the Wochentag and Wochennummer
					// elements.
					case 4:
					case 2:
						if (trm.Occurence.Type==2)
			                xmlwriter.WriteStartElement("jaehrlich");
                        else if (trm.Occurence.Type==5)
                            xmlwriter.WriteStartElement("woechentlich");
                        else if (trm.Occurence.Type==6)
                            xmlwriter.WriteStartElement("taeglich");
                        else if (trm.Occurence.Type==3)
                            xmlwriter.WriteStartElement("monatlich");
                        else if (trm.Occurence.Type==4)
                            xmlwriter.WriteStartElement("monatlich");

						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						xmlwriter.WriteElementString("Starttermin", trm.Occurence.Termin.Terminstart.ToShortDateString());
						// Endtermin is written before Uhrzeitende because the reader adds the end
						// time to the date already stored in Terminende.
						xmlwriter.WriteElementString("Endtermin", trm.Occurence.Termin.Terminende.ToShortDateString());
						if (trm.Occurence.Intervall!=1)
							xmlwriter.WriteElementString("Intervall", trm.Occurence.Intervall.ToString());
						if (trm.Occurence.Type==4) {
							// monatliche 1. Mo
							string wokstring="";
							if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Sunday) wokstring="So";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Monday) wokstring="Mo";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Tuesday) wokstring="Di";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Wednesday) wokstring="Mi";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Thursday) wokstring="Do";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Friday) wokstring="Fr";
							else if (trm.Occurence.MonatSpecialWochentag==DayOfWeek.Saturday) wokstring="Sa";
							xmlwriter.WriteElementString("Wochentag", wokstring);
							string wonstring="";
							if (trm.Occurence.MonatSpecialWochennummer==1) wonstring="erste";
							else if (trm.Occurence.MonatSpecialWochennummer==2) wonstring="zweite";
							else if (trm.Occurence.MonatSpecialWochennummer==3) wonstring="dritte";
							else if (trm.Occurence.MonatSpecialWochennummer==4) wonstring="vierte";
							else if (trm.Occurence.MonatSpecialWochennummer==5) wonstring="letzte";
							xmlwriter.WriteElementString("Wochennummer", wonstring);
						}
						if (trm.Occurence.Type==5)
						{
							// Wochenintervall
							xmlwriter.WriteStartElement("Wochentage");
							if ((trm.Occurence.Wochentage&1)!=0) WriteEmptyElement(xmlwriter, "Montag");
							if ((trm.Occurence.Wochentage&2)!=0) WriteEmptyElement(xmlwriter, "Dienstag");
							if ((trm.Occurence.Wochentage&4)!=0) WriteEmptyElement(xmlwriter, "Mittwoch");
							if ((trm.Occurence.Wochentage&8)!=0) WriteEmptyElement(xmlwriter, "Donnerstag");
							if ((trm.Occurence.Wochentage&16)!=0) WriteEmptyElement(xmlwriter, "Freitag");
							if ((trm.Occurence.Wochentage&32)!=0) WriteEmptyElement(xmlwriter, "Samstag");
							if ((trm.Occurence.Wochentage&64)!=0) WriteEmptyElement(xmlwriter, "Sonntag");
							xmlwriter.WriteEndElement();
						}

						if (trm.HasTerminZaehlung)
						{
							xmlwriter.WriteElementString("Zaehlung", trm.TerminZaehlungStart.ToString());
						}
						
						// WriteAlarm comes after Starttermin because the reader builds the alarm
						// date from Terminstart.
						WriteAlarm(xmlwriter, trm);
						// ausnahmenliste
						if ((trm.Occurence.TermineMoved!=null && trm.Occurence.TermineMoved.Count>0) || (trm.Occurence.TermineDeleted!=null && trm.Occurence.TermineDeleted.Count>0))
						{
                            xmlwriter.WriteStartElement("Ausnahmenliste");
						    if (trm.Occurence.TermineMoved!=null)
						    {
							    IEnumerator trmenum = trm.Occurence.TermineMoved.GetEnumerator();
							    int xc=0;
							    while (trmenum.MoveNext())
							    {
								    Termin trmxx = (Termin)trmenum.Current;
                                    xmlwriter.WriteStartElement("Eintrag");
							        xmlwriter.WriteAttributeString("Status", "verschoben");
								    // Originaltermin follows Starttermin, and the reader stores it
								    // as the moved entry's Originaldate.
								    xmlwriter.WriteElementString("Starttermin", trmxx.Terminstart.ToShortDateString());
                                    xmlwriter.WriteElementString("Originaltermin", trmxx.Originaldate.ToShortDateString());
								    if (trmxx.HasUhrzeitVon)
									    xmlwriter.WriteElementString("Uhrzeit", trmxx.Terminstart.ToShortTimeString());
								    if (trmxx.HasUhrzeitBis)
									    xmlwriter.WriteElementString("Uhrzeitende", trmxx.Terminende.ToShortTimeString());
								    if (trmxx.HasAlarmUhrzeit)
									    xmlwriter.WriteElementString("Alarmzeit", trmxx.AlarmUhrzeit.ToShortTimeString());
								    if (trmxx.HasReminder)
									    xmlwriter.WriteElementString("Erinnerung", trmxx.RemindTagevorher.ToString());

								    switch (trmxx.Status)
								    {
									    case 4:
										    WriteEmptyElement(xmlwriter,"arbeitsfrei");
										    break; 
									    case 2:
										    WriteEmptyElement(xmlwriter,"erledigt");
										    break; 
									    case 1: 
										    WriteEmptyElement(xmlwriter,"nicht erledigt");
										    break; 
								    }
								    xmlwriter.WriteEndElement();

								    xc++;
							    }
						    }
						    if (trm.Occurence.TermineDeleted!=null)
						    {
							    IEnumerator e = trm.Occurence.TermineDeleted.GetEnumerator();
                                int xc = 0;
							    while (e.MoveNext())
							    {
								    DateTime dtm = (DateTime)e.Current;
                                    xmlwriter.WriteStartElement("Eintrag");
							        xmlwriter.WriteAttributeString("Status", "geloescht");
                                    xmlwriter.WriteElementString("Originaltermin", dtm.ToShortDateString());
                                    xmlwriter.WriteEndElement();
								    xc++;
							     }
						     }
						     xmlwriter.WriteEndElement();
						}
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						if (trm.Occurence.Termin.HasUhrzeitVon)
						{
							xmlwriter.WriteElementString("Uhrzeit", trm.Occurence.Termin.Terminstart.ToShortTimeString());
						}
						if (trm.Occurence.Termin.HasUhrzeitBis)
						{
							xmlwriter.WriteElementString("Uhrzeitende", trm.Occurence.Termin.Terminende.ToShortTimeString());
						}
						if (trm.Bemerkung!=null)
							xmlwriter.WriteElementString("Anmerkung", trm.Bemerkung);
						WriteErweitert(xmlwriter, trm);
						xmlwriter.WriteEndElement();
						break;

				}
			}
#endregion

			xmlwriter.WriteEndDocument();
			xmlwriter.Flush();

			return true;
		}

		private void WriteAlarm(XmlTextWriter xmlwriter, TerminStruct trm)
		{
			// The Alarm element is written if any alarm detail is set. Null marks an unset path,
			// so an empty string still produces an element.
			if (trm.Occurence.Termin.HasAlarmUhrzeit || trm.AlarmWavFile!=null || trm.AlarmFile!=null || trm.AlarmFileParm!=null || !trm.ShowAlarmMessage || trm.Occurence.Termin.HasReminder)
			{
				xmlwriter.WriteStartElement("Alarm");
				if (trm.Occurence.Termin.HasAlarmUhrzeit)
				{
					xmlwriter.WriteElementString("Zeit", trm.Occurence.Termin.AlarmUhrzeit.ToShortTimeString());
				}
				if (trm.AlarmWavFile!=null)
					xmlwriter.WriteElementString("Wavfile", trm.AlarmWavFile);
				if (trm.AlarmFile!=null)
					xmlwriter.WriteElementString("Programmfile", trm.AlarmFile);
				if (trm.AlarmFileParm!=null)
					xmlwriter.WriteElementString("Fileparameter", trm.AlarmFileParm);
				if (!trm.ShowAlarmMessage)
				{
					WriteEmptyElement(xmlwriter,"KeineAlarmMessage");
				}

				if (trm.Occurence.Termin.HasReminder)
					xmlwriter.WriteElementString("Erinnerung", trm.Occurence.Termin.RemindTagevorher.ToString());

				xmlwriter.WriteEndElement();
			}
		}

		#endregion

		private void WriteEmptyElement(XmlTextWriter xmlwriter, string name)
		{
			xmlwriter.WriteStartElement(name);
			xmlwriter.WriteEndElement();
		}


        private void WriteEmail(XmlTextWriter xmlwriter, TerminStruct trm)
        {
            if (trm.EmailAktiv)
            {
                xmlwriter.WriteStartElement("EMail");
                // The subject goes in the element text and the recipient in the Empfänger
                // attribute, which mirrors what the reader expects.
                xmlwriter.WriteAttributeString("Empfänger", trm.EmailTo);
                xmlwriter.WriteString(trm.EmailSubject);
                xmlwriter.WriteEndElement();
                xmlwriter.WriteElementString("EMailText", trm.EmailText);
            }
        }

        private void WriteAufgabe(XmlTextWriter xmlwriter, TerminStruct trm)
        {
            if (trm.HasAufgabe())
            {
                xmlwriter.WriteStartElement("Aufgabe");
                xmlwriter.WriteElementString("Name", trm.Aufgabe.Name);
                xmlwriter.WriteElementString("Priorität", trm.Aufgabe.Prioritaet.ToString());
                xmlwriter.WriteElementString("Bemerkung", trm.Aufgabe.Bemerkung);
                if (trm.Aufgabe.FinishAfter>-1)
                    xmlwriter.WriteElementString("Faellig", trm.Aufgabe.FinishAfter.ToString());
                if (trm.Aufgabe.PreActivationDays > 0)
                    xmlwriter.WriteElementString("PreCreate", trm.Aufgabe.PreActivationDays.ToString());
                xmlwriter.WriteEndElement();
            }
        }

		private void WriteErweitert(XmlTextWriter xmlwriter , TerminStruct trm)
		{
			// The erweitert element is always written, even when it is empty.
			xmlwriter.WriteStartElement("erweitert");

			#region Kategorien schreiben

			if (trm.KategorieCount>0)
			{
				string kats="";
				for (int i=0;i<trm.KategorieCount;i++)
				{
					Kategorie kat = (Kategorie)trm.Kategorien[i];
					// Each category name is wrapped as "#Name#", which is the form the reader
					// splits on '#'. A '#' inside a name would split that name when the file is
					// read back.
					kats=kats+"#"+kat.Name+"#";
				}
				xmlwriter.WriteAttributeString("special", kats);
			}
			#endregion

			#region Sichtbar in ...

			if (trm.ShowInHeute)
			{
				WriteEmptyElement(xmlwriter, "Heute");
			}
			if (trm.ShowInVorschau)
			{
				WriteEmptyElement(xmlwriter, "Vorschau");
			}
			if (trm.IsPrivat)
			{
				WriteEmptyElement(xmlwriter, "Privat");
			}
			if (trm.IsErledigt)
			{
				WriteEmptyElement(xmlwriter, "erledigt");
			}
			#endregion

			xmlwriter.WriteEndElement();
        }

		#endregion
	}
}
