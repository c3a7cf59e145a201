using System;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
  /// <summary>
  /// Request-Object to tell the target System to execute an Action with a specific id.
  /// You can specify a datablock, some information that should be send to the target.
  /// </summary>
  public class TriggerActionReq : SrpcRequestObject
  {
    public long ServiceID;
    public long ActionID;
    public long ClientID;
    public long PTZLockTimeout;
    public long AlarmScenarioEntityID;
    public long AlarmID;
    public long Duration;
    public Byte[] Data;


    public TriggerActionReq()
    {
      _name = TRIGGER_ACTION;
    }

    public static TriggerActionReq FromGObject(GObject gObj)
    {
      TriggerActionReq req = new TriggerActionReq();
      // More than six children is read as the client layout: client ID, lock timeout, action,
      // scenario, alarm, duration, data. Otherwise the older service layout is assumed, with the
      // service ID first and the data at index 5.
      if (gObj.ChildCount > 6)
      {
        req.ClientID = gObj.GetChildAt(0).AsInt8;
        req.PTZLockTimeout = gObj.GetChildAt(1).AsInt8;
        req.ActionID = gObj.GetChildAt(2).AsInt8;
        req.AlarmScenarioEntityID = gObj.GetChildAt(3).AsInt8;
        req.AlarmID = gObj.GetChildAt(4).AsInt8;
        req.Duration = gObj.GetChildAt(5).AsInt8;
        // A null data child leaves Data null rather than an empty array.
        if (!gObj.GetChildAt(6).IsNull)
        {
          req.Data = gObj.GetChildAt(6).AsByteArray;
        }
      }
      else
      {
        // With fewer than six children the GetChildAt calls below run past the end, so a sender
        // must supply at least six.
        req.ServiceID = gObj.GetChildAt(0).AsInt8;
        req.ActionID = gObj.GetChildAt(1).AsInt8;
        req.AlarmScenarioEntityID = gObj.GetChildAt(2).AsInt8;
        req.AlarmID = gObj.GetChildAt(3).AsInt8;
        req.Duration = gObj.GetChildAt(4).AsInt8;
        if (!gObj.GetChildAt(5).IsNull)
        {
          req.Data = gObj.GetChildAt(5).AsByteArray;
        }
      }
      
      return req;
    }

    /// <summary>
    /// Always writes the seven-child client layout in the order FromGObject reads it. ServiceID is
    /// never written; a null Data goes as a null data child.
    /// </summary>
    public override GObject ToGObject()
    {
      GObject obj = new GObject(GObject.TYPE.LIST, TRIGGER_ACTION, false);
      obj.AddChild(new GObject("clientID", ClientID));
      obj.AddChild(new GObject("lockTimeout", PTZLockTimeout));
      obj.AddChild(new GObject("action", ActionID));
      obj.AddChild(new GObject("alarmszenario", AlarmScenarioEntityID));
      obj.AddChild(new GObject("alarm", AlarmID));
      obj.AddChild(new GObject("duration", Duration));
      obj.AddChild(Data != null ? new GObject("data", Data) : new GObject(GObject.TYPE.BYTEARRAY, "data", true));
      return obj;
    }

  }
}
