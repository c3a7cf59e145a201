using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SolneDor.IVS.VideoWallInterface.SAG
{
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0"), Serializable, DebuggerStepThrough, DataContract(Name="CameraEntityInfo", Namespace="http://schemas.datacontract.org/2004/07/SolneDor.IVS.SoapServer")]
    public struct CameraEntityInfo : IExtensibleDataObject, INotifyPropertyChanged
    {
        [OptionalField]
        private bool canAutoDayNightField;
        [OptionalField]
        private bool canAutoFocusField;
        [OptionalField]
        private bool canAutoIrisField;
        [OptionalField]
        private bool canDayNightField;
        [OptionalField]
        private bool canFocusField;
        [OptionalField]
        private bool canIrisField;
        [OptionalField]
        private bool canPanTiltField;
        [OptionalField]
        private bool canZoomField;
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private long EntityIDField;
        [OptionalField]
        private string EntityNameField;

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
                if (!this.EntityIDField.Equals(value))
                {
                    this.EntityIDField = value;
                    this.RaisePropertyChanged("EntityID");
                }
            }
        }

        [DataMember]
        public string EntityName
        {
            get
            {
                return this.EntityNameField;
            }
            set
            {
                if (!object.ReferenceEquals(this.EntityNameField, value))
                {
                    this.EntityNameField = value;
                    this.RaisePropertyChanged("EntityName");
                }
            }
        }

        [DataMember]
        public bool canAutoDayNight
        {
            get
            {
                return this.canAutoDayNightField;
            }
            set
            {
                if (!this.canAutoDayNightField.Equals(value))
                {
                    this.canAutoDayNightField = value;
                    this.RaisePropertyChanged("canAutoDayNight");
                }
            }
        }

        [DataMember]
        public bool canAutoFocus
        {
            get
            {
                return this.canAutoFocusField;
            }
            set
            {
                if (!this.canAutoFocusField.Equals(value))
                {
                    this.canAutoFocusField = value;
                    this.RaisePropertyChanged("canAutoFocus");
                }
            }
        }

        [DataMember]
        public bool canAutoIris
        {
            get
            {
                return this.canAutoIrisField;
            }
            set
            {
                if (!this.canAutoIrisField.Equals(value))
                {
                    this.canAutoIrisField = value;
                    this.RaisePropertyChanged("canAutoIris");
                }
            }
        }

        [DataMember]
        public bool canDayNight
        {
            get
            {
                return this.canDayNightField;
            }
            set
            {
                if (!this.canDayNightField.Equals(value))
                {
                    this.canDayNightField = value;
                    this.RaisePropertyChanged("canDayNight");
                }
            }
        }

        [DataMember]
        public bool canFocus
        {
            get
            {
                return this.canFocusField;
            }
            set
            {
                if (!this.canFocusField.Equals(value))
                {
                    this.canFocusField = value;
                    this.RaisePropertyChanged("canFocus");
                }
            }
        }

        [DataMember]
        public bool canIris
        {
            get
            {
                return this.canIrisField;
            }
            set
            {
                if (!this.canIrisField.Equals(value))
                {
                    this.canIrisField = value;
                    this.RaisePropertyChanged("canIris");
                }
            }
        }

        [DataMember]
        public bool canPanTilt
        {
            get
            {
                return this.canPanTiltField;
            }
            set
            {
                if (!this.canPanTiltField.Equals(value))
                {
                    this.canPanTiltField = value;
                    this.RaisePropertyChanged("canPanTilt");
                }
            }
        }

        [DataMember]
        public bool canZoom
        {
            get
            {
                return this.canZoomField;
            }
            set
            {
                if (!this.canZoomField.Equals(value))
                {
                    this.canZoomField = value;
                    this.RaisePropertyChanged("canZoom");
                }
            }
        }
    }
}
