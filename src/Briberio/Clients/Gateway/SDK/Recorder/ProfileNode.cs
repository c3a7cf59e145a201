namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A node of the profile tree: a site or a device.
    /// </summary>
    public class ProfileNode
    {
        private string _profileId;
        private string _name;
        private NodeType _nodeType;

        internal ProfileNode()
        {
        }

        /// <summary>
        /// The identifier the gateway uses for this node ("pid").
        /// </summary>
        public string ProfileId
        {
            get { return _profileId; }
            internal set { _profileId = value; }
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public NodeType NodeType
        {
            get { return _nodeType; }
            internal set { _nodeType = value; }
        }
    }
}
