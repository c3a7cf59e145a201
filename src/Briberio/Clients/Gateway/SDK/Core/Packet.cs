/*
 * Describes a slice of a byte buffer by offset and length without copying it.
 */
namespace Briberio.Clients.Gateway.SDK.Core
{
    public class Packet
    {
        private int _offset;
        private int _length;
        private byte[] _data;

        public Packet(byte[] aData, int aOffset, int aLength)
        {
            _data = aData;
            _offset = aOffset;
            _length = aLength;
        }

        /// <summary>
        /// Returns the whole buffer, so readers must apply Offset and Length themselves.
        /// </summary>
        public byte[] GetData()
        {
            return this._data;
        }
        
        public int Length
        {
            get { return _length; }
        }

        public int Offset
        {
            get { return _offset; }
        }
    }
}
