using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using DeskConnect.synctimer;
using DeskTimer.net.items;

namespace DeskConnect.Helper
{
    /// <summary>
    /// The part of every property form that all sync types share: it copies an entry into the
    /// settings the form binds to and back, and fills and reads the combo boxes for the sync
    /// source, the direction and the category filter.
    /// </summary>
    public static class SyncEntrySettingsTransfer
    {
        /// <summary>
        /// The sync source "Desk-Timer" (its own appointment and todo files).
        /// </summary>
        public const string DeskTimerSource = "0";

        private class SourceItem
        {
            public string Id;
            public string Text;

            public override string ToString()
            {
                return Text;
            }
        }

        #region entry <-> settings

        public static void TransferToSettings(SyncEntrySettings source)
        {
            SyncEntryData data = source.Data;
            Settings sett = Settings.Default;
            sett.syncentry_name = data.Name;
            sett.syncentry_alias = data.Alias;
            sett.syncentry_farbe = data.Farbe;
            sett.syncentry_synctype = data.SyncType;
            sett.syncentry_syncsource = data.SyncSource;
            sett.syncentry_securetransfer = data.SecureTransfer;

            SyncFilterSettingsTransfer.TransferToSettings(data.SyncFilter);
            sett.syncentry_pastdays = Math.Min(999, Math.Max(0, data.SyncFilter.PastDays));
            sett.syncentry_categories = data.SyncFilter.Categories;
            sett.syncentry_categoriesync = data.SyncFilter.CategoriesSync;

            sett.syncentry_zaehlung = data.SyncModifier.Zaehlung;
            sett.syncentry_disablealarm = data.SyncModifier.DisableAlarm;
            // Copies, so a cancelled form leaves the entry's rules as they were.
            LinkedList<KategorieReplaceCondition> conditions = new LinkedList<KategorieReplaceCondition>();
            if (data.SyncModifier.KategorieReplaceConditionList != null)
            {
                foreach (KategorieReplaceCondition condition in data.SyncModifier.KategorieReplaceConditionList)
                    conditions.AddLast(condition.Clone());
            }
            sett.KategorieReplaceConditionList = conditions;

            SyncTimerData timer = data.SyncTimerData;
            sett.syncentry_tsynconstartup = timer.IsSyncOnStartup;
            sett.syncentry_dintervall = Math.Min(100, Math.Max(0, timer.SyncIntervallStartup));
            sett.syncentry_tautosync = timer.IsBackgroundSync;
            sett.syncentry_tisuhrzeit = timer.IsSyncTime;
            sett.syncentry_tisintervall = !timer.IsSyncTime;
            // The time picker takes no date before 1753; only the time of day counts.
            sett.syncentry_tuhrzeit = DateTime.Today.Add(timer.SyncTime.TimeOfDay);
            sett.syncentry_tintervall = Math.Min(3600, Math.Max(2, timer.SyncIntervall));
            sett.syncentry_tdtchange = timer.IsDTUpdateSync;
            sett.syncentry_defaultsync = timer.IsDefaultSync;
        }

        public static void TransferFromSettings(SyncEntrySettings dest)
        {
            SyncEntryData data = dest.Data;
            Settings sett = Settings.Default;
            data.Name = sett.syncentry_name;
            data.Alias = sett.syncentry_alias;
            data.Farbe = sett.syncentry_farbe;
            data.SyncType = sett.syncentry_synctype;
            data.SyncSource = sett.syncentry_syncsource;
            data.SecureTransfer = sett.syncentry_securetransfer;

            SyncFilterSettingsTransfer.TransferFromSettings(data.SyncFilter);
            data.SyncFilter.PastDays = (int)sett.syncentry_pastdays;
            data.SyncFilter.Categories = sett.syncentry_categories;
            data.SyncFilter.CategoriesSync = sett.syncentry_categoriesync;

            data.SyncModifier.Zaehlung = sett.syncentry_zaehlung;
            data.SyncModifier.DisableAlarm = sett.syncentry_disablealarm;
            data.SyncModifier.KategorieReplaceConditionList = sett.KategorieReplaceConditionList;

            SyncTimerData timer = data.SyncTimerData;
            timer.IsSyncOnStartup = sett.syncentry_tsynconstartup;
            timer.SyncIntervallStartup = (int)sett.syncentry_dintervall;
            timer.IsBackgroundSync = sett.syncentry_tautosync;
            timer.IsSyncTime = sett.syncentry_tisuhrzeit;
            timer.SyncTime = sett.syncentry_tuhrzeit;
            timer.IsSyncIntervall = sett.syncentry_tisintervall;
            timer.SyncIntervall = (int)sett.syncentry_tintervall;
            timer.IsDTUpdateSync = sett.syncentry_tdtchange;
            timer.IsDefaultSync = sett.syncentry_defaultsync;
            SyncTimerDataHelper.initNextAutoSync(timer);

            data.CheckIds();
        }

        #endregion

        #region combo boxes

        public static void InitializeSyncType(ComboBox direction, ComboBox source, string kind, SyncEntryData data)
        {
            InitializeSyncType(direction, source, kind, data, false, false);
        }

