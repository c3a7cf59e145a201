using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Core
{
    [Collection("CoreServer")]
    public class BlobAndAlarmJobsTests
    {
        private readonly LoggedOnClient _client;

        public BlobAndAlarmJobsTests(LoggedOnClient client)
        {
            _client = client;
        }

        private static int centre(Image img)
        {
            return ((Bitmap)img).GetPixel(img.Width / 2, img.Height / 2).ToArgb();
        }

        [Fact]
        public void EntityImagesComeFromTheServersBlobsWithTheirMarksAndAnUnknownIDGetsTheTemplate()
        {
            Guid inst = _client.InstallationID;
            long media = CoreServiceHelper.GetIEntityMgrProxy(inst).GetLocalEntity(TreeType.Admin, 501L).MediaID;
            int camera = Color.FromArgb(0x20, 0x60, 0xA0).ToArgb();

            Image img = ImageBlobHelper.GetImage(inst, media, 24);
            Assert.Equal(new Size(24, 24), img.Size);
            Assert.Equal(camera, centre(img));
            // The half-transparent marks are drawn over the picture; at 16 pixels the mark alone.
            int disabled = centre(ImageBlobHelper.GetDisabledImage(inst, media, 32));
            int unavailable = centre(ImageBlobHelper.GetUnavailableImage(inst, media, 32));
            Assert.NotEqual(camera, disabled);
            Assert.NotEqual(camera, unavailable);
            Assert.NotEqual(disabled, unavailable);
            Assert.Equal(0x80, Color.FromArgb(centre(ImageBlobHelper.GetDisabledImage(inst, media, 16))).A);
            Assert.Equal(Color.FromArgb(0x20, 0x80, 0xC0).ToArgb(), centre(ImageBlobHelper.GetStaticImage(11101L, 16)));

            IBlob blob;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(inst).GetBlobByID(12345L, out blob));
            Assert.Equal(12345L, blob.ID);
            Assert.Equal(Color.White.ToArgb(), centre(ImageBlobHelper.GetImage(inst, 12345L, 16)));
        }

        [Fact]
        public void AnAlarmTriggeredAtTheServerIsListedForItsProfileUntilItIsConfirmed()
        {
            IAlarmMgrProxy alarms = IAlarmMgrProxy.GetInstance();
            Guid inst = _client.InstallationID;
            // What the stand-in's console command "alarm 701" does.
            StoredEvent triggered = _client.Server.PushEvent((long)EventType.AlarmTriggered, 701L, -1L, null);

            List<ITriggeredAlarm> list;
            Assert.Equal(Error.OK, alarms.GetTriggeredAlarmsForInstallation(inst, 1002L, 5000, out list));
            Assert.DoesNotContain(list, a => a.EventID == triggered.ID);
            Assert.Equal(Error.OK, alarms.GetTriggeredAlarmsForInstallation(inst, out list));
            ITriggeredAlarm alarm = list.Single(a => a.EventID == triggered.ID);
            Assert.Equal(701L, alarm.AlarmID);

            Assert.Equal(Error.OK, alarms.AlarmConfirmed(alarm, "checked"));
            Assert.True(LoggedOnClient.WaitFor(() => alarms.GetTriggeredAlarmsForInstallation(inst, out list) == Error.OK
                && !list.Any(a => a.EventID == triggered.ID)));
        }
    }
}
