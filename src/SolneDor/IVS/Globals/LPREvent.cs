/*
 * Defines the request and response messages for a license plate lookup, and the plate event
 * itself. LPRRequest and LPRResponse are turned into XML bytes with XmlSerializer. LPREvent is
 * converted to and from a GObject list of 13 positional children, written by ToGObject and read
 * back by FromGObject in the same order. The country slot is interpreted according to a version
 * number, and equality is decided by time, camera ID and plate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
 
 namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class LPRRequest
	{
		public string LPR;
		public long MinTime;
		public long MaxTime;
		
		/// <summary>
		/// Serializes the public fields LPR, MinTime and MaxTime as XML into memory and returns the
		/// stream's bytes.
		/// </summary>
		public byte[] ToByteArray()
		{
			XmlSerializer serializer = new XmlSerializer(GetType());
			
			MemoryStream ms = new MemoryStream();
			serializer.Serialize(ms, this);
			
			return ms.ToArray();
		}
		
		public override string ToString() {
			return string.Format("LPRRequest [{0}] [ {1} / {2} ]", LPR, MinTime, MaxTime);
		}
	}
	
	[Serializable]
	public class LPRResponse
	{
		public List<LPREvent> Events = new List<LPREvent>();
		
		public int ErrorCode = 0;
		
		/// <summary>
		/// Works like LPRRequest.ToByteArray; each event in the list is written as a nested
		/// element.
		/// </summary>
		public byte[] ToByteArray()
		{
			XmlSerializer serializer = new XmlSerializer(GetType());
			
			MemoryStream ms = new MemoryStream();
			serializer.Serialize(ms, this);
			
			return ms.ToArray();
		}
		
		public override string ToString() {
			return string.Format("LPRRequest, {0}, {1} events", ErrorCode, Events.Count);
		}
	}
	
	[Serializable]
	public class LPREvent : TimeInfo
	{
		public string LicensePlate = null;
		public string ModulName = null;
		public string CameraName = null;
		public string ListName = null;

		public int ListIndex;
		public long CamID;
		public long TriggerID;

		public bool UnknownLP;
		public int  Confidence;

		public string DisplayBackColor = null;
		public string DisplayTextColor = null;

		/// <summary>
		/// Any stored Country value that is not a defined CountryCode member reads as
		/// CountryCode.Invalid. Setting the property stores the enum's integer value.
		/// </summary>
		public CountryCode CountryCode
		{
			get
			{
				var result = CountryCode.Invalid;

				if (Enum.IsDefined (typeof(CountryCode), Country))
				{
					result = (CountryCode)Country;
				}

				return result;
			}

			set { Country = (int) value; }
		}

		/// <summary>
		/// Raw numeric country, -1 until set; CountryCode is a typed view of this field.
		/// </summary>
		public int Country = -1;

		public LPREvent ()
		{
		}

		public override string ToString ()
		{
			return string.Format ("LPREvent for Camera [{0} / {1}] at {2}, Plate [{3}] from Modul {4} with {5} confidence", CameraName, CamID, Time, LicensePlate, ModulName, Confidence);
		}
		
		/// <summary>
		/// Writes 13 children: time, plate, ModulName, camera name, list name, camera ID, trigger
		/// ID, unknown flag, confidence, text color, back color, list index and country. Null
		/// strings become named STRING children so each later index stays in place.
		/// </summary>
		public GObject ToGObject()
		{
			GObject resultObj = new GObject(GObject.TYPE.LIST, "lprevent", false);
			
			resultObj.AddChild( new GObject(TimeAsLong) );
			if (null == LicensePlate) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "plate", true) );
			} else {
				resultObj.AddChild( new GObject(LicensePlate) );
			}
			if (null == ModulName) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "modul", true) );
			} else {
				resultObj.AddChild( new GObject(ModulName) );
			}
			if (null == CameraName) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "cam", true) );
			} else {
				resultObj.AddChild( new GObject(CameraName) );
			}
			if (null == ListName) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "list", true) );
			} else {
				resultObj.AddChild( new GObject(ListName) );
			}

			resultObj.AddChild( new GObject(CamID) );
			resultObj.AddChild( new GObject(TriggerID) );
			resultObj.AddChild( new GObject(UnknownLP) );
			resultObj.AddChild( new GObject(Confidence) );

			if (null == DisplayTextColor) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "textColor", true) );
			} else {
				resultObj.AddChild( new GObject(DisplayTextColor) );
			}

			if (null == DisplayBackColor) {
				resultObj.AddChild( new GObject(GObject.TYPE.STRING, "backColor", true) );
			} else {
				resultObj.AddChild( new GObject(DisplayBackColor) );
			}

			resultObj.AddChild(new GObject(ListIndex));

			resultObj.AddChild(new GObject(Country));

			return resultObj;
		}

		/// <summary>
		/// Returns null for a null, null-valued or non-list object. Children are read without null
		/// checks, so the first 12 are expected to be present.
		/// </summary>
		public static LPREvent FromGObject( GObject gObj, int version )
		{
			if (gObj == null || gObj.IsNull || gObj.Type != GObject.TYPE.LIST) {
				return null;
			}
			
			LPREvent lprEvent = new LPREvent();

			lprEvent.TimeAsLong = gObj.GetChildAt(0).AsInt8;
			lprEvent.LicensePlate = gObj.GetChildAt(1).AsString;
			lprEvent.ModulName = gObj.GetChildAt(2).AsString;
			lprEvent.CameraName = gObj.GetChildAt(3).AsString;
			lprEvent.ListName = gObj.GetChildAt(4).AsString;
			lprEvent.CamID = gObj.GetChildAt(5).AsInt8;
			lprEvent.TriggerID = gObj.GetChildAt(6).AsInt8;

			lprEvent.UnknownLP = gObj.GetChildAt(7).AsBoolean;

			lprEvent.Confidence = gObj.GetChildAt(8).AsInt4;

			lprEvent.DisplayTextColor = gObj.GetChildAt(9).AsString;
			lprEvent.DisplayBackColor = gObj.GetChildAt(10).AsString;
			lprEvent.ListIndex = gObj.GetChildAt(11).AsInt4;

			// The country slot is optional. With version 1 the value is converted through
			// CountryCodeUtils.GetCountryCodeFromArh; with version 2 it is taken as is. For any
			// other version, or when the slot is absent, Country stays -1.
			if (gObj.ChildCount > 12)
			{
				if (version == 1)
				{
					lprEvent.CountryCode = CountryCodeUtils.GetCountryCodeFromArh(gObj.GetChildAt(12).AsInt4);
				}
				if (version == 2)
				{
					lprEvent.Country = gObj.GetChildAt(12).AsInt4;
				}
			}

			return lprEvent;
		}

		/// <summary>
		/// Two events are equal when time, camera ID and plate match. Plates are compared
		/// ordinally, so case matters, and two null plates count as equal.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var other = obj as LPREvent;

			if (other == null)
			{
				return false;
			}

			return (this.TimeAsLong == other.TimeAsLong
			        && this.CamID == other.CamID
			        && string.Compare(this.LicensePlate, other.LicensePlate, StringComparison.Ordinal) == 0);
		}

		/// <summary>
		/// Uses the same three fields as Equals, so equal events hash alike. The long sum is
		/// truncated to int, and a null plate contributes 0.
		/// </summary>
		public override int GetHashCode ()
		{
			return (int) (this.TimeAsLong + this.CamID + (this.LicensePlate == null ? 0 : this.LicensePlate.GetHashCode ()));
		}
	}
}
