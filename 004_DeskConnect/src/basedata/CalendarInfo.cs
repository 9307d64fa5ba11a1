using System.Collections.Generic;
using DeskConnect.items.connector.desktimer;

namespace DeskConnect.basedata
{
    public class CalendarInfo
    {
        public string Name { get; set; }
        public bool IsReadOnly { get; set; }
        public CalendarInfoType CalendarTyp { get; set; }
        public string Id { get; set; }
    }

    public class CalendarFolderInfo
    {
        public string Name;
        public string StoreId;
        public string EntryId;
        public bool Isdefault;
        public List<CalendarFolderInfo> Subfolders;

        public CalendarFolderInfo() { }
        /// <summary>
        /// Copy constructor. A null source leaves every field at its default.
        /// </summary>
        public CalendarFolderInfo(CalendarFolderInfo folderinfo)
        {
            Create(folderinfo);
        }

        /// <summary>
        /// Subfolders is never copied. A null source leaves the fields unchanged.
        /// </summary>
        public void Create(CalendarFolderInfo folderinfo)
        {
            if (folderinfo != null)
            {
                Name = folderinfo.Name;
                StoreId = folderinfo.StoreId;
                EntryId = folderinfo.EntryId;
                Isdefault = folderinfo.Isdefault;
            }
        }
    }
}
