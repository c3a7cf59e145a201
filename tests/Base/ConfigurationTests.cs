using System;
using System.Drawing;
using System.IO;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class ConfigurationTests
    {
        [Fact]
        public void StoredConfigurationLoadsBackWithInstallationsAndSettings()
        {
            string file = Path.Combine(Path.GetTempPath(), "conf-" + Guid.NewGuid() + ".xml");
            Guid installation = Guid.NewGuid();
            Configuration conf = Configuration.CreateDefault();
            conf.UpdateInstallationSettings(new InstallationSettings { InstallationID = installation, EntityMgr = new ServerAddress("127.0.0.1", 60100) });
            conf.SetClientID(installation, 42);
            conf.posConfiguration.QueryDialogBounds = new Rectangle(1, 2, 300, 400);
            conf.lprConfiguration.SummaryColumnWidth = new[] { 10, 20 };
            try
            {
                conf.StoreToFile(file);
                Configuration loaded = Configuration.LoadFromFile(file);

                InstallationSettings settings = loaded.GetInstallationSettingsCopy(installation);
                Assert.Equal("127.0.0.1", settings.EntityMgr.Host);
                Assert.Equal(60100, settings.EntityMgr.Port);
                Assert.Equal(42, loaded.GetClientID(installation));
                Assert.Equal(new Rectangle(1, 2, 300, 400), loaded.posConfiguration.QueryDialogBounds);
                Assert.Equal(new[] { 10, 20 }, loaded.lprConfiguration.SummaryColumnWidth);
                Assert.Equal(850, loaded.ZipLibDefaultCodePage);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FlyoutStatesOfTwoInstallationsWithOneIdStaySeparate()
        {
            Configuration conf = Configuration.CreateDefault();
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            conf.SetLiveFlyoutState(new FlyoutState(a, 7, true, false, new Rectangle(0, 0, 10, 10)));
            conf.SetLiveFlyoutState(new FlyoutState(b, 7, false, false, new Rectangle(0, 0, 20, 20)));

            Assert.True(conf.GetLiveFlyoutState(a, 7).Showing);
            Assert.False(conf.GetLiveFlyoutState(b, 7).Showing);
        }

        [Fact]
        public void UnreadableFileGivesDefaultConfiguration()
        {
            string file = Path.Combine(Path.GetTempPath(), "conf-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(file, "<Configuration><Installations>");
            try
            {
                Configuration loaded = Configuration.LoadFromFile(file);
                Assert.Empty(loaded.Installations);
                Assert.Equal(60007, loaded.StreamingPort);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
