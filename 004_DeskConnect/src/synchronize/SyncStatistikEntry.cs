/*
 * Mutable pair of an entry id and a text, used as one statistics record per sync entry. The
 * constructor sets both, and both properties can be changed later.
 */
namespace DeskConnect.synchronize
{
	/// <summary>
	/// Statistikeintrag je Eintrag.
	/// </summary>
	public class SyncStatistikEntry
	{
		private string entrytext;
		private string entryid;

		/// <summary>
		/// Parameter order is id first, then text.
		/// </summary>
		public SyncStatistikEntry(string id, string text)
		{
			entryid = id;
			entrytext = text;
		}

		public string Text
		{
			get { return entrytext; }
			set { entrytext = value; }
		}

		public string ID
		{
			get { return entryid; }
			set { entryid = value; }
		}
	}
}
