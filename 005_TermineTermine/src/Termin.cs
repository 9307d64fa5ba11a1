using System;

namespace Termine.Termine
{
	/// <summary>
	/// Basis-Klasse die einen Termin repräsentiert. Sie enthält nur die Informationen die unmittelbar einen Termin repräsentieren
	/// Weitere Informationen muss man über das <code>TerminStruct-Objekt</code> abrufen
	/// </summary>
	[Serializable]
	public class Termin
	{
	     /// <summary>
	     /// Status values are powers of two so they can be combined as flags.
	     /// </summary>
	     public const int NICHT_ERLEDIGT = 1; // Flag fuer nicht erledigt
	     public const int ERLEDIGT = 2;		// Flag für erledigt
	     public const int ARBEITSFREI = 4; // Flag für arbeitsfrei
	       
		private int _status;
		private string _name;
		private bool _buhrzeitvon;
		private DateTime _terminstart;
		private bool _buhrzeitbis;
		private DateTime _terminende;
		private bool _balarmzeit;
		private DateTime _alarmuhrzeit;		
		/// <summary>
		/// For a moved occurrence this is the date of the original slot; Occurence compares it for
		/// exact equality with computed occurrence dates, time of day included.
		/// </summary>
		private DateTime _originaldate;
		private bool _bRemindvorher;
		private int _remindtagevorher;
		

		/// <summary>
		/// Erstellt einen Termin
		/// </summary>
		/// <exception cref="none">Keine</exception>
		public Termin()
		{
		}

		/// <summary>
		/// Zugriff auf die Terminstartzeit
		/// </summary>
		public DateTime Terminstart 
		{
			get
			{
				return _terminstart;
			}
			set
			{
				_terminstart = value;
			}
		}
		
		/// <summary>
		/// Zugriff auf die Terminendezeit
		/// </summary>
		public DateTime Terminende
		{
			get
			{
				return _terminende;
			}
			set
			{
				_terminende = value;
			}
		}
		
		/// <summary>
		/// Zugriff auf HasUhrzeitVon
		/// </summary>
		public bool HasUhrzeitVon
		{
			get
			{
				return _buhrzeitvon;
			}
			set
			{
				_buhrzeitvon = value;
			}
		}
		
		/// <summary>
		/// Zugriff auf HasUhrzeitBis
		/// </summary>
		public bool HasUhrzeitBis
		{
			get
			{
				return _buhrzeitbis;
			}
			set
			{
				_buhrzeitbis = value;
			}
		}
		
		
		
		/// <summary>
		/// Zugriff auf HasAlarmUhrzeit
		/// </summary>
		public bool HasAlarmUhrzeit
		{
			get
			{
				return _balarmzeit;
			}
			set
			{
				_balarmzeit = value;
			}
		}
		
		
		
		/// <summary>
		/// Zugriff auf die Alarmzeit
		/// </summary>
		public DateTime AlarmUhrzeit
		{
			get
			{
				return _alarmuhrzeit;
			}
			set
			{
				_alarmuhrzeit = value;
			}
		}
		
		/// <summary>
		/// Setzt oder liest den Status des Termins
		/// </summary>
		public int Status
		{
			get
			{
				return _status;
			}
			set
			{
				_status =value;
			}
		}		
		/// <summary>
		/// Zugriff auf HasReminder
		/// </summary>
		public bool HasReminder
		{
			get
			{
				return _bRemindvorher;
			}
			set
			{			 
			 _bRemindvorher = value;
			}
		}
		
		/// <summary>
		/// Tage im voraus zur Erinnerung
		/// </summary>
		public int RemindTagevorher
		{
			get
			{
				return _remindtagevorher;
			}
			set
			{
				_remindtagevorher = value;			                			 
			}
		}
		
		

		/// <summary>
		/// Prüft obs ein Termin ist der im angegebenen Bereich liegt. Termine, die auf den 
		/// letzten Tag beginnen, liegen noch im bereich obwohl sie den Starttermin
		/// außerhalb des prüfbereichs haben
		/// </summary>
		/// <param name="date">Das Datum im Bereich, dass geprüft werden soll</param>
		/// <param name="checktime">Die Zeiten prüfen oder nicht - Termin mit Zeitangaben im Bereich das nicht</param>
		/// <exception cref="none">Keine</exception>
		public bool IsInside(DateTime date, bool checktime) 
		{
			return false;
		}

		/// <summary>
		/// Prüft ob ein <code>Termin</code> einen anderen schneidet.
		/// </summary>
		/// <param name="termin">Der zu prüfende Termin als Objekt vom Typ <code>Termin</code> </param>
		/// <returns>True wenn sich Zeitabschnitte beider <code>Termine</code> überschneiden. Uhrzeiten werden nicht geprüft.</returns>
		/// <exception cref="none">Keine</exception>
		/// <remarks>Zeitabschnittsprüfung eines Termins. Liegt ein anderer Termin mit seinen Zeitabschnitten in einem anderen, 
		/// der die Methode aufruft dann wird <code>true</code> geliefert.
		/// 
		/// </remarks>
		
		public bool Intersects(Termin termin)
		{
			return false;
		}
		
		/// <summary>
		/// Zugriff auf den Terminnamen
		/// </summary>
		public string Name {
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		
		/// <summary>
		/// Zugriff auf das termindatum
		/// </summary>
		public DateTime Originaldate {
			get
			{
				return _originaldate;
			}
			set
			{
				_originaldate = value;
			}
		}
		
		
		public string Ort{get; set;}

		/// <summary>
		/// Setzt alle Werte ausser Type, Intervalle, start, Ende und Alarmzeit zurück
		/// </summary>
		public void ResetData()
		{
		   _balarmzeit = false;
		   _buhrzeitvon = false;
		   _buhrzeitbis = false;
		   _bRemindvorher = false;
		   _remindtagevorher = 1;
		   _name = null;
		   Ort = null;
		}

	}
}
