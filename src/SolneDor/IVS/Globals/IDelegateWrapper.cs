/*
 * Bundles user-interface callbacks behind one interface: invokers around async operations and
 * dialogs, a Control exposed as Invoker, delegates that show errors, information, questions and
 * dialogs, and a patrol starter taking a Guid and a long.
 */
using System;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{    
    /// <summary>
    /// Wrapper for methods like ShowError, ShowInfo, ShowQuestion
    /// </summary>
    public interface IDelegateWrapper
    {
        MethodInvoker StartAsyncOperation { get; }
        MethodInvoker EndAsyncOperation { get; }

        MethodInvoker PrepareShowDialog { get; }

        MethodInvoker ShowDialogEnded { get; }

        Control Invoker { get; }
        
        ShowErrorDelegate ShowError { get; }
        
        ShowInfoDelegate ShowInfo { get; }
        
        ShowQuestionDelegate ShowQuestion { get; }
        
        ShowDialogDelegate ShowDialog { get; }

        Action<Guid,long> StartPatrol { get; }
    }
}
