/*
 * Models a point-of-sale event and the receipt text attached to it. EventFromGObject fills
 * POSEvent from a GObject list of at least 13 children. The receipt lines arrive separately as an
 * XML fragment, which DeserializeBonText wraps and deserializes into BonText; each BonEvent entry
 * carries a timestamp and its lines. GetText then returns the lines logged before a given time.
 * The event's effective time falls back from the start time to the receipt time.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.IO;

using log4net;
 
 namespace SolneDor.IVS.Globals
{
	/// <summary>BonData for Serialization.</summary>
	[Serializable]
	public class GenericBonDate
	{
		/// <summary>
		/// Immutable key/value pair stamped with a time; Time converts TimeAsLong on every read.
		/// </summary>
		public GenericBonDate(string key, string value, long time)
		{
			Key = key;
			Value = value;
			TimeAsLong = time;
		}

		public string Key {
			get;
			private set;
		}

		public string Value {
			get;
			private set;
		}

		public long TimeAsLong {
			get;
			private set;
		}
		
		public DateTime Time {
			get { return TimeUtils.LongToDateTime(TimeAsLong); }
		}

		public override string ToString()
		{
			return string.Format("[{0}] {1}:{2} @ {3} / {4}", this.GetType(), Key, Value, TimeAsLong, Time.ToString("dd.MM. HH:mm:ss"));
		}
	}
	
 	[Serializable]
 	public class BonText
 	{
 		public List<BonEvent> BonEvents = new List<BonEvent>();
 		
 		/// <summary>
 		/// Appends the lines of each BonEvent, one per line, and stops at the first entry whose
 		/// Timestamp is at or after time, so every later entry is skipped. With timestamps 10, 20
 		/// and 30 and a time of 25, the lines of the first two entries are returned.
 		/// </summary>
 		public string getText(long time)
 		{
 			var text = new System.Text.StringBuilder();
 			
 			foreach (BonEvent b in BonEvents) 
 			{
 				if (b.Timestamp >= time) 
 				{
 					break;
 				}
 				
				foreach (var bonLine in b.BonLines)
				{
					text.Append(bonLine);
					text.Append(Environment.NewLine);
				}
 			}
 			
 			return text.ToString();
 		}
 		
 		/// <summary>
 		/// Returns all lines of all entries, with no time cutoff.
 		/// </summary>
 		public override string ToString()
 		{
 			var text = new System.Text.StringBuilder();
 			
 			foreach (BonEvent b in BonEvents) 
 			{
				foreach (var bonLine in b.BonLines)
				{
					text.Append(bonLine);
					text.Append(Environment.NewLine);
				}
 			}
 			
 			return text.ToString();
 		}
 	};
 	
	[Serializable]
	public class BonEvent
	{
		/// <summary>
		/// Stays -1 when the XML carries no Timestamp, so getText includes such an entry for any
		/// time of 0 or more.
		/// </summary>
		public long Timestamp = -1;
		
		public List<string> BonLines = new List<string>();
	}
 	
	/// <summary>POS Event.</summary>
	public class POSEvent : TimeInfo
	{
		const string _class = "POSEvent";
		static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		protected virtual string getName() 
		{
			return "POSEvent<" + EventType + "," + BonID + ">";
		}
		
		///
		/// Properties
		///
		
		public override long TimeAsLong {
			// Returns StartAsLong when it is positive, otherwise BonTimeAsLong when that is
			// positive, otherwise 0; the inherited backing field is not used. For example, a start
			// of 0 and a receipt time of 5000 gives 5000.
			get {
				if (StartAsLong > 0) {
					return StartAsLong;
				}
				if (BonTimeAsLong > 0) {
					return BonTimeAsLong;
				}
				// Do not fix the time here since people have multiple cardreaders
				// and this would set the same timestamp for all events
				return 0;  
			}
			// The setter writes StartAsLong, so setting TimeAsLong also changes Start.
			set {
				StartAsLong = value;
			}
		}

		public long SessionID {
			get;
			private set;
		}

		public string BonID {
			get;
			private set;
		}

		public string EventType {
			get;
			private set;
		}
		
		public long BonTimeAsLong {
			get;
			private set;
		}

		public DateTime BonTime {
			get { return TimeUtils.LongToDateTime(BonTimeAsLong); }
		}
		
		public long StartAsLong {
			get;
			private set;
		}

		public DateTime Start {
			get { return TimeUtils.LongToDateTime(StartAsLong); }
		}
		
		public long StopAsLong {
			get;
			private set;
		}

		public DateTime Stop {
			get { return TimeUtils.LongToDateTime(StopAsLong); }
		}
		
		public string Cashier {
			get;
			private set;
		}
		
		/// <summary>
		/// Starts empty and is not filled by EventFromGObject.
		/// </summary>
		public System.Collections.Generic.ICollection<GenericBonDate> GenericData = new System.Collections.Generic.List<GenericBonDate>();
		
		public long EntityID {
			get;
			private set;
		}
		
		public string MachineNumber {
			get;
			private set;
		}
		
		public string Currency {
			get;
			private set;
		}

		public int Sum {
			get;
			private set;
		}
		
		public string Payment {
			get;
			private set;
		}
		
		public string ReferredEvent {
			get;
			private set;
		}

		public BonText BonText {
			get;
			private set;
		}
		
		///
		/// Methods
		///
		
		public string GetText(long time) 
		{
			// BonText is null until DeserializeBonText has run; after that it is never null.
			if (null == BonText) {
				return string.Empty;
			}
			
			return BonText.getText(time);
		}
			
		/// <summary>
		/// Returns null with a warning for a non-list or for fewer than 13 children. SessionID and
		/// MachineNumber are read without a null check.
		/// </summary>
		public static POSEvent EventFromGObject(GObject gobj)
		{
 			const string method = "[POSEvent.EventFromGObject]";
 			_log.Debug(method);
 
 			if (gobj.Type != GObject.TYPE.LIST) 
 			{
 				_log.Warn(method + " gobj should be a list, is " + gobj.Type);
 				return null;
 			}
 			
 			if (gobj.ChildCount < 13) 
 			{
 				_log.Warn(method + " gobj should have at lease 13 children, has " + gobj.ChildCount);
 				return null;
 			}
 			
 			// Initializer assignments run in written order. TimeAsLong writes StartAsLong from
 			// child 2, then StartAsLong is set from child 4, so child 4 wins. TimeAsLong later
 			// reports child 4 if it is positive, otherwise child 2 through BonTimeAsLong.
 			return new POSEvent() {
 				SessionID = gobj.GetChildAt(0).AsInt8,
 				BonID = gobj.GetChildAt(1).IsNull ? string.Empty : gobj.GetChildAt(1).AsString,
 				BonTimeAsLong = gobj.GetChildAt(2).IsNull ? 0 : gobj.GetChildAt(2).AsInt8,
 				EventType = gobj.GetChildAt(3).IsNull ? string.Empty : gobj.GetChildAt(3).AsString,
 				TimeAsLong = gobj.GetChildAt(2).IsNull ? 0 : gobj.GetChildAt(2).AsInt8,
 				StartAsLong = gobj.GetChildAt(4).IsNull ? 0 : gobj.GetChildAt(4).AsInt8,
 				StopAsLong = gobj.GetChildAt(5).IsNull ? 0 : gobj.GetChildAt(5).AsInt8,
 				Cashier = gobj.GetChildAt(6).IsNull ? string.Empty : gobj.GetChildAt(6).AsString, 
 				EntityID = gobj.GetChildAt(7).IsNull ? -1 : gobj.GetChildAt(7).AsInt8,
 				MachineNumber = gobj.GetChildAt(8).AsString,
 				Currency = gobj.GetChildAt(9).IsNull ? string.Empty : gobj.GetChildAt(9).AsString,
 				Payment = gobj.GetChildAt(10).IsNull ? string.Empty : gobj.GetChildAt(10).AsString,
 				ReferredEvent = gobj.GetChildAt(11).IsNull ? string.Empty : gobj.GetChildAt(11).AsString,
 				Sum = gobj.GetChildAt(12).IsNull ? -1 : gobj.GetChildAt(12).AsInt4,
 			};
		}
		
		/// <summary>
		/// The fragment is expected to be a sequence of BonEvent elements as XmlSerializer writes
		/// them. It is placed inside a BonText/BonEvents shell with the standard xsi and xsd
		/// namespace declarations so the serializer can read it as a whole BonText.
		/// </summary>
		public void DeserializeBonText(string xmlSerialized)
		{
			const string method = "[POSEvent.DeserializeBonText]";
			const string xmlHead = "<?xml version=\"1.0\"?><BonText xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><BonEvents>";
			const string xmlTail = "</BonEvents></BonText>";
			
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			
			var sb = new System.Text.StringBuilder(); 
			
			sb.Append(xmlHead);
			sb.Append(xmlSerialized);
			sb.Append(xmlTail);
			
			var wrappedXmlString = sb.ToString();
			
			object obj = null;
			
			try 
			{
				XmlSerializer deserializer = new XmlSerializer(typeof(BonText));
				
				TextReader textReader = new StringReader(sb.ToString());
				obj = deserializer.Deserialize(textReader);
			}
 			catch (Exception e) 
 			{
 				_log.Warn(method + " Exception deserializing xml", e);
 				_log.Warn(method + "  Received xml: " + xmlSerialized);
 				_log.Warn(method + "  Complete xml: " + wrappedXmlString);
				
				obj = null;
 			}
			
			// BonText ends up non-null whether parsing worked or not. A failed parse leaves an
			// empty BonText, and GetText then returns an empty string.
			if (null != obj) 
			{
				BonText = (BonText) obj;
			} 
			else 
			{
				BonText = new BonText();
			}
		} /* end method */
		
		/// <summary>
		/// Only Withdrawal and Storno have names; every other value yields "Unknown".
		/// </summary>
		public static string TypeToName(POSEventType type)
		{
			string name = "Unknown";
			switch (type)
			{
				case POSEventType.Withdrawal:
					name = "Warenruecknahme";
					break;
				case POSEventType.Storno:
					name = "Storno";
					break;
			} /* end switch */
		
			return name;
		}
		
		public override string ToString()
		{
			return "POSEvent<" + EventType + ", " + BonID + ", " + MachineNumber + ", " + Time + " ( " + TimeAsLong + " )>";
		}
	}
}
