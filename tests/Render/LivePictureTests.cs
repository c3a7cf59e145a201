using System.Drawing;
using System.IO;
using SolneDor.IVS;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Render
{
    /// <summary>
    /// The live picture job: a DShowPicture made and initialised as 011's camera tile does it,
    /// fed the frames of a live camera of the core-server stand-in.
    /// </summary>
    [Collection("CoreServer")]
    public class LivePictureTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public LivePictureTests(CameraFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LiveFramesShowInThePictureAndCanBeTaken()
        {
            IEntity e;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(CameraFixture.Entrance, out e));
            VideoSourceEntity vs = (VideoSourceEntity)e;
            using (DShowPicture picture = new DShowPicture(vs.GetNewestPrivacyMask()))
            using (Watched cam = new Watched(Camera.GetInstance(vs)))
            {
                picture.Init(vs, StreamType.Live);
                picture.MyDewarping = vs.Dewarping;
                cam.Init();
                cam.Camera.Start();

                NewImageEventArgs a = cam.NextImage(i => i.Result == Error.OK);
                Size size = ((Image)a.ImageData).Size;
                picture.SetImageData(a);
                Bitmap first = Assert.IsType<Bitmap>(picture.GetImage());
                NewImageEventArgs b = cam.NextImage(i => i.Result == Error.OK && i.TimeStamp > a.TimeStamp);
                Bitmap shown = new Bitmap((Image)b.ImageData);
                picture.SetImageData(b);

                Assert.Equal(size, picture.JPEGinterpolatedPictureBox.Image.Size);
                Bitmap last = Assert.IsType<Bitmap>(picture.GetImage());
                Assert.Equal(size, first.Size);
                Assert.True(Pictures.Difference(first, last) > 0, "the picture did not change between frames");
                Assert.Equal(0, Pictures.Difference(shown, last));
                using (MemoryStream ms = new MemoryStream())
                {
                    picture.Save(ms);
                    ms.Position = 0;
                    using (Bitmap saved = new Bitmap(ms))
                        Assert.True(Pictures.Difference(shown, saved) < Pictures.Difference(first, saved), "the saved picture is not the last frame");
                }
            }
        }
    }
}
