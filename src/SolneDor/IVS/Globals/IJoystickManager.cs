using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// This interface serves as the main entry point to the SolneDor joystick support
    /// </summary>
    public interface IJoystickManager
    {
        /// <summary>
        /// Querys the minimum value of the normal joystick axes
        /// </summary>
        int AxisMinValue { get; }
        /// <summary>
        /// Querys the maximum value of the normal joystick axes
        /// </summary>
        int AxisMaxValue { get; }
        /// <summary>
        /// Is raised whenever a button of a configured joystick is pressed or released
        /// </summary>
        event Action<long, JoystickButtonAction> ButtonAction;
        /// <summary>
        /// Is raised whenever a normal axis of a configured joystick is moved
        /// </summary>
        event Action<long, long, long, long> JoystickMove;
        /// <summary>
        /// Is raised whenever a shuttle axis of a configured joystick is moved
        /// </summary>
        event Action<long, long> ShuttleMove;
        /// <summary>
        /// Is raised whenever a jog axis of a configured joystick is moved
        /// </summary>
        event Action<long, long> JogMove;
        /// <summary>
        /// Collection of all ids of all joystick devices recognized by the system.
        /// </summary>
        IEnumerable<long> JoystickIds { get; }
        /// <summary>
        /// Gets the device name of the given joystick
        /// </summary>
        /// <param name="joystickId">Id of the joystick</param>
        /// <returns>The name of the joystick</returns>
        string GetJoystickName(long joystickId);
        /// <summary>
        /// Gets the joystick configuration of the given joystick device by id
        /// </summary>
        /// <param name="joystickId">Id of the joystick</param>
        /// <returns>Instance of the currently set joystick configuration</returns>
        JoystickConfiguration GetJoystickConfiguration(long joystickId);
        /// <summary>
        /// Sets a joystick configuration for the given joystick device
        /// </summary>
        /// <param name="joyStichId">Id of the joystick</param>
        /// <param name="conf">Instance of the new joystick configuration</param>
        void SetJoystickConfiguration(long joyStichId, JoystickConfiguration conf);
        /// <summary>
        /// Enters configuration mode. When configuration mode is active, 
        /// buttonPressedDelegate feedback to the configuration application is possible.
        /// While in configuration mode, button presses and archive actions will not be mapped.
        /// </summary>
        /// <param name="buttonPressedDelegate">Delegate called when a normal joystick button is pressed</param>
        /// <param name="virtualbuttonPressedDelegate">Delegate called when a virtual joystick button conrol (for instance a shuttle is moved beyong its dead zone)</param>
        void StartConfigurationMode(Action<long, long> buttonPressedDelegate, Action<long, long> virtualbuttonPressedDelegate);
        /// <summary>
        /// Abort configuration mode
        /// </summary>
        void EndConfigurationMode();
    }
}
