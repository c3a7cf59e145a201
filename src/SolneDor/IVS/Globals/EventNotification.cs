using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Holds the daily time at which the previous day's events are mailed, plus one detail entry
    /// per event type that should notify someone.
    /// </summary>
    public class EventNotification
    {
        /// <summary>
        /// Date to send mails to admins with events from previous day.
        /// Default set to 16:00 clock. 16*60*60*1000 = 57600000 milliseconds
        /// </summary>
        public long EmailTime = 57600000;

        /// <summary>
        /// Created empty by the constructor, so callers can add entries without a null check.
        /// </summary>
        public List<EventNotificationDetail> EventNotifications;

        public EventNotification()
        {
            EventNotifications = new List<EventNotificationDetail>();
        }
    }

    public class EventNotificationDetail
    {
        public long EventType;
        public string NotificationLevel = "Error";
        /// <summary>
        /// Both arguments default to -1 for a fresh entry.
        /// </summary>
        public ServiceAction Action = new ServiceAction(-1, -1);
        public long DeadTime;
        public List<long> EmailListIDs = new List<long>();
        public bool EmailAccumulation;
        public bool SNMP;

        /// <summary>
        /// Users which received a desktop-alert
        /// </summary>
        public List<long> UserIDsForClientNotificationPanel;

        public EventNotificationDetail()
        {
            // Always starts as an empty list rather than null.
            this.UserIDsForClientNotificationPanel = new List<long>();
        }
    }
}
