using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A site of the profile tree; the profile itself is the root site.
    /// </summary>
    public class SiteNode : ProfileNode
    {
        private List<ProfileNode> _children = new List<ProfileNode>();

        internal SiteNode()
        {
            NodeType = Recorder.NodeType.Site;
        }

        /// <summary>
        /// Sub-sites and devices in the order the gateway sent them.
        /// </summary>
        public IList<ProfileNode> Children
        {
            get { return new ReadOnlyCollection<ProfileNode>(_children); }
        }

        internal void AddChild(ProfileNode aNode)
        {
            _children.Add(aNode);
        }
    }
}
