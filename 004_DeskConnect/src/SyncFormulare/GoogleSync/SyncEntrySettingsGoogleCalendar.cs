/*
 * Holds the settings of a Google Calendar sync entry and runs one synchronization between a local
 * Desk-Timer appointment XML file and a Google calendar. StartSynchronization reads the local file
 * into a temporary XML connector and wires it and a GoogleCalendarConnector into the shared
 * SyncContainer. It then runs the sync in the current direction and, outside preview, writes the
 * file back and records its new state. The static transfer methods copy user, password and
 * calendar folder between an instance and the global Settings.Default, and CallPropertyForm uses
 * them around the property dialog.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DeskConnect.Properties;
using DeskConnect.Helper;
using DeskConnect.items.connector.desktimer;
using DeskConnect.items.connector.google;
using DeskConnect.synchronize;
using DeskTimer.net.items;
using System.Windows.Forms;

namespace DeskConnect.SyncFormulare.GoogleSync
{
    [Serializable]
    [XmlInclude(typeof(SyncEntrySettingsGoogleCalendar))]
    public class SyncEntrySettingsGoogleCalendar : SyncEntrySettings
    {
        private readonly SyncEntryDataGoogleCalendar _data = new SyncEntryDataGoogleCalendar();

        public SyncEntrySettingsGoogleCalendar()
        {
            Data.SyncContainer.SyncName = "Google Calendar";
        }

        #region overrides SyncEntrySettings

        /// <summary>
        /// Sealed, so Data always returns the Google-specific _data object that the static transfer
        /// methods read and write.
        /// </summary>
        public sealed override SyncEntryData Data
        {
            get { return _data; }
        }

        internal override void StartSynchronization(SyncTypeData synctypedata)
        {
            Data.SyncContainer.ProgressStatus = Sprache.global_syncstate5_0;

            var syncdir = CurrentSyncType;

            var connector = new GoogleCalendarConnector(Sprache.ResourceManager);
            var kategoriecontainer = new KategorieContainer();
            var tempxmlconnector = new DeskTimerAppointmentXmlConnector(kategoriecontainer);

            string path = GetSyncSourceEntryPath(synctypedata);

            // Stays true when the local file does not exist, so a missing file never triggers the
            // not-changed shortcut below.
            bool hasLokalChanged = true;
            SyncEntryState newstate = null;
            if (File.Exists(path))
            {
                newstate = new SyncEntryState(path);
                hasLokalChanged = newstate.HasChanged(Data.SyncContainer.LokalState);

                tempxmlconnector.ReadTermineSecure(path);

                Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate6_0, tempxmlconnector.AppointmentContainer.Count, path);
            }

            // An outgoing-only sync stops when the local file is unchanged since the last recorded
            // state; incoming and two-way syncs are not stopped by this check.
            if (syncdir == SyncEntryData.SyncTypeEnum.OUT && !hasLokalChanged)
            {
                throw new NotChangedException(Sprache.syncmsg_lokal_0);
            }

            connector.Username = _data.User;
            connector.Password = _data.Password;
            // When no folder is chosen, CalendarId is not assigned on the connector.
            if (_data.CalendarFolderInfo != null)
            {
                connector.CalendarId = _data.CalendarFolderInfo.EntryId;
            }

            connector.SyncFilter = Data.SyncFilter;
            tempxmlconnector.SyncFilter = Data.SyncFilter;

            // Both connectors and the container share one SyncModifier, which carries the
            // direction chosen for this run.
            Data.SyncContainer.DesktimerRemoteConnector = tempxmlconnector;
            Data.SyncContainer.RemoteConnector = connector;
            Data.SyncModifier.SyncDirection = CurrentSyncType;
            tempxmlconnector.SyncModifier = Data.SyncModifier;
            connector.SyncModifier = Data.SyncModifier;

            try
            {
                if (syncdir == SyncEntryData.SyncTypeEnum.IN)
                {
                    Data.SyncContainer.SyncRemoteToLocal();
                }
                else if (syncdir == SyncEntryData.SyncTypeEnum.OUT)
                {
                    Data.SyncContainer.SyncLocalToRemote();
                }
                else if (syncdir == SyncEntryData.SyncTypeEnum.BOTH)
                {
                    Data.SyncContainer.LocalRemoteTwoWaySync();
                }
            }
            catch (UserAbortException)
            {
                // Outside preview the abort is swallowed, and the method goes on to save the state
                // and write the file.
                if (Data.SyncPreview) throw; //in preview an END-click means: Dont sync, but do it with all other entries
            }
            finally
            {
                // Runs on success, on abort and on any other exception, so the Google connection
                // is closed in each case.
                connector.Disconnect();
            }
            Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_syncstate7_0, tempxmlconnector.AppointmentContainer.Count);

            // In preview nothing is persisted: neither the local state nor the XML file changes.
            if (!Data.SyncPreview)
            {
                if (newstate != null)
                {
                    Data.SyncContainer.LokalState.Create(newstate);
                }
                // The file is written even if it did not exist before; in that case no state is
                // recorded for it.
                tempxmlconnector.WriteTermineSecure(path);
                Data.SyncContainer.ProgressStatus = Sprache.global_syncstate8_0;
            }
        }

        #endregion

        #region transfer to settings

        /// <summary>
        /// Alle Properties dem Settings-Framework übergeben
        /// </summary>
        /// <param name="source"></param>
        public static void TransferToSettings(SyncEntrySettingsGoogleCalendar source)
        {
            // Base settings go first, then the Google-specific values, all into the one
            // process-wide Settings.Default.
            SyncEntrySettingsTransfer.TransferToSettings(source);

            Settings settings = Settings.Default;

            settings.googlecal_user = source._data.User;
            settings.googlecal_pwd = source._data.Password;

            // CalendarFolderInfo must be non-null here, since its EntryId and Name are read
            // without a check.
            settings.syncentry_folderid = source._data.CalendarFolderInfo.EntryId;
            settings.syncentry_foldername = source._data.CalendarFolderInfo.Name;
        }

        public static SyncEntrySettingsGoogleCalendar TransferFromSettings(SyncEntrySettingsGoogleCalendar dest)
        {
            Settings settings = Settings.Default;

            // A null dest yields a fresh instance, so callers can rely on the return value either
            // way.
            if (dest == null)
            {
                dest = new SyncEntrySettingsGoogleCalendar();
            }

            SyncEntrySettingsTransfer.TransferFromSettings(dest);

            dest._data.User = settings.googlecal_user;
            dest._data.Password = settings.googlecal_pwd;
            dest._data.CalendarFolderInfo.Name = settings.syncentry_foldername;
            dest._data.CalendarFolderInfo.EntryId = settings.syncentry_folderid;

            return dest;
        }


        #endregion

        #region Forms-Aufrufe

        /// <summary>
        /// Pushes the current values into Settings.Default before showing the dialog and reads them
        /// back only on OK. On any other result the method returns false without reloading the
        /// settings.
        /// </summary>
        public override bool CallPropertyForm(IWin32Window parent)
        {
            TransferToSettings(this);
            var frm = new GoogleCalendarPropertyForm(_data);
            var res = frm.ShowDialog(parent);

            if (res == DialogResult.OK)
            {
                TransferFromSettings(this);

                return true;
            }
            return false;
        }

        #endregion
    }
}
