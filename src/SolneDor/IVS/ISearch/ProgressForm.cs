using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// Modal progress dialog of a running search. The search threads report through the set*
    /// methods, which may be called from any thread. The only way out for the operator is the
    /// cancel button (DialogResult.Cancel); when the search closes the dialog itself, ShowDialog
    /// returns DialogResult.OK. ShowDialog keeps the calling thread in a message loop of its own
    /// until the dialog closes: a WinForms modal loop switches the other windows' Enabled off
    /// (under Mono), which stops the search form's hidden archive tile that delivers the frames.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly ProgressBar _progress = new ProgressBar();
        private readonly ProgressBar _buffer = new ProgressBar();
        private readonly Label _label = new Label();
        private readonly Label _fps = new Label();
        private readonly Label _found = new Label();
        private readonly Button _cancel = new Button();
        private int _foundCount;
        private bool _cancelled;

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(360, 130);
            _progress.SetBounds(10, 10, 340, 20);
            _buffer.SetBounds(10, 36, 340, 10);
            _label.SetBounds(10, 52, 340, 18);
            _fps.SetBounds(10, 72, 160, 18);
            _found.SetBounds(180, 72, 170, 18);
            _cancel.SetBounds(275, 98, 75, 24);
            _cancel.Text = "Cancel";
            _cancel.Click += delegate { _cancelled = true; DialogResult = DialogResult.Cancel; Close(); };
            CancelButton = _cancel;
            Controls.AddRange(new Control[] { _progress, _buffer, _label, _fps, _found, _cancel });
            setFound();
        }

        public new DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            Show(owner);
            while (!IsDisposed && Visible)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return DialogResult;
        }

        /// <summary>Runs the update on the dialog's thread (directly while it has no window yet).</summary>
        private void onUiThread(MethodInvoker update)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try { BeginInvoke(update); }
                catch (InvalidOperationException) { }
            }
            else
                update();
        }

        /// <summary>Share of the search range done, in percent (clamped to 0..100).</summary>
        public void setPB(int percent)
        {
            onUiThread(delegate { _progress.Value = Math.Max(0, Math.Min(100, percent)); });
        }

        public void setLabel(string text)
        {
            onUiThread(delegate { _label.Text = text; });
        }

        public void setFPSProcess(string fps)
        {
            onUiThread(delegate { _fps.Text = "fps: " + fps; });
        }

        public void increaseFound()
        {
            onUiThread(delegate { _foundCount++; setFound(); });
        }

        /// <summary>Frames waiting in the search's buffer; the gauge's scale grows with the largest count seen.</summary>
        public void setBuffer2Value(int frames)
        {
            onUiThread(delegate
            {
                if (frames > _buffer.Maximum)
                    _buffer.Maximum = frames;
                _buffer.Value = Math.Max(0, frames);
            });
        }

        private void setFound()
        {
            _found.Text = "found: " + _foundCount;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_cancelled)
                DialogResult = DialogResult.OK;
            base.OnFormClosing(e);
        }
    }
}
