using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing an information message
    /// </summary>
    /// <param name="msg">Message to be displayed</param>
    /// <param name="desc">Additional message details</param>
    public delegate void ShowInfoDelegate(String msg, String desc);
}
