/*
 * Converts between typed command messages and the GObject trees that travel over the connection. A
 * received GObject goes to SrpcRequestObject.CreateFromGObject or
 * SrpcResponseObject.CreateFromGObject, which pick a subclass by comparing the GObject's Name with
 * the command constants and call that subclass's FromGObject. For sending, each subclass's
 * ToGObject builds the tree. Commands without fields are built through
 * SrpcConnection.Object2GObject from the name alone. Commands with fields become a LIST named
 * after the command, with one child per field at a fixed position. FromGObject reads the children
 * back by index, so both directions of a class must agree on order and integer width.
 */
using System;
using System.Collections.Generic;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    public class SrpcRequestObject : SrpcObject
    {
        /// <summary>
        /// The names are compared with string ==, which is ordinal and case-sensitive. gobj must
        /// not be null, because its Name is read before any branch.
        /// </summary>
        public static SrpcRequestObject CreateFromGObject(GObject gobj)
        {
            SrpcRequestObject rhSROObject = null;
            // An unknown name yields null, so callers must check the result. Any new command needs
            // a branch here.
            if (gobj.Name == SrpcObject.PING)
            {
                rhSROObject = PingReq.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.GET_STATUS)
            {
                rhSROObject = GetStatusReq.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.TRIGGER_ACTION)
            {
                rhSROObject = TriggerActionReq.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.START_DEVICE)
            {
                rhSROObject = StartDeviceReq.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.STOP_DEVICE)
            {
                rhSROObject = StopDeviceReq.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.GET_MOBILE_CLIENT_LIST)
            {
                rhSROObject = GetMobileClientListReq.FromGObject(gobj);
            }
            // add more CreateFromGObject here if more commands are beeing introduced
            return rhSROObject;
        }
    }

    public class GetMobileClientListReq : SrpcRequestObject
    {
        public GetMobileClientListReq()
        {
            _name = SrpcObject.GET_MOBILE_CLIENT_LIST;
        }

        /// <summary>
        /// The incoming GObject is not read; this request has no fields, so any children it carries
        /// are dropped.
        /// </summary>
        public static GetMobileClientListReq FromGObject(GObject gObj)
        {
            return new GetMobileClientListReq();
        }

        /// <summary>
        /// The message is built from the name alone, the same way as the other requests without
        /// fields.
        /// </summary>
        public override GObject ToGObject()
        {
            return SrpcConnection.Object2GObject(_name);
        }
    }

    public class SrpcResponseObject : SrpcObject
    {
        public static SrpcResponseObject CreateFromGObject(GObject gobj)
        {
            // There is no branch for StartDevice or TriggerAction, so their responses come back
            // null here.
            SrpcResponseObject rhSROObject = null;
            if (gobj.Name == SrpcObject.PING)
            {
                rhSROObject = PingRsp.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.GET_STATUS)
            {
                rhSROObject = GetStatusRsp.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.STOP_DEVICE)
            {
                rhSROObject = StopDeviceRsp.FromGObject(gobj);
            }
            else if (gobj.Name == SrpcObject.GET_MOBILE_CLIENT_LIST)
            {
                rhSROObject = GetMobileClientListRsp.FromGObject(gobj);
            }
            // add more CreateFromGObject here if more commands are beeing introduced
            return rhSROObject;
        }
    }

    public class GetMobileClientListRsp : SrpcResponseObject
    {
        /// <summary>
        /// The list starts empty in the constructor and only ever grows, through
        /// AddMobileClientInfo or FromGObject.
        /// </summary>
        private List<MobileClientInfo> _infos;

        public GetMobileClientListRsp()
        {
            _name = SrpcObject.GET_MOBILE_CLIENT_LIST;
            _infos = new List<MobileClientInfo>();
        }

        public void AddMobileClientInfo(MobileClientInfo info)
        {
            _infos.Add(info);
        }

        public override string ToString()
        {
            return string.Format("GetMobileClientListRsp with {0} connected clients", _infos.Count);
        }

        /// <summary>
        /// FromGObject fills the private list directly, which it can do because it is declared in
        /// this class.
        /// </summary>
        public static GetMobileClientListRsp FromGObject(GObject gObj)
        {
            GetMobileClientListRsp res = new GetMobileClientListRsp();
            // Each child becomes one client entry, so a reply with no children gives an empty
            // list.
            foreach (GObject gChild in gObj.GetChildren())
            {
                res._infos.Add(MobileClientInfo.FromGObject(gChild));
            }

            return res;
        }

        /// <summary>
        /// Children are added in list order, and each is a LIST named "Client" built by
        /// MobileClientInfo.ToGObject. FromGObject does not check that child name; it relies only
        /// on position.
        /// </summary>
        public override GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, Name, false);

            _infos.ForEach(delegate(MobileClientInfo info)
            {
                gObj.AddChild(info.ToGObject());
            });

            return gObj;
        }
    }

    public class MobileClientInfo
    {
        public string IPEndPoint;
        public long LoginTimestamp;
        public long Featureset;
        public string Username;

        /// <summary>
        /// The parameterless constructor leaves both strings null and both longs at 0. The object
        /// initializer in FromGObject relies on it.
        /// </summary>
        public MobileClientInfo() {}

        public MobileClientInfo(string ipEndPoint, long loginTimestamp, long featureset, string username)
        {
            IPEndPoint = ipEndPoint;
            LoginTimestamp = loginTimestamp;
            Featureset = featureset;
            Username = username;
        }

        /// <summary>
        /// The order of children is fixed at endpoint, login timestamp, feature set, then user
        /// name. It must match ToGObject below.
        /// </summary>
        public static MobileClientInfo FromGObject(GObject gObj)
        {
            return new MobileClientInfo { 
                IPEndPoint = gObj.GetChildAt(0).AsString, 
                LoginTimestamp = gObj.GetChildAt(1).AsInt8,
                Featureset = gObj.GetChildAt(2).AsInt8,
                Username = gObj.GetChildAt(3).AsString
            };
        }

        /// <summary>
        /// The fields are written through the GObject constructor overload that matches their C#
        /// type: string for the endpoint and user name, long for the timestamp and feature set.
        /// This is why FromGObject reads the two numbers with AsInt8.
        /// </summary>
        public GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, "Client", false);
            gObj.AddChild(new GObject(IPEndPoint));
            gObj.AddChild(new GObject(LoginTimestamp));
            gObj.AddChild(new GObject(Featureset));
            gObj.AddChild(new GObject(Username));
            return gObj;
        }
    }

    public class GetStatusReq : SrpcRequestObject
    {
        public GetStatusReq()
        {
            _name = SrpcObject.GET_STATUS;
        }

        public static GetStatusReq FromGObject(GObject gObj)
        {
            return new GetStatusReq();
        }

        public override GObject ToGObject()
        {
            return SrpcConnection.Object2GObject(_name);
        }
    }

    public class GetStatusRsp : SrpcResponseObject
    {
        /// <summary>
        /// Status is an int, so ToGObject uses the int overload of GObject, matching the 4-byte
        /// read in FromGObject.
        /// </summary>
        public int Status;

        public GetStatusRsp()
        {
            _name = SrpcObject.GET_STATUS;
        }

        public override string ToString()
        {
            return string.Format("GetStatusRsp [{0}]", Name, Status);
        }

        static public GetStatusRsp FromGObject(GObject gObj)
        {
            // The status is read as a 4-byte integer from the first child.
            return new GetStatusRsp { Status = gObj.GetChildAt(0).AsInt4 };
        }

        public override GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, Name, false);
            gObj.AddChild(new GObject(Status));
            return gObj;
        }
    }

    public class PingReq : SrpcRequestObject
    {
        public PingReq()
        {
            _name = SrpcObject.PING;
        }

        /// <summary>
        /// The incoming GObject is ignored; a ping request carries no fields.
        /// </summary>
        public static PingReq FromGObject(GObject gObj)
        {
            return new PingReq();
        }

        public override GObject ToGObject()
        {
            return SrpcConnection.Object2GObject(_name);
        }
    }
    
    public class PingRsp : SrpcResponseObject
    {
        public long ID;
        public EntityType EntityType;
        public string ServiceName;
        /// <summary>
        /// The time is stored as a long, and the Time property converts it on every get and set
        /// through TimeUtils.
        /// </summary>
        public long TimeAsLong; // Can not use a DateTime here, Value time structures not allowed for Gobject serialization/deserialization

        /// <summary>
        /// The constructor stamps the current local time. FromGObject's object initializer runs
        /// after the constructor, so a decoded response ends up with the sender's TimeAsLong
        /// instead.
        /// </summary>
        public PingRsp()
        {
            _name = SrpcObject.PING;
            Time = DateTime.Now;
        }

        /// <summary>
        /// There is no separate DateTime field. Reading Time converts TimeAsLong back, and any
        /// exactness of the round trip depends on TimeUtils.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return TimeUtils.LongToDateTime(TimeAsLong);
            }
            set
            {
                TimeAsLong = TimeUtils.DateTimeToLong(value);
            }
        }

        /// <summary>
        /// ToLongTimeString shows only the time of day, formatted by the current culture.
        /// </summary>
        public override string ToString() {
            return string.Format("PingRsp from {0}, ID = {1}, Type = {2}, Time = {3}", ServiceName, ID, EntityType, Time.ToLongTimeString());
        }

        /// <summary>
        /// The order of children is ID, service name, entity type, then time. It must stay in step
        /// with ToGObject, and the entity type travels as an 8-byte value.
        /// </summary>
        public static PingRsp FromGObject(GObject gObj)
        {
            return new PingRsp
            {
                ID = gObj.GetChildAt(0).AsInt8,
                ServiceName = gObj.GetChildAt(1).AsString,
                EntityType = (EntityType)gObj.GetChildAt(2).AsInt8,
                TimeAsLong = gObj.GetChildAt(3).AsInt8,
            };
        }

        /// <summary>
        /// EntityType is cast to long so that the long overload of GObject is chosen; without the
        /// cast a different overload could be picked and the AsInt8 read would not match.
        /// </summary>
        public override GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, Name, false);
            gObj.AddChild(new GObject(ID));
            gObj.AddChild(new GObject(ServiceName));
            gObj.AddChild(new GObject((long)EntityType));
            gObj.AddChild(new GObject(TimeAsLong));
            return gObj;
        }
    }

    public class StartDeviceReq : SrpcRequestObject
    {
        /// <summary>
        /// EntityID is a long and is written and read as an 8-byte integer at child position 0.
        /// </summary>
        public long EntityID;

        public StartDeviceReq()
        {
            _name = SrpcObject.START_DEVICE;
        }

        /// <summary>
        /// The entity ID is the only child, read as an 8-byte integer.
        /// </summary>
        public static StartDeviceReq FromGObject(GObject gObj)
        {
            StartDeviceReq res = new StartDeviceReq
            {
                EntityID = gObj.GetChildAt(0).AsInt8,
            };
            return res;
        }

        public override GObject ToGObject()
        {
            // The name comes from the constant, not from Name; the constructor sets both to the
            // same value.
            GObject gObj = new GObject(GObject.TYPE.LIST, SrpcObject.START_DEVICE, false);
            gObj.AddChild(new GObject(EntityID));
            return gObj;
        }
    }

    public class StopDeviceReq : SrpcRequestObject
    {
        public long EntityID;

        public StopDeviceReq()
        {
            _name = SrpcObject.STOP_DEVICE;
        }

        /// <summary>
        /// StopDeviceReq has the same layout as StartDeviceReq, one 8-byte entity ID at position 0,
        /// so only the message name tells the two apart.
        /// </summary>
        public static StopDeviceReq FromGObject(GObject gObj)
        {
            StopDeviceReq res = new StopDeviceReq
            {
                EntityID = gObj.GetChildAt(0).AsInt8,
            };
            return res;
        }

        public override GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, SrpcObject.STOP_DEVICE, false);
            gObj.AddChild(new GObject(EntityID));
            return gObj;
        }
    }

    public class StopDeviceRsp : SrpcResponseObject
    {
        /// <summary>
        /// ErrorCode here is a plain int field carried back in a stop-device reply, and it is
        /// separate from the error codes used by the connection layer.
        /// </summary>
        public int ErrorCode;

        public StopDeviceRsp()
        {
            _name = SrpcObject.STOP_DEVICE;
        }

        public override string ToString()
        {
            return string.Format("StopDeviceRsp [{0}]", Name, ErrorCode);
        }

        /// <summary>
        /// The single child at position 0 is read as a 4-byte integer, matching the int overload
        /// used in ToGObject.
        /// </summary>
        static public StopDeviceRsp FromGObject(GObject gObj)
        {
            StopDeviceRsp res = new StopDeviceRsp
            {
                ErrorCode = gObj.GetChildAt(0).AsInt4
            };

            return res;
        }

        public override GObject ToGObject()
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, Name, false);
            gObj.AddChild(new GObject(ErrorCode));
            return gObj;
        }
    }
}
