using System;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.SDK;

namespace SolneDor.SDK.Example
{
    /// <summary>
    /// The SDK's example: a form, Init against the core server named on the command line
    /// (host, port, user, password), and on success the first camera of the user tree live in the
    /// form until it is closed.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : 60000;
            string user = args.Length > 2 ? args[2] : "operator";
            string pass = args.Length > 3 ? args[3] : "secret";

            Form form = new Form();
            form.Text = "SolneDor SDK example";
            form.ClientSize = new System.Drawing.Size(640, 480);
            // Marshalling to the main form needs its window handle.
            IntPtr handle = form.Handle;

            IVideoManagement vm = Factory.GetIVideoManagement();
            vm.SetMainForm(form);
            Error err = vm.Init(host, port, user, pass, null, false, "", Constants.DEFAULT_STREAMING_PROTOCOL,
                Constants.DEFAULT_STREAMING_PORT, true);
            Console.WriteLine("Init: " + err.Code + " (" + err.Number + ")");

            if (err == Error.OK)
            {
                IEntity camera = firstCamera(vm, vm.GetUserTree());
                ILayer layer;
                if (camera != null && vm.GetLiveCamera(camera.ID, out layer) == Error.OK)
                {
                    form.Text = camera.Name;
                    layer.Dock = DockStyle.Fill;
                    form.Controls.Add(layer);
                    layer.ContainerValid = true;
                    layer.LayerShow();
                    Application.Run(form);
                }
                else
                {
                    Console.WriteLine("No camera to show.");
                }
            }
            else if (err.Code == ErrorCode.LicenseInvalid)
            {
                Console.WriteLine("The installation's licence refuses the SDK.");
            }

            Factory.DisposeIVideoManagement();
            form.Dispose();
            return err == Error.OK ? 0 : 1;
        }

        /// <summary> The first video source below the entity, depth first. </summary>
        private static IEntity firstCamera(IVideoManagement vm, IEntity entity)
        {
            if (entity == null)
                return null;
            if (vm.IsSubType(EntityType.VideoSource, entity.Type))
                return entity;
            foreach (IEntity child in entity.Children)
            {
                IEntity found = firstCamera(vm, child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
