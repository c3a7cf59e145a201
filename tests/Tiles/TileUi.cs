using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.Tests.Tiles
{
    /// <summary>
    /// A main window on a thread of its own, as the program has one: the tiles and panels of a
    /// test are made and driven on it, and it is Utilities' invoker while the test runs.
    /// </summary>
    public sealed class TileUi : IDisposable
    {
        private static Form form;

        public TileUi()
        {
            if (form == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread t = new Thread(() =>
                {
                    form = new Form();
                    form.ClientSize = new System.Drawing.Size(640, 520);
                    form.Shown += (s, e) => ready.Set();
                    Application.Run(form);
                });
                t.IsBackground = true;
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                ready.WaitOne();
            }
            Utilities.RegisterInvoker(form);
            // The tiles share one blink timer, made with the first tile, and a Forms timer ticks
            // only on the thread that made it: in the program the main window's. One left by a
            // tile a test made on its own thread never ticks, so the next tile here makes a new one.
            FieldInfo blink = typeof(SolneDor.IVS.GridObjects.GridObject).GetField("alarmTimer", BindingFlags.NonPublic | BindingFlags.Static);
            System.Windows.Forms.Timer made = (System.Windows.Forms.Timer)blink.GetValue(null);
            if (made != null)
            {
                blink.SetValue(null, null);
                made.Dispose();
            }
        }

        public Form Form
        {
            get { return form; }
        }

        public void Run(System.Action a)
        {
            form.Invoke(a);
        }

        public T Run<T>(System.Func<T> f)
        {
            return (T)form.Invoke(f);
        }

        /// <summary> Shows the control alone in the window. </summary>
        public void Show(Control c)
        {
            Run(() =>
            {
                form.Controls.Clear();
                c.Dock = DockStyle.Fill;
                form.Controls.Add(c);
            });
        }

        /// <summary> A private field of the control (its designer's parts). </summary>
        public static T Part<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }

        /// <summary> Raises a mouse event on a control as a press, drag or release on it does. </summary>
        public static void Mouse(Control c, string on, int x, int y)
        {
            Raise(c, on, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary> Raises a control's event (OnClick...), also where a parent is disabled. </summary>
        public static void Raise(Control c, string on, EventArgs e)
        {
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null)
                .Invoke(c, new object[] { e });
        }

        public void Dispose()
        {
            Run(() => form.Controls.Clear());
            Utilities.DeregisterDelegates();
        }
    }
}
