/*
 * Keeps a list of timed objects sorted by their default comparison and answers time-window queries
 * against it. SetObjects replaces the contents and sorts them, which Start and Stop rely on to
 * report the first and last times. GetNearestObject scans the window returned by GetNearestObjects
 * and picks the entry closest to the given time.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace SolneDor.IVS.Globals
{
	public class TimeInfoCache<T> where T: class, ITimeInfo
	{
		const string _class = "TimeInfoCache";
		static readonly ILog _log = LogManager.GetLogger("SolneDor.IVS.Globals.TimeInfoCache");
		
		List<T> _cache;
		
		protected virtual string getName() 
		{
			return string.Format("{0}<{1}> ({2} entries)", _class, typeof(T), (null == _cache ? -1 : _cache.Count));
		}
		
		
		public TimeInfoCache()
		{
			_cache = new List<T>();
		}
		
		public int Count 
		{
			get {
				if (null == _cache) {
					return 0;
				}
				
				return _cache.Count;
			}
		}
		
		public long Start {
			get {
				// An empty cache reports long.MinValue here and long.MaxValue for Stop, an open
				// range.
				if (null == _cache || 0 == _cache.Count) {
					return long.MinValue;
				}
				
				T first = _cache[0];
				return first.TimeAsLong;
			}
		}
		
		public long Stop {
			get {
				if (null == _cache || 0 == _cache.Count) {
					return long.MaxValue;
				}
				
				T last = _cache[_cache.Count - 1];
				
				return last.TimeAsLong;
			}
		}
		
		
		public void Clear() 
		{
			_cache.Clear();
		}
		
		
		public void SetObjects(IEnumerable<T> list) 
		{
			_cache.Clear();
			
			_cache.AddRange(list);
			
			// Sorts with the default comparer of T, which for TimeInfo types orders by TimeAsLong.
			_cache.Sort();
		}
		
		
		//
		// returns all objects with timeAsLong in range (time - deltaBefore, time + deltaAfter)
		//
		
		public IEnumerable<T> GetNearestObjects(long time, long deltaBefore, long deltaAfter)
		{
			// Both bounds are exclusive: time 100 with 10 before and 5 after yields objects at 91
			// to 104. The scan is linear and lazy, reading the cache only when the result is
			// enumerated.
			long range_start = time - deltaBefore;
			long range_stop = time + deltaAfter;
			
			foreach(T obj in _cache) {
				if (obj.TimeAsLong > range_start && obj.TimeAsLong < range_stop) {
					yield return obj;
				}
			}
		}
		
		
		public T GetNearestObject(long time, long deltaBefore, long deltaAfter)
		{
			string method = "[" + getName() + ".GetNearestObject]";
			
			IEnumerable<T> range = GetNearestObjects(time, deltaBefore, deltaAfter);
			
			//
			// Find the one with the min difference
			//
			
			T nearestObj = null;
			long nearestDistance = long.MaxValue;
			
			foreach(T obj in range) {
				
				long distance = System.Math.Abs(obj.TimeAsLong - time);
				
				if (_log.IsDebugEnabled) {
					_log.DebugFormat("{0} Checking {1}, distance = {2}, nearestDistance = {3}", method, obj, distance, nearestDistance);
				}
				
				// Strict less-than keeps the first of two equally distant objects; in a sorted
				// cache, for time 100 an object at 95 beats one at 105. The method returns null
				// when the window is empty.
				if (distance < nearestDistance) {
					nearestObj = obj;
					nearestDistance = distance;
				}
			}
			
			if (_log.IsDebugEnabled) {
				_log.DebugFormat("{0} Nearest object for ( {1}, {2}, {3} ) is {4}", method, time, deltaBefore, deltaAfter, nearestObj);
			}
			
			return nearestObj;
		}
		
		public T GetNearestObject(long time, long delta) 
		{
			return GetNearestObject(time, delta, delta);
		}
		
		public IEnumerable<T> GetNearestObjects(long time, long delta) 
		{
			return GetNearestObjects(time, delta, delta);
		}
	}
}
