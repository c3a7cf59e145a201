/*
 * Serializable settings for one input device, holding its identity, its capabilities and user
 * options with their defaults; the capability fields are filled in by the drivers'
 * GetDefaultConfiguration. Device buttons and virtual buttons each keep their own list of button
 * configurations.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class JoystickConfiguration
    {
        public string InstanceID;
        public string ProductID;
        public long ID;
        public string Name;

        public bool VirtualButtonsAvailable = false;
        public bool VirtualButtonsEnabled;
        public int NumberOfAxis = 0;
        public int NumberOfButtons = 0;
        public int NumberOfVirtualButtons = 0;
        public bool JogdialAvailable = false;
        public bool ShuttleWheelAvailable = false;
        public int VirtualButtonsTimeout = 500;
        public bool YAxisReverted = false;
        public bool ZAxisEnabled = true;

        public bool Enabled = true;

        public List<JoystickButtonConfiguration> ButtonConfigurations = new List<JoystickButtonConfiguration>();
        public List<JoystickButtonConfiguration> VirtualButtonConfigurations = new List<JoystickButtonConfiguration>();
    }
}
