using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Links one button number to the action it triggers.
    /// </summary>
    [Serializable]
    public class JoystickButtonConfiguration
    {
        public int ButtonNumber = 0;
        /// <summary>
        /// Generic button action (only one of them is used)
        /// </summary>
        public JoystickButtonAction ButtonAction = new PresetAction(); 
        
    }
}
