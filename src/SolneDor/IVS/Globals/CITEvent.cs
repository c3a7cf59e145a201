/*
 * Represents a cash-in-transit event whose read-only properties are backed by fields set only in
 * EventFromGObject, and writes it back out with ToGObject. The list holds six fixed children
 * (entity ID, machine, safebag, custom data, type, time) and an optional seventh with generic
 * data. Incoming generic data is either UTF-8 XML bytes, kept raw and turned into "name: value"
 * text the first time GenericTextData is read, or a ready string. Outgoing generic data is always
 * that text. CompareByTime lets a list of events be sorted by time.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;

using log4net;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Globals
{
	public class CITEvent
	{
		const String _class = "CITEvent";
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		protected virtual string getName() 
		{
			return "CITEvent<" + _eventType + "," + _safebagNumber + ">";
		}
		
		///
		/// Fields
		///
		
		private long _entityID;
		private string _machineNumber = null;
		private string _safebagNumber = null;
		private string _customData = null;
		private int _eventType;
		private long _timeAsLong;
		/// <summary>
		/// _time is derived from _timeAsLong once, when the event is built, and is not updated
		/// anywhere else.
		/// </summary>
		private DateTime _time;
		
		/// <summary>
		/// _genericXML holds the raw XML fragment; _genericTextData caches its text form, and null
		/// there means it has not been computed yet.
		/// </summary>
		private string _genericXML = null;
		private string _genericTextData = null;
		
		///
		/// Properties
		///

		public long EntityID {
			get {
				return _entityID;
			}
		}
		
		public string MachineNumber {
			get {
				return _machineNumber;
			}
		}
		
		public string SafebagNumber {
			get {
				return _safebagNumber;
			}
		}
		
		public string CustomData {
			get {
				return _customData;
			}
		}
		
		public int EventType {
			get {
				return _eventType;
			}
		}
		
		public long TimeAsLong {
			get {
				return _timeAsLong;
			}
		}
		
		public DateTime Time {
			get {
				return _time;
			}
		}

		/// <summary>
		/// Computed at most once: after the first read the cached value is returned as is, even an
		/// empty string. A fragment like &lt;v n="bag"&gt;12&lt;/v&gt;&lt;v n="sum"&gt;50&lt;/v&gt;
		/// yields "bag: 12, sum: 50"; the value of the first attribute is used as the name,
		/// whatever that attribute is called.
		/// </summary>
		public string GenericTextData {
			get {
				const string method = "[CITEvent.GenericTextData.get]";
				if (null == _genericTextData) {
					if (null == _genericXML || _genericXML == String.Empty) {
						_genericTextData = "";
					} else {
						// parse the single name/value pairs
						System.Text.StringBuilder genericText = new System.Text.StringBuilder();
						bool first = true;
						
						// The fragment can have several top-level elements, so it is wrapped in an
						// event root to form one document the reader can walk.
						string wrappedXML = "<?xml version=\"1.0\" encoding=\"iso-8859-1\" standalone=\"yes\"?><event>" + _genericXML + "</event>";
						
						System.Xml.XmlTextReader xmlReader = null;
                        try
                        {
                            xmlReader = new System.Xml.XmlTextReader(new System.IO.StringReader(wrappedXML));
							xmlReader.ReadStartElement("event");
							
							String elementName = null;
							String elementContent = null;
							// IsStartElement moves past whitespace to the next node, so the loop
							// visits the children of event and stops at the closing event tag.
							while (xmlReader.IsStartElement()) {
								bool isEmpty = xmlReader.IsEmptyElement;
								
								if (xmlReader.AttributeCount > 0) {
									elementName = xmlReader.GetAttribute(0);
									// An empty element has no content; for any other the reader
									// moves past the start tag so ReadString returns the content.
									if (isEmpty) {
										elementContent = "";
									} else {
										xmlReader.Read();
										elementContent = xmlReader.ReadString();
									}
									
									_log.Debug(method + " Read Pair " + elementName + " : " + elementContent);
									if (!first) {
										genericText.Append(", ");
									}
									first = false;
									genericText.Append(elementName + ": " + elementContent);
								} else {
									_log.Warn(method + " xml tag without attribut : " + _genericXML);
								}
	
								// Steps past the end tag, or past the empty element, so the next
								// IsStartElement sees the following sibling.
								xmlReader.Read();
							}
							if (_log.IsDebugEnabled) {
								_log.Debug(method + " " + genericText.ToString());
							}
							_genericTextData = genericText.ToString();
                        }
                        catch (Exception e)
                        {
	                        _log.Warn(method + " " + _genericXML);
	                        _log.Warn(method + " " + wrappedXML);
	                        _log.Warn(method + " Cannot parse xml", e);
	                        // On any parse error the raw fragment is cached as the text, so
	                        // callers get the unparsed XML and parsing is not retried.
	                        _genericTextData = _genericXML;
                        }
					}
				}
				return _genericTextData;
			}
		}

		/// <summary>
		/// Writes six fixed children, plus a seventh string child only when GenericTextData is
		/// non-empty. Reading GenericTextData here may trigger the XML parse. Null strings get a
		/// named STRING child in their place so positions stay fixed.
		/// </summary>
		public GObject ToGObject()
		{
			const string method = "[CITEvent.ToGObject]";
			_log.Debug(method);
			
			GObject resultObj = new GObject(GObject.TYPE.LIST, "event", false);
			
			resultObj.AddChild( new GObject(_entityID) );
			if (null == _machineNumber) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "machine", true) );
			} else {
				resultObj.AddChild( new GObject(_machineNumber) );
			}
			if (null == _safebagNumber) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "safebag", true) );
			} else {
				resultObj.AddChild( new GObject(_safebagNumber) );
			}
			if (null == _customData) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "customData", true) );
			} else {
				resultObj.AddChild( new GObject(_customData) );
			}
			
			resultObj.AddChild( new GObject(_eventType) );
			resultObj.AddChild( new GObject(_timeAsLong) );

			if (GenericTextData != String.Empty) 
			{
				resultObj.AddChild( new GObject(GenericTextData) );
			}
			
			return resultObj;
		}
		
		/// <summary>
		/// Returns null for a non-list or for fewer than six children. Null children become -1, an
		/// empty string or 0.
		/// </summary>
		public static CITEvent EventFromGObject(GObject gobj)
		{
 			const string method = "[CITEvent.EventFromGObject]";
 			_log.Debug(method);
 
 			if (gobj.Type != GObject.TYPE.LIST) 
 			{
 				_log.Warn(method + " eventGObj should be a list, is " + gobj.Type);
 				return null;
 			}
			
			if (gobj.ChildCount < 6) {
				return null;
			}
			
			long entityID = gobj.GetChildAt(0).IsNull ? -1 : gobj.GetChildAt(0).AsInt8;
			String machineNumber = gobj.GetChildAt(1).IsNull ? String.Empty : gobj.GetChildAt(1).AsString;
			String safebagNumber = gobj.GetChildAt(2).IsNull ? String.Empty : gobj.GetChildAt(2).AsString;
			String customData = String.Empty;
			// Custom data may arrive as a 64-bit integer; it is then stored as its decimal text,
			// e.g. 4711 becomes "4711".
			if (!gobj.GetChildAt(3).IsNull) {
				customData = gobj.GetChildAt(3).IsInt8 ? "" + gobj.GetChildAt(3).AsInt8 : gobj.GetChildAt(3).AsString;
			}
			int eventType = gobj.GetChildAt(4).IsNull ? -1 : gobj.GetChildAt(4).AsInt4;
			long timeAsLong = gobj.GetChildAt(5).IsNull ? 0 : gobj.GetChildAt(5).AsInt8;
			
			var citEvent = new CITEvent();
			citEvent._entityID = entityID;
			citEvent._machineNumber = machineNumber;
			citEvent._safebagNumber = safebagNumber;
			citEvent._customData = customData;
			citEvent._eventType = eventType;
			citEvent._timeAsLong = timeAsLong;
			citEvent._time = TimeUtils.LongToDateTime(timeAsLong);
			// A byte-array child is decoded as UTF-8 and kept as XML for lazy parsing. A string
			// child is stored directly as the text, so GenericTextData returns it without parsing.
			// Any other type is logged and ignored.
			if (gobj.ChildCount > 6) {
				GObject genericData = gobj.GetChildAt(6);
				if (genericData.IsByteArray) {
					var bytes = genericData.AsByteArray;
					citEvent._genericXML = Utilities.ByteArrayToStringUTF8(bytes);
				} else if (genericData.IsString) {
					citEvent._genericTextData = genericData.AsString;
				} else {
	 				_log.Warn(method + " Generic data in unknown format : " + genericData.Type);
				}
			}
			
			return citEvent;
		}
		
		public override String ToString()
		{
			string eventTypeName;
			// Falls back to the raw number when the type is not a defined CITEventType member.
			if (Enum.IsDefined(typeof(CITEventType), _eventType)) {
				eventTypeName = ((CITEventType)_eventType).ToString();
			} else {
				eventTypeName = "" + _eventType;
			}
			return "CITEvent<" + eventTypeName + ", " + _safebagNumber + ", " + _machineNumber + ", " + _time + ">";
		}
		
		/// <summary>
		/// Matches Comparison&lt;CITEvent&gt;, so it can be passed to List.Sort. Both arguments
		/// must be non-null.
		/// </summary>
		public static int CompareByTime(CITEvent eventA, CITEvent eventB)
		{
			return eventA.TimeAsLong.CompareTo(eventB.TimeAsLong);
		}
		
	}
}
