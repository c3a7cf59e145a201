/*
 * Describes one right of a given type within an installation, and through IsValid decides whether
 * it applies at the moment of the call. A right can be limited by a time range and by a digital
 * input. Each limit is stored as an ID where a negative value means no limit, and each is checked
 * against the installation's service proxies on every IsValid call. Two rights are equal when
 * their installation and ID match, and the hash uses the ID alone.
 */
using System;

namespace SolneDor.IVS.CoreServiceProxies
{
    public class Right
    {
        private System.Guid _installationID;
        private long _ID = 0;
        /// <summary>
        /// The value -1 marks no entity, group, time range or digital input.
        /// </summary>
        private long _entityID = -1;
        private long _groupID = -1;
        private RightType _type;
        private long _timeRangeID = -1;
        private long _digitalInput = -1;

        /// <summary>
        /// Creates a right with no entity, group, time range or digital input, so IsValid returns
        /// true without querying any service.
        /// </summary>
        public Right(System.Guid installationID, long id, RightType type)
            : this(installationID, id, -1, type, -1, -1, -1)
        {
        }

        public Right(System.Guid installationID, long id, long eID, RightType type, long groupID, long timeID, long digitalInput)
        {
            _installationID = installationID;
            _ID = id;
            _entityID = eID;
            _type = type;
            _groupID = groupID;
            _timeRangeID = timeID;
            _digitalInput = digitalInput;
        }

        /// <summary>
        /// Both limits must pass. Because &amp;&amp; short-circuits, the digital input is not
        /// queried when the time range fails.
        /// </summary>
        public bool IsValid()
        {
            return checkTimeRange() && checkDigitalInput();
        }

        /// <summary>
        /// A negative ID means unrestricted. A time range the auth manager cannot find also passes,
        /// so only a found range that reports itself invalid refuses the right.
        /// </summary>
        private bool checkTimeRange()
        {
            if (_timeRangeID < 0)
            {
                return true;
            }

            var timeRange = CoreServiceHelper.GetIAuthMgrProxy(_installationID).GetTimeRange(_timeRangeID);

            if (timeRange == null)
            {
                return true;
            }

            return timeRange.Valid;
        }

        /// <summary>
        /// A negative input ID means unrestricted; otherwise the right holds only while the entity
        /// manager reports that input as triggered.
        /// </summary>
        private bool checkDigitalInput()
        {
            if (_digitalInput < 0)
            {
                return true;
            }

            return CoreServiceHelper.GetIEntityMgrProxy(_installationID).IsTwoStateInputTriggered(_digitalInput, true, true);
        }

        #region Properties

        public System.Guid InstallationID
        {
            get
            {
                return _installationID;
            }
            private set
            {
                _installationID = value;
            }
        }

        public RightType Type
        {
            get
            {
                return _type;
            }
            private set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Setting a negative value removes the time limit from IsValid.
        /// </summary>
        public long TimeRange
        {
            get
            {
                return _timeRangeID;
            }
            set
            {
                _timeRangeID = value;
            }
        }

        public long DigitalInput
        {
            get
            {
                return _digitalInput;
            }
            set
            {
                _digitalInput = value;
            }
        }

        public long ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public long EntityID
        {
            get
            {
                return _entityID;
            }
            set
            {
                _entityID = value;
            }
        }

        public long GroupID
        {
            get
            {
                return _groupID;
            }

            set
            {
                _groupID = value;
            }
        }

        #endregion Properties

        #region Methods

        public override string ToString()
        {
            return "Right [ " + _installationID + " \\ " + _ID + " ], type [ " + _type + " ], entity [ " + _entityID + " ], Group [ " + _groupID + " ]";
        }

        #region IEquatable<Right> Members

        /// <summary>
        /// Uses only the ID, cast to int, so rights that are equal under Equals share a hash. ID
        /// has a public setter, and it must stay unchanged while the right is a key in a hashed
        /// collection.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return (int)this.ID;
        }

        /// <summary>
        /// Rights from different installations that share an ID are not equal. Type, entity, group
        /// and limits are not compared.
        /// </summary>
        public override Boolean Equals(Object o)
        {
            if (o == null) 
            {
                return false;
            }

            if (!(o is Right))
            {
                return false;
            }

            Right other = (Right)o;
            
            return other.InstallationID == this.InstallationID && other.ID == this.ID;
        }

        #endregion IEquatable<Right> Members
        #endregion Methods
    }
}
