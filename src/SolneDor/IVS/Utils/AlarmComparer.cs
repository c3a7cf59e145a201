/*
 * Orders triggered alarms for sorting, accepting either the alarm objects themselves or list view
 * items whose Tag holds one. Callers set SortBy and ReverseOrder before a sort runs. Compare
 * unwraps both arguments, picks a rule by SortBy, breaks most ties by trigger time, and negates
 * the final result when ReverseOrder is set. Arguments that yield no alarm compare as equal and
 * log a warning.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MethodBase = System.Reflection.MethodBase;
using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Utils
{

    #region Class AlarmComparer

    public class AlarmComparer : IComparer
    {
        private const String _class = "AlarmComparer";

        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Enum SortByMember

        public enum SortByMember
        {
            Name,
            Priority,
            Time,
            Description,
            StatusLive,
            StatusArchive,
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Priority is the default rule, in the order ComparePriority gives unless ReverseOrder
        /// flips it.
        /// </summary>
        private SortByMember _sortby = SortByMember.Priority;

        private bool _reverseOrder = false;

        #endregion


        public AlarmComparer.SortByMember SortBy
        {
            set
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("[AlarmComparer.Sorty.Set] " + value);
                }
                _sortby = value;
            }

            get
            {
                return _sortby;
            }
        }

        public bool ReverseOrder
        {
            set
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("[AlarmComparer.ReverseOrder.Set] " + value);
                }
                _reverseOrder = value;
            }

            get
            {
                return _reverseOrder;
            }
        }

        /// <summary>
        /// Returns a negative, zero or positive value as IComparer requires. Any argument that is
        /// neither an ITriggeredAlarm nor a ListViewItem leaves its local null, and so does a
        /// ListViewItem whose Tag holds some other type.
        /// </summary>
        public int Compare(Object a, Object b)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[AlarmComparer.Compare] A=" + a + ", B=" + b);
            }

            ITriggeredAlarm itrigA = null;
            ITriggeredAlarm itrigB = null;

            if (a is ITriggeredAlarm)
            {
                itrigA = a as ITriggeredAlarm;
            }
            else if (a is ListViewItem)
            {
                itrigA = ((ListViewItem)a).Tag as ITriggeredAlarm;
            }

            if (b is ITriggeredAlarm)
            {
                itrigB = b as ITriggeredAlarm;
            }
            else if (b is ListViewItem)
            {
                itrigB = ((ListViewItem)b).Tag as ITriggeredAlarm;
            }

            int res = 0;

            // Returning 0 instead of throwing lets a sort continue, but an unrecognised item then
            // counts as equal to whatever it meets.
            if (itrigA == null || itrigB == null)
            {
                _log.Warn("[AlarmComparer.Compare] Unknown objects, return 0 [ " + a + " , " + b + " ]");
                return res;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[AlarmComparer.Compare] [" + SortBy + "] A=" + itrigA + ", B=" + itrigB);
            }

            switch (SortBy)
            {
                case SortByMember.Priority:
                    // ComparePriority is only consulted when the two priorities differ, so the
                    // time fallback decides all equal-priority pairs.
                    if (itrigA.Alarm.Priority != itrigB.Alarm.Priority)
                    {
                        res = itrigA.Alarm.ComparePriority(itrigB.Alarm);
                    }
                    else
                    {
                        // Equal priority falls back to trigger time. Equal times give 0.
                        res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                    }
                    break;
                case SortByMember.StatusArchive:
                    // Low-priority alarms come before all others. Two low-priority alarms are
                    // ordered by priority and then time, while two others are ordered by status
                    // and then time.
                    if (itrigA.Alarm.IsLowPriorityAlarm && !itrigB.Alarm.IsLowPriorityAlarm)
                    {
                        res = -1;
                    }
                    else if (!itrigA.Alarm.IsLowPriorityAlarm && itrigB.Alarm.IsLowPriorityAlarm)
                    {
                        res = 1;
                    }
                    else if (itrigA.Alarm.IsLowPriorityAlarm && itrigB.Alarm.IsLowPriorityAlarm)
                    {
                        //also compare priority to show unacknowledged first
                        res = itrigA.Alarm.ComparePriority(itrigB.Alarm);
                        //if priority is equal compare time
                        if (res == 0)
                        {
                            res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                        }
                    }
                    else if (itrigA.Status != itrigB.Status)
                    {
                        // The subtraction runs B minus A, so a higher status sorts first. For
                        // example, A with status 1 and B with status 3 gives 2, placing A after B.
                        res = itrigB.Status - itrigA.Status;
                    }
                    else
                    {
                        res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                    }
                    break;
                case SortByMember.StatusLive:
                    // Unlike StatusArchive, this rule ignores priority entirely and looks only at
                    // status, then time.
                    if (itrigA.Status != itrigB.Status)
                    {
                        res = itrigB.Status - itrigA.Status;
                    }
                    else
                    {
                        res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                    }
                    break;
                case SortByMember.Name:
                    if (itrigA.Alarm.Name != itrigB.Alarm.Name)
                    {
                        // The negated compare sorts names descending before any reversal. For
                        // example, A named "Beta" and B named "Alpha" give String.Compare 1,
                        // negated to -1, so Beta comes first.
                        res = -String.Compare(itrigA.Alarm.Name, itrigB.Alarm.Name);
                    }
                    else
                    {
                        res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                    }

                    break;
                case SortByMember.Description:
                    // Description follows the same descending rule as Name, with trigger time as
                    // the tie-break.
                    if (itrigA.Alarm.Description != itrigB.Alarm.Description)
                    {
                        res = -String.Compare(itrigA.Alarm.Description, itrigB.Alarm.Description);
                    }
                    else
                    {
                        res = itrigA.Time > itrigB.Time ? 1 : (itrigA.Time < itrigB.Time ? -1 : 0);
                    }
                    break;
                case SortByMember.Time:
                    if (itrigA.Time != itrigB.Time)
                    {
                        // Earlier trigger times come first here, and a difference in time is never
                        // reported as 0.
                        res = itrigA.Time > itrigB.Time ? 1 : -1;
                    }
                    else
                    {
                        // Equal trigger times fall back to an ascending name compare, which can
                        // return 0.
                        res = String.Compare(itrigA.Alarm.Name, itrigB.Alarm.Name);
                    }
                    break;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[AlarmComparer.Compare] " + res + ", ReverseOrder = " + ReverseOrder);
            }

            // Negation flips the whole result, including the tie-break outcomes, so every rule's
            // order reverses together.
            if (ReverseOrder)
            {
                return -res;
            }

            return res;
        }
    }

    #endregion
}
