/*
 * Adapts a DeskTimer Appointment to ISyncEntry. Id, name and change time come from the
 * appointment, and start and end from its occurrence's Termin. It always reports itself as an
 * original entry with no original id and a count of -1.
 */
using System;
using DeskConnect.synchronize;
using DeskTimer.net.items.desktimer.appointment;

namespace DeskConnect.items.connector.desktimer
{

	public class AppointmentISyncEntry : ISyncEntry
	{
		private readonly Appointment _appointment;
		
		public AppointmentISyncEntry(Appointment appointment)
		{
			_appointment = appointment;
		}

		object ISyncEntry.SourceData
		{
			get { return _appointment; }
		}

		string ISyncEntry.Id
		{
			get { return _appointment.Id; }
		}

		string ISyncEntry.Name
		{
			get { return _appointment.Name; }
		}

		/// <summary>
		/// The setter writes through to the wrapped appointment, so setting Changed modifies the
		/// source object.
		/// </summary>
		DateTime ISyncEntry.Changed
		{
			get { return _appointment.Geaendert; }
			set { _appointment.Geaendert = value; }
		}

		/// <summary>
		/// Always -1, whatever the appointment holds.
		/// </summary>
		int ISyncEntry.Count
		{
			get { return -1; }
		}

		DateTime ISyncEntry.EntryStart
		{
			get { return _appointment.Occurence.Termin.Terminstart; }
		}

		DateTime ISyncEntry.EntryEnd
		{
			get { return _appointment.Occurence.Termin.Terminende; }
		}

		/// <summary>
		/// OriginalId is null and OriginalCount is -1, matching IsOriginalEntry returning true.
		/// </summary>
		public String OriginalId
		{
			get { return null; }
		}

		public int OriginalCount
		{
			get { return -1; }
		}

		public bool IsOriginalEntry()
		{
			return true;
		}
	}
}
