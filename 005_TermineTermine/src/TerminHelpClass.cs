using System;
using System.Collections;


namespace Termine.Termine
{
	/// <summary>
	/// Zusammenfassung für TerminHelpClass.
	/// In C# kann man nichts außerhalb Klassen halten.
	/// </summary>
	internal class TerminHelpClass
	{
		public TerminHelpClass()
		{
		}
		/// <summary>
		/// With checkid, an entry with the same Id is replaced rather than added again; the loop
		/// stops right after Remove so the enumerator is not used after the change.
		/// </summary>
		public static bool AddTermin(IList terminliste, TerminStruct termin, bool checkid) // checkid bei Verschiebung aus
		// einer anderen Liste: id des Termins ist nicht ausreichend zur prüfung
		{
			
			
		   if (checkid)
		   {
			IEnumerator ie;
			ie  = terminliste.GetEnumerator();
			while (ie.MoveNext())
			{
				TerminStruct t = (TerminStruct) ie.Current;
				if (t.Id.Equals(termin.Id))
				{
				    terminliste.Remove(t);
				    break;
				}
			}
		   }	    
			terminliste.Add(termin);
			return true;
		}
		/// <summary>
		/// Removes the first entry with that Id; every entry must have a non-null Id or Equals
		/// throws.
		/// </summary>
		public static bool RemoveTermin(IList terminliste,string id)
		{
			IEnumerator ie;
			ie  = terminliste.GetEnumerator();
			while (ie.MoveNext())
			{
				TerminStruct t = (TerminStruct) ie.Current;
				if (t.Id.Equals(id))
				{
				    terminliste.Remove(t);
					return true;
				}
			}
			return false;
		}
		public static bool FilterTermine(IList terminliste, TerminListe ziel, DateTime start, int Tage)
		{
			DateTime ende = start.AddDays(Tage);
			return FilterTermine(terminliste,ziel,start,ende);
		}

		/// <summary>
		/// Walks backwards so RemoveAt(i) does not shift entries not yet visited. An entry is kept
		/// if its first occurrence from start falls on or before ende's date. With ziel null,
		/// entries without such an occurrence are removed in place; otherwise hits are added to
		/// ziel and the source is left as it is. ende before start changes nothing and returns
		/// false.
		/// </summary>
		public static bool FilterTermine(IList terminliste, TerminListe ziel, DateTime start, DateTime ende)
		{
			if (ende<start)
				return false;
			
			for (int i=terminliste.Count-1; i>=0; i--)
			{				
				TerminStruct t = (TerminStruct) terminliste[i];
								
				DateTime trmtmp = t.Occurence.GetFirstTermin(start);
			
				if (trmtmp != DateTime.MinValue)
				{
					// prüfen ob der bis zum Ende reicht
					if (trmtmp.Date.CompareTo(ende.Date)<=0)
					{
					  if (ziel == null)
					  { // nix weiter zu erledigen
						 continue; // bleibt in der Liste					
					  }
					  // alternativ geht der Termin in die Zielliste					
					  ziel.AddTermin(t);
					  continue;
					}					
				}				
				if (ziel == null)
				   terminliste.RemoveAt(i);
						
			}
			return true;		
		}
	}
}
