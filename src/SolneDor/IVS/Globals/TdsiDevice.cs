/*
 * Models a TDSI device with export settings and event groups, plus the fixed set of event type
 * codes those groups may refer to. doCopy copies export directory, delimiter and REID, and
 * rebuilds each TDSIEventGroup with its own EventTypes list. IsAffectedBy reports a dependency
 * when the base class does or when the given ID equals REID. TDSIEventType has only a private
 * constructor, so GetAllValues is the way to obtain its values.
 */
using System.Collections.Generic;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
	public class TDSIDevice : DeviceEntity
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "TDSIDevice";

        protected override string getName() { return "TDSIDevice<" + this.Name + "/" + this.ID + ">"; }

		public string ExportDirectory = string.Empty;
		public string ExportDelimiter = ",";
		public List<TDSIEventGroup> EventGroups = new List<TDSIEventGroup>();
		public long REID = 0;

		public TDSIDevice():base(-1, "TDSI", EntityType.TDSIDevice, (long) EntityMediaID.TDSI_Device)
		{}
 
		protected override IEntity createCopy()
		{
			return new TDSIDevice();
		}

		/// <summary>
		/// Adds groups to the copy's EventGroups without clearing it, so it expects the empty list
		/// of a new instance from createCopy.
		/// </summary>
		protected override void doCopy(ref IEntity copy)
		{
			if(copy is TDSIDevice) 
			{
				TDSIDevice copyTdsiDevice = (copy as TDSIDevice);
				copyTdsiDevice.REID = this.REID;
				copyTdsiDevice.ExportDirectory = this.ExportDirectory;
				copyTdsiDevice.ExportDelimiter = this.ExportDelimiter;

				//TDSI Event Groups
				foreach(TDSIEventGroup group in this.EventGroups)
				{
					TDSIEventGroup c = new TDSIEventGroup();
					c.Name = group.Name;
					c.ID = group.ID;
					c.EventTypes.AddRange(group.EventTypes);

					copyTdsiDevice.EventGroups.Add(c);
				}
			}

			base.doCopy(ref copy);
		}

		/// <summary>
		/// The base check runs first; REID is compared only if the base reports no dependency.
		/// </summary>
		public override bool IsAffectedBy(long entityID)
		{
			string _functionName = "[" + getName() + string.Format(".IsAffectedBy]");

			_log.Debug(_functionName + " " + entityID);

			// call parent
			if(base.IsAffectedBy(entityID))
			{
				return true;
			}
			
			//TDSI
			if(this.REID == entityID)
			{
				return true;
			}

			_log.Debug(_functionName + " return false");
			return false;
		}
	}
	public class TDSIEventGroup
	{
		public string Name;
		public long ID;
		public List<long> EventTypes;

		public TDSIEventGroup()
		{
			this.Name = string.Empty;
			// New groups start with ID 1000000 and an empty type list until they are filled.
			this.ID = 1000000;
			this.EventTypes = new List<long>();
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
	public class TDSIEventType
	{
		/// <summary>
		/// Readonly and set only by the private constructor, so a value cannot change after
		/// GetAllValues yields it.
		/// </summary>
		public readonly int Value;

		// Door Commands
		private const int DoorOpened = 1001;
		private const int DoorClosed = 1002;
		private const int DoorForced = 1003;
		private const int DoorLocalAlarm = 1004;
		private const int DoorRemoteAlarm = 1005;
		private const int DoorEgressOn = 1006;
		private const int DoorEgressOff = 1007;

		// Access
		private const int AccessGranted = 2001;
		private const int KeyNotValidInACU = 2002;
		private const int KeyNotValidInReader = 2003;
		private const int KeyExpired = 2004;
		private const int KeyNotInSchedule = 2005;
		private const int AntipassbackEnforced = 2006;
		private const int NoPIN = 2007;
		private const int IncorrectPin = 2008;
		private const int FourthIncorrectPin = 2009;
		private const int MantrapViolation = 2013;
		private const int IdEntered = 2015;
		private const int PINEntered = 2016;

		private const int AccessDenied = 2026;
		private const int AccessDeniedActiveIntruderSystem = 2029;
		private const int AccessDeniedCounterBarred = 2030;

		/// <summary>
		/// Private, so outside code cannot create codes beyond the listed ones.
		/// </summary>
		private TDSIEventType(int value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Returns all possible EventTypes.
		/// </summary>
		public static IEnumerable<TDSIEventType> GetAllValues()
		{
			#region Door
			// Yields 22 new instances per enumeration in a fixed order: 7 door codes from 1001, 12
			// access codes from 2001, and 3 access denied codes from 2026.
			yield return new TDSIEventType(TDSIEventType.DoorOpened);
			yield return new TDSIEventType(TDSIEventType.DoorClosed);
			yield return new TDSIEventType(TDSIEventType.DoorForced);
			yield return new TDSIEventType(TDSIEventType.DoorLocalAlarm);
			yield return new TDSIEventType(TDSIEventType.DoorRemoteAlarm);
			yield return new TDSIEventType(TDSIEventType.DoorEgressOn);
			yield return new TDSIEventType(TDSIEventType.DoorEgressOff);
			#endregion
			#region Access
			yield return new TDSIEventType(TDSIEventType.AccessGranted);
			yield return new TDSIEventType(TDSIEventType.KeyNotValidInACU);
			yield return new TDSIEventType(TDSIEventType.KeyNotValidInReader);
			yield return new TDSIEventType(TDSIEventType.KeyExpired);
			yield return new TDSIEventType(TDSIEventType.KeyNotInSchedule);
			yield return new TDSIEventType(TDSIEventType.AntipassbackEnforced);
			yield return new TDSIEventType(TDSIEventType.NoPIN);
			yield return new TDSIEventType(TDSIEventType.IncorrectPin);
			yield return new TDSIEventType(TDSIEventType.FourthIncorrectPin);
			yield return new TDSIEventType(TDSIEventType.MantrapViolation);
			yield return new TDSIEventType(TDSIEventType.IdEntered);
			yield return new TDSIEventType(TDSIEventType.PINEntered);
			#endregion
			#region AccessDenied
			yield return new TDSIEventType(TDSIEventType.AccessDenied);
			yield return new TDSIEventType(TDSIEventType.AccessDeniedActiveIntruderSystem);
			yield return new TDSIEventType(TDSIEventType.AccessDeniedCounterBarred);
			#endregion
		}

		public override string ToString()
		{
			// Passes the key TDSIEventType.<number> to Constants.GetString, for example
			// TDSIEventType.2001, and appends the number in brackets, giving "<text> (2001)".
			return string.Format("{0} ({1})",
				Constants.GetString("TDSIEventType." + this.Value),
				this.Value);
		}
	}
}
