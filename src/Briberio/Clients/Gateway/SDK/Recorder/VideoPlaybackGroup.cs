using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A group of video channels subscribed and streaming playback video from this Gateway.
    /// </summary>
    public class VideoPlaybackGroup : VideoStreamingGroup
    {
        internal VideoPlaybackGroup(ChannelContext aChannelContext, String aGroupId, Int32 aMaxStreams) :
            base(StreamingGroupType.Playback, aChannelContext, aGroupId, aMaxStreams)
        {
        }

        ///<inheritdoc cref="VideoStreamingGroup.CanCreateStreamingChannel"/>
        public override bool CanCreateStreamingChannel(CameraNode aCameraProfile)
        {
            // Requires a non-null profile that supports playback and spare capacity in the shared
            // streaming service.
            return (aCameraProfile != null && aCameraProfile.CanCreatePlaybackStream && ChannelContext.RecorderService.VideoStreamingService.CanCreateStreamingChannel(this));
        }

        /// <summary>
        /// Play back all the streaming video channels starting from an offset.
        /// </summary>
        /// <param name="aUtcTime">Offset in UTC</param>
        public void Play(Int64 aUtcTime)
        {
            // The offset is stored even when the group is empty and no message is sent.
            UtcTime = aUtcTime;

            if (!IsEmpty)
            {
                Message lMessage = new Message(PlayCommand);
                lMessage.AddParameter("gid", GroupId);
                lMessage.AddParameter("starttime", UtcTime.ToString());
                SendMessage(lMessage);
            }
        }

        ///<summary>
        /// Resume playback of all the streaming video channels in the current direction.
        ///</summary>
        public void Play()
        {
            // Speed 0 is normal speed, so this resumes forwards at 1x rather than in the last
            // direction used.
            Forward(0);
        }

        /// <summary>
        /// Stop playback of all the streaming channels.
        /// </summary>
        public void Stop()
        {
            // Every playback control sends nothing when the group has no channels.
            if (!IsEmpty)
            {
                Message lMessage = new Message(StopCommand);
                lMessage.AddParameter("gid", GroupId);
                SendMessage(lMessage);
            }
        }

        /// <summary>
        /// Play back all playback streaming video channels in reverse for a given speed.
        /// </summary>
        /// <param name="aSpeed">Speed value, 0=normal speed, value unit normal speed*2^speed, default 0</param>
        public void Rewind(Int32 aSpeed)
        {
            // Speed n plays at 2^n times normal, for example 2 gives 4x and -1 gives 0.5x.
            if (!IsEmpty)
            {
                Message lMessage = new Message(RewindCommand);
                lMessage.AddParameter("gid", GroupId);
                lMessage.AddParameter("speed", aSpeed);

                SendMessage(lMessage);
            }
        }

        /// <summary>
        /// Play back all playback streaming video channels forwards for a given speed.
        /// </summary>
        /// <param name="aSpeed">Speed value, 0=normal speed, value unit normal speed*2^speed, default 0</param>
        public void Forward(Int32 aSpeed)
        {
            if (!IsEmpty)
            {
                Message lMessage = new Message(ForwardCommand);
                lMessage.AddParameter("gid", GroupId);
                lMessage.AddParameter("speed", aSpeed);

                SendMessage(lMessage);
            }
        }

        /// <summary>
        /// Play back all playback streaming video channels backwards by a single frame.
        /// </summary>
        public void PreviousFrame()
        {
            if (!IsEmpty)
            {
                Message lMessage = new Message(PreviousFrameCommand);
                lMessage.AddParameter("gid", GroupId);
                SendMessage(lMessage);
            }
        }

        /// <summary>
        /// Play back all playback streaming video channels forward by a single frame.
        /// </summary>
        public void NextFrame()
        {
            if (!IsEmpty)
            {
                Message lMessage = new Message(NextFrameCommand);
                lMessage.AddParameter("gid", GroupId);
                SendMessage(lMessage);
            }
        }

        /// <summary>
        ///<inheritdoc cref="VideoStreamingGroup.SubscribeCommand"/>
        /// </summary>
        public override string SubscribeCommand
        {
            get { return SubscribePlaybackCommand; }
        }

        /// <summary>
        ///<inheritdoc cref="VideoStreamingGroup.UnsubscribeCommand"/>
        /// </summary>
        public override string UnsubscribeCommand
        {
            get { return UnsubscribePlaybackCommand;  }
        }

        /// <summary>
        ///<inheritdoc cref="VideoStreamingGroup.PropertiesCommand"/>
        /// </summary>
        public override string PropertiesCommand
        {
            get { return PropertiesPlaybackCommand; }
        }
    }
}
