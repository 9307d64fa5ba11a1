using System;
using System.Xml.Serialization;

namespace DeskConnect.SyncFormulare.filesync
{
    [Serializable]
    [XmlInclude(typeof(SyncEntryDataAppFile))]
    public class SyncEntryDataAppFile : SyncEntryData
    {
        private string _path;
        private bool _icalsynccomp;
        private bool _synctimezone;

        public SyncEntryDataAppFile()
        {
            SyncContainer.SyncName = "AppFile";

            // The appointment sync type is created only if it is missing, so an existing one is
            // kept. The default direction is BOTH.
            if (SyncTypes.AppointmentSyncType == null)
            {
                SyncTypes.AppointmentSyncType = new SyncTypeData();
            }
            SyncType = SyncTypeEnum.BOTH;
        }

        /// <summary>
        /// The key joins the path and source with a pipe, for example "a.ics|" followed by
        /// SyncSource. The result is null without a path.
        /// </summary>
        public override string GenerateSyncHistoryKey()
        {
            if (FilePath == null)
            {
                return null;
            }
            return FilePath + "|" + SyncSource;
        }

        public string FilePath
        {
            get { return _path; }
            set { _path = value; }
        }

        public bool IcalSyncComp
        {
            get { return _icalsynccomp; }
            set { _icalsynccomp = value; }
        }

        public bool SyncTimeZoneDeactivated
        {
            get { return _synctimezone; }
            set { _synctimezone = value; }
        }
    }
}
