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
    }
}
