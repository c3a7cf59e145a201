namespace SolneDor.IVS.SolneDorDisplayAgentInterface
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using log4net;

	using SolneDor.IVS.Globals;
	using SolneDor.IVS.VideoWallInterface;

	/// <summary>
	/// Talks to the SolneDor display agent, the client that shows grid layers on a wall in display
	/// agent mode. One instance per agent (the module's HostIP and Port); the agent keeps one layer
	/// per screen module. Each command is one text line on a new TCP connection and the agent
	/// answers with one line, "OK [data]" or "ERR text":
	///   HELLO                       -> OK
	///   LOAD module layer           -> OK objectID   (shows the layer; the agent assigns its ID)
	///   SHOW module layer           -> OK            (the layer shown gets these tiles and borders)
	///   GET module                  -> OK layer | OK (nothing shown)
	/// where layer is "objectID layerID originalEntityID installationID name tile..." (the name
	/// URL-escaped) and tile is "entityID,installationID,x,y,width,height,selected,blinking,zone"
	/// (geometry in percent of the module, selected and blinking 0 or 1, zone -1 for none).
	/// A module of another videowall type has no agent: the agent is told nothing about it.
	/// </summary>
	public class SolneDorDisplayAgentInterface
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "SolneDorDisplayAgentInterface";

		/// <summary>
		/// Agents by "HostIP:Port"; access is guarded by HashTableLock.
		/// </summary>
		private static Hashtable agentInterfaces = new Hashtable();
		private static object HashTableLock = new object();
		private static Thread agentEventThread;
		private static bool exiting = false;

		/// <summary>
		/// The instance for modules of other videowall types, which have no agent.
		/// </summary>
		private static SolneDorDisplayAgentInterface noAgent = new SolneDorDisplayAgentInterface();

		private const int timeout = 5000;

		public event VideoWallInterface.PerspectiveSharedHandler OnVideowallScreenContentChanged;

		public List<VideowallScreenModuleEntity> wallNames = new List<VideowallScreenModuleEntity>();

		private string host;
		private int port;

		/// <summary>
		/// The last GET answer per module ID, so the event thread reports only changes.
		/// </summary>
		private Dictionary<long, string> shownLayers = new Dictionary<long, string>();

		private SolneDorDisplayAgentInterface()
		{
		}

		protected string getName()
		{
			return _class;
		}

		public static void MyDispose()
		{
			lock (HashTableLock)
			{
				exiting = true;
				foreach (SolneDorDisplayAgentInterface agent in agentInterfaces.Values)
				{
					agent.OnVideowallScreenContentChanged = null;
				}
				agentInterfaces.Clear();
			}
		}

		/// <summary>
		/// Returns the instance for the module's agent, which answers HELLO before it is kept, or
		/// null when the agent does not answer. A module of another videowall type gets the instance
		/// without an agent.
		/// </summary>
		public static SolneDorDisplayAgentInterface GetInstance(VideowallScreenModuleEntity screenModuleEntity)
		{
			if (screenModuleEntity == null)
			{
				_log.Warn("[SolneDorDisplayAgentInterface.GetInstance] No VideowallScreenModuleEntity provided.");
				return null;
			}
			if (screenModuleEntity.MyVideowallType != VideowallType.SolneDorDisplayAgent)
			{
				return noAgent;
			}
			string key = screenModuleEntity.HostIP + ":" + screenModuleEntity.Port;
			lock (HashTableLock)
			{
				SolneDorDisplayAgentInterface agent = agentInterfaces[key] as SolneDorDisplayAgentInterface;
				if (agent == null)
				{
					agent = new SolneDorDisplayAgentInterface();
					agent.host = screenModuleEntity.HostIP;
					agent.port = screenModuleEntity.Port;
					if (agent.execute("HELLO") == null)
					{
						_log.Error("[SolneDorDisplayAgentInterface.GetInstance] The display agent at " + key + " does not answer.");
						return null;
					}
					agentInterfaces.Add(key, agent);
				}
				if (!agent.wallNames.Contains(screenModuleEntity))
				{
					agent.wallNames.Add(screenModuleEntity);
				}
				exiting = false;
				if (agentEventThread == null || !agentEventThread.IsAlive)
				{
					agentEventThread = new Thread(agentEventThreadFunction);
					agentEventThread.IsBackground = true;
					agentEventThread.Start();
				}
				return agent;
			}
		}

		/// <summary>
		/// Shows the layer on the module. objectID is the ID the agent gives the shown layer, -1 on
		/// failure.
		/// </summary>
		public ErrorCode loadPerspective(GridLayerEntity layerEntity, VideowallScreenModuleEntity screenModuleEntity, out int objectID)
		{
			objectID = -1;
			if (layerEntity == null || screenModuleEntity == null || host == null)
			{
				return ErrorCode.Unknown;
			}
			string answer = execute("LOAD " + screenModuleEntity.ID + " " + formatLayer(layerEntity));
			if (answer == null || !int.TryParse(answer, out objectID))
			{
				objectID = -1;
				return ErrorCode.Unknown;
			}
			return ErrorCode.OK;
		}

		/// <summary>
		/// The layer the module shows, with selectedIndex set to its selected tile; null when it
		/// shows none or the agent does not answer.
		/// </summary>
		public GridLayerEntity getPerspective(VideowallScreenModuleEntity screenModuleEntity, ref int selectedIndex)
		{
			if (screenModuleEntity == null || host == null)
			{
				return null;
			}
			return parseLayer(execute("GET " + screenModuleEntity.ID), screenModuleEntity, ref selectedIndex);
		}

		public int getDisplayedPerspectiveObjectID(VideowallScreenModuleEntity screenModuleEntity)
		{
			int selectedIndex = -1;
			GridLayerEntity layer = getPerspective(screenModuleEntity, ref selectedIndex);
			return layer == null ? -1 : layer.VideowallObjectID;
		}

		/// <summary>
		/// Tells the agent the tiles and borders of the layer its module shows. True when the agent
		/// took them, and for a module without an agent.
		/// </summary>
		public bool changeDisplayedGridLayer(VideowallScreenModuleEntity screenModuleEntity, GridLayerEntity layerEntity)
		{
			if (host == null)
			{
				return true;
			}
			if (screenModuleEntity == null || layerEntity == null)
			{
				return false;
			}
			return execute("SHOW " + screenModuleEntity.ID + " " + formatLayer(layerEntity)) != null;
		}

		/// <summary>
		/// Sends one command; returns the data after "OK" ("" for none), or null when the agent
		/// answers an error or cannot be reached.
		/// </summary>
		private string execute(string command)
		{
			try
			{
				using (TcpClient tcpClient = new TcpClient())
				{
					IAsyncResult connect = tcpClient.BeginConnect(host, port, null, null);
					if (!connect.AsyncWaitHandle.WaitOne(timeout))
					{
						_log.Error("[SolneDorDisplayAgentInterface.execute] No connection to " + host + ":" + port);
						return null;
					}
					tcpClient.EndConnect(connect);
					tcpClient.SendTimeout = timeout;
					tcpClient.ReceiveTimeout = timeout;
					NetworkStream stream = tcpClient.GetStream();
					StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
					writer.Write(command + "\n");
					writer.Flush();
					string answer = new StreamReader(stream, Encoding.UTF8).ReadLine();
					if (answer == null || !(answer == "OK" || answer.StartsWith("OK ")))
					{
						_log.Error("[SolneDorDisplayAgentInterface.execute] " + command.Split(' ')[0] + " answered: " + answer);
						return null;
					}
					return answer.Length > 3 ? answer.Substring(3) : "";
				}
			}
			catch (Exception e)
			{
				_log.Error("[SolneDorDisplayAgentInterface.execute] Exception occured: " + e.Message);
				return null;
			}
		}

		private static string formatLayer(GridLayerEntity layerEntity)
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}", layerEntity.VideowallObjectID, layerEntity.ID,
				layerEntity.OriginalEntityID, layerEntity.InstallationID, Uri.EscapeDataString(layerEntity.Name ?? ""));
			foreach (GridElement gridElement in layerEntity.GridElements)
			{
				int zone = -1;
				foreach (AlarmZoneGridElement alarmZone in layerEntity.AlarmZoneGridElements)
				{
					if (alarmZone.GridElement == gridElement)
					{
						zone = alarmZone.AlarmZoneIndex;
					}
				}
				text.AppendFormat(CultureInfo.InvariantCulture, " {0},{1},{2:R},{3:R},{4:R},{5:R},{6},{7},{8}", gridElement.ID, gridElement.InstallationID,
					gridElement.X, gridElement.Y, gridElement.Width, gridElement.Height, gridElement.SelectedBorder ? 1 : 0,
					gridElement.AlarmBorderBlinking ? 1 : 0, zone);
			}
			return text.ToString();
		}

		private static GridLayerEntity parseLayer(string text, VideowallScreenModuleEntity screenModuleEntity, ref int selectedIndex)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			try
			{
				string[] parts = text.Split(' ');
				GridLayerEntity layer = new GridLayerEntity();
				layer.VideowallObjectID = int.Parse(parts[0], CultureInfo.InvariantCulture);
				layer.ID = long.Parse(parts[1], CultureInfo.InvariantCulture);
				layer.OriginalEntityID = long.Parse(parts[2], CultureInfo.InvariantCulture);
				layer.InstallationID = new Guid(parts[3]);
				layer.Name = Uri.UnescapeDataString(parts[4]);
				layer.VideowallScreenModuleID = screenModuleEntity.ID;
				layer.VideowallScreenModuleInstallationID = screenModuleEntity.InstallationID;
				for (int i = 5; i < parts.Length; i++)
				{
					string[] tile = parts[i].Split(',');
					GridElement gridElement = new GridElement(new Guid(tile[1]), long.Parse(tile[0], CultureInfo.InvariantCulture),
						float.Parse(tile[2], CultureInfo.InvariantCulture), float.Parse(tile[3], CultureInfo.InvariantCulture),
						float.Parse(tile[4], CultureInfo.InvariantCulture), float.Parse(tile[5], CultureInfo.InvariantCulture));
					gridElement.SelectedBorder = tile[6] == "1";
					gridElement.AlarmBorderBlinking = tile[7] == "1";
					int zone = int.Parse(tile[8], CultureInfo.InvariantCulture);
					if (zone != -1)
					{
						layer.AlarmZoneGridElements.Add(new AlarmZoneGridElement(zone, gridElement));
					}
					if (gridElement.SelectedBorder)
					{
						selectedIndex = layer.GridElements.Count;
					}
					layer.GridElements.Add(gridElement);
				}
				return layer;
			}
			catch (Exception e)
			{
				_log.Error("[SolneDorDisplayAgentInterface.parseLayer] Invalid layer '" + text + "': " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Asks every agent once a second for the layers of its modules and reports those that
		/// changed since the last pass, including the first layer seen.
		/// </summary>
		private static void agentEventThreadFunction()
		{
			while (true)
			{
				// The modules are taken under the lock, since GetInstance adds to them.
				List<KeyValuePair<SolneDorDisplayAgentInterface, VideowallScreenModuleEntity>> modules = new List<KeyValuePair<SolneDorDisplayAgentInterface, VideowallScreenModuleEntity>>();
				lock (HashTableLock)
				{
					if (exiting)
					{
						return;
					}
					foreach (SolneDorDisplayAgentInterface agent in agentInterfaces.Values)
					{
						foreach (VideowallScreenModuleEntity module in agent.wallNames)
						{
							modules.Add(new KeyValuePair<SolneDorDisplayAgentInterface, VideowallScreenModuleEntity>(agent, module));
						}
					}
				}
				foreach (KeyValuePair<SolneDorDisplayAgentInterface, VideowallScreenModuleEntity> entry in modules)
				{
					SolneDorDisplayAgentInterface agent = entry.Key;
					VideowallScreenModuleEntity module = entry.Value;
					string answer = agent.execute("GET " + module.ID);
					string shown;
					if (answer == null || (agent.shownLayers.TryGetValue(module.ID, out shown) && shown == answer))
					{
						continue;
					}
					agent.shownLayers[module.ID] = answer;
					int selectedIndex = -1;
					GridLayerEntity layer = parseLayer(answer, module, ref selectedIndex);
					try
					{
						if (layer != null && agent.OnVideowallScreenContentChanged != null)
						{
							agent.OnVideowallScreenContentChanged(layer);
						}
					}
					catch (Exception e)
					{
						_log.Error("Error in agentEventThreadFunction: ", e);
					}
				}
				Thread.Sleep(1000);
			}
		}
	}
}
