using System.ServiceModel;

namespace SolneDor.IVS.VideoWallInterface.SAG
{
    /// <summary>
    /// Describes a container for SetView parameter
    /// </summary>
    [MessageContract(IsWrapped=true, WrapperName="SetView")]
    public class SetView
    {
        /// <summary>
        /// Id of layer to be set
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://SolneDor.Interface.SoapServer", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("LayerObjectId")]
        public long layerObjectId;

        /// <summary>
        /// Network id of videowall-pc to be served
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://SolneDor.Interface.SoapServer", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Sag_Network_Id")]
        public long sagObjectId;

        /// <summary>
        /// If true new view is removed from stack and the last visible view is shown undernaeth
        /// (PopView)
        /// If false new view is shown
        /// (PushView)
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://SolneDor.Interface.SoapServer", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("Remove")]
        public bool remove;
    }

    /// <summary>
    /// Describes a container for LoadVideowallProject parameter
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="LoadVideowallProject")]
    public partial class LoadVideowallProject
    {
        
        /// <summary>
        /// Order fixes this as the first element inside the LoadVideowallProject wrapper. Unlike
        /// the fields of SetView, there is no XmlElement rename here, so the element name on the
        /// wire is the field name "projectId". Renaming the field therefore changes the message the
        /// service receives.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://SolneDor.Interface.SoapServer", Order=0)]
        public long projectId;
        
        /// <summary>
        /// This is sent as the second body element, after projectId. The element name comes from
        /// the field name "pipId", so keep both the name and the order as they are.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://SolneDor.Interface.SoapServer", Order=1)]
        public long pipId;
    }
}
