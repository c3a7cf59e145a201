using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class OemBrandingTests
    {
        [Fact]
        public void DefaultOemManagerAnswersNameImagesAndLimits()
        {
            IOEMManager oem = OEMMangerFactory.GetInstance();

            Assert.Equal(string.Empty, oem.ProgramName);
            Assert.Null(oem.ProgramIcon);
            Assert.Null(oem.BackgroundImage);
            Assert.Null(oem.StartupScreen);
            Assert.Equal(-1, oem.NumberOfAllowedVideoSources);
            Assert.Empty(oem.AllowedManufacturers);
            Assert.False(oem.IsDALVITROVersion);
        }
    }
}
