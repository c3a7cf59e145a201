using System.Collections.Generic;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class EntityModelTests
    {
        [Fact]
        public void EntityConfigurationRoundTripsThroughTheTypeMap()
        {
            DigitalOutputHigh output = new DigitalOutputHigh { OutputNumber = 3 };

            IEntity read = Entity.Deserialize(12, "Door", EntityType.DigitalOutputHigh, 46, true, 0, output.Cnf, true);

            DigitalOutputHigh copy = Assert.IsType<DigitalOutputHigh>(read);
            Assert.Equal(3, copy.OutputNumber);
            Assert.Equal(12, copy.ID);
            Assert.Equal("Door", copy.Name);
        }

        /// <summary>
        /// The type an entity class gives itself must be the key under which the type map finds
        /// that class again; these are classes whose type names were spelled apart from the map.
        /// </summary>
        [Theory]
        [InlineData(typeof(SolneDor.IVS.Globals.Action))]
        [InlineData(typeof(SPCDevice))]
        [InlineData(typeof(ATSDevice))]
        [InlineData(typeof(ServerInfo))]
        public void EntityWrittenUnderItsOwnTypeIsReadBackAsTheSameClass(System.Type entityClass)
        {
            Entity written = (Entity)System.Activator.CreateInstance(entityClass);

            IEntity read = Entity.Deserialize(5, "Entity", written.Type, -1, true, 0, written.Cnf, true);

            Assert.IsType(entityClass, read);
        }

        [Fact]
        public void CopyOfACountingMachineKeepsItsCameras()
        {
            CountingMachine machine = new CountingMachine();
            machine.Cams.Add(501);
            machine.Cams.Add(502);

            CountingMachine copy = Assert.IsType<CountingMachine>(machine.Copy);

            Assert.Equal(new long[] { 501, 502 }, copy.Cams);
            Assert.Equal(machine.MachineIdentification, copy.MachineIdentification);
            Assert.True(copy.IsAffectedBy(502));
        }

        [Fact]
        public void CopyOfTheNatListKeepsItsTranslations()
        {
            NatList natList = new NatList();
            natList.Entries.Add(new NatListEntry(new ServerAddress("10.0.0.5", 60100), new ServerAddress("203.0.113.7", 60100)));

            NatList copy = Assert.IsType<NatList>(natList.Copy);

            NatListEntry entry = Assert.Single(copy.Entries);
            Assert.Equal("203.0.113.7", entry.TranslatedAddress.Host);
        }

        [Fact]
        public void SpanEndingBeforeAStoredSpanOfTheDayIsAdded()
        {
            WeeklyTimeRange week = new WeeklyTimeRange();
            week.AddRange(0, new System.TimeSpan(10, 0, 0), new System.TimeSpan(12, 0, 0));

            week.AddRange(0, new System.TimeSpan(8, 0, 0), new System.TimeSpan(9, 0, 0));

            Assert.Equal(new long[] { 8 * 3600000L, 9 * 3600000L, 10 * 3600000L, 12 * 3600000L }, week.Ranges[0]);
        }

        [Fact]
        public void CumulatedRangeKeepsTheAlarmInfosOfItsFirstRange()
        {
            Range first = new Range(1000, 5000);
            first.AlarmRecordingInfos.Add(new AlarmRecordingInfo(7, 1000, 5000));

            Range merged = Assert.Single(Range.Cumulate(new List<Range> { first, new Range(4000, 9000) }));

            Assert.Equal(7, Assert.Single(merged.AlarmRecordingInfos).ID);
        }

        [Fact]
        public void EditingTheCroppingOfACameraCopyLeavesTheOriginalAlone()
        {
            VideoSourceEntity camera = new VideoSourceEntity();
            VideoSourceEntity copy = (VideoSourceEntity)camera.Copy;

            copy.Cropping.Enabled = true;

            Assert.False(camera.Cropping.Enabled);
        }
    }
}
