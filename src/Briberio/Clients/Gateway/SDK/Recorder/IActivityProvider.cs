using System;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents an object that provides activity data.
    /// </summary>
    public interface IActivityProvider
    {
        /// <summary>
        /// Occurs when a search activity event notification is received.
        /// </summary>
        event EventHandler<ActivitySearchEventArgs> ActivitySearchEventReceived;

        /// <summary>
        /// Performs the search activity of this profile.
        /// </summary>
        /// <param name="aSearchTime">Search period start time.</param>
        /// <param name="aSearchPeriod">The area that is searched.</param>
        void SearchActivity(DateTime aSearchTime, SearchType aSearchPeriod);

        /// <summary>
        /// Raises ActivitySearchEventReceived with the given arguments.
        /// </summary>
        void NotifyActivitySearchEventReceived(ActivitySearchEventArgs aEventArgs);
    }
}
