using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Utils
{
    /// <summary>
    /// The host program's part for 019's dialogs, as 021's SetMainForm gives it: a main window on
    /// the test's thread through which the dialogs marshal their calls, and the messages they show.
    /// A dialog still open after 30 s is closed, so a test that fails cannot hang.
    /// </summary>
    public sealed class UiHost : IDisposable
    {
        public readonly Form Main = new Form();
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 30000 };

        public UiHost()
        {
            IntPtr handle = Main.Handle;
            guard.Tick += (s, e) =>
            {
                guard.Stop();
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (open != Main)
                        open.Close();
                }
            };
            guard.Start();
            Utilities.RegisterDelegates(new DefaultDelegateWrapper
            {
                Invoker = Main,
                ShowError = (msg, err, desc) => { lock (Messages) Messages.Add("error " + msg + " " + err); },
                ShowInfo = (msg, desc) => { lock (Messages) Messages.Add("info " + msg); },
                StartAsyncOperation = () => { },
                EndAsyncOperation = () => { }
            });
        }

        /// <summary> Runs the test thread's messages until the condition holds. </summary>
        public static void Pump(System.Func<bool> condition, int timeoutMs, string what)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary> Shows the dialog modally and acts on it once it is shown. </summary>
        public static DialogResult ShowDialog(Form dialog, System.Action whenShown)
        {
            dialog.Shown += (s, e) => whenShown();
            return dialog.ShowDialog();
        }

        public void Dispose()
        {
            guard.Dispose();
            Utilities.DeregisterDelegates();
            Main.Dispose();
        }
    }
}
