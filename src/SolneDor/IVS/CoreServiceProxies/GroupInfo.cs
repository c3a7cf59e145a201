/*
 * Holds a group record as plain public fields, plus a digital input ID that is stored separately
 * as a small tagged text blob. The nested AdditionalInfo converts that ID to and from UTF-8 bytes
 * of the form <digitalInputID>n</digitalInputID>. The Cnf property exposes those bytes for storage
 * and replaces the whole AdditionalInfo when assigned. DigitalInputID and the Cnf getter create a
 * default AdditionalInfo on first use, so reading either before any assignment yields -1 or the
 * bytes for -1.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies
{
    public class GroupInfo
    {
        #region additional configuration info

        public class AdditionalInfo
        {
            /// <summary>
            /// Stays -1 when the stored data is blank.
            /// </summary>
            public long DigitalInputID = -1;
            
            private const string XMLTemplateStart = "<digitalInputID>";
            private const string XMLTemplateEnd = "</digitalInputID>";
            private const string XMLTemplate = XMLTemplateStart + "{0}" + XMLTemplateEnd;

            /// <summary>
            /// Converts an XML byte array to an AdditionalInfo object
            /// </summary>
            /// <param name="data">Input data</param>
            /// <returns>Converted object</returns>
            public static AdditionalInfo FromByteArray(byte[] data)
            {
                AdditionalInfo ret = new AdditionalInfo();
                
                string xmlData = SolneDor.IVS.Globals.Utilities.ByteArrayToStringUTF8(data);
                xmlData = xmlData.Trim();
                // Blank or whitespace-only data keeps the default -1 rather than being parsed.
                if (xmlData.Equals(string.Empty)) //just for old entries without this configuration
                {
                    return ret;
                }
                // The tags are stripped as plain text, with no XML parsing, so
                // "<digitalInputID>42</digitalInputID>" becomes "42". Any other text left around
                // them makes the parse below fail.
                xmlData = xmlData.Replace(XMLTemplateStart, "");
                xmlData = xmlData.Replace(XMLTemplateEnd, "");
                // TryParse writes straight into the field, so text that is not a number leaves 0
                // rather than -1.
                Int64.TryParse(xmlData, out ret.DigitalInputID);
                return ret;
            }


            /// <summary>
            /// Converts to a byte array, saved in the database in a blob entry
            /// </summary>
            /// <returns>Converted byte array represantion</returns>
            public byte[] ToByteArray()
            {
                // For example, DigitalInputID 7 gives the UTF-8 bytes of
                // "<digitalInputID>7</digitalInputID>", which FromByteArray reads back as 7.
                return SolneDor.IVS.Globals.Utilities.StringToByteArrayUTF8(String.Format(AdditionalInfo.XMLTemplate, DigitalInputID.ToString()));
            }
        }
        #endregion

        #region convenience

        private AdditionalInfo _additionalInfo = null;

        public long DigitalInputID
        {
            get
            {
                if (_additionalInfo == null)
                {
                    _additionalInfo = new AdditionalInfo();
                }
                return _additionalInfo.DigitalInputID;
            }
            set
            {
                if (_additionalInfo == null)
                {
                    _additionalInfo = new AdditionalInfo();
                }
                _additionalInfo.DigitalInputID = value;
            }
        }

        public byte[] Cnf
        {
            get
            {
                if (_additionalInfo == null)
                {
                    _additionalInfo = new AdditionalInfo();
                }
                return _additionalInfo.ToByteArray();
            }
            set
            {
                // Assigning replaces any earlier value, including one set through DigitalInputID.
                _additionalInfo = GroupInfo.AdditionalInfo.FromByteArray(value);
            }
        }


        #endregion

        #region import/export

        public long ID = -1;
        public string Name = "";
        public bool Active = true;
        public string Description = "";
        public long TimeID = -1;
        public bool Status = true;
        public long ProfileID = -1;
        public string CreateDate = "";
        public long CreatorID = -1;
        public string CreatorName = "";
        public string UpdateDate = "";
        public long UpdaterID = -1;
        public string UpdaterName = "";
        /// <summary>
        /// Starts empty, so callers can add users without a null check.
        /// </summary>
        public List<SolneDor.IVS.Globals.UserEntity> Users = new List<SolneDor.IVS.Globals.UserEntity>();
        #endregion

    }
}
