/*
 * Reads and writes the appointment file as XML. ReadTermine walks the stream once with a
 * forward-only XmlTextReader and requires DeskTimer as the first element. For each appointment
 * element (einmalig, woechentlich, taeglich, monatlich, jaehrlich, terminliste) it creates an
 * Appointment, lets a nested loop and the parse helpers consume the children up to the matching
 * end tag, and then adds the appointment to the container. All helpers share that one reader, and
 * several values are added onto earlier ones, so the element order the writer uses is part of the
 * format. WriteTermine emits the same structure, and the WriteTermineSecure overloads, ReadFile
 * and WriteFile connect both directions to SecureFileHandler; parse errors surface as exceptions
 * that wrap the offending text, not through the boolean results.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using DeskTimer.net.helper;
using DeskTimer.net.items.desktimer.appointment;
using Desk_Timer.items.desktimer.serializer;

namespace DeskTimer.net.items.desktimer.serializer
{
	/// <summary>
	/// XML Serializer für Desk-Timer Termine
	/// </summary>
	public class DeskTimerAppointmentXmlSerializer : IAppointmentSerializer, ISecureFileHandler
	{
		/// <summary>
		/// Set once by a constructor and handed to CustomXmlTextWriter in WriteTermine; reading
		/// never uses it.
		/// </summary>
		private readonly Encoding _encoding;

		/// <summary>
		/// The parameterless form writes UTF-8.
		/// </summary>
		public DeskTimerAppointmentXmlSerializer() : this(Encoding.UTF8)
		{
		}

		/// <summary>
		/// The encoding is used for writing; reading takes it from the file.
		/// </summary>
		public DeskTimerAppointmentXmlSerializer(Encoding encoding)
		{
			_encoding = encoding;
		}

		#region ITerminSerializer Member

		/// <summary>
		/// Liest die Termine aus einem Stream ein
		/// </summary>
		/// <param name="inputstream">Stream, aus dem die Termindatei geladen werden soll</param>
		/// <param name="terminContainer">Terminstruktur, deren KategorieContainer die Kategorien aufnimmt</param>
		/// <returns>false: kein Fehler, true: fehler beim laden</returns>
		public bool ReadTermine(Stream inputstream, AppointmentContainer terminContainer)
		{
			// Category names found in erweitert attributes are looked up and registered here. When
			// the container has no KategorieContainer, a local one collects them and is dropped
			// after the read, so only the names reach the appointments.
			KategorieContainer kategoriecontainer = terminContainer.KategorieContainer ?? new KategorieContainer();
			// The reader is never closed here, so the stream stays with the caller.
			XmlTextReader xmlreader = new XmlTextReader(inputstream);
			// Without a resolver, external DTDs and entities referenced by the file are not
			// fetched.
			xmlreader.XmlResolver = null;
			// Stays true until the first element is seen; that element must be DeskTimer,
			// otherwise the read stops with an exception before anything is added.
			bool rootread=true;

            
			// main xml-loop
			while (xmlreader.Read())
			{
				// We are only interested on nodes (not CData or comments)
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					// Only the very first element is checked; a later element named DeskTimer
					// falls through all name tests below and is ignored.
					if (rootread) {
						// prüfe ob die Datei ein DeskTimer Termindatei ist,
						if (xmlreader.Name=="DeskTimer")
							rootread=false;
						else
							throw (new Exception("Dies ist keine gültige Desk-Timer Termindatei"));
					}
					else
					{
						// Each branch below creates its own appointment, so trm is always assigned
						// before AddTermin is called.
						Appointment trm;

						// In every branch the repeat type is set right after creation and before
						// any child is parsed, because ParseXmlTerminCommonContent uses the type
						// to decide whether Zaehlung and Intervall count and whether Starttermin
						// also sets Terminende.
						if (xmlreader.Name=="einmalig")
						{
							#region einmaliger Termin einlesen
							// The new appointment is not in the container until AddTermin runs
							// after the end tag.
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminEinmalig;

							// Consumes the children of einmalig; end tags of other names are
							// passed over, and only the einmalig end tag leaves the loop. If the
							// stream ends first, the loop exits and the partly read appointment is
							// still added.
							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									// Alarm is dispatched before the common parser because
									// parseXmlAlarm consumes its own children up to the Alarm end
									// tag.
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
							// Added only after its end tag, so every child value is in place by
							// then.
							terminContainer.AddTermin(trm, false);
							#endregion
						} 
						else if (xmlreader.Name=="woechentlich") 
						{
							#region wöchentlicher Termin einlesen
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminWoechentlich;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									// Only the weekly branch also accepts Wochentage, which
									// replaces the weekday mask.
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
							terminContainer.AddTermin(trm, false);
							#endregion
						}
						else if (xmlreader.Name=="taeglich") 
						{
							#region täglicher Termin einlesen
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminTaeglich;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									// Daily appointments take Alarm and Ausnahmenliste here;
									// everything else, including Endtermin, Intervall and
									// Zaehlung, goes to the common parser.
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
							terminContainer.AddTermin(trm, false);
							#endregion
						}
						else if (xmlreader.Name=="monatlich") 
						{
							#region monatlicher Termin einlesen
							// Starts as plain monthly; reading Wochentag or Wochennummer below
							// switches it to TerminMonatlichSpecial.
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminMonatlich;


							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									// Only this branch uses the false result of
									// ParseXmlTerminCommonContent, to look for the special-rule
									// elements.
									if (xmlreader.Name=="Alarm")
										parseXmlAlarm(xmlreader, trm);
									else if (xmlreader.Name=="Ausnahmenliste")
										ParseXmlAusnahmenliste(xmlreader, trm);
									else if (!ParseXmlTerminCommonContent(xmlreader, trm, kategoriecontainer))
									{
                                        // Reached only for names the common parser does not know.
                                        if (xmlreader.Name=="Wochentag")
										{
											// Wochentag and Wochennummer select the special
											// weekday rule, which the writer emits under the
											// same "monatlich" element.
											trm.Occurence.Type=Occurence.RepeatType.TerminMonatlichSpecial;
											// MoveToContent leaves the reader on this element, so
											// ReadString returns its text.
											if (xmlreader.MoveToContent()!=XmlNodeType.None)
											{
												string val = xmlreader.ReadString();
												// Two-letter weekday codes as the writer emits them;
												// any other text, including an empty Wochentag,
												// leaves MonatSpecialWochentag unchanged.
												if (val=="So") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Sonntag;
												else if (val=="Mo") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Montag;
												else if (val=="Di") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Dienstag;
												else if (val=="Mi") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Mittwoch;
												else if (val=="Do") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Donnerstag;
												else if (val=="Fr") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Freitag;
												else if (val=="Sa") trm.Occurence.MonatSpecialWochentag=Occurence.Weekday.Samstag;			
											}
										}
										else if (xmlreader.Name=="Wochennummer")
										{
											// The same type switch as for Wochentag, so either
											// element alone marks the rule as special.
											trm.Occurence.Type=Occurence.RepeatType.TerminMonatlichSpecial;
											if (xmlreader.MoveToContent()!=XmlNodeType.None)
											{
												string val = xmlreader.ReadString();
												// The ordinals map to a zero-based week number,
												// erste=0 through vierte=3. Any other text,
												// including an empty element and "letzte", which the
												// writer uses for negative numbers, gives -1.
												if (val=="erste") trm.Occurence.MonatSpecialWochennummer=0;
												else if (val=="zweite") trm.Occurence.MonatSpecialWochennummer=1;
												else if (val=="dritte") trm.Occurence.MonatSpecialWochennummer=2;
												else if (val=="vierte") trm.Occurence.MonatSpecialWochennummer=3;
												else trm.Occurence.MonatSpecialWochennummer=-1;			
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
							terminContainer.AddTermin(trm, false);
							#endregion
						}
						else if (xmlreader.Name=="jaehrlich") 
						{
							#region jährlicher Termin einlesen
							// Yearly appointments parse like daily ones; only the repeat type
							// differs.
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminJaehrlich;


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
							terminContainer.AddTermin(trm, false);
							#endregion
						}
						else if (xmlreader.Name=="terminliste") 
						{
							#region Terminliste einlesen
							// A list appointment's dates come from its Zeitenliste entries, each
							// parsed into its own AppointmentDate.
							trm = AppointmentContainer.CreateTermin();
							trm.Occurence.Type=Occurence.RepeatType.TerminEinmaligListe;

							while (xmlreader.Read())
							{
								if (xmlreader.NodeType==XmlNodeType.Element)
								{
									// Zeitenliste is recognised only in this branch;
									// ParseXmlTerminliste consumes it up to its end tag.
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
							terminContainer.AddTermin(trm, false);
							#endregion
						}
						else if (xmlreader.Name=="NetLength")
						{
							// NetLength and NetDate are container values outside any appointment
							// element. They are matched only at this level, because inside an
							// appointment the inner loop owns the reader.
							if (xmlreader.MoveToContent()!=XmlNodeType.None)
							{
								string val = xmlreader.ReadString();
								try
								{
									// Text that is not an integer, or a number beyond the int
									// range, raises the wrapped exception and ends the whole read.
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
									// DateTime.Parse uses the current culture, which matches the
									// writer's short date and time strings when both run under the
									// same culture settings.
									terminContainer.Netdate=DateTime.Parse(val);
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

			// Errors are reported only by exceptions, so reaching this point returns false,
			// meaning no error; ReadFile inverts it.
			return false;
		}

	
		/// <summary>
		/// Handles the elements shared by all appointment kinds and returns true when it recognised
		/// the name, false otherwise. Each value element is read with ReadString, which moves the
		/// reader past its text, and the caller's loop continues from there.
		/// </summary>
		private bool ParseXmlTerminCommonContent(XmlTextReader xmlreader, Appointment terminstruct, KategorieContainer kategoriecontainer)
		{
			#region einzelne Elemente einlesen

			// id, Beschreibung and Anmerkung are taken as plain text without conversion, so an
			// empty element gives an empty string. Ids are not checked for uniqueness while
			// reading.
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
						// Starttermin carries a date only. Uhrzeit and the alarm time are later
						// added onto this value, so Starttermin must come before Uhrzeit and
						// Alarm.
						terminstruct.Occurence.Termin.Terminstart = DateTime.Parse(val);
						// A one-off ends on its start day unless an Endtermin follows.
						if (terminstruct.Occurence.Type==Occurence.RepeatType.TerminEinmalig)
							terminstruct.Occurence.Termin.Terminende = terminstruct.Occurence.Termin.Terminstart;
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
				// The presence of an EMail element alone switches mail on; the writer emits it
				// only when EmailAktiv is set.
				terminstruct.EmailAktiv=true;
				// Read while the reader is still on the start tag, before ReadString moves it to
				// the element's content.
				terminstruct.EmailTo = xmlreader.GetAttribute("Empfänger");
				if (xmlreader.MoveToContent()!=XmlNodeType.None)
				{
					terminstruct.EmailSubject = xmlreader.ReadString();
				}
				return true;
			}
			else if (xmlreader.Name == "EMailText")
			{
				// The mail body is a separate sibling element that follows EMail.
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
						// Only the hour and minute of the parsed time are used, and they are added
						// to Terminstart. Example: a start day held as midnight plus Uhrzeit 14:30
						// gives that day at 14:30. Because the value is added rather than set, the
						// date must already be there.
						DateTime dtm = DateTime.Parse(val);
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
						// The time is added to whatever Terminende already holds: the date from
						// Endtermin, or for a one-off without Endtermin its start day. So
						// Starttermin and Endtermin must come before Uhrzeitende.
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
						// Erstellt and Geaendert are written as short date and time, so seconds
						// are not kept across a save and load.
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
				// Only presence counts; the element's content is not read and nothing here clears
				// the flag.
				terminstruct.IsArbeitsfrei = true;
				return true;
			}
			else if (xmlreader.Name == "erweitert")
			{
				// Its result becomes this method's result. It is false only when the stream ends
				// before the erweitert end tag.
				return parseXMLTerminErweitert(xmlreader, terminstruct, kategoriecontainer);
			}
			else if (xmlreader.Name == "Aufgabe")
			{
				// Likewise true once parseXmlTerminaufgabe reaches the Aufgabe end tag.
				return parseXmlTerminaufgabe(xmlreader, terminstruct);
			}
			// Zaehlung and Intervall count as common content only for recurring appointments. For
			// type 1 they fall through, false is returned and the element is ignored. Endtermin
			// is read for every type (a one-off writes it when it ends on a later day).
			if (terminstruct.Occurence.Type!=Occurence.RepeatType.TerminEinmalig || xmlreader.Name == "Endtermin") {
				// Nicht Einmalig
				if (xmlreader.Name == "Endtermin")
				{
					if (xmlreader.MoveToContent()!=XmlNodeType.None)
					{
						string val = xmlreader.ReadString();
						try
						{
							// Replaces the whole end value. For a one-off this overrides the start
							// day copied by Starttermin.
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
					// The flag is set from the element's presence, before its count is parsed.
					terminstruct.HasTerminZaehlung=true;
					if (xmlreader.MoveToContent()!=XmlNodeType.None)
					{
						string val = xmlreader.ReadString();
						try
						{
							// A count that is not an integer aborts the read with a wrapped
							// exception.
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
							// The writer omits Intervall when it is 1, so an absent element leaves
							// whatever value CreateTermin gave the new appointment.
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

			// Unknown names come back as not consumed. Outside the monatlich branch the caller
			// ignores that and reads on, so any child elements of an unknown element meet the
			// caller's loop one by one.
			return false;
		}

		/// <summary>
		/// Reads erweitert: first the category names from an attribute, then the flag elements up
		/// to its end tag. Returns true when the element is fully consumed, false if the stream
		/// ends first.
		/// </summary>
		private bool parseXMLTerminErweitert(XmlTextReader xmlreader, Appointment terminstruct, KategorieContainer kategoriecontainer)
		{
			// The writer stores categories in "special"; "kategorie" is consulted only when
			// "special" is absent.
			string sval = xmlreader.GetAttribute("special");

			if (sval==null)
				sval = xmlreader.GetAttribute("kategorie");
			if (sval!=null)
			{
				// The writer wraps each name in '#' on both sides, so splitting yields empty
				// parts. Example: "#Arbeit##Privat#" splits into "", "Arbeit", "", "Privat", "",
				// and only the two names pass the length check below.
				string[] arr = sval.Split(new char[]{'#'});
				foreach (string kat in arr)
				{
					// Trim drops surrounding spaces, so " Arbeit " and "Arbeit" name the same
					// category.
					string katnname = kat.Replace('#',' ').Trim();
					if (katnname.Length>0)
					{
						// An unknown name creates and registers a new category, so a file can
						// bring in categories of its own. A name repeated in the attribute finds
						// the category registered the first time.
						Kategorie kategorie = kategoriecontainer.GetKategorie(katnname);
						if (kategorie==null)
						{
							kategorie = new Kategorie();
							kategorie.Name = katnname;
							kategoriecontainer.AddKategorie(kategorie);
						}
						// The appointment keeps the name as the category object holds it, not the
						// object itself.
						terminstruct.Kategorien.Add(kategorie.Name);
					}
				}
			}
			// Heute and Vorschau are on by default for a new appointment; here their absence
			// means off, as the writer always writes erweitert.
			terminstruct.ShowInHeute=false;
			terminstruct.ShowInVorschau=false;
			// An empty <erweitert/> has no end tag and holds no flags.
			if (xmlreader.IsEmptyElement)
				return true;
			// The flag elements are empty, and each one present switches its flag on. Privat and
			// erledigt are not reset beforehand, so without their elements they keep the value the
			// appointment already had.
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


		/// <summary>
		/// Reads the children of Alarm in any order until the Alarm end tag, where it returns true;
		/// it returns false if the stream ends first.
		/// </summary>
		private bool parseXmlAlarm(XmlTextReader xmlreader, Appointment terminstruct)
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
								// Takes the date part of Terminstart and the hour and minute from
								// Zeit, with seconds zero. It relies on Starttermin having been
								// read, which the writer ensures by emitting Starttermin before
								// Alarm; otherwise the date is whatever Terminstart held.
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
						// Read without MoveToContent. An empty Erinnerung gives an empty string,
						// which int.Parse rejects, so the read fails with the wrapped exception.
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

		/// <summary>
		/// Reads a Zeitenliste. Each Eintrag becomes a fresh AppointmentDate, which is appended to
		/// the appointment's list when the Eintrag end tag is reached. Returns true at the
		/// Zeitenliste end tag, false if the stream ends before it.
		/// </summary>
		private bool ParseXmlTerminliste(XmlTextReader xmlreader, Appointment terminstruct)
		{
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Eintrag")
					{
						AppointmentDate trm = new AppointmentDate();
						// ResetData gives the entry its defaults before any child value is
						// applied.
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
											// The end and the alarm start on the same date as the
											// start, so the times read later are added onto that
											// day.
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
											// Example: a start day at midnight plus Uhrzeit 22:00
											// gives 22:00 on that day.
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

											// Example: Uhrzeit 22:00 and Uhrzeitende 02:00 first
											// give an end at 02:00 on the start day, which is
											// before the start, so one day is added and the entry
											// ends at 02:00 the next day. The check relies on
											// Uhrzeit coming before Uhrzeitende, the order the
											// writer uses.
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
											// AlarmUhrzeit still holds midnight of the start day,
											// so the result is that day at the given hour and
											// minute.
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
									trm.Status=AppointmentDate.Arbeitsfrei;
								else if (xmlreader.Name=="erledigt")
									trm.Status=AppointmentDate.Erledigt;
								else if (xmlreader.Name=="nicht erledigt")
									trm.Status=AppointmentDate.NichtErledigt;
                                else if (xmlreader.Name == "Ort")
                                    trm.Ort = xmlreader.ReadString();
                                else if (xmlreader.Name == "Name")
                                    trm.Name = xmlreader.ReadString();

							}
							else if (xmlreader.NodeType==XmlNodeType.EndElement)
							{
								// The entry is appended only here. An entry cut off by the end of
								// the stream is dropped, while the caller still adds the
								// appointment itself.
								if (xmlreader.Name=="Eintrag")
								{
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

		/// <summary>
		/// Reads an Ausnahmenliste of exceptions to a recurrence. An Eintrag with Status
		/// "verschoben" becomes an AppointmentDate for a moved occurrence. Any other status,
		/// including "geloescht" or a missing attribute, leaves trmx null, and then only
		/// Originaltermin is used, to record a deleted occurrence.
		/// </summary>
		private bool ParseXmlAusnahmenliste(XmlTextReader xmlreader, Appointment terminstruct)
		{
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					if (xmlreader.Name=="Eintrag")
					{
						// Read while the reader is still on the Eintrag start tag, before any
						// child is visited.
						string stx = xmlreader.GetAttribute("Status");
						AppointmentDate trmx = null;
						if (stx=="verschoben") {
							trmx=new AppointmentDate();
							trmx.ResetData();
						}
						else if (stx=="geloescht") {
							// nichts zu tun, geloesch
						}
						while (xmlreader.Read())
						{
							if (xmlreader.NodeType==XmlNodeType.Element)
							{
								// For a deleted entry the trmx!=null conditions skip every element
								// except Originaltermin.
								if (xmlreader.Name=="Starttermin" && trmx!=null)
								{
									if (xmlreader.MoveToContent()!=XmlNodeType.None)
									{
										string val = xmlreader.ReadString();
										try
										{
											// As in Zeitenliste, the end and the alarm start on
											// the start date, so later times are added onto it.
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
											// A deleted date is recorded at once. For a moved
											// entry it only sets Originaldate, and the entry is
											// handed over at the Eintrag end tag.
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

											// Same overnight rule as in Zeitenliste: an end time
											// earlier than the start time moves the end to the
											// next day.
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
									trmx.Status=AppointmentDate.Arbeitsfrei;
								else if (xmlreader.Name=="erledigt" && trmx!=null)
									trmx.Status=AppointmentDate.Erledigt;
								else if (xmlreader.Name=="nicht erledigt" && trmx!=null)
									trmx.Status=AppointmentDate.NichtErledigt;

							}
							else if (xmlreader.NodeType==XmlNodeType.EndElement)
							{
								if (xmlreader.Name=="Eintrag")
								{
									// trmx is null for every status other than "verschoben", and
									// AddTerminMoved ignores null.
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

		/// <summary>
		/// Builds the weekly day mask from the empty day elements inside Wochentage and stores it
		/// in the appointment. Returns true once stored; if the stream ends before the end tag it
		/// returns false and stores nothing.
		/// </summary>
		private static bool ParseXmlWochentage(XmlTextReader xmlreader, Appointment terminstruct)
		{
			// The weekdays are collected as a bit mask from scratch: Montag=1, Dienstag=2,
			// Mittwoch=4 and so on up to Sonntag=64. For example, Montag plus Freitag gives 17.
			// They are gathered in a local, as the Wochentage getter fills in a default for 0.
			Occurence.Weekday wochentage=0;
			// An empty <Wochentage/> has no end tag: it is an empty list.
			if (xmlreader.IsEmptyElement)
			{
				// An empty element sets Montag, the same result as a list that names no day.
				terminstruct.Occurence.Wochentage=Occurence.Weekday.Montag;
				return true;
			}

			while (xmlreader.Read())
			{

				if (xmlreader.NodeType==XmlNodeType.Element)
				{
					// Each day element ORs in its bit, so a day named twice leaves the mask
					// unchanged.
					if (xmlreader.Name=="Montag")
						wochentage=wochentage|Occurence.Weekday.Montag;
					else if (xmlreader.Name=="Dienstag")
						wochentage=wochentage|Occurence.Weekday.Dienstag;
					else if (xmlreader.Name=="Mittwoch")
						wochentage=wochentage|Occurence.Weekday.Mittwoch;
					else if (xmlreader.Name=="Donnerstag")
						wochentage=wochentage|Occurence.Weekday.Donnerstag;
					else if (xmlreader.Name=="Freitag")
						wochentage=wochentage|Occurence.Weekday.Freitag;
					else if (xmlreader.Name=="Samstag")
						wochentage=wochentage|Occurence.Weekday.Samstag;
					else if (xmlreader.Name=="Sonntag")
						wochentage=wochentage|Occurence.Weekday.Sonntag;
				}
				else if (xmlreader.NodeType==XmlNodeType.EndElement)
				{
					if (xmlreader.Name=="Wochentage") 
					{
						// A list without days falls back to Montag, so a weekly appointment read
						// from a file never gets an empty mask.
						if (wochentage==0)
							wochentage=Occurence.Weekday.Montag;
						terminstruct.Occurence.Wochentage=wochentage;
						return true;
					}
				}
			}
			return false;
		}

        /// <summary>
        /// Reads the task attached to an appointment until the Aufgabe end tag, where it returns
        /// true; it returns false if the stream ends first.
        /// </summary>
        private bool parseXmlTerminaufgabe(XmlTextReader xmlreader, Appointment terminstruct)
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
                        // Faellig and PreCreate (days relative to each occurrence) are recognised but
                        // their values are not taken over: the todo has only absolute dates.
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                        {
                            int prioritaet;
                            // A priority that is not an integer is skipped and the existing value
                            // kept, unlike the other numbers in this file, which abort the read.
                            if (int.TryParse(xmlreader.ReadString(), out prioritaet))
                                terminstruct.Aufgabe.Prioritaet = prioritaet;
                        }
                    }
                    else if (xmlreader.Name == "Bemerkung")
                    {
                        if (xmlreader.MoveToContent() != XmlNodeType.None)
                            terminstruct.Aufgabe.Bemerkung = xmlreader.ReadString();
                    }
                    else if (xmlreader.Name == "Faellig")
                    {
                        // The text is left unread; the loop's next Read visits it as a text node,
                        // which is ignored.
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
		/// Schreibt eine leere Termindatei
		/// </summary>
		public bool WriteTermineSecure(string dateiname)
		{
			// Saves a freshly constructed container, so the file still holds the DeskTimer root
			// with that container's NetLength and NetDate.
			return WriteTermineSecure(dateiname, new AppointmentContainer(new KategorieContainer()));
		}

		public bool WriteTermineSecure(string dateiname, AppointmentContainer terminContainer)
		{
			// SecureFileHandler receives this serializer together with the data; WriteFile below
			// accepts this container form.
			return SecureFileHandler.SaveFileSecure(dateiname, this, terminContainer);
		}

		public bool WriteTermineSecure(string dateiname, List<Appointment> termine, int netlength, DateTime netdate)
		{
			// The three values are packed into a Tuple so they fit the single data argument;
			// WriteFile unpacks them again.
			return SecureFileHandler.SaveFileSecure(dateiname, this, Tuple.Create(termine, netlength, netdate));
		}

		/// <summary>
		/// data must be an AppointmentContainer; any other object makes the cast throw
		/// InvalidCastException before reading starts.
		/// </summary>
		public bool ReadFile(Stream inputstream, object data)
		{
			// ReadTermine returns false when there was no error.
			return !ReadTermine(inputstream, (AppointmentContainer)data);
		}

		public bool WriteFile(Stream outputstream, object data)
		{
			// A container is tried first. Anything else must be the Tuple built by the list
			// overload, or the cast throws InvalidCastException.
			AppointmentContainer terminContainer = data as AppointmentContainer;
			if (terminContainer != null)
				return WriteTermine(outputstream, terminContainer);
			Tuple<List<Appointment>, int, DateTime> termine = (Tuple<List<Appointment>, int, DateTime>)data;
			return WriteTermine(outputstream, termine.Item1, termine.Item2, termine.Item3);
		}

		public bool WriteTermine(Stream outputstream, AppointmentContainer terminContainer)
		{
			// Passes the container's list and net values on, so both write paths share one
			// implementation.
			return WriteTermine(outputstream, terminContainer.Termine, terminContainer.Netlength, terminContainer.Netdate);
		}

		/// <summary>
		/// Schreibt die Termine in einen Stream
		/// </summary>
		/// <param name="outputstream">Outputstream</param>
		/// <param name="termine">Termine</param>
		/// <returns>false wenn fehlgeschlagen</returns>
		public bool WriteTermine(Stream outputstream, ICollection<Appointment> termine, int netlength, DateTime netdate)
		{
			// die termine als XML speichern; CustomXmlTextWriter keeps € in encodings without it
			CustomXmlTextWriter xmlwriter = new CustomXmlTextWriter(outputstream, _encoding);
			xmlwriter.Formatting=Formatting.Indented;
			// Indentation only affects layout; the reader skips whitespace because it acts only on
			// Element and EndElement nodes.
			xmlwriter.Indentation=3;
			xmlwriter.IndentChar=' ';

			// true writes standalone="yes" in the XML declaration.
			xmlwriter.WriteStartDocument(true);
            xmlwriter.WriteStartElement("DeskTimer");
            // ReadTermine does not check this attribute.
            xmlwriter.WriteAttributeString("version", "2.6");
			// NetLength and NetDate come before any appointment, at the level where ReadTermine
			// looks for them.
			xmlwriter.WriteElementString("NetLength", netlength.ToString());
			// Short date and short time follow the current culture and drop seconds; ReadTermine
			// parses them back with DateTime.Parse under the culture in effect when reading.
			xmlwriter.WriteElementString("NetDate", netdate.ToShortDateString()+" "+netdate.ToShortTimeString());

#region termine
			foreach (Appointment trm in termine)
			{
				// Each repeat type picks one element name; a type not covered by these cases
				// writes nothing for its appointment.
				switch (trm.Occurence.Type)
				{
					case Occurence.RepeatType.TerminEinmalig:
						// einmalig
                        
						xmlwriter.WriteStartElement("einmalig");
						// Every appointment element starts with Beschreibung, id, Erstellt and
						// Geaendert. The reader accepts them in any order, since the common parser
						// matches by name.
						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						// Only the date; Alarm and Uhrzeit follow later and are added onto it when
						// read.
						xmlwriter.WriteElementString("Starttermin", trm.Occurence.Termin.Terminstart.ToShortDateString());
						// Endtermin only for a one-off over several days; readers that ignore it
						// keep the start day.
						if (trm.Occurence.Termin.Terminende.Date > trm.Occurence.Termin.Terminstart.Date)
							xmlwriter.WriteElementString("Endtermin", trm.Occurence.Termin.Terminende.ToShortDateString());
						if (trm.IsArbeitsfrei) 
						{
							xmlwriter.WriteStartElement("arbeitsfrei");
							xmlwriter.WriteEndElement();
						}
						// For one-offs the order is Alarm, EMail, Aufgabe, then the times; Alarm
						// needs only Starttermin, which is already written.
						WriteAlarm(xmlwriter, trm);
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						// Uhrzeitende is written only together with Uhrzeit, so the reader always
						// sees a start time whenever it sees an end time.
						if (trm.Occurence.Termin.HasUhrzeitVon)
						{
							xmlwriter.WriteElementString("Uhrzeit", trm.Occurence.Termin.Terminstart.ToShortTimeString());
							if (trm.Occurence.Termin.HasUhrzeitBis)
							{
								xmlwriter.WriteElementString("Uhrzeitende", trm.Occurence.Termin.Terminende.ToShortTimeString());
							}
						}
						// A null remark omits Anmerkung; an empty one is still written.
						if (trm.Bemerkung!=null)
							xmlwriter.WriteElementString("Anmerkung", trm.Bemerkung);
						// Written for every appointment, even with no categories or flags set.
						WriteErweitert(xmlwriter, trm);
						xmlwriter.WriteEndElement();
						break;
                    // A list appointment writes no Starttermin of its own; its dates live in the
                    // Zeitenliste entries.
                    case Occurence.RepeatType.TerminEinmaligListe:
                        // Terminliste   
						xmlwriter.WriteStartElement("terminliste");
						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						// Read back by the common parser, which accepts Zaehlung for every type
						// except a one-off.
						if (trm.HasTerminZaehlung)
						{
							xmlwriter.WriteElementString("Zaehlung", trm.TerminZaehlungStart.ToString());
						}
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						// List appointments write Alarm inline rather than through WriteAlarm. The
						// block appears only when a file, a parameter or a suppressed message is
						// set, with the strings compared against the empty string, and it never
						// carries Zeit, because each list entry has its own Alarmzeit.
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

							// Here the reminder is written only when the block itself is written.
							if (trm.Occurence.Termin.HasReminder)
								xmlwriter.WriteElementString("Erinnerung", trm.Occurence.Termin.RemindTagevorher.ToString());

							xmlwriter.WriteEndElement();
						}
						// An empty or null list writes no Zeitenliste at all.
						if (trm.Occurence.TerminListe!=null && trm.Occurence.TerminListe.Count>0)
						{
							xmlwriter.WriteStartElement("Zeitenliste");
							IEnumerator trmenum = trm.Occurence.TerminListe.GetEnumerator();
							int xc=0;
							while (trmenum.MoveNext())
							{
								// Entries are written in the list's enumeration order, and the
								// reader appends them in the same order.
								AppointmentDate trmxx = (AppointmentDate)trmenum.Current;
								xmlwriter.WriteStartElement("Eintrag");
								// Starttermin comes first in each entry so the reader can add
								// Uhrzeit, Uhrzeitende and Alarmzeit onto its date.
								xmlwriter.WriteElementString("Starttermin", trmxx.Terminstart.ToShortDateString());
								if (trmxx.HasUhrzeitVon)
									xmlwriter.WriteElementString("Uhrzeit", trmxx.Terminstart.ToShortTimeString());
								if (trmxx.HasUhrzeitBis)
									xmlwriter.WriteElementString("Uhrzeitende", trmxx.Terminende.ToShortTimeString());
								if (trmxx.HasAlarmUhrzeit)
									xmlwriter.WriteElementString("Alarmzeit", trmxx.AlarmUhrzeit.ToShortTimeString());
								if (trmxx.HasReminder)
									xmlwriter.WriteElementString("Erinnerung", trmxx.RemindTagevorher.ToString());

								// Only the three known statuses produce an element; any other
								// status writes none and reads back as the ResetData default.
								switch (trmxx.Status)
								{
									case AppointmentDate.Arbeitsfrei:
										WriteEmptyElement(xmlwriter,"arbeitsfrei");
										break; 
									case AppointmentDate.Erledigt:
										WriteEmptyElement(xmlwriter,"erledigt");
										break; 
									case AppointmentDate.NichtErledigt: 
										WriteEmptyElement(xmlwriter,"nicht erledigt");
										break; 
								}

								// Name and Ort are written only when they hold text.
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
					case Occurence.RepeatType.TerminWoechentlich:
					case Occurence.RepeatType.TerminTaeglich:
					case Occurence.RepeatType.TerminMonatlich:
					// TerminMonatlichSpecial shares the "monatlich" element with TerminMonatlich.
					// The reader tells the two apart only by the Wochentag and Wochennummer
					// elements.
					case Occurence.RepeatType.TerminMonatlichSpecial:
					case Occurence.RepeatType.TerminJaehrlich:
						// The five recurring types share one body, and only the element name
						// differs.
						if (trm.Occurence.Type==Occurence.RepeatType.TerminJaehrlich)
			                xmlwriter.WriteStartElement("jaehrlich");
                        else if (trm.Occurence.Type==Occurence.RepeatType.TerminWoechentlich)
                            xmlwriter.WriteStartElement("woechentlich");
                        else if (trm.Occurence.Type==Occurence.RepeatType.TerminTaeglich)
                            xmlwriter.WriteStartElement("taeglich");
                        else if (trm.Occurence.Type==Occurence.RepeatType.TerminMonatlich)
                            xmlwriter.WriteStartElement("monatlich");
                        else if (trm.Occurence.Type==Occurence.RepeatType.TerminMonatlichSpecial)
                            xmlwriter.WriteStartElement("monatlich");

						xmlwriter.WriteElementString("Beschreibung", trm.Name);
						xmlwriter.WriteElementString("id", trm.Id);
						xmlwriter.WriteElementString("Erstellt", trm.Erstellt.ToShortDateString()+" "+trm.Erstellt.ToShortTimeString());
						xmlwriter.WriteElementString("Geaendert", trm.Geaendert.ToShortDateString()+" "+trm.Geaendert.ToShortTimeString());

						xmlwriter.WriteElementString("Starttermin", trm.Occurence.Termin.Terminstart.ToShortDateString());
						// Recurring appointments always write Endtermin, unlike one-offs.
						xmlwriter.WriteElementString("Endtermin", trm.Occurence.Termin.Terminende.ToShortDateString());
						// An interval of 1 is left out, and the reader then keeps the new
						// appointment's value.
						if (trm.Occurence.Intervall!=1)
							xmlwriter.WriteElementString("Intervall", trm.Occurence.Intervall.ToString());
						if (trm.Occurence.Type==Occurence.RepeatType.TerminMonatlichSpecial) {
							// monatliche 1. Mo
							string wokstring="";
							// The weekday as the two-letter code the reader understands; a value
							// that matches none of the seven writes an empty Wochentag.
							if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Sonntag) wokstring="So";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Montag) wokstring="Mo";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Dienstag) wokstring="Di";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Mittwoch) wokstring="Mi";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Donnerstag) wokstring="Do";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Freitag) wokstring="Fr";
							else if (trm.Occurence.MonatSpecialWochentag==Occurence.Weekday.Samstag) wokstring="Sa";
							xmlwriter.WriteElementString("Wochentag", wokstring);
							string wonstring="";
							// Week numbers 0 to 3 become the ordinals and a negative one becomes
							// "letzte". Example: -1 is written as "letzte" and, like any text the
							// reader does not know, read back as -1.
							if (trm.Occurence.MonatSpecialWochennummer==0) wonstring="erste";
							else if (trm.Occurence.MonatSpecialWochennummer==1) wonstring="zweite";
							else if (trm.Occurence.MonatSpecialWochennummer==2) wonstring="dritte";
							else if (trm.Occurence.MonatSpecialWochennummer==3) wonstring="vierte";
							else if (trm.Occurence.MonatSpecialWochennummer<0) wonstring="letzte";
							xmlwriter.WriteElementString("Wochennummer", wonstring);
						}
						if (trm.Occurence.Type==Occurence.RepeatType.TerminWoechentlich)
						{
							// Wochenintervall
							xmlwriter.WriteStartElement("Wochentage");
							// One empty element for each bit set in the mask. Example: mask 65
							// (Montag 1 plus Sonntag 64) writes Montag and Sonntag. A mask with no
							// bits set writes an empty Wochentage, which the reader turns into
							// Montag.
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Montag)!=0) WriteEmptyElement(xmlwriter, "Montag");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Dienstag)!=0) WriteEmptyElement(xmlwriter, "Dienstag");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Mittwoch)!=0) WriteEmptyElement(xmlwriter, "Mittwoch");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Donnerstag)!=0) WriteEmptyElement(xmlwriter, "Donnerstag");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Freitag)!=0) WriteEmptyElement(xmlwriter, "Freitag");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Samstag)!=0) WriteEmptyElement(xmlwriter, "Samstag");
							if ((trm.Occurence.Wochentage&Occurence.Weekday.Sonntag)!=0) WriteEmptyElement(xmlwriter, "Sonntag");
							xmlwriter.WriteEndElement();
						}

						if (trm.HasTerminZaehlung)
						{
							xmlwriter.WriteElementString("Zaehlung", trm.TerminZaehlungStart.ToString());
						}
						
						// Alarm follows Starttermin so the reader can take the alarm date from it.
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
								    AppointmentDate trmxx = (AppointmentDate)trmenum.Current;
                                    xmlwriter.WriteStartElement("Eintrag");
							        // Status goes into an attribute so the reader knows from the
							        // start tag whether to build an AppointmentDate.
							        xmlwriter.WriteAttributeString("Status", "verschoben");
								    xmlwriter.WriteElementString("Starttermin", trmxx.Terminstart.ToShortDateString());
                                    // The reader accepts Starttermin and Originaltermin in either
                                    // order.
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
									    case AppointmentDate.Arbeitsfrei:
										    WriteEmptyElement(xmlwriter,"arbeitsfrei");
										    break; 
									    case AppointmentDate.Erledigt:
										    WriteEmptyElement(xmlwriter,"erledigt");
										    break; 
									    case AppointmentDate.NichtErledigt: 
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
                                    // A deleted occurrence carries only its date.
                                    xmlwriter.WriteElementString("Originaltermin", dtm.ToShortDateString());
                                    xmlwriter.WriteEndElement();
								    xc++;
							     }
						     }
						     xmlwriter.WriteEndElement();
						}
                        // Here EMail and Aufgabe come after the exceptions; the reader matches
                        // them by name wherever they appear.
                        WriteEmail(xmlwriter, trm);
                        WriteAufgabe(xmlwriter, trm);
						// Unlike one-offs, Uhrzeit and Uhrzeitende are written independently of
						// each other. Both follow Starttermin and Endtermin, onto which they are
						// added when read.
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

			// WriteEndDocument closes the DeskTimer element and any other element still open.
			xmlwriter.WriteEndDocument();
			// Pushes buffered output to the stream. The writer is not closed here, which leaves
			// the stream to the caller.
			xmlwriter.Flush();

			// Always true; write errors surface as exceptions from the writer or the stream.
			return true;
		}

		/// <summary>
		/// Writes the Alarm block for one-off and recurring appointments. Here a string counts as
		/// set when it is not null, so an empty string still triggers the block and writes an empty
		/// child element. The children appear as Zeit, Wavfile, Programmfile, Fileparameter,
		/// KeineAlarmMessage, Erinnerung, though parseXmlAlarm accepts any order.
		/// </summary>
		private void WriteAlarm(CustomXmlTextWriter xmlwriter, Appointment trm)
		{
			if (trm.Occurence.Termin.HasAlarmUhrzeit || trm.AlarmWavFile!=null || trm.AlarmFile!=null || trm.AlarmFileParm!=null || !trm.ShowAlarmMessage || trm.Occurence.Termin.HasReminder)
			{
				xmlwriter.WriteStartElement("Alarm");
				if (trm.Occurence.Termin.HasAlarmUhrzeit)
				{
					// Only hours and minutes are written; the reader rebuilds the date from
					// Starttermin.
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
					// An empty marker: its presence alone turns the alarm message off when read.
					WriteEmptyElement(xmlwriter,"KeineAlarmMessage");
				}

				if (trm.Occurence.Termin.HasReminder)
					xmlwriter.WriteElementString("Erinnerung", trm.Occurence.Termin.RemindTagevorher.ToString());

				xmlwriter.WriteEndElement();
			}
		}

		#endregion

		/// <summary>
		/// Writes an element without content, which the reader handles by its name alone.
		/// </summary>
		private void WriteEmptyElement(CustomXmlTextWriter xmlwriter, string name)
		{
			xmlwriter.WriteStartElement(name);
			xmlwriter.WriteEndElement();
		}


        /// <summary>
        /// Writes nothing unless EmailAktiv is set. The subject is the EMail element's text and the
        /// recipient its Empfänger attribute, and the body goes into a separate EMailText element,
        /// the layout ParseXmlTerminCommonContent reads.
        /// </summary>
        private void WriteEmail(CustomXmlTextWriter xmlwriter, Appointment trm)
        {
            if (trm.EmailAktiv)
            {
                xmlwriter.WriteStartElement("EMail");
                xmlwriter.WriteAttributeString("Empfänger", trm.EmailTo);
                xmlwriter.WriteString(trm.EmailSubject);
                xmlwriter.WriteEndElement();
                xmlwriter.WriteElementString("EMailText", trm.EmailText);
            }
        }

        /// <summary>
        /// Writes the task only when HasAufgabe reports one. Its three elements are the ones
        /// parseXmlTerminaufgabe reads, and the priority is written as a plain integer.
        /// </summary>
        private void WriteAufgabe(CustomXmlTextWriter xmlwriter, Appointment trm)
        {
            if (trm.HasAufgabe())
            {
                xmlwriter.WriteStartElement("Aufgabe");
                xmlwriter.WriteElementString("Name", trm.Aufgabe.Name);
                xmlwriter.WriteElementString("Priorität", trm.Aufgabe.Prioritaet.ToString());
                xmlwriter.WriteElementString("Bemerkung", trm.Aufgabe.Bemerkung);
                xmlwriter.WriteEndElement();
            }
        }

		/// <summary>
		/// Always writes erweitert, joining the categories into the special attribute and writing
		/// one empty element per flag that is set; a cleared flag writes nothing.
		/// </summary>
		private void WriteErweitert(CustomXmlTextWriter xmlwriter , Appointment trm)
		{
			xmlwriter.WriteStartElement("erweitert");

			#region Kategorien schreiben

			if (trm.Kategorien.Count>0)
			{
				string kats="";
				for (int i=0;i<trm.Kategorien.Count;i++)
				{
					string kat = trm.Kategorien[i];
					// Each name is wrapped in '#' on both sides, so two categories give for
					// example "#Arbeit##Privat#", which parseXMLTerminErweitert splits back into
					// the names.
					kats=kats+"#"+kat+"#";
				}
				// With no categories the attribute is left out, so the reader finds neither
				// special nor kategorie and adds no category.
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
