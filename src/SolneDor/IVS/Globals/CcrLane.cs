/*
 * Extends the analytics device with lane settings for container code recognition: role, cameras,
 * layers, trigger IDs, timing and an event deletion schedule. Role is kept out of XML and travels
 * as its integer RoleID, which rejects values not defined in CCRLaneRole. LayerID reads and writes
 * the Layers list through its first element. doCopy copies a subset of the fields, giving the copy
 * its own EventDeletion object, before calling the base copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Represents an lane with container code recognition capabilities. 
	/// </summary>
	public class CCRLane : AnalyticsDevice
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "ContainerCodeRecognition";

        protected override string getName() { return "ContainerCodeRecognition<" + this.Name + "/" + this.ID + ">"; }

		[XmlIgnore]
		public CCRLaneRole Role;
        public List<long> Cams = new List<long>();

        public List<long> Layers = new List<long>();

		public CCRMode Mode = CCRMode.Triggered;
		public long TriggerIDCorrectCode = -1;
		public long TriggerIDCodeFailedCheck = -1;
		public long DeadTimeCC = 5;
		public long PreTriggerTime=0;
		public long PostTriggerTime =0;
		public long NumberOfHitsNeeded = 1;
		public SomeClass2 EventDeletion;
		public bool TestExport;

		public CCRLane() : base()
		{
			EventDeletion = new SomeClass2();
			EventDeletion.Active = true;
			// 1000L*60*60*24*28 is 2,419,200,000, which is 28 days in milliseconds; the long
			// literal keeps the product from overflowing int.
			EventDeletion.Cycle = 1000L*60*60*24*28;
		}

		[XmlIgnore]
		public long LayerID
		{
			// Returns -1 when Layers is null or empty; otherwise returns the first layer.
			get
			{
				if(Layers == null || Layers.Count == 0)
				{
					return -1;
				}
				else
				{
					return Layers[0];
				}
			}
			// Replaces the whole list, so any other layers are dropped; for example, Layers [4,9]
			// set to 7 becomes [7].
			set 
			{ 
				Layers = new List<long>();
				Layers.Add(value);
				
			}
		}

		public int RoleID
		{
			get { return (int)this.Role; }
			// Throws ArgumentException for any integer that is not a defined CCRLaneRole value, so
			// bad input leaves Role unchanged.
			set
			{ 	
				if (Enum.IsDefined(typeof(CCRLaneRole), value)) 
				{
					Role= (CCRLaneRole)value;
				}
				else
				{
					throw new ArgumentException("The given value cannot be converted to CCRLaneRole : " + value);
				}
			}
		}
		
		protected override IEntity createCopy()
		{
			return new CCRLane();
		}

		protected override void doCopy(ref IEntity copy)
		{
			CCRLane copycclane = copy as CCRLane;
			if (copycclane == null)
				return;
			copycclane.REID = this.REID;
			copycclane.CameraID = this.CameraID;
			copycclane.Mode = this.Mode;
			copycclane.CameraFPS =this.CameraFPS;
			copycclane.PreTriggerTime =this.PreTriggerTime;
			copycclane.PostTriggerTime = this.PostTriggerTime;
			// A new SomeClass2 keeps later changes to the copy's deletion settings from reaching
			// this lane.
			copycclane.EventDeletion = new SomeClass2();
			copycclane.EventDeletion.Active = this.EventDeletion.Active;
			copycclane.EventDeletion.Cycle = this.EventDeletion.Cycle;
			copycclane.TriggerIDCodeFailedCheck = TriggerIDCodeFailedCheck;
			copycclane.TriggerIDCorrectCode =TriggerIDCorrectCode;
			base.doCopy (ref copy);
			return;
		}
		public static string LocalizedRoleName(CCRLaneRole role)
		{
			string roleString;
            switch (role)
            {
                case CCRLaneRole.Entrance:
                    roleString = Constants.GetString("CCRLaneRole.Entrance");
                    break;
                case CCRLaneRole.Exit:
                    roleString = Constants.GetString("CCRLaneRole.Exit");
                    break;
                default:
                    roleString = Constants.GetString("CCRLaneRole.Unspecified");
                    break;
            }
            
            return roleString;
		}
	}
}
