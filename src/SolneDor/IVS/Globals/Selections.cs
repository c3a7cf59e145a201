/*
 * Serializable selection and export settings: archive and report filters kept as ID lists and
 * flags, and image export options for each camera.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class ArchiveSelectionState
    {
        public List<long> AlarmIDs;
        public List<long> VideoSourceIDs;
        public bool ManualRecording;
        /// <summary>
        /// Selection modw as int, since 0 is not allowed in enums
        /// </summary>
        public int SelectionMode;
        public int LowestPriority = 5;
        public int HighestPriortiy = 1;

        public ArchiveSelectionState()
        {
            // The lists start empty, so ToString's Count calls always have a list to read on a new
            // instance.
            AlarmIDs = new List<long>();
            VideoSourceIDs = new List<long>();
        }

        public override string ToString()
        {
            return "ArchiveSelectionState with " + AlarmIDs.Count + " selected alarms and " + VideoSourceIDs.Count + " selected cameras";
        }
    }

    [Serializable]
    public class ReportSelectionState
    {
        public List<long> AlarmIDs;
        public List<long> UserIDs;
        public List<long> CamUsageUserIDs;
        public List<long> CamUsageCamIDs;
        public string CamUsageUserAD;
        public bool CoreSystemEvents;
        public bool RESystemEvents;

        public ReportSelectionState()
        {
            AlarmIDs = new List<long>();
            UserIDs = new List<long>();
            CamUsageUserIDs = new List<long>();
            CamUsageCamIDs = new List<long>();
            CoreSystemEvents = false;
            RESystemEvents = false;
        }

        /// <summary>
        /// Reports only the alarm and user list counts and the two flags. The camera-usage lists
        /// and the AD string are left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("ReportSelectionState [ {0}, {1}, {2}, {3} ]",
                AlarmIDs.Count, UserIDs.Count, CoreSystemEvents, RESystemEvents);
        }
    }

    [Serializable]
    public class ImageExportSettings
    {
        public long CameraID;
        public string ExportPath;
        public bool ExportAlarm;
        public bool ExportStandard;

        public ImageExportSettings()
        {
            CameraID = -1;
            ExportPath = "";
            ExportAlarm = true;
            ExportStandard = true;
        }

        /// <summary>
        /// Two settings are equal whenever CameraID matches, whatever their path or flags. A
        /// collection that relies on Equals therefore holds at most one entry per camera.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;

            if (!(obj is ImageExportSettings))
                return false;

            ImageExportSettings comp = obj as ImageExportSettings;
            if (null == comp)
                return false;

            return CameraID == comp.CameraID;
        }

        public override int GetHashCode()
        {
            // The cast keeps only the low 32 bits of the ID, but objects equal by Equals still
            // hash the same.
            return (int)CameraID;
        }
    }
}
