/*
 * Runs the authorization manager's operations asynchronously: each Begin method hands a
 * synchronous call to a delegate's BeginInvoke and reports the resulting Error to a
 * caller-supplied callback. Each Begin method wraps a private adapter in an operation-specific
 * delegate. The adapter's signature adds a ref callback parameter, so the caller's callback rides
 * along with the call, and the delegate itself is stored as the async state. The matching End
 * method runs when the call completes. It takes the delegate back out of AsyncState, calls
 * EndInvoke to recover both the Error and the callback, and hands them to Utilities.CallDelegate.
 * Exceptions thrown by EndInvoke are logged and reported as Error.Unknown, and the two lookups
 * also carry an out info value through the delegate.
 */
using System;
using System.Collections.Generic;
using log4net;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.CoreServiceProxies
{
    public partial class AuthMgrProxy : ICAuthMgrProxy
    {
        /// <summary>
        /// Class name as a constant; the log labels in the methods below are built from getName()
        /// instead, so they follow whatever name that method reports.
        /// </summary>
        private const string _class = "AuthMgrProxy";

        /// <summary>
        /// Starts InitClient on a worker thread and returns at once with the delegate's own
        /// IAsyncResult. Completion goes through EndInitClient, which passes the Error to cb. The
        /// timeout is only forwarded to the synchronous InitClient.
        /// </summary>
        public override IAsyncResult BeginInitClient(Action<Error> cb,
            int timeout)
        {
            // Log label shared by this method's debug lines; if getName() returned "Auth", it
            // would read "[Auth.BeginInit]". BeginInitService builds the same text.
            var member = "[" + getName() + ".BeginInit]";
            // The guard skips the Debug call when debug logging is off; every Begin and End method
            // repeats this pattern.
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            // The two-argument InitClient overload with the ref callback is the one that fits
            // InitDelegate; the one-argument InitClient it calls does the real work.
            InitDelegate del = new InitDelegate(InitClient);
            // cb goes in through the ref slot so that EndInvoke can hand it back in EndInitClient.
            // The delegate is passed as the state object because EndInvoke must be called on the
            // same delegate instance that began the call. EndInitClient runs as the completion
            // callback once InitClient returns.
            IAsyncResult ar = del.BeginInvoke(timeout, ref cb, new AsyncCallback(EndInitClient), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// This adapter exists only to fit the delegate signature. It ignores cb, but because cb is
        /// a ref parameter it is copied back out by EndInvoke unchanged. An exception becomes
        /// Error.Unknown here, since EndInvoke would rethrow it before copying cb back.
        /// </summary>
        private Error InitClient(int timeout, ref Action<Error> cb)
        {
            // Overload resolution picks the one-argument InitClient here, so this is not a
            // recursive call; the extra ref parameter is what makes the adapter a distinct
            // signature.
            try { return InitClient(timeout); }
            catch (Exception e) { _log.Error("[" + getName() + ".InitClient]", e); return Error.Unknown; }
        }

        /// <summary>
        /// Completion handler for BeginInitClient. It recovers the Error and the callback that rode
        /// through the ref slot, then reports the Error to that callback.
        /// </summary>
        private void EndInitClient(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndInit]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            // AsyncState is the InitDelegate stored by BeginInitClient; the as-cast yields null
            // for any other state object.
            InitDelegate del = iar.AsyncState as InitDelegate;
            // Receives the callback that EndInvoke copies back from the ref parameter; it stays
            // null if EndInvoke throws.
            Action<Error> cb = null;
            // Result reported when EndInvoke throws before it can assign one.
            Error err = Error.Unknown;
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Before EndInvoke");
            }
            try
            {
                // This runs as the completion callback, so the call has already finished.
                // EndInvoke returns the adapter's Error and writes the ref callback back into cb.
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                // The failure is logged at warning level and reported as Error.Unknown.
                _log.Warn(member, ex);
                err = Error.Unknown;
            }
            if (_log.IsDebugEnabled)
            {
                // cb appears in the log through its string form, which names the delegate type
                // rather than its target.
                _log.Debug(member + " " + err + " / " + cb);
            }
            // CallDelegate receives the label for its own logging together with the callback and
            // the Error; cb is passed whether or not EndInvoke filled it in.
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Same pattern as BeginInitClient, but it runs InitService. Both go through InitDelegate,
        /// so the two adapters share one signature.
        /// </summary>
        public override IAsyncResult BeginInitService(Action<Error> cb,
            int timeout)
        {
            // Same label text as BeginInitClient uses.
            var member = "[" + getName() + ".BeginInit]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            InitDelegate del = new InitDelegate(InitService);
            IAsyncResult ar = del.BeginInvoke(timeout, ref cb, new AsyncCallback(EndInitService), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Adapter that fits InitDelegate. The exception is logged and turned into Error.Unknown
        /// here, so EndInvoke does not rethrow and cb still comes back to EndInitService.
        /// </summary>
        private Error InitService(int timeout, ref Action<Error> cb)
        {
            try { return InitService(timeout); }
            catch (Exception e) { _log.Error("[" + getName() + ".InitService]", e); return Error.Unknown; }
        }

        /// <summary>
        /// Mirror of EndInitClient for the service start. It recovers the Error and the callback
        /// and reports them, with Error.Unknown for a failed EndInvoke.
        /// </summary>
        private void EndInitService(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndInit]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            InitDelegate del = iar.AsyncState as InitDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Before EndInvoke");
            }
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Warn(member, ex);
                err = Error.Unknown;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Runs SetUser on a worker thread with the user name and both password strings, which
        /// reach the synchronous SetUser as passed.
        /// </summary>
        public override IAsyncResult BeginSetUser(Action<Error> cb,
            string user, string pass, string pass2, int timeout)
        {
            var member = "[" + getName() + ".BeginSetUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetUserDelegate del = new SetUserDelegate(SetUser);
            // The arguments follow the adapter's order, with the ref callback last, before the
            // AsyncCallback and state pair that every BeginInvoke appends.
            IAsyncResult ar = del.BeginInvoke(user, pass, pass2, timeout, ref cb, new AsyncCallback(EndSetUser), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// This adapter only fits SetUserDelegate. The ref cb parameter lets the callback ride
        /// along with the call and come back from EndInvoke. An exception becomes Error.Unknown
        /// here, since EndInvoke would rethrow it before copying cb back.
        /// </summary>
        private Error SetUser(string user, string pass, string pass2, int timeout, ref Action<Error> cb)
        {
            try { return SetUser(user, pass, pass2, timeout); }
            catch (Exception e) { _log.Error("[" + getName() + ".SetUser]", e); return Error.Unknown; }
        }

        /// <summary>
        /// Completion handler for BeginSetUser. Unlike the init handlers, it checks for a missing
        /// callback and logs an error instead of calling CallDelegate.
        /// </summary>
        private void EndSetUser(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndSetUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetUserDelegate del = iar.AsyncState as SetUserDelegate;
            Action<Error> cb = null;
            // The OK start value is never reported on its own: either EndInvoke assigns err, or
            // the catch sets Unknown.
            Error err = Error.OK;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Warn(member, ex);
                err = Error.Unknown;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            // A null cb here means either that EndInvoke threw before writing the callback back or
            // that the caller passed null to BeginSetUser; in both cases no one is notified.
            if (cb == null)
            {
                _log.Error(member + " No Callback");
            }
            else
            {
                Utilities.CallDelegate(member, cb, err);
            }
        }

        /// <summary>
        /// Runs SetActiveDirectoryUser with only a timeout; no credentials travel through this
        /// path.
        /// </summary>
        public override IAsyncResult BeginSetActiveDirectoryUser(Action<Error> cb,
            int timeout)
        {
            var member = "[" + getName() + ".BeginSetActiveDirectoryUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetActiveDirectoryUserDelegate del = new SetActiveDirectoryUserDelegate(SetActiveDirectoryUser);
            IAsyncResult ar = del.BeginInvoke(timeout, ref cb, new AsyncCallback(EndSetActiveDirectoryUser), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// This adapter has no try/catch. An exception from SetActiveDirectoryUser(int) comes back
        /// out of EndInvoke, where EndSetActiveDirectoryUser logs it, finds cb null and logs No
        /// Callback.
        /// </summary>
        private Error SetActiveDirectoryUser(int timeout, ref Action<Error> cb)
        {
            return SetActiveDirectoryUser(timeout);
        }

        /// <summary>
        /// Completion handler with the same null-callback check as EndSetUser.
        /// </summary>
        private void EndSetActiveDirectoryUser(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndSetActiveDirectoryUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetActiveDirectoryUserDelegate del = iar.AsyncState as SetActiveDirectoryUserDelegate;
            Action<Error> cb = null;
            Error err = Error.OK;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Warn(member, ex);
                err = Error.Unknown;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            // cb is null here when EndInvoke threw, because ref values are not copied back from a
            // faulted call, or when the caller supplied no callback.
            if (cb == null)
            {
                _log.Error(member + " No Callback");
            }
            else
            {
                Utilities.CallDelegate(member, cb, err);
            }
        }


        /// <summary>
        /// Asynchronous credential check. Only the Error reaches cb, because the adapter discards
        /// the user entity.
        /// </summary>
        public override IAsyncResult BeginIsAuthorized(Action<Error> cb,
            string user, string pass, string pass2, int timeout)
        {
            var member = "[" + getName() + ".BeginIsAuthorized]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            IsAuthorizedDelegate del = new IsAuthorizedDelegate(IsAuthorized);
            IAsyncResult ar = del.BeginInvoke(user, pass, pass2, timeout, ref cb, new AsyncCallback(EndIsAuthorized), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// The synchronous check is reached through an explicit IAuthMgrProxy cast because that is
        /// the overload with the out UserEntity parameter. The entity goes into a local and is
        /// dropped, so callers of the asynchronous form get only the Error. An exception becomes
        /// Error.Unknown here, since EndInvoke would rethrow it before copying cb back.
        /// </summary>
        private Error IsAuthorized(string user, string pass, string pass2, int timeout, ref Action<Error> cb)
        {
            UserEntity _tmp;
            try { return ((IAuthMgrProxy)this).IsAuthorized(user, pass, pass2, timeout, out _tmp); }
            catch (Exception e) { _log.Error("[" + getName() + ".IsAuthorized]", e); return Error.Unknown; }
        }

        /// <summary>
        /// Completion handler for BeginIsAuthorized. The catch logs at error level and leaves err
        /// at its Unknown start value, and cb goes to CallDelegate without the null check that
        /// EndSetUser makes.
        /// </summary>
        private void EndIsAuthorized(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndIsAuthorized]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            IsAuthorizedDelegate del = iar.AsyncState as IsAuthorizedDelegate;
            Action<Error> cb = null;
            // This start value doubles as the failure result, since the catch does not assign err.
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Same shape as BeginIsAuthorized, but the adapter calls the four-argument IsAdministrator
        /// directly, with no cast and no discarded entity.
        /// </summary>
        public override IAsyncResult BeginIsAdministrator(Action<Error> cb,
            string user, string pass, string pass2, int timeout)
        {
            var member = "[" + getName() + ".BeginIsAdministrator]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            IsAdministratorDelegate del = new IsAdministratorDelegate(IsAdministrator);
            IAsyncResult ar = del.BeginInvoke(user, pass, pass2, timeout, ref cb, new AsyncCallback(EndIsAdministrator), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// No try/catch here: an exception from IsAdministrator(string, string, string, int) comes
        /// back out of EndInvoke, where EndIsAdministrator logs it and reports Error.Unknown.
        /// </summary>
        private Error IsAdministrator(string user, string pass, string pass2, int timeout, ref Action<Error> cb)
        {
            return IsAdministrator(user, pass, pass2, timeout);
        }

        /// <summary>
        /// When EndInvoke throws, cb is still null when it reaches CallDelegate, because ref values
        /// come back only from a call that completed normally.
        /// </summary>
        private void EndIsAdministrator(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndIsAdministrator]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            IsAdministratorDelegate del = iar.AsyncState as IsAdministratorDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Starts StartReport asynchronously, with a timeout as the only argument; it follows the
        /// BeginInitClient pattern.
        /// </summary>
        public override IAsyncResult BeginStartReport(Action<Error> cb, int timeout)
        {
            var member = "[" + getName() + ".BeginStartReport]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            StartReportDelegate del = new StartReportDelegate(StartReport);
            IAsyncResult ar = del.BeginInvoke(timeout, ref cb, new AsyncCallback(EndStartReport), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Overload resolution picks StartReport(int), so this adapter is not recursive. An
        /// exception from that call resurfaces at EndInvoke.
        /// </summary>
        private Error StartReport(int timeout, ref Action<Error> cb)
        {
            return StartReport(timeout);
        }

        /// <summary>
        /// Completion handler for BeginStartReport. Failures are logged at error level and reported
        /// as the Unknown start value.
        /// </summary>
        private void EndStartReport(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndStartReport]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            StartReportDelegate del = iar.AsyncState as StartReportDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Starts StartConfiguration asynchronously, in the same shape as BeginStartReport.
        /// </summary>
        public override IAsyncResult BeginStartConfiguration(Action<Error> cb, int timeout)
        {
            var member = "[" + getName() + ".BeginStartConfiguration]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            StartConfigurationDelegate del = new StartConfigurationDelegate(StartConfiguration);
            IAsyncResult ar = del.BeginInvoke(timeout, ref cb, new AsyncCallback(EndStartConfiguration), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to StartConfiguration(int). The ref callback is untouched, so EndInvoke returns
        /// it as it was passed in.
        /// </summary>
        private Error StartConfiguration(int timeout, ref Action<Error> cb)
        {
            return StartConfiguration(timeout);
        }

        /// <summary>
        /// Completion handler for BeginStartConfiguration. It reports the Error, or Unknown if
        /// EndInvoke throws.
        /// </summary>
        private void EndStartConfiguration(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndStartConfiguration]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            StartConfigurationDelegate del = iar.AsyncState as StartConfigurationDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// mode is forwarded as passed to SetExpertMode(bool, int); true and false take the same
        /// path.
        /// </summary>
        public override IAsyncResult BeginSetExpertMode(Action<Error> cb,
            bool mode, int timeout)
        {
            var member = "[" + getName() + ".BeginSetExpertMode]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetExpertModeDelegate del = new SetExpertModeDelegate(SetExpertMode);
            IAsyncResult ar = del.BeginInvoke(mode, timeout, ref cb, new AsyncCallback(EndSetExpertMode), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Adapter that fits SetExpertModeDelegate. It has no catch, so a failure shows up at
        /// EndInvoke.
        /// </summary>
        private Error SetExpertMode(bool mode, int timeout, ref Action<Error> cb)
        {
            return SetExpertMode(mode, timeout);
        }

        /// <summary>
        /// Completion handler for BeginSetExpertMode, with the same error handling as
        /// EndStartReport.
        /// </summary>
        private void EndSetExpertMode(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndSetExpertMode]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetExpertModeDelegate del = iar.AsyncState as SetExpertModeDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// enabled is forwarded as passed to SetActiveDirectoryEnabled(bool, int) on a worker
        /// thread.
        /// </summary>
        public override IAsyncResult BeginSetActiveDirectoryEnabled(Action<Error> cb,
            bool enabled, int timeout)
        {
            var member = "[" + getName() + ".BeginSetActiveDirectoryEnabled]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetActiveDirectoryEnabledDelegate del = new SetActiveDirectoryEnabledDelegate(SetActiveDirectoryEnabled);
            IAsyncResult ar = del.BeginInvoke(enabled, timeout, ref cb, new AsyncCallback(EndSetActiveDirectoryEnabled), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Adapter that fits SetActiveDirectoryEnabledDelegate; the callback parameter is carried
        /// and not read.
        /// </summary>
        private Error SetActiveDirectoryEnabled(bool enabled, int timeout, ref Action<Error> cb)
        {
            return SetActiveDirectoryEnabled(enabled, timeout);
        }

        /// <summary>
        /// Completion handler for BeginSetActiveDirectoryEnabled. It reports the Error, or Unknown
        /// if EndInvoke throws.
        /// </summary>
        private void EndSetActiveDirectoryEnabled(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndSetActiveDirectoryEnabled]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            SetActiveDirectoryEnabledDelegate del = iar.AsyncState as SetActiveDirectoryEnabledDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// The UserEntity is a reference, so the same object the caller passed reaches DeleteUser
        /// on the worker thread, not a copy.
        /// </summary>
        public override IAsyncResult BeginDeleteUser(Action<Error> cb,
            UserEntity user, int timeout)
        {
            var member = "[" + getName() + ".BeginDeleteUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            DeleteUserDelegate del = new DeleteUserDelegate(DeleteUser);
            IAsyncResult ar = del.BeginInvoke(user, timeout, ref cb, new AsyncCallback(EndDeleteUser), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to DeleteUser(UserEntity, int); overload resolution keeps this from recursing.
        /// </summary>
        private Error DeleteUser(UserEntity user, int timeout, ref Action<Error> cb)
        {
            return DeleteUser(user, timeout);
        }

        /// <summary>
        /// Completion handler for BeginDeleteUser, with the usual Unknown result on failure.
        /// </summary>
        private void EndDeleteUser(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndDeleteUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            DeleteUserDelegate del = iar.AsyncState as DeleteUserDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// info and passwd travel together to AddUser(UserInfo, string, int) on the worker thread.
        /// </summary>
        public override IAsyncResult BeginAddUser(Action<Error> cb,
                UserInfo info, string passwd, int timeout)
        {
            var member = "[" + getName() + ".BeginAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            AddUserDelegate del = new AddUserDelegate(AddUser);
            IAsyncResult ar = del.BeginInvoke(info, passwd, timeout, ref cb, new AsyncCallback(EndAddUser), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Adapter that fits AddUserDelegate; it has no catch.
        /// </summary>
        private Error AddUser(UserInfo info, string passwd, int timeout, ref Action<Error> cb)
        {
            return AddUser(info, passwd, timeout);
        }

        /// <summary>
        /// Completion handler for BeginAddUser. It reports the Error, or Unknown if EndInvoke
        /// throws.
        /// </summary>
        private void EndAddUser(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            AddUserDelegate del = iar.AsyncState as AddUserDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Runs UpdateUser on a worker thread. The log label built here has the same text as
        /// BeginAddUser's.
        /// </summary>
        public override IAsyncResult BeginUpdateUser(Action<Error> cb,
                UserInfo info, int timeout)
        {
            var member = "[" + getName() + ".BeginAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdateUserDelegate del = new UpdateUserDelegate(UpdateUser);
            IAsyncResult ar = del.BeginInvoke(info, timeout, ref cb, new AsyncCallback(EndUpdateUser), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to UpdateUser(UserInfo, int).
        /// </summary>
        private Error UpdateUser(UserInfo info, int timeout, ref Action<Error> cb)
        {
            return UpdateUser(info, timeout);
        }

        private void EndUpdateUser(IAsyncResult iar)
        {
            // EndUpdateUser, EndUpdatePassword and EndUpdateActiveDirectoryPassword all log under
            // the EndAddUser label text.
            var member = "[" + getName() + ".EndAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdateUserDelegate del = iar.AsyncState as UpdateUserDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Addresses the user by numeric ID rather than by entity. Both password strings go to
        /// UpdatePassword as passed.
        /// </summary>
        public override IAsyncResult BeginUpdatePassword(Action<Error> cb,
                long userID, string pass, string pass2, int timeout)
        {
            var member = "[" + getName() + ".BeginUpdatePassword]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdatePasswordDelegate del = new UpdatePasswordDelegate(UpdatePassword);
            IAsyncResult ar = del.BeginInvoke(userID, pass, pass2, timeout, ref cb, new AsyncCallback(EndUpdatePassword), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to UpdatePassword(long, string, string, int).
        /// </summary>
        private Error UpdatePassword(long userID, string pass, string pass2, int timeout, ref Action<Error> cb)
        {
            return UpdatePassword(userID, pass, pass2, timeout);
        }

        /// <summary>
        /// Completion handler for BeginUpdatePassword, with the usual Unknown result on failure.
        /// </summary>
        private void EndUpdatePassword(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdatePasswordDelegate del = iar.AsyncState as UpdatePasswordDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Takes a single password string and a timeout, unlike BeginUpdatePassword's two strings
        /// and user ID.
        /// </summary>
        public override IAsyncResult BeginUpdateActiveDirectoryPassword(Action<Error> cb,
                string pass, int timeout)
        {
            var member = "[" + getName() + ".BeginUpdateActiveDirectoryPassword]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdateActiveDirectoryPasswordDelegate del = new UpdateActiveDirectoryPasswordDelegate(UpdateActiveDirectoryPassword);
            IAsyncResult ar = del.BeginInvoke(pass, timeout, ref cb, new AsyncCallback(EndUpdateActiveDirectoryPassword), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to UpdateActiveDirectoryPassword(string, int).
        /// </summary>
        private Error UpdateActiveDirectoryPassword(string pass, int timeout, ref Action<Error> cb)
        {
            return UpdateActiveDirectoryPassword(pass, timeout);
        }

        /// <summary>
        /// Completion handler for BeginUpdateActiveDirectoryPassword.
        /// </summary>
        private void EndUpdateActiveDirectoryPassword(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndAddUser]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            UpdateActiveDirectoryPasswordDelegate del = iar.AsyncState as UpdateActiveDirectoryPasswordDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Uses GetUserInfoCallback instead of Action&lt;Error&gt; so that the UserInfo that was
        /// looked up can be delivered alongside the Error.
        /// </summary>
        public override IAsyncResult BeginGetUserInfo(GetUserInfoCallback cb,
            long id, int timeout)
        {
            var member = "[" + getName() + ".BeginGetUserInfo]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            GetUserInfoDelegate del = new GetUserInfoDelegate(GetUserInfo);
            // BeginInvoke's signature includes the out parameter, but the value only exists once
            // the call finishes. _tmp is not read; the result comes back from EndInvoke in
            // EndGetUserInfo.
            UserInfo _tmp;
            IAsyncResult ar = del.BeginInvoke(id, timeout, ref cb, out _tmp, new AsyncCallback(EndGetUserInfo), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// This adapter only fits GetUserInfoDelegate. The out info filled by the synchronous call
        /// is what EndInvoke returns later. An exception becomes Error.Unknown with no info here,
        /// since EndInvoke would rethrow it before copying cb back.
        /// </summary>
        private Error GetUserInfo(long id, int timeout, ref GetUserInfoCallback cb, out UserInfo info)
        {
            // info is set before the call so that the out parameter is definitely assigned even on
            // the path where the catch returns.
            info = null;
            try { return GetUserInfo(id, timeout, out info); }
            catch (Exception e) { _log.Error("[" + getName() + ".GetUserInfo]", e); return Error.Unknown; }
        }

        /// <summary>
        /// Works like the Action&lt;Error&gt; handlers, but EndInvoke also yields info. When
        /// EndInvoke throws, info stays null and err stays Unknown.
        /// </summary>
        private void EndGetUserInfo(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndGetUserInfo]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            GetUserInfoDelegate del = iar.AsyncState as GetUserInfoDelegate;
            GetUserInfoCallback cb = null;
            UserInfo info = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, out info, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            // The four-argument CallDelegate passes info on to the GetUserInfoCallback together
            // with the Error.
            Utilities.CallDelegate(member, cb, err, info);
        }

        /// <summary>
        /// Runs DeleteGroup on a worker thread with the caller's GroupEntity reference.
        /// </summary>
        public override IAsyncResult BeginDeleteGroup(Action<Error> cb,
                    GroupEntity group, int timeout)
        {
            var member = "[" + getName() + ".BeginDeleteGroup]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            DeleteGroupDelegate del = new DeleteGroupDelegate(DeleteGroup);
            IAsyncResult ar = del.BeginInvoke(group, timeout, ref cb, new AsyncCallback(EndDeleteGroup), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to DeleteGroup(GroupEntity, int); it has no catch.
        /// </summary>
        private Error DeleteGroup(GroupEntity group, int timeout, ref Action<Error> cb)
        {
            return DeleteGroup(group, timeout);
        }

        /// <summary>
        /// Completion handler for BeginDeleteGroup. It reports the Error, or Unknown if EndInvoke
        /// throws.
        /// </summary>
        private void EndDeleteGroup(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndDeleteGroup]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            DeleteGroupDelegate del = iar.AsyncState as DeleteGroupDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }


        /// <summary>
        /// Runs AddGroup on a worker thread with the GroupInfo as passed.
        /// </summary>
        public override IAsyncResult BeginAddGroup(Action<Error> cb,
                    GroupInfo info, int timeout)
        {
            var member = "[" + getName() + ".BeginAddGroup]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            AddGroupDelegate del = new AddGroupDelegate(AddGroup);
            IAsyncResult ar = del.BeginInvoke(info, timeout, ref cb, new AsyncCallback(EndAddGroup), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Forwards to AddGroup(GroupInfo, int).
        /// </summary>
        private Error AddGroup(GroupInfo info, int timeout, ref Action<Error> cb)
        {
            return AddGroup(info, timeout);
        }

        /// <summary>
        /// Completion handler for BeginAddGroup, with the usual Unknown result on failure.
        /// </summary>
        private void EndAddGroup(IAsyncResult iar)
        {
            var member = "[" + getName() + ".EndAddGroup]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            AddGroupDelegate del = iar.AsyncState as AddGroupDelegate;
            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(member, ex);
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " " + err + " / " + cb);
            }
            Utilities.CallDelegate(member, cb, err);
        }

        /// <summary>
        /// Group counterpart of BeginGetUserInfo. It carries a GroupInfo out value, and _tmp is
        /// likewise not read.
        /// </summary>
        public override IAsyncResult BeginGetGroupInfo(GetGroupInfoCallback cb,
            long id, int timeout)
        {
            var member = "[" + getName() + ".BeginGetGroupInfo]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member);
            }
            GetGroupInfoDelegate del = new GetGroupInfoDelegate(GetGroupInfo);
            GroupInfo _tmp;
            IAsyncResult ar = del.BeginInvoke(id, timeout, ref cb, out _tmp, new AsyncCallback(EndGetGroupInfo), del);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(member + " Returning");
            }
            return ar;
        }

        /// <summary>
        /// Unlike the GetUserInfo adapter, this one neither presets info nor catches. The callee's
        /// out assignment satisfies the out rule, and an exception surfaces from EndInvoke.
        /// </summary>
        private Error GetGroupInfo(long id, int timeout, ref GetGroupInfoCallback cb, out GroupInfo info)
        {
            return GetGroupInfo(id, timeout, out info);
        }

        //----------------[Private-Members]---------------------

        private SrpcConnection _srpc = null;
        private Queue _queue = null;
        /// <summary>
        /// Instance-wide timeout starting at zero; the Begin methods here pass their own timeout
        /// parameter instead.
        /// </summary>
        private int _timeout = 0;
        private Boolean _isService = false;
        private String _serviceHost = null;
        private int _servicePort = 0;
        /// <summary>
        /// A fresh InternalAuthEntity is created for each proxy instance at construction.
        /// </summary>
        private IAuthMgrProxy.InternalAuthEntity _root = new IAuthMgrProxy.InternalAuthEntity();
        /// <summary>
        /// Keys are unique in a Dictionary, so each ID maps to at most one entity. Dictionary does
        /// not support concurrent writers, so access from the worker threads used above needs
        /// outside synchronization.
        /// </summary>
        private Dictionary<long, IAuthMgrProxy.InternalAuthEntity> _idToEntity = new Dictionary<long, IAuthMgrProxy.InternalAuthEntity>();
        /// <summary>
        /// Maps a long ID to its ITimeRange, with one entry per ID.
        /// </summary>
        private Dictionary<long, ITimeRange> _idToTimeRange = new Dictionary<long, ITimeRange>();
        /// <summary>
        /// Maps a long ID to its UserEntity, with one entry per ID.
        /// </summary>
        private Dictionary<long, UserEntity> _idToUser = new Dictionary<long, UserEntity>();
        /// <summary>
        /// Maps a long ID to its GroupEntity, with one entry per ID.
        /// </summary>
        private Dictionary<long, GroupEntity> _idToGroup = new Dictionary<long, GroupEntity>();
        private bool _enabled;
        /// <summary>
        /// A System.Timers.Timer raises its Elapsed events on thread-pool threads, not on the
        /// thread that started it.
        /// </summary>
        private System.Timers.Timer _timer;
    }
}
