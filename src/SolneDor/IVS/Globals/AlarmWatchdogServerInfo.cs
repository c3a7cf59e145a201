/*
 * Holds connection settings for an alarm watchdog server and a SolneDor server, and provides
 * static helpers that turn a string into a hex string of Triple DES ciphertext and back. Encrypt
 * and Decrypt share the same Key, IV, CBC mode and zero padding, so Decrypt is only expected to
 * return intact text for strings that Encrypt produced. doCopy copies every settings field onto a
 * fresh instance from createCopy and then defers to the base copy.
 */
using System;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
    public class AlarmWatchdogServerInfo : Entity
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "AlarmWatchdogServerInfo ";
        public string AlarmWatchdogTcpHost;
        public int AlarmWatchdogTcpPort;
        public string SolneDorHost;
        public int SolneDorPort;
        public string SolneDorProfile;
        public string SolneDorUser;
        public string SolneDorPass;
        public string SolneDorDescription;
        public bool NAT;

        protected override string getName() { return "AlarmWatchdogServerInfo <" + this.Name + "/" + this.ID + ">"; }

        /// <summary>
        /// Key and IV return a new array on every read, so a caller that changes the returned bytes
        /// cannot alter later encryptions or decryptions.
        /// </summary>
        private static byte[] Key
        {
            get { return new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F }; }
        }
        
        private static byte[] IV
        {
            get { return new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F }; }
        }
        
        /// <summary>
        /// Returns an empty string both for null or empty input and for any failure, so an empty
        /// result alone does not tell the two apart. The text is UTF-8 encoded and encrypted in
        /// 8-byte Triple DES blocks, and the bytes are turned into text by
        /// Utilities.ByteArrayToStringHex; for example, 5 bytes of input are zero-padded to one
        /// 8-byte block.
        /// </summary>
        public static string Encrypt(string plain)
        {
            if (string.IsNullOrEmpty(plain))
            {
                return string.Empty;
            }

            byte[] crypted, plainDecoded;

            plainDecoded = System.Text.Encoding.UTF8.GetBytes(plain);

            System.Security.Cryptography.TripleDESCryptoServiceProvider dsp = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            dsp.Mode = System.Security.Cryptography.CipherMode.CBC;
            dsp.Padding = System.Security.Cryptography.PaddingMode.Zeros;

            System.Security.Cryptography.ICryptoTransform ct = dsp.CreateEncryptor(Key, IV);
            // A nonzero return code from Utilities.Crypt is treated as failure, here and in
            // Decrypt.
            int res = Utilities.Crypt(ct, plainDecoded, out crypted);

            if (res != 0)
            {
                return string.Empty;
            }

            if (crypted == null || crypted.Length == 0)
            {
                return string.Empty;
            }
            
            return Utilities.ByteArrayToStringHex(crypted);
        }
        
        public static string Decrypt(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
            {
                return string.Empty;
            }

            byte[] plainData, cryptedData = Utilities.StringToByteArrayHex(encrypted);

            System.Security.Cryptography.TripleDESCryptoServiceProvider dsp = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            dsp.Mode = System.Security.Cryptography.CipherMode.CBC;
            dsp.Padding = System.Security.Cryptography.PaddingMode.Zeros;

            System.Security.Cryptography.ICryptoTransform ct = dsp.CreateDecryptor(Key, IV);
            int res = Utilities.Crypt(ct, cryptedData, out plainData);

            if (res != 0)
            {
                return string.Empty;
            }

            if (plainData == null || plainData.Length == 0)
            {
                return string.Empty;
            }

            string plain = System.Text.Encoding.UTF8.GetString(plainData);
            // Zero padding leaves trailing zero bytes in the last decrypted block. Trimming '\0'
            // removes them, and would also strip any '\0' characters that ended the original text.
            return plain.TrimEnd('\0');
        }

        protected override IEntity createCopy()
        {
            return new AlarmWatchdogServerInfo();
        }

        protected override void doCopy(ref IEntity copy)
        {
            if (copy is AlarmWatchdogServerInfo)
            {
                AlarmWatchdogServerInfo ent = (copy as AlarmWatchdogServerInfo);

                ent.AlarmWatchdogTcpHost = this.AlarmWatchdogTcpHost;
                ent.AlarmWatchdogTcpPort = this.AlarmWatchdogTcpPort;
                ent.SolneDorHost = this.SolneDorHost;
                ent.SolneDorPort = this.SolneDorPort;
                ent.SolneDorProfile = this.SolneDorProfile;
                ent.SolneDorUser = this.SolneDorUser;
                ent.SolneDorPass = this.SolneDorPass;
                ent.SolneDorDescription = this.SolneDorDescription;
                ent.NAT = this.NAT;
            }

            base.doCopy(ref copy);
        }
    }
}
