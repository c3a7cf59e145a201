/*
 * Collects diagnostic text about the host and the running process and hands it, line by line, to
 * delegates supplied by the caller. LogSystemEnvironment writes a one-off environment report
 * straight to its delegate. StartStatusLogging stores its delegate in a shared field and starts
 * background threads that create SystemStatusLogger instances. Each instance samples performance
 * counters on a timer and raises OnLog, which onLog wraps in header and footer lines, together
 * with the output of registered information providers, before passing it to the stored delegate.
 * Loggers remove themselves from the shared list through OnDisposed.
 */
namespace SolneDor.IVS.Globals
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;

    using static SolneDor.IVS.Globals.Configuration;

    using log4net;
    using log4net.Config;
    using log4net.Core;
    using log4net.Repository.Hierarchy;

    using Environment = System.Environment;

    public static class Logging
    {
        /// <summary>
        /// Shared target for every status logger's output; StartStatusLogging sets it and onLog
        /// reads it, so status blocks produced while it is null are dropped.
        /// </summary>
        private static Action<object> _logAction;
        /// <summary>
        /// Keeps a reference to every live SystemStatusLogger, and thus to its timer; an entry is
        /// removed when that logger raises OnDisposed.
        /// </summary>
        private static readonly List<SystemStatusLogger> _statusLoggers = new List<SystemStatusLogger>();
        /// <summary>
        /// Providers are called anew on each status log, and their lines come before the measured
        /// values.
        /// </summary>
        private static readonly List<Func<IEnumerable<string>>> _additionalInforamtion = new List<Func<IEnumerable<string>>>();

        /// <summary>
        /// Log information about the environment that SolneDor is running in. 
        /// </summary>
        public static void LogSystemEnvironment(Action<object> logger)
        {
            DateTime buildDate;
            // The assembly that declares Logging; its version and build date head the report.
            Assembly solnedorAssembly = MethodInfo.GetCurrentMethod().DeclaringType.Assembly;

            if (Utilities.TryGetBuildDate(solnedorAssembly, out buildDate))
                logger("SolneDor " + Utilities.VersionAsString + " [ " + buildDate.ToShortDateString() + " ]");
            else
                logger("SolneDor " + Utilities.VersionAsString);

            // Environment.TickCount counts milliseconds since system start, so this prints the
            // machine's uptime as a TimeSpan.
            logger("Uptime       : " + new TimeSpan(0, 0, 0, 0, Environment.TickCount));
            logger("OS Version   : " + Environment.OSVersion);
            logger("Current Date : " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
            logger("");
            logger("Environment Variables : ");

            IDictionary environmentVariables = System.Environment.GetEnvironmentVariables();
            foreach (DictionaryEntry env in environmentVariables)
                logger(string.Format("  {0} = {1}", env.Key, env.Value));
            
            logger("");
            logger("Screen Environment : ");

            // Each screen is read inside its own try block, so a failing display logs a message
            // and the remaining screens are still listed.
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                try
                {
                    logger("  " + screen.DeviceName + (screen.Primary ? ", primary screen" : ""));
                    logger("  " + screen.Bounds);
                    logger("  " + screen.WorkingArea);
                }
                catch (Exception ex)
                {
                    logger("   Cannot get information about screen: " + ex.Message);
                }
            }

            logger("");
            logger("Available IP Adresses for " + System.Environment.MachineName + " :");
            List<string> ipAdresses = new List<string>();
            List<string> macAdresses = new List<string>();
            foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastInfo in netInterface.GetIPProperties().UnicastAddresses)
                {
                    if (!String.Equals(unicastInfo.Address.ToString(), "127.0.0.1", StringComparison.Ordinal))
                    {
                        if (unicastInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                            ipAdresses.Add(unicastInfo.Address + " (" + unicastInfo.IPv4Mask + ")");
                        else
                            macAdresses.Add(unicastInfo.Address.ToString());
                    }
                }
            }
            // Both lists are sorted as text before output, and the non-IPv4 list is printed first.
            ipAdresses.Sort();
            macAdresses.Sort();
            foreach (string macAdress in macAdresses)
                logger("  " + macAdress);
            foreach (string ipAdress in ipAdresses)
                logger("  " + ipAdress);
            logger("");
        }

        /// <summary>
        /// Handler for OnDisposed: it detaches both handlers and drops the logger from the list, so
        /// a disposed logger is neither called nor kept referenced by Logging.
        /// </summary>
        private static void onStatusLoggerDisposed(object sender, EventArgs args)
        {
            if (sender is SystemStatusLogger)
            {
                SystemStatusLogger systemStatusLogger = (SystemStatusLogger)sender;
                systemStatusLogger.OnLog -= onLog;
                systemStatusLogger.OnDisposed -= onStatusLoggerDisposed;
                _statusLoggers.Remove(systemStatusLogger);
            }
        }

        /// <summary>
        /// Writes one batch of measured lines as a block: a blank line, the header, each registered
        /// provider's lines in registration order, the measured lines, the footer and a final blank
        /// line.
        /// </summary>
        private static void onLog(IEnumerable<string> lines)
        {
            if (_logAction != null)
            {
                _logAction(string.Empty);
                _logAction(" +++ System Status Log +++ ");
                foreach (var action in _additionalInforamtion)
                    foreach (var logline in action())
                        _logAction(logline);
                foreach (string line in lines)
                    _logAction(line);
                _logAction(" +++ End of System Status Log +++ ");
                _logAction(string.Empty);
            }
        }

        /// <summary>
        /// Providers are only ever appended, and each one is invoked from the timer callback on
        /// every later status log.
        /// </summary>
        public static void RegisterLogInformation(Func<IEnumerable<string>> information)
        {
            _additionalInforamtion.Add(information);
        }

        public static void OneTimeStatusLog()
        {
            // The logger is created on a background thread, so counter setup in its constructor
            // does not block the caller and the thread does not keep the process alive; the thread
            // ends once StartOneTimeLog returns, and the timer carries on.
            new Thread(() =>
            {
                SystemStatusLogger systemStatusLogger = new SystemStatusLogger();
                _statusLoggers.Add(systemStatusLogger);
                systemStatusLogger.OnLog += onLog;
                systemStatusLogger.OnDisposed += onStatusLoggerDisposed;
                systemStatusLogger.StartOneTimeLog();
            })
            {
                IsBackground = true
            }.Start();
        }

        public static void StartStatusLogging(Action<object> logAction, int interval)
        {
            StartStatusLogging(logAction, interval, "");
        }

        public static void StartStatusLogging(Action<object> logAction, int interval, string prefix)
        {
            // Overwrites the shared delegate, so from now on every existing logger, cyclic or
            // one-time, writes to the newest target.
            _logAction = logAction;
            new Thread(() =>
                {
                    SystemStatusLogger systemStatusLogger = new SystemStatusLogger(prefix);
                    _statusLoggers.Add(systemStatusLogger);
                    systemStatusLogger.OnLog += onLog;
                    systemStatusLogger.OnDisposed += onStatusLoggerDisposed;
                    systemStatusLogger.StartCyclicLog(interval);
                    // A one-time log follows right away, so a status block appears soon after
                    // start instead of only after the first full interval.
                    OneTimeStatusLog();
                }) 
                { 
                    IsBackground = true 
                }.Start();
        }

        /// <summary>
        /// Returns the logger named SolneDor.SystemLog and forces its level to Debug in the log4net
        /// hierarchy. If the repository is not a Hierarchy or the call fails, a warning is logged
        /// and the logger is returned at its configured level.
        /// </summary>
        public static ILog GetDefaultSystemLogger()
        {
            ILog logger = LogManager.GetLogger("SolneDor.SystemLog");
            try
            {
                ((Hierarchy)LogManager.GetRepository()).GetLogger("SolneDor.SystemLog", ((Hierarchy)LogManager.GetRepository()).LoggerFactory).Level = Level.Debug;
            }
            catch (Exception e)
            {
                logger.WarnFormat("[SystemStatusLogger.GetDefaultSystemLogger] Exception setting log level: {0}", e.Message);
            }
            return logger;
        }

        /// <summary>
        /// A two-phase sampler driven by one single-shot timer. In the sleep phase it waits and
        /// then primes all counters (startMeasure); one second later, in the measure phase, it
        /// reads them again (log) and raises OnLog. Rate counters such as processor time need two
        /// samples, because their first NextValue returns 0.
        /// </summary>
        private class SystemStatusLogger : IDisposable
        {
            #region Constants

            /// <summary>
            /// These are the values of _state; the timer callback switches between them on each
            /// firing.
            /// </summary>
            private const byte STATE_SLEEP = 0;
            private const byte STATE_MEASURE = 1;
            /// <summary>
            /// Milliseconds between priming the counters and reading them, which is the window over
            /// which the rates are computed.
            /// </summary>
            private const int INTERVAL_MEASURE = 1000;

            #region PerformanceCounter
            private const string PC_CATEGORY_PROCESS = "Process";
            private const string PC_CATEGORY_PROCESSOR = "Processor";
            private const string PC_CATEGORY_NETWORK = "Network Interface";

            private const string PC_COUNTER_PROCESSORTIME = "% Processor Time";
            private const string PC_COUNTER_BANDWIDTH = "Current Bandwidth";
            private const string PC_COUNTER_RECEIVED = "Bytes Received/sec";
            private const string PC_COUNTER_SENT = "Bytes Sent/sec";
            #endregion

            private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            #endregion

            private readonly Timer _timer;

            /// <summary>
            /// Sleep time in milliseconds between a log and the next priming; it is -1 for a
            /// one-time log, which keeps the timer disabled.
            /// </summary>
            private int _interval;
            private bool _isSingularLog;
            private byte _state;
            private string _anyAdditionalInformationAsPrefix = "";


            private List<PerformanceCounter> _processorCounters;
            /// <summary>
            /// Counters are kept in triples per network instance: Current Bandwidth, Bytes
            /// Received/sec, Bytes Sent/sec. log() relies on this order, and every removal goes by
            /// instance name, so a triple is removed whole.
            /// </summary>
            private List<PerformanceCounter> _networkCounters;
            private PerformanceCounter _processLoad;

            // network interfaces with less than 1 MBit bandwidth are not monitored
            List<string> lowBandwidthNetworkInterfaces = new List<string>();


            internal SystemStatusLogger()
                : this("")
            {
            }

            /// <summary>
            /// Failures during counter setup are logged rather than thrown, so the logger is still
            /// built.
            /// </summary>
            internal SystemStatusLogger(string prefix)
            {
                _anyAdditionalInformationAsPrefix = prefix;
                _timer = new Timer(onTimerCallback);

                if (Conf.IsAnywhereClient)
                {
                    _log.Warn("[SystemStatusLogger.ctor] System Status Log in Anywhere " +
                              "client has reduced functionality");
                }
                try
                {
                    initPerformanceCounters();
                }
                catch (Exception e)
                {
                    _log.Error("[SystemStatusLogger.ctor] Exception in initPerformanceCounters():", e);
                }

                _log.Debug("[SystemStatusLogger.ctor] SystemStatusLogger created");
            }

            internal event Action<IEnumerable<string>> OnLog;

            internal event EventHandler OnDisposed;

            public void Dispose()
            {
                if (_timer != null)
                    _timer.Dispose();

                disposePerformanceCounters();

                if (OnDisposed != null)
                    OnDisposed(this, EventArgs.Empty);
            }

            /// <summary>
            /// Primes the counters now and arms the timer for 500 ms in the measure phase. The
            /// single callback then logs over a half-second sample window and, because
            /// _isSingularLog is set, disposes the logger.
            /// </summary>
            internal void StartOneTimeLog()
            {
                try
                {
                    startMeasure();
                }
                catch (Exception e)
                {
                    _log.Error("[SystemStatusLogger.StartOneTimeLog] Exception in startMeasure():", e);
                }
                _state = STATE_MEASURE;
                _isSingularLog = true;
                _interval = -1;
                _timer.Change(500, -1);
            }

            /// <summary>
            /// Starts in the sleep phase with the interval minus the 1000 ms measure window, so one
            /// full cycle takes the whole interval: with 60000, the timer sleeps 59000 ms, primes
            /// the counters, and logs 1000 ms later.
            /// </summary>
            internal void StartCyclicLog(int interval)
            {
                _state = STATE_SLEEP;
                _isSingularLog = false;
                _interval = interval - INTERVAL_MEASURE;
                _timer.Change(_interval, -1);
            }

            /// <summary>
            /// Each branch calls Change with period -1 after its work, so the next firing is
            /// scheduled only once the current one has finished, and callbacks do not overlap.
            /// </summary>
            private void onTimerCallback(object state)
            {
                if (_state == STATE_MEASURE)
                {
                    try
                    {
                        log();
                    }
                    catch (Exception e)
                    {
                        _log.Error("[SystemStatusLogger.onTimerCallback] Exception in log():", e);
                    }
                    _timer.Change(_interval, -1);
                    _state = STATE_SLEEP;
                }
                else if (_state == STATE_SLEEP)
                {
                    try
                    {
                        startMeasure();
                    }
                    catch (Exception e)
                    {
                        _log.Error("[SystemStatusLogger.onTimerCallback] Exception in startMeasure():", e);
                    }
                    _timer.Change(INTERVAL_MEASURE, -1);
                    _state = STATE_MEASURE;
                }

                // For a one-time log this runs after the measure branch, whose Change(-1) left the
                // timer off; the timer is stopped and the logger disposed, which removes it from
                // Logging.
                if (_isSingularLog)
                {
                    _timer.Change(-1, -1);
                    Dispose();
                }
            }

            private void disposePerformanceCounters()
            {
                if (_processLoad != null)
                    _processLoad.Dispose();

                _processorCounters.ForEach(pc => pc.Dispose());
                _processorCounters.Clear();
                _networkCounters.ForEach(pc => pc.Dispose());
                _networkCounters.Clear();
            }

            private void initPerformanceCounters()
            {
                _processorCounters = new List<PerformanceCounter>();
                _networkCounters = new List<PerformanceCounter>();

                // Index 0 is the _Total instance, and indices 1 to ProcessorCount are the single
                // cores named "0", "1" and so on; log() reads them by these positions.
                if (PerformanceCounterCategory.Exists(PC_CATEGORY_PROCESSOR))
                {
                    // load of all processor or cores
                    _processorCounters.Add(new PerformanceCounter(PC_CATEGORY_PROCESSOR, PC_COUNTER_PROCESSORTIME, "_Total", true));

                    // load for each processor or core
                    for (int i = 0; i < System.Environment.ProcessorCount; i++)
                        _processorCounters.Add(new PerformanceCounter(PC_CATEGORY_PROCESSOR, PC_COUNTER_PROCESSORTIME, i+"", true));
                }
                else
                {
                    _log.Warn("[SystemStatusLogger.initPerformanceCounters] PerformanceCounterCategory does not exist: " + PC_CATEGORY_PROCESSOR);
                }

                if (PerformanceCounterCategory.Exists(PC_CATEGORY_NETWORK))
                {
                    var category = new PerformanceCounterCategory(PC_CATEGORY_NETWORK);

                    // network load and throughput
                    foreach (string instance in category.GetInstanceNames())
                    {
                        // Each instance's Current Bandwidth, in bits per second, is read once. At
                        // or below 1048576 only the name is noted and no counters are kept;
                        // otherwise the bandwidth counter and its received and sent counters are
                        // added as a triple.
                        PerformanceCounter pc = new PerformanceCounter(PC_CATEGORY_NETWORK, PC_COUNTER_BANDWIDTH, instance);
                        try
                        {
                            float bandwidth = pc.NextValue();

                            if (bandwidth <= 1048576.0f)
                            {
                                lowBandwidthNetworkInterfaces.Add(instance);
                                continue;
                            }
                            _networkCounters.Add(pc);
                            _networkCounters.Add(new PerformanceCounter(PC_CATEGORY_NETWORK, PC_COUNTER_RECEIVED, instance));
                            _networkCounters.Add(new PerformanceCounter(PC_CATEGORY_NETWORK, PC_COUNTER_SENT, instance));

                        }
                        catch (Exception ex)
                        {
                            _log.Warn(string.Format("[SystemStatusLogger.initPerformanceCounters] Exception for network performance counter instance {0}: {1}.",
                                    pc.InstanceName, ex.Message));

                            // If any step for this instance throws, the counters already added for
                            // it are removed, so the triples stay aligned.
                            _networkCounters.RemoveAll(p=> string.Equals(p.InstanceName, pc.InstanceName, StringComparison.Ordinal));
                        }
                    }
                }
                else
                {
                    _log.Warn("[SystemStatusLogger.initPerformanceCounters] PerformanceCounterCategory does not exist: " + PC_CATEGORY_NETWORK);
                }

                if (PerformanceCounterCategory.Exists(PC_CATEGORY_PROCESS))
                {
                    // The process instance is chosen by the current process name; its processor
                    // time can exceed 100 because it sums all cores.
                    _processLoad = new PerformanceCounter(PC_CATEGORY_PROCESS, PC_COUNTER_PROCESSORTIME, Process.GetCurrentProcess().ProcessName);
                }
                else
                {
                    _log.Warn("[SystemStatusLogger.initPerformanceCounters] PerformanceCounterCategory does not exist: " + PC_CATEGORY_PROCESS);
                }
            }

            /// <summary>
            /// The first NextValue call on each counter; its value is discarded and only serves as
            /// the starting sample for the read in log().
            /// </summary>
            private void startMeasure()
            {
                if (_processLoad != null)
                    _processLoad.NextValue();

                if (_processorCounters != null)
                    _processorCounters.ForEach(pc => pc.NextValue());

                if (_networkCounters != null)
                {
                    List<string> instancesToRemove = new List<string>();
                    foreach (var networkCounter in _networkCounters)
                    {
                        try
                        {
                            networkCounter.NextValue();
                        }
                        catch (Exception ex)
                        {
                            _log.Warn(string.Format("[SystemStatusLogger.startMeasure] Exception for network performance counter instance {0}: {1}",
                                networkCounter.InstanceName, ex.Message));

                            // Failing instances are collected and removed after the loop, since a
                            // List cannot change while foreach runs over it; removing by name
                            // drops the whole triple.
                            instancesToRemove.Add(networkCounter.InstanceName);
                        }
                    }
                    _networkCounters.RemoveAll(pc => instancesToRemove.Contains(pc.InstanceName));
                }
            }

            private void log()
            {
                List<string> lines = new List<string>();

                if(!_anyAdditionalInformationAsPrefix.Equals(string.Empty))
                    lines.Add(_anyAdditionalInformationAsPrefix);

                // Guards against an empty list, as happens when the Processor category is missing.
                if (_processorCounters.Count > 0)
                {
                    // create general information about processor load (average load of all)
                    lines.Add(string.Format("Number of processors: {0}, average load: {1:0.0}%",
                        Environment.ProcessorCount,
                        _processorCounters[0].NextValue()));

                    // create information for each core
                    if (_processorCounters.Count > 2)
                    {
                        // Per-core lines appear only with two or more cores (more than two
                        // counters). Counter i+1 is labelled P{i}, so with four cores, counters 1
                        // to 4 print as P00 to P03.
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("Load per core: ");
                        sb.AppendFormat("P{0:00}:{1:00.0}%",0, _processorCounters[1].NextValue());
                        for (int i = 2; i < _processorCounters.Count; i++)
                            sb.AppendFormat(", P{0:00}:{1:00.0}%", i - 1, _processorCounters[i].NextValue());
                        lines.Add(sb.ToString());
                    }
                }

                int workerThreads, completionPortThreads;
                ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);

                Process process = Process.GetCurrentProcess();
                // Process processor time is divided by the core count to give a share of the whole
                // machine: 200% on a four-core machine prints as 50.0, and -1 marks a missing
                // counter.
                lines.Add(string.Format("{0} ({1}bit), average processor time {2:0.0}%, thread count {3}, available worker threads {4}",
                    process.ProcessName,
                    IntPtr.Size*8,
                    (_processLoad != null) ? _processLoad.NextValue()/Environment.ProcessorCount : -1.0f,
                    process.Threads.Count,
                    workerThreads));

                // Byte counts are divided as longs by 1048576, so values are truncated to whole
                // MB: 1572864 bytes prints as 1MB.
                lines.Add(string.Format("Memory usage: working set {0:0}MB (peak {1:0}MB), commit size {2:0}MB, virtual {3:0}MB",
                    process.WorkingSet64 / 1048576,
                    process.PeakWorkingSet64 / 1048576,
                    process.PrivateMemorySize64 / 1048576,
                    process.VirtualMemorySize64 / 1048576));

                List<string> instancesToRemove = new List<string>();
                // The interface count adds the low-bandwidth names to one per counter triple: two
                // triples and one low-bandwidth name print 3.
                lines.Add(string.Format("Number of network interfaces: {0}", lowBandwidthNetworkInterfaces.Count + (_networkCounters.Count / 3)));


                // Triple i sits at 3*i, 3*i+1 and 3*i+2. Bandwidth is divided by 1000000 and the
                // received and sent rates by 1000.
                for (int i = 0; i < _networkCounters.Count/3; i++)
                {
                    try
                    {
                        lines.Add(string.Format("{0} Bandwidth: {1:0} Mbit/s, Received: {2:0} kbit/s, Sent {3:0} kbit/s",
                            _networkCounters[3*i].InstanceName,
                            _networkCounters[3*i].NextValue()/1000000.0f,
                            _networkCounters[3*i + 1].NextValue()/1000.0f,
                            _networkCounters[3*i + 2].NextValue()/1000.0f));
                    }
                    catch (Exception ex)
                    {
                        _log.Warn(string.Format("[SystemStatusLogger.log] Exception for network performance counter instance {0}: {1}",
                            _networkCounters[3 * i].InstanceName, ex.Message));

                        instancesToRemove.Add(_networkCounters[3 * i].InstanceName);
                    }
                }
                // Removal happens after the loop so that the 3*i indices stay valid while it runs.
                _networkCounters.RemoveAll(pc => instancesToRemove.Contains(pc.InstanceName));

                // add info about low bandwidth network interfaces
                if (lowBandwidthNetworkInterfaces.Count > 0)
                {
                    StringBuilder networks = new StringBuilder();
                    networks.Append("Network interfaces with low bandwidth ( < 1 Mbit): ");
                    networks.Append(lowBandwidthNetworkInterfaces[0]);
                    for (int i = 1; i < lowBandwidthNetworkInterfaces.Count; i++)
                    {
                        networks.Append(", ");
                        networks.Append(lowBandwidthNetworkInterfaces[i]);
                    }
                    lines.Add(networks.ToString());
                }

                // Raised from the timer callback; Logging.onLog is the subscriber attached by this
                // file.
                if (OnLog != null)
                    OnLog(lines);
            }
        }
    }
}
