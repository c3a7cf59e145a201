/*
 * A backup settings entity holding location, file name, time, rollover, zip and frequency.
 * Frequency is stored in an object-typed field that serialization writes, and the Frequency
 * property reads it back as an int whatever shape the field holds. The other properties map
 * directly onto the lowercase fields.
 */
using System;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
	public class Backup : Entity
	{
		#region attributes
		private const string _class = "Backup";
		#region static definitions
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
		#region backup settings
		/// <summary>
		/// Holds a boxed int, null for no frequency, or an XmlText or XmlNode array; read it
		/// through Frequency.
		/// </summary>
		public object frequency;
		public string location = "";
		public string name = "";
		public long time;
		public bool rollover;
		public bool zip = true;
		[System.Xml.Serialization.XmlIgnore()]
		public int Frequency
		{
			get
			{
				string contextMessage = "[" + getName() + ".Frequency.get]";
				_log.Debug(contextMessage + " [" + frequency + "]");
				// Tries each shape in turn. Null gives -1 and a boxed int is returned as is. A
				// one-element XmlText array is trimmed and parsed, so " 7 " gives 7; otherwise
				// each XmlNode value is parsed until one succeeds, and -1 comes back if none does.
				if (frequency == null)
					return -1;
				try
				{
					return (int)frequency;
				}
				catch (Exception e)
				{
					_log.Info(contextMessage + " no int", e);
				}
				try
				{
					System.Xml.XmlText[] xmlText = frequency as System.Xml.XmlText[];

					if (xmlText != null && xmlText.Length == 1)
					{
						return int.Parse(xmlText[0].Value.Trim());
					}
				}
				catch (Exception e)
				{
					_log.Info(contextMessage + " no xmltext[ ]", e);
				}
				try
				{
					System.Xml.XmlNode[] xmlNode = frequency as System.Xml.XmlNode[];
					// If frequency is none of these arrays, xmlNode is null and Length throws; the
					// outer catch logs this and the getter returns -1.
					for (int i = 0; i < xmlNode.Length; i++)
					{
						_log.Debug(contextMessage + " " + xmlNode[i].Name + " = " + xmlNode[i].Value);
						try
						{
							return int.Parse(xmlNode[i].Value);
						}
						catch (Exception)
						{ }
					}
				}
				catch (Exception e)
				{
					_log.Info(contextMessage + " no xmlnode[ ]", e);
				}
				return -1;
			}
			set
			{
				// Negative values are stored as null, so -1 from the getter survives a round trip.
				if (value < 0)
					frequency = null;
				else
					frequency = value;
			}
		}
		[System.Xml.Serialization.XmlIgnore()]
		public long Time
		{
			get { return this.time; }
			set { this.time = value; }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public bool Rollover
		{
			get { return this.rollover; }
			set { this.rollover = value; }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public string Location
		{
			get { return this.location; }
			set { this.location = value; }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public string FileName
		{
			get { return this.name; }
			set { this.name = value; }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public bool Zipped
		{
			get { return this.zip; }
			set { this.zip = value; }
		}
		#endregion
		#endregion
		#region constructors
		protected override string getName() { return "Backup<" + Name + "/" + ID + ">"; }
		#endregion
		#region copy functions
		protected override IEntity createCopy()
		{
			Backup copy = new Backup();
			return copy;
		}
		protected override void doCopy(ref IEntity copy)
		{
			if (copy is Backup)
			{
				Backup ve = (Backup)copy;
				// Copying through the properties normalizes the frequency: the copy gets a boxed
				// int or null, whatever shape this field holds.
				ve.Frequency = this.Frequency;
				ve.Time = this.Time;
				ve.Rollover = this.Rollover;
				ve.Location = this.Location;
				ve.FileName = this.FileName;
				ve.Zipped = this.Zipped;
			}

			base.doCopy(ref copy);
		}
		#endregion
	}
}
