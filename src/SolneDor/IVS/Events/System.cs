using System;
using System.Text;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    #region SystemEventArgs

    /// <summary>
    /// SystemEventArgs
    /// </summary>
    public class SystemEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to System automatically.</summary>
        public SystemEventArgs()
        {
            // Subclasses replace this kind in their own constructors.
            Type = EventType.System;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public SystemEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion

    /// <summary>
    /// VideoSourceDeletedArgs
    /// </summary>
    public class VideoSourceDeletedArgs : SystemEventArgs
    {
        /// <summary>
        /// This is the name at the time of deletion, kept because the source itself no longer
        /// exists.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// UserName That deleted the Videosource (if not available AD User was Username)
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// ActiveDirectory Username (if used)
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>
        /// IPAddress of the PC that deleted the videosource
        /// </summary>
        public string IpAddress;

        /// <summary>
        /// Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to System automatically.
        /// </summary>
        public VideoSourceDeletedArgs() { Type = EventType.VideoSourceDeleted; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public VideoSourceDeletedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.VideoSourceDeleted, sid, cid, time)
        {
        }
    }

    /// <summary>
/// VideoSourceConfiguredArgs
/// </summary>
public class VideoSourceConfiguredArgs : SystemEventArgs
    {
        /// <summary>
        /// This is the name at the time the configuration was saved.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// UserName That saved configuration (if not available AD User was Username)
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// ActiveDirectory Username (if used)
        /// </summary>
        [XmlElement("AD")] public string ActiveDirectoryUser;

        /// <summary>
        /// IPAddress of the PC that configured the videosource
        /// </summary>
        public string IpAddress;

        /// <summary>
        /// Either of these may be null when that configuration was not supplied.
        /// </summary>
        public RecordingConfig StandardRecordingConfig;
        public RecordingConfig AlarmRecordingConfig;

        /// <summary>
        /// Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to System automatically.
        /// </summary>
        public VideoSourceConfiguredArgs() { Type = EventType.VideoSourceConfigured; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public VideoSourceConfiguredArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.VideoSourceConfigured, sid, cid, time)
        {

        }

        public class RecordingConfig
        {
            /// <summary>
            /// These are plain fields; the unit conversions appear only in ToString.
            /// </summary>
            public bool Enabled;
            public string Resolution;
            public string Codec;
            public int Framerate;
            public int Compression;
            public int BandWidth;

            public bool TimeBasedRecording;
            /// <summary>
            /// A count of bytes; ToString divides it by 1024³ to show GB, for example 536870912000
            /// becomes 500.
            /// </summary>
            public long MaxRecordingSize;
            /// <summary>
            /// A number of milliseconds, used only when TimeBasedRecording is true.
            /// </summary>
            public long MaxRecordingTime;

            /// <summary>
            /// Text in (BW) Variant.
            /// </summary>
            /// <returns>Text</returns>
            public override string ToString()
            {
                // The text comes from Constants, looked up by key.
                string aktive = Enabled ? Constants.GetString("RecordingInfo.Enabled") : Constants.GetString("RecordingInfo.Disabled");
                
                string Ringbuffer;
                if (TimeBasedRecording)
                {
                    // This converts milliseconds to whole seconds. For example, 604800000 ms is
                    // 604800 s, which is 7 days; only Days and Hours are shown, so minutes are
                    // dropped.
                    TimeSpan ts = new TimeSpan(0, 0, 0, (int)(MaxRecordingTime / 1000));
                    // The size is shown as a float, in gibibytes.
                    Ringbuffer = string.Format(Constants.GetString("RecordingInfo.RingbufferTimeAndSpaceBased"), MaxRecordingSize / (1024f * 1024f * 1024f), ts.Days, ts.Hours);
                }
                else
                {
                    // Space-based mode: only the size limit is shown.
                    Ringbuffer = string.Format(Constants.GetString("RecordingInfo.RingbufferSpaceBased"), MaxRecordingSize / (1024f * 1024f * 1024f));
                }

                // Framerate is stored ×1000, so 25000 shows as 25. Compression/1000 and
                // BandWidth/1024 use integer division, so 1500 shows as 1 and 4000 as 3.
                return string.Format(
                    Constants.GetString("RecordingInfo.Description"),
                    aktive,
                    Resolution,
                    Codec,
                    Framerate / 1000f,
                    Compression / 1000,
                    BandWidth / 1024,
                    Ringbuffer);
            }
        }
    }
}
