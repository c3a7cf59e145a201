using System;
using System.Threading;
using System.Net.Sockets;

using SolneDor.IVS.Globals;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    /// <summary>
    /// Implementation of ServerRequestProtocol Layer
    /// Sends Requests, and receives (matching) Responses over the wire using the supplied Networklayer
    /// Sends and Receives Requests
    /// </summary>
    public class SRPCLayer : SrpcConnection
    {
        // The Class Name
        private const string _class = "SRPCLayer";
        // This is our Networklayer
        private NetworkLayer _nwLayer;
        // And this is our Container for the Rsp
        private Container _rspContainer;
        // Timer for timing out Connections
        private System.Timers.Timer _timer;

        // State of the Connection
        private SRPCState _state;

        // Frame types of sent requests and responses
        private const byte proto_Req = (byte)SrpcConnection.TYPE.REQ;
        private const byte proto_Rsp = (byte)SrpcConnection.TYPE.RSP;

        // Running number of sent requests
        private static long _reqNo;

        /// <summary>
        /// Constructor, sets some initial values and waits for a valid Connection
        /// </summary>
        /// <param name="socket">Socket to use for communication</param>
        /// <param name="timeout">Timeout for timing out Connects when there is no response from the server</param>
        internal SRPCLayer(Socket socket, int timeout)
        {
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.ctor] timeout = " + timeout);
            }
            // Both constructors register the three receive callbacks before any send can happen,
            // so a reply that arrives early still reaches this layer.
            _nwLayer = NetworkLayer.GetInstance(socket);
            _nwLayer.OnReceiveErr = new Action<Error>(nwReceiveErr);
            _nwLayer.OnReceiveRsp = new Action<GObject>(nwReceiveRsp);
            _nwLayer.OnReceiveReq = new Action<GObject>(nwReceiveReq);
            _state = SRPCState.Idle;
            // SendREQ is wrapped in a delegate so BeginSendREQ can run it on a pool thread through
            // BeginInvoke and collect the result in EndSendREQ.
            _sendReq = new SendDelegate(SendREQ);

            _rspContainer = new Container();

            Timeout = timeout;

            // The interval is set per request in SendREQ; the timer only runs while a waiting send
            // is in flight.
            _timer = new System.Timers.Timer();
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(timerElapsed);
        }

        internal SRPCLayer(Socket socket, int timeout, Guid installationID, bool watchServer)
        {
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.ctor] timeout = " + timeout);
            }
            _nwLayer = NetworkLayer.GetInstance(socket, installationID, watchServer);
            _nwLayer.OnReceiveErr = new Action<Error>(nwReceiveErr);
            _nwLayer.OnReceiveRsp = new Action<GObject>(nwReceiveRsp);
            _nwLayer.OnReceiveReq = new Action<GObject>(nwReceiveReq);
            _state = SRPCState.Idle;
            _sendReq = new SendDelegate(SendREQ);

            _rspContainer = new Container();

            Timeout = timeout;

            _timer = new System.Timers.Timer();
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(timerElapsed);
        }

        /// <summary>
        /// Factory Method for Construction SRPCs 
        /// </summary>
        /// <returns>An initalized SRPC</returns>
        public static SRPCLayer GetSRPC(SrpcConnectionInfo info, int timeout, Guid installationID, bool watchServer)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.GetSRPC] timeout = " + timeout);
            }
            SRPCLayer srpc = new SRPCLayer(info.Socket, timeout, installationID, watchServer);
            return srpc;
        }

        public static SRPCLayer GetSRPC(SrpcConnectionInfo info, int timeout)
        {
            // An empty installation ID with watchServer false gives the same setup as the overload
            // without those arguments.
            return GetSRPC(info, timeout, Guid.Empty, false);
        }

        #region Delegate for async calls

        /// <summary>
        /// The two unnamed parameters are fireAndForget and timeout, passed straight through to
        /// SendREQ.
        /// </summary>
        protected delegate SrpcResult SendDelegate(GObject req, bool b, int i);
        private SendDelegate _sendReq;

        #endregion

        /// <summary>
        /// When the network layer is gone after Disconnect, these properties read as defaults and
        /// writes are dropped.
        /// </summary>
        public override bool EncryptTraffic
        {
            get
            {
                if (_nwLayer != null)
                    return _nwLayer.encryptTraffic;
                return false;
            }
            set
            {
                if (_nwLayer != null)
                    _nwLayer.encryptTraffic = value;
            }
        }

        public override Guid InstallationID
        {
            get 
            {
                if (_nwLayer != null)
                    return _nwLayer.installationID;
                return Guid.Empty;
            }
            set
            {
                if (_nwLayer != null)
                    _nwLayer.installationID = value;
            }
        }

        public override bool UseWatchdog
        {
            get
            {
                if (_nwLayer != null)
                    return _nwLayer.watchServer;
                return false;
            }
            set
            {
                if (_nwLayer != null)
                    _nwLayer.watchServer = value;
            }
        }

        public void StopReading()
        {
            _nwLayer.stopReading();
        }
        /// <summary>
        /// Disconnects from the remote host
        /// </summary>
        public void Disconnect()
        {
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.Disconnect]");
            }
            // The network layer is disposed and nulled first, so isConnected reports false before
            // any waiter is released.
            if (_nwLayer != null)
            {
                _nwLayer.Dispose();
                _nwLayer = null;
            }

            if (_timer != null) _timer.Stop();

            if (_rspContainer != null)
            {
                lock (_rspContainer)
                {
                    // A sender blocked on the container is woken with EConnectionLost, unless a
                    // real result was already stored.
                    if (!_rspContainer.ResultValid)
                    {
                        SrpcResult tmpErr = new SrpcResult();
                        tmpErr.err = new Error(ErrorCode.SRPCNotConnected);
                        _rspContainer.Result = tmpErr;
                    }
                }
                _state = SRPCState.Disconnected;
            }
        }

        /// <summary>
        /// Clean all the stuff, first we need to disconnect
        /// </summary>
        public override void Dispose()
        {
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.Dispose]");
            }
            // The state is set to Disposed before Disconnect, so callbacks that arrive during
            // teardown see Disposed and discard their data. Disconnect then overwrites it with
            // Disconnected.
            _state = SRPCState.Disposed;
            try
            {
                Disconnect();
            }
            catch (Exception exc)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.Dispose]", exc);
                }
            }
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Check to see if we are connected
        /// </summary>
        /// <returns> States wheather we are connected </returns>
        protected override bool isConnected()
        {
            return (_nwLayer != null && _nwLayer.Connected);
        }

        /// <summary>
        /// How is the state ??
        /// </summary>
        /// <returns>States the correct state</returns>
        protected override SRPCState getState()
        {
            return _state;
        }

        /// <summary>
        /// Can we send (so, are we connected and ready to send)
        /// </summary>
        /// <returns> Saves wheater we can send Messages to the remote host </returns>
        protected override bool canSend()
        {
            // Only one waiting request may be in flight at a time; any state other than Idle
            // blocks a new send.
            return (Connected && _state == SRPCState.Idle);
        }

        /// <summary>
        /// Send a Request async
        /// </summary>
        /// <param name="req">Request that will be sent</param>
        /// <param name="fireAndForget">if set, the overall call returns imeaditly after calling BeginSendREQ, but the request will be sent anyway</param>
        /// <param name="timeout">call will time out after this amount of milliseconds</param>
        /// <returns>SrpcResult, which gets signaled in the Async Fashion </returns>
        public override IAsyncResult BeginSendREQ(GObject req, bool fireAndForget, int timeout)
        {
            // On completion, EndSendREQ raises either onError or onReceivedRSP, so async callers
            // get the outcome through events, not the returned IAsyncResult.
            return _sendReq.BeginInvoke(req, fireAndForget, timeout, new AsyncCallback(EndSendREQ), null);
        }

        private void EndSendREQ(IAsyncResult iar)
        {
            SrpcResult res = _sendReq.EndInvoke(iar);
            // A failed result is reported through onError alone, and the response event is not
            // raised for it.
            if (res.err.Code != ErrorCode.OK)
            {
                onError(res.err);
                return;
            }
            // fire RSP received
            onReceivedRSP(res.gObj);
        }

        /// <summary>
        /// Send a Request, do not return until we are completed or timed out
        /// </summary>
        /// <param name="req">Request to send </param>
        /// <param name="fireAndForget"> If set, returns immeadiatly, Request gets sent anyway</param>
        /// <param name="timeout"> Request will time out after this amount of milliseconds</param>
        /// <returns> SrpcResult Containing the proper error or the response</returns>
        public override SrpcResult SendREQ(GObject req, bool fireAndForget, int timeout)
        {
            SrpcResult rhRes;

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.SendREQ] req = " + (req == null ? "null" : req.Name)
                   + ", fireandforget = " + fireAndForget + ", timeout = " + timeout);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.SendREQ] xxx");
            }

            //
            // Do some simple sanity tests
            //
            if (req.Status[GObject.STATUS.NULL] && req.ChildCount != 0)
            {
                _log.Error("[SRPCLayer.SendREQ] Null Status set but children exist, did you really want to do this? [ "
                    + req.Name + " ]");
                _log.Warn("[SRPCLayer.SendREQ] " + req.ToStringExtended());
                return new SrpcResult(Retcode.EIllegalProtoMsg);
            }

            // Are we sending with FnF?
            if (fireAndForget)
            {
                return SendREQFnF(req);
            }

            //
            // else we wait for the Resonse (or the timeout).
            //
            rhRes = new SrpcResult();
            //
            // Do some State-Consistency checking
            //
            if (_state != SRPCState.Idle)
            {
                if (_state == SRPCState.Disconnected)
                {
                    _log.Error("[SRPCLayer.SendREQ] Disconnected, this instance should be disposed");
                    rhRes.err = new Error(ErrorCode.SRPCNotConnected);
                }
                else
                    if (_state == SRPCState.Disposed)
                    {
                        _log.Error("[SRPCLayer.SendREQ] Disposed, this instance should no longer be in use");
                        rhRes.err = new Error(ErrorCode.SRPCInternal);
                    }
                    else
                    {
                        _log.Error("[SRPCLayer.SendREQ] " + _state + " " + new Error(ErrorCode.SRPCResponseNotValid));
                        rhRes.err = new Error(ErrorCode.SRPCResponseNotValid);
                    }
                return rhRes;
            }

            //
            // Start Timer
            //
            if (timeout > 0)
            {
                _timer.Interval = timeout;
                _timer.Start();
            }
            //
            // set state for sending
            //
            _state = SRPCState.Sending;

            //
            // Serialize
            //
            byte[] hdr = null;
            byte[] pdu = null;
            // If serialization fails, the timer started above must be stopped here, or it would
            // later fire a timeout on an idle connection.
            if ((rhRes.err = _nwLayer.Serialize(req, out pdu)).Code != ErrorCode.OK)
            {
                _timer.Stop();
                _state = SRPCState.Idle;
                return rhRes;
            }

            //
            // CreateHeader
            //
            if ((rhRes.err = _nwLayer.CreateHeader(pdu.Length, proto_Req, Error.OK, out hdr)) != Error.OK)
            {
                _timer.Stop();
                _state = SRPCState.Idle;
                return rhRes;
            }

            //
            // Now Send
            //
            DateTime startSendReq = DateTime.Now;
            // _reqNo is static and shared by every instance. It is incremented without locking and
            // is used only in log output.
            long lReqNo = _reqNo++;
            long oldReqNo = lReqNo;

            // The timer may already have fired between Start and this point. In that case nothing
            // is sent, and the timeout error already placed in the container is returned below.
            if (_state != SRPCState.TimedOut)
            {
                // WaitForRsp is set only after Send returns. A reply that arrives before then
                // finds the state still Sending and is handled by the polling in nwReceiveRsp.
                _nwLayer.Send(hdr, pdu);
                _state = SRPCState.WaitForRsp;
            }
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.SendREQ] Time for sending Req [" + oldReqNo
                    + "/" + req.Name + "] : " + (DateTime.Now - startSendReq).TotalMilliseconds + " ms");
            }


            //
            // RSP Container waits for a Response
            //

            rhRes = _rspContainer.Result;
            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.SendREQ] Total Time for Req [" + oldReqNo + "/" + req.Name + "] : "
                    + (DateTime.Now - startSendReq).TotalMilliseconds + " ms");
            }

            if (rhRes.err == Error.OK)
            {
                // A reply counts as matching only when its name equals the request name. Anything
                // else is turned into EConnCorrSndRcv, even though a response object did arrive.
                if (!rhRes.gObj.Name.Equals(req.Name))
                {
                    rhRes.err = new Error(ErrorCode.SRPCResponseNotValid);
                }
            }
            if (_timer != null) _timer.Stop();

            // Idle is restored even after a timeout or correlation failure, so the next request
            // may reuse this instance. A disconnected or disposed state is kept.
            if (_state != SRPCState.Disconnected && _state != SRPCState.Disposed)
                _state = SRPCState.Idle;

            return rhRes;
        }

        private SrpcResult SendREQFnF(GObject req)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.SendREQFnF] req = " + (req == null ? "null" : req.Name));
            }
            SrpcResult rhRes = new SrpcResult(Retcode.OK);

            byte[] hdr = null;
            byte[] pdu = null;

            //
            // First Serialize
            //
            if ((rhRes.err = _nwLayer.Serialize(req, out pdu)).Code != ErrorCode.OK)
            {
                return rhRes;
            }

            //
            // Now the header
            //
            if ((rhRes.err = _nwLayer.CreateHeader(pdu.Length, proto_Req, Error.OK, out hdr)).Code != ErrorCode.OK)
            {
                return rhRes;
            }

            //
            // And finally send
            //
            bool wasIdle = _state == SRPCState.Idle;
            if (wasIdle) _state = SRPCState.Sending;

            rhRes.err = _nwLayer.Send(hdr, pdu);

            // The state goes back to Idle whether or not Send succeeded. A send failure is
            // reported only through the returned error.
            if (wasIdle) _state = SRPCState.Idle;
            return rhRes;
        }

        /// <summary>
        /// Send an Error to the Remote Host
        /// </summary>
        /// <param name="err">Error to send to remote host</param>
        /// <returns>Error if we were unable to send the error</returns>
        public override Error SendError(Error err)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.SendError] " + err);
            }

            if (_nwLayer == null)
            {
                if (_log.IsWarnEnabled) _log.Warn("[SRPCLayer.SendError] _nwLayer == null, cannot send " + err);
                return new Error(ErrorCode.SRPCNotConnected);
            }

            //
            // Send Error
            //
            Error rhRes = Error.OK;

            byte[] hdr = null;

            //
            // First the header
            //
            if ((rhRes = _nwLayer.CreateHeader(0, 1, err, out hdr)).Code != ErrorCode.OK)
            {
                return rhRes;
            }

            rhRes = _nwLayer.Send(hdr, null);

            return rhRes;
        }

        /// <summary>
        /// Send an object as the Response of a Request
        /// </summary>
        /// <param name="rsp">Object to send</param>
        /// <returns> Errror, if the sendrsp error'd </returns>
        public override Error SendRSP(GObject rsp)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.SendRSP] " + rsp.Name);
            }

            Error rhRes = Error.OK;

            byte[] hdr = null;
            byte[] pdu = null;

            //
            // Serialize
            //
            if ((rhRes = _nwLayer.Serialize(rsp, out pdu)).Code != ErrorCode.OK)
            {
                return rhRes;
            }

            //
            // First the header
            //
            if ((rhRes = _nwLayer.CreateHeader(pdu.Length, proto_Rsp, Error.OK, out hdr)).Code != ErrorCode.OK)
            {
                return rhRes;
            }

            rhRes = _nwLayer.Send(hdr, pdu);

            return rhRes;
        }

        #region Callbacks, used by the Networklayer

        /// <summary>
        /// Per Design, the Networklayer will call this for valid responses
        /// </summary>
        /// <param name="rsp">Response that came from the remote Host</param>
        private void nwReceiveRsp(GObject rsp)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.nwReceiveRsp] " + rsp.Name);
            }
            //
            // Sanity tests
            //
            if (_state == SRPCState.Disposed)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.nwReceiveRsp] Already disposed, discard response");
                }
                return;
            }
            // A reply can arrive while SendREQ is still inside Send and has not yet set
            // WaitForRsp. This loop polls for up to about 700 ms: ten waits of 20 ms, then fifteen
            // of 50 ms. It stops as soon as WaitForRsp appears.
            if (_state == SRPCState.Sending)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.nwReceiveRsp] Answer while in state [ Sending ]");
                }
                for (int i = 0; i < 25; ++i)
                {
                    if (i < 10)
                    {
                        Thread.Sleep(20);
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                    if (_state == SRPCState.WaitForRsp)
                    {
                        if (i < 10)
                        {
                            _log.Info("[SRPCLayer.nwReceiveRsp] Correct state after " + ((i + 1) * 20) + " ms");
                        }
                        else
                        {
                            _log.Info("[SRPCLayer.nwReceiveRsp] Correct state after " +
                                (200 + ((i - 9) * 20)) + " ms");
                        }
                        break;
                    }
                }
            }
            // Replies that come when no request is waiting are not stored. They are reported as
            // EConnInvSendStateNum instead.
            if (_state != SRPCState.WaitForRsp)
            {
                _log.Error("[SRPCLayer.nwReceiveRsp] Did wait not for Answer [ " + _state
                    + " ], received " + rsp.Name);
                onError(new Error(ErrorCode.SRPCResponseNotValid));
                return;
            }
            // Only the first result is kept. A second reply or error for the same request is
            // logged and dropped.
            if (!_rspContainer.ResultValid)
            {
                SrpcResult siResult = new SrpcResult(rsp);
                _rspContainer.Result = siResult;
            }
            else
            {
                _log.Warn("[SRPCLayer.nwReceiveRsp] Cannot write to Container");
            }
        }

        /// <summary>
        /// Per Design, the Networklayer will always call this with a complete, valid Request
        /// </summary>
        /// <param name="req">Request that came from the remote Host</param>
        private void nwReceiveReq(GObject req)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.nwReceiveReq] " + req.Name);
            }
            //
            // Sanity tests
            //
            if (_state == SRPCState.Disposed)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.nwReceiveReq] Already disposed, discard request");
                }
                return;
            }
            onReceivedREQ(req);
        }
        /// <summary>
        /// We received a (Error-)Protocol Message 
        /// </summary>
        /// <param name="err">Error that came from the remote Host</param>
        private void nwReceiveErr(Error err)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.nwReceiveErr] " + err);
            }
            if (err == Error.OK)
            {
                _log.Warn("[SRPCLayer.nwReceiveErr] We should never get Error.OK over the error callback");
            }

            //
            // Sanity tests
            //
            if (_state == SRPCState.Disposed)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.nwReceiveErr] Already disposed, discard error");
                }
                return;
            }
            // Timeouts come from this layer's own timer and skip the state check. All other errors
            // count as a reply only while a request is waiting.
            if (err.Code != ErrorCode.SRPCTimeout)
            {
                if (_state == SRPCState.Sending)
                {
                    // This is a single short grace period for the same Sending-to-WaitForRsp race
                    // that nwReceiveRsp polls for.
                    Thread.Sleep(50);
                }
                if (_state != SRPCState.WaitForRsp)
                {
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("[SRPCLayer.nwReceiveErr] Did not excect answer, state is " + _state);
                    }
                    // A lost or closed connection while no request is waiting marks the layer
                    // Disconnected. Either case is forwarded as EConnConnectionClosed.
                    if (err.Code == ErrorCode.SRPCNotConnected || err.Code == ErrorCode.SRPCConnectionClosed)
                    {
                        if (_role == SrpcConnection.ConnectionRole.Service &&
                            (err.Code == ErrorCode.SRPCNotConnected || err.Code == ErrorCode.SRPCConnectionClosed))
                            _log.DebugFormat("{0} Client closed connection", "[SRPCLayer.nwReceiveErr]");
                        else
                            _log.ErrorFormat("{0} Lost Connection {1}", "[SRPCLayer.nwReceiveErr]", err);
                        _state = SRPCState.Disconnected;
                        if (_log.IsInfoEnabled)
                        {
                            _log.Info("[SRPCLayer.nwReceiveErr] Forward " + new Error(ErrorCode.SRPCConnectionClosed));
                        }
                        onError(new Error(ErrorCode.SRPCConnectionClosed));
                    }
                    else
                    {
                        _log.Error("[SRPCLayer.nwReceiveErr] Protocol Failure " + err);
                        if (_log.IsInfoEnabled)
                        {
                            _log.Info("[SRPCLayer.nwReceiveErr] Forward " + new Error(ErrorCode.SRPCResponseNotValid));
                        }
                        onError(new Error(ErrorCode.SRPCResponseNotValid));
                    }
                    return;
                }
            }
            // if the error was EConnCommTimeout we need to take that path to handle the correct situation
            // We only continue on this path if we were waiting for an SRPC response,
            // just to check if this is an error for us, or for someone else
            // so if we wouldnt have waited for an response we wouldnt have the chance to notice
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.nwReceiveErr] " + err);
            }
            if (!_rspContainer.ResultValid)
            {
                // The error's number becomes the waiting sender's result, which wakes SendREQ.
                SrpcResult siResult = new SrpcResult(err.Number);
                _rspContainer.Result = siResult;
            }
            else
            {
                _log.Warn("[SRPCLayer.nwReceiveErr] Cannot write to Container");
            }

            // Only timeouts and lost connections are also raised through onError. Other errors
            // reach the caller only through the container.
            if (err.Code == ErrorCode.SRPCTimeout || err.Code == ErrorCode.SRPCNotConnected)
            {
                if (err.Code == ErrorCode.SRPCNotConnected)
                {
                    if (_log.IsInfoEnabled)
                    {
                        _log.Info("[SRPCLayer.nwReceiveErr] Disconnected");
                    }
                    _state = SRPCState.Disconnected;
                }
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("[SRPCLayer.nwReceiveErr] Calling onError");
                }
                onError(err);
            }
        }
        #endregion

        /// <summary>
        /// Called at timeout
        /// </summary>
        /// <param name="sender">the timer</param>
        /// <param name="ergs">elapsed event data</param>
        private void timerElapsed(object sender, System.Timers.ElapsedEventArgs ergs)
        {
            // The timer is stopped first so it fires once per request rather than repeating at
            // each interval.
            _timer.Stop();
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[SRPCLayer.TimerCallback]");
            }

            if (_log.IsInfoEnabled)
            {
                _log.Info("[SRPCLayer.TimerCallback] Request timed out");
            }

            //
            // Sanity tests
            //
            if (_state == SRPCState.Disposed)
            {
                if (_log.IsInfoEnabled)
                {
                    _log.Info("[SRPCLayer.TimerCallback] Already disposed, discard timeout");
                }
                return;
            }
            if (_state == SRPCState.Idle)
            {
                return;
            }
            // TimedOut tells SendREQ not to send if it has not sent yet. nwReceiveErr then stores
            // the timeout in the container for the waiting sender.
            _state = SRPCState.TimedOut;
            nwReceiveErr(new Error(ErrorCode.SRPCTimeout));
        }
    }
}
