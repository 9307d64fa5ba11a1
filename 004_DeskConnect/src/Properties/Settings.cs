using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Net;
using DeskConnect.DeskTimerServerSync;
using DeskConnect.Helper;
using DeskConnect.synchronize;
using DeskTimer.net.Konfiguration;

namespace DeskConnect.Properties
{
    /// <summary>
    /// The program's settings and the list of sync entries. SettingsSerializer writes and reads
    /// them; settings whose names start with syncentry, googlecal or dtserver are not stored but
    /// hand the values of one entry to its property form, whose controls bind to them (every
    /// setter raises PropertyChanged).
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so each access through the settings indexer is locked.
        /// The lists and the thread manager held below are plain objects and get no lock from it.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// This is the one shared instance; every part of the program reads and writes settings
        /// through it.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        private BaseConfiguration _baseConfiguration;
        private readonly List<SyncEntrySettings> _syncSettings = new List<SyncEntrySettings>();
        private readonly List<Cookie> _cookieList = new List<Cookie>();
        private readonly LinkedList<DTServerUser> _dtServerUser = new LinkedList<DTServerUser>();
        private readonly ThreadManager _threadManager = new ThreadManager();

        public BaseConfiguration BaseConfiguration
        {
            // The configuration is created on first use and then kept, so all callers share one
            // BaseConfiguration.
            get { return _baseConfiguration ?? (_baseConfiguration = new BaseConfiguration()); }
        }

        /// <summary>
        /// Read anew from DeskTimer.xml on every call, so a changed DeskTimer configuration is
        /// seen; throws when the file is missing.
        /// </summary>
        public ClassicDeskTimerConfiguration ClassicDeskTimerConfiguration
        {
            get { return new ClassicDeskTimerConfiguration(BaseConfiguration); }
        }

        public List<SyncEntrySettings> SyncSettings
        {
            get { return _syncSettings; }
        }

        public List<Cookie> CookieList
        {
            get { return _cookieList; }
        }

        /// <summary>
        /// This has no initializer, so it is null until a caller assigns a list.
        /// </summary>
        public LinkedList<KategorieReplaceCondition> KategorieReplaceConditionList { get; set; }

        public LinkedList<DTServerUser> DTServerUser
        {
            get { return _dtServerUser; }
        }

        public ThreadManager ThreadManager
        {
            get { return _threadManager; }
        }

        /// <summary>
        /// An entry that takes another entry's local file as its source is moved behind that
        /// entry, so a sync run in list order reads a file only after it was written; otherwise
        /// the order stays as it is.
        /// </summary>
        public void SortSyncSettings()
        {
            // The move limit ends the loop when two entries take each other's file.
            int moves = 0;
            // Slot i is checked again after each move, because the entry that slid into it has not
            // been checked yet.
            for (int i = 0; i < _syncSettings.Count; i++)
            {
                SyncEntrySettings entry = _syncSettings[i];
                // Only entries after i are searched, so an entry already behind its source is
                // never moved. With three entries the cap is 3 * 3 = 9 moves. Once it is reached,
                // the inner loop no longer runs and the rest of the list keeps its order.
                for (int k = i + 1; k < _syncSettings.Count && moves < _syncSettings.Count * _syncSettings.Count; k++)
                {
                    // Only subentries are moved. SyncSource names the entry whose file this one
                    // reads, and it is looked up among that entry's sync ids.
                    if (entry.IsSubentry && _syncSettings[k].Data.ContainsSyncId(entry.Data.SyncSource))
                    {
                        // Removing at i shifts the later entries down by one, so inserting at k
                        // puts the moved entry right after the one it depends on. For example, [A,
                        // B, C] with A reading C's file becomes [B, C] and then [B, C, A].
                        _syncSettings.RemoveAt(i);
                        _syncSettings.Insert(k, entry);
                        moves++;
                        // Together with the loop's i++, this makes the next pass look at slot i
                        // again. The break ends the search for the entry just moved.
                        i--;
                        break;
                    }
                }
            }
        }

        public SyncEntrySettings GetSyncEntryById(string id)
        {
            // This returns the first entry in list order whose data holds the id, or null when
            // none does.
            return _syncSettings.Find(entry => entry.Data.ContainsSyncId(id));
        }

        public SyncTypeData GetSyncTypeById(string id)
        {
            // Entries are searched in list order, so if two entries hold the id, the earlier one
            // wins. The method returns null when none holds it.
            foreach (SyncEntrySettings entry in _syncSettings)
            {
                SyncTypeData synctype = entry.Data.GetSyncTypeById(id);
                if (synctype != null)
                    return synctype;
            }
            return null;
        }

