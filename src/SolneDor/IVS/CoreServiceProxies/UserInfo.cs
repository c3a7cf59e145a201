/*
 * Holds a user account record as public fields and converts four of its settings to and from a
 * UTF-8 XML fragment through the Cnf property. The getter writes allowPasswordChange,
 * forceSecurePassword, restrictArchiveTime and allowAviExport as sibling elements. The setter
 * reads them back, logging a warning and using a fallback for any value that does not parse. The
 * settings built in the constructor allow a fragment with several root elements. LastChangeTime
 * and ExpireTime derive dates from the stored password-change time and an expiry period in days.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml;
using System.IO;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies
{
	public class UserInfo
	{
		public long ID = -1;
		public String Name = "";
		public String Description = "";
		public int PasswordCount = 1;
		public bool Active = true;
		public bool ForceSecurePassword = false;
		public long RestrictArchiveTime = -1;
		public bool AllowAviExport = true;			// allow the AVI export method of users
		public long LastPassChange = -1;
		/// <summary>
		/// Number of days after LastPassChange until the password expires; a negative value means
		/// it never expires.
		/// </summary>
		public int PassExpireTime = -1;
		public bool AllowPasswordChange = true;
		public String CreateDate = "";
		public long CreatorID = -1;
		public String CreatorName = "";
		public String UpdateDate = "";
		public long UpdaterID = -1;
		public String UpdaterName = "";
		public List<IVS.Globals.GroupEntity> Groups = new List<IVS.Globals.GroupEntity>();

        protected virtual String getName()
        {
            return String.Format("{0} ( {1} / {2} )", _class, Name, ID);
        }

		public DateTime LastChangeTime
		{
			get
			{
				return TimeUtils.LongToDateTime(LastPassChange);
			}
		}

		/// <summary>
		/// For example, PassExpireTime 90 gives the last change time plus 90 days, and -1 gives
		/// DateTime.MaxValue.
		/// </summary>
		public DateTime ExpireTime
		{
			get
			{
				if (PassExpireTime >= 0)
					return TimeUtils.LongToDateTime(LastPassChange) + new TimeSpan(PassExpireTime, 0, 0, 0);
				return DateTime.MaxValue;
			}
		}
		#region config values

		public UserInfo()
		{
			// Fragment conformance lets Cnf write and read the four settings as sibling elements
			// without a single root element.
			xmlReaderSettings = new XmlReaderSettings();
			xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
			xmlReaderSettings.IgnoreWhitespace = true;
			xmlReaderSettings.IgnoreComments = true;

			xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;
			xmlWriterSettings.Indent = true;
		}

		private const string _class = "UserInfo";
		private const bool DefaultAllowPasswordChange = true;
		private const bool DefaultForceSecurePassword = false;
		private XmlReaderSettings xmlReaderSettings;
		private XmlWriterSettings xmlWriterSettings;
		private const String XML_PASSWORDCHANGE = "allowPasswordChange";
		private const String XML_SECUREPASSWORD = "forceSecurePassword";
		private const String XML_RESTRICTARCHIVE = "restrictArchiveTime";
		private const String XML_ALLOWAVI = "allowAviExport";

        /// <summary>
        /// user preferences setting
        /// </summary>
        public byte[] Cnf
		{
			get
			{
				// Booleans are written in lower case as "true" or "false", which Boolean.TryParse
				// reads back in the setter.
				StringBuilder output = new StringBuilder();
				XmlWriter writer = XmlWriter.Create(output, xmlWriterSettings);

				writer.WriteStartElement(XML_PASSWORDCHANGE);
				writer.WriteString(AllowPasswordChange.ToString().ToLower());
				writer.WriteEndElement();

				writer.WriteStartElement(XML_SECUREPASSWORD);
				writer.WriteString(ForceSecurePassword.ToString().ToLower());
				writer.WriteEndElement();

				writer.WriteStartElement(XML_RESTRICTARCHIVE);
				writer.WriteString(RestrictArchiveTime.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement(XML_ALLOWAVI);
				writer.WriteString(AllowAviExport.ToString().ToLower());
				writer.WriteEndElement();

				writer.Flush();
				writer.Close();

				return IVS.Globals.Utilities.StringToByteArrayUTF8(output.ToString());
			}
			set
			{
				string _method = "[" + getName() + ".Cnf.set]";
				// Only these two settings are reset before reading; RestrictArchiveTime and
				// AllowAviExport keep their current values when their elements are absent.
				AllowPasswordChange = DefaultAllowPasswordChange;
				ForceSecurePassword = DefaultForceSecurePassword;

				String str = IVS.Globals.Utilities.ByteArrayToStringUTF8(value);
				XmlReader reader = XmlReader.Create(new StringReader(str), xmlReaderSettings);

				// Each pass expects a start element followed by its text. The name is taken from
				// the element, the inner Read moves onto the text, and ReadString returns it.
				// Elements with any other name are passed over.
				while (reader.Read())
				{
					string name = reader.Name;
					reader.Read();
					string sValue = reader.ReadString();
					if (XML_PASSWORDCHANGE.Equals(name))
					{
						if (!Boolean.TryParse(sValue, out AllowPasswordChange))
						{
							_log.WarnFormat("{0} Cannot parse {1} : {2}", _method, name, sValue);
							AllowPasswordChange = DefaultAllowPasswordChange;
						}
					}
					else if (XML_SECUREPASSWORD.Equals(name))
					{
						if (!Boolean.TryParse(sValue, out ForceSecurePassword))
						{
							_log.WarnFormat("{0} Cannot parse {1} : {2}", _method, name, sValue);
							ForceSecurePassword = DefaultForceSecurePassword;
						}
					}
					else if (XML_RESTRICTARCHIVE.Equals(name))
					{
						if (!long.TryParse(sValue, out RestrictArchiveTime))
						{
							_log.WarnFormat("{0} Cannot parse {1} : {2}", _method, name, sValue);
							// An unreadable archive restriction falls back to -1, the same as the
							// field's initial value.
							RestrictArchiveTime = -1;
						}
					}
					else if (XML_ALLOWAVI.Equals(name))
					{
						if (!Boolean.TryParse(sValue, out AllowAviExport))
						{
							_log.WarnFormat("{0} Cannot parse {1} : {2}", _method, name, sValue);
							// An unreadable allowAviExport becomes false, not the field's initial
							// value of true.
							AllowAviExport = false;
						}
					}
				}
			}
		}
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
