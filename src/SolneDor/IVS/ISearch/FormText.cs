using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// A small borderless window that shows one line of text while the search form is busy
    /// (freeing resources, exporting images).
    /// </summary>
    public class FormText : Form
    {
        private readonly Label _label = new Label();

        public FormText()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(300, 50);
            _label.Dock = DockStyle.Fill;
            _label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(_label);
        }

        public void SetLabelText(string text)
        {
            _label.Text = text;
            _label.Refresh();
        }
    }
}
