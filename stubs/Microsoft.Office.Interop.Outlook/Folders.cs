// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): a small local replacement so
// DeskConnect runs without Outlook. Folders, their sub-folder collections and their Items; all
// collections are 1-based and read the data file's current state.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        private readonly Store _store;

        internal MAPIFolder(Store store, string entryId)
        {
            _store = store;
            EntryID = entryId;
        }

        public string EntryID { get; private set; }

        public string StoreID
        {
            get { return _store.StoreIdOf(EntryID); }
        }

        public string Name
        {
            get { return (string)_store.Folder(EntryID).Attribute("name"); }
        }

        public OlItemType DefaultItemType
        {
            get { return Store.Get(_store.Folder(EntryID), "type", OlItemType.olMailItem); }
        }

        public Folders Folders
        {
            get { return new Folders(_store, EntryID); }
        }

        public Items Items
        {
            get { return new Items(_store, EntryID); }
        }
    }

    public class Folders
    {
        private readonly Store _store;
        private readonly string _parentId;

        internal Folders(Store store, string parentId)
        {
            _store = store;
            _parentId = parentId;
        }

        public int Count
        {
            get { return _store.SubFolders(_parentId).Count; }
        }

        public MAPIFolder Item(int Index)
        {
            var list = _store.SubFolders(_parentId);
            if (Index < 1 || Index > list.Count) throw new COMException("Array index out of bounds.");
            return new MAPIFolder(_store, (string)list[Index - 1].Attribute("id"));
        }

        [IndexerName("Folder")]
        public MAPIFolder this[int Index]
        {
            get { return Item(Index); }
        }
    }

    public class Items
    {
        private readonly Store _store;
        private readonly string _folderId;

        internal Items(Store store, string folderId)
        {
            _store = store;
            _folderId = folderId;
        }

        public int Count
        {
            get { return _store.ItemsOf(_folderId).Count; }
        }

        /// <summary>A copy of the item at Index; its changes are kept by its Save.</summary>
        public object Item(int Index)
        {
            return _store.Wrap(At(Index));
        }

        public void Remove(int Index)
        {
            _store.DeleteItem((string)At(Index).Attribute("id"));
        }

        /// <summary>A new item of the given type (default: the folder's type); it is in the folder once saved.</summary>
        public object Add(object Type = null)
        {
            var type = Type == null ? Store.Get(_store.Folder(_folderId), "type", OlItemType.olMailItem) : (OlItemType)Type;
            if (type == OlItemType.olTaskItem) return new TaskItem(_store, null, _folderId);
            if (type == OlItemType.olAppointmentItem) return new AppointmentItem(_store, null, _folderId);
            throw new COMException("The stand-in holds only appointments and tasks.");
        }

        private XElement At(int index)
        {
            var list = _store.ItemsOf(_folderId);
            if (index < 1 || index > list.Count) throw new COMException("Array index out of bounds.");
            return list[index - 1];
        }
    }
}
