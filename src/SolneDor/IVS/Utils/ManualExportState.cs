namespace SolneDor.IVS.Utils
{
    using System;

    /// <summary>
    /// Plain holder of progress values for a manual export; nothing in this class checks or ties
    /// the fields to each other.
    /// </summary>
    internal class ManualExportState
    {
        // Values of State: the server is preparing the export, then the data is transferred
        // to the client.
        internal const int PREPARING = 1;
        internal const int TRANSFERING = 2;

        internal int CameraCount;
        internal float CameraProgress;
        internal int CurrentCameraIndex;
        internal string CurrentCameraName;
        internal long DataProcessed;
        internal long DataTransferred;
        internal DateTime DataTransferStarted;
        internal long DataTransferTotalSize;
        internal int State;
        internal bool TransferToClient;
    }
}
