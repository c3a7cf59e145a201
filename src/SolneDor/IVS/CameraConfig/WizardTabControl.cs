using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.CameraConfig
{
    /// <summary>
    /// A tab control for wizard pages: the page tabs are not shown, the dialog's own buttons move
    /// between the pages (SelectTab, SelectedIndex).
    /// </summary>
    [ToolboxItem(false)]
    public class WizardTabControl : TabControl
    {
        public WizardTabControl(IContainer container)
        {
            if (container != null)
                container.Add(this);
            Appearance = TabAppearance.FlatButtons;
            ItemSize = new Size(0, 1);
            SizeMode = TabSizeMode.Fixed;
        }
    }
}
