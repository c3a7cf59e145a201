using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Shows the picture about to be printed with its camera, recording time, print time and user,
    /// and asks for a comment to print with it; OK hands the comment back in UserComment.
    /// A plain Form: its callers set TopLevel before ShowDialog, which under Mono shows a form
    /// whose window already exists (as DefaultForm's constructor makes it).
    /// </summary>
    public class PrintCommentForm : Form
    {
        private readonly PictureBox pbImage = new PictureBox();
        private readonly Label lCamName = new Label();
        private readonly Label lRecordingTimestamp = new Label();
        private readonly Label lPrintTimestamp = new Label();
        private readonly Label lUserName = new Label();
        private readonly TextBox tbComment = new TextBox();

        public PrintCommentForm()
        {
            Text = "PrintCommentForm";
            ClientSize = new Size(420, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            pbImage.SizeMode = PictureBoxSizeMode.Zoom;
            pbImage.SetBounds(10, 10, 400, 200);
            Controls.Add(pbImage);
            int y = 215;
            foreach (Label label in new[] { lCamName, lRecordingTimestamp, lPrintTimestamp, lUserName })
            {
                label.SetBounds(10, y, 400, 20);
                Controls.Add(label);
                y += 22;
            }
            tbComment.Name = "tbComment";
            tbComment.Multiline = true;
            tbComment.SetBounds(10, y, 400, 360 - y);
            Controls.Add(tbComment);
            AcceptButton = UserCommentForm.addButton(this, "bOK", Globals.CommonStrings.OK, DialogResult.OK, 250, 365);
            CancelButton = UserCommentForm.addButton(this, "bCancel", Globals.CommonStrings.Cancel, DialogResult.Cancel, 335, 365);
        }

        public Image Image
        {
            get { return pbImage.Image; }
            set { pbImage.Image = value; }
        }

        public string CamName
        {
            get { return lCamName.Text; }
            set { lCamName.Text = value; }
        }

        public string RecordingTimestamp
        {
            get { return lRecordingTimestamp.Text; }
            set { lRecordingTimestamp.Text = value; }
        }

        public string PrintTimestamp
        {
            get { return lPrintTimestamp.Text; }
            set { lPrintTimestamp.Text = value; }
        }

        public string UserName
        {
            get { return lUserName.Text; }
            set { lUserName.Text = value; }
        }

        public string UserComment
        {
            get { return tbComment.Text; }
        }
    }
}
