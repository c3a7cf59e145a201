namespace SolneDor.IVS.VideoWallInterface.SAG {
    using System.Runtime.Serialization;

    /// <summary>
    /// The service contract of the SAG's SOAP server that SoapServerClient implements, in the
    /// namespace of the service's message contracts (SAGService.cs).
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://SolneDor.Interface.SoapServer", ConfigurationName="SolneDor.IVS.VideoWallInterface.SAG.ISoapServer")]
    public interface ISoapServer {

        [System.ServiceModel.OperationContractAttribute()]
        VersionInfo Request_Version_Info(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Send_Single_Image_Event_Log(string sessionID, long entityID, long timestamp, string exportTarget);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Change_Session_Language(string sessionID, string language);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SolneDor(string userName, string password);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SolneDor_Custom_Timeout(string userName, string password, int timeout);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SSA(string userName, string password, int type);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SSA_Language(string userName, string password, int type, string language);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SSA_Custom_Timeout(string userName, string password, int type, int timeout);

        [System.ServiceModel.OperationContractAttribute()]
        SessionLogon Connect_To_SSA_Custom_Timeout_Language(string userName, string password, int type, int timeout, string language);

        [System.ServiceModel.OperationContractAttribute()]
        bool Disconnect_From_SolneDor(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        AlarmObject Request_Alarm(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Confirm_Alarm(string sessionID, long alarmID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Confirm_Alarms(string sessionID, long[] alarmIDs);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Refuse_Alarm(string sessionID, long alarmID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Refuse_Alarms(string sessionID, long[] alarmIDs);

        [System.ServiceModel.OperationContractAttribute()]
        RTSPObject Request_Live_RTSP(string sessionID, long cameraID, string codec, int fps, int width, int height);

        [System.ServiceModel.OperationContractAttribute()]
        RTSPObject Request_Archive_RTSP(string sessionID, long cameraID, long alarmID, long timestamp, string codec, int fps, int width, int height);

        [System.ServiceModel.OperationContractAttribute()]
        RTSPObject Request_Fast_Archive_RTSP(string sessionID, long cameraID, long alarmID, long timestamp, long endTimestamp, string codec, int width, int height);

        [System.ServiceModel.OperationContractAttribute()]
        Entities Request_Camera_List(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        CameraEntities Request_Detailed_Camera_List(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        Entities Request_PTZ_Preset_List(string sessionID, long cameraEntityID);

        [System.ServiceModel.OperationContractAttribute()]
        Entities Request_Layer_List(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        LayerInfo Request_Layer_Info(string sessionID, long layerEntityID);

        [System.ServiceModel.OperationContractAttribute()]
        WebPageEntities Request_WebPage_List(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Move_Camera_To_PTZ_Preset_Position(string sessionID, long presetPositionID, long cameraID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Set_PTZ(string sessionID, long cameraID, PTZDirection ptzDirection, PTZZoom ptzZoom, PTZSpeed ptzSpeed);

        [System.ServiceModel.OperationContractAttribute()]
        ArchiveRanges Request_Archive_Ranges(string sessionID, long cameraEntityID);

        [System.ServiceModel.OperationContractAttribute()]
        CameraImage Request_Live_JPEG(string sessionID, long cameraEntityID, int imageWidth);

        [System.ServiceModel.OperationContractAttribute()]
        CameraImage Request_Archive_JPEG(string sessionID, long cameraEntityID, int imageWidth, long timestamp);

        [System.ServiceModel.OperationContractAttribute()]
        CameraImage Request_Archive_JPEG_Stepwise(string sessionID, long cameraEntityID, int imageWidth, long timestamp, StepDirection direction);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Prepare_Archive_JPEG_Stream(string sessionID, long cameraEntityID, long beginTimestamp, long endTimestamp);

        [System.ServiceModel.OperationContractAttribute()]
        CameraImage Request_Archive_JPEG_Stream(string sessionID, long cameraEntityID, int imageWidth);

        [System.ServiceModel.OperationContractAttribute()]
        ButtonEntities Request_Button_List(string sessionID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Start_Button_Action(string sessionID, long buttonEntityID);

        [System.ServiceModel.OperationContractAttribute()]
        ErrorObject Ping(string sessionID);
    }

    // The data contracts the contract names and no file holds, with the members EyeVisInterface
    // reads. Their error codes are the client's own codes.

    [DataContract(Name="ErrorObject", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class ErrorObject {
        [DataMember]
        public ErrorCode errorCode;
    }

    [DataContract(Name="SessionLogon", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class SessionLogon {
        [DataMember]
        public ErrorCode errorCode;
        [DataMember]
        public string sessionID;
    }

    [DataContract(Name="RTSPObject", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class RTSPObject {
        [DataMember]
        public ErrorCode errorCode;
        [DataMember]
        public string errorDescription;
        [DataMember]
        public string rtspURL;
    }

    [DataContract(Name="VersionInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class VersionInfo {
    }

    [DataContract(Name="AlarmObject", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class AlarmObject {
    }

    [DataContract(Name="Entities", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial class Entities {
    }

    [DataContract(Name="camera", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial struct camera {
    }

    [DataContract(Name="ButtonEntityType", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public enum ButtonEntityType {
    }

    [DataContract(Name="PTZDirection", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public enum PTZDirection {
    }

    [DataContract(Name="PTZZoom", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public enum PTZZoom {
    }

    [DataContract(Name="PTZSpeed", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public enum PTZSpeed {
    }
}
