/*
 * Applies a PTZ camera response to the client-side model. It reads the Pid header and looks up
 * that camera's profile node and recorder channel. It then either records the reported preset or
 * program (status DomeOk) or stores the new non-OK status and the owner name. The resulting
 * PtzCameraEventArgs is raised on the channel, so subscribers hear about it only when both the
 * node and the channel exist.
 */
using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    class PtzEventAction : IAction
    { 
        //Method headers
        private const string OwnerNameParam = "OwnerName";
        private const string PresetNameParam = "PresetName";
        private const string ProgramNameParam = "ProgramName";
        private const string ProgramStateParam = "ProgramState";

        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            string pid = aActionContext.GetHeader("Pid");
            if (pid != null)
            {
                // The cast assumes the device registered under this Pid is a PTZ camera, so any
                // other node type throws InvalidCastException, while an unknown Pid gives null.
                PtzCameraNode node = (PtzCameraNode)aSessionContext.ProfileService.GetDeviceNode(pid);
                PtzCameraChannel channel = aSessionContext.RecorderService.GetPtzCameraChannel(pid);

                if (node != null)
                {
                    PtzStatus status = aActionContext.StatusCode.ToPtzStatus();
                    PtzCameraEventArgs args = new PtzCameraEventArgs();
                    if (status == PtzStatus.DomeOk)
                    {
                        //now the preset and/or program name should have been filled
                        string presetName = aActionContext.GetHeader(PresetNameParam);
                        if (presetName != null)
                        {
                            args.EventType = PtzEventType.PresetReceived;
                            node.CurrentPreset = presetName;
                        }
                        string programName = aActionContext.GetHeader(ProgramNameParam);
                        // When both the preset and program headers arrive, the event type ends as
                        // ProgramReceived because this assignment comes last, though CurrentPreset
                        // is still updated.
                        if (programName != null)
                        {
                            args.EventType = PtzEventType.ProgramReceived;
                            // A missing ProgramState header converts to false, which clears
                            // CurrentProgram, and a value other than true or false throws
                            // FormatException.
                            bool programState = Convert.ToBoolean(aActionContext.GetHeader(ProgramStateParam));
                            node.CurrentProgram = programState ? programName : null;
                        }
                    }
                    else if (status != PtzStatus.DomeOk)
                    {
                        args.EventType = PtzEventType.StatusChanged;
                        // Without a channel the status is not stored, and further down no event is
                        // raised.
                        if (channel != null)
                        {
                            channel.PtzStatus = status;
                        }
                        string ownerName = aActionContext.GetHeader(OwnerNameParam);
                        if (ownerName != null)
                        {
                            args.OwnerName = ownerName;
                        }
                    }
                    //notify about the preset/program change (if any)
                    if (channel != null)
                    {
                        channel.NotifyPtzEventReceived(args);
                    }
                }
            }
        }

    }
}
