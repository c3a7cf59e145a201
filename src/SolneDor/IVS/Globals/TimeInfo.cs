/*
 * Base time holder for the event types. TimeAsLong starts at -1, Time converts through TimeUtils,
 * and comparison orders by TimeAsLong, with a null or non-ITimeInfo argument sorting before this
 * one.
 */
using System;
 
namespace SolneDor.IVS.Globals
{
	public class TimeInfo : ITimeInfo, IComparable<ITimeInfo>, IComparable
	{
		public virtual long TimeAsLong {
			get {
				return _timeAsLong;
			}
			set {
				_timeAsLong = value;
			}
		}
		
		public virtual DateTime Time {
			get {
				return TimeUtils.LongToDateTime(TimeAsLong);
			}
			set {
				TimeAsLong = TimeUtils.DateTimeToLong(value);
			}
		}
		
		public virtual int CompareTo(ITimeInfo timeinfo)
		{
			if (null == timeinfo) {
				return 1;
			}
			
			return TimeAsLong.CompareTo(timeinfo.TimeAsLong);
		}
		
		public virtual int CompareTo(object obj)
		{
			if (null == obj) {
				return 1;
			}
			
			return CompareTo(obj as ITimeInfo);
		}
		
		protected long _timeAsLong = -1;
	}
}
