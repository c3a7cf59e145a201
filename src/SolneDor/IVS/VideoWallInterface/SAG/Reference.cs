namespace SolneDor.IVS.VideoWallInterface.SAG {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ButtonEntityInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public partial struct ButtonEntityInfo : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ButtonEntityType ButtonTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EntityIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IconField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonEntityType ButtonType {
            get {
                return this.ButtonTypeField;
            }
            set {
                if ((this.ButtonTypeField.Equals(value) != true)) {
                    this.ButtonTypeField = value;
                    this.RaisePropertyChanged("ButtonType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EntityID {
            get {
                return this.EntityIDField;
            }
            set {
                if ((this.EntityIDField.Equals(value) != true)) {
                    this.EntityIDField = value;
                    this.RaisePropertyChanged("EntityID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EntityName {
            get {
                return this.EntityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityNameField, value) != true)) {
                    this.EntityNameField = value;
                    this.RaisePropertyChanged("EntityName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Icon {
            get {
                return this.IconField;
            }
            set {
                if ((object.ReferenceEquals(this.IconField, value) != true)) {
                    this.IconField = value;
                    this.RaisePropertyChanged("Icon");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChangedHandler += value;
            }
            remove {
                this.propertyChangedHandler -= value;
            }
        }

        private void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;

            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class SoapServerClient : System.ServiceModel.ClientBase<ISoapServer>, ISoapServer {
        public SoapServerClient() {
        }
        
        public SoapServerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SoapServerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoapServerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoapServerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VersionInfo Request_Version_Info(string sessionID) {
            return base.Channel.Request_Version_Info(sessionID);
        }
        
        public ErrorObject Send_Single_Image_Event_Log(string sessionID, long entityID, long timestamp, string exportTarget) {
            return base.Channel.Send_Single_Image_Event_Log(sessionID, entityID, timestamp, exportTarget);
        }
        
        public ErrorObject Change_Session_Language(string sessionID, string language) {
            return base.Channel.Change_Session_Language(sessionID, language);
        }
        
        public SessionLogon Connect_To_SolneDor(string userName, string password) {
            return base.Channel.Connect_To_SolneDor(userName, password);
        }
        
        public SessionLogon Connect_To_SolneDor_Custom_Timeout(string userName, string password, int timeout) {
            return base.Channel.Connect_To_SolneDor_Custom_Timeout(userName, password, timeout);
        }
        
        public SessionLogon Connect_To_SSA(string userName, string password, int type) {
            return base.Channel.Connect_To_SSA(userName, password, type);
        }
        
        public SessionLogon Connect_To_SSA_Language(string userName, string password, int type, string language) {
            return base.Channel.Connect_To_SSA_Language(userName, password, type, language);
        }
        
        public SessionLogon Connect_To_SSA_Custom_Timeout(string userName, string password, int type, int timeout) {
            return base.Channel.Connect_To_SSA_Custom_Timeout(userName, password, type, timeout);
        }
        
        public SessionLogon Connect_To_SSA_Custom_Timeout_Language(string userName, string password, int type, int timeout, string language) {
            return base.Channel.Connect_To_SSA_Custom_Timeout_Language(userName, password, type, timeout, language);
        }
        
        public bool Disconnect_From_SolneDor(string sessionID) {
            return base.Channel.Disconnect_From_SolneDor(sessionID);
        }
        
        public AlarmObject Request_Alarm(string sessionID) {
            return base.Channel.Request_Alarm(sessionID);
        }
        
        public ErrorObject Confirm_Alarm(string sessionID, long alarmID) {
            return base.Channel.Confirm_Alarm(sessionID, alarmID);
        }
        
        public ErrorObject Confirm_Alarms(string sessionID, long[] alarmIDs) {
            return base.Channel.Confirm_Alarms(sessionID, alarmIDs);
        }
        
        public ErrorObject Refuse_Alarm(string sessionID, long alarmID) {
            return base.Channel.Refuse_Alarm(sessionID, alarmID);
        }
        
        public ErrorObject Refuse_Alarms(string sessionID, long[] alarmIDs) {
            return base.Channel.Refuse_Alarms(sessionID, alarmIDs);
        }
        
        public RTSPObject Request_Live_RTSP(string sessionID, long cameraID, string codec, int fps, int width, int height) {
            return base.Channel.Request_Live_RTSP(sessionID, cameraID, codec, fps, width, height);
        }
        
        public RTSPObject Request_Archive_RTSP(string sessionID, long cameraID, long alarmID, long timestamp, string codec, int fps, int width, int height) {
            return base.Channel.Request_Archive_RTSP(sessionID, cameraID, alarmID, timestamp, codec, fps, width, height);
        }
        
        public RTSPObject Request_Fast_Archive_RTSP(string sessionID, long cameraID, long alarmID, long timestamp, long endTimestamp, string codec, int width, int height) {
            return base.Channel.Request_Fast_Archive_RTSP(sessionID, cameraID, alarmID, timestamp, endTimestamp, codec, width, height);
        }
        
        public Entities Request_Camera_List(string sessionID) {
            return base.Channel.Request_Camera_List(sessionID);
        }
        
        public CameraEntities Request_Detailed_Camera_List(string sessionID) {
            return base.Channel.Request_Detailed_Camera_List(sessionID);
        }
        
        public Entities Request_PTZ_Preset_List(string sessionID, long cameraEntityID) {
            return base.Channel.Request_PTZ_Preset_List(sessionID, cameraEntityID);
        }
        
        public Entities Request_Layer_List(string sessionID) {
            return base.Channel.Request_Layer_List(sessionID);
        }
        
        public LayerInfo Request_Layer_Info(string sessionID, long layerEntityID) {
            return base.Channel.Request_Layer_Info(sessionID, layerEntityID);
        }
        
        public WebPageEntities Request_WebPage_List(string sessionID) {
            return base.Channel.Request_WebPage_List(sessionID);
        }
        
        public ErrorObject Move_Camera_To_PTZ_Preset_Position(string sessionID, long presetPositionID, long cameraID) {
            return base.Channel.Move_Camera_To_PTZ_Preset_Position(sessionID, presetPositionID, cameraID);
        }
        
        public ErrorObject Set_PTZ(string sessionID, long cameraID, PTZDirection ptzDirection, PTZZoom ptzZoom, PTZSpeed ptzSpeed) {
            return base.Channel.Set_PTZ(sessionID, cameraID, ptzDirection, ptzZoom, ptzSpeed);
        }
        
        public ArchiveRanges Request_Archive_Ranges(string sessionID, long cameraEntityID) {
            return base.Channel.Request_Archive_Ranges(sessionID, cameraEntityID);
        }
        
        public CameraImage Request_Live_JPEG(string sessionID, long cameraEntityID, int imageWidth) {
            return base.Channel.Request_Live_JPEG(sessionID, cameraEntityID, imageWidth);
        }
        
        public CameraImage Request_Archive_JPEG(string sessionID, long cameraEntityID, int imageWidth, long timestamp) {
            return base.Channel.Request_Archive_JPEG(sessionID, cameraEntityID, imageWidth, timestamp);
        }
        
        public CameraImage Request_Archive_JPEG_Stepwise(string sessionID, long cameraEntityID, int imageWidth, long timestamp, StepDirection direction) {
            return base.Channel.Request_Archive_JPEG_Stepwise(sessionID, cameraEntityID, imageWidth, timestamp, direction);
        }
        
        public ErrorObject Prepare_Archive_JPEG_Stream(string sessionID, long cameraEntityID, long beginTimestamp, long endTimestamp) {
            return base.Channel.Prepare_Archive_JPEG_Stream(sessionID, cameraEntityID, beginTimestamp, endTimestamp);
        }
        
        public CameraImage Request_Archive_JPEG_Stream(string sessionID, long cameraEntityID, int imageWidth) {
            return base.Channel.Request_Archive_JPEG_Stream(sessionID, cameraEntityID, imageWidth);
        }
        
        public ButtonEntities Request_Button_List(string sessionID) {
            return base.Channel.Request_Button_List(sessionID);
        }
        
        public ErrorObject Start_Button_Action(string sessionID, long buttonEntityID) {
            return base.Channel.Start_Button_Action(sessionID, buttonEntityID);
        }
        
        public ErrorObject Ping(string sessionID) {
            return base.Channel.Ping(sessionID);
        }
    }
}
