// Stand-in for the Crownwood.DotNetMagic user-interface library (styled buttons and a docking
// manager), which no registry serves. It holds only what 005 (ButtonControl, ButtonAlarmControl,
// ExportRangeControl) and 012 (ISearch) use: a button with a pushed state and a docking manager
// that docks nothing. The look of the styles is not reproduced; the buttons draw as plain buttons.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Common
{
    /// <summary>The look a control is drawn in (callers also pass other values by number).</summary>
    public enum VisualStyle
    {
        IDE,
        IDE2005
    }

    /// <summary>How a ButtonWithStyle behaves: a plain button, one that stays pushed, or one that toggles.</summary>
    public enum ButtonStyle
    {
        Standalone,
        PushButton,
        CheckButton
    }
}

namespace Crownwood.DotNetMagic.Controls
{
    using Crownwood.DotNetMagic.Common;

    /// <summary>
    /// A button that shows a pushed state. A CheckButton toggles Pushed when clicked, before its
    /// Click handlers run; the others keep Pushed as their owner sets it.
    /// </summary>
    public class ButtonWithStyle : Button
    {
        private bool _pushed;

        public ButtonStyle ButtonStyle { get; set; }

        public VisualStyle Style { get; set; }

        public bool AlwaysDrawBorder { get; set; }

        public bool Pushed
        {
            get { return _pushed; }
            set
            {
                if (_pushed == value)
                    return;
                _pushed = value;
                BackColor = value ? SystemColors.ControlDark : SystemColors.Control;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (ButtonStyle == ButtonStyle.CheckButton)
                Pushed = !Pushed;
            base.OnClick(e);
        }
    }
}

namespace Crownwood.DotNetMagic.Docking
{
    using Crownwood.DotNetMagic.Common;

    /// <summary>
    /// Manages dockable panels of a form. The callers only create it; no panel is ever added, so
    /// it keeps the form and style it was given and changes nothing on the form.
    /// </summary>
    public class DockingManager
    {
        public DockingManager(ContainerControl container, VisualStyle style)
        {
            Container = container;
            Style = style;
        }

        public ContainerControl Container { get; private set; }

        public VisualStyle Style { get; private set; }
    }
}
