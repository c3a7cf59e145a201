/*
 * SIP and audio settings. OldSipSettings converts into SipSettings, which persists account, proxy,
 * keep-alive, gain and volume values but reads ports, audio devices, echo cancellation and mic
 * boost from the global Configuration.Conf on each access. AudioSettings holds volume and mute for
 * one entity and raises AudioChangedEvent through Utilities.CallDelegate whenever a value actually
 * changes. GetSettings finds the entry for an entity in the configuration's camera list, or
 * creates it there, seeded from the global audio configuration.
 */
using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class OldSipSettings
    {
        public bool Enabled;
        /// <summary>
        /// This older form stores ports, devices, echo cancellation and mic boost per instance.
        /// convert does not carry those over, because SipSettings reads them from
        /// Configuration.Conf.
        /// </summary>
        public int SipListenPort = 5060;
        public int RtpListenPort = 7000;
        public int MaxLines = 20;
        public string LoginID = "";
        public string Password = "";
        public string DisplayName = "";
        public string Proxy = "";
        public string OutboundProxy = "";
        public bool UseProxy = true;
        public bool UseKeepAlive = true;
        public int KeepAliveInterval = 10; //in seconds
        public bool UseAutoGainController = true;
        public int AutoGainLevel = 8000;
        public bool UseEchoNoiceCancellation = true;
        public int RegistrationInterval = 3600; //in seconds
        public int AudioInputVolume = 50; //in Percent
        public int AudioOutputVolume = 50; //in Percent
        public string AudioInputDevice = "";
        public string AudioOutputDevice = "";
        public bool UseMicBoost;

        //convert to the new configuration
        internal SipSettings convert()
        {
            // Copies each persisted SipSettings field one to one. Fields not set here keep the
            // initializer values of SipSettings.
            SipSettings s = new SipSettings();
            
            s.Enabled = Enabled;
            s.MaxLines = MaxLines;
            s.LoginID = LoginID;
            s.Password = Password;
            s.DisplayName = DisplayName;
            s.Proxy = Proxy;
            s.OutboundProxy = OutboundProxy;
            s.UseProxy = UseProxy;
            s.UseKeepAlive = UseKeepAlive;
            s.KeepAliveInterval = KeepAliveInterval;
            s.UseAutoGainController = UseAutoGainController;
            s.AutoGainLevel = AutoGainLevel;
            s.RegistrationInterval = RegistrationInterval;
            s.AudioInputVolume = AudioInputVolume;
            s.AudioOutputVolume = AudioOutputVolume;

            return s;
        }
    }

    [Serializable]
    public class SipSettings
    {
        public bool Enabled;
        public int     MaxLines = 20;
        public string  LoginID = "";
        public string  Password = "";
        public string  DisplayName = "";
        public string  Proxy = "";
        public string  OutboundProxy = "";
        public bool    UseProxy = true;
        public bool    UseKeepAlive = true;
        public int     KeepAliveInterval = 10; //in seconds
        public bool    UseAutoGainController = true;
        public int     AutoGainLevel = 8000;
        public int     RegistrationInterval = 3600; //in seconds
        public int     AudioInputVolume = 50; //in Percent
        public int     AudioOutputVolume = 50; //in Percent

        /// <summary>
        /// XmlIgnore keeps these getter-only values out of the serialized settings, so they always
        /// follow the current Configuration.Conf rather than a saved copy.
        /// </summary>
        [XmlIgnore]
        public string AudioInputDevice
        {
            get
            {
                return Configuration.Conf.SipInputDevice;
            }
        }

        [XmlIgnore]
        public string AudioOutputDevice
        {
            get
            {
                return Configuration.Conf.SipOutputDevice;
            }
        }

        [XmlIgnore]
        public int SipListenPort
        {
            get
            {
                return Configuration.Conf.SipListenBasePort;
            }
        }

        [XmlIgnore]
        public int RtpListenPort
        {
            get
            {
                return Configuration.Conf.SipRtpBasePort;
            }
        }

        [XmlIgnore]
        public bool UseEchoNoiceCancellation
        {
            get
            {
                return Configuration.Conf.SipUseEchoNoiceCancellation;
            }
        }

        [XmlIgnore]
        public bool UseMicBoost
        {
            get
            {
                return Configuration.Conf.SipUseMicBoost;
            }
        }

        //clone current settings to be usable as work object
        internal SipSettings cloneSettings()
        {
            // Builds a separate work object with the same persisted fields, so assigning its
            // fields leaves this instance unchanged. The Conf-backed properties need no copying,
            // since both objects read the same global values.
            SipSettings s = new SipSettings();

            s.Enabled = Enabled;
            s.MaxLines = MaxLines;
            s.LoginID = LoginID;
            s.Password = Password;
            s.DisplayName = DisplayName;
            s.Proxy = Proxy;
            s.OutboundProxy = OutboundProxy;
            s.UseProxy = UseProxy;
            s.UseKeepAlive = UseKeepAlive;
            s.KeepAliveInterval = KeepAliveInterval;
            s.UseAutoGainController = UseAutoGainController;
            s.AutoGainLevel = AutoGainLevel;
            s.RegistrationInterval = RegistrationInterval;
            s.AudioInputVolume = AudioInputVolume;
            s.AudioOutputVolume = AudioOutputVolume;

            return s;
        }
    }

    [Serializable]
    public class AudioSettings
    {
        public long ID;
        /// <summary>
        /// Volume starts at 50. The setters compare before assigning, so writing the current value
        /// fires nothing.
        /// </summary>
        private int _volume = 50;
        public string OutputDevice = "";
        public bool Mute
        {
            get
            {
                return _mute;
            }
            set
            {
                if (_mute != value)
                {
                    _mute = value;
                    fireAudioChanged();
                }
            }
        }
        private bool _mute;

        [XmlIgnore]
        private bool _permanentOn;
        /// <summary>
        /// The handler is a plain public field rather than an event, so any caller can replace or
        /// clear it. XmlIgnore keeps subscribers out of serialization.
        /// </summary>
        [XmlIgnore]
        public EventHandler AudioChangedEvent;

        public int Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    fireAudioChanged();
                }
            }
        }

        /// <summary>
        /// Not persisted by XmlSerializer, so a loaded instance starts with PermanentOn false.
        /// Changing it still raises AudioChangedEvent, as Volume and Mute do.
        /// </summary>
        [XmlIgnore]
        public bool PermanentOn
        {
            get
            {
                return _permanentOn;
            }
            set
            {
                if (_permanentOn != value)
                {
                    _permanentOn = value;
                    fireAudioChanged();
                }
            }
        }

        private void fireAudioChanged()
        {
            // The null check lets setters run with no subscriber, as on a freshly created or
            // deserialized instance. The string passed to Utilities.CallDelegate names this method
            // and the instance ID.
            if (AudioChangedEvent != null)
            {
                Utilities.CallDelegate("[AudioSettings<" + ID + ">.fireAudioChanged]", AudioChangedEvent, this, EventArgs.Empty);
            }
        }

        //overload to get the setting object for a entity as instance
        public static AudioSettings GetSettings(long entityID)
        {
            // Linear search over CameraSpezificAudioSettings. The first entry with a matching ID
            // wins, so any duplicates after it are never returned.
            AudioSettings sett = null;
            //look for id in camera specific settings
            foreach (AudioSettings aset in Configuration.Conf.CameraSpezificAudioSettings)
            {
                if (aset.ID == entityID)
                {
                    sett = aset;
                    break;
                }
            }

            //Create a new one when id is not known to avoid null
            if (sett == null)
            {
                // Seeds a missing entry from the global AudioConfiguration. No event fires here,
                // since AudioChangedEvent is still null. Adding it to the list makes later calls
                // for the same ID return this same instance, so changes made through it are kept.
                sett = new AudioSettings();
                sett.Volume = Configuration.Conf.AudioConfiguration.Volume;
                sett.Mute = Configuration.Conf.AudioConfiguration.Mute;
                sett.ID = entityID;
                
                Configuration.Conf.CameraSpezificAudioSettings.Add(sett);
            }

            return sett;
        }
    }
}
