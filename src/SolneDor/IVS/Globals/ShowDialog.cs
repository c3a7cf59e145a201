using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Callback definition for showing a modal dialog
    /// </summary>
    /// <param name="form">Form to show</param>
    /// <returns>Button response</returns>
    public delegate DialogResult ShowDialogDelegate(Form form);
}
