// Stand-in for the COM type library AxisJoystickModuleLib (joystick T8311, keypad T8312 and jog
// dial T8313 of the Axis control board), which can't be had here. It holds only the handler,
// device and event types the three 009 COM drivers use. No device is attached, so every handler
// enumerates none; a test may attach a joystick, a keypad or a jog dial (the handlers' Attached
// lists) and move it or press its buttons, which raises the device's events.
using System.Collections.Generic;

namespace AxisJoystickModuleLib
{
    public delegate void _IAxisJoystickEvents_JoystickMoveEventHandler(int id, int x, int y, int z);
    public delegate void _IAxisJoystickEvents_ButtonDownEventHandler(int id, int buttonId);
    public delegate void _IAxisJoystickEvents_ButtonUpEventHandler(int id, int buttonId);

    public delegate void _IAxisKeyPadEvents_ButtonDownEventHandler(int id, int buttonId);
    public delegate void _IAxisKeyPadEvents_ButtonUpEventHandler(int id, int buttonId);

    public delegate void _IAxisJogDialEvents_ButtonDownEventHandler(int id, int buttonId);
    public delegate void _IAxisJogDialEvents_ButtonUpEventHandler(int id, int buttonId);
    /// <summary>Shuttle ring position, -7 (full left) to 7 (full right), 0 at rest.</summary>
    public delegate void _IAxisJogDialEvents_ShuttleMoveEventHandler(int id, int val);
    /// <summary>Jog wheel steps since the last event, negative to the left.</summary>
    public delegate void _IAxisJogDialEvents_JogMoveEventHandler(int id, int val);
    public delegate void _IAxisJogDialEvents_ErrorEventHandler(int id, int code, string description);

    public class AxisJoystick
    {
        public AxisJoystick(int id, string productGuid)
        {
            Id = id;
            ProductGuid = productGuid;
        }

        public int Id { get; private set; }
        public string ProductGuid { get; private set; }

        public event _IAxisJoystickEvents_JoystickMoveEventHandler JoystickMove;
        public event _IAxisJoystickEvents_ButtonDownEventHandler ButtonDown;
        public event _IAxisJoystickEvents_ButtonUpEventHandler ButtonUp;

        /// <summary>
        /// Moves the stick to x, y, z, each in -1000..1000.
        /// </summary>
        public void Move(int x, int y, int z)
        {
            JoystickMove?.Invoke(Id, x, y, z);
        }

        public void PressButton(int buttonId)
        {
            ButtonDown?.Invoke(Id, buttonId);
            ButtonUp?.Invoke(Id, buttonId);
        }
    }

    public class AxisKeyPad
    {
        public AxisKeyPad(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }

        public event _IAxisKeyPadEvents_ButtonDownEventHandler ButtonDown;
        public event _IAxisKeyPadEvents_ButtonUpEventHandler ButtonUp;

        /// <summary>
        /// Presses and releases a key, reported the way the device does.
        /// </summary>
        public void PressKey(int buttonId)
        {
            ButtonDown?.Invoke(Id, buttonId);
            ButtonUp?.Invoke(Id, buttonId);
        }
    }

    public class AxisJogDial
    {
        public AxisJogDial(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }

        public event _IAxisJogDialEvents_ButtonDownEventHandler ButtonDown;
        public event _IAxisJogDialEvents_ButtonUpEventHandler ButtonUp;
        public event _IAxisJogDialEvents_ShuttleMoveEventHandler ShuttleMove;
        public event _IAxisJogDialEvents_JogMoveEventHandler JogMove;
        public event _IAxisJogDialEvents_ErrorEventHandler Error;

        /// <summary>
        /// Presses and releases a button; the device numbers its buttons from 1.
        /// </summary>
        public void PressButton(int buttonId)
        {
            ButtonDown?.Invoke(Id, buttonId);
            ButtonUp?.Invoke(Id, buttonId);
        }

        public void TurnShuttle(int position)
        {
            ShuttleMove?.Invoke(Id, position);
        }

        public void TurnJog(int steps)
        {
            JogMove?.Invoke(Id, steps);
        }
    }

    public class AxisJoystickHandler
    {
        /// <summary>
        /// The joysticks plugged in; none unless a test attaches one.
        /// </summary>
        public static readonly List<AxisJoystick> Attached = new List<AxisJoystick>();

        public int EnumerateJoysticks()
        {
            return Attached.Count;
        }

        public AxisJoystick GetJoystick(int index)
        {
            return Attached[index];
        }
    }

    public class AxisKeyPadHandler
    {
        /// <summary>
        /// The keypads plugged in; none unless a test attaches one.
        /// </summary>
        public static readonly List<AxisKeyPad> Attached = new List<AxisKeyPad>();

        public int EnumerateKeyPads()
        {
            return Attached.Count;
        }

        public AxisKeyPad GetKeyPad(int index)
        {
            return Attached[index];
        }
    }

    public class AxisJogDialHandler
    {
        /// <summary>
        /// The jog dials plugged in; none unless a test attaches one.
        /// </summary>
        public static readonly List<AxisJogDial> Attached = new List<AxisJogDial>();

        public int EnumerateJogDials()
        {
            return Attached.Count;
        }

        public AxisJogDial GetJogDial(int index)
        {
            return Attached[index];
        }
    }
}
