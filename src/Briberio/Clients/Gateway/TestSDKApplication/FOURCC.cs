namespace Briberio.Clients.Gateway.TestSDKApplication
{
    /// <summary>
    /// Four-character codes of video formats.
    /// </summary>
    public static class FOURCC
    {
        /// <summary>
        /// The four characters of a code, lowest byte first (e.g. 0x47504A4D gives "MJPG");
        /// a byte that is not printable shows as '.'.
        /// </summary>
        public static string ToString(uint aFourcc)
        {
            char[] lChars = new char[4];
            for (int i = 0; i < 4; i++)
            {
                char lChar = (char)((aFourcc >> (8 * i)) & 0xFF);
                lChars[i] = (lChar >= ' ' && lChar < 127) ? lChar : '.';
            }
            return new string(lChars);
        }
    }
}
