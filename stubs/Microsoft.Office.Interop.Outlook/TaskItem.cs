// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): a small local replacement so
// DeskConnect runs without Outlook. Tasks; dates left empty read as Outlook's "none" date 4501-01-01.
using System;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class TaskItem
    {
        internal const string Class = "IPM.Task";
        private readonly Store _store;
        private readonly string _folderId;
        private readonly XElement _data;

        internal TaskItem(Store store, XElement data, string folderId)
        {
            _store = store;
            _folderId = folderId;
            _data = data ?? new XElement("item", new XAttribute("class", Class));
        }

        private T Get<T>(string name, T def) { return Store.Get(_data, name, def); }
        private void Set(string name, object value) { Store.Set(_data, name, value); }

        public string MessageClass { get { return Class; } }
        public string EntryID { get { return Get("id", ""); } }
        public DateTime CreationTime { get { return Get("created", Store.NoDate); } }
        public DateTime LastModificationTime { get { return Get("modified", Store.NoDate); } }
        public string Subject { get { return Get("subject", ""); } set { Set("subject", value); } }
        public string Body { get { return Get("body", ""); } set { Set("body", value); } }
        /// <summary>Category names separated by ';'.</summary>
        public string Categories { get { return Get("categories", ""); } set { Set("categories", value); } }
        public OlSensitivity Sensitivity { get { return Get("sensitivity", OlSensitivity.olNormal); } set { Set("sensitivity", value); } }
        public OlImportance Importance { get { return Get("importance", OlImportance.olImportanceNormal); } set { Set("importance", value); } }
        public DateTime StartDate { get { return Get("startdate", Store.NoDate); } set { Set("startdate", value.Date); } }
        public DateTime DueDate { get { return Get("duedate", Store.NoDate); } set { Set("duedate", value.Date); } }
        public DateTime DateCompleted { get { return Get("datecompleted", Store.NoDate); } set { Set("datecompleted", value.Date); } }
        public int PercentComplete { get { return Get("percent", 0); } set { Set("percent", value); } }

        /// <summary>A completed task is at 100 percent and has a completion date (today unless set).</summary>
        public OlTaskStatus Status
        {
            get { return Get("status", OlTaskStatus.olTaskNotStarted); }
            set
            {
                Set("status", value);
                if (value != OlTaskStatus.olTaskComplete) return;
                PercentComplete = 100;
                if (DateCompleted == Store.NoDate) DateCompleted = DateTime.Today;
            }
        }

        public bool Complete
        {
            get { return Status == OlTaskStatus.olTaskComplete; }
            set { Status = value ? OlTaskStatus.olTaskComplete : OlTaskStatus.olTaskNotStarted; }
        }

        public void Save()
        {
            _store.SaveItem(_folderId, _data);
        }
    }
}
