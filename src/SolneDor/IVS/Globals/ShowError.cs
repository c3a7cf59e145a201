using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing an error message
    /// </summary>
    /// <param name="msg">Message to be displayed</param>
    /// <param name="err">Error type</param>
    /// <param name="desc">Additional message details</param>
    public delegate void ShowErrorDelegate(String msg, Error err, String desc);
}
