using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DeskConnect.DeskTimerServerSync;

namespace DeskConnect.desktimerserversync
{
    /// <summary>
    /// die Datenklasse zum Speichern der Synchronisationseinstellungen für den Desk-Timer Terminserver
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SyncEntryDataDTServer))]
    public class SyncEntryDataDTServer : SyncEntryData
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public SyncEntryDataDTServer()
        {
            // Creates only the missing sync types and keeps any already set. Both appointments and
            // tasks are synchronized.
            SyncContainer.SyncName = "Desk-Timer Server";
            if (SyncTypes.AppointmentSyncType == null)
                SyncTypes.AppointmentSyncType = new SyncTypeData();
            if (SyncTypes.TodoSyncType == null)
                SyncTypes.TodoSyncType = new SyncTypeData();
            SyncType = SyncEntryData.SyncTypeEnum.BOTH;
        }
        /// <summary>
        /// generiert den Schlüssel, welcher für den Synchronisationshistoriescontainer verwendet wird. Der
        /// Synchhistoriecontainer soll neue Termine von alten Terminen unterscheiden. Hierzu wird die URL
        /// des Terminservers und der Benutzer verwendet (NICHT das Passwort!).
        /// </summary>
        public override string GenerateSyncHistoryKey()
        {
            // Without a URL there is no key. The password is left out, so changing it keeps the
            // history. URL "srv", user "u1" and source "7" give "srv|u1|7".
            if (URL == null)
                return null;
            return URL + "|" + User + "|" + SyncSource;
        }

        private string m_user;
        /// <summary>
        /// gibt an, welcher Hauptbenutzer den Termin synchronisieren soll
        /// </summary>
        public string User
        {
            get { return m_user; }
            set { m_user = value; }
        }
        private string m_password;
        /// <summary>
        /// gibt an, welches Passwort für den Hauptbenutzer eingegeben wurde
        /// </summary>
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }
        private string m_url;
        /// <summary>
        /// gibt an unter welcher URL / Adresse der Server zu finden ist
        /// </summary>
        public string URL
        {
            get { return m_url; }
            set { m_url = value; }
        }
        /// <summary>
        /// Kept as a string because it is concatenated straight into the request URL.
        /// </summary>
        private string m_port = "1590";
        /// <summary>
        /// gibt an unter welchem Port der Desk-Timer Terminserver erreichbar ist
        /// </summary>
        public string Port
        {
            get { return m_port; }
            set { m_port = value; }
        }
        private LinkedList<DeskTimerServerSync.DTServerUser> users = new LinkedList<DeskTimerServerSync.DTServerUser>();
        /// <summary>
        /// Die Benutzer welche synchronisiert werden sollen.
        /// </summary>
        public LinkedList<DeskTimerServerSync.DTServerUser> Users
        {
            get { return users; }
            set { users = value; }
        }

        /// <summary>
        /// gibt an, wer synchronisiert wird, von der Login berechtigung her
        /// </summary>
        public override List<ISyncLocation> SyncSubLocations
        {
            get
            {
                // Builds a new list on every call. Adding to it does not change users.
                List<ISyncLocation> l = new List<ISyncLocation>();
                foreach (ISyncLocation syncLocation in users)
                {
                    l.Add(syncLocation);
                }
                return l;
            }
        }

        public override void DeleteFiles(string basepath)
        {
            SyncTypes.DeleteFiles(basepath);
            if (users != null && users.Count > 0)
            {
                foreach (DTServerUser user in users)
                {
                    user.DeleteFiles(basepath);
                }
            }
        }

        public override bool ContainsSyncId(string id)
        {
            return GetSyncTypeById(id) != null;
        }
        
        public override SyncTypeData GetSyncTypeById(string id)
        {
            SyncTypeData S = SyncTypes.GetSyncTypeById(id);
            // The entry's own sync types are searched first, then the users in list order. The
            // first match wins.
            if (S == null && users != null && users.Count > 0)
            {
                foreach (DTServerUser user in users)
                {
                    if (S == null)
                        S = user.SyncTypes.GetSyncTypeById(id);
                }
            }
            return S;
        }

        public override void CheckIds() {
            SyncEntryData.CheckIds(this);
            if (SyncTypes.AppointmentSyncType != null && SyncSource == null)
                SyncSource = SyncTypes.AppointmentSyncType.Id;

            if (SyncTypes.TodoSyncType != null && SyncSource == null)
                SyncSource = SyncTypes.TodoSyncType.Id;

            // Each user checks its own ids after the entry itself.
            foreach (DTServerUser user in users)
            {
                user.CheckIds();
            }
        }
    }
}
