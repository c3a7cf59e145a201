/*
 * Implements IDelegateWrapper as a plain holder of a control and settable callbacks for dialogs,
 * messages, async operation markers and starting a patrol; it has no logic, so any member the
 * caller does not assign stays null.
 */
using System;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
    public class DefaultDelegateWrapper : IDelegateWrapper
    {
        public Control Invoker { get; set; }
        public MethodInvoker PrepareShowDialog { get; set; }
        public MethodInvoker ShowDialogEnded { get; set; }
        public ShowDialogDelegate ShowDialog { get; set; }
        public ShowErrorDelegate ShowError { get; set; }
        public ShowInfoDelegate ShowInfo { get; set; }
        public ShowQuestionDelegate ShowQuestion { get; set; }
        public MethodInvoker StartAsyncOperation { get; set; }
        public MethodInvoker EndAsyncOperation { get; set; }
        public Action<Guid, long> StartPatrol { get; set; }
    }
}
