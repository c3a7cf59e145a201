using System.Collections.Generic;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles camera/ptz/properties, sent when a dome is opened. Headers: Pid; Actions, Presets
    /// and Programs as comma-separated lists (actions: AreaZoom, Center, Unzoom, Zoom, Focus,
    /// Iris); Timeout in seconds of idle control before the dome is closed (0 = none).
    /// </summary>
    internal class PtzPropertiesAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            string lProfileId = aActionContext.GetHeader("Pid");
            if (lProfileId == null)
            {
                return;
            }
            PtzCameraNode lNode = aSessionContext.ProfileService.GetDeviceNode(lProfileId) as PtzCameraNode;
            if (lNode == null)
            {
                return;
            }

            lNode.SetActions(new HashSet<string>(ProfileAction.SplitList(aActionContext.GetHeader("Actions"))));
            lNode.SetPresets(ProfileAction.SplitList(aActionContext.GetHeader("Presets")));
            lNode.SetPrograms(ProfileAction.SplitList(aActionContext.GetHeader("Programs")));
            lNode.Timeout = aActionContext.ParseIntHeader("Timeout", 0);

            PtzCameraChannel lChannel = aSessionContext.RecorderService.GetPtzCameraChannel(lProfileId);
            if (lChannel != null)
            {
                lChannel.NotifyPtzPropertiesReceived();
            }
        }
    }
}
