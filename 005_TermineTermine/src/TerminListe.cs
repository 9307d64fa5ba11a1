using System;
using System.Collections;
using Termine;

namespace Termine.Termine
{
	/// <summary>
	/// Enthält eine Liste von Terminstructs
	/// </summary>
    public class TerminListe : Termine.ITermine
	{
			
		/// <summary>
		/// Public field; outside changes bypass the methods of this class.
		/// </summary>
		public  ArrayList termine;				
				
		/// <summary>
		/// Erstellt eine neue instanz vom Typ <code>TerminListe</code>
		/// </summary>
		/// <exception cref="none">Keine</exception>
		public TerminListe()
		{
			termine = new ArrayList();
		}

		//
		//  <summary> Fügt den Inhalt des übergebenen  <code> TerminContainers </code> in die interne Liste ein
		//  </summary>
		//  <param name="container"> Der<code> TerminContainer </code> dessen Termine eingefügt werden sollen</param>
		//  <returns>True</returns>	
		
				
		public bool AddContainer(TerminContainer container)
		{
			TerminStruct trs;
			for (int i=0;i<container.Count;i++)
			{
				trs =container.GetTermin(i);			
				AddTermin(trs); 
			}
			return true;			
		}
		
		
		
		/// <summary>
		/// Fügt einen <code>Termin</code> in die Terminliste  ein. Termine sollen vor dem 
		/// Hinzufügen in die Liste immer ihre ID gesetzt haben!!!!!!.
		/// </summary>
		/// <param name="termin">Ein <code>TerminStruct-Objekt</code> </param>
		/// <exception cref="">none</exception>
		public bool AddTermin(TerminStruct termin)
		{				
			
			// No Id or duplicate check, unlike TerminContainer.AddTermin; GetTermin(string) and
			// RemoveTermin(string) then match the first entry with that Id.
			termine.Add(termin);			 			
			return true;
		}

		public void Clear()
		{
		    termine.Clear();
		}		
		
		/// <summary>
		/// Löscht einen <code>Termin</code> aus der Terminliste
		/// </summary>
		/// <param name="position">Die Position des zu löschenden <code>Termins</code> </param>
		/// <returns>True wenn der Termin gelöscht wurde, ansonsten False</returns>
		/// <exception cref="none">Keine</exception>
		public bool RemoveTermin(int position)
		{			
			if ((termine.Count <= position) || (position <0))
				return false;
			termine.RemoveAt(position);
			return true;
		}
		
		
		/// <summary>
		/// Löscht einen <code>Termin</code> aus der Terminliste
		/// </summary>
		/// <param name="id">Die ID des zu löschenden <code>Termins</code> </param>
		/// <returns>True wenn der Termin gelöscht wurde, ansonsten False</returns>
		/// <exception cref="none">Keine</exception>
		public bool RemoveTermin(string id)
		{
			return TerminHelpClass.RemoveTermin(termine,id);
		}

		/// <summary>
		/// Gibt einen <code>Termin</code> anhand der ID zurück. Diese Methode ist
		/// mittelgut ausgelegt. Da hier nicht nur die ID, sondern der Verweis auf die Schablone entfällt.
		/// Dafür ist der Termin in struct vorhanden
		/// </summary>
		/// <param name="id">Die ID des Termins</param>
		/// <exception cref="">none</exception>
		public TerminStruct GetTermin(string id)
		{
			foreach (TerminStruct o in termine)
			{
				// Linear search in list order; an entry with a null Id throws here.
				if (o.Id.Equals(id))
					return o;
			}
			return null;
		}
		/// <summary>
		/// Gibt die Anzahl an Termineinträgen zurück
		/// </summary>
		public int Count
		{
			get
			{
				return termine.Count;
			}
		}

		/// <summary>
		/// Gibt einen <code>Termin</code> and der gegebenen Position der Terminliste des Containerobjekts
		/// </summary>
		/// <param name="position">Die Position in der Terminliste</param>
		/// <returns>Ein <code>TerminStruct-Objekt</code> oder NULL falls nicht gefunden </returns>
		/// <exception cref="">none</exception>
		public TerminStruct GetTermin(int position)
		{
			if ((position<0) ||(position>=termine.Count))
				return null;
			return (TerminStruct) termine[position];
		}

