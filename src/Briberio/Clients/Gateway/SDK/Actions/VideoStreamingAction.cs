/*
 * Routes a streaming message to its group by the Gid header. From there it goes either to one
 * channel by Cid or, when Cid is absent or not a number, to the group as a status event. A channel
 * message updates the channel status and, when a body is present, decodes the frame headers and
 * raises a video frame event. Messages for an unknown group or channel are ignored.
 */
using System;
using System.Drawing;
using Briberio.Clients.Gateway.SDK.Utils;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal class VideoStreamingAction : IAction
    {
        // IAction impl
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            VideoStreamingService lVideoStreamingService = aSessionContext.RecorderService.VideoStreamingService;
            string lStreamingGroupId = aActionContext.GetHeader("Gid");

            VideoStreamingGroup lVideoStreamingGroup = lVideoStreamingService.GetVideoStreamingGroup(lStreamingGroupId);
            if (lVideoStreamingGroup == null)
            {
                return;
            }

            // -1 marks a missing or unparsable Cid and selects the group status branch below.
            int lStreamingChannelId = aActionContext.ParseIntHeader("Cid", -1);
            if (lStreamingChannelId != -1)
            {
                VideoStreamingChannel lVideoStreamingChannel = lVideoStreamingGroup.GetVideoStreamingChannel(lStreamingChannelId);
                if (lVideoStreamingChannel != null)
                {
                    // Update status
                    lVideoStreamingChannel.ChannelStatus = Helper.ToDeviceChannelStatus(aActionContext.StatusCode);

                    // Forward video data
                    if (aActionContext.Body != null)
                    {
                        // The Resolution, Size and Fourcc headers are required here; a missing or
                        // malformed one throws out of Execute. Resolution holds a type and a size
                        // separated by a space: for A 640x480 the type is A, width 640 and height
                        // 480.
                        string lEncodedResolution = aActionContext.GetHeader("Resolution");
                        string[] lResolution = lEncodedResolution.Split(' ');
                        string lResolutionStreamingType = lResolution[0];

                        string[] lResolutionValues = lResolution[1].Split('x');
                        int lResolutionWidth = int.Parse(lResolutionValues[0]);
                        int lResolutionHeight = int.Parse(lResolutionValues[1]);

                        string[] lSize = aActionContext.GetHeader("Size").Split('x');
                        int lSizeWidth = int.Parse(lSize[0]);
                        int lSizeHeight = int.Parse(lSize[1]);

                        long lUtcTime = aActionContext.ParseLongHeader("Time", 0);
                        int lMotion = aActionContext.ParseIntHeader("Motion", 0);
                        // Fourcc is read as a decimal unsigned number. Motion counts as motion
                        // only when it equals 1.
                        uint fourCC = uint.Parse(aActionContext.GetHeader("Fourcc"));

                        Size ImageSize = new Size(lSizeWidth, lSizeHeight);
                        Size ResolutionSize = new Size(lResolutionWidth, lResolutionHeight);

                        // The group time is set before the event so handlers find the frame's time
                        // on the parent.
                        lVideoStreamingChannel.Parent.UtcTime = lUtcTime;
                        lVideoStreamingChannel.NotifyVideoFrameEvent(
                            new VideoFrameEventArgs(aActionContext.Body, fourCC, lResolutionStreamingType,
                            lUtcTime, lMotion == 1, ResolutionSize, ImageSize));
                    }
                }
            }
            else
            {
                // Update status
                StreamingGroupStatus lGroupStatus = Helper.ToStreamingGroupStatus(aActionContext.StatusCode);
                lVideoStreamingGroup.NotifyStreamingGroupStatus(new StreamingGroupEventArgs(lGroupStatus));
            }
        }
    }
}
