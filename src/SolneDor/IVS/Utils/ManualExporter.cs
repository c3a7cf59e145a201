/*
 * Exports recorded video for a set of cameras over a time range. StartExport starts a background
 * worker and, unless the export is silent, blocks in the progress dialog until the worker closes
 * it. The worker resolves the cameras and sorts them by database and then by name. It opens one
 * proxy per multimedia database, starts a preparation job per camera and polls its status every
 * second. When data goes to the client, it then downloads each prepared sequence and copies helper
 * files into each local folder. Progress goes through the shared _exportState to the dialog and
 * OnProgressFeedback; the outcome goes through _error and OnFinished. StopExport only raises a
 * flag, which the worker checks before each camera and each poll before it cancels the server
 * jobs.
 */
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace SolneDor.IVS.Utils
{
    public class ManualExporter
    {
        private ManualExportInfo _exportInfo;
        /// <summary>
        /// Created by the worker thread and updated only there; the dialog and ExportedSize read
        /// it.
        /// </summary>
        private ManualExportState _exportState;
        private ManualExportDialog _manualExportDialog;
        /// <summary>
        /// Outcome that StartExport returns once the dialog has closed; it is written by the
        /// worker, or by StopExport when the user cancels.
        /// </summary>
        private Error _error;
        private string _errorMsg;
        private string _errorDesc;
        /// <summary>
        /// Set by the UI thread in StopExport and read by the worker at its checkpoints;
        /// StartExport clears it.
        /// </summary>
        private bool _exportStopped = false;

        /// <summary>
        /// A standard password or a null one becomes an empty string, so ManualExportStart always
        /// receives a non-null password.
        /// </summary>
        public ManualExporter(ManualExportInfo exportInfo)
        {
            _exportInfo = exportInfo;
            if (_exportInfo.UseStandardPassword || _exportInfo.Password == null)
                _exportInfo.Password = string.Empty;
        }
        
        public string LastErrorMsg
        {
            get { return _errorMsg; }
        }

        public string LastErrorDesc
        {
            get { return _errorDesc; }
        }

        /// <summary>
        /// Reads the worker's state, so it is meaningful only after the worker has created
        /// _exportState.
        /// </summary>
        public long ExportedSize
        {
            get
            {
                // when transfering to client, export size is expressed by total transfer volume in bytes
                // otherwise, export size is expressed by total data volume reported by prepare phase
                return _exportState.TransferToClient ? _exportState.DataTransferTotalSize : _exportState.DataProcessed;
            }
        }
        
        /// <summary>
        /// The worker reacts at its next checkpoint, at most about one poll interval later, and
        /// then cancels server jobs in cleanUp. With provideFeedback, OnFinished gets the
        /// cancellation error at once.
        /// </summary>
        public void StopExport(bool provideFeedback)
        {
            _exportStopped = true;
            _error = new Error(ErrorCode.ClientExportCancelled);
            if (provideFeedback && _exportInfo.OnFinished != null)
                _exportInfo.OnFinished.Invoke(_error);
        }

        /// <summary>
        /// FakeLastActivity stays true for the whole export and is cleared on success, error or
        /// cleanup. The thread is a background thread, so it does not keep the process alive.
        /// Without a dialog this returns at once, and the outcome arrives through OnFinished.
        /// </summary>
        public Error StartExport()
        {
            _error = Error.OK;
            _exportStopped = false;
            if (!_exportInfo.SilentExport)
                _manualExportDialog = new ManualExportDialog(this);
            ActivityTracker.FakeLastActivity = true;
            Thread exportThread = new Thread(new ThreadStart(threadStart));
            exportThread.IsBackground = true;
            exportThread.Start();
            if (_manualExportDialog != null)
                Utilities.ShowDialog(_manualExportDialog);
            return _error;
        }

        /// <summary>
        /// Shared exit for failures and for the early successful finish: it stores the outcome,
        /// clears the activity flag, closes the dialog if there is one and notifies OnFinished.
        /// </summary>
        private void setError(Error error, string msg, string desc)
        {
            _error = error;
            _errorMsg = msg;
            _errorDesc = desc;
            ActivityTracker.FakeLastActivity = false;
            if (_manualExportDialog != null)
                _manualExportDialog.closeDialog();
            if (_exportInfo.OnFinished != null)
                _exportInfo.OnFinished.Invoke(error);
        }

        private void setError(Error error)
        {
            setError(error, error.ToString(), "");
        }

        /// <summary>
        /// Cancels preparation on every proxy, then cancels the download of each started sequence,
        /// then disposes the proxies. Each call's exceptions are swallowed, so one unreachable
        /// server does not stop the rest. sequenceIDs[i] pairs with videoSources[i] because IDs are
        /// added one per camera in sorted order.
        /// </summary>
        private void cleanUp(IList<long> sequenceIDs, IList<VideoSourceEntity> videoSources, IDictionary<long, MultiMediaDBProxy> proxies)
        {
            ActivityTracker.FakeLastActivity = false;
            foreach (MultiMediaDBProxy proxy in proxies.Values)
            {
                try
                {
                    proxy.ManualExportPreparationCancel();
                }
                catch (Exception) { }
            }
           
            for (int i = 0; i < sequenceIDs.Count; i++)
            {
                VideoSourceEntity vs = videoSources[i];
                long sequenceID = sequenceIDs[i];
                MultiMediaDBProxy proxy;
                if (proxies.TryGetValue(vs.MultiMediaDBID, out proxy))
                {
                    try
                    {
                        proxy.ManualExportDownloadCancel(sequenceID);
                    }
                    catch (Exception) { }

                }
            }
            foreach (MultiMediaDBProxy proxy in proxies.Values)
            {
                try
                {
                    proxy.Dispose();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Overall 0..100 progress for OnProgressFeedback. While preparing, only client transfers
        /// count, scaled into the first 25 percent. Example: 2 cameras, index 1 at 40 percent gives
        /// (100 + 40) / 2 = 70, which becomes 17.5. Server exports report 0 while preparing.
        /// </summary>
        private void pushFeedback()
        {
            //update visually
            if (_manualExportDialog != null)
                _manualExportDialog.SetExportState(_exportState);
            if (_exportInfo.OnProgressFeedback != null)
            {
                float totalProgress = 0;
                if (_exportState.State == ManualExportState.PREPARING)
                {
                    float cameraProgress;
                    if (_exportState.CameraCount == 1)
                        cameraProgress = _exportState.CameraProgress;
                    else
                        cameraProgress = (100 * _exportState.CurrentCameraIndex + _exportState.CameraProgress) / _exportState.CameraCount;
                    if (_exportState.TransferToClient)
                        totalProgress = cameraProgress * 0.25f;
                }
                else if (_exportState.State == ManualExportState.TRANSFERING)
                {
                    float progress;
                    // A zero total would divide by zero, so progress stays at 0 and the report
                    // reads 25.
                    if (_exportState.DataTransferTotalSize == 0)
                        progress = 0f;
                    else
                        progress = (float)_exportState.DataTransferred / (float)_exportState.DataTransferTotalSize;
                    totalProgress = 25f + (100f - 25f) * progress; //transfer is rest of progress bar
                }
                _exportInfo.OnProgressFeedback.Invoke(totalProgress);
            }
        }

        private void threadStart()
        {
            _exportState = new ManualExportState();
            _exportState.CameraCount = _exportInfo.Cameras.Count;
            _exportState.TransferToClient = _exportInfo.TransferDataToClient;
            _exportState.State = ManualExportState.PREPARING;
            _exportState.DataProcessed = 0;
            _exportState.CameraProgress = 0;

            long start = _exportInfo.StartTimestamp;
            long stop = _exportInfo.StopTimestamp;

            Error error;
            List<IEntity> virtualVideoSources;
            // Resolves the camera IDs to entities; the cast below expects every entity to be a
            // VideoSourceEntity.
            error = CoreServiceHelper.GetEntitiesByIDs(_exportInfo.Cameras, out virtualVideoSources);
            if (error != Error.OK)
            {
                setError(error);
                return;
            }

            List<VideoSourceEntity> videoSources =
                virtualVideoSources.ConvertAll<VideoSourceEntity>(e => (VideoSourceEntity)e);

            // A stop before any proxy exists only needs the activity flag cleared.
            if (_exportStopped)
            {
                ActivityTracker.FakeLastActivity = false;
                return;
            }

            // Groups cameras of the same database together, in natural name order within each
            // group; this order sets CurrentCameraIndex and the pairing of sequenceIDs with
            // videoSources.
            videoSources.Sort(delegate(VideoSourceEntity vs1, VideoSourceEntity vs2)
            {
                if (vs1.MultiMediaDBID > vs2.MultiMediaDBID)
                    return 1;
                if (vs1.MultiMediaDBID < vs2.MultiMediaDBID)
                    return -1;
                return NatCompare.Compare(vs1.Name, vs2.Name);
            });

            Dictionary<long, MultiMediaDBProxy> proxies = new Dictionary<long, MultiMediaDBProxy>();
            List<long> sequenceIDs = new List<long>();
            long sequenceID;
            string path;

            for (int i = 0; i < videoSources.Count; i++)
            {
                if (_exportStopped)
                {
                    cleanUp(sequenceIDs, videoSources, proxies);
                    return;
                }

                VideoSourceEntity source = videoSources[i];
                MultiMediaDBProxy proxy;
                // One proxy per database, created on first use and reused for later cameras of
                // that database.
                if (!proxies.TryGetValue(source.MultiMediaDBID, out proxy))
                {
                    proxy = new MultiMediaDBProxy();
                    error = proxy.Init(source.InstallationID, source.MultiMediaDBID);
                    if (error != Error.OK)
                    {
                        setError(error);
                        return;
                    }
                    proxies.Add(source.MultiMediaDBID, proxy);
                }

                _exportState.CurrentCameraName = source.Name;
                _exportState.State = ManualExportState.PREPARING;
                pushFeedback();

                // Stays empty when no callback is set.
                byte[] additionalInformation = new byte[0];
                if (_exportInfo.GetAdditionalData != null)
                {
                    error = _exportInfo.GetAdditionalData(source.ID, start, stop, out additionalInformation);
                    if (error != Error.OK)
                    {
                        setError(error, error.ToString(), "");
                        return;
                    }
                }
                
                // create subpath
                string remotePath = string.Empty;
                string subPath = string.Empty;
                // A remote target and optional subdirectory are sent only for server-side exports;
                // client exports get their local path during download.
                if (!_exportInfo.TransferDataToClient)
                {
                    remotePath = _exportInfo.RemoteExportPath;
                    if (_exportInfo.CreateSubdirectories)
                        subPath = createSubPath(source);
                }

                // A negative split size is sent as 0.
                error = proxy.ManualExportStart(
                    source.ID,
                    _exportInfo.ExportStandardRecordung,
                    _exportInfo.ExportAlarmRecording,
                    _exportInfo.Password,
                    start,
                    stop,
                    _exportInfo.SplizSize < 0 ? 0 : _exportInfo.SplizSize,
                    remotePath,
                    subPath,
                    _exportInfo.ExportTimestamp,
                    additionalInformation,
                    out sequenceID,
                    out path);
                if (error != Error.OK)
                {
                    //OK until now we did not care about any errors in combination with setting the MDB temporary but the users need this feedback
                    if ((ErrorCode)error.Code == ErrorCode.MDSExportFreeSpaceLow
                        || (ErrorCode)error.Code == ErrorCode.ClientAviExportDirectoryDoesNotExist
                        || (ErrorCode)error.Code == ErrorCode.MDSExportDirDoesNotExist)
                    {
                        string msg = error.ToString();
                        string desc = "";
                        IEntity mdbEntity;
                        Error error_new = CoreServiceHelper.GetIEntityMgrProxy(source.InstallationID).GetEntityByID(source.MultiMediaDBID, out mdbEntity);

                        if (error_new == Error.OK)
                        {
                            if (String.IsNullOrEmpty(((MultimediaDatabase)mdbEntity).ManualExportTemporaryPath))
                            {
                                msg = Constants.GetString("Export.NoTempDirMsg");
                                desc = Constants.GetString("Export.NoTempDirDesc");
                            }
                            else
                            {
                                msg = string.Format(Constants.GetString("Export.InvalidTempDirMsg"), ((MultimediaDatabase)mdbEntity).ManualExportTemporaryPath);
                                desc = Constants.GetString("Export.InvalidTempDirDesc");
                            }

                        }

                        setError(error, msg, desc);
                    }
                    else
                    {
                        setError(error);
                    }
                    return;
                }

                // A positive ExportTimestamp ends the export as successful right after the first
                // camera's job has started, with no polling, announcement or download.
                if (_exportInfo.ExportTimestamp > 0)
                {
                    setError(Error.OK);
                    return;
                }
                else if (error == Error.OK)
                {
                    // Announces a user-export event to the installation, with user, camera, time
                    // range and a target written as "(host)path".
                    Guid installationID = source.InstallationID;
                    IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(installationID);

                    VideoSourceUserExportSequenceArgs args = new VideoSourceUserExportSequenceArgs();
                    args.InstallationID = installationID;
                    args.ID = CoreServiceHelper.NextEventID(installationID);
                    args.CauseID = authMgrProxy.UserInfo.ID;
                    args.SolneDorUser = authMgrProxy.UserInfo.Name;
                    args.SourceID = source.ID;
                    args.VideoSourceName = source.Name;
                    args.MediaTimeStart = _exportInfo.StartTimestamp;
                    args.MediaTimeStop = _exportInfo.StopTimestamp;
                    if (_exportInfo.TransferDataToClient)
                        args.ExportTarget = "(" + Environment.MachineName + ")" + _exportInfo.LocalExportPath;
                    else
                        args.ExportTarget = "(" + proxy.HostInfo() + ")" + _exportInfo.RemoteExportPath;
                    args.ActiveDirectoryUser = authMgrProxy.ActiveDirectoryUsername;

                   
                    CoreServiceHelper.BeginAnnounce(args);
                }

                sequenceIDs.Add(sequenceID);

                // DataProcessed adds up over cameras: the total from earlier cameras plus this
                // camera's current size.
                long prevDataProcessed = _exportState.DataProcessed;

                bool preparing;
                long sizetotal, size;

                do
                {
                    if (_exportStopped)
                    {
                        cleanUp(sequenceIDs, videoSources, proxies);
                        return;
                    }
                    // Polls once per second; the stop flag is checked before each wait.
                    Thread.Sleep(1000);

                    error = proxy.ManualExportStatus(out preparing, out sizetotal, out size);
                    if (error != Error.OK)
                    {
                        //OK until now we did not care about any errors in combination with setting the MDB temporary but the users need this feedback
                        if ((ErrorCode)error.Code == ErrorCode.MDSExportFreeSpaceLow ||
                            (ErrorCode)error.Code == ErrorCode.ClientAviExportDirectoryDoesNotExist ||
                            (ErrorCode)error.Code == ErrorCode.MDSExportDirDoesNotExist)
                        {
                            string msg = error.ToString();
                            string desc = "";
                            IEntity mdbEntity;
                            Error error_new = CoreServiceHelper.GetIEntityMgrProxy(source.InstallationID).GetEntityByID(source.MultiMediaDBID, out mdbEntity);

                            if (error_new == Error.OK)
                            {                        
                                // Here the message always names the temporary path once the
                                // database lookup succeeds, unlike the start-error branch.
                                msg = string.Format(CommonStrings.ForgottenStrings["RE.DirectoryInvalid"], ((MultimediaDatabase)mdbEntity).ManualExportTemporaryPath);
                                desc = "Please set a valid directory in the configuration mode.";
                            }
                            setError(error, msg, desc); 
                         }
                        else                        
                            setError(error);

                        return;
                    }

                    _exportState.DataProcessed = prevDataProcessed + size;
                    // sizetotal is used as the media time reached, so progress is its position
                    // within start..stop. Example: start 1000, stop 5000, sizetotal 3000 gives 50,
                    // clamped to 0..100.
                    _exportState.CameraProgress = (float)(100L * (sizetotal - start)) / (float)(stop - start);
                    if (_exportState.CameraProgress < 0)
                        _exportState.CameraProgress = 0;
                    if (_exportState.CameraProgress > 100)
                        _exportState.CameraProgress = 100;

                    pushFeedback();
                } 
                while (preparing);           
                
                // Advances only after the server reports that preparation is done.
                _exportState.CurrentCameraIndex++;
                _exportState.CameraProgress = 0;
            }
            
            // when the server exports directly, there is nothing left to transfer
            if (_exportInfo.TransferDataToClient)
            {
                _exportState.State = ManualExportState.TRANSFERING;
                _exportState.DataTransferStarted = DateTime.Now;
                // The amount to download is the combined size reported during preparation.
                _exportState.DataTransferTotalSize = _exportState.DataProcessed;
                _exportState.DataTransferred = 0;

                // record all local export directories to copy vision tools to from right after finishing transfer
                List<string> localExportPaths = new List<string>();

                // download data from mdbs
                for (int i = 0; i < sequenceIDs.Count; i++)
                {
                    if (_exportStopped) 
                    {
                        cleanUp(sequenceIDs, videoSources, proxies);
                        return;
                    }

                    // DataTransferred adds up over sequences: the earlier total plus this file's
                    // current download count.
                    long prevDataTransferred = _exportState.DataTransferred;
                    VideoSourceEntity source = videoSources[i];
                    sequenceID = sequenceIDs[i];
                    MultiMediaDBProxy proxy = proxies[source.MultiMediaDBID];

                    _exportState.CurrentCameraIndex = i;
                    _exportState.CurrentCameraName = source.Name;
                    _exportState.CameraProgress = 0;
                    pushFeedback();

                    // Distinct target folders are collected so the tools are copied once per
                    // folder.
                    string localExportPath = _exportInfo.LocalExportPath;
                    if (_exportInfo.CreateSubdirectories)
                        localExportPath = FileUtils.CombinePath(_exportInfo.LocalExportPath, createSubPath(source));
                    if (!localExportPaths.Contains(localExportPath))
                        localExportPaths.Add(localExportPath);

                    error = proxy.ManualExportDownload(_exportInfo.LocalExportPath, localExportPath, sequenceID, _exportInfo.BandwidthLimit);
                    if (error != Error.OK)
                    {
                        setError(error);
                        return;
                    }

                    long filesize;
                    long downloaded;

                    do
                    {
                        if (_exportStopped)
                        {
                            cleanUp(sequenceIDs, videoSources, proxies);
                            return;
                        }

                        Thread.Sleep(1000);
                        error = proxy.ManualExportDownloadStatus(out filesize, out downloaded);
                        if (error != Error.OK)
                        {
                            setError(error);
                            return;
                        }

                        // Polling ends when the downloaded count reaches the reported file size.
                        _exportState.DataTransferred = prevDataTransferred + downloaded;
                        _exportState.CameraProgress = (float)(100L * downloaded) / (float)filesize;

                        if(_exportState.CameraProgress<0)
                            _exportState.CameraProgress = 0;
                        if (_exportState.CameraProgress > 100)
                            _exportState.CameraProgress = 100;

                        pushFeedback();
                    }
                    while (downloaded < filesize);
                }

                // copy tools
                copyTools(localExportPaths);
            }

            // After success, the proxies are only disposed; no jobs are cancelled.
            foreach (MultiMediaDBProxy proxy in proxies.Values)
            {
                try
                {
                    proxy.Dispose();
                }
                catch (Exception) { }
            }

            // Finishing order: clear the activity flag, set the result, close the dialog, then
            // notify OnFinished.
            ActivityTracker.FakeLastActivity = false;
            _error = Error.OK;
            if (_manualExportDialog != null)
                _manualExportDialog.closeDialog();
            if (_exportInfo.OnFinished != null)
                _exportInfo.OnFinished.Invoke(Error.OK);
        }

        /// <summary>
        /// Builds "user\camera\yyyy-MM-dd HHmm" from the start time, with the user and camera names
        /// sanitized. For a start at 14:05 the last part ends in "1405". It returns empty when
        /// CreateSubdirectories is off.
        /// </summary>
        private string createSubPath(IEntity vsEntity)
        {
            string subPath = string.Empty;

            if (_exportInfo.CreateSubdirectories)
            {
                string userDir = FileUtils.SanitizePath(CoreServiceHelper.GetIAuthMgrProxy(vsEntity.InstallationID).UserEntity.Name);
                string cameraDir = FileUtils.SanitizePath(vsEntity.Name);
                subPath = FileUtils.CombinePath(userDir, cameraDir, TimeUtils.LongToDateTime(_exportInfo.StartTimestamp).ToString("yyyy-MM-dd HHmm"));
            }
            return subPath;
        }

        /// <summary>
        /// Copies each listed file found in the installation's tools folder into every local export
        /// folder, overwriting existing copies. Missing source files are skipped, and failed copies
        /// are ignored.
        /// </summary>
        private void copyTools(List<string> localExportPaths)
        {
            string offlineVisionPath = FileUtils.CombinePath(Utilities.GetInstallationDirectory(), "tools", "OfflineViewer");
            string[] srcFNames = {
                "SolneDor-OfflineViewer_Setup.exe",
                "SolneDor-OfflineViewer.exe",
                "TotallyFreeBurner.exe"
            };

            foreach (string srcFName in srcFNames)
            {
                FileInfo srcFile = new FileInfo(Path.Combine(offlineVisionPath, srcFName));
                if (srcFile.Exists)
                {
                    foreach (string dir in localExportPaths)
                    {
                        string targetPath = Path.Combine(dir, srcFile.Name);
                        try
                        {
                            srcFile.CopyTo(targetPath, true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the configured limit for the database only when it is positive, otherwise -1.
        /// </summary>
        public static int GetBandwidthLimit(long mdbId)
        {
            AbsolutBandwidthLimit l = Configuration.Conf.MdbExportBandwithLimits.Find(
                delegate(AbsolutBandwidthLimit abl)
                {
                    return abl.EntityID == mdbId;
                });
            if (l != null && l.Limit > 0)
                return l.Limit;
            else
                return -1;
        }

        /// <summary>
        /// Updates the existing entry for the database or appends a new one, storing the value as
        /// given. A value of 0 or below is then read back by GetBandwidthLimit as -1.
        /// </summary>
        public static void SetBandwidthLimit(long mdbId, int newLimit)
        {
            AbsolutBandwidthLimit l = Configuration.Conf.MdbExportBandwithLimits.Find(
                delegate(AbsolutBandwidthLimit a)
                {
                    return a.EntityID == mdbId;
                });
            if (l != null)
            {
                l.Limit = newLimit;
                return;
            }

            l = new AbsolutBandwidthLimit();
            l.EntityID = mdbId;
            l.Limit = newLimit;
            Configuration.Conf.MdbExportBandwithLimits.Add(l);
        }
    }
}
