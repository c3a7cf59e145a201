// Stand-in for SlimDX.DirectInput (the DirectInput game-controller API), which can't be had here.
// It holds only the members the 009 DirectInput joystick drivers call. No real device is ever
// found: DirectInput.AttachedDevices starts empty, and a test attaches a StandInDevice to it,
// whose state it then sets; the device signals the notification handle of an acquired joystick,
// the way DirectInput does on new input.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SlimDX.DirectInput
{
    public enum DeviceClass
    {
        All = 0,
        GameController = 4
    }

    [Flags]
    public enum DeviceEnumerationFlags
    {
        AllDevices = 0,
        AttachedOnly = 1
    }

    [Flags]
    public enum CooperativeLevel
    {
        NonExclusive = 2,
        Background = 8
    }

    [Flags]
    public enum ObjectDeviceType
    {
        Axis = 3
    }

    public class DirectInputException : Exception
    {
        public DirectInputException(string message) : base(message) { }
    }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
        public DeviceClass Type { get; set; }
    }

    public class DeviceObjectInstance
    {
    }

    public class Capabilities
    {
        public int AxesCount { get; internal set; }
        public int ButtonCount { get; internal set; }
    }

    public class JoystickState
    {
        private bool[] _buttons = new bool[128];

        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int RotationX { get; set; }

        public bool[] GetButtons()
        {
            return (bool[])_buttons.Clone();
        }

        public void SetButton(int index, bool pressed)
        {
            _buttons[index] = pressed;
        }

        internal JoystickState Copy()
        {
            JoystickState s = (JoystickState)MemberwiseClone();
            s._buttons = GetButtons();
            return s;
        }
    }

    /// <summary>
    /// A game controller as it would be plugged in. The state starts centred with no button
    /// pressed; Update sets a new state and signals an acquired joystick.
    /// </summary>
    public class StandInDevice
    {
        private readonly object _lock = new object();
        private JoystickState _state = new JoystickState();
        private WaitHandle _notification;
        private bool _acquired;

        public StandInDevice(Guid productGuid, string productName, int axesCount, int buttonCount)
        {
            Instance = new DeviceInstance { InstanceGuid = Guid.NewGuid(), ProductGuid = productGuid, ProductName = productName, Type = DeviceClass.GameController };
            AxesCount = axesCount;
            ButtonCount = buttonCount;
        }

        public DeviceInstance Instance { get; private set; }
        public int AxesCount { get; private set; }
        public int ButtonCount { get; private set; }
        public int RangeMin { get; internal set; }
        public int RangeMax { get; internal set; }

        public void Update(JoystickState state)
        {
            EventWaitHandle signal;
            lock (_lock)
            {
                _state = state.Copy();
                signal = _acquired ? _notification as EventWaitHandle : null;
            }
            if (signal != null)
            {
                signal.Set();
            }
        }

        internal JoystickState Read()
        {
            lock (_lock)
            {
                if (!_acquired)
                {
                    throw new DirectInputException("Device not acquired");
                }
                return _state.Copy();
            }
        }

        internal void SetNotification(WaitHandle handle)
        {
            lock (_lock) { _notification = handle; }
        }

        internal void SetAcquired(bool acquired)
        {
            lock (_lock) { _acquired = acquired; }
        }
    }

    public class DirectInput
    {
        /// <summary>
        /// The devices plugged in; none unless a test attaches one.
        /// </summary>
        public static readonly List<StandInDevice> AttachedDevices = new List<StandInDevice>();

        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            List<DeviceInstance> ret = new List<DeviceInstance>();
            lock (AttachedDevices)
            {
                foreach (StandInDevice d in AttachedDevices)
                {
                    if (deviceClass == DeviceClass.All || d.Instance.Type == deviceClass)
                    {
                        ret.Add(d.Instance);
                    }
                }
            }
            return ret;
        }

        internal static StandInDevice Find(Guid instanceGuid)
        {
            lock (AttachedDevices)
            {
                StandInDevice d = AttachedDevices.Find(x => x.Instance.InstanceGuid == instanceGuid);
                if (d == null)
                {
                    throw new DirectInputException("Device not attached: " + instanceGuid);
                }
                return d;
            }
        }
    }

    public class DeviceProperties
    {
        private readonly StandInDevice _device;

        internal DeviceProperties(StandInDevice device)
        {
            _device = device;
        }

        public void SetRange(int lowerBound, int upperBound)
        {
            _device.RangeMin = lowerBound;
            _device.RangeMax = upperBound;
        }
    }

    public class Joystick
    {
        private readonly StandInDevice _device;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            _device = DirectInput.Find(instanceGuid);
            Capabilities = new Capabilities { AxesCount = _device.AxesCount, ButtonCount = _device.ButtonCount };
            Properties = new DeviceProperties(_device);
        }

        public Capabilities Capabilities { get; private set; }
        public DeviceProperties Properties { get; private set; }

        public DeviceInstance Information
        {
            get { return _device.Instance; }
        }

        public void SetCooperativeLevel(IntPtr handle, CooperativeLevel flags)
        {
        }

        public IList<DeviceObjectInstance> GetObjects(ObjectDeviceType objectType)
        {
            List<DeviceObjectInstance> ret = new List<DeviceObjectInstance>();
            if ((objectType & ObjectDeviceType.Axis) != 0)
            {
                for (int i = 0; i < _device.AxesCount; i++)
                {
                    ret.Add(new DeviceObjectInstance());
                }
            }
            return ret;
        }

        public void SetNotification(WaitHandle eventHandle)
        {
            _device.SetNotification(eventHandle);
        }

        public void Acquire()
        {
            _device.SetAcquired(true);
        }

        public JoystickState GetCurrentState()
        {
            return _device.Read();
        }
    }
}
