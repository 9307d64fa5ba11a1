/*
 * Holds six synchronisation filter settings as plain get/set properties, and Create copies all of
 * them from another filter.
 */
namespace DeskConnect.synchronize
{
	public class SyncFilter
	{
		private bool _private;
		private bool _notprivate;
		private bool _past;
    private int _pastDays;
		private SyncFilterCategories _categoriesSync;
		private string _categories;

		#region Constructor

		/// <summary>
		/// Past starts as true. The other flags start false, PastDays starts at 0, and the category
		/// settings keep their defaults until set.
		/// </summary>
		public SyncFilter()
		{
			_past = true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Overwrites this instance's fields in place instead of returning a new object; a null
		/// source throws NullReferenceException on the first read.
		/// </summary>
		public void Create(SyncFilter source)
		{
			_private = source.Private;
			_notprivate = source.NotPrivate;
			_past = source.Past;
			_categoriesSync = source.CategoriesSync;
      _categories = source.Categories;
      _pastDays = source.PastDays;
		}

		#endregion

		#region Properties

		public bool Private
		{
			get { return _private; }
			set { _private = value; }
		}

		public bool NotPrivate
		{
			get { return _notprivate; }
			set { _notprivate = value; }
		}

		public bool Past
		{
			get { return _past; }
			set { _past = value; }
		}

    public int PastDays
    {
      get { return _pastDays; }
      set { _pastDays = value; }
    }

		public SyncFilterCategories CategoriesSync
		{
			get { return _categoriesSync; }
			set { _categoriesSync = value; }
		}

		public string Categories
		{
			get { return _categories; }
			set { _categories = value; }
		}

		#endregion
	}
}
