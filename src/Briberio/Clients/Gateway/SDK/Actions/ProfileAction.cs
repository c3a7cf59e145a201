using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles the reply to user/profile and user/profile/reload; the body is the profile tree:
    /// <code>
    /// &lt;Profile name="Main"&gt;
    ///   &lt;Site id="site-1" name="Office"&gt;
    ///     &lt;Camera id="cam-1" name="Door" state="OK" permissions="Realtime,Playback"/&gt;
    ///     &lt;PtzCamera id="cam-2" name="Yard" state="OK" permissions="Realtime,Playback,DomeControl,TakeDomeOwnership"/&gt;
    ///     &lt;DigitalInput id="in-1" name="Contact" state="Off"/&gt;
    ///     &lt;DigitalOutput id="out-1" name="Gate" state="Off" pulse="2000"/&gt;
    ///   &lt;/Site&gt;
    /// &lt;/Profile&gt;
    /// </code>
    /// Sites nest; state is a DeviceStatus name, pulse the pulse length in ms. Other attributes
    /// are ignored.
    /// </summary>
    internal class ProfileAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            SiteNode lProfile;
            Dictionary<string, DeviceNode> lDevices = new Dictionary<string, DeviceNode>();
            try
            {
                XmlDocument lDocument = new XmlDocument();
                lDocument.Load(new MemoryStream(aActionContext.Body));
                XmlElement lRoot = lDocument.DocumentElement;
                lProfile = new SiteNode();
                lProfile.Name = lRoot.GetAttribute("name");
                lProfile.ProfileId = lProfile.Name;
                AddChildren(lProfile, lRoot, lDevices);
            }
            catch (Exception e)
            {
                aSessionContext.ErrorHandler.ProcessSessionException(e);
                return;
            }

            aSessionContext.ProfileService.SetCurrentProfile(lProfile, lDevices);
            aSessionContext.RecorderService.OnProfileUpdated();
            aSessionContext.ProfileService.NotifyProfileEventReceived(new ProfileEventArgs(ProfileEventType.ProfileReceived));
        }

        private static void AddChildren(SiteNode aSite, XmlElement aElement, Dictionary<string, DeviceNode> aDevices)
        {
            foreach (XmlNode lChild in aElement.ChildNodes)
            {
                XmlElement lElement = lChild as XmlElement;
                if (lElement == null)
                {
                    continue;
                }

                ProfileNode lNode;
                switch (lElement.Name)
                {
                    case "Site":
                        SiteNode lSite = new SiteNode();
                        AddChildren(lSite, lElement, aDevices);
                        lNode = lSite;
                        break;
                    case "Camera":
                        lNode = new CameraNode();
                        break;
                    case "PtzCamera":
                        lNode = new PtzCameraNode();
                        break;
                    case "DigitalOutput":
                        DigitalOutputNode lOutput = new DigitalOutputNode();
                        int lPulse;
                        if (int.TryParse(lElement.GetAttribute("pulse"), out lPulse))
                        {
                            lOutput.PulseDuration = lPulse;
                        }
                        lNode = lOutput;
                        break;
                    case "DigitalInput":
                        lNode = new DeviceNode();
                        lNode.NodeType = NodeType.DigitalInput;
                        break;
                    default:
                        continue;
                }

                lNode.ProfileId = lElement.GetAttribute("id");
                lNode.Name = lElement.GetAttribute("name");

                CameraNode lCamera = lNode as CameraNode;
                if (lCamera != null)
                {
                    lCamera.SetPermissions(new HashSet<string>(SplitList(lElement.GetAttribute("permissions"))));
                }

                DeviceNode lDevice = lNode as DeviceNode;
                if (lDevice != null)
                {
                    lDevice.State = Helper.ToDeviceStatus(lElement.GetAttribute("state"));
                    aDevices[lDevice.ProfileId] = lDevice;
                }

                aSite.AddChild(lNode);
            }
        }

        /// <summary>
        /// A comma-separated list; items are trimmed and empty ones dropped.
        /// </summary>
        internal static List<string> SplitList(string aValue)
        {
            List<string> lItems = new List<string>();
            if (aValue != null)
            {
                foreach (string lItem in aValue.Split(','))
                {
                    if (lItem.Trim().Length > 0)
                    {
                        lItems.Add(lItem.Trim());
                    }
                }
            }
            return lItems;
        }
    }
}
