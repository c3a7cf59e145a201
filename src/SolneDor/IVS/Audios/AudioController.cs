using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Audios
{
    /// <summary>
    /// Volume slider and mute switch of one media source's audio (the archive timeline's audio
    /// icon). They change the source's AudioSettings, which the players of that source follow.
    /// ShowSlider shows the control; it hides itself when the mouse leaves it.
    /// </summary>
    [ToolboxItem(false)]
    public class AudioController : UserControl
    {
        private TrackBar tbVolume;
        private CheckBox cbMute;
        private AudioSettings _settings;

        public AudioController()
        {
            tbVolume = new TrackBar();
            cbMute = new CheckBox();
            SuspendLayout();
            tbVolume.Orientation = Orientation.Vertical;
            tbVolume.Minimum = 0;
            tbVolume.Maximum = 100;
            tbVolume.TickFrequency = 10;
            tbVolume.LargeChange = 10;
            tbVolume.Location = new Point(0, 0);
            tbVolume.Size = new Size(45, 104);
            tbVolume.ValueChanged += tbVolume_ValueChanged;
            cbMute.Location = new Point(14, 106);
            cbMute.Size = new Size(18, 18);
            cbMute.CheckedChanged += cbMute_CheckedChanged;
            Controls.Add(tbVolume);
            Controls.Add(cbMute);
            Size = new Size(46, 126);
            Name = "AudioController";
            ResumeLayout(false);
            Enabled = false;
        }

        /// <summary> Takes over the audio settings of this entity. </summary>
        public void Init(long entityID)
        {
            _settings = null;
            AudioSettings settings = AudioSettings.GetSettings(entityID);
            tbVolume.Value = Math.Max(tbVolume.Minimum, Math.Min(tbVolume.Maximum, settings.Volume));
            cbMute.Checked = settings.Mute;
            _settings = settings;
            Enabled = true;
        }

        public void ShowSlider()
        {
            Visible = true;
            tbVolume.Focus();
        }

        private void tbVolume_ValueChanged(object sender, EventArgs e)
        {
            if (_settings != null)
                _settings.Volume = tbVolume.Value;
        }

        private void cbMute_CheckedChanged(object sender, EventArgs e)
        {
            if (_settings != null)
                _settings.Mute = cbMute.Checked;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                Visible = false;
        }
    }
}
