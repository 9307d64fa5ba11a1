using System;
using System.Collections;

namespace Termine.Termine
{
	/// <summary>
	/// Eine Klasse, die Informationen  (Schablone) für einen Termin enthält
	/// Ein sich wiederholender Termin ist ein Termin mit einer Occurence. 
	/// Ein einfacher Termin hat einen Type = TERMIN_EINMALIG. Wenn das der FALL ist wird für die TerminDatum die StartZeit angenommen
	/// Die Occurrence eines Terminattributs bzw Terminstruct erhält man aus der Eigenschaft Occurence. 
	/// Occurence liefert instanz eine Occurence die auch gleichzeitig für die Verwendung genutzt wird. 
	/// Man kann ein Terminattribut direkt angelegen in dem man ein Termin Attribut für den 
	/// Termin und eine entsprechende Occurence anlegt.
	/// </summary>
	/// <remarks>Um eine Serie leicht anlegen zu können, kann man die Daten setzen und an den Termin anhängen. 
	/// Verschiebungen von Terminen geschehen automatisch. Löscht man einen Termin muss der Benutzer selbst einen neuen Termin eintragen. 
	/// (Nach der Verschiebung liegt dieser nicht im Serienrythmus).</remarks>
	public class Occurence
	{

	
		/// <summary>
		/// Recurrence kinds accepted by Type; the setter ignores any value outside
		/// TERMIN_EINMALIG..TERMIN_LISTE, so Type stays unchanged (0 on a new object) when an
		/// out-of-range value is set.
		/// </summary>
		public const int TERMIN_EINMALIG				= 1;
		public const int TERMIN_JAEHRLICH		= 2;
		public const int TERMIN_MONATLICH		= 3;
		public const int TERMIN_MONATLICH_SPECIAL = 4;
		public const int TERMIN_WOECHENTLICH		= 5;
		public const int TERMIN_TAEGLICH			= 6;
		public const int TERMIN_LISTE = 7;
		
		/// <summary>
		/// Weekday bits for Wochentage, Monday = bit 0 up to Sunday = bit 6; the weekly loop walks
		/// tmpw 1,2,4..64 from a Monday, so this order must match the day order.
		/// </summary>
		public const int	MONTAG		= 1;
		public const int	DIENSTAG	= 2;
		public const int	MITTWOCH	= 4;
		public const int	DONNERSTAG	= 8;
		public const int	FREITAG		= 16;
		public const int	SAMSTAG		= 32;
		public const int	SONNTAG		= 64;
		
		
		
		private int _type;
		private int _intervall = 1;		
		private int _wochentage;		
		private DayOfWeek _monatsspecialwochentag;
		private int _monatsspecialwochennummer;
		/// <summary>
		/// Holds DateTime entries of cancelled occurrences, created lazily; null means none were
		/// ever cancelled.
		/// </summary>
		private ArrayList _trmdeleted;
		/// <summary>
		/// Holds Termin entries; for TERMIN_LISTE these are the explicit occurrences, for all other
		/// types the moved ones (Originaldate = old slot, Terminstart = new slot). Created lazily.
		/// </summary>
		private ArrayList _trmmoved;
	
		/// <summary>
		/// Zugriff auf das Termin Objekt, dass mittelbar in Occurence eingebettet ist.
		/// </summary>
		private readonly Termin _termin = new Termin();

		/// <summary>
		/// Erstellt ein Occurence Objekt
		/// </summary>
		public Occurence()
		{
		}
		
		public Termin Termin
		{
			get
			{
				return _termin;
			}
		}
		