        /// <summary>
        /// Fills the sources once (Desk-Timer, with ownFileSource the entry's own local file, and
        /// the local files other entries keep of the same kind of data) and the directions anew:
        /// "in", "out" and "both", or only "in" for a source that cannot be written. kind names the
        /// remote side ("File", "Url", "Outlook", ...; resource global_kind).
        /// </summary>
        public static void InitializeSyncType(ComboBox direction, ComboBox source, string kind, SyncEntryData data, bool readOnlySource, bool ownFileSource)
        {
            if (source.Items.Count == 0)
            {
                source.Items.Add(new SourceItem { Id = DeskTimerSource, Text = Sprache.global_desktimer });
                SyncTypeData own = data.SyncTypes.AppointmentSyncType ?? data.SyncTypes.TodoSyncType;
                if (ownFileSource && own != null)
                {
                    data.CheckIds();
                    source.Items.Add(new SourceItem { Id = own.Id, Text = String.Format(Sprache.global_default, data.Name) });
                }
                foreach (SyncEntrySettings entry in Settings.Default.SyncSettings)
                {
                    if (entry.Data == data || !entry.IsSyncSourceEigeneDatei)
                        continue;
                    foreach (SyncTypeData synctype in entry.Data.SyncTypes.Values)
                    {
                        if (own == null || synctype.SyncSyncEntryType == own.SyncSyncEntryType)
                            source.Items.Add(new SourceItem { Id = synctype.Id, Text = entry.Data.Name });
                    }
                }
                source.SelectedIndex = 0;
                for (int i = 0; i < source.Items.Count; i++)
                {
                    if (((SourceItem)source.Items[i]).Id == Settings.Default.syncentry_syncsource)
                        source.SelectedIndex = i;
                }
            }

            int selected = direction.Items.Count > 0 ? direction.SelectedIndex : Settings.Default.syncentry_synctype - SyncEntryData.SyncTypeEnum.IN;
            string remote = Sprache.ResourceManager.GetString("global_" + kind) ?? kind;
            string local = source.SelectedItem == null ? Sprache.global_desktimer : source.SelectedItem.ToString();
            direction.Items.Clear();
            direction.Items.Add(String.Format(Sprache.syncrichtung_in, remote, local));
            if (!readOnlySource)
            {
                direction.Items.Add(String.Format(Sprache.syncrichtung_out, remote, local));
                direction.Items.Add(String.Format(Sprache.syncrichtung_both, remote, local));
            }
            direction.SelectedIndex = selected >= 0 && selected < direction.Items.Count ? selected : 0;
        }

        public static void InitializeCategoryFilter(ComboBox categoryfilter, SyncEntryData data)
        {
            InitializeCategoryFilter(categoryfilter, data, (int)SyncEntryType.Appointment);
        }

        /// <summary>
        /// The four category filters in the order of SyncFilterCategories, worded for appointments
        /// (0) or todos (1).
        /// </summary>
        public static void InitializeCategoryFilter(ComboBox categoryfilter, SyncEntryData data, int entrytype)
        {
            string entries = Sprache.ResourceManager.GetString("sprev_type_" + entrytype);
            categoryfilter.Items.Clear();
            for (int i = 1; i <= 4; i++)
                categoryfilter.Items.Add(String.Format(Sprache.ResourceManager.GetString("global_comboBox_categoriefilter" + i), entries));
            int selected = (int)Settings.Default.syncentry_categoriesync;
            categoryfilter.SelectedIndex = selected < categoryfilter.Items.Count ? selected : 0;
        }

        /// <summary>
        /// The Id of the chosen source ("0" = Desk-Timer), or the entry's source while none is
        /// chosen.
        /// </summary>
        public static string GetSyncSourceId(ComboBox source, SyncEntryData data)
        {
            SourceItem item = source.SelectedItem as SourceItem;
            return item != null ? item.Id : data.SyncSource;
        }

        public static void SaveSyncType(ComboBox direction)
        {
            Settings.Default.syncentry_synctype = SyncEntryData.SyncTypeEnum.IN + Math.Max(0, direction.SelectedIndex);
        }

        public static void SaveSyncSource(ComboBox source, SyncEntryData data)
        {
            Settings.Default.syncentry_syncsource = GetSyncSourceId(source, data);
        }

        public static void SaveSyncCategory(ComboBox categoryfilter)
        {
            Settings.Default.syncentry_categoriesync = (SyncFilterCategories)Math.Max(0, categoryfilter.SelectedIndex);
        }

        /// <summary>
        /// When what the entry synchronises with changes (its history key) while a history exists,
        /// that history no longer fits: the user confirms deleting it, or the form stays open
        /// (false).
        /// </summary>
        public static bool QueryIfSyncHistoryKeyChanged(SyncEntryData data, string newKey)
        {
            string oldKey = data.GenerateSyncHistoryKey();
            string basepath = Settings.Default.BaseConfiguration.BasePath;
            if (oldKey == null || oldKey == newKey || !data.HasSyncHistory(basepath))
                return true;
            if (MessageBox.Show(String.Format(Sprache.global_clearhistory, data.Name), Sprache.global_clearhistory_title,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            data.DeleteSyncHistory(basepath);
            return true;
        }

        #endregion
    }
}
