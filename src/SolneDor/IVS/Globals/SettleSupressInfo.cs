using System;
using System.Collections;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Data container for suppression toggles for alarms
	/// </summary>
    [Serializable]
    public class AlarmSuppressInfo
    {
        /// <summary>
        /// Entity ID of the possible alarm
        /// </summary>
        public long EntityID;

        /// <summary>
        /// Current FSM state of the possible alarm
        /// </summary>
        [Obsolete("Obsolete since 5.2.8, status is checked implicit")]
        public long Status;
        
        /// <summary>
        /// Default constructor 
        /// </summary>
        public AlarmSuppressInfo()
        {
            EntityID = -1;
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="entityID">Entity ID for this condition</param>
        public AlarmSuppressInfo(long entityID) {
            EntityID = entityID;
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="entityID">Entity ID for this condition</param>
        /// <param name="status">Current FSM state for this entity</param>
        [Obsolete("Obsolete since 5.2.8, please do net refer to Status anymore")]
        public AlarmSuppressInfo(long entityID, long status) {
            EntityID = entityID;
        }

        /// <summary>
        /// Test, if object is this class or is equal to it
        /// </summary>
        /// <param name="obj">The possible object to test</param>
        /// <returns>True, if object is this class and has same entityID</returns>
        public override bool Equals(object obj)
        {
            if (null == obj) {
                return false;
            }

            AlarmSuppressInfo other = obj as AlarmSuppressInfo;
            if (null == other) {
                return false;
            }

            // Identity is the entity alone, so duplicates in a collection are detected by entity.
            return EntityID == other.EntityID;
        }

        /// <summary>
        /// Create hashcode for faster access
        /// </summary>
        /// <returns>The hashcode</returns>
        public override int GetHashCode()
        {
        	return (int)EntityID;
        }

        /// <summary>
        /// String representation of the instance for debugging
        /// </summary>
        /// <returns>The string</returns>
        public override string ToString()
        {
        	return "AlarmSupressInfo " + EntityID;
        }
    }

	/// <summary>
	/// Data container for supressing alarms
	/// </summary>
	[Serializable]
	public class AlarmSuppressGroup
	{
        /// <summary>
        /// Installation APC GUID
        /// </summary>
        public Guid InstallationID;
        
        /// <summary>
        /// Core ID
        /// </summary>
		public long ID;

        /// <summary>
        /// Display name
        /// </summary>
		public string Name;

        /// <summary>
        /// MediaEntity ID's of the alarms to suppress
        /// </summary>
		public ArrayList AlarmIDs;

        /// <summary>
        /// Container for suppression conditions, first operand / only one
        /// </summary>
		public AlarmSuppressInfo Condition1;

        /// <summary>
        /// Container for suppression conditions, second operand
        /// </summary>
		public AlarmSuppressInfo Condition2; //is not used yet

        /// <summary>
        /// Container for suppression conditions, boolean operation to combine both operands
        /// </summary>
		public BoolOp Operation;

        /// <summary>
        /// ID and InstallationID stay at their defaults until they are assigned.
        /// </summary>
        public AlarmSuppressGroup()
        {
			Name = "";
			AlarmIDs = new ArrayList();
			Condition1 = new AlarmSuppressInfo();
			Condition2 = new AlarmSuppressInfo();
			Operation = BoolOp.None;
        }

        public override string ToString()
        {
        	return "AlarmSuppressGroup " + Name + ", " + AlarmIDs.Count + " alarms";
        }
    }

    public class AlarmSuppressGroupEntity : Entity
    {
        private AlarmSuppressGroup _asg;

        public AlarmSuppressGroupEntity()
        {
        }
    
        /// <summary>
        /// Adopts the group's identity for display as an entity; asg must not be null. MediaID
        /// 11999 is fixed for every suppression group entity.
        /// </summary>
        public AlarmSuppressGroupEntity(AlarmSuppressGroup asg)
        {
            _asg = asg;

            InstallationID = asg.InstallationID;
            ID = _asg.ID;
            Name = _asg.Name;
            MediaID = 11999;
        }

        public AlarmSuppressGroup AlarmSuppressGroup
        {
            get { return _asg; }
        }
    }
}
