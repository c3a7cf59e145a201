// Stand-in core server: alarm manager requests (service 5). DeliverTriggeredScenario answers, for
// a profile, the alarms triggered at the server (the AlarmTriggered events it holds, such as the
// console's "alarm <scenario>") whose scenario lists the profile (ProfileIDs in the scenario's
// configuration) and that no client has confirmed or rejected yet (an AlarmConfirmed or
// AlarmRejected event announced under the alarm's event ID).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    public partial class CoreServer
    {
        private void registerAlarmHandlers()
        {
            Register("DeliverTriggeredScenario", (s, req) =>
            {
                long profileID = asLong(Arg(req, 0));
                IList<StoredEvent> events = Events;
                HashSet<long> closed = new HashSet<long>(events.Where(ev => ev.Type == (long)EventType.AlarmConfirmed
                    || ev.Type == (long)EventType.AlarmRejected).Select(ev => ev.ID));
                GObject rsp = Reply(req);
                foreach (StoredEvent ev in events)
                {
                    if (ev.Type != (long)EventType.AlarmTriggered || closed.Contains(ev.ID) || !scenarioProfiles(ev.SourceID).Contains(profileID))
                        continue;
                    // [alarm scenario ID, event ID, time]
                    GObject alarm = Struct("alarm");
                    alarm.AddChild(new GObject("alarmID", ev.SourceID));
                    alarm.AddChild(new GObject("eventID", ev.ID));
                    alarm.AddChild(new GObject("time", ev.TimeMs));
                    rsp.AddChild(alarm);
                }
                return rsp;
            });
        }

        /// <summary> The profiles an alarm scenario names; none for an unknown scenario. </summary>
        private List<long> scenarioProfiles(long scenarioID)
        {
            InstEntity e;
            if (!_inst.Entities.TryGetValue(scenarioID, out e) || e.Cnf == null)
                return new List<long>();
            return XElement.Parse(e.Cnf).Elements("ProfileIDs").Select(p => (long)p).ToList();
        }
    }
}
