using System;
using System.Xml.Serialization;

namespace DeskConnect.SyncFormulare.filesync
{
    [Serializable]
    [XmlInclude(typeof(SyncEntryDataTodoFile))]
    public class SyncEntryDataTodoFile : SyncEntryData
    {
        private String _path = null;

        public SyncEntryDataTodoFile() {
            SyncContainer.SyncName = "TodoFile";
            if (SyncTypes.TodoSyncType == null) {
                SyncTypes.TodoSyncType = new SyncTypeData();
            }
            SyncType = SyncTypeEnum.BOTH;
        }

        public override string GenerateSyncHistoryKey()
        {
            // Without a path no history key exists. A path "a.txt" with source X gives "a.txt|X".
            if (FilePath == null) return null;
            return FilePath + "|" + SyncSource;
        }

        #region Properties
        public bool SyncTimeZoneDeactivated { get; set; }

        public String FilePath {
            get {
                return _path;
            }
            set {
                _path = value;
            }
        }
        #endregion
    }
}
