using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// Asked after each single-event search: does the shown frame hold the event (found), did the
    /// event happen before it (occurred), or not yet (neither)? Two check boxes say whether the
    /// search form closes once the event is found and whether the dialog is shown again.
    /// </summary>
    public class ISearchEventFoundDialog : Form
    {
        private readonly ISearchEventFoundDialogResult _result = new ISearchEventFoundDialogResult();
        private readonly CheckBox _closeAfterFound = new CheckBox();
        private readonly CheckBox _dontShowAgain = new CheckBox();

        public ISearchEventFoundDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 110);
            addAnswer("Found", 10, true, false);
            addAnswer("Occurred before", 130, false, true);
            addAnswer("Not yet", 250, false, false);
            _closeAfterFound.SetBounds(10, 50, 360, 20);
            _closeAfterFound.Text = ISearchResource.StringEventDialogJumpToArchive;
            _closeAfterFound.Checked = Globals.Configuration.Conf.ISearchCloseAfterEventFound;
            _dontShowAgain.SetBounds(10, 78, 360, 20);
            _dontShowAgain.Text = ISearchResource.StringEventHelperNotShowAgain;
            Controls.Add(_closeAfterFound);
            Controls.Add(_dontShowAgain);
        }

        private void addAnswer(string text, int left, bool found, bool occurred)
        {
            Button b = new Button();
            b.SetBounds(left, 12, 120, 26);
            b.Text = text;
            b.Click += delegate
            {
                _result.found = found;
                _result.occurred = occurred;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(b);
        }

        /// <summary>Shows the dialog modally and returns the operator's answers.</summary>
        public ISearchEventFoundDialogResult StartDialog()
        {
            ShowDialog();
            _result.closeAfterEventFound = _closeAfterFound.Checked;
            _result.dontShowAgain = _dontShowAgain.Checked;
            return _result;
        }
    }
}
