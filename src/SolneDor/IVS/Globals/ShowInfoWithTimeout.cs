using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing an information message which
    /// disappears after a certain amount of time
    /// </summary>
    /// <param name="msg">Message to be displayed</param>
    /// <param name="desc">Additional message details</param>
    /// <param name="timeout">Time in miliseconds after which the message disappears</param>
    public delegate void ShowInfoWithTimeoutDelegate(String msg, String desc, int timeout);
}