		/// <summary>
		/// Gibt die Termine zurück
		/// </summary>
		/// <exception cref="none">Keine</exception>
		public ICollection Termine
		{
			get
			{		
				return termine;
			}
		}

		/// <summary>
		/// Stellt die Liste auf bestimmte Werte ein
		/// Entspricht FilterTermine(start, start+Tage)
		/// </summary>
		/// <param name="start">Zeitpunkt an dem begonnen wird </param>
		/// <param name="Tage">Anzahl Tage, für die gefiltert werden soll, muss größer 0 sein</param>
		/// <exception cref="none">Keine</exception>
		/// <remarks>Termine, die unterhalb liegen werden entfernt. 
		/// Diese Methode ändert die Liste - ursprüglich gesetzte Filter entfallen!
		/// start und ende sind implizit ohne zeiten angegeben
		/// </remarks> 
		public void FilterTermine(DateTime start, int Tage)
		{
			DateTime ende = start.AddDays(Tage);
			// A null target means the list is filtered in place: entries with no occurrence in the
			// range are removed.
			FilterTermine(null, start, ende);
		}
		
		/// <summary>
		/// Stellt die Liste auf bestimmte Werte ein
		/// Entspricht FilterTermine(start, ende)
		/// </summary>
		/// <param name="start">Zeitpunkt an dem begonnen wird </param>
		/// <param name="ende">Wo die Filterung ende  soll</param>
		/// <returns>true wenn filter gesetzt</returns>
		/// <exception cref="none">Keine</exception>
		/// <remarks>Termine, die unterhalb liegen werden entfernt. 
		/// Diese Methode ändert die Liste - ursprüglich gesetzte Filter entfallen!
		/// start und ende sind implizit ohne zeiten angegeben
		/// </remarks>
		public bool FilterTermine(DateTime start, DateTime ende)
		{
			return FilterTermine(null, start, ende);
		}

		/// <summary>
		/// Stellt die Liste auf bestimmte Werte ein
		/// Entspricht FilterTermine(start, start+Tage)
		/// </summary>
		/// <param name="start">Zeitpunkt an dem begonnen wird </param>
		/// <param name="Tage">Anzahl Tage, für die gefiltert werden soll, muss größer 0 sein</param>
		/// <returns>true wenn filter gesetzt</returns>
		/// <exception cref="none">Keine</exception>
		/// <remarks>Termine, die unterhalb liegen werden entfernt. 
		/// Diese Methode ändert die Liste - ursprüglich gesetzte Filter entfallen!
		/// start und ende sind implizit ohne zeiten angegeben
		/// </remarks> 
		public bool FilterTermine(TerminListe ziel, DateTime start, int Tage)
		{
			DateTime ende = start.AddDays(Tage);
			return FilterTermine(ziel, start, ende);
		}
		
		/// <summary>
		/// Stellt die Liste auf bestimmte Werte ein
		/// Entspricht FilterTermine(start, ende)
		/// </summary>
		/// <param name="start">Zeitpunkt an dem begonnen wird </param>
		/// <param name="ende">Wo die Filterung ende  soll</param>
		/// <returns>true wenn filter gesetzt</returns>
		/// <exception cref="none">Keine</exception>
		/// <remarks>Termine, die unterhalb liegen werden entfernt. 
		/// Diese Methode ändert die Liste - ursprüglich gesetzte Filter entfallen!
		/// start und ende sind implizit ohne zeiten angegeben
		/// </remarks>
		public bool FilterTermine(TerminListe ziel, DateTime start, DateTime ende)
		{
			// If ziel is this same list, matches are appended to the list while it is being
			// walked, so they end up in it twice.
			return TerminHelpClass.FilterTermine(termine, ziel, start, ende);			
		}
	}
}
