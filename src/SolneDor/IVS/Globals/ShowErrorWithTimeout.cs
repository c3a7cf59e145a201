using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing an error message which
    /// disappears after a certain amount of time
    /// </summary>
    /// <param name="msg">Message to be displayed</param>
    /// <param name="err">Error type</param>
    /// <param name="desc">Additional message details</param>
    /// <param name="timeout">Time in miliseconds after which the message disappears</param>
    public delegate void ShowErrorWithTimeoutDelegate(String msg, Error err, String desc, int timeout);
}
