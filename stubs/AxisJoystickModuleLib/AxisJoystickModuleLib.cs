// Stand-in for the COM type library AxisJoystickModuleLib (joystick T8311, keypad T8312 and jog
// dial T8313 of the Axis control board), which can't be had here. It holds only the handler,
// device and event types the three 009 COM drivers use. No device is attached, so every handler
// enumerates none; a test may attach a keypad (AxisKeyPadHandler.Attached) and press its keys.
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
        public int Id { get; private set; }
        public string ProductGuid { get; private set; }

        public event _IAxisJoystickEvents_JoystickMoveEventHandler JoystickMove;
        public event _IAxisJoystickEvents_ButtonDownEventHandler ButtonDown;
        public event _IAxisJoystickEvents_ButtonUpEventHandler ButtonUp;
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
        public int Id { get; private set; }

        public event _IAxisJogDialEvents_ButtonDownEventHandler ButtonDown;
        public event _IAxisJogDialEvents_ButtonUpEventHandler ButtonUp;
        public event _IAxisJogDialEvents_ShuttleMoveEventHandler ShuttleMove;
        public event _IAxisJogDialEvents_JogMoveEventHandler JogMove;
        public event _IAxisJogDialEvents_ErrorEventHandler Error;
    }

    public class AxisJoystickHandler
    {
        private readonly List<AxisJoystick> _attached = new List<AxisJoystick>();

        public int EnumerateJoysticks()
        {
            return _attached.Count;
        }

        public AxisJoystick GetJoystick(int index)
        {
            return _attached[index];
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
        private readonly List<AxisJogDial> _attached = new List<AxisJogDial>();

        public int EnumerateJogDials()
        {
            return _attached.Count;
        }

        public AxisJogDial GetJogDial(int index)
        {
            return _attached[index];
        }
    }
}
