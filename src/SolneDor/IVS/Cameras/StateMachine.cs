/*
 * Runs a table-driven state machine. GetInstance takes a two-dimensional table of delegates
 * indexed by state minus one and event minus one. Assigning SmEvent at once runs the delegate for
 * the current state and that event, on the caller's thread. State 0 (idle) and event 0 (no-op)
 * never run anything.
 */
namespace SolneDor.IVS.Cameras
{
    using System.Reflection;
    using System.Windows.Forms;
    using log4net;

	public class StateMachine
	{
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		int state;
		int smEvent;
		MethodInvoker[,] stateTable;

		private StateMachine() 
		{}

		internal static StateMachine GetInstance(MethodInvoker[,] stateTable)
		{
			StateMachine sm = new StateMachine();
			sm.stateTable = stateTable;
			sm.state = 0;
			sm.smEvent = 0;
			return sm;
		}

		internal int State
		{
			get
			{
				return state;
			}
			set
			{ 
				state = value;
			}
		}

		internal int SmEvent
		{
			get
			{
				return smEvent;
			}
			set
			{
				smEvent = value;
				// Setting an event runs the handler at once, so State must already hold the state
				// the event is meant for.
				execStateMachine();
			}
		}

		internal MethodInvoker[,] StateTable
		{
			get
			{
				return stateTable;
			}
		}

		private void execStateMachine()
		{
			int e = smEvent;
			// The event is cleared before dispatch, so a handler that reads SmEvent sees 0.
			smEvent = 0;
			if(stateTable == null)
			{
				if (log.IsErrorEnabled) log.Error("no state table definied");
				return;
			}
			if(state > stateTable.GetLength(0))
			{
				if (log.IsErrorEnabled) log.Error("illegal state: " + state);
				return;
			}
			if(e > stateTable.GetLength(1) )
			{
				if (log.IsErrorEnabled) log.Error("illegal event: " + e);
				return;
			}
			if (state == (int) Cameras.State.SM_STATE_IDLE) 
				return;
			if (e == (int) Events.SM_EVENT_NOP) 
				return;

			// Row is state minus one and column is event minus one; for example, state 2 with
			// event 3 runs stateTable[1, 2]. A null cell means the event is ignored in that state.
			if (stateTable[state-1, e-1] == null ) 
				return;

			if (log.IsDebugEnabled) 
                log.Debug("StateMachine: State:" + state + " Event: " + e + " Function: " + stateTable[state-1, e-1].Method.ToString() + "");
            stateTable[state - 1, e - 1]();
		}
    }
}
