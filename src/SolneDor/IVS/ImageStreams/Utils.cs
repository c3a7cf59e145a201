/*
 * Byte helpers for stream parsing. ToUint and ToUlong build big-endian integers from single bytes;
 * the multicast reader uses them for its magic value and entity id. CheckForMxPEG walks the JPEG
 * segment chain looking for a marker, and CheckPort chooses whether a UDP port check is needed.
 */
using System;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.ImageStreams
{
	public class Utils
	{
	    /// <summary>
	    /// MJPEG multicast needs no port check and returns OK; every other protocol uses the
	    /// unicast demux's UDP port check.
	    /// </summary>
	    public static Error CheckPort()
	    {
            //MCast is not support --> hard code 
            if (Configuration.Conf.StreamingProtocol == StreamingProtocolType.MJPEG_Multicast)
            {
                return Error.OK;
            }
            return UdpUnicastDemuxEx.CheckUDPPort();
        }

        /// <summary>
        /// Data must start with SOI and APP0 (0xFFD8FFE0). Segments after APP0 must each be a
        /// comment (0xFFFE), and the result is true when the four bytes after a comment's length
        /// field match the constant. Any other marker gives false, and any exception, such as
        /// reading past the array, also gives false.
        /// </summary>
        public static bool CheckForMxPEG(byte[] data, int offset)
        {
            bool ret;
            try
            {
                UInt16 linsSize;
                ushort offMarker;
                UInt32 marker;
                offMarker = (ushort)offset;
                marker = (UInt32)Utilities.GetInt4(data, offMarker);

                if (marker != 0xFFD8FFE0)
                    ret = false;
                else
                {
                    offMarker = (ushort)(offMarker + 4);
                    linsSize = (UInt16)Utilities.GetInt2(data, (int)offMarker);
                    // A JPEG length field counts its own two bytes, so adding it at the length's
                    // position lands on the next marker.
                    offMarker += linsSize;

                    for (; ; )
                    {
                        marker = (UInt16)Utilities.GetInt2(data, (int)offMarker);
                        if (marker != 0xFFFE)
                        {
                            ret = false;
                            break;
                        }
                        offMarker = (ushort)(offMarker + 2);
                        marker = (UInt32)Utilities.GetInt4(data, (int)(offMarker + 2));
                        if (marker == 0x4D782020)
                        {
                            ret = true;
                            break;
                        }

                        linsSize = (UInt16)Utilities.GetInt2(data, (int)offMarker);
                        offMarker += linsSize;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

		/// <summary>
		/// Big-endian order, with b1 as the most significant byte: 0x12, 0x34, 0x56, 0x78 gives
		/// 0x12345678.
		/// </summary>
		public static uint ToUint(byte b1, byte b2, byte b3, byte b4)
		{
			uint i = 0;
			i = b1; i <<= 8;
			i += b2; i <<= 8;
			i += b3; i <<= 8;
			i += b4;
			return i;
		}

		/// <summary>
		/// Same big-endian order over eight bytes: after seven 8-bit shifts, b1 sits in the top
		/// byte.
		/// </summary>
		public static ulong ToUlong(byte b1, byte b2, byte b3, byte b4, byte b5, byte b6, byte b7, byte b8)
		{
			ulong l = 0;
			l = b1; l <<= 8;
			l += b2; l <<= 8;
			l += b3; l <<= 8; 
			l += b4; l <<= 8; 
			l += b5; l <<= 8; 
			l += b6; l <<= 8; 
			l += b7; l <<= 8; 
			l += b8;
			return l;
		}
	}
}
