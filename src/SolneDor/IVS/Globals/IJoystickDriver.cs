using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Interface definition for a joystick or a joystick driver
    /// </summary>
    interface IJoystickDriver
    {
        /// <summary>
        /// Id of the joystick
        /// </summary>
        long JosytickId { get; }
        /// <summary>
        /// Name of the joystick
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Raised when a virtual button is pressed (E.G. for axis values outside the dead zone)
        /// </summary>
        event Action<long, long> VirtualButtonDown;
        /// <summary>
        /// Raised when a virtual button is released (E.G. for axis values moving inside the dead zone)
        /// </summary>
        event Action<long, long> VirtualButtonUp;
        /// <summary>
        /// Raised when a button is pressed
        /// </summary>
        event Action<long, long> ButtonDown;
        /// <summary>
        /// Raised when a button is released
        /// </summary>
        event Action<long, long> ButtonUp;
        /// <summary>
        /// Raised when the normal axis are moved
        /// </summary>
        event Action<long, long, long, long> JoystickMove;
        /// <summary>
        /// Raised when a shuttle is moved
        /// </summary>
        event Action<long, long> ShuttleMove;
        /// <summary>
        /// Raised whan a Jog is moved
        /// </summary>
        event Action<long, long> JogMove;
        /// <summary>
        /// Returns a new instance of JoystickConfiguration that matches this drivers capabilities
        /// </summary>
        /// <returns>Instance of joystick configuration</returns>
        JoystickConfiguration GetDefaultConfiguration();
    }
}
