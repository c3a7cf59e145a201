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

        [Fact]
        public void LicenseFromServerKeepsItsModulesAndNullLicenseGrantsNothing()
        {
            License given = new License();
            given.LicenseInfo.Modules.Cameras = 16;
            given.LicenseInfo.Features.Map = true;

            License read = (License)Entity.Deserialize(1, "License", EntityType.License, -1, true, 0, given.Cnf, true);
            License none = License.CreateNullLicense();

            Assert.Equal(16, read.LicenseInfo.Modules.Cameras);
            Assert.True(read.LicenseInfo.Features.Map);
            Assert.Equal(0, none.LicenseInfo.Modules.Cameras);
            Assert.False(none.LicenseInfo.Features.Map);
        }
    }
}
