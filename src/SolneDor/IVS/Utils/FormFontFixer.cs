using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// The global font settings that all forms follow: the system's dialog font family, evaluated once
    /// at launch, in the size and style each control asks for.
    /// </summary>
    public static class FormFontFixer
    {
        private static readonly FontFamily family = SystemFonts.MessageBoxFont.FontFamily;

        /// <summary> The control's font in the global font family. </summary>
        public static Font GetFont(Control control)
        {
            Font font = control.Font;
            return new Font(family, font.Size, font.Style, font.Unit);
        }

        /// <summary> Gives the form and every control on it the global font. </summary>
        public static void FixForm(Form form)
        {
            fix(form);
        }

        private static void fix(Control control)
        {
            control.Font = GetFont(control);
            foreach (Control child in control.Controls)
                fix(child);
        }
    }
}
