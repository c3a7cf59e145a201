using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace SolneDor.IVS.VideoWallInterface.SAG
{
    [Serializable]
    [DataContract(Name="LayerInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class LayerInfo : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private GridElementInfo[] GridElementsField;

        [OptionalField]
        private long LayerIDField;

        [OptionalField]
        private string LayerNameField;

        [OptionalField]
        private int errorCodeField;

        [OptionalField]
        private string errorDescriptionField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public GridElementInfo[] GridElements
        {
            get
            {
                return this.GridElementsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.GridElementsField, value) != true))
                {
                    this.GridElementsField = value;
                    this.RaisePropertyChanged("GridElements");
                }
            }
        }
        
        [DataMember]
        public long LayerID
        {
            get
            {
                return this.LayerIDField;
            }
            set
            {
                if ((this.LayerIDField.Equals(value) != true))
                {
                    this.LayerIDField = value;
                    this.RaisePropertyChanged("LayerID");
                }
            }
        }
        
        [DataMember]
        public string LayerName
        {
            get
            {
                return this.LayerNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LayerNameField, value) != true))
                {
                    this.LayerNameField = value;
                    this.RaisePropertyChanged("LayerName");
                }
            }
        }
        
        [DataMember]
        public int errorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                if ((this.errorCodeField.Equals(value) != true))
                {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [DataMember]
        public string errorDescription
        {
            get
            {
                return this.errorDescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.errorDescriptionField, value) != true))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="GridElementInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class GridElementInfo : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private long EntityIDField;

        [OptionalField]
        private float HeightField;

        [OptionalField]
        private float WidthField;

        [OptionalField]
        private float XField;

        [OptionalField]
        private float YField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public long EntityID
        {
            get
            {
                return this.EntityIDField;
            }
            set
            {
                if ((this.EntityIDField.Equals(value) != true))
                {
                    this.EntityIDField = value;
                    this.RaisePropertyChanged("EntityID");
                }
            }
        }
        
        [DataMember]
        public float Height
        {
            get
            {
                return this.HeightField;
            }
            set
            {
                if ((this.HeightField.Equals(value) != true))
                {
                    this.HeightField = value;
                    this.RaisePropertyChanged("Height");
                }
            }
        }
        
        [DataMember]
        public float Width
        {
            get
            {
                return this.WidthField;
            }
            set
            {
                if ((this.WidthField.Equals(value) != true))
                {
                    this.WidthField = value;
                    this.RaisePropertyChanged("Width");
                }
            }
        }
        
        [DataMember]
        public float X
        {
            get
            {
                return this.XField;
            }
            set
            {
                if ((this.XField.Equals(value) != true))
                {
                    this.XField = value;
                    this.RaisePropertyChanged("X");
                }
            }
        }
        
        [DataMember]
        public float Y
        {
            get
            {
                return this.YField;
            }
            set
            {
                if ((this.YField.Equals(value) != true))
                {
                    this.YField = value;
                    this.RaisePropertyChanged("Y");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="WebPageEntities", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class WebPageEntities : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private WebPageEntityInfo[] entitiesField;

        [OptionalField]
        private int errorCodeField;

        [OptionalField]
        private string errorDescriptionField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public WebPageEntityInfo[] entities
        {
            get
            {
                return this.entitiesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.entitiesField, value) != true))
                {
                    this.entitiesField = value;
                    this.RaisePropertyChanged("entities");
                }
            }
        }
        
        [DataMember]
        public int errorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                if ((this.errorCodeField.Equals(value) != true))
                {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [DataMember]
        public string errorDescription
        {
            get
            {
                return this.errorDescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.errorDescriptionField, value) != true))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="WebPageEntityInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public struct WebPageEntityInfo : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private long EntityIDField;

        [OptionalField]
        private string EntityNameField;

        [OptionalField]
        private string URLField;

        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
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

        [DataMember()]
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

        [DataMember()]
        public string URL {
            get {
                return this.URLField;
            }
            set {
                if ((object.ReferenceEquals(this.URLField, value) != true)) {
                    this.URLField = value;
                    this.RaisePropertyChanged("URL");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="ArchiveRanges", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class ArchiveRanges : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private ArchiveRange[] archiveRangesField;

        [OptionalField]
        private int errorCodeField;

        [OptionalField]
        private string errorDescriptionField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public ArchiveRange[] archiveRanges
        {
            get
            {
                return this.archiveRangesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.archiveRangesField, value) != true))
                {
                    this.archiveRangesField = value;
                    this.RaisePropertyChanged("archiveRanges");
                }
            }
        }
        
        [DataMember]
        public int errorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                if ((this.errorCodeField.Equals(value) != true))
                {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [DataMember]
        public string errorDescription
        {
            get
            {
                return this.errorDescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.errorDescriptionField, value) != true))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="ArchiveRange", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public struct ArchiveRange : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private long beginField;

        [OptionalField]
        private long endField;

        [OptionalField]
        private int typeField;

        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [DataMember()]
        public long begin {
            get {
                return this.beginField;
            }
            set {
                if ((this.beginField.Equals(value) != true)) {
                    this.beginField = value;
                    this.RaisePropertyChanged("begin");
                }
            }
        }

        [DataMember()]
        public long end {
            get {
                return this.endField;
            }
            set {
                if ((this.endField.Equals(value) != true)) {
                    this.endField = value;
                    this.RaisePropertyChanged("end");
                }
            }
        }

        [DataMember()]
        public int type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="CameraImage", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class CameraImage : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private camera CameraField;

        [OptionalField]
        private int errorCodeField;

        [OptionalField]
        private string errorDescriptionField;

        [OptionalField]
        private long timestampField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public camera Camera
        {
            get
            {
                return this.CameraField;
            }
            set
            {
                if ((this.CameraField.Equals(value) != true))
                {
                    this.CameraField = value;
                    this.RaisePropertyChanged("Camera");
                }
            }
        }
        
        [DataMember]
        public int errorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                if ((this.errorCodeField.Equals(value) != true))
                {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [DataMember]
        public string errorDescription
        {
            get
            {
                return this.errorDescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.errorDescriptionField, value) != true))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
        
        [DataMember]
        public long timestamp
        {
            get
            {
                return this.timestampField;
            }
            set
            {
                if ((this.timestampField.Equals(value) != true))
                {
                    this.timestampField = value;
                    this.RaisePropertyChanged("timestamp");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DataContract(Name="ButtonEntities", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DebuggerStepThrough]
    public class ButtonEntities : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField]
        private ButtonEntityInfo[] entitiesField;

        [OptionalField]
        private int errorCodeField;

        [OptionalField]
        private string errorDescriptionField;
        
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public ButtonEntityInfo[] entities
        {
            get
            {
                return this.entitiesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.entitiesField, value) != true))
                {
                    this.entitiesField = value;
                    this.RaisePropertyChanged("entities");
                }
            }
        }
        
        [DataMember]
        public int errorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                if ((this.errorCodeField.Equals(value) != true))
                {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [DataMember]
        public string errorDescription
        {
            get
            {
                return this.errorDescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.errorDescriptionField, value) != true))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
