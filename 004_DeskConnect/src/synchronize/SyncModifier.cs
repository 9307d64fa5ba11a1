/*
 * Holds options applied during synchronization: whether alarms are disabled, a list of category
 * replacement conditions, a Zaehlung text, and the sync direction that StartSynchronization sets
 * for each run.
 */
using System;
using System.Collections.Generic;
using DeskConnect.sync;

namespace DeskConnect.synchronize
{
    public class SyncModifier
    {
        private bool _disableAlarm;
        private LinkedList<KategorieReplaceCondition> _kategorieReplacementList;
        private String _zaehlung;
        private SyncEntryData.SyncTypeEnum _syncdirection;

        public SyncEntryData.SyncTypeEnum SyncDirection
        {
            get { return _syncdirection; }
            set { _syncdirection = value; }
        }

        /// <summary>
        /// By default alarms are kept, Zaehlung is "Geburtstag", the direction is UNKNOWN and there
        /// is no replacement list (null).
        /// </summary>
        public SyncModifier()
        {
            _disableAlarm = false;
            _zaehlung = "Geburtstag";
            _syncdirection = SyncEntryData.SyncTypeEnum.UNKNOWN;
        }

        /// <summary>
        /// Copies every option from source. A null source list makes this list null. Otherwise the
        /// existing list is cleared, or a new one is created, and it is refilled with the same
        /// condition objects, which are shared with the source rather than cloned.
        /// </summary>
        public void Create(SyncModifier source)
        {
            _disableAlarm = source.DisableAlarm;
            _zaehlung = source._zaehlung;
            _syncdirection = source._syncdirection;
            if (source._kategorieReplacementList == null)
            {
                _kategorieReplacementList = null;
                return;
            }
            if (_kategorieReplacementList == null)
            {
                _kategorieReplacementList = new LinkedList<KategorieReplaceCondition>();
            }
            else
            {
                _kategorieReplacementList.Clear();
            }
            foreach (KategorieReplaceCondition condition in source.KategorieReplaceConditionList)
            {
                _kategorieReplacementList.AddLast(condition);
            }
        }

        public LinkedList<KategorieReplaceCondition> KategorieReplaceConditionList
        {
            get { return _kategorieReplacementList; }
            set { _kategorieReplacementList = value; }
        }

        public bool DisableAlarm
        {
            get { return _disableAlarm; }
            set { _disableAlarm = value; }
        }

        public String Zaehlung
        {
            get { return _zaehlung; }
            set { _zaehlung = value; }
        }
    }
}
