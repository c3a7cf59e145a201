/*
 * Base class for the actions a video source can trigger, with an enabled flag, action and service
 * IDs, and a timeout. Copy creates a new instance through createCopy and fills it through doCopy.
 * Subclasses with extra fields extend doCopy.
 */
using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VsAction
  {
    public bool Enabled = false;
    public long ActionID = -1;
    public long ServiceID = -1;
    public long Timeout = 0;

    public VsAction()
    {
    }

    protected virtual VsAction createCopy()
    {
      // Of the action's own class, so that the copy casts back to it (VideoSourceEntity.doCopy).
      return (VsAction)Activator.CreateInstance(GetType());
    }

    protected virtual void doCopy(ref VsAction vsAction)
    {
      vsAction.Enabled = this.Enabled;
      vsAction.ActionID = this.ActionID;
      vsAction.ServiceID = this.ServiceID;
      vsAction.Timeout = this.Timeout;
    }

    public virtual VsAction Copy
    {
      get
      {
        VsAction loRes = createCopy();
        doCopy(ref loRes);
        return loRes;
      }
    }
  }
}
