/*
 * Contract for one synchronized entry, exposing its raw source object alongside id, name, timing
 * and count values; only Changed is writable.
 */
using System;
using DeskConnect.items.connector;

namespace DeskConnect.synchronize
{
	/// <summary>
	/// Summary description for ISyncEntry.
	/// </summary>
	public interface ISyncEntry
	{
		object SourceData { get; }
		string Id { get; }
		string OriginalId { get; }
		string Name { get; }
		DateTime Changed { get; set; }
		int Count { get; }
		int OriginalCount { get; }
		DateTime EntryStart { get; }
		DateTime EntryEnd { get; }
		bool IsOriginalEntry();
	}
}
