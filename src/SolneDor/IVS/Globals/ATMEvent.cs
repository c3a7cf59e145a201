/*
 * Holds one ATM event as public fields and converts it to and from a GObject list of 17 positional
 * children. EventFromGObject reads each child by a fixed index and ToGObject writes the same
 * fields in the same order, so any change to one must be mirrored in the other. A null string is
 * still written as a child, and on reading a null child becomes -1, 0 or an empty string depending
 * on the field type. The event time itself comes from the TimeInfo base.
 */
using System;
 
 namespace SolneDor.IVS.Globals
{
	/// <summary>ATM Event.</summary>
	[Serializable]
	public class ATMEvent : TimeInfo
	{
		const string _class = "ATMEvent";
		static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public long EntityID;
		public int EventType;
		public string MachineNumber;
		/// <summary>
		/// DataTimeAsLong is carried separately from the inherited TimeAsLong; they sit at children
		/// 4 and 1.
		/// </summary>
		public long DataTimeAsLong;
		public int OpCode;
		public int FilterStep;
		
		public string MNR;
		public string TNR;
		public string TSA;
		/// <summary>
		/// AmountAsString and Amount are independent fields at children 8 and 13; neither is
		/// derived from the other here.
		/// </summary>
		public string AmountAsString;
		public int Amount;
		public string Currency;
		
		public string BIN;
		public string Account;
		public string CardNumber;
		
		public string GenericStatus;
		
		protected virtual string getName() 
		{
			return _class;
		}
		
		public ATMEvent()
		{
		}
		
		/// <summary>
		/// Returns null after a warning when gobj is not a list. The child count is not checked, so
		/// the list is expected to hold all 17 children.
		/// </summary>
		public static ATMEvent EventFromGObject(GObject gobj)
		{
 			const string method = "[ATMEvent.EventFromGObject]";
 			_log.Debug(method);
 
 			if (gobj.Type != GObject.TYPE.LIST) 
 			{
 				_log.Warn(method + " gobj should be a list, is " + gobj.Type);
 				return null;
 			}
 			
 			// Each null child gets a fallback: -1 for the event type, op code, filter step, entity
 			// ID and amount, 0 for both timestamps, and an empty string for text. A string written
 			// as null therefore comes back as empty.
 			return new ATMEvent() 
 			{
 				EventType = gobj.GetChildAt(0).IsNull ? -1 : gobj.GetChildAt(0).AsInt4, 
 				TimeAsLong = gobj.GetChildAt(1).IsNull ? 0 : gobj.GetChildAt(1).AsInt8,
 				MachineNumber = gobj.GetChildAt(2).IsNull ? string.Empty : gobj.GetChildAt(2).AsString,
 				OpCode = gobj.GetChildAt(3).IsNull ?  -1 : gobj.GetChildAt(3).AsInt4, 
 				DataTimeAsLong = gobj.GetChildAt(4).IsNull ? 0 : gobj.GetChildAt(4).AsInt8, 
 				FilterStep = gobj.GetChildAt(5).IsNull ?  -1 : gobj.GetChildAt(5).AsInt4, 

 				MNR = gobj.GetChildAt(6).IsNull ? string.Empty : gobj.GetChildAt(6).AsString, 
 				TNR = gobj.GetChildAt(7).IsNull ? string.Empty : gobj.GetChildAt(7).AsString, 
 				AmountAsString = gobj.GetChildAt(8).IsNull ? string.Empty : gobj.GetChildAt(8).AsString, 
 				BIN = gobj.GetChildAt(9).IsNull ? string.Empty : gobj.GetChildAt(9).AsString, 
 				Account = gobj.GetChildAt(10).IsNull ? string.Empty : gobj.GetChildAt(10).AsString, 
 				CardNumber = gobj.GetChildAt(11).IsNull ? string.Empty : gobj.GetChildAt(11).AsString, 
 				
 				EntityID = gobj.GetChildAt(12).IsNull ? -1 : gobj.GetChildAt(12).AsInt8, 
 				Amount = gobj.GetChildAt(13).IsNull ? -1 : gobj.GetChildAt(13).AsInt4, 
 				Currency = gobj.GetChildAt(14).IsNull ? string.Empty : gobj.GetChildAt(14).AsString, 
 				TSA = gobj.GetChildAt(15).IsNull ? string.Empty : gobj.GetChildAt(15).AsString,
 				GenericStatus = gobj.GetChildAt(16).IsNull ? string.Empty : gobj.GetChildAt(16).AsString 
 			};
		}
		
		/// <summary>
		/// Writes exactly 17 children in the order EventFromGObject reads them. For each null
		/// string a named STRING child is added in its place, so the slot is kept and later indexes
		/// don't shift.
		/// </summary>
		public GObject ToGObject()
		{
			GObject resultObj = new GObject(GObject.TYPE.LIST, "event", false);
			
			resultObj.AddChild( new GObject(EventType) );
			resultObj.AddChild( new GObject(TimeAsLong) );
			if (null == MachineNumber) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "machine", true) );
			} else {
				resultObj.AddChild( new GObject(MachineNumber) );
			}
			resultObj.AddChild( new GObject(OpCode) );
			resultObj.AddChild( new GObject(DataTimeAsLong) );
			resultObj.AddChild( new GObject(FilterStep) );

			if (null == MNR) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "mnr", true) );
			} else {
				resultObj.AddChild( new GObject(MNR) );
			}
			if (null == TNR) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "tnr", true) );
			} else {
				resultObj.AddChild( new GObject(TNR) );
			}
			if (null == AmountAsString) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "AmountAsString", true) );
			} else {
				resultObj.AddChild( new GObject(AmountAsString) );
			}
			if (null == BIN) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "bin", true) );
			} else {
				resultObj.AddChild( new GObject(BIN) );
			}
			if (null == Account) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "account", true) );
			} else {
				resultObj.AddChild( new GObject(Account) );
			}
			if (null == CardNumber) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "card", true) );
			} else {
				resultObj.AddChild( new GObject(CardNumber) );
			}

			resultObj.AddChild( new GObject(EntityID) );
			resultObj.AddChild( new GObject(Amount) );
			if (null == Currency) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "cur", true) );
			} else {
				resultObj.AddChild( new GObject(Currency) );
			}

			if (null == TSA) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "tsa", true) );
			} else {
				resultObj.AddChild( new GObject(TSA) );
			}
			if (null == GenericStatus) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "status", true) );
			} else {
				resultObj.AddChild( new GObject(GenericStatus) );
			}

			return resultObj;
		}
		
		/// <summary>
		/// The second bracket slot is always printed empty, and the value after "Kto" is Account.
		/// </summary>
		public override string ToString()
		{
			return String.Format("ATMEvent for Machine [{0} / {1}] at {2}, Type [{3}], Amount {4}, Kto {5}", MachineNumber, "", Time, EventType, Amount, Account);
		}
	}
}
