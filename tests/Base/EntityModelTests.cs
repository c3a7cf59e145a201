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

        [Fact]
        public void ActionTypeMapsToTheActionEntity()
        {
            IEntity read = Entity.Deserialize(5, "Output", EntityType.Action, -1, true, 0, null, true);

            Assert.IsType<SolneDor.IVS.Globals.Action>(read);
        }
    }
}
