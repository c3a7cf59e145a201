/*
 * Defines the settings of an analytics device together with two helper types it holds: per-slot
 * calibration points for the people-only tracker and the state of a loop calibration. All three
 * are plain data whose behavior comes only from their default values.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    public class AnalyticsDevice : DeviceEntity
    {
        public bool AutoAcuire = false;
        public bool ForceView = false;
        public bool ExportAlertImages = false;
        public bool UsePeopleOnlyTracker = false;

        public long CameraID = -1;
        public long REID = -1;
        public string CameraName = "";
        public long CameraFPS = 2000;
        public int VideoClassification = -1;
        public string ExtDeviceChannelName = "";
        public string ExtDeviceParameterString = "";
        public string ExtDeviceURL = "";
        public string ExtDeviceUsername = "admin";
        public string ExtDevicePassword = "Password1";
        public string AdditionalParamterString = "";

        /// <summary>
        /// Nine slots, each null until a CalibrationData is assigned.
        /// </summary>
        public CalibrationData[] PeopleOnlyTrackerData = new CalibrationData[9];

        /// <summary>
        /// Excluded from XML serialization, so its value is lost when the device goes through
        /// XmlSerializer.
        /// </summary>
        [XmlIgnore]
        public string GUIDString = "";

        public int DeleteExportedAlertImagesAfterDays = 5;
        public LoopCalibration LoopCalibration = new LoopCalibration();
    }
    public class CalibrationData
    {
        public PointF[] RectanglePoints;
        public PointF Headpoint;
        public PointF Footpoint;
    }
    public class LoopCalibration
    {
        public bool Enabled=false;
        public long StartTime = -1;
        public long EndTime = -1;
        public long ClientID = -1;
        public ulong VideoSessionID;

        public LoopCalibration(bool Enabled, long StartTime, long EndTime, long ClientID, ulong VideoSessionID)
        {
            this.Enabled = Enabled;
            this.StartTime = StartTime;
            this.EndTime = EndTime;
            this.ClientID = ClientID;
            this.VideoSessionID = VideoSessionID;
        }
        /// <summary>
        /// Keeps the field defaults: disabled, -1 for the start time, end time and client ID, and 0
        /// for the session ID.
        /// </summary>
        public LoopCalibration()
        {
        }
    }
}
