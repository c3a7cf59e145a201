using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.PRImageProcessing;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// Asks a beginner for the search preferences: every motion or a single event, in the whole
    /// picture or in chosen regions only. ShowMe starts from the defaults, ShowMeAgain from the
    /// previous answers.
    /// </summary>
    public class ISearchWizard : Form
    {
        private readonly RadioButton _anyMotion = new RadioButton();
        private readonly RadioButton _singleEvent = new RadioButton();
        private readonly RadioButton _full = new RadioButton();
        private readonly RadioButton _partial = new RadioButton();
        private ISearchPreferences _preferences = new ISearchPreferences();

        public ISearchWizard()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 190);
            Text = ISearchResource.StringWizardOrExpertMode;
            addGroup(ISearchResource.StringChangeApplication, 8, _anyMotion, "Every motion", _singleEvent, "A single event");
            addGroup(ISearchResource.StringChangeMethod, 80, _full, "Whole picture", _partial, "Chosen regions");
            Button ok = new Button();
            ok.SetBounds(255, 155, 75, 26);
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            AcceptButton = ok;
            Controls.Add(ok);
        }

        private void addGroup(string title, int top, RadioButton first, string firstText, RadioButton second, string secondText)
        {
            GroupBox g = new GroupBox();
            g.SetBounds(8, top, 322, 66);
            g.Text = title;
            first.SetBounds(10, 18, 300, 20);
            first.Text = firstText;
            second.SetBounds(10, 40, 300, 20);
            second.Text = secondText;
            g.Controls.Add(first);
            g.Controls.Add(second);
            Controls.Add(g);
        }

        public ISearchPreferences ShowMe()
        {
            _preferences = new ISearchPreferences();
            return ShowMeAgain();
        }

        public ISearchPreferences ShowMeAgain()
        {
            _anyMotion.Checked = _preferences.Requirement == ISearchApplications.AnyMotion;
            _singleEvent.Checked = !_anyMotion.Checked;
            _full.Checked = _preferences.Method == (int)ISearchMethod.Full;
            _partial.Checked = !_full.Checked;
            ShowDialog();
            _preferences.Requirement = _anyMotion.Checked ? ISearchApplications.AnyMotion : ISearchApplications.SingleEvent;
            _preferences.Method = (int)(_full.Checked ? ISearchMethod.Full : ISearchMethod.Partial);
            return _preferences;
        }
    }
}
