/*
 * NUnit tests that sort lists of AlarmRecordingInfo with List.Sort, which uses the type's own
 * comparison, and then pass the list to checkSort. checkSort asserts that every neighbouring pair
 * is in order, both as whole objects and by their Start values.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Globals
{
    [TestFixture]
    public class ArchiveTests
    {
        /// <summary>
        /// Only adjacent pairs are checked, so an empty or one-element list passes with no
        /// assertion. The second assert means the default order must agree with ascending Start,
        /// not merely be consistent with itself.
        /// </summary>
        private void checkSort(List<AlarmRecordingInfo> alarmRecordingInfos)
        {
            for (int i = 0; i < alarmRecordingInfos.Count - 1; i++)
            {

                Assert.LessOrEqual(alarmRecordingInfos[i], alarmRecordingInfos[i + 1], "{0} > {1}", alarmRecordingInfos[i], alarmRecordingInfos[i + 1]);
                Assert.LessOrEqual(alarmRecordingInfos[i].Start, alarmRecordingInfos[i + 1].Start, "{0} > {1}", alarmRecordingInfos[i], alarmRecordingInfos[i + 1]);
            }
        }

        [Test]
        public void SortAlarmRecordingInfo_Static()
        {
            List<AlarmRecordingInfo> infos = new List<AlarmRecordingInfo>();

            infos.Add(new AlarmRecordingInfo(1, 2, 3));
            // Extreme int and long bounds are included so the comparison must not overflow when it
            // orders very large and very small values.
            infos.Add(new AlarmRecordingInfo(1, int.MinValue, int.MaxValue));
            infos.Add(new AlarmRecordingInfo(1, long.MinValue, long.MaxValue));
            infos.Add(new AlarmRecordingInfo(1, -1, 0));
            infos.Add(new AlarmRecordingInfo(1, 0, 0));
            infos.Add(new AlarmRecordingInfo(1, 1039780967, 30975029375));

            infos.Sort();
            checkSort(infos);
        }


        [Test]
        public void SortAlarmRecordingInfo_Random()
        {
            List<AlarmRecordingInfo> infos = new List<AlarmRecordingInfo>();

            // The fixed seed makes the 100000 generated records the same on every run, so a
            // failing order can be reproduced.
            Random r = new Random(1234);

            for (int i = 0; i < 100000; i++)
            {
                // r.Next(1000000) yields 0 to 999999 and r.Next(2000000, 3000000) yields 2000000
                // to 2999999, so the second argument is always below the third.
                infos.Add(new AlarmRecordingInfo(1, r.Next(1000000), (long)r.Next(2000000, 3000000)));
            }

            infos.Sort();
            checkSort(infos);
        }

    }
}
