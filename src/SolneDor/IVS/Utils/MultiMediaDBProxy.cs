using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Client-side view of one multimedia database (media store service). It prepares manual
    /// exports on the database, downloads the prepared sequences into a local folder, reads the
    /// database's zones and contents, and lists, retries and discards failed automatic exports.
    /// Requests go over SRPC to the service located through the entity manager, one short-lived
    /// connection each (a download keeps one connection for its chunks). Every reply starts with
    /// an int4 status; 0 is OK, anything else is the error code.
    /// </summary>
    public class MultiMediaDBProxy : IDisposable
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "MultiMediaDBProxy";

        /// <summary> Bytes asked for with one ManualExportReadFile request. </summary>
        private const int DownloadChunkSize = 256 * 1024;

        private Connection _service;
        private Guid _installationID = Guid.Empty;
        private long _id = -1;
        private ProxyState _state = ProxyState.Uninitialized;

        /// <summary> The sequence whose preparation runs now (ManualExportStart). </summary>
        private long _preparingSequenceID = -1;

        private Thread _downloadThread;
        private long _downloadSequenceID = -1;
        private long _downloadTotal;
        private long _downloaded;
        private Error _downloadError = Error.OK;
        private volatile bool _downloadCancelled;

        protected virtual string getName()
        {
            return _class + "<" + _id + ">";
        }

        public ProxyState State { get { return _state; } }
        public long Id { get { return _id; } }
        public Guid InstallationID { get { return _installationID; } }

        /// <summary>
        /// Locates the database service and opens one connection to it, so an unreachable
        /// database fails here.
        /// </summary>
        public Error Init(Guid installationID, long id)
        {
            string fctName = "[" + getName() + ".Init]";
            _installationID = installationID;
            _id = id;
            _state = ProxyState.Initializing;
            SrpcConnection srpc;
            Error err;
            try
            {
                _service = new Connection(installationID, id);
                err = _service.Open(out srpc);
            }
            catch (Exception e)
            {
                _log.Warn(fctName, e);
                _state = ProxyState.Uninitialized;
                return new Error(ErrorCode.MDNetwork);
            }
            if (err != Error.OK)
            {
                _log.WarnFormat("{0} {1}", fctName, err);
                _state = ProxyState.Uninitialized;
                return err;
            }
            srpc.Dispose();
            _state = ProxyState.Ready;
            return Error.OK;
        }

        public void Dispose()
        {
            _downloadCancelled = true;
            _state = ProxyState.Disposed;
        }

        /// <summary> The host the database runs on. </summary>
        public string HostInfo()
        {
            return _service == null ? string.Empty : _service.ServiceHost;
        }

        /// <summary>
        /// True when the database runs on this machine, so that a path on the server is a path
        /// here too.
        /// </summary>
        public static bool IsLocal(Guid installationID, long mmdbID)
        {
            IEntityMgrProxy entityMgrProxy = CoreServiceHelper.TryGetIEntityMgrProxy(installationID);
            string host;
            int port;
            if (entityMgrProxy == null || entityMgrProxy.LocateService(mmdbID, out host, out port) != Error.OK)
                return false;
            try
            {
                List<IPAddress> local = new List<IPAddress>(Dns.GetHostAddresses(Dns.GetHostName()));
                foreach (IPAddress address in Dns.GetHostAddresses(host))
                {
                    if (IPAddress.IsLoopback(address) || local.Contains(address))
                        return true;
                }
            }
            catch (Exception e)
            {
                _log.Info("[" + _class + ".IsLocal] " + host, e);
            }
            return false;
        }

        #region Manual export

        /// <summary>
        /// Starts preparing one camera's span on the database. With a remote path the database
        /// writes the files there (below subPath); otherwise it keeps them for the download.
        /// </summary>
        public Error ManualExportStart(long videoSourceID, bool standardRecording, bool alarmRecording, string password,
            long start, long stop, long splitSize, string remotePath, string subPath, long exportTimestamp,
            byte[] additionalInformation, out long sequenceID, out string path)
        {
            sequenceID = -1;
            path = string.Empty;
            GObject o;
            Error err = request(out o, "ManualExportStart", videoSourceID, standardRecording, alarmRecording, password ?? string.Empty,
                start, stop, splitSize, remotePath ?? string.Empty, subPath ?? string.Empty, exportTimestamp, additionalInformation ?? new byte[0]);
            if (err != Error.OK)
                return err;
            sequenceID = o.GetChildAt(1).AsInt8;
            path = o.GetChildAt(2).AsString;
            _preparingSequenceID = sequenceID;
            return Error.OK;
        }

        /// <summary>
        /// Progress of the running preparation: whether it still runs, the time up to which the
        /// span is prepared, and the bytes prepared so far.
        /// </summary>
        public Error ManualExportStatus(out bool preparing, out long preparedUpTo, out long preparedSize)
        {
            preparing = false;
            preparedUpTo = 0;
            preparedSize = 0;
            GObject o;
            Error err = request(out o, "ManualExportStatus", _preparingSequenceID);
            if (err != Error.OK)
                return err;
            preparing = o.GetChildAt(1).AsBoolean;
            preparedUpTo = o.GetChildAt(2).AsInt8;
            preparedSize = o.GetChildAt(3).AsInt8;
            return Error.OK;
        }

        public Error ManualExportPreparationCancel()
        {
            GObject o;
            return request(out o, "ManualExportPreparationCancel", _preparingSequenceID);
        }

        /// <summary>
        /// Starts downloading a prepared sequence into localExportPath (created below the export
        /// root if missing). bandwidthLimit is in bytes per second, 0 or less is unlimited.
        /// </summary>
        public Error ManualExportDownload(string exportRoot, string localExportPath, long sequenceID, int bandwidthLimit)
        {
            string fctName = "[" + getName() + ".ManualExportDownload]";
            if (!Directory.Exists(exportRoot))
                return new Error(ErrorCode.ClientAviExportDirectoryDoesNotExist);
            GObject o;
            Error err = request(out o, "ManualExportGetFiles", sequenceID);
            if (err != Error.OK)
                return err;
            List<KeyValuePair<string, long>> files = new List<KeyValuePair<string, long>>();
            long total = 0;
            foreach (GObject f in o.GetChildAt(1).GetChildren())
            {
                files.Add(new KeyValuePair<string, long>(f.GetChildAt(0).AsString, f.GetChildAt(1).AsInt8));
                total += f.GetChildAt(1).AsInt8;
            }
            try
            {
                Directory.CreateDirectory(localExportPath);
            }
            catch (Exception e)
            {
                _log.Warn(fctName + " " + localExportPath, e);
                return new Error(ErrorCode.ClientAviExportDirectoryAccess);
            }
            lock (this)
            {
                _downloadSequenceID = sequenceID;
                _downloadTotal = total;
                _downloaded = 0;
                _downloadError = Error.OK;
                _downloadCancelled = false;
            }
            _downloadThread = new Thread(() => download(sequenceID, files, localExportPath, bandwidthLimit));
            _downloadThread.IsBackground = true;
            _downloadThread.Name = getName() + ".download";
            _downloadThread.Start();
            return Error.OK;
        }

        /// <summary> Size of the running download and the bytes written so far. </summary>
        public Error ManualExportDownloadStatus(out long fileSize, out long downloaded)
        {
            lock (this)
            {
                fileSize = _downloadTotal;
                downloaded = _downloaded;
                return _downloadError;
            }
        }

        /// <summary> Stops the download of the sequence and drops the sequence on the database. </summary>
        public Error ManualExportDownloadCancel(long sequenceID)
        {
            if (sequenceID == _downloadSequenceID)
                _downloadCancelled = true;
            GObject o;
            return request(out o, "ManualExportDownloadCancel", sequenceID);
        }

        private void download(long sequenceID, List<KeyValuePair<string, long>> files, string localExportPath, int bandwidthLimit)
        {
            string fctName = "[" + getName() + ".download]";
            SrpcConnection srpc = null;
            Error err = _service.Open(out srpc);
            try
            {
                foreach (KeyValuePair<string, long> file in files)
                {
                    if (err != Error.OK)
                        break;
                    // The name comes from the server: only a plain file name is written, so the
                    // file stays inside the export folder.
                    string name = Path.GetFileName(file.Key);
                    using (FileStream fs = new FileStream(Path.Combine(localExportPath, name), FileMode.Create, FileAccess.Write))
                    {
                        for (long offset = 0; offset < file.Value && err == Error.OK; )
                        {
                            if (_downloadCancelled)
                                return;
                            int count = (int)Math.Min(DownloadChunkSize, file.Value - offset);
                            GObject o;
                            err = request(srpc, out o, "ManualExportReadFile", sequenceID, file.Key, offset, count, bandwidthLimit);
                            if (err != Error.OK)
                                break;
                            byte[] data = o.GetChildAt(1).AsByteArray;
                            if (data.Length == 0)
                            {
                                err = new Error(ErrorCode.MDSFileAccess);
                                break;
                            }
                            fs.Write(data, 0, data.Length);
                            offset += data.Length;
                            lock (this)
                                _downloaded += data.Length;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Warn(fctName, e);
                err = new Error(ErrorCode.ClientAviExportFileAccess);
            }
            finally
            {
                if (srpc != null)
                    srpc.Dispose();
            }
            if (err != Error.OK)
            {
                _log.WarnFormat("{0} sequence {1}: {2}", fctName, sequenceID, err);
                lock (this)
                    _downloadError = err;
            }
        }

        #endregion

        #region Database info and automatic exports

        public Error GetDatabaseInfo(out DatabaseInfo databaseInfo)
        {
            databaseInfo = null;
            GObject o;
            Error err = request(out o, "GetDatabaseInfo");
            if (err != Error.OK)
                return err;
            databaseInfo = DatabaseInfo.FromGObject(o);
            return databaseInfo == null ? new Error(ErrorCode.SRPCResponseNotValid) : Error.OK;
        }

        public Error GetAutomaticExportErrors(out List<IAutomaticExportError> errors)
        {
            errors = new List<IAutomaticExportError>();
            GObject o;
            Error err = request(out o, "GetAutomaticExportErrors");
            if (err != Error.OK)
                return err;
            foreach (GObject e in o.GetChildAt(1).GetChildren())
            {
                AutomaticExportError ae = new AutomaticExportError();
                ae.InstallationID = _installationID;
                ae.MdbID = _id;
                ae.ExportID = e.GetChildAt(0).AsInt8;
                ae.EntityName = e.GetChildAt(1).AsString;
                ae.BackupDay = TimeUtils.LongToDateTime(e.GetChildAt(2).AsInt8);
                ae.Start = TimeUtils.LongToDateTime(e.GetChildAt(3).AsInt8);
                ae.Error = new Error(e.GetChildAt(4).AsInt4);
                ae.ExportPath = e.GetChildAt(5).AsString;
                errors.Add(ae);
            }
            return Error.OK;
        }

        /// <summary> Runs the failed automatic export again. </summary>
        public Error RetryExport(IAutomaticExportError exportError)
        {
            GObject o;
            return request(out o, "RetryAutomaticExport", ((AutomaticExportError)exportError).ExportID);
        }

        /// <summary> Drops the failed automatic export from the database's list. </summary>
        public Error DiscardExport(IAutomaticExportError exportError)
        {
            GObject o;
            return request(out o, "DiscardAutomaticExport", ((AutomaticExportError)exportError).ExportID);
        }

        private class AutomaticExportError : IAutomaticExportError
        {
            internal long ExportID;
            public Guid InstallationID { get; internal set; }
            public long MdbID { get; internal set; }
            public DateTime BackupDay { get; internal set; }
            public string EntityName { get; internal set; }
            public Error Error { get; internal set; }
            public string ExportPath { get; internal set; }
            public DateTime Start { get; internal set; }
        }

        #endregion

        #region SRPC

        private Error request(out GObject reply, string name, params object[] param)
        {
            return request(null, out reply, name, param);
        }

        /// <summary>
        /// Sends one request (on the given connection, or on a new one when null) and checks the
        /// status child of the reply.
        /// </summary>
        private Error request(SrpcConnection srpc, out GObject reply, string name, params object[] param)
        {
            string fctName = "[" + getName() + "." + name + "]";
            reply = null;
            if (_service == null)
                return new Error(ErrorCode.MDUnknown);
            GObject req = SrpcConnection.Object2GObject(name, param);
            SrpcResult res = srpc == null ? _service.Send(req) : _service.Send(req, srpc);
            if (res.err != Error.OK)
            {
                _log.WarnFormat("{0} {1}", fctName, res.err);
                return res.err;
            }
            GObject o = res.gObj;
            if (o == null || o.Type != GObject.TYPE.LIST || o.ChildCount < 1 || o.GetChildAt(0).Type != GObject.TYPE.INT4)
            {
                _log.Error(fctName + " Invalid GObject : " + (o == null ? "null" : o.ToStringExtended()));
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            int status = o.GetChildAt(0).AsInt4;
            if (status != 0)
                return new Error(status);
            reply = o;
            return Error.OK;
        }

        /// <summary> The database service, located and connected as every service proxy is. </summary>
        private class Connection : ServiceProxy
        {
            public Connection(Guid installationID, long serviceID)
                : base(installationID, serviceID)
            {
            }

            public Error Open(out SrpcConnection srpc)
            {
                return createSRPCConnection(out srpc);
            }

            public SrpcResult Send(GObject req)
            {
                return send(req);
            }

            public SrpcResult Send(GObject req, SrpcConnection srpc)
            {
                return send(req, srpc);
            }
        }

        #endregion
    }
}
