using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Asks the user for a comment (on an alarm recording started or stopped from a tile); OK
    /// hands it back in UserComment.
    /// A plain Form: its callers set TopLevel before ShowDialog, which under Mono shows a form
    /// whose window already exists (as DefaultForm's constructor makes it).
    /// </summary>
    public class UserCommentForm : Form
    {
        private readonly TextBox tbComment = new TextBox();

        public UserCommentForm()
        {
            Text = "UserCommentForm";
            ClientSize = new Size(360, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            tbComment.Name = "tbComment";
            tbComment.Multiline = true;
            tbComment.SetBounds(10, 10, 340, 100);
            Controls.Add(tbComment);
            AcceptButton = addButton(this, "bOK", CommonStrings.OK, DialogResult.OK, 190, 120);
            CancelButton = addButton(this, "bCancel", CommonStrings.Cancel, DialogResult.Cancel, 275, 120);
        }

        public string UserComment
        {
            get { return tbComment.Text; }
        }

        internal static Button addButton(Form form, string name, string text, DialogResult result, int x, int y)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.DialogResult = result;
            button.SetBounds(x, y, 75, 28);
            form.Controls.Add(button);
            return button;
        }
    }
}
