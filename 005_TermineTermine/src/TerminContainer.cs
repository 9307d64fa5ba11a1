using System;
using System.Collections;
using Termine;


namespace Termine.Termine
{
	/// <summary>
	/// Stellt eine Liste von <code>TerminStruct-Objekten</code>  dar
	/// </summary>
	public class TerminContainer : Termine.ITermine
	{
		/// <summary>
		/// _termine keeps insertion order and _terminhash gives lookup by Id; every add and remove
		/// must update both so they hold the same entries.
		/// </summary>
		private readonly ArrayList _termine;
		private readonly Hashtable _terminhash; // Hashtabelle
		private int _netlength;
		private DateTime _netdate;

		/// <summary>
		/// Erstellt ein <code>TerminContainer-Objekt</code>
		/// </summary>
		/// <exception cref="none">Keine</exception>
		public TerminContainer()
		{
		     _termine = new ArrayList();
		     _terminhash = new Hashtable();
		}

		/// <summary>
		/// Copies entries by reference; entries with an Id already present here get a new Id, which
		/// also changes the Id in the source container's object.
		/// </summary>
		public bool AddContainer(TerminContainer container)
		{
			// hier id's prüfen
			for (int i=0; i<container.Count; i++)
			{
			   TerminStruct trs = (TerminStruct) container._termine[i];
			   AddTermin(trs);			
			}
			return true;
		}
		
		
		/// <summary>
		/// Fügt einen <code>Termin</code> in die Terminliste  ein
		/// </summary>
		/// <param name="termin">Ein <code>TerminStruct-Objekt</code> </param>
		/// <returns><code>True</code> wenn die ID neu erzeugt wurde, sonst <code>False</code> </returns>
		/// <exception cref="">none</exception>
		/// <remarks>Wenn die id im Objekt nicht stimmt, wird eine
		/// neue Id für das Objekt erstellt und anstelle der alten in den Container geschrieben</remarks>
		public bool AddTermin(TerminStruct termin)
		{
			bool ret = false;
			// A missing or already used Id is replaced, so the Hashtable.Add below cannot fail on
			// a duplicate key.
			if (termin.Id == null)
			{
				termin.Id = generateNewId();
				ret = true;
				
			}
			else			
			  if (CheckID(termin.Id))
			  {			  
			  	 termin.Id = generateNewId();
			  	 ret = true;
			  }
			_termine.Add(termin);
			_terminhash.Add(termin.Id,termin);	
			return ret;
		}

		public void Clear()
		{
		    _termine.Clear();
		    _terminhash.Clear();
		}		
		
		/// <summary>
		/// Löscht einen <code>Termin</code> aus der Terminliste
		/// </summary>
		/// <param name="id">Die ID des zu löschenden <code>Termins</code> </param>
		/// <returns>True wenn der Termin gelöscht wurde, ansonsten False</returns>
		/// <exception cref="none">Keine</exception>
		public bool RemoveTermin(string id)
		{
			if ((TerminStruct) _terminhash[id] == null)
				return false;			
			_terminhash.Remove(id);
			// Removes the first list entry with that Id; the hashtable entry was already removed
			// above.
			return TerminHelpClass.RemoveTermin(_termine,id);
		}

		/// <summary>
		/// Löscht einen <code>Termin</code> aus der Terminliste der an Position zu finden ist
		/// </summary>
		/// <param name="position">Die Position des zu löschenden <code>Termins</code> </param>
		/// <returns>True wenn der Termin gelöscht wurde, ansonsten False</returns>
		/// <exception cref="none">Keine</exception>
		public bool RemoveTermin(int position)
		{			
			if ((_termine.Count <= position) || (position < 0))
				return false;
			
			TerminStruct trs = (TerminStruct) _termine[position];
			_terminhash.Remove(trs.Id); // aus der Tabelle
			
			_termine.RemoveAt(position);
			return true;
		}

		/// <summary>
		/// Gibt einen <code>Termin</code> anhand der ID zurück
		/// </summary>
		/// <param name="id">Die ID des Termins</param>
		/// <returns>Ein <code>TerminStruct-Objekt</code> oder <code>NULL</code> falls nicht gefunden</returns>
		/// <exception cref="">none</exception>
		public TerminStruct GetTermin(string id)
		{
			return (TerminStruct) _terminhash[id];		
		}

		/// <summary>
		/// Gibt einen <code>Termin</code> and der gegebenen Position der Terminliste des Containerobjekts
		/// </summary>
		/// <param name="position">Die Position in der Terminliste</param>
		/// <returns>Ein <code>TerminStruct-Objekt</code> oder NULL falls nicht gefunden </returns>
		/// <exception cref="">none</exception>
		public TerminStruct GetTermin(int position)
		{
			if (position < 0 || position >= _termine.Count)
				return null;
			
			return (TerminStruct) _termine[position];
		}

		/// <summary>
		/// Gibt die Termine zurück
		/// </summary>
		public ICollection Termine 
		{
			get
			{		
				return _termine;
			}
		}


		/// <summary>
		/// Erstellt einen Termin
		/// </summary>
		/// <returns>Ein neues TerminStruct-Objekt nicht in der Liste enthalten - erst mit AddTermin wird der Termin
		/// dem <code>Container</code> hinzugefügt</returns>
		public static TerminStruct CreateTermin()
		{
			return new TerminStruct();
		}

		/// <summary>
		/// Prüft ob <code>id</code> schon im <code>TerminContainer</code> existiert
		/// </summary>
		/// <param name="id">Die zu prüfende ID</param>
		/// <returns>True wenn die ID existiert, ansonsten False</returns>
		/// <exception cref="">none</exception>
		public  bool CheckID(string id)
		{
			return _terminhash.ContainsKey (id);
		}

		/// <summary>
		/// Zugriff auf die Anzahl der verwendeten Termine
		/// </summary>
		public int Count
		{
			get
			{
				return _termine.Count;						
			}
		}

		/// <summary>
		/// Erzeugt eine neue Id, die noch nicht im System vorhanden ist
		/// </summary>
		/// <returns>Eine neue gültige ID</returns>
		/// <exception cref="none">Keine</exception>
		private string generateNewId()
		{
			string id;
			do
			{
				// Draws again until the Id is not in this container; uniqueness holds only within
				// this container.
				id = IdGenerator.CreateId();
			} while (CheckID(id)); // falls Duplette
			return id;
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
			// Tage is added to the start, e.g. start on the 1st with Tage 7 gives ende on the 8th,
			// and that day is included.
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
			if (ziel == null)
				return false;				
			
			// ziel is never null here, so the helper only adds matches to ziel and leaves this
			// container's list and hashtable unchanged.
			return TerminHelpClass.FilterTermine(_termine,ziel, start, ende);
			
		}

		public int Netlength
		{
			get
			{
				return _netlength;
			}
			set
			{
				_netlength = value;
			}
		}

		public DateTime Netdate
		{
			get
			{
				return _netdate;
			}
			set
			{
				_netdate = value;
			}
		}



	}
}
