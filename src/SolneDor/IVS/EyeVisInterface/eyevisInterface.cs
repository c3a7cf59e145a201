namespace SolneDor.IVS.EyeVisInterface
{
	//===========================================================================================
	// Usings
	//===========================================================================================
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using log4net;

	using SolneDor.IVS.Globals;
	using SolneDor.IVS.CoreServiceProxies;
	using SolneDor.IVS.Utils;

	using SolneDor.IVS.VideoWallInterface;
	using SolneDor.IVS.VideoWallInterface.SAG;
	using System.ServiceModel;
	//===========================================================================================
	// EyevisInterface
	//===========================================================================================
	public class EyeVisInterface
	{
		//===========================================================================================
		// Attributes
		//===========================================================================================
        #region private static fields

        private static readonly ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static bool exiting = false;
        #endregion
		#region static fields

		/// <summary>
		/// Maps the HostIP string to its EyeVisInterface; there is one instance per host.
		/// </summary>
		static Hashtable eyevisInterfaces = new Hashtable();

		/// <summary>
		/// Thread polling the videowall screen modules for content changes
		/// </summary>
		private static Thread eyevisEventThread;

		/// <summary>
		/// ScreenModuleNotReachableHandler to close connection to videowall screen module
		/// </summary>
		public event VideoWallInterface.ScreenModuleNotReachableHandler OnScreenModuleNotReachable;

		/// <summary>
		/// DisplayContentShareHandler for shared content of displayed video wall screen module
		/// </summary>
		public event VideoWallInterface.PerspectiveSharedHandler OnVideowallScreenContentChanged;

		/// <summary>
		/// Object to lock hashtable.
		/// </summary>
		private static object HashTableLock = new object();

		/// <summary>
		/// Object to lock TCP connection.
		/// </summary>
		private static object connectionLock = new object();

		/// <summary>
		/// Object to lock event-TCP connection.
		/// </summary>
		private static object eventConnectionLock = new object();

		/// <summary>
		/// Object to lock change display process.
		/// </summary>
		private static object changeDispletLock = new object();

		/// <summary>
		/// Flag to indicate that eyevis event thread is freshly initialized first time.
		/// </summary>
		private static bool FirsteyevisInitialized = false;

		#endregion

		#region private const fields

		private const string _class = "EyeVisInterface";

		#endregion

		#region other

		/// <summary>
		/// Flag to indicate that connection object has been initialized.
		/// </summary>
		private bool initialized = false;

		/// <summary>
		/// Flag to indicate, that RTSP is supported.
		/// </summary>
		private bool supportRTSP = false;

		/// <summary>
		/// IP of eyevis supervisor
		/// </summary>
		private IPEndPoint eyevisIP;

		/// <summary>
		/// the eyevis version
		/// </summary>
		private string eyevisVersion = string.Empty;

		/// <summary>
		/// Screen modules served by this host. GetInstance appends to it and the poll thread
		/// queries each entry.
		/// </summary>
		public List<VideowallScreenModuleEntity> wallNames = new List<VideowallScreenModuleEntity>();
        /// <summary>
        /// Created by ConnectSoapServerClient and reused while the session answers Ping.
        /// </summary>
        private SoapServerClient client;
        private SessionLogon login;
        #endregion

        #region logging

        //---------------------------------------------------------------------------------------

        protected string getName()
		{
			return _class;
		}

		/// <summary>
		/// The poll thread and getPerspective recognise border decorators only by these exact R.G.B
		/// values.
		/// </summary>
		private static Color CurrentZoneColor
        {
            get { return VideoWallInterface.CurrentZoneColor; }
        }
		private static Color AlarmZoneColor
        {
            get { return VideoWallInterface.AlarmZoneColor; }
        }

		/// <summary>
		/// Gets an initialized instance of ProxyWrapper.EntityMgr.
		/// </summary>
		private ICEntityMgrProxy entMgrProxy
		{
			// Fetched anew on each access.
			get { return CoreServiceHelper.GetIConfigEntityMgrProxy(); }
		}

		#endregion

		//===========================================================================================
		// Constructor
		//===========================================================================================
		#region constructors

		/// <summary>
		/// Private constructor (use GetInstance() to create a new instance)
		/// </summary>
		private EyeVisInterface()
		{
		}

		//===========================================================================================
		// Dispose
		//===========================================================================================

		public static void MyDispose()
		{
            // Handlers are detached before the table is cleared, so an instance still held
            // elsewhere raises no events to old subscribers. Every value is an EyeVisInterface
            // because only GetInstance adds to the table.
            foreach (var screenModule in eyevisInterfaces.Values)
            {
                EyeVisInterface eyevis = screenModule as EyeVisInterface;
                eyevis.OnScreenModuleNotReachable = null;
                eyevis.OnVideowallScreenContentChanged = null;
            }
            eyevisInterfaces.Clear();
		}

		#endregion

		//===========================================================================================
		// Public functions
		//===========================================================================================

		#region connection handling, creation

		/// <summary>
		/// Gets the instance to an eyevis videowall instance to interact with its video windows.
		/// </summary>
		/// <param name="screenModuleEntity">The screen module to instantiate.</param>
		/// <returns>An instantiated EyeVisInterface that connects to the videowall, or null if no connection could be established.</returns>
		public static EyeVisInterface GetInstance(VideowallScreenModuleEntity screenModuleEntity)
		{
			// The poll loop ends only while this flag is true; each call clears it.
			exiting = false;

			EyeVisInterface eyevisInterface = null;

			if (screenModuleEntity == null)
			{
				_log.Warn("[EyeVisInterface.GetInstance] No VideowallScreenEntity provided.");
				return eyevisInterface;
			}

			try
			{
				// Instances are shared per HostIP string, so several screen modules on one host
				// use one instance. Each new module is appended to wallNames so the poll thread
				// queries it as well.
				if (eyevisInterfaces.ContainsKey(screenModuleEntity.HostIP))
				{
					// return instance of ScreenModule
					eyevisInterface = (EyeVisInterface)eyevisInterfaces[screenModuleEntity.HostIP];
					if (!eyevisInterface.wallNames.Contains(screenModuleEntity))
						eyevisInterface.wallNames.Add(screenModuleEntity);
					return eyevisInterface;
				}

				// Create new instance for screen module
				eyevisInterface = new EyeVisInterface();
				// no wall names given in constructor anymore because video wall name can change when its properties are changed.
				// therefore its call is performed in a method.

				// obtain server connection
                IPAddress ip;
                bool parseIPSuccess = IPAddress.TryParse(screenModuleEntity.HostIP, out ip);
                if (parseIPSuccess)
                {
                    eyevisInterface.eyevisIP = new IPEndPoint(ip, screenModuleEntity.Port);
                    eyevisInterface.initialized = true;
                    eyevisInterface.eyevisVersion = eyevisInterface.getEyevisVersion();
                    // The version reply must be a plain integer; "141;" becomes 141 and enables
                    // RTSP. If the version query fails it returns "", Convert.ToInt32 throws, and
                    // the catch below returns null without registering the host.
                    if (Convert.ToInt32(eyevisInterface.eyevisVersion) >= 141)
                        eyevisInterface.supportRTSP = true;
                }
                else
                {
                    return null;
                }

                //add object to hashtable of eyevis instances
                lock (HashTableLock)
                {
                    // Hashtable.Add throws if the HostIP key is already present. The catch below
                    // then returns null.
                    eyevisInterfaces.Add(screenModuleEntity.HostIP, eyevisInterface);
                    if (!eyevisInterface.wallNames.Contains(screenModuleEntity))
                        eyevisInterface.wallNames.Add(screenModuleEntity);
                }

                // start thread for eyevis event handling on new supervisor
                if (!FirsteyevisInitialized)
                {
                    eyevisEventThread = new Thread(eyevisEventThreadFunction);
                    // Background thread, so it does not keep the process alive at shutdown.
                    eyevisEventThread.Priority = ThreadPriority.Highest;
                    eyevisEventThread.IsBackground = true;
                    eyevisEventThread.Start();
                    FirsteyevisInitialized = true;
                }
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.GetInstance] Exception occured at connection to eyevis: " + e.Message);
				return null;
			}

			return eyevisInterface;
		}

        /// <summary>
        /// Gets the RTSP URL of a video source, marked for multicast when its normal-classification
        /// stream uses RTP over UDP multicast. Returns the empty string when no URL is available.
        /// </summary>
        public string getRTSPUrl(VideoSourceEntity videoSource)
		{
			string RTSPUrl;

			MediaSourceProxy mediaSourceProxy = new MediaSourceProxy(videoSource);
            Error err = mediaSourceProxy.GetRTSPInfo(videoSource.ID, out RTSPUrl);
			if (err != Error.OK)
				_log.Error("[EyeVisInterface.getRTSPUrl] " + err.ToStringWithCode());

			// RTSPUrl is null when no URL was returned. The empty string returned below makes
			// callers create no window for this source.
			if (RTSPUrl != null)
			{
				// Rec URL received
				_log.Info("[EyeVisInterface.getRTSPUrl] Received RTSP URL for " + videoSource.Name + ". URL: " + RTSPUrl);
				bool multicast = false;

				// get classification for normal videos
				Profile profile = CoreServiceHelper.GetIEventMgrProxy(videoSource.InstallationID).Profile;

				if (profile != null)
				{
					int VideoClassificationNormal = profile.VideoClassificationNormal;
					
					// Look if this source has the classification of normal stream
					if (videoSource.BaseProfileClassifications.Contains(VideoClassificationNormal))
					{
						// check transmission type
						if (videoSource.BaseProfileTransmission.TransmissionType == TransmissionType.RTP_Over_UDP_Multicast)
							multicast = true;
					}
					else
					{
						// look if one of the encoder profiles has the classification of normal stream
						for (int i = 0; i < videoSource.VideoProfiles.Count; i++)
						{
							if (videoSource.VideoProfiles[i].Classifications.Contains(VideoClassificationNormal))
							{
								// check transmission type
								if (videoSource.VideoProfiles[i].Transmission.TransmissionType == TransmissionType.RTP_Over_UDP_Multicast)
									multicast = true;
								break;
							}
						}
					}
				}
				if (multicast)
				{
					// add parameter that indicates that client should use multicast
					return RTSPUrl + "#protocol=multicast";
				}
				else
				{
					return RTSPUrl;
				}
			}
			else
			{
				_log.Info("[EyeVisInterface.getRTSPUrl] No RTSP URL for " + videoSource.Name + " received.");
				string returnstring = string.Empty;
				return returnstring;
			}
		}

		/// <summary>
		/// Requests a live RTSP URL from the SOAP server of the module's SAGID, logging in again
		/// when needed.
		/// </summary>
		private string getRTSPUrlEx(VideoSourceEntity videoSource, VideowallScreenModuleEntity screenModuleEntity)
		{
			string RTSPUrl = string.Empty;
            bool connectionLost = false;
            // The stored session is pinged first. A new SOAP client and login are made only when
            // there is none or the ping fails.
            if(client != null)
            {
                var pingError = this.client.Ping(this.login.sessionID);
            if (pingError.errorCode != ErrorCode.OK)
                connectionLost = true;
            }
            else
                connectionLost = true;

            if (connectionLost && !ConnectSoapServerClient(screenModuleEntity))
            {
                _log.Error("Failed to Connect to SAG");
                string returnstring = " No RTSP URL for " + videoSource.Name + " available";
                return returnstring;
            }
            var RTSP_response = client.Request_Live_RTSP(login.sessionID, videoSource.ID, "original", 20, 320, 240);
			if (RTSP_response.errorCode == ErrorCode.OK)
			{
                RTSPUrl = RTSP_response.rtspURL;
            }
			else
			{
                _log.Error("Error: " + RTSP_response.errorDescription + "\nErrorCode: " + RTSP_response.errorCode);
			}

			// On failure this returns a message text, not an empty string, so callers cannot
			// detect failure with IsNullOrEmpty.
			if (RTSPUrl != string.Empty)
			{
				// Rec URL received
				_log.Info("[EyeVisInterface.getRTSPUrlEx] Received RTSP URL for " + videoSource.Name + ". URL: " + RTSPUrl);
				return RTSPUrl;
			}
			else
			{
				_log.Info("[EyeVisInterface.getRTSPUrlEx] No RTSP URL for " + videoSource.Name + " received.");
				string returnstring = " No RTSP URL for " + videoSource.Name + " available";
				return returnstring;
			}
		}

        private bool ConnectSoapServerClient(VideowallScreenModuleEntity screenModuleEntity)
        {
            try
            {
                IEntity sagEntity;
                entMgrProxy.GetEntityByID(screenModuleEntity.SAGID, out sagEntity);
                var runtimeSSA = sagEntity as RuntimeSSA;
                if (runtimeSSA == null)
                    return false;

                // The endpoint is built from the SAG entity's SoapIP and SoapPort. If the entity
                // is not a RuntimeSSA, false is returned.
                var sagAddress = new System.ServiceModel.EndpointAddress("http://" + runtimeSSA.SoapIP + ":" + runtimeSSA.SoapPort + "/SolneDorSoapServer/SoapServer");
                System.ServiceModel.BasicHttpBinding basicHttp = new System.ServiceModel.BasicHttpBinding();
                client = new SoapServerClient(basicHttp, sagAddress);
                var authSettings = Configuration.Conf.GetInstallationSettings(screenModuleEntity.InstallationID).Authentication;
                var username = CoreServiceHelper.GetIAuthMgrProxy().UserInfo.Name;
                // The user name is sent as Base64 of its UTF-8 bytes and the password as the
                // lowercase hex MD5 of TransientPass. client and login are kept in fields and
                // reused by getRTSPUrlEx.
                var encodedUserName = Convert.ToBase64String(Encoding.UTF8.GetBytes(username));
                var password = this.getMd5Sum(authSettings.TransientPass);
                this.login = client.Connect_To_SSA(encodedUserName, password, 3);
                if (this.login.errorCode != ErrorCode.OK)
                    return false;
                else
                    return true;
              
            }
            catch (Exception e)
            {
                _log.Error("Error Connecting SAG:" + e.Message + e.StackTrace);
                return false;
            }
           
        }

        private string getMd5Sum(string str)
        {
            // First we need to convert the string into bytes, which
            // means using a text encoding.
            try
            {
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(str);
                // Use input string to calculate MD5 hash
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                // MD5 yields 16 bytes, so the result is 32 hex characters. "X2" writes a byte 0xAB
                // as "AB", which ToLower turns into "ab". On any exception, such as null input,
                // the result is the empty string.
                return sb.ToString().ToLower();
            }
            catch (Exception)
            {
                return String.Empty;
            }
            
        }

        public  string getEyevisVersion()
		{
			string version = "";
			try
			{
				TcpClient tcpClient = new TcpClient();

				tcpClient.SendTimeout = 5000;
				tcpClient.ReceiveTimeout = 5000;

				tcpClient.Connect(eyevisIP);

				Byte[] data = System.Text.Encoding.ASCII.GetBytes("answermode(answer);");
				NetworkStream stream = tcpClient.GetStream();
				stream.Write(data, 0, data.Length);

				data = System.Text.Encoding.ASCII.GetBytes("getversion;");
				stream.Write(data, 0, data.Length);

				data = new Byte[1024];
				String responseData = String.Empty;
				int bytes = 0;
				do
				{
					// Reads until no more data is waiting. Unlike connectAndExecuteCommand, there
					// is no pause between reads.
					bytes = stream.Read(data, 0, data.Length);
					responseData += System.Text.Encoding.ASCII.GetString(data, 0, bytes);
				} while (stream.DataAvailable);

				// Example: a reply "141;" gives "141". On failure "" is returned.
				version = responseData.Replace(";", "");

				tcpClient.Close();
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.getEyevisVersion] Exception occured: " + e.Message);
				return "";
			}

			return version;
		}
        #endregion

        #region connection handler

		#region write to SSA

		/// <summary>
		/// Connects to the eyevis servlet and executes the command.
		/// </summary>
		/// <param name="command">The command to be executed.</param>
		/// <returns>Returns the result or null in case of an exception.</returns>
		private string connectAndExecuteCommand(string command)
		{
			// "createwindowex" also contains "createwindow", so RTSP batches take this path too.
			// The batch is split at every ';' and each part is sent on its own connection with the
			// ';' put back. After every create command the thread waits
			// VideowalleyevisCreateWindowWaitTime. Only the last part's response is returned, and
			// a part that fails (null) does not stop the rest.
			if (command.Contains("createwindow"))
			{
				// special handling for createwindow commands -> eyevis does not support two of these commands at the exact same time
				string[] commands = command.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
				string returnString = "";
				foreach (string cmd in commands)
				{
					returnString = connectAndExecuteCommand(cmd + ";", 5);

					if (cmd.Contains("createwindow"))
					{
						Thread.Sleep(Configuration.Conf.VideowalleyevisCreateWindowWaitTime);
					}
				}
				return returnString;
			}
			
			return connectAndExecuteCommand(command, 5);
		}
		

		/// <summary>
		/// Connects to the eyevis servlet and executes the command.
		/// </summary>
		/// <param name="command">The command to be executed.</param>
		/// <param name="timeout">Timeout in seconds for sending and for receiving transmission</param>
		/// <returns>Returns the result or null in case of an exception.</returns>
		private string connectAndExecuteCommand(string command, int timeout)
		{
			String responseData = string.Empty;
			// The lock is static, so commands of all EyeVisInterface instances, for all hosts, run
			// one at a time. Each command opens a new TCP connection and closes it afterwards.
			lock (connectionLock)
			{
			
				TcpClient tcpClient = null;
				NetworkStream stream = null;
				try
				{
					tcpClient = new TcpClient();

					// timeout is in seconds. 5 gives 5000 ms for both send and receive; 1, as used
					// by unloadPerspective, gives 1000 ms.
					tcpClient.SendTimeout = timeout * 1000;
					tcpClient.ReceiveTimeout = timeout * 1000;

					tcpClient.Connect(eyevisIP);

					// Every fresh connection is first put in answer mode, and the command follows
					// on the same stream.
					Byte[] data = System.Text.Encoding.ASCII.GetBytes("answermode(answer);");
					stream = tcpClient.GetStream();
					stream.Write(data, 0, data.Length);

					data = System.Text.Encoding.ASCII.GetBytes(command);
					stream.Write(data, 0, data.Length);

					data = new Byte[32767];
					responseData = String.Empty;
					int bytes = 0;
					do
					{
						bytes = stream.Read(data, 0, data.Length);
						responseData += System.Text.Encoding.ASCII.GetString(data, 0, bytes);

						// The 500 ms pause lets further parts of the reply arrive before
						// DataAvailable is checked. Without it, a reply that arrives in several
						// pieces could end the loop early. Each command therefore takes at least
						// half a second.
						Thread.Sleep(500);
					} while (stream.DataAvailable);

					// Close stream and TcpClient:
					stream.Close();
					stream.Dispose();
					stream = null;
					tcpClient.Close();
					tcpClient = null;
				}
				catch (Exception e)
				{
					_log.Error("[EyeVisInterface.connectAndExecuteCommand] Exception occured: " + e.Message);

					// Close stream and TcpClient:
					if (stream != null)
					{
						stream.Close();
						stream.Dispose();
						stream = null;
					}
					if (tcpClient != null)
					{
						tcpClient.Close();
						tcpClient = null;
					}
					return null;
				}
			}
			return responseData;
		}

		/// <summary>
		/// Connects to the eyevis servlet and executes the command.
		/// </summary>
		/// <param name="command">The command to be executed.</param>
		/// <returns>Returns the result or empty string in case of an exception.</returns>
		private string connectAndExecuteEventThreadCommand(string command)
		{
			String responseData = string.Empty;
			// Polling uses its own static lock, so a slow poll does not hold up commands sent
			// under connectionLock. The two paths may have connections open at the same time.
			lock (eventConnectionLock)
			{
				TcpClient tcpClient = null;
				NetworkStream stream = null;
				try
				{
					tcpClient = new TcpClient();

					tcpClient.SendTimeout = 5000;
					tcpClient.ReceiveTimeout = 5000;

					// Use local port
					IPEndPoint endPoint = new IPEndPoint(eyevisIP.Address, eyevisIP.Port);
					IPAddress loIP;
					// The poll connection goes to the loopback address on
					// VideoWallInterface.eyevisSupervisorPortLocal, not to eyevisIP. Only the copy
					// made above is changed, so eyevisIP keeps the value set by GetInstance.
					IPAddress.TryParse("127.0.0.1", out loIP);
					endPoint.Address = loIP;
					endPoint.Port = VideoWallInterface.eyevisSupervisorPortLocal;
					tcpClient.Connect(endPoint);

					Byte[] data = System.Text.Encoding.ASCII.GetBytes("answermode(answer);");
					stream = tcpClient.GetStream();
					stream.Write(data, 0, data.Length);

					data = System.Text.Encoding.ASCII.GetBytes(command);
					stream.Write(data, 0, data.Length);

					data = new Byte[32767];
					responseData = String.Empty;
					int bytes = 0;
					do
					{
						bytes = stream.Read(data, 0, data.Length);
						responseData += System.Text.Encoding.ASCII.GetString(data, 0, bytes);

						Thread.Sleep(500);
					} while (stream.DataAvailable);

					// Close stream and TcpClient:
					stream.Close();
					stream.Dispose();
					stream = null;
					tcpClient.Close();
					tcpClient = null;
				}
				catch (SocketException)
				{
					if (OnScreenModuleNotReachable != null)
					{
						// Check, on which screen module we have to invoke loss of connection handler
						string[] split = command.Split('(');
						string[] comalist = split[1].Split(',');

						foreach (VideowallScreenModuleEntity screen in wallNames)
						{
							// connection end only for videowall that has been queried
							if (comalist[0].Equals(screen.DisplayHostName))
								OnScreenModuleNotReachable(screen);
						}
					}
				}
				catch (Exception e)
				{
					_log.Error("[EyeVisInterface.connectAndExecuteCommand] Exception occured: " + e.Message);
					
					// Close stream and TcpClient:
					if (stream != null)
					{
						stream.Close();
						stream.Dispose();
						stream = null;
					}
					if (tcpClient != null)
					{
						tcpClient.Close();
						tcpClient = null;
					}
					return string.Empty;
				}
			}

			return responseData;
		}
		#endregion

		#endregion

		#region Frontend functions

		/// <summary>
		/// Highlights the borders of all windows with the given object id
		/// </summary>
		/// <param name="screenModuleEntity">The objects parent entity (screen module)</param>
		/// <param name="layerEntity">The layer entry</param>
		/// <param name="gridElement">The grid element</param>
		/// <param name="color">The color of the window border decorator.</param>
		/// <param name="blinking">Indicates if window is blinking or not</param>
		/// <param name="index">The index of border decorator of the grid element.</param>
		/// <returns>true in case of success; otherwise false</returns>
		public bool changeWindowBorderDecorator(VideowallScreenModuleEntity screenModuleEntity, GridLayerEntity layerEntity, GridElement gridElement, Color color, bool blinking, int index)
		{
			bool returnValue = false;
			// Example syntax disable decorator:          setwindowparam(1234,border_type=0);
			NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.InvariantInfo;

			// create new window ID
			string windowID = string.Format(numberFormatInfo, "${0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", screenModuleEntity.ID, layerEntity.ID, gridElement.ID, gridElement.X, 
				gridElement.Y, gridElement.Width, gridElement.Height, layerEntity.VideowallObjectID, layerEntity.OriginalEntityID);
			string sendstring;

			if (blinking)
			{
				// Blinking sets border_type=2 with border_c1 black and border_c2 the given colour.
				// Steady uses border_type=1 with border_c1 the colour. Colours are written as
				// decimal R.G.B; for example, red is 255.0.0. getPerspective marks the selected
				// window only by border_c1 equal to CurrentZoneColor, so a blinking border matches
				// there only if that colour is black.
				sendstring = string.Format("setwindowparam({0},border_type=2,border_c1=0.0.0,border_c2={1}.{2}.{3},border_stretch=1);",
					windowID, Convert.ToInt32(color.R), Convert.ToInt32(color.G), Convert.ToInt32(color.B));
			}
			else
			{
				sendstring = string.Format("setwindowparam({0},border_type=1,border_c1={1}.{2}.{3},border_stretch=1);",
					windowID, Convert.ToInt32(color.R), Convert.ToInt32(color.G), Convert.ToInt32(color.B));
			}
			string responseData = connectAndExecuteCommand(sendstring);

			// Success means a reply was received and it does not contain "error" in any letter
			// case.
			if (responseData != null && !responseData.ToLower().Contains("error"))
				returnValue = true;

			return returnValue;
		}

		/// <summary>
		/// Removes the borders of all windows with the given object id
		/// </summary>
		/// <param name="screenModuleEntity">The objects parent entity (screen module)</param>
		/// <param name="layerEntity">The layer entity</param>
		/// <param name="gridElement">The grid element</param>
		/// <returns>true in case of success; otherwise false</returns>
		public bool removeWindowBorderDecorator(VideowallScreenModuleEntity screenModuleEntity, GridLayerEntity layerEntity, GridElement gridElement)
		{
			bool returnValue = false;
			NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.InvariantInfo;

			// create new window ID
			string windowID = string.Format(numberFormatInfo, "${0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", screenModuleEntity.ID, layerEntity.ID, gridElement.ID, gridElement.X, 
				gridElement.Y, gridElement.Width, gridElement.Height, layerEntity.VideowallObjectID, layerEntity.OriginalEntityID);

			// send command
			string sendstring = string.Format("setwindowparam({0},border_type=0);", windowID);
			string responseData = connectAndExecuteCommand(sendstring);

			if (responseData != null && !responseData.ToLower().Contains("error"))
				returnValue = true;

			return returnValue;
		}

		/// <summary>
		/// Changes the video source of the grid element
		/// </summary>
		/// <param name="screenEntity">The objects parent entity (screen)</param>
		/// <param name="layerEntity">The layer entry</param>
		/// <param name="gridElement">The grid element</param>
		/// <returns>true in case of success; otherwise false</returns>
		public bool changeDispletSource(VideowallScreenModuleEntity screenEntity, GridLayerEntity layerEntity, GridElement gridElement)
		{
			bool returnValue = false;

			if (gridElement == null || screenEntity == null || layerEntity == null)
			{ 
				_log.Warn("[EyeVisInterface.changeDispletSource] No GridElement provided.");
                return returnValue;
		 	}

			lock (changeDispletLock)
			{
				try
				{
					// get all windows of videowall
					string listcommand = string.Format("getwindowlist({0},,alias);",screenEntity.DisplayHostName);
					string responseData = connectAndExecuteCommand(listcommand);

					// something went wrong
					if (String.IsNullOrEmpty(responseData))
						return returnValue;

					// get windods previous window with same videowall object ID
					// Example response:
					//        $123-122-2176729-264585014-166166544-26667136-15000475-21,displayWindow;
					//       |  |      |       |          |         |        |        | -> videowallobject ID.
					//       |  |      |       |          |         |        |-------> original source entity ID.
					//       |  |      |       |          |         |----------------> height.
					//       |  |      |       |          |--------------------------> width.
					//       |  |      |       |-------------------------------------> y-position.
					//       |  |      |-----------------------------------------------> x-position
					//       |  |------------------------------------------------------> grid element ID. 
					//       |---------------------------------------------------------> screenModule ID. 
					responseData = responseData.TrimEnd(';');
					string[] windowList = responseData.Split(';');
                    long substituteSourceEntityID = 0;
					string commandString = "";
					// search for grid element that should be changed
					foreach (string window in windowList)
					{
						if (window.StartsWith("$"))
						{
                            // 115343-115342-1-123-279-814344704-457378934-383231-383231,Window
							string[] temp = window.Split(',');
							if (temp.Length == 2)
							{
								temp[0] = temp[0].Trim();
								string[] windowinfo = temp[0].Split('-');
                                // The window to replace is matched by screen module ID and by
                                // exact float equality of X, Y, Width and Height parsed back from
                                // its id. Layer and grid element IDs are not compared, and only
                                // the first match is used.
                                if (windowinfo.Length == 9 && (screenEntity.ID == Convert.ToInt64(windowinfo[0].TrimStart('$'))) &&
                                    (gridElement.X == Convert.ToSingle(windowinfo[3], NumberFormatInfo.InvariantInfo)) &&
                                    (gridElement.Y == Convert.ToSingle(windowinfo[4], NumberFormatInfo.InvariantInfo)) &&
                                    (gridElement.Width == Convert.ToSingle(windowinfo[5], NumberFormatInfo.InvariantInfo)) &&
                                    (gridElement.Height == Convert.ToSingle(windowinfo[6], NumberFormatInfo.InvariantInfo)))
								{
									// Field 7 of the old window is carried into the new window id,
									// so getDisplayedPerspectiveObjectID reports the same object
									// after the swap.
									substituteSourceEntityID = Convert.ToInt64(windowinfo[7]);
                                    commandString = commandString + "(" + temp[0] + ")";


									break;
								}
							}
						}
					}

					if (String.IsNullOrEmpty(commandString))
						return returnValue;


					// convert instance share grid coordinates and size from 0-100 % of screen module into 0-100% of video wall equivalent
					float basePosX = ((float)100 / (float)screenEntity.ModuleNumberX * (float)screenEntity.ModuleIndexX);
					float basePosY = ((float)100 / (float)screenEntity.ModuleNumberY * (float)screenEntity.ModuleIndexY);
					float gridElementXTranslated = (basePosX + (float)gridElement.X / (float)screenEntity.ModuleNumberX) / 100;
					float gridElementYTranslated = (basePosY + (float)gridElement.Y / (float)screenEntity.ModuleNumberY) / 100;
					float gridElementWidthTranslated = (float)gridElement.Width / (float)screenEntity.ModuleNumberX / 100;
					float gridElementHeightTranslated = (float)gridElement.Height / (float)screenEntity.ModuleNumberY / 100;

					NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.InvariantInfo;
					string windowID = string.Format(numberFormatInfo, "${0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", screenEntity.ID, layerEntity.ID, gridElement.ID, gridElement.X, 
						gridElement.Y, gridElement.Width, gridElement.Height, substituteSourceEntityID, layerEntity.OriginalEntityID);

					// Search and check, if there was a displaytitle in the displaysourcename
					IEntity videosourceEntity = entMgrProxy.GetLocalEntity(gridElement.ID);
					string videosourceTitle = "";
					if (videosourceEntity != null)
						videosourceTitle = videosourceEntity.Name;

					if (supportRTSP)
					{
						IEntity gridElementEntity = null;
						entMgrProxy.GetEntityByID(gridElement.ID, out gridElementEntity);

							VideoSourceEntity videoSource = null;
							if (entMgrProxy.IsSubType(EntityType.VideoSource, gridElementEntity.Type))
							{
								videoSource = gridElementEntity as VideoSourceEntity;
								_log.Info("[EyeVisInterface.changeDispletSource] GridElement contains video source. Entity ID of video source: " + videoSource.ID);

								// GetRTSP URL requires Parent Installation information which is not provided in the GridElement.
								// Therefore get it from EntityMgr.
								entMgrProxy.GetEntityByID(videosourceEntity.Parent.ID, out videosourceEntity);
								videoSource.Parent = videosourceEntity;
								string RTSPUrl = getRTSPUrl(videoSource);
								if (!string.IsNullOrEmpty(RTSPUrl))
								{
									string windowString = string.Format(numberFormatInfo, "({0},url={6},,{1},{2},{3},{4},{5})",
										screenEntity.DisplayHostName, gridElementXTranslated, gridElementYTranslated, gridElementWidthTranslated, gridElementHeightTranslated, 
										windowID, RTSPUrl);
									// This is one batch: create the new window, clean the old one,
									// then set the on-screen title. connectAndExecuteCommand
									// splits it and waits after the create, so the old window is
									// removed only after the new one has been sent. The responses
									// are not checked here.
									responseData = connectAndExecuteCommand("createwindowex" + windowString + ";cleanwindow" + commandString + ";WindowOSD(" + windowID + "," + videosourceTitle + ",30,Arial,0.255.0);");

								}
							}
					}
					else
					{
						string windowString = string.Format(numberFormatInfo, "({0},{6},{1},{2},{3},{4},{5})",
							screenEntity.DisplayHostName, gridElementXTranslated, gridElementYTranslated, gridElementWidthTranslated, gridElementHeightTranslated,
							windowID, videosourceTitle);
						responseData = connectAndExecuteCommand("createwindow" + windowString + ";cleanwindow" + commandString + ";WindowOSD(" + windowID + "," + videosourceTitle + ",30,Arial,0.255.0);");
					}
					returnValue = true;
				}
				catch (Exception e)
				{
					_log.Error("[EyeVisInterface.changeDispletSource] Exception occured: " + e.Message);
					return false;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Loads a perspective to a videowall screen module.
		/// </summary>
		/// <param name="layerEntity">The layer entry (contains the perspective)</param>
		/// <param name="screenModuleEntity">The screen entry (defines layer)</param>
		/// <param name="objectID">Return parameter that contains object id for perspective.</param>
		/// <returns>Error code</returns>
		public ErrorCode loadPerspective(GridLayerEntity layerEntity, VideowallScreenModuleEntity screenModuleEntity, out int objectID)
		{
			ErrorCode result = ErrorCode.Unknown;
			objectID = -1;
			try
			{
				// sanity check
				string sendstring = "";

				if (layerEntity == null || screenModuleEntity == null)
					return result;

				// convert instance share grid coordinates(which are in 0-100% of ... screen module size) into 0-100% of video wall coordinates
				float basePosX = ((float)100 / (float)screenModuleEntity.ModuleNumberX * (float)screenModuleEntity.ModuleIndexX);
				float basePosY = ((float)100 / (float)screenModuleEntity.ModuleNumberY * (float)screenModuleEntity.ModuleIndexY);

				// One ID from NextID is used as field 7 of every window in this load and is
				// returned in objectID. Convert.ToInt32 throws if the ID exceeds int.MaxValue;
				// objectID then stays -1 and the result stays Unknown.
				long objectIDFromEntityMgr = entMgrProxy.NextID;
				objectID = Convert.ToInt32(objectIDFromEntityMgr);

				foreach (GridElement gridElement in layerEntity.GridElements)
				{
					float gridElementXTranslated = (basePosX + (float)gridElement.X / (float)screenModuleEntity.ModuleNumberX) / 100;
					float gridElementYTranslated = (basePosY + (float)gridElement.Y / (float)screenModuleEntity.ModuleNumberY) / 100;
					float gridElementWidthTranslated = (float)gridElement.Width / (float)screenModuleEntity.ModuleNumberX / 100;
					float gridElementHeightTranslated = (float)gridElement.Height / (float)screenModuleEntity.ModuleNumberY / 100;

					NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.InvariantInfo;

					string windowID = string.Format(numberFormatInfo, "${0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", screenModuleEntity.ID, layerEntity.ID, gridElement.ID, gridElement.X, 
						gridElement.Y, gridElement.Width, gridElement.Height, objectIDFromEntityMgr, layerEntity.OriginalEntityID);

					// Search and check, if there was a displaytitle in the displaysourcename
					IEntity videosourceEntity = entMgrProxy.GetLocalEntity(gridElement.ID);
					string videosourceTitle = "";
					if (videosourceEntity != null)
						videosourceTitle = videosourceEntity.Name;

					if (supportRTSP)
					{
						IEntity gridElementEntity = null;
						entMgrProxy.GetEntityByID(gridElement.ID, out gridElementEntity);

						VideoSourceEntity videoSource = null;
						if (entMgrProxy.IsSubType(EntityType.VideoSource, gridElementEntity.Type))
						{
							videoSource = gridElementEntity as VideoSourceEntity;
							_log.Info("[EyeVisInterface.loadPerspective] GridElement contains video source. Entity ID of video source: " + videoSource.ID);

							// GetRTSP URL requires Parent Installation information which is not provided in the GridElement.
							// Therefore get it from EntityMgr.
							entMgrProxy.GetEntityByID(videosourceEntity.Parent.ID, out videosourceEntity);
							videoSource.Parent = videosourceEntity;
							string RTSPUrl = getRTSPUrl(videoSource);
							if (!string.IsNullOrEmpty(RTSPUrl))
							{
								sendstring += string.Format(numberFormatInfo, "createwindowex({0},url={6},,{1},{2},{3},{4},{5});WindowOSD({5},{7},30,Arial,0.255.0);",
									screenModuleEntity.DisplayHostName, gridElementXTranslated, gridElementYTranslated, gridElementWidthTranslated, gridElementHeightTranslated, windowID, RTSPUrl, videosourceTitle);
							}
						}
					}
					else
					{
						// Without RTSP, the source name is passed as the window's source argument
						// and also as the OSD title.
						sendstring += string.Format(numberFormatInfo, "createwindow({0},{6},{1},{2},{3},{4},{5});WindowOSD({5},{6},30,Arial,0.255.0);",
							screenModuleEntity.DisplayHostName, gridElementXTranslated, gridElementYTranslated, gridElementWidthTranslated, gridElementHeightTranslated, windowID, videosourceTitle);
					}
				}

				// send command
				if (!string.IsNullOrEmpty(sendstring))
				{
					try
					{
						// The old windows are cleaned synchronously with 1 s timeouts. The new
						// ones are created on a background thread, so OK means only that the
						// thread started, not that any window was created.
						unloadPerspective(screenModuleEntity);

						Thread deleteThread = new Thread(loadPerspectiveThread);
						deleteThread.IsBackground = true;
						deleteThread.Name = "LoadPerspective";
						deleteThread.Start(sendstring);

						result = ErrorCode.OK;
					}
					catch (Exception e)
					{
						_log.Error("[EyeVisInterface.loadPerspective] Exception occured: " + e.Message);
					}
				}
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.loadPerspective] Exception occured: " + e.Message);
			}

			return result;
		}

		/// <summary>
        /// Thread used to unload the windows
		/// </summary>
		/// <param name="screen">The videowall screen</param>
		private void unLoadPerspectiveThread(object screen)
		{
			// Wrapper taking an object parameter so it can serve as a thread start.
			VideowallScreenModuleEntity screenModuleEntity = screen as VideowallScreenModuleEntity;
			unloadPerspective(screenModuleEntity);
		}

		/// <summary>
		/// Thread used to load perspective.
		/// </summary>
		/// <param name="command">The command string.</param>
		private void loadPerspectiveThread(object command)
		{
			// The whole batch goes through connectAndExecuteCommand, so the create parts are sent
			// one by one with the wait in between.
			string sendstring = command as string;

			if (!string.IsNullOrEmpty(sendstring))
			{
				connectAndExecuteCommand(sendstring);
			}
		}

		/// <summary>
		/// Gets all display videowall object of the screen module represented by the entity
		/// </summary>
		/// <param name="screenEntity">The screen entity identifying the screen</param>
		/// <param name="selectedIndex">On return selected index of displayed layer is written</param>
		/// <returns>A grid layer entity with all displayed video source at their position</returns>
		public GridLayerEntity getPerspective(VideowallScreenModuleEntity screenEntity, ref int selectedIndex)
		{
			GridLayerEntity gridLayerEntity = null;
			List<GridElement> gridElementlist = null;
			ArrayList alarmZoneList = new ArrayList();

			if (screenEntity == null)
			{
				_log.Warn("[EyeVisInterface.getPerspective] No VideowallScreenModuleEntity provided.");
				return gridLayerEntity;
			}
			
			try
			{
				// get all windows of videowall
				string listcommand = string.Format("getwindowlist({0},,alias);",screenEntity.DisplayHostName);

				string responseData = connectAndExecuteCommand(listcommand);

				// Example response:
				//        $123-122-2176729-264585014-166166544-26667136-15000475-21,displayWindow;
				//       |  |      |       |          |         |        |        | -> videowallobject ID
				//       |  |      |       |          |         |        |-------> original source entity ID
				//       |  |      |       |          |         |----------------> height
				//       |  |      |       |          |--------------------------> width
				//       |  |      |       |-------------------------------------> y-position
				//       |  |      |-----------------------------------------------> x-position
				//       |  |------------------------------------------------------> grid element ID 
				//       |---------------------------------------------------------> screenModule ID 

				// something went wrong
				if (string.IsNullOrEmpty(responseData))
					return null;

				gridElementlist = new List<GridElement>();
				long layerID = 0;
				long originalEntityID = 0;
				int videowallobjectID = 0;

				// search for grid element that should be changed
				string commandString = string.Empty;

				// remove end symbol
				responseData = responseData.TrimEnd(';');
				string[] windowList = responseData.Split(';');
				foreach (string window in windowList)
				{
					if (window.StartsWith("$"))
					{
						string[] temp = window.Split(',');
						if (temp.Length == 2)
						{
							// remove whitespaces
							temp[0] = temp[0].Trim();
							temp[0] = temp[0].TrimStart('$');
							string[] windowinfo = temp[0].Split('-');
							if (windowinfo.Length == 9 && (screenEntity.ID == Convert.ToInt64(windowinfo[0])))
							{
								GridElement newGE = new GridElement();
								newGE.ID = Convert.ToInt64(windowinfo[2]);
								// InstallationID is always the first ID returned by
								// CoreServiceHelper.GetInstallationIDs.
								newGE.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
								newGE.X = Convert.ToSingle(windowinfo[3], NumberFormatInfo.InvariantInfo);
								newGE.Y = Convert.ToSingle(windowinfo[4], NumberFormatInfo.InvariantInfo);
								newGE.Width = Convert.ToSingle(windowinfo[5], NumberFormatInfo.InvariantInfo);
								newGE.Height = Convert.ToSingle(windowinfo[6], NumberFormatInfo.InvariantInfo);

								// check, if we have such an element already -> eyevis creates sometimes a window with the same layout and different id on startup. We have to filter this out
								bool newElement = false;
								foreach (GridElement element in gridElementlist)
								{
									if (element.Equals(newGE))
									{
										newElement = true;
										break;
									}
								}

								if (!newElement)
								{
									gridElementlist.Add(newGE);
									layerID = Convert.ToInt64(windowinfo[1]);
									originalEntityID = Convert.ToInt64(windowinfo[8]);
									videowallobjectID = Convert.ToInt32(windowinfo[7]);
									commandString = commandString + string.Format("(${0})",temp[0]);
								}
							}
						}
					}
				}

				// get all border decorator ids
				if (!string.IsNullOrEmpty(commandString))
				{
					string responseDataBorderChanged = connectAndExecuteCommand("getwindowparam" + commandString + ";");
					if (!string.IsNullOrEmpty(responseDataBorderChanged))
					{
						// remove end symbol
						responseDataBorderChanged = responseDataBorderChanged.TrimEnd(';');
						string[] windowparamList = responseDataBorderChanged.Split(';');
						int elementCounter = 0;
						foreach (string windowparam in windowparamList)
						{
							// Each reply entry containing "contrast" counts as one window, and
							// elementCounter indexes gridElementlist. The reply must therefore
							// list the windows in the order they were requested.
							if (windowparam.Contains("contrast"))
							{
								// search for reponse of videowall screen module, that has a window border decorator
								if (windowparam.Contains("border_type=1") || windowparam.Contains("border_type=2"))
								{
									// standard color
									string standardColorString = string.Format("border_c1={0}.{1}.{2}", Convert.ToInt32(CurrentZoneColor.R), 
										Convert.ToInt32(CurrentZoneColor.G), Convert.ToInt32(CurrentZoneColor.B));
									
									// alarm color
									string alarmColorString = string.Format("border_c1={0}.{1}.{2}", Convert.ToInt32(AlarmZoneColor.R), 
										Convert.ToInt32(AlarmZoneColor.G), Convert.ToInt32(AlarmZoneColor.B));

									// check, if window has border decorator
									if (windowparam.Contains(standardColorString))
										// reponse is displayed selected
										selectedIndex = elementCounter;
									// check, if window has alarm mode border decorator
									if (windowparam.Contains(alarmColorString) && elementCounter < gridElementlist.Count)
									{
										GridElement gridElement = gridElementlist[elementCounter];
										// Alarm zones are always created with number 0.
										AlarmZoneGridElement alarmZone = new AlarmZoneGridElement(0, gridElement);
										_log.Info("[EyeVisInterface.getPerspective] GridElement " + gridElement.ID + " is alarm zone #" + 0);

										alarmZoneList.Add(alarmZone);
									}
								}
								elementCounter++;
							}
						}
					}
				}

				if (gridElementlist.Count > 0)
				{
					gridLayerEntity = new GridLayerEntity();
					gridLayerEntity.ID = layerID;
					gridLayerEntity.InstallationID = entMgrProxy.InstallationID;
					gridLayerEntity.OriginalEntityID = originalEntityID;
					IEntity LayerEntity = entMgrProxy.GetLocalEntity(originalEntityID);
					if (LayerEntity != null)
						gridLayerEntity.Name = LayerEntity.Name;
					gridLayerEntity.VideowallScreenModuleID = screenEntity.ID;
					gridLayerEntity.VideowallScreenModuleInstallationID = screenEntity.InstallationID;
					gridLayerEntity.VideowallObjectID = videowallobjectID;
					gridLayerEntity.GridElements = gridElementlist;
					gridLayerEntity.AlarmZoneGridElements = alarmZoneList;
				}
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.getPerspective] Exception occured: " + e.Message);
				return null;
			}

			return gridLayerEntity;
		}

		/// <summary>
		/// Unload perspective of videowall screen module
		/// </summary>
		/// <param name="screenEntity">The videowall screen instance</param>
		/// <returns>true in case of success; otherwise false</returns>
		public bool unloadPerspective(VideowallScreenModuleEntity screenEntity)
		{
			bool returnValue = false;

			if (screenEntity == null)
				return returnValue;

			try
			{
				// get all windows of videowall
				string listcommand = string.Format("getwindowlist({0},,alias);",screenEntity.DisplayHostName);
				// The list query and the cleanwindow below both use a 1 s timeout instead of 5 s.
				string responseData = connectAndExecuteCommand(listcommand, 1);

				// something went wrong
				if (!string.IsNullOrEmpty(responseData))
				{
					responseData = responseData.TrimEnd(';');
					string[] windowList = responseData.Split(';');
					string commandString = "";

					// search for grid element that should be changed
					foreach (string window in windowList)
					{
						if (window.StartsWith("$"))
						{
							// 115343-115342-1-123-279-814344704-457378934-383231-383231,Window
							string[] temp = window.Split(',');
							if (temp.Length == 2)
							{
								temp[0] = temp[0].Trim();
								string[] windowinfo = temp[0].Split('-');
								if (windowinfo.Length == 9 && (screenEntity.ID == Convert.ToInt64(windowinfo[0].TrimStart('$'))))
								{
									// Here the '$' stays in the id, so the cleanwindow arguments
									// read "($5-7-9-...)".
									commandString = commandString + "(" + temp[0] + ")";
								}
							}
						}
					}

					// found something
					if (!string.IsNullOrEmpty(commandString))
					{
						string responseCleanWindow = connectAndExecuteCommand("cleanwindow" + commandString + ";", 1);
						
						// Success requires "ok" in the reply; an empty or failed reply gives
						// false.
						if (!string.IsNullOrEmpty(responseCleanWindow) && responseCleanWindow.Contains("ok"))
							returnValue = true;
					}
				}
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.getPerspective] Exception occured: " + e.Message);
				return false;
			}

			return returnValue;
		}

		/// <summary>
		/// Gives back the video object ID of the display.
		/// </summary>
		/// <param name="screenEntity">ScreenModuleEntity that is displaying the perspective.</param>
		/// <returns>Video object id of displayed perspective.</returns>
		public int getDisplayedPerspectiveObjectID(VideowallScreenModuleEntity screenEntity)
		{
			if (screenEntity == null)
				return -1;

			try
			{
				// get all windows of videowall
				string listcommand = string.Format("getwindowlist({0},,alias);",screenEntity.DisplayHostName);
				string responseData = connectAndExecuteCommand(listcommand);

				// something went wrong
				if (!string.IsNullOrEmpty(responseData))
				{
					// search for grid element that should be changed
					responseData = responseData.TrimEnd(';');
					string[] windowList = responseData.Split(';');
					foreach (string window in windowList)
					{
						if (window.StartsWith("$"))
						{
							// 115343-115342-1-123-279-814344704-457378934-383231-383231,Window
							string[] temp = window.Split(',');
							if (temp.Length == 2)
							{
								temp[0] = temp[0].Trim();
								temp[0] = temp[0].TrimStart('$');
								string[] windowinfo = temp[0].Split('-');
								if (windowinfo.Length == 9 && (screenEntity.ID == Convert.ToInt64(windowinfo[0])))
								{
									// Returns field 7 of the first window of this module. -1 means
									// no entity, no reply, no matching window or a parse error.
									return Convert.ToInt32(windowinfo[7]);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				_log.Error("[EyeVisInterface.getDisplayedPerspectiveObjectID] Exception occured: " + e.Message);
				return -1;
			}

			return -1;
		}
		#endregion
		//===========================================================================================
		// Event thread functions
		//===========================================================================================
		#region functions of eventThread

		/// <summary>
		/// controls the eyevis event thread 
		/// </summary>
		private static void eyevisEventThreadFunction()
		{
			try
			{
				while (true)
				{

					// The table lock is held for a whole pass, including all network calls, so
					// GetInstance's Add waits until the pass ends. Event handlers also run on this
					// thread inside the lock.
					lock (HashTableLock)
					{
						foreach (EyeVisInterface eyevisInterface in eyevisInterfaces.Values)
						{
							if (eyevisInterface.initialized)
							{
								try
								{
									foreach (VideowallScreenModuleEntity wallname in eyevisInterface.wallNames)
									{
										string responseData = eyevisInterface.connectAndExecuteEventThreadCommand("getwindowlist(" + wallname.DisplayHostName + ",,alias);");
										if (!String.IsNullOrEmpty(responseData))
										{
											// remove end symbol
											responseData = responseData.TrimEnd(';');
											string[] windowList = responseData.Split(';');
											ArrayList videowallObjectIDList = new ArrayList();
											// search for all objects on videowall
											foreach (string window in windowList)
											{
												if (window.StartsWith("$"))
												{
													string[] temp = window.Split(',');
													if (temp.Length == 2)
													{
														temp[0] = temp[0].Trim();
														temp[0] = temp[0].TrimStart('$');
														string[] windowinfo = temp[0].Split('-');
														if (windowinfo.Length == 9 && wallname.ID == Convert.ToInt64(windowinfo[0]))
														{
															long layerID = Convert.ToInt64(windowinfo[1]);
															bool alreadyIn = false;
															// Windows with layer ID 0 are ignored. The list
															// keeps distinct layer IDs in the order first seen,
															// and each produces one GridLayerEntity below.
															if (layerID != 0)
															{
																foreach (long id in videowallObjectIDList)
																	if (id == layerID)
																	{ alreadyIn = true; break; }

																if (!alreadyIn)
																	videowallObjectIDList.Add(layerID);
															}
														}
													}
												}
											}
											// for every video object create a grid layer instance and send it if content has changed
											foreach (long videowallobjectentityID in videowallObjectIDList)
											{
												List<GridElement> gridElementlist = new List<GridElement>();
												ArrayList templist = new ArrayList();
												long layerID = 0;
												int videowallobjectID = 0;
												long substituteSourceEntityID = 0;

												// get ID of border decorator changed windows
												string commandString = string.Empty;

												// search for grid element that should be changed
												foreach (string window in windowList)
												{
													if (window.StartsWith("$"))
													{
														string[] temp = window.Split(',');
														if (temp.Length == 2)
														{
															temp[0] = temp[0].Trim();
															temp[0] = temp[0].TrimStart('$');
															string[] windowinfo = temp[0].Split('-');
															if (windowinfo.Length == 9 && (wallname.ID == Convert.ToInt64(windowinfo[0])) && (videowallobjectentityID == Convert.ToInt64(windowinfo[1])))
															{

																GridElement newGE = new GridElement();
																newGE.ID = Convert.ToInt64(windowinfo[2]);
																newGE.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
																newGE.X = Convert.ToSingle(windowinfo[3], NumberFormatInfo.InvariantInfo);
																newGE.Y = Convert.ToSingle(windowinfo[4], NumberFormatInfo.InvariantInfo);
																newGE.Width = Convert.ToSingle(windowinfo[5], NumberFormatInfo.InvariantInfo);
																newGE.Height = Convert.ToSingle(windowinfo[6], NumberFormatInfo.InvariantInfo);

																// check, if we have such an element already -> eyevis creates sometimes a window with the same layout and different id on startup. We have to filter this out
																bool newElement = false;
																foreach (GridElement element in gridElementlist)
																{
																	if (element.Equals(newGE))
																	{
																		newElement = true;
																		break;
																	}
																}

																if (!newElement)
																{
																	gridElementlist.Add(newGE);
																	layerID = Convert.ToInt64(windowinfo[1]);
																	substituteSourceEntityID = Convert.ToInt64(windowinfo[8]);
																	videowallobjectID = Convert.ToInt32(windowinfo[7]);
																	commandString = commandString + string.Format("(${0})",temp[0]);
																}
															}
														}
													}
												}

												// get all border decorator ids
												if (!string.IsNullOrEmpty(commandString))
												{
													string responseDataBorderChanged = eyevisInterface.connectAndExecuteEventThreadCommand("getwindowparam" + commandString + ";");
													if (!string.IsNullOrEmpty(responseDataBorderChanged) || responseDataBorderChanged.Contains("ok"))
													{
														// remove end symbol
														responseDataBorderChanged = responseDataBorderChanged.TrimEnd(';');
														string[] windowparamList = responseDataBorderChanged.Split(';');
														int elementCounter = 0;
														foreach (string windowparam in windowparamList)
														{
															if (windowparam.Contains("contrast"))
															{
																// search for reponse of videowall screen module, that has a window border decorator
																if (windowparam.Contains("border_type=1") || windowparam.Contains("border_type=2"))
																{
																	// alarm color
																	string alarmColorString = string.Format("border_c1={0}.{1}.{2}", Convert.ToInt32(AlarmZoneColor.R), 
																		Convert.ToInt32(AlarmZoneColor.G), Convert.ToInt32(AlarmZoneColor.B));
																	
																	// check, if window has alarm mode border decorator
																	if (windowparam.Contains(alarmColorString) && elementCounter < gridElementlist.Count)
																	{
																		GridElement gridElement = gridElementlist[elementCounter];
																		AlarmZoneGridElement alarmZone = new AlarmZoneGridElement(0, gridElement);
																		_log.Info("[EyeVisInterface.eyevisEventThreadFunction] GridElement " + gridElement.ID + " is alarm zone #" + 0);

																		templist.Add(alarmZone);
																	}
																}
																elementCounter++;
															}
														}
													}
												}
												if (gridElementlist.Count > 0)
												{
													// send OnScreenModuleSharingHandler if subscriber is available
													ICEntityMgrProxy entMgrProxy = CoreServiceHelper.GetIConfigEntityMgrProxy();
													GridLayerEntity newGridLayerEntity = new GridLayerEntity();
													IEntity LayerEntity = entMgrProxy.GetLocalEntity(substituteSourceEntityID);
													if (LayerEntity != null)
														newGridLayerEntity.Name = LayerEntity.Name;
													newGridLayerEntity.OriginalEntityID = substituteSourceEntityID;
													newGridLayerEntity.InstallationID = entMgrProxy.InstallationID;
													newGridLayerEntity.ID = layerID;
													// Installation IDs come from the first entry of
													// CoreServiceHelper.GetInstallationIDs, not from the
													// wall entity.
													newGridLayerEntity.VideowallScreenModuleInstallationID = CoreServiceHelper.GetInstallationIDs()[0];
													newGridLayerEntity.VideowallScreenModuleID = wallname.ID;
													newGridLayerEntity.VideowallObjectID = videowallobjectID;
													newGridLayerEntity.GridElements = gridElementlist;
													newGridLayerEntity.AlarmZoneGridElements = templist;

													// This is raised on every pass for each layer that
													// has windows. No comparison with the previous pass
													// is made here, so subscribers receive the same
													// content every cycle while it is unchanged.
													if (eyevisInterface.OnVideowallScreenContentChanged != null)
														eyevisInterface.OnVideowallScreenContentChanged(newGridLayerEntity);
												}
											}
										}
									}
								}
								catch (Exception e)
								{
									// A failure with one instance is logged and the loop continues
									// with the next. Only the outer catch ends the thread.
									if (exiting)
										return;

									_log.Error("Error in eyevisEventThreadFunction: ", e);
								}
							}
						}
					}

					if (exiting)
						return;

					// The poll interval is one second plus the time of all queries, each at least
					// 500 ms.
					Thread.Sleep(1000);
				}
			}
			catch (Exception e)
			{
				if (exiting)
					return;

				_log.Error("eyevisEventThreadFunction ended unsuspected.", e);
			}
		}
		#endregion
	}
}