        #region stored settings

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool closeaftersuccess { get { return (bool)this["closeaftersuccess"]; } set { this["closeaftersuccess"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool loggeractive { get { return (bool)this["loggeractive"]; } set { this["loggeractive"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool offlinemodusaktiv { get { return (bool)this["offlinemodusaktiv"]; } set { this["offlinemodusaktiv"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool proxyaktiviert { get { return (bool)this["proxyaktiviert"]; } set { this["proxyaktiviert"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string proxyurl { get { return (string)this["proxyurl"]; } set { this["proxyurl"] = value; } }

        [UserScopedSetting, DefaultSettingValue("8080")]
        public string proxyport { get { return (string)this["proxyport"]; } set { this["proxyport"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string proxyuser { get { return (string)this["proxyuser"]; } set { this["proxyuser"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string proxypwd { get { return (string)this["proxypwd"]; } set { this["proxypwd"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string proxybypass { get { return (string)this["proxybypass"]; } set { this["proxybypass"] = value; } }

        [UserScopedSetting, DefaultSettingValue("http://www.calendar-library.example/download/Library.xml")]
        public string LibraryPath { get { return (string)this["LibraryPath"]; } set { this["LibraryPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Schulferien")]
        public string LibraryName2 { get { return (string)this["LibraryName2"]; } set { this["LibraryName2"] = value; } }

        [UserScopedSetting, DefaultSettingValue("http://www.calendar-library.example/download/LibrarySchulferien.xml")]
        public string LibraryPath2 { get { return (string)this["LibraryPath2"]; } set { this["LibraryPath2"] = value; } }

        #endregion

        #region hand-over to the property forms

        /// <summary>
        /// Every property form uses these same settings, so they hold the values of only one entry
        /// at a time.
        /// </summary>
        [UserScopedSetting]
        public string syncentry_name { get { return (string)this["syncentry_name"]; } set { this["syncentry_name"] = value; } }

        [UserScopedSetting]
        public string syncentry_alias { get { return (string)this["syncentry_alias"]; } set { this["syncentry_alias"] = value; } }

        /// <summary>
        /// The default "White" is converted to a Color by its name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("White")]
        public Color syncentry_farbe { get { return (Color)this["syncentry_farbe"]; } set { this["syncentry_farbe"] = value; } }

        /// <summary>
        /// The default is read by enum member name, so renaming the BOTH member of SyncTypeEnum
        /// breaks reading this default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("BOTH")]
        public SyncEntryData.SyncTypeEnum syncentry_synctype { get { return (SyncEntryData.SyncTypeEnum)this["syncentry_synctype"]; } set { this["syncentry_synctype"] = value; } }

        [UserScopedSetting]
        public string syncentry_syncsource { get { return (string)this["syncentry_syncsource"]; } set { this["syncentry_syncsource"] = value; } }

        /// <summary>
        /// The default is read by enum member name, so renaming SyncfilterWithoutCategory breaks
        /// reading it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("SyncfilterWithoutCategory")]
        public SyncFilterCategories syncentry_categoriesync { get { return (SyncFilterCategories)this["syncentry_categoriesync"]; } set { this["syncentry_categoriesync"] = value; } }

        [UserScopedSetting]
        public string syncentry_categories { get { return (string)this["syncentry_categories"]; } set { this["syncentry_categories"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_private { get { return (bool)this["syncentry_private"]; } set { this["syncentry_private"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_notprivate { get { return (bool)this["syncentry_notprivate"]; } set { this["syncentry_notprivate"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool syncentry_old { get { return (bool)this["syncentry_old"]; } set { this["syncentry_old"] = value; } }

        [UserScopedSetting, DefaultSettingValue("30")]
        public decimal syncentry_pastdays { get { return (decimal)this["syncentry_pastdays"]; } set { this["syncentry_pastdays"] = value; } }

        [UserScopedSetting]
        public string syncentry_zaehlung { get { return (string)this["syncentry_zaehlung"]; } set { this["syncentry_zaehlung"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_disablealarm { get { return (bool)this["syncentry_disablealarm"]; } set { this["syncentry_disablealarm"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_securetransfer { get { return (bool)this["syncentry_securetransfer"]; } set { this["syncentry_securetransfer"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_synctimezone { get { return (bool)this["syncentry_synctimezone"]; } set { this["syncentry_synctimezone"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_icalsynccomp { get { return (bool)this["syncentry_icalsynccomp"]; } set { this["syncentry_icalsynccomp"] = value; } }

        [UserScopedSetting]
        public string syncentryfile_path { get { return (string)this["syncentryfile_path"]; } set { this["syncentryfile_path"] = value; } }

        [UserScopedSetting]
        public string syncentry_curl { get { return (string)this["syncentry_curl"]; } set { this["syncentry_curl"] = value; } }

        [UserScopedSetting]
        public string syncentry_cuser { get { return (string)this["syncentry_cuser"]; } set { this["syncentry_cuser"] = value; } }

        [UserScopedSetting]
        public string syncentry_cpwd { get { return (string)this["syncentry_cpwd"]; } set { this["syncentry_cpwd"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_csaveconnection { get { return (bool)this["syncentry_csaveconnection"]; } set { this["syncentry_csaveconnection"] = value; } }

        [UserScopedSetting]
        public string syncentry_cookie_name { get { return (string)this["syncentry_cookie_name"]; } set { this["syncentry_cookie_name"] = value; } }

        [UserScopedSetting]
        public string syncentry_cookie_value { get { return (string)this["syncentry_cookie_value"]; } set { this["syncentry_cookie_value"] = value; } }

        [UserScopedSetting]
        public string syncentry_user { get { return (string)this["syncentry_user"]; } set { this["syncentry_user"] = value; } }

        [UserScopedSetting]
        public string syncentry_pwd { get { return (string)this["syncentry_pwd"]; } set { this["syncentry_pwd"] = value; } }

        [UserScopedSetting]
        public string syncentry_calname { get { return (string)this["syncentry_calname"]; } set { this["syncentry_calname"] = value; } }

        [UserScopedSetting]
        public string syncentry_folderid { get { return (string)this["syncentry_folderid"]; } set { this["syncentry_folderid"] = value; } }

        [UserScopedSetting]
        public string syncentry_foldername { get { return (string)this["syncentry_foldername"]; } set { this["syncentry_foldername"] = value; } }

        [UserScopedSetting]
        public string syncentry_storeid { get { return (string)this["syncentry_storeid"]; } set { this["syncentry_storeid"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool syncentry_usedefaultprofile { get { return (bool)this["syncentry_usedefaultprofile"]; } set { this["syncentry_usedefaultprofile"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool syncentry_securitycheck { get { return (bool)this["syncentry_securitycheck"]; } set { this["syncentry_securitycheck"] = value; } }

        [UserScopedSetting, DefaultSettingValue("2000-01-01 08:00:00")]
        public DateTime syncentry_tuhrzeit { get { return (DateTime)this["syncentry_tuhrzeit"]; } set { this["syncentry_tuhrzeit"] = value; } }

        [UserScopedSetting, DefaultSettingValue("15")]
        public decimal syncentry_tintervall { get { return (decimal)this["syncentry_tintervall"]; } set { this["syncentry_tintervall"] = value; } }

        [UserScopedSetting, DefaultSettingValue("1")]
        public decimal syncentry_dintervall { get { return (decimal)this["syncentry_dintervall"]; } set { this["syncentry_dintervall"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool syncentry_tisintervall { get { return (bool)this["syncentry_tisintervall"]; } set { this["syncentry_tisintervall"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_tisuhrzeit { get { return (bool)this["syncentry_tisuhrzeit"]; } set { this["syncentry_tisuhrzeit"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_tsynconstartup { get { return (bool)this["syncentry_tsynconstartup"]; } set { this["syncentry_tsynconstartup"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_tautosync { get { return (bool)this["syncentry_tautosync"]; } set { this["syncentry_tautosync"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_tdtchange { get { return (bool)this["syncentry_tdtchange"]; } set { this["syncentry_tdtchange"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool syncentry_defaultsync { get { return (bool)this["syncentry_defaultsync"]; } set { this["syncentry_defaultsync"] = value; } }

        /// <summary>
        /// The googlecal and dtserver settings hand login values to the property forms in the same
        /// way as the syncentry ones.
        /// </summary>
        [UserScopedSetting]
        public string googlecal_user { get { return (string)this["googlecal_user"]; } set { this["googlecal_user"] = value; } }

        [UserScopedSetting]
        public string googlecal_pwd { get { return (string)this["googlecal_pwd"]; } set { this["googlecal_pwd"] = value; } }

        [UserScopedSetting]
        public string dtserver_user { get { return (string)this["dtserver_user"]; } set { this["dtserver_user"] = value; } }

        [UserScopedSetting]
        public string dtserver_pwd { get { return (string)this["dtserver_pwd"]; } set { this["dtserver_pwd"] = value; } }

        [UserScopedSetting]
        public string dtserver_url { get { return (string)this["dtserver_url"]; } set { this["dtserver_url"] = value; } }

        [UserScopedSetting, DefaultSettingValue("1590")]
        public string dtserver_port { get { return (string)this["dtserver_port"]; } set { this["dtserver_port"] = value; } }

        #endregion
    }
}
