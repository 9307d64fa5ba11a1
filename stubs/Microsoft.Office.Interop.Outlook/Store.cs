// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): a small local replacement so
// DeskConnect runs without Outlook. All folders and items live in one XML file, so two runs see the
// same calendar: OUTLOOK_STANDIN_FILE, else <ApplicationData>/OutlookStandIn/outlook.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The data file: &lt;outlook&gt; holds one root &lt;folder&gt; per store; folders hold
    /// sub-folders and &lt;item&gt;s; an appointment item may hold a &lt;recurrence&gt; with &lt;exception&gt;s.</summary>
    internal sealed class Store
    {
        /// <summary>Outlook's "no date" value.</summary>
        internal static readonly DateTime NoDate = new DateTime(4501, 1, 1);
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        private static Store _current;
        private readonly string _path;
        private XDocument _doc;

        private Store(string path) { _path = path; }

        internal static Store Current
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_FILE");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OutlookStandIn", "outlook.xml");
                lock (typeof(Store))
                {
                    if (_current == null || _current._path != path) _current = new Store(path);
                    return _current;
                }
            }
        }

        /// <summary>(Re)reads the file; a missing file becomes one store with a calendar and a task folder.</summary>
        internal void Load()
        {
            lock (this)
            {
                _doc = File.Exists(_path) ? XDocument.Load(_path) : new XDocument(new XElement("outlook",
                    new XElement("folder", new XAttribute("name", "Persönliche Ordner"),
                        new XElement("folder", new XAttribute("name", "Kalender"), new XAttribute("type", OlItemType.olAppointmentItem), new XAttribute("default", OlDefaultFolders.olFolderCalendar)),
                        new XElement("folder", new XAttribute("name", "Aufgaben"), new XAttribute("type", OlItemType.olTaskItem), new XAttribute("default", OlDefaultFolders.olFolderTasks)))));
                foreach (var f in _doc.Descendants("folder").Where(f => f.Attribute("id") == null))
                    f.SetAttributeValue("id", NewId());
                Write();
            }
        }

        private XElement Root
        {
            get { if (_doc == null) Load(); return _doc.Root; }
        }

        private void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            _doc.Save(_path);
        }

        internal static string NewId() { return Guid.NewGuid().ToString("N").ToUpperInvariant(); }

        internal static COMException NotFound() { return new COMException("The operation failed. An object could not be found."); }

        private XElement Find(string tag, string id)
        {
            return Root.Descendants(tag).FirstOrDefault(e => (string)e.Attribute("id") == id);
        }

        internal XElement Folder(string id)
        {
            lock (this) { return Find("folder", id) ?? throw NotFound(); }
        }

        /// <summary>The folders below parentId, or the store roots when parentId is null.</summary>
        internal List<XElement> SubFolders(string parentId)
        {
            lock (this) { return (parentId == null ? Root : Folder(parentId)).Elements("folder").ToList(); }
        }

        internal string StoreIdOf(string folderId)
        {
            lock (this) { return (string)Folder(folderId).AncestorsAndSelf("folder").Last().Attribute("id"); }
        }

        internal XElement DefaultFolder(OlDefaultFolders kind)
        {
            lock (this)
            {
                return Root.Descendants("folder").FirstOrDefault(f => (string)f.Attribute("default") == kind.ToString())
                       ?? throw new COMException("The default folder " + kind + " is missing.");
            }
        }

        internal List<XElement> ItemsOf(string folderId)
        {
            lock (this) { return Folder(folderId).Elements("item").ToList(); }
        }

        /// <summary>Returns a copy of the item; changes reach the file only through SaveItem.</summary>
        internal object GetItem(string id, string storeId)
        {
            lock (this)
            {
                var e = Find("item", id);
                if (e == null || (storeId != null && StoreIdOf((string)e.Parent.Attribute("id")) != storeId)) throw NotFound();
                return Wrap(e);
            }
        }

        internal object Wrap(XElement e)
        {
            var copy = new XElement(e);
            string folderId = (string)e.Parent.Attribute("id");
            if ((string)e.Attribute("class") == TaskItem.Class) return new TaskItem(this, copy, folderId);
            return new AppointmentItem(this, copy, folderId);
        }

        /// <summary>Writes the item into its folder (new items get an EntryID) and sets its times.</summary>
        internal void SaveItem(string folderId, XElement data)
        {
            lock (this)
            {
                var now = DateTime.Now;
                now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                Set(data, "modified", now);
                string id = (string)data.Attribute("id");
                if (string.IsNullOrEmpty(id))
                {
                    data.SetAttributeValue("id", NewId());
                    Set(data, "created", now);
                    Folder(folderId).Add(new XElement(data));
                }
                else
                {
                    var old = Find("item", id) ?? throw new COMException("The item has been moved or deleted.");
                    old.ReplaceWith(new XElement(data));
                }
                Write();
            }
        }

        internal void DeleteItem(string id)
        {
            lock (this)
            {
                (Find("item", id) ?? throw new COMException("The item has been moved or deleted.")).Remove();
                Write();
            }
        }

        internal static T Get<T>(XElement e, string name, T def)
        {
            var a = e.Attribute(name);
            if (a == null) return def;
            object v;
            if (typeof(T) == typeof(DateTime)) v = DateTime.ParseExact(a.Value, DateFormat, CultureInfo.InvariantCulture);
            else if (typeof(T).IsEnum) v = Enum.Parse(typeof(T), a.Value);
            else v = Convert.ChangeType(a.Value, typeof(T), CultureInfo.InvariantCulture);
            return (T)v;
        }

        internal static void Set(XElement e, string name, object value)
        {
            e.SetAttributeValue(name, value is DateTime ? ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture)
                : value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
