using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;
using System;
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// CameraActivityChannel can be used for searching for motion activity from camera recording using IActivityProvider.
    /// </summary>
    public class CameraActivityChannel : DeviceChannel, IActivityProvider
    {
        #region Public Events
        
        /// <summary>
        /// Emitted when camera activity search finds search from recordings.
        /// </summary>
        public event EventHandler<ActivitySearchEventArgs> ActivitySearchEventReceived;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for CameraActivityChannel.
        /// To be created from GatewayConnection:ChannelFactory.
        /// </summary>
        /// <param name="aChannelContext"></param>
        /// <param name="aProfileId"></param>
        public CameraActivityChannel(ChannelContext aChannelContext, string aProfileId) : base(aChannelContext, aProfileId)
        {

        }

        #endregion

        #region Activity Search

        /// <summary>
        /// Searches activity before, after or around a defined time
        /// </summary>
        /// <param name="aSearchTime">Search start time</param>
        /// <param name="aSearchPeriod">Search period</param>
        public void SearchActivity(DateTime aSearchTime, SearchType aSearchPeriod)
        {
            // Each call gets a fresh GUID as its session id, so several searches can run at once
            // and each reply is matched to its own arguments.
            string eventId = Guid.NewGuid().ToString();

            ActivitySearchEventArgs eventArgs = new ActivitySearchEventArgs(this, aSearchTime, aSearchPeriod);

            //Add session handler for the search
            ChannelContext.RecorderService.AddActivitySearch(eventId, eventArgs);

            //Create search command
            Message searchActivityCommand = new Message("search/activity/camera");
            // The search is registered with RecorderService before the command goes out, so a
            // reply that arrives quickly still finds its handler.
            searchActivityCommand.AddParameter("sid", eventId);
            searchActivityCommand.AddParameter("pid", ProfileId);
            // The time goes over the wire as text, converted by Helper to epoch milliseconds.
            searchActivityCommand.AddParameter("time", Helper.ToEpochTimeMillis(aSearchTime).ToString());
            // The enum member name is the wire value, so renaming a SearchType member changes what
            // the gateway receives.
            searchActivityCommand.AddParameter("type", aSearchPeriod.ToString());

            SendMessage(searchActivityCommand);
        }

        /// <summary>
        /// Call to emit <c>ActivitySearchEventReceived</c>
        /// </summary>
        /// <param name="aEventArgs"></param>
        public void NotifyActivitySearchEventReceived(ActivitySearchEventArgs aEventArgs)
        {
            // With no subscribers the search result is dropped without error.
            if (ActivitySearchEventReceived != null)
            {
                ActivitySearchEventReceived(this, aEventArgs);
            }
        }


        #endregion

    }
}
