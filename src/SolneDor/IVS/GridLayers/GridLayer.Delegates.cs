/*
 * Declares GridLayer's delegate types and gathers the cameras recorded by the active alarm.
 * GetCamerasInAlarm is an iterator, so the active alarm is read only when the sequence is
 * enumerated, and it yields nothing when no alarm is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Globals;
using SolneDor.IVS.ISearch;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.GridLayers
{
	public partial class GridLayer : UserLayer
	{
		public delegate void ReplaceAlarmGridElementSourceDelegate(AlarmZoneGridElement g, Guid SourceInstallationID, long SourceID,int timeToBlink);
		protected delegate Error removeGridObjectDelegate(int actIndex);
        private delegate void JumpToISResultInvokeCallback(GridLayer Acam, long time);
		public delegate void OnGridelementChangeDelegate(GridElement NewGridElement);
		
		/// <summary>
		/// Yields the ServiceID of each start action that the alarm installation's entity manager
		/// classes as a recording action.
		/// </summary>
		private IEnumerable<long> GetCamerasInAlarm()
		{
			ITriggeredAlarm alarm = IAlarmMgrProxy.GetInstance().ActiveAlarm;
			if (alarm != null)
			{
				var proxy = CoreServiceHelper.GetIEntityMgrProxy(alarm.InstallationID);

				foreach (ServiceAction action in alarm.Alarm.StartServiceActions)
				{
					if (proxy.IsRecordingAction(action.ActionID))
					{
						yield return action.ServiceID;
					}
				}
			}
		}
	}
}
