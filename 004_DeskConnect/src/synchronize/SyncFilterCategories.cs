namespace DeskConnect.synchronize
{
	/// <summary>
	/// Die Kategorien k√∂nnen mit ihren logischen Operatoren verkn√ºpft werden
	/// Die Filter der Kategoriewlelt sind: OR AND (-> SYNCFILTER_WITH_CATEGORY = ORCATEGORY, SYNCFILTER_WITHOUT_CATEGORY = ANDCATEGORY)
	/// </summary>
	public enum SyncFilterCategories
	{
		/// <summary>
		/// Alle Eintr√§ge mit Terminkategorie werden importiert / exportiert
		///  (sync.categories / timer.categories) >= 1
		/// </summary>
		SyncfilterWithCategory = 0x00,
		/// <summary>
		/// alle Eintr√§ge ohne Terminkategorie werden importiert / exportiert
		/// (Eintr√§ge mit Kategorieen werden ausgelassen) (sync.categories / timer.categories) = 0
		/// </summary>
		SyncfilterWithoutCategory = 0x01,
		/// <summary>
		/// Alle Eintr√§ge mit oder ohne Termine werden importiert / exportiert (sync.categories / timer.categories)
		/// </summary>
		SyncfilterNormalAndWithCategory = 0x02,
		/// <summary>
		/// Alle Termine ohne Terminkategorien werden importiert / exportiert,
		/// x sind die √ºbereinstimmenden Kategorienamen, d.h. Eintr√§ge mit mindestens zwei √ºbereinstimmenden Kategorien werden importiert / exportiert
		/// Eintr√§ge mit nur einer √ºbereinstimmenden Kategorie werden ausgelassen
		/// </summary>
		SyncfilterNormalAndWithoutCategory = 0x03,
		/// <summary>
		/// These upper-case names repeat the values above, so each mode has two names sharing one
		/// number.
		/// </summary>
		SYNCFILTER_WITH_CATEGORY = 0x00,
		/// <summary>
		/// Because the values are equal, comparisons and switches cannot tell a pair apart, and a
		/// switch listing both names of one mode will not compile.
		/// </summary>
		SYNCFILTER_WITHOUT_CATEGORY = 0x01,
		/// <summary>
		/// Parsing or formatting a value gives one of the two names, which may differ from the name
		/// written in code.
		/// </summary>
		SYNCFILTER_NORMAL_AND_WITH_CATEGORY = 0x02,
		/// <summary>
		/// Keep each pair in step; changing one value alone splits a mode into two.
		/// </summary>
		SYNCFILTER_NORMAL_AND_WITHOUT_CATEGORY = 0x03,
		/// <summary>
		/// Other names of the mode that filters nothing by category (all entries).
		/// </summary>
		SyncfilterEveryEvent = 0x02,
		SyncfilterNormal = 0x02
	}
}
