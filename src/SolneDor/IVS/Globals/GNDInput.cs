/*
 * Configuration of a network-fed trigger: connection settings (protocol, target, listener port,
 * credentials), the value to match as ASCII or hex bytes, and a dead time. Copying follows the
 * entity pattern in which createCopy supplies a blank instance and doCopy fills it, then hands on
 * to the base class for inherited state.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public class GNDInput : Trigger
    {
        public GNDInput()
            : this(-1L, "unnamed")
        {
        }

        public GNDInput(long id, string name)
            : this(id, name, 3004L)
        {
        }

        /// <summary>
        /// Sets only the ASCII value and listener port; every other field keeps its initializer
        /// default, such as TCP and a 50000 dead time.
        /// </summary>
        public GNDInput(long id, string name, string ValueASCII, Int32 Port)
            : this(id, name, 3004L)
        {
            this.ValueASCII = ValueASCII;
            this.ListenerPort = Port;
        }

        public int InputNumber = 1; // starts at 1

        public string NetworkProtocol = "TCP";

        public string ConnectTo;

        public int ListenerPort;

        public long DeadTime = 50000;

        public string ValueType = "ASCII";

        public string User;

        public string Password;

        public string ValueASCII;

        public byte[] ValueHEX = new byte[0];

        public string ControlCharacter = "NONE";

        public GNDInput(long id, string name, long mediaID)
            : base(id, name, EntityType.GNDInput, mediaID)
        {
        }

        protected override IEntity createCopy()
        {
            return new GNDInput();
        }

        protected override void doCopy(ref IEntity copy)
        {
            GNDInput clonedTrigger = copy as GNDInput;
            clonedTrigger.InputNumber = this.InputNumber;
            clonedTrigger.NetworkProtocol = this.NetworkProtocol;
            clonedTrigger.ConnectTo = this.ConnectTo;
            clonedTrigger.ListenerPort = this.ListenerPort;
            clonedTrigger.DeadTime = this.DeadTime;
            clonedTrigger.ValueType = this.ValueType;
            clonedTrigger.User = this.User;
            clonedTrigger.Password = this.Password;
            clonedTrigger.ValueASCII = this.ValueASCII;
            // ValueHEX gets a fresh array so the copy and source never share byte storage; an
            // empty source gives an empty copy.
            clonedTrigger.ValueHEX = new byte[this.ValueHEX.Length];
            Array.Copy(this.ValueHEX, clonedTrigger.ValueHEX, this.ValueHEX.Length);
            clonedTrigger.ControlCharacter = this.ControlCharacter;

            base.doCopy(ref copy);
        }
    }
}
