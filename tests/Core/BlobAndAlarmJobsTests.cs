using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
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
        public void AGuidMappingOnAnotherInstallationIsReadReplacedAndDeletedThereAndItsAsyncOperationsPair()
        {
            Installation second = Installation.Load(LoggedOnClient.DataFile);
            second.ID = Guid.NewGuid();
            int starts = 0, ends = 0;
            using (CoreServer other = new CoreServer(second))
            {
                other.Start(0);
                Guid inst;
                Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "secret"), out inst));
                // The host counts its pending operations; they count only with ShowError set.
                Utilities.RegisterDelegates(new DefaultDelegateWrapper
                {
                    ShowError = (msg, err, desc) => { },
                    StartAsyncOperation = () => Interlocked.Increment(ref starts),
                    EndAsyncOperation = () => Interlocked.Increment(ref ends)
                });
                try
                {
                    // Not the default installation (the first logged on), whose relations stay empty.
                    Assert.NotEqual(inst, CoreServiceHelper.GetIEntityMgrProxy().InstallationID);
                    // The client sees the stored mapping once the server's change event is in.
                    ImageBlobHelper.addGuidBlob(inst, 501L, "guid-1", false);
                    Assert.True(LoggedOnClient.WaitFor(() => ImageBlobHelper.getBlobGuid(inst, 501L) == "guid-1"), "guid-1 read back");

                    // Replacing deletes the old blob, then the mapping and its blob are deleted.
                    ImageBlobHelper.addGuidBlob(inst, 501L, "guid-2", true);
                    Assert.True(LoggedOnClient.WaitFor(() => ImageBlobHelper.getBlobGuid(inst, 501L) == "guid-2"), "guid-2 read back");
                    ImageBlobHelper.deleteRelationAndBlob(inst, 501L);
                    Assert.True(LoggedOnClient.WaitFor(() => !ImageBlobHelper.EntityHasRelation(inst, 501L, BlobEntityRelationType.ENTITY_ID_TO_GUID)), "mapping deleted");
                    // Two stores and two deletes.
                    LoggedOnClient.WaitFor(() => Volatile.Read(ref ends) >= 4);
                    Assert.Equal(4, Volatile.Read(ref ends));
                    Assert.Equal(starts, ends);
                }
                finally
                {
                    Utilities.DeregisterDelegates();
                    CoreServiceHelper.RemoveInstallation(inst);
                }
            }
        }

        [Fact]
        public void TheFirstPictureOfASourceIsNullOnceItsBlobCannotBeFetched()
        {
            Installation second = Installation.Load(LoggedOnClient.DataFile);
            second.ID = Guid.NewGuid();
            using (CoreServer other = new CoreServer(second))
            {
                other.Start(0);
                Guid inst;
                Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "secret"), out inst));
                try
                {
                    ImageBlobHelper.ICPAReferenceAdd(inst, 501L, new Bitmap(8, 8));
                    List<BlobEntityRelationEntry> pictures = null;
                    Assert.True(LoggedOnClient.WaitFor(() => ImageBlobHelper.EntityHasRelation(inst, 501L, BlobEntityRelationType.ICPA, out pictures)), "relation read back");
                    Assert.True(LoggedOnClient.WaitFor(() => { lock (other.Installation) return other.Installation.Blobs.ContainsKey(pictures[0].BlobID); }), "picture stored");
                    Assert.NotNull(ImageBlobHelper.ICPAReferenceGetFirst(inst, 501L));

                    // With the server gone the relation stays in the client's copy, but the
                    // picture cannot be fetched.
                    IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(inst);
                    other.Dispose();
                    Assert.True(LoggedOnClient.WaitFor(() => proxy.State != ProxyState.Ready));
                    Assert.True(ImageBlobHelper.ICPAHasReferences(inst, 501L));
                    Assert.Null(ImageBlobHelper.ICPAReferenceGetFirst(inst, 501L));
                }
                finally
                {
                    CoreServiceHelper.RemoveInstallation(inst);
                }
            }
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
