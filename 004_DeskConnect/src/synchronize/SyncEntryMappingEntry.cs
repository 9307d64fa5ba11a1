/*
 * Plain data holder pairing an Id with an OriginalId and a Changed timestamp.
 */
using System;

namespace DeskConnect.synchronize {

	public class SyncEntryMappingEntry {
		

		//get/set properties
		public string Id { get; set; }
		public string OriginalId { get; set; }
		public DateTime Changed { get; set; }
	}
}
