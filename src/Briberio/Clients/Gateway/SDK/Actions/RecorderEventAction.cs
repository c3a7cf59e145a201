/*
 * Applies a recorder event to the device named by the Pid header and republishes it through the
 * recorder service. Messages whose profile id matches no device are dropped.
 */
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal class RecorderEventAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            string lProfileId = aActionContext.GetHeader("Pid");
            DeviceNode lDeviceNode = aSessionContext.ProfileService.GetDeviceNode(lProfileId);
            if (lDeviceNode != null)
            {
                RecorderEventType lEventType = Helper.ToRecorderEventType(aActionContext.GetHeader("Event"));

                string lStatusCode = aActionContext.StatusCode;
                // Only IO and camera state events carry a device state. It is stored before the
                // notification so listeners read the new value.
                if (lEventType == RecorderEventType.IOState || lEventType == RecorderEventType.CameraState)
                {
                    lDeviceNode.State = Helper.ToDeviceStatus(lStatusCode);
                }

                aSessionContext.RecorderService.NotifyRecorderEvent(
                    new RecorderEventArgs(lDeviceNode, lEventType, lStatusCode));
            }
        }
    }
}