		/// <summary>
		/// Setzt oder liest den Type des Termins
		/// </summary>
		public int Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (value>=TERMIN_EINMALIG && value <=TERMIN_LISTE) 
				{
					_type = value;
				} 				
			}
		}
		/// <summary>
		/// Das Intervall für den Termin
		/// </summary>
		public int Intervall { 
			get
			{
				return _intervall;
			}
			set
			{
				_intervall = value;
			}
		}


		/// <summary>
		/// Die Wochentage
		/// </summary>
		public int Wochentage
		{
			get
			{
				return _wochentage;
			}
			set
			{
				_wochentage = value;
			}
		}

		/// <summary>
		/// Bestimmt den Wochentag bei MONATLICH_SPECIAL
		/// </summary>
		public DayOfWeek MonatSpecialWochentag
		{
			get
			{
				return _monatsspecialwochentag;
			}
			set
			{
				_monatsspecialwochentag = value;
			}
		}
		
		/// <summary>
		/// Bestimmt die Wochennummer bei MONATLICH_SPECIAL
		/// </summary>
		public int MonatSpecialWochennummer
		{
			get
			{
				return _monatsspecialwochennummer;
			}
			set
			{
				// Clamped to -4..3. Non-negative values count from the first matching weekday (0 =
				// first), negative ones from the last (-1 = last, -4 = fourth from last).
				if (value<-4) _monatsspecialwochennummer = -4;
				else
					if (value>3) _monatsspecialwochennummer = 3;
				else _monatsspecialwochennummer = value;				
			}
		}
		
		/// <summary>
		/// Gibt den echten ersten Termin zu diesem Termin zurück
		/// </summary>
		/// <param name="date">Gibt das Datum an ab dem der Termin begrenzt wird</param>
		/// <returns>Gibt den wahren ersten Termin zurück entspricht also nicht Terminstart</returns>
		/// <exception cref="">none</exception>
		public DateTime GetFirstTermin(DateTime date)
		{

			// DateTime.MinValue is the "no occurrence" marker throughout this class.
			DateTime trmret = DateTime.MinValue;
			DateTime trmdate = date;
			
			// Repeats until an occurrence survives the cancelled and moved checks; each rejected
			// hit advances trmdate by one day and searches again.
			while (trmret == DateTime.MinValue)
			{
			
			   trmret = GetFirstTerminIntern(trmdate);
			   
			   if (trmret == DateTime.MinValue)
			   {
			       if (_trmmoved != null)
			       {
			           // prüfe ab date die verschobenen termine.
			           // bei einem zusätzlichen Termin (QUIET-Mode-Flag) wird dieser geliefert
			           // wenn dieser nicht für den prüfzeitraum gilt, wird DateTime.MinValue geliefert und der
			           // Aufrufer hat CheckMovedQuiet
			           
			           return checkMovedAfter(trmdate);	   
			       }
			       // No regular occurrence left and nothing moved: MinValue.
			       return trmret;
			   }
			   
			   // An diesem Tag ist der neue Termin anstelle des alten?
			   if (_trmdeleted != null)
			   {
			      for (int i = 0; i<_trmdeleted.Count; i++)
			       {
			       	  DateTime dt = (DateTime) _trmdeleted[i];
			       	  if (trmret == dt)
			       	   {
			       	   	 trmret = DateTime.MinValue;
			       	   	 trmdate = trmdate.AddDays(1);
			       	   	 break;      	  
			       	   }       	  
			       }
			      // A cancelled occurrence was hit; search again from the following day.
			      if (trmret==DateTime.MinValue) continue;
			   }
			   
			   if (_trmmoved != null)
			       {
			       	   for (int i=0;i<_trmmoved.Count;i++)
			       	   {
			       	   	   Termin trmt = (Termin) _trmmoved[i];
			       	   	   if (trmret == trmt.Originaldate)
			       	   	   {
			       	   	   	   // A moved occurrence is reported at its new start; if that start
			       	   	   	   // lies before date it is skipped and the search goes on from the
			       	   	   	   // next day.
			       	   	   	   trmret = trmt.Terminstart;
				   	           if (trmt.Terminstart<date) 
				   	           {
				   	           	   trmret = DateTime.MinValue;
				   	               trmdate = trmdate.AddDays(1);
				   	               break;
				   	           }
			       	   	       break;
			       	   	   }
			       	   }
			       }
			}
			
			// A moved occurrence whose original slot lies before date may still start at or after
			// date and before the regular one found above.
			if (_trmmoved != null && _type != TERMIN_LISTE)
			{
				for (int i=0;i<_trmmoved.Count;i++)
				{
					Termin trmt = (Termin) _trmmoved[i];
					if (trmt.Originaldate.Date < date.Date && trmt.Terminstart >= date && trmt.Terminstart < trmret)
						trmret = trmt.Terminstart;
				}
			}
			return trmret;
		}
		
		/// <summary>
		/// Returns the first moved occurrence whose new start is at or after date, in list order
		/// rather than sorted order, or MinValue if there is none.
		/// </summary>
		private DateTime checkMovedAfter(DateTime date)
		{
		   for (int i=0;i<_trmmoved.Count;i++)
		   {
		   	   Termin trmt = (Termin) _trmmoved[i];
		   	   if (trmt.Terminstart>=date)
		   	   {
		   	      return trmt.Terminstart;
		   	   }
		   }
	      return DateTime.MinValue;       
		}
		
		/// <summary>
		/// Computes the first regular occurrence on or after date for the current Type, without
		/// looking at cancelled or moved entries. Returns MinValue if none lies within Terminende;
		/// Intervall must not be 0 for the recurring types.
		/// </summary>
		private DateTime GetFirstTerminIntern(DateTime date)
		{
			DateTime trmtmp;
			int type = Type;
			switch (type)
			{
				case TERMIN_EINMALIG :
				{
					if (date.Date <= _termin.Terminstart.Date)
						return _termin.Terminstart;
					break;
				}
				case TERMIN_JAEHRLICH :
				{
				     if (date.Date <= _termin.Terminende.Date)
				     {
				         int tmdiffjahr = date.Year - _termin.Terminstart.Year;
				         
				         if (tmdiffjahr<0) tmdiffjahr = 0;
				        
                         // Rounds the year gap down to a multiple of the interval, e.g. start
                         // 2010, Intervall 3, date in 2015: gap 5 becomes 3, giving 2013, which is
                         // then stepped to 2016 if it is before date.
                         trmtmp = _termin.Terminstart.AddYears((tmdiffjahr / _intervall) * _intervall);
				         
				         if (trmtmp.Date<date.Date)
				         {
				         	trmtmp = trmtmp.AddYears(_intervall);
				         	if (trmtmp.Date>_termin.Terminende.Date) break;
				         }
				         
				         return trmtmp;
				     }	
				     break;				
				}
				case TERMIN_TAEGLICH :
				{
				     if (date.Date <= _termin.Terminende.Date)
				     {
				       TimeSpan tsp = date.Date - _termin.Terminstart.Date;				    				        
				        
				       if (tsp.Days<0) 
				       { 
				       	trmtmp = _termin.Terminstart;
				       }
				       else
				       {				        
				        // Same rounding in days: start on the 1st, Intervall 3, date on the 8th
				        // gives gap 7 -> 6, the 7th, then stepped to the 10th.
				        trmtmp = _termin.Terminstart.AddDays ((tsp.Days / _intervall) * _intervall);
				       }   
				        
				        if (trmtmp.Date<date.Date)
				        {
				        	trmtmp = trmtmp.AddDays(_intervall);
				        	if (trmtmp.Date>_termin.Terminende.Date) break;
				        }
				        
				        return trmtmp;
				     }	
				     break;
				}
				case TERMIN_WOECHENTLICH :
				{
				     if (date.Date <= _termin.Terminende.Date)
				     {
				       TimeSpan tsp = date.Date - _termin.Terminstart.Date;				    				        
				        
				       if (tsp.Days<0) 
				       { 
				       	trmtmp = _termin.Terminstart;
				       }
				       else
				       {				        
				        // Rounds back to the start of the interval block containing date
				        // (Intervall*7 days), then steps back to that week's Monday so the bit
				        // scan lines up with the weekday flags.
				        trmtmp = _termin.Terminstart.AddDays ((tsp.Days / (_intervall*7)) * (_intervall*7));
				       }   
				        
				       while (trmtmp.DayOfWeek != DayOfWeek.Monday)  
				         trmtmp = trmtmp.AddDays(-1); // auf den Montag stellen
				       int tmpw;
				       // First pass scans the Monday-based week of that block for a flagged day on
				       // or after date and after Terminstart.
				       for (tmpw = 1;tmpw<128;tmpw*=2)
				       {
				         if (((_wochentage & tmpw) != 0) && 
				         	(trmtmp.Date>= date.Date) && 
				         	(trmtmp.Date>=_termin.Terminstart.Date))
				         {
				         	//prüfen, ob Termin im Zeitraum liegt
				         	if (trmtmp.Date<=_termin.Terminende.Date)
				         	   return trmtmp;
				         }
				      trmtmp = trmtmp.AddDays(1);
				      }
				      // nächsten Intervalltag setzen
				      trmtmp = trmtmp.AddDays((_intervall*7) - 7);				      
				      for (tmpw = 1;tmpw<128;tmpw*=2)
				       {
				         if (((_wochentage & tmpw) != 0) && 
				         	(trmtmp.Date>= date.Date))
				         	{
				         		// prüfen, ob Termin im Zeitraum liegt
				         		if (trmtmp.Date<=_termin.Terminende.Date)
				         		   return trmtmp;
				         	}
				      trmtmp = trmtmp.AddDays(1);
				      }
				      
				     }
				      break;  
				}
				case TERMIN_MONATLICH :
				{
			     if (date.Date <= _termin.Terminende.Date)
			     {
				     int tmdiffjahr = date.Year - _termin.Terminstart.Year;
				     int tmdiffmon = date.Month - _termin.Terminstart.Month;
				     int retval = 0;
				     // Negative month gaps (date before start) count as 0 so the search starts at
				     // Terminstart's month.
				     if ((tmdiffmon + (tmdiffjahr * 12)) >= 0)
				          retval = Math.Abs(tmdiffmon + (tmdiffjahr * 12));
                    trmtmp = _termin.Terminstart.AddMonths((retval / _intervall) * _intervall);
                        
				         // Day-of-month comes from Terminstart; AddMonths clamps it, e.g. a start
				         // on Jan 31 plus one month gives Feb 28 or 29.
				         if (trmtmp.Date<date.Date)
				         {
				         	trmtmp = trmtmp.AddMonths(_intervall);
				         	if (trmtmp.Date>_termin.Terminende.Date) break;
				        }
				        
				        return trmtmp;
				   }				        
				   break;
				}
				case TERMIN_MONATLICH_SPECIAL :
				{
				   if (date.Date <= _termin.Terminende.Date)
				   {
				     int tmdiffjahr = date.Year - _termin.Terminstart.Year;
				     int tmdiffmon = date.Month - _termin.Terminstart.Month;
				     int retval = 0;
				     if ((tmdiffmon + (tmdiffjahr * 12)) >= 0)
				          retval = Math.Abs(tmdiffmon + (tmdiffjahr * 12));
					     
				     // From here on the weekday rule alone chooses the day, so the month is
				     // computed from its first day.
				     trmtmp = _termin.Terminstart.AddDays(-(_termin.Terminstart.Day-1)); // auf den ersten des Monats setzen
				     
                     trmtmp = trmtmp.AddMonths((retval / _intervall) * _intervall);
                        
				     if ((trmtmp.Year*12+trmtmp.Month)<(date.Year*12+date.Month))
				     {
				         	trmtmp = trmtmp.AddMonths(_intervall);
				     }
				    
				     int monalt = trmtmp.Month;
				     bool done = false;
				     
				     if (MonatSpecialWochennummer>=0)
				     {
				       while (!done)
				       {
				       	while (trmtmp.DayOfWeek !=MonatSpecialWochentag)
				       		trmtmp = trmtmp.AddDays(1);
				        
				       	// Advances to the n-th matching weekday (0-based); if this runs into the
				       	// next month, that month has no such weekday and the search moves one
				       	// interval on.
				       	trmtmp = trmtmp.AddDays((7*MonatSpecialWochennummer));
				        if (trmtmp.Month!=monalt)
				        {
				        	// in den nächsten Monat rübergerutscht
				        	// Monat setzen und wieder auf den 1. des Monats setzen.
				        	if (trmtmp.Date>_termin.Terminende.Date) break;
				        	trmtmp = trmtmp.AddDays(-(trmtmp.Day-1));
				        	trmtmp = trmtmp.AddMonths(_intervall -1);
				        	monalt = trmtmp.Month;
				        }
				        else done = true;
				       }
				     }
				     else
				     {
				     while (!done)
					     {
					        // Goes to the last day of the month and back to the last matching
					        // weekday; adding 7*(n+1) for negative n counts back from there, e.g.
					        // n = -2 gives 7*(-1), the second-to-last.
					        trmtmp = trmtmp.AddDays (DateTime.DaysInMonth(trmtmp.Year, trmtmp.Month)-1);  // auf den letzten Tag des Monats setzen.
					       	while (trmtmp.DayOfWeek !=MonatSpecialWochentag)
					       		trmtmp = trmtmp.AddDays(-1);
					        				        				        
					       	trmtmp = trmtmp.AddDays((7*(MonatSpecialWochennummer+1)));
					       	if (trmtmp.Month!=monalt) 
					       	{
					       		if (trmtmp.Date>_termin.Terminende.Date) break;
					        	// aus dem Monat rausgefallen ein Wert im nächsten Monat.
					        	trmtmp = trmtmp.AddDays(-(trmtmp.Day-1));// erster des Monat
					        	// The result of AddMonths is discarded here, so trmtmp stays on
					        	// the first of the month that was overflowed into.
					        	trmtmp.AddMonths(_intervall+1); // tricky - nächsten Monat setzen für späteren Zeitpunkt				        	 
					        	monalt = trmtmp.Month;					       		
					       	}
					       	else 
					       	  done = true;
					     }
				     }
					     if (trmtmp.Date > _termin.Terminende.Date) break;				    
					     if (trmtmp.Date < date.Date || trmtmp.Date < _termin.Terminstart.Date)
					         return GetFirstTerminIntern(trmtmp.AddDays(-(trmtmp.Day-1)).AddMonths(1));
				         return trmtmp;
				     }				        
				     break;
				}
				case Occurence.TERMIN_LISTE:
				    if (_trmmoved != null)
				    {
				        for (int ct=0;ct<_trmmoved.Count;ct++)
				        {
				            Termin trmt = (Termin) _trmmoved[ct];
				            // Returns the first list entry whose start is on or after date, in
				            // insertion order, so it is the earliest only if the list was added in
				            // date order.
				            if (date.Date <= trmt.Terminstart) return trmt.Terminstart;
				        }
				    }
				    break;			
			}				
			// Termin ist außerhalb des Intervalls
			return DateTime.MinValue;		
		}

		
		/// <summary>
		/// Zugriff auf alle als gelöscht markierten Termine.
		/// </summary>
		/// <returns>Liste der gelöschten Termine. Eigentlich vom Typ <code>DateTime</code> </returns>
		public ICollection TermineDeleted
		{	get
				{
				// Cancellations do not apply to list appointments, so null is returned for them.
				if (_type == Occurence.TERMIN_LISTE)
				    return null;				
				return _trmdeleted;
				}
		}
	
		/// <summary>
		/// Fügt einen als verschoben markierten Termin hinzu
		/// </summary>
		/// <param name="termin">Der Termin als Objekt vom Typ <code>Termin</code> </param>
		/// <returns>Immer <code>true</code> wenn nichts dazwischen geht.</returns>
		/// <exception cref="none">Keine</exception>
		public bool AddTerminMoved(Termin termin)
		{
			if (termin == null)
				return false;
			if (_type == Occurence.TERMIN_LISTE)
			    return false;
			
			DateTime origdate = DateTime.MinValue;
			Termin deltermin = null;			
			try
			{
			   if (_trmdeleted!=null)
			   {
			      for (int i=0;i<_trmdeleted.Count;i++)
			       {
			       	   DateTime termddt = (DateTime)_trmdeleted[i];
			       	   if (termddt.Equals(termin.Originaldate))
			       	   {
			       	   	  origdate = termddt;
			       	   	  _trmdeleted.RemoveAt(i);
			       	   	  break;       	  
			       	   }     
			       }
			      
			   }
			   if (_trmmoved== null) _trmmoved = new ArrayList();
			   else
			   {
			   	for (int i=0;i<_trmmoved.Count;i++)
			       {
			       	   Termin termddt = (Termin)_trmmoved[i];
			       	   if (termddt.Originaldate.Equals(termin.Originaldate))
			       	   {
			       	   	  deltermin = termddt;
			       	   	  _trmmoved.RemoveAt(i);
			       	   	  break;       	  
			       	   }     
			       }
			      
			   }			   
			   // Jetzt hier prüfen ob der interessierte Tag ein Termin ist
			   // ansonsten muß eine Exception ausgelöst werden!!!
			   
			   DateTime terminday = termin.Originaldate;
			   // erstmal prüfen ob der folgende Tag nicht auch schon Termin ist.
			   DateTime tfirst = GetFirstTermin(terminday.AddDays(1));
			   DateTime temp;
			   if (tfirst.Equals(DateTime.MinValue)) tfirst = DateTime.MaxValue;
			   temp = GetFirstTermin(termin.Terminstart);
			   if (temp.Equals(DateTime.MinValue)) temp = DateTime.MaxValue;			   
			   // temp equal to the original day means the new start reaches back to the moving
			   // occurrence itself, which is allowed.
			   if (!temp.Equals(terminday))
				{
					// der Termin liegt auf einem Termintag			
					// es müßte geprüft werden ob der verschobene Termin in dem
					// Zeitraum zum Intervall paßt.					
					// es kann sich aber keine Überschneidung ergehen
					if (temp.Equals(tfirst))
					{
					   // hier ist der Fehler, versuchter Terminüberschneidung					   
					   if (termin.Terminstart.Equals(temp))
					   	{
					   		throw new Exception("Fehler - An diesem Tag ist schon ein Termin eingetragen. Dies ist nicht zulässig."); // hässlicher Irrtum prüfen
						}
				    }
					else
					{
					  // The new start must not jump over another occurrence: if the next
					  // occurrence after the new start is later or earlier than the one after the
					  // original day, the move crosses a neighbour and is rejected.
					  if (temp.CompareTo(tfirst)>0)
					    throw new Exception("Fehler - Verschiebung nicht zulässig da am " + tfirst.ToShortDateString() + " bereits ein Termin eingetragen ist. \nDer zu verschiebende Termin muss VORHER liegen.");											  
					  if (tfirst.CompareTo(temp)>0)
					       throw new Exception("Fehler - Verschiebung nicht zulässig da am " + temp.ToShortDateString() + " bereits ein Termin eingetragen ist. \nDer zu verschiebende Termin muss NACHHER liegen.");
					  throw new Exception("Fehler - An diesem Tag ist schon ein Termin eingetragen. Dies ist nicht zulässig."); // hässlicher Irrtum prüfen			   
					}
				}
										   			   
			}
			catch (Exception exc)
			{
				if (!origdate.Equals(DateTime.MinValue)) _trmdeleted.Add(origdate);
				if (deltermin!=null) _trmmoved.Add(deltermin);
				// Rethrowing exc resets its stack trace to this point.
				throw exc;
			}
			// Appended, not sorted; checkMovedAfter and the TERMIN_LISTE case read in this order.
			_trmmoved.Add(termin);
			return true;
		}
	
		/// <summary>
		/// Fügt einen als gelöscht markierten Termin hinzu
		/// </summary>
		/// <param name="todelete">Das Datum des gelöschten Termins als Objekt vom Typ <code>DateTime</code> </param>
		/// <returns>Immer <code>true</code> wenn nichts dazwischen geht.</returns>
		public bool AddTerminDeleted(DateTime todelete)
		{
			if (_type == Occurence.TERMIN_LISTE)
			    return false;
			
			if (_trmmoved!=null)
			{
			 for (int i=0;i<_trmmoved.Count;i++)
			       {
			       	   Termin trmdt = (Termin)_trmmoved[i];
			       	   if (trmdt.Terminstart.Equals(todelete))
			       	   {			       	   	  
			       	   	  todelete = trmdt.Originaldate; // den originaltermin
			       	   	  _trmmoved.RemoveAt(i); // löschen
			       	   	  break;       	  
			       	   }     
			       }			      
			}
			
			if (_trmdeleted== null) _trmdeleted = new ArrayList();
			else
			{
			 if (_trmdeleted.IndexOf(todelete)!=-1) return true;
			}
			 _trmdeleted.Add(todelete);
			return true;
		}

		/// <summary>
		/// Adds a termin to the termin list
		/// </summary>
		public bool AddTerminToList(Termin termin)
		{
		    if (_type == Occurence.TERMIN_LISTE)
		    {
		        if (_trmmoved == null) _trmmoved = new ArrayList();
		        _trmmoved.Add(termin);
		        return true;
		    }
		    return false; 
		}

		/// <summary>
		/// Returns the termin list (eigentlich vom Typ <code>Termin</code>)
		/// </summary>
		public ICollection TerminListe
		{
		    get
		    {
		        if (_type == Occurence.TERMIN_LISTE)
		        {
		            return _trmmoved;
		        }
		        return null;
		    }
		}		
		
		
		
		/// <summary>
		/// Zugriff auf alle als verschoben markierten Termine.
		/// </summary>
		/// <returns>Liste der verschobenen Termine. Eigentlich vom Typ <code>Termin</code> </returns>
		public ICollection TermineMoved
		{
			get
			{
				
				if (_type == Occurence.TERMIN_LISTE)
				    return null;
			
				return _trmmoved;
				
			}
		}

	}
}
