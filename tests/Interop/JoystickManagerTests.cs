using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AxisJoystickModuleLib;
using SlimDX.DirectInput;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Interop
{
    public class JoystickManagerTests
    {
        /// <summary>
        /// The factory keeps one manager per process; each step here starts a fresh one, as a
        /// program start would.
        /// </summary>
        private static IJoystickManager startManager()
        {
            typeof(JoystickManagerFactory).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return JoystickManagerFactory.GetInstance();
        }

        [Fact]
        public void ManagerFindsNoDeviceThenHandsStandInEventsToListeners()
        {
            Assert.Empty(startManager().JoystickIds);

            var device = new StandInDevice(Guid.NewGuid(), "Stand-in pad", 3, 4);
            var stored = new JoystickConfiguration { InstanceID = device.Instance.InstanceGuid.ToString(), Enabled = true };
            var home = new JoystickButtonAction { Category = JoystickButtonActionCategory.PTZAction, Type = JoystickButtonActionType.PTZHome };
            stored.ButtonConfigurations.Add(new JoystickButtonConfiguration { ButtonNumber = 2, ButtonAction = home });
            lock (DirectInput.AttachedDevices) { DirectInput.AttachedDevices.Add(device); }
            Configuration.Conf.JoystickConfigurations.Add(stored);
            try
            {
                IJoystickManager manager = startManager();
                long id = manager.JoystickIds.Single();
                var moved = new ManualResetEventSlim();
                var pressed = new ManualResetEventSlim();
                long[] move = null;
                JoystickButtonAction action = null;
                manager.JoystickMove += (j, x, y, z) => { move = new[] { j, x, y, z }; moved.Set(); };
                manager.ButtonAction += (j, a) => { if (a.ButtonDown) { action = a; pressed.Set(); } };

                var state = new JoystickState { X = 10000 };
                state.SetButton(2, true);
                device.Update(state);

                Assert.True(moved.Wait(5000) && pressed.Wait(5000));
                Assert.Equal(new long[] { id, 10000, 0, 0 }, move);
                Assert.Equal(JoystickButtonActionType.PTZHome, action.Type);
            }
            finally
            {
                lock (DirectInput.AttachedDevices) { DirectInput.AttachedDevices.Remove(device); }
                Configuration.Conf.JoystickConfigurations.Remove(stored);
            }
        }

        private static JoystickButtonConfiguration buttonConf(int number, JoystickButtonActionType type)
        {
            var action = new JoystickButtonAction { Category = JoystickButtonActionCategory.PTZAction, Type = type };
            return new JoystickButtonConfiguration { ButtonNumber = number, ButtonAction = action };
        }

        [Fact]
        public void KeypadJoinsTwoDigitsAndSendsALoneDigitAfterTheTimeout()
        {
            var keypad = new AxisKeyPad(5);
            var stored = new JoystickConfiguration { InstanceID = "AxisT8312Keypad_5", Enabled = true, VirtualButtonsEnabled = true, VirtualButtonsTimeout = 100 };
            stored.VirtualButtonConfigurations.Add(buttonConf(47, JoystickButtonActionType.PTZPreset));
            stored.VirtualButtonConfigurations.Add(buttonConf(4, JoystickButtonActionType.PTZHome));
            AxisKeyPadHandler.Attached.Add(keypad);
            Configuration.Conf.JoystickConfigurations.Add(stored);
            try
            {
                IJoystickManager manager = startManager();
                var sent = new BlockingCollection<JoystickButtonActionType>();
                manager.ButtonAction += (j, a) => { if (a.ButtonDown) sent.Add(a.Type); };
                JoystickButtonActionType type;

                keypad.PressKey(4);
                keypad.PressKey(7);
                Assert.True(sent.TryTake(out type, 5000));
                Assert.Equal(JoystickButtonActionType.PTZPreset, type);

                keypad.PressKey(4);
                Assert.True(sent.TryTake(out type, 5000));
                Assert.Equal(JoystickButtonActionType.PTZHome, type);
            }
            finally
            {
                AxisKeyPadHandler.Attached.Remove(keypad);
                Configuration.Conf.JoystickConfigurations.Remove(stored);
            }
        }
    

        [Fact]
        public void JoystickAndJogDialEventsBecomeMovesAndActionsAsConfigured()
        {
            // The product id the T8311 driver accepts.
            var joystick = new AxisJoystick(7, "113107c0-0000-0000-0000-504944564944");
            var jogDial = new AxisJogDial(3);
            var stick = new JoystickConfiguration { InstanceID = joystick.ProductGuid + "_7", YAxisReverted = true, ZAxisEnabled = false };
            stick.ButtonConfigurations.Add(buttonConf(3, JoystickButtonActionType.PTZHome));
            var dial = new JoystickConfiguration { InstanceID = "AxisT8313JogDial_3" };
            dial.ButtonConfigurations.Add(buttonConf(0, JoystickButtonActionType.PTZPreset));
            AxisJoystickHandler.Attached.Add(joystick);
            AxisJogDialHandler.Attached.Add(jogDial);
            Configuration.Conf.JoystickConfigurations.AddRange(new[] { stick, dial });
            try
            {
                IJoystickManager manager = startManager();
                long stickId = manager.JoystickIds.Single(j => manager.GetJoystickName(j) == "Axis T8311 Joystick");
                long dialId = manager.JoystickIds.Single(j => manager.GetJoystickName(j) == "Axis T8313 Jogdial");
                var seen = new List<string>();
                manager.JoystickMove += (j, x, y, z) => seen.Add($"move {j} {x} {y} {z}");
                manager.ButtonAction += (j, a) => { if (a.ButtonDown) seen.Add($"button {j} {a.Type}"); };
                manager.ShuttleMove += (j, v) => seen.Add($"shuttle {j} {v}");
                manager.JogMove += (j, v) => seen.Add($"jog {j} {v}");

                joystick.Move(500, -1000, 1000);
                joystick.PressButton(3);
                jogDial.PressButton(1);
                jogDial.TurnShuttle(-2);
                jogDial.TurnJog(4);

                // Half right is 5000 on the common scale, 4375 after the response curve; full
                // back is reverted by the configuration; Z is off.
                Assert.Equal(new[] { $"move {stickId} 4375 -10000 0", $"button {stickId} PTZHome", $"button {dialId} PTZPreset",
                    $"shuttle {dialId} -1000", $"jog {dialId} 4" }, seen);
            }
            finally
            {
                AxisJoystickHandler.Attached.Remove(joystick);
                AxisJogDialHandler.Attached.Remove(jogDial);
                Configuration.Conf.JoystickConfigurations.Remove(stick);
                Configuration.Conf.JoystickConfigurations.Remove(dial);
            }
        }
    }
}
