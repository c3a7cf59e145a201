using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// Modeless form with the search settings kept in the global configuration; each box writes
    /// its value back at once, as the search form's own boxes do.
    /// </summary>
    public class ISearchConfigForm : Form
    {
        private int _top = 10;

        public ISearchConfigForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(320, 120);
            Text = "ISearch";
            addBox("Show motion", Configuration.Conf.ISearchShowMotion, v => Configuration.Conf.ISearchShowMotion = v);
            addBox("Single search in bad light", Configuration.Conf.ISearchSingelSearchBadLightMode, v => Configuration.Conf.ISearchSingelSearchBadLightMode = v);
            addBox("Ask whether the event was found", Configuration.Conf.ISearchEventFoundDialogShowAgain, v => Configuration.Conf.ISearchEventFoundDialogShowAgain = v);
            addBox("Close the search once the event is found", Configuration.Conf.ISearchCloseAfterEventFound, v => Configuration.Conf.ISearchCloseAfterEventFound = v);
        }

        private void addBox(string text, bool value, System.Action<bool> store)
        {
            CheckBox box = new CheckBox();
            box.SetBounds(10, _top, 300, 22);
            box.Text = text;
            box.Checked = value;
            box.CheckedChanged += delegate { store(box.Checked); };
            Controls.Add(box);
            _top += 26;
        }
    }
}
