using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolneDor.IVS.VideoWallInterface.SAG
{
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0"), Serializable, DebuggerStepThrough, DataContract(Name="CameraEntities", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public class CameraEntities : IExtensibleDataObject, INotifyPropertyChanged
    {
        [OptionalField]
        private CameraEntityInfo[] entitiesField;
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private int errorCodeField;
        [OptionalField]
        private string errorDescriptionField;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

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
        public CameraEntityInfo[] entities
        {
            get
            {
                return this.entitiesField;
            }
            set
            {
                if (!object.ReferenceEquals(this.entitiesField, value))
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
                if (!this.errorCodeField.Equals(value))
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
                if (!object.ReferenceEquals(this.errorDescriptionField, value))
                {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
    }
}
