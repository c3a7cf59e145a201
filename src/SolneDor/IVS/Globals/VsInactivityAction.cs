using System;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VsInactivityAction : VsAction
  {
    public VsInactivityAction()
    {
      // Timeout is in milliseconds: 60000 is one minute.
      Timeout = 60000;	// default 1 minute should be a sane value
    }
  }
  
  [Serializable]
  public class VsNetworkFailureAction : VsAction
  {
    public VsNetworkFailureAction()
    {
      // no disable, no delay
			this.Enabled = false;
		  // Disabled and zero delay by default.
		  this.Timeout = 0;
    }
  }
  
  [Serializable]
  public class VsStartAction : VsAction
  {
    public VsStartAction()
    {
      Timeout = 0;	// no delay
    }
  }
  
  [Serializable]
  public class VsStopAction : VsAction
  {
    public VsStopAction()
    {
      Timeout = 0;	// no delay
    }
  }
}
