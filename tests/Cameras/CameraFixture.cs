using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Cameras
{
    /// <summary>
    /// The core-server stand-in on a loopback port with the client logged on to it, shared by the
    /// camera tests. Camera 503 loses its rights, so the user has no right to it.
    /// </summary>
    public class CameraFixture : IDisposable
    {
        public const long Entrance = 501;
        public const long CarPark = 502;
        public const long NoRights = 503;
        public const long YardPTZ = 504;

        public readonly CoreServer Server;
        public readonly Guid InstallationID;

        public CameraFixture()
        {
            Installation inst = Installation.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "installation.xml"));
            // An installation of its own, so other tests' log-ons to the stand-in do not meet it.
            inst.ID = Guid.NewGuid();
            foreach (InstGroup g in inst.Groups)
                g.Rights.Remove(NoRights);
            Server = new CoreServer(inst);
            Server.Start(0);

            LoginInfo login = new LoginInfo();
            login.Host = "127.0.0.1";
            login.Port = Server.Port;
            login.User = "operator";
            login.Pass = "secret";
            Error err = CoreServiceHelper.AddSolneDorInstallation(login, out InstallationID);
            Assert.Equal(Error.OK, err);
        }

        public void Dispose()
        {
            CoreServiceHelper.RemoveInstallation(InstallationID);
            Server.Dispose();
        }

        public IEntity Entity(long id)
        {
            return CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetLocalEntity(TreeType.Admin, id);
        }

        public static void WaitFor(System.Func<bool> condition, int timeoutMs, string what)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Waits until the value (a paused tile's time) has stood for half a second, as a frame
        /// already on its way when the tile paused may still come, and returns it.
        /// </summary>
        public static long Standing(System.Func<long> value, string what)
        {
            long last = long.MinValue;
            DateTime since = DateTime.UtcNow;
            WaitFor(() =>
            {
                long v = value();
                if (v != last)
                {
                    last = v;
                    since = DateTime.UtcNow;
                }
                return DateTime.UtcNow - since > TimeSpan.FromMilliseconds(500);
            }, 10000, what);
            return last;
        }
    }

    /// <summary> A camera as the tiles build one (Camera.GetInstance), with its events collected. </summary>
    public class Watched : IDisposable
    {
        public readonly Camera Camera;
        public readonly List<NewImageEventArgs> Images = new List<NewImageEventArgs>();
        public readonly List<Error> Errors = new List<Error>();
        public readonly List<AbsolutePTZEventArgs> PTZ = new List<AbsolutePTZEventArgs>();
        public readonly List<int> Service = new List<int>();

        public Watched(Camera camera)
        {
            Camera = camera;
            camera.OnNewImage += (s, e) => { lock (Images) Images.Add(e); };
            camera.OnError += (s, e) => { lock (Errors) Errors.Add(e.Result); };
            camera.OnAbsolutePTZ += (s, e) => { lock (PTZ) PTZ.Add(e); };
            camera.OnService += (s, e) => { lock (Service) Service.Add(e.State); };
        }

        public int ImageCount
        {
            get { lock (Images) return Images.Count; }
        }

        public NewImageEventArgs Image(int i)
        {
            lock (Images) return Images[i];
        }

        /// <summary> State, images and errors so far, for failure messages. </summary>
        public string Describe()
        {
            string errors;
            lock (Errors) errors = string.Join(",", Errors.ConvertAll(e => e.Code.ToString()));
            return "state " + Camera.State + ", " + ImageCount + " images, errors " + errors;
        }

        public bool HasError(ErrorCode code)
        {
            lock (Errors) return Errors.Exists(e => e.Code == code);
        }

        /// <summary> Init and wait until the content stream is open. </summary>
        public void Init()
        {
            Assert.Equal(Error.OK, Camera.Init());
            CameraFixture.WaitFor(() => Camera.State == CameraEngine.States.ST_Stopped || Camera.State == CameraEngine.States.ST_Running, 10000, "the stream to open");
        }

        /// <summary> Waits for the next matching image after the ones seen so far. </summary>
        public NewImageEventArgs NextImage(System.Func<NewImageEventArgs, bool> match)
        {
            int seen = ImageCount;
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                for (; seen < ImageCount; seen++)
                {
                    if (match(Image(seen)))
                        return Image(seen);
                }
                Assert.True(DateTime.UtcNow < until, "timed out waiting for an image: " + Describe());
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            Camera.SolneDorDispose();
            Camera.MyDispose();
        }
    }
}
