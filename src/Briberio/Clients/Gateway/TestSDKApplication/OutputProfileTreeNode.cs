using System;
using System.Windows.Forms;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
    // An instance of this class is used to map all the data/attributes of the
    // profile object into the tree view node.
    [Serializable]
    public class OutputProfileTreeNode : ProfileTreeNode
    {
        private DigitalOutputChannel _channel;
        private RecorderService _service;

        public OutputProfileTreeNode(DigitalOutputNode aProfileNode, RecorderService aRecorderService, TreeView aParent) 
            : base(aProfileNode, aParent)
        {
            _service = aRecorderService;
        }

        //  This is used by the serialising of profile tree
        protected OutputProfileTreeNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public DigitalOutputChannel Channel
        {
            // The offline check runs before the cache is consulted, so null is returned while the
            // device is offline even if a channel was created earlier.
            get
            {
                // If the device is offline, then it is not possible to create the output channel
                if (this.DeviceNode.State == DeviceStatus.Disconnected)
                    return null;

                // If channel is not initialised, create it.
                if (_channel == null)
                {
                    // Created once and reused on later reads. The cast uses 'as', so a ProfileNode
                    // that is not a DigitalOutputNode reaches the service as null.
                    _channel = _service.CreateDigitalOutputChannel(this.ProfileNode as DigitalOutputNode);
                }

                return _channel;
            }
        }
    }
}
