using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using Button = SolneDor.IVS.Globals.Button;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Helper class for <see cref="SolneDor.IVS.Globals.Button"/>
    /// </summary>
    public class ButtonHelper : IDisposable
    {
        /// <summary>
        /// Name of the class
        /// </summary>
        private const string _class = "ButtonHelper";

	    /// <summary>
	    /// Logger
	    /// </summary>
        protected readonly static ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// <see cref="System.Windows.Forms.Control"/> instance the event handlers are attached to
        /// </summary>
        private Control _ctrl;

        /// <summary>
        /// <see cref="SolneDor.IVS.Globals.Button"/> instance the event handlers are attached to
        /// </summary>
        private Button _btn;


        /// <summary>
        /// Wehter the mouse button is down (used in MouseDown/MouseUp event handlers
        /// </summary>
        private bool _isMouseDown;

        /// <summary>
        /// <see cref="System.Windows.Forms.MouseEventHandler"/> attached to the control
        /// if this ButtonHelper was created using the constructor with ctrl parameter.
        /// </summary>
        private MouseEventHandler _mouseDownHandler;

        /// <summary>
        /// <see cref="System.Windows.Forms.MouseEventHandler"/> attached to the control
        /// if this ButtonHelper was created using the constructor with ctrl parameter.
        /// </summary>
        private MouseEventHandler _mouseUpHandler;

        /// <summary>
        /// <see cref="System.Windows.Forms.EventHandler"/> attached to the control
        /// if this ButtonHelper was created using the constructor with ctrl parameter.
        /// </summary>
        private EventHandler _clickHandler;

        /// <summary>
        /// <see cref="System.Windows.Forms.EventHandler"/> attached to the control
        /// if this ButtonHelper was created using the constructor with ctrl parameter.
        /// </summary>
        private EventHandler _lostFocusHandler;

        /// <summary>
        /// Wehter the object was disposed (to prevent the event handlers to be
        /// deattached twice)
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Gets the class name (and entity name, if one is set)
        /// </summary>
        /// <returns>The class name (and entity name, if one is set)</returns>
        protected virtual string getName()
        {
            // The result prefixes every log line, for example "ButtonHelper<Door1>".
            return _class + (_btn == null ? "" : "<" + _btn.Name + ">");
        }
        
		/// <summary>
		/// Initializes a new <see cref="ButtonHelper"/> instance for the given control
		/// </summary>
		/// <param name="c">Control the event handlers are to attach to</param>
        public ButtonHelper(Control c) : this(c, null) {}

        /// <summary>
        /// Initializes a new <see cref="ButtonHelper"/> instance for the given control with the given
        /// <see cref="SolneDor.IVS.Globals.Button"/>
        /// </summary>
        /// <param name="c">Control the event handlers are to attach to</param>
        /// <param name="b">Related <see cref="SolneDor.IVS.Globals.Button"/> entity</param>
        public ButtonHelper(Control c, Button b)
        {
            this._ctrl = c;
            this._btn = b;
            this._isMouseDown = false;
            this._mouseDownHandler = new MouseEventHandler(onControlMouseDown);
            this._mouseUpHandler = new MouseEventHandler(onControlMouseUp);
            this._clickHandler = new EventHandler(onControlClick);
            this._lostFocusHandler = new EventHandler(onLostFocus);
            // c must not be null. The handlers are kept in fields so that Dispose detaches exactly
            // the delegates attached here.
            this._ctrl.MouseDown += _mouseDownHandler;
            this._ctrl.MouseUp += _mouseUpHandler;
            this._ctrl.Click += _clickHandler;
            this._ctrl.LostFocus += _lostFocusHandler;
        }

        /// <summary>
        /// This leaves the helper without a control, so Dispose has nothing to detach. Button must
        /// be set before the handlers are called, as the joystick path does.
        /// </summary>
        public ButtonHelper() {}

        public static void SetupJoystickListener()
        {
            // This is a static subscription. Each call adds one more handler, so calling it twice
            // runs every joystick action twice.
            JoystickManagerFactory.GetInstance().ButtonAction += new SolneDor.IVS.Globals.Action<long, JoystickButtonAction>(onJoystickEvent);
        }

        private static void onJoystickEvent(long joystickId, JoystickButtonAction action)
        {
            if (action.Type == JoystickButtonActionType.SolneDorButton)
            {
                // The cast holds because only SolneDor-type actions reach this line.
                long buttonID = ((SolneDorButtonAction)action).EntityID;
                Button b = null;
                IEntity entity = null;
                CoreServiceHelper.GetIEntityMgrProxy().GetEntityByID(buttonID, out entity);
                b = entity as Button;
                // IDs that do not resolve to a Button are ignored.
                if (b == null)
                {
                    return;
                }
                ButtonHelper helper = new ButtonHelper();
                helper.Button = b;
                if (action.ButtonDown)
                {
                    // A joystick press replays a click and then a mouse down on a fresh helper.
                    // For a ServiceAction button with a second action, the click returns early and
                    // the mouse down fires Action. For every other type, the click does the work
                    // and the mouse down does nothing.
                    helper.onControlClick(null, EventArgs.Empty);
                    helper.onControlMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                }
                else
                {
                    // A release gets its own new helper, so no _isMouseDown state is shared with
                    // the press. Only SecondAction can fire here.
                    helper.mouseUp();
                }
            }
        }

        /// <summary>
        /// Disposes the ButtonHelper object and detaches the event handlers
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose implementation
        /// </summary>
        /// <param name="disposing">Weter to dispose managed resources</param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (_ctrl != null)
                    {
                        _ctrl.MouseDown -= _mouseDownHandler;
                        _ctrl.MouseUp -= _mouseUpHandler;
                        _ctrl.Click -= _clickHandler;
                        _ctrl.LostFocus -= _lostFocusHandler;
                        _ctrl = null;
                    }
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Gets the attached control
        /// </summary>
        public Control Control
        {
            get { return _ctrl; }
        }

        /// <summary>
        /// Gets and sets the attached button
        /// </summary>
        public Button Button
        {
            get { return _btn; }
            set { this._btn = value; }
        }

        /// <summary>
        /// Gets wether the attached button is licensed
        /// </summary>
        public bool IsLicensed
        {
            get {
                // This requires a Button to be set, because _btn is dereferenced without a null
                // check.
                return CoreServiceHelper.GetILicenseManager(_btn.InstallationID).IsButtonLicensed(_btn);
            }
        }

        /// <summary>
        /// Checks wether the system is in config mode
        /// </summary>
        /// <returns></returns>
        private bool isConfigMode()
        {
            ICEntityMgrProxy mgr = CoreServiceHelper.GetIConfigEntityMgrProxy(_btn.InstallationID);
            // An unavailable config manager counts as config mode, so no action is taken without
            // one.
            return (mgr == null || mgr.IsConfigMode);
        }

        /// <summary>
        /// Event handler for MouseDown events of the attached control (if one is set)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onControlMouseDown(Object sender, MouseEventArgs args)
        {
            String name = "[" + this.getName() + ".onControlMouseDown]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(name);
            }
            _isMouseDown = true;
            if (_btn == null)
            {
                _log.Warn(name + " No Entity set");
                return;
            }
            ICEntityMgrProxy mgr = CoreServiceHelper.GetIConfigEntityMgrProxy(_btn.InstallationID);
            if (isConfigMode())
            {
                _log.Debug(name + " Config Mode, do nothing");
                return;
            }
            // The press only fires an action for ServiceAction buttons using a second action. All
            // other types act in the click handler.
            if (_btn.ButtonType == SolneDor.IVS.Globals.ButtonType.ServiceAction && _btn.UseSecondAction && _btn.Action != null)
            {
                _log.Debug(name + " Performing MouseDownAction " + _btn.Action);
                BeginDoServiceAction(_btn.InstallationID, _btn.Action.ActionID);
            }
        }

        /// <summary>
        /// Event handler for LostFocus events of the attached control (if one is set)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onLostFocus(Object sender, EventArgs args)
        {
            String name = "[" + this.getName() + ".onControlMouseUp]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(name);
            }
            // If focus is lost while the button is held, a release is sent so that SecondAction
            // still fires even though no MouseUp will arrive.
            if (this._isMouseDown)
            {
                this.mouseUp();
            }
        }

        /// <summary>
        /// Event handler for MouseUp events of the attached control (if one is set)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onControlMouseUp(Object sender, MouseEventArgs args)
        {
            String name = "[" + this.getName() + ".onControlMouseUp]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(name);
            }
            this.mouseUp();
        }

        /// <summary>
        /// Mousup event handler implementation
        /// </summary>
        private void mouseUp()
        {
            String name = "[" + this.getName() + ".mouseUp]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(name);
            }
            // This is cleared before the checks, so the held state is reset even in config mode or
            // when no button is set.
            _isMouseDown = false;
            if (_btn == null)
            {
                _log.Warn(name + " No Entity set");
                return;
            }
            if (isConfigMode())
            {
                _log.Debug(name + " Config Mode, do nothing");
                return;
            }
            if (_btn.ButtonType == SolneDor.IVS.Globals.ButtonType.ServiceAction &&
                _btn.UseSecondAction &&
                _btn.SecondAction != null)
            {
                _log.Debug(name + " Performing MouseDownAction " + _btn.SecondAction);
                BeginDoServiceAction(_btn.InstallationID, _btn.SecondAction.ActionID);
            }
        }

        /// <summary>
        /// Event handler for Click events of the attached control (if one is set)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onControlClick(Object sender, EventArgs args)
        {
            String name = "[" + this.getName() + ".onControlClick]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(name);
            }
            if (_btn == null)
            {
                _log.Warn(name + " No Entity set");
                return;
            }
            if (isConfigMode())
            {
                _log.Debug(name + " Config Mode, do nothing");
                return;
            }
            // For a ServiceAction button with a second action, the click does nothing. The press
            // sends Action and the release sends SecondAction instead.
            if (_btn.ButtonType == SolneDor.IVS.Globals.ButtonType.ServiceAction && _btn.UseSecondAction)
            {
                _log.Debug(name + " Second Action defined, do nothing in this EventHandler");
                return;
            }
            BeginDoButtonAction(_btn);
        }

        /// <summary>
        /// Asynchronously performs the click action for the given entity
        /// </summary>
        /// <param name="entity"></param>
        public static void BeginDoButtonAction(IEntity entity)
        {
            // DoButtonAction runs on a thread-pool thread. It catches its own exceptions, so none
            // are raised back to the caller.
            new EntityDelegate(DoButtonAction).BeginInvoke(entity, null, null);
        }

        /// <summary>
        /// Performs the click action for the given entity
        /// </summary>
        /// <param name="entity"></param>
        public static void DoButtonAction(IEntity entity)
        {
            string name = "[ButtonHelper.doAction]";
            _log.Debug(name);
            Button b = entity as Button;
            if (b == null)
            {
                _log.Error(name + " Bad entity : " + entity);
                return;
            }
            try
            {
                Guid installationID = entity.InstallationID;
                IAuthMgrProxy auth = CoreServiceHelper.GetIAuthMgrProxy(installationID);
                IVSEventArgs eventArgs = new ClientButtonPressedArgs(
                    CoreServiceHelper.NextEventID(installationID),
                    b.ID, auth.UserEntity.UserID, DateTime.Now, auth.ActiveDirectoryUsername);
                eventArgs.InstallationID = installationID;
                CoreServiceHelper.BeginAnnounce(eventArgs);
            }
            catch (Exception e)
            {
                _log.Error(name, e);
                // If announcing the press fails, for example when no authenticated user is
                // available, the button's action is not performed at all.
                return;
            }
            try
            {
                // Only one branch matches a given type. A URL request runs synchronously here, on
                // the thread already running DoButtonAction.
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.URL)
                {
                    PerformHttpRequest(b.URL);
                }
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.StartAnnounce)
                {
                    DoStartAnnounceAction(b.InstallationID, b.ID, b.StartAlarmID);
                }
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.ExecuteProgram)
                {
                    DoExecuteProgram(b.ProgramName, b.ProgramArgs);
                }
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.StopAnnounce)
                {
                    DoStopAnnounceAction(b.InstallationID, b.ID);
                }
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.ServiceAction)
                {
                    if (b.Action == null)
                    {
                        // A ServiceAction button with no Action still announces the press but
                        // performs nothing.
                        _log.Warn(name + " ButtonType == Action, but Action is null");
                    }
                    else
                    {
                        DoServiceAction(b.InstallationID, b.Action.ActionID);
                    }
                }
                if (b.ButtonType == SolneDor.IVS.Globals.ButtonType.StartPatrol)
                {
                    Utilities.StartPatrol(b.InstallationID, b.PatrolID);
                }
            }
            catch (Exception e)
            {
                _log.Error(name, e);
            }
        }

        public static void DoExecuteProgram(string name, string args)
        {
            UIUtilities.ExecuteCommand(name, args);
        }

        /// <summary>
        /// Performs a <see cref="SolneDor.IVS.Globals.TriggerArgs"/> event with TriggerId=<paramref name="buttonID"/>
        /// asynchronously
        /// </summary>
        /// <param name="installationID">ID of the installation to send the trigger to</param>
        /// <param name="buttonID">Entity iD of the button performing the action</param>
        /// <param name="alarmID">Optional ID of the <see cref="SolneDor.IVS.Globals.Alarm"/> to start</param>
        public static void DoStartAnnounceAction(Guid installationID, long buttonID, long alarmID)
        {
            String name = "[ButtonHelper.DoStartAnnounceAction]";
            _log.Info(name);
            IVSEventArgs eventArgs = new TriggerArgs(CoreServiceHelper.NextEventID(installationID), buttonID, alarmID, DateTime.Now);
            eventArgs.InstallationID = installationID;
            CoreServiceHelper.BeginAnnounce(eventArgs);
        }

        /// <summary>
        /// Performs a <see cref="SolneDor.IVS.Globals.TriggerArgs"/> event with TriggerId=<paramref name="buttonID"/>
        /// asynchronously
        /// </summary>
        /// <param name="installationID">ID of the installation to send the trigger to</param>
        /// <param name="buttonID">Entity iD of the button performing the action</param>
        public static void BeginDoStopAnnounceAction(Guid installationID, long buttonID)
        {
            new SolneDor.IVS.Globals.Action<Guid, long>(DoStopAnnounceAction).BeginInvoke(installationID, buttonID, null, null);
        }


        /// <summary>
        /// Performs a <see cref="SolneDor.IVS.Globals.TriggerArgs"/> event with TriggerId=<paramref name="buttonID"/>
        /// </summary>
        /// <param name="installationID">ID of the installation to send the trigger to</param>
        /// <param name="buttonID">Entity iD of the button performing the action</param>
        public static void DoStopAnnounceAction(Guid installationID, long buttonID)
        {
            String name = "[ButtonHelper.DoStopAnnounceAction]";
            _log.Info(name);
            IVSEventArgs eventArgs = new TriggerArgs(CoreServiceHelper.NextEventID(installationID), buttonID, -1, DateTime.Now);
            eventArgs.InstallationID = installationID;
            CoreServiceHelper.BeginAnnounce(eventArgs);
        }
        /// <summary>
        /// Performs a <see cref="SolneDor.IVS.Services.ServiceAction"/> with the given ID asynchonously
        /// </summary>
        /// <param name="installationID">ID of the installation containing the action</param>
        /// <param name="id">ID of the action</param>
        public static void BeginDoServiceAction(Guid installationID, long id)
        {
            new SolneDor.IVS.Globals.Action<Guid, long>(DoServiceAction).BeginInvoke(installationID, id, null, null);
        }

        /// <summary>
        /// Performs a <see cref="SolneDor.IVS.Services.ServiceAction"/> with the given ID
        /// </summary>
        /// <param name="installationID">ID of the installation containing the action</param>
        /// <param name="id">ID of the action</param>
        public static void DoServiceAction(Guid installationID, long id)
        {
            String name = "[ButtonHelper.doServiceAction]";
            _log.Info(name);
            // This call is synchronous. Use BeginDoServiceAction from UI handlers.
            CoreServiceHelper.GetIEntityMgrProxy(installationID).TriggerAction(id);
        }

        /// <summary>
        /// Asynchronously performs a HTTP request to the given url
        /// </summary>
        /// <param name="url">url to request</param>
        public static void BeginPerformHttpRequest(String url)
        {
            new System.Action<String>(PerformHttpRequest).BeginInvoke(url, null, null);
        }

        /// <summary>
        /// Performs a HTTP request to the given url
        /// </summary>
        /// <param name="url">url to request</param>
        public static void PerformHttpRequest(String url)
        {
            String name = "[ButtonHelper.PerformHttpRequest]";
            _log.Info(name + " url = " + url);
            // A null or empty URL sends no request and shows no message box.
            if(url == null || url.Equals(String.Empty))
            {
                _log.Warn(name + " Empty url");
                return;
            }
            try
            {
                Uri uri = new Uri(url);
                IPAddress address = null;
                try
                {
                    // IPAddress.Parse throws for a host name, and that exception is what switches
                    // to DNS resolution.
                    address = IPAddress.Parse(uri.Host);
                    _log.Info(name  + " " + uri.Host + " is dotted notation, do not use dns");
                }
                catch (Exception)
                {
                    _log.Info(name + " DNSResolve " + uri.Host);
                    // Only the first resolved address is tried. A lookup failure is caught by the
                    // outer handler.
                    address = Dns.GetHostEntry(uri.Host).AddressList[0];
                }
                Socket _socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                _socket.Blocking = true;
                IPEndPoint endPoint = new IPEndPoint(address, uri.Port);
                _socket.Connect(endPoint);
                BufferedStream bufferedStream = new BufferedStream(new NetworkStream(_socket, FileAccess.ReadWrite));
                StreamWriter writer = new StreamWriter(bufferedStream);
                // PathAndQuery keeps a backslash escaped as %5C, so this puts it back as a literal
                // backslash in the request line. For example, "/cgi\run?a=1" is sent as "GET
                // /cgi\run?a=1 HTTP/1.1".
                writer.Write("GET " + uri.PathAndQuery.Replace("%5C", "\\") + " HTTP/1.1\r\n");
                writer.Write("Host: " + uri.Host + "\r\n");
                if (uri.UserInfo != null && uri.UserInfo != "")
                {
                    string toBase64 = Convert.ToBase64String(new UTF8Encoding().GetBytes(uri.UserInfo));
                    _log.Debug(name + " Using basic authentication");
                    writer.Write("Authorization: Basic " + toBase64 + "\r\n");
                }
                // The blank line ends the header block. Flush pushes the request through the
                // buffered stream before the response is read.
                writer.Write("\r\n");
                writer.Flush();
                StreamReader reader = new StreamReader(bufferedStream);
                string s = "";
                bool firstLine = true;
                while ((s = reader.ReadLine()) != null) 
                {
                    if(firstLine)
                    {
                        string[] tokens = s.Split(new char[]{' '});
                        // Only a one-word reason phrase gives three tokens. "HTTP/1.1 200 OK"
                        // passes this check, while "HTTP/1.1 404 Not Found" splits into four
                        // tokens and is logged whole by the else branch.
                        if(tokens.Length == 3)
                        {
                            int statuscode = -1;
                            try { statuscode = int.Parse(tokens[1]); }
                            catch(Exception e) 
                            { 
                                _log.Warn(name + " " + s);
                                _log.Warn(name + " Cannot parse server response for error code [ " + tokens[2] + " ]", e); 
                            }
                            // statuscode stays -1 when the code token cannot be parsed, and then
                            // nothing further is logged for the status line.
                            if (statuscode > 0)
                            {
                                if (statuscode == 200)
                                {
                                    _log.Info(name + " " + s);
                                }
                                else
                                {
                                    _log.Warn(name + " " + s);
                                }
                            }
                        }
                        else 
                        {
                            _log.Warn(name + " " + s);
                        }
                        firstLine = false;
                        if (_log.IsDebugEnabled)
                        {
                            // In debug mode the remaining headers and body are logged line by
                            // line. ReadLine returns null only once the server closes the
                            // connection, so this loop waits for that close. Otherwise reading
                            // stops after the status line.
                            continue;
                        }
                        break;
                    }
                    _log.Debug(name + " " + s);
                }

                bufferedStream.Close();
                _socket.Close();
            }
            catch(Exception e)
            {
                _log.WarnFormat("{0} Failed to perform request to url {1}", name, url);
                _log.Warn(name, e);
                String msg = String.Format(Constants.GetString("Error.HttpRequest"), url);
                // Every failure is also shown to the user, including an invalid URI, a DNS error
                // or a refused connection.
                MessageBox.Show(msg + Environment.NewLine + e.Message);
            }
        }
    }
}
