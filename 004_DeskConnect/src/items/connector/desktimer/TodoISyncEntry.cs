using System;
using DeskConnect.synchronize;
using DeskTimer.net.items.desktimer.todo;

namespace DeskConnect.items.connector.desktimer
{

	public class TodoISyncEntry : ISyncEntry
	{
		private readonly Todo _todo;
		
		public TodoISyncEntry(Todo todo)
		{
			_todo = todo;
		}

		object ISyncEntry.SourceData
		{
			get { return _todo; }
		}

		string ISyncEntry.Id
		{
			get { return _todo.Id; }
		}

		string ISyncEntry.Name
		{
			get { return _todo.Name; }
		}

		/// <summary>
		/// The setter writes Geaendert on the wrapped to-do, so sync code that sets Changed
		/// modifies the source object.
		/// </summary>
		DateTime ISyncEntry.Changed
		{
			get { return _todo.Geaendert; }
			set { _todo.Geaendert = value; }
		}

		int ISyncEntry.Count
		{
			get { return -1; }
		}

		/// <summary>
		/// Both EntryStart and EntryEnd are fixed at DateTime.MinValue; nothing from the to-do is
		/// read for them.
		/// </summary>
		DateTime ISyncEntry.EntryStart
		{
			get { return DateTime.MinValue; }
		}

		DateTime ISyncEntry.EntryEnd
		{
			get { return DateTime.MinValue; }
		}

		public bool IsOriginalEntry()
		{
			return true;
		}

		public String OriginalId
		{
			get { return null; }
		}

		public int OriginalCount
		{
			get { return -1; }
		}
		
	}
}
