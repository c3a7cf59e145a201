/*
 * Event arguments carrying an installation ID and an entity ID, both set by the constructor into
 * public fields.
 */
using System;

namespace SolneDor.IVS.CoreServiceProxies
{
  public class AuthDataChangedEventArgs : EventArgs
  {
    public Guid InstallationID;
    public long EntityID;
    public AuthDataChangedEventArgs(Guid installationID, long entityID) 
    {
      InstallationID = installationID;
      EntityID = entityID;
    }
  }
}
