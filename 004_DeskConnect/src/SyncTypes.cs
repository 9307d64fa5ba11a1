using System;
using System.Collections.Generic;
using DeskConnect.synctimer;
using DeskTimer.net.items;

namespace DeskConnect
{
	/// <summary>
	/// Summary description for SyncTypes.
	/// </summary>
	public class SyncTypes
	{
		public SyncTypes()
		{
		}

		private Dictionary<SyncEntryType, SyncTypeData> synctypedataBySyncEntryTypeEnum = new Dictionary<SyncEntryType, SyncTypeData>();

		public SyncTypeData AppointmentSyncType
		{
			get
			{
				if (synctypedataBySyncEntryTypeEnum.ContainsKey(SyncEntryType.Appointment))
				{
					return synctypedataBySyncEntryTypeEnum[SyncEntryType.Appointment];
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					synctypedataBySyncEntryTypeEnum.Remove(SyncEntryType.Appointment);
				}
				else
				{
					// Stamping the type before storing means each stored object knows which slot
					// it occupies.
					value.SyncSyncEntryType = SyncEntryType.Appointment;
					// Removing first avoids the ArgumentException that Dictionary.Add throws on an
					// existing key.
					if (synctypedataBySyncEntryTypeEnum.ContainsKey(SyncEntryType.Appointment))
					{
						synctypedataBySyncEntryTypeEnum.Remove(SyncEntryType.Appointment);
					}
					synctypedataBySyncEntryTypeEnum.Add(SyncEntryType.Appointment, value);
				}
			}
		}

		public SyncTypeData TodoSyncType
		{
			get
			{
				if (synctypedataBySyncEntryTypeEnum.ContainsKey(SyncEntryType.Todo))
				{
					return synctypedataBySyncEntryTypeEnum[SyncEntryType.Todo];
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					synctypedataBySyncEntryTypeEnum.Remove(SyncEntryType.Todo);
				}
				else
				{
					value.SyncSyncEntryType = SyncEntryType.Todo;
					if (synctypedataBySyncEntryTypeEnum.ContainsKey(SyncEntryType.Todo))
					{
						synctypedataBySyncEntryTypeEnum.Remove(SyncEntryType.Todo);
					}
					synctypedataBySyncEntryTypeEnum.Add(SyncEntryType.Todo, value);
				}
			}
		}

		/// <summary>
		/// This is the dictionary's live value collection, so later setter calls show up in it;
		/// enumeration order is not defined.
		/// </summary>
		public ICollection<SyncTypeData> Values
		{
			get
			{
				return synctypedataBySyncEntryTypeEnum.Values;
			}
		}

		public void DeleteFiles(string basepath)
		{
			foreach (var synctypedata in Values)
			{
				synctypedata.DeleteFiles(basepath);
			}
		}



		/// <summary>
		/// Returns false as soon as one entry reports the file as not new. It returns true when all
		/// entries say true, including when none are stored.
		/// </summary>
		public bool IsNewFile(string file)
		{
			bool foundit = false;
			foundit = true;

			var value = Values;
			if (value != null)
			{
				foreach (var synctypedata in value)
				{
					foundit = synctypedata.IsNewFile(file);
					if (!foundit)
					{
						break;
					}
				}
			}
			return foundit;
		}

		public bool ContainsSyncID(string id)
		{
			return (GetSyncTypeById(id) != null);
		}

		/// <summary>
		/// True if any id in this set equals any id in ids; the == comparison is by string value.
		/// </summary>
		public bool ContainsSyncID(SyncTypes ids)
		{
			foreach (var synctypedata in Values)
			{
				foreach (var synctypedata2 in ids.Values)
				{
					if (synctypedata.Id == synctypedata2.Id)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first entry whose Id equals id by value, or null when none matches.
		/// </summary>
		public SyncTypeData GetSyncTypeById(String id)
		{
			foreach (var synctypedata in Values)
			{
				if (synctypedata.Id == id)
				{
					return synctypedata;
				}
			}
			return null;	
		}


	}
}
