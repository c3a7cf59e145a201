using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing a question
    /// </summary>
    /// <param name="msg">Message to be displayed</param>
    /// <param name="desc">Additional message details</param>
    /// <param name="cancelOption">Flag whether the cancel button should be shown</param>
    /// <returns>Button response</returns>
    public delegate System.Windows.Forms.DialogResult ShowQuestionDelegate(String msg, String desc, bool cancelOption);
}
