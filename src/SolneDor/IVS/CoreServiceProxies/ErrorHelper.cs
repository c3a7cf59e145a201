using System;
using System.Diagnostics;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// A helper class that is used to create error log messages or inform an attached client for errors
    /// </summary>
    public static class ErrorHelper
    {
        /// <summary>
        /// Sends or distributes a logging event
        /// </summary>
        /// <param name="sourceID">The source ID of the event</param>
        /// <param name="message">The content of the event</param>
        /// <param name="mTitle">The title of the event</param>
        /// <param name="eventlog">Should the error be saved to the event log of this machine</param>
        /// <param name="reason">The reason to throw the event based on event types</param>
        /// <param name="floodprotection">source id for flood protection</param>
        /// <param name="errorCode">the error code so that a client can get more information about the error</param>
        public static void SendErrorMessage(long sourceID, string message, string mTitle, bool eventlog, EventType reason, long floodprotection, ErrorCode errorCode)
        {
            // The local event log write happens before the server announcement, and its failure is
            // swallowed, so the announcement is still sent.
            if (eventlog)
            {
                // Uses category 806 and the event type as the event ID, so log entries can be
                // filtered by reason.
                writeEvent(message, "SolneDor5", EventLogEntryType.Error, "Application", 806, (int)reason);
            }

            // The event ID is taken from the entity manager proxy for the default installation, so
            // that proxy must exist or this throws.
            var args = new LoggingEventArgs(CoreServiceHelper.GetIEntityMgrProxy().NextEventID, sourceID, (long)reason, DateTime.Now)
            {
                EmailBody = message,
                EmailSubject = mTitle,
                ErrorNumber = (int)errorCode,
                SourceIDForFloodProtection = floodprotection
            };
            CoreServiceHelper.GetIEventMgrProxy().Announce(args);
        }

        /// <summary>
        /// Returns false on any failure, for example when there are no rights to create the source;
        /// callers ignore the result.
        /// </summary>
        private static bool writeEvent(String sEntry, String sAppName, EventLogEntryType eEventType,
                                       String sLogName, int category, int evtType)
        {

            // The result is discarded.
            EventLog.GetEventLogs();
            EventLog oEvent = new EventLog();

            try
            {
                // Creating a source needs administrative rights and only takes effect after the
                // call returns; the catch covers the case where this fails.
                if (!EventLog.SourceExists(sAppName))
                {
                    EventLog.CreateEventSource(sAppName, sLogName);
                }

                oEvent.Source = sAppName;
                /* Write to the local Event Log */
                oEvent.WriteEntry(sEntry, eEventType, evtType, (short)category);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
