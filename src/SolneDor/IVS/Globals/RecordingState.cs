/*
 * Lists recording states; because Alarm is 0, a default-initialized value reads as Alarm.
 */
namespace SolneDor.IVS.Globals
{
    public enum RecordingState
    {
        None = -1,
        Alarm = 0,
        Normal = 1,
        PreAlarm = 255
    }
}
