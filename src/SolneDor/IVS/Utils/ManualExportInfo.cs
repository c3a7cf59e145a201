using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// What a manual export is asked to do: the cameras and span, the tracks, where the data goes
    /// (downloaded to a local folder or written by the media database into a remote folder), and
    /// the callbacks through which ManualExporter reports. Timestamps are ms since 1970 UTC.
    /// </summary>
    public class ManualExportInfo
    {
        /// <summary> Extra data the media database stores with one camera's export. </summary>
        public delegate Error GetAdditionalDataHandler(long videoSourceID, long from, long to, out byte[] additionalData);

        public List<EntityIdentifier> Cameras = new List<EntityIdentifier>();
        public long StartTimestamp;
        public long StopTimestamp;
        /// <summary> A positive value queues the export on the server for that time. </summary>
        public long ExportTimestamp;
        public bool ExportStandardRecordung;
        public bool ExportAlarmRecording;
        /// <summary> MD5 of the export password. </summary>
        public string Password;
        public bool UseStandardPassword;
        public string LocalExportPath;
        public string RemoteExportPath;
        public bool CreateSubdirectories;
        /// <summary> Largest export file in bytes; 0 or less does not split. </summary>
        public long SplizSize;
        /// <summary> Download limit in bytes per second; -1 is unlimited. </summary>
        public int BandwidthLimit = -1;
        public bool TransferDataToClient;
        public bool SilentExport;
        public Action<Error> OnFinished;
        /// <summary> Overall progress in percent. </summary>
        public Action<float> OnProgressFeedback;
        public GetAdditionalDataHandler GetAdditionalData;
    }
}
