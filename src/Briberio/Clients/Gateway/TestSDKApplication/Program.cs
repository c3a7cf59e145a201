using System;
using System.Windows.Forms;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
    static class Program
    {
        /// <summary>
        /// The test program: Briberio.Clients.Gateway.TestSDKApplication.exe [host [port [user [password]]]].
        /// </summary>
        [STAThread]
        static void Main(string[] aArgs)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(aArgs));
        }
    }
}
