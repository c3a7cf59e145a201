/*
 * A user control holding two picture boxes, pbPT and pbZ, whose images, layout and tooltips come
 * from the resource file. Two properties show or hide each box, and background painting depends on
 * which boxes are visible.
 */
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Drawing;
using System.ComponentModel;

namespace SolneDor.IVS.PTZ
{
    public class RelativePTZControl : UserControl
    {
        public PictureBox pbPT;
        private ToolTip ttRelativePTZ;
        public PictureBox pbZ;
        private IContainer components;

        public RelativePTZControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposing components also frees the tooltip, since the tooltip was created inside that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(RelativePTZControl));
            this.pbPT = new PictureBox();
            this.pbZ = new PictureBox();
            this.ttRelativePTZ = new ToolTip(this.components);
            base.SuspendLayout();
            this.pbPT.AccessibleDescription = manager.GetString("pbPT.AccessibleDescription");
            this.pbPT.AccessibleName = manager.GetString("pbPT.AccessibleName");
            this.pbPT.Anchor = (AnchorStyles)manager.GetObject("pbPT.Anchor");
            this.pbPT.BackgroundImage = (Image)manager.GetObject("pbPT.BackgroundImage");
            this.pbPT.Cursor = Cursors.NoMove2D;
            this.pbPT.Dock = (DockStyle)manager.GetObject("pbPT.Dock");
            this.pbPT.Enabled = (bool)manager.GetObject("pbPT.Enabled");
            this.pbPT.Font = (Font)manager.GetObject("pbPT.Font");
            this.pbPT.Image = (Image)manager.GetObject("pbPT.Image");
            this.pbPT.ImeMode = (ImeMode)manager.GetObject("pbPT.ImeMode");
            this.pbPT.Location = (Point)manager.GetObject("pbPT.Location");
            this.pbPT.Name = "pbPT";
            this.pbPT.RightToLeft = (RightToLeft)manager.GetObject("pbPT.RightToLeft");
            this.pbPT.Size = (Size)manager.GetObject("pbPT.Size");
            this.pbPT.SizeMode = (PictureBoxSizeMode)manager.GetObject("pbPT.SizeMode");
            this.pbPT.TabIndex = (int)manager.GetObject("pbPT.TabIndex");
            this.pbPT.TabStop = false;
            this.pbPT.Text = manager.GetString("pbPT.Text");
            this.ttRelativePTZ.SetToolTip(this.pbPT, manager.GetString("pbPT.ToolTip"));
            this.pbPT.Visible = (bool)manager.GetObject("pbPT.Visible");
            this.pbZ.AccessibleDescription = manager.GetString("pbZ.AccessibleDescription");
            this.pbZ.AccessibleName = manager.GetString("pbZ.AccessibleName");
            this.pbZ.Anchor = (AnchorStyles)manager.GetObject("pbZ.Anchor");
            this.pbZ.BackgroundImage = (Image)manager.GetObject("pbZ.BackgroundImage");
            this.pbZ.Cursor = Cursors.NoMoveHoriz;
            this.pbZ.Dock = (DockStyle)manager.GetObject("pbZ.Dock");
            this.pbZ.Enabled = (bool)manager.GetObject("pbZ.Enabled");
            this.pbZ.Font = (Font)manager.GetObject("pbZ.Font");
            this.pbZ.Image = (Image)manager.GetObject("pbZ.Image");
            this.pbZ.ImeMode = (ImeMode)manager.GetObject("pbZ.ImeMode");
            this.pbZ.Location = (Point)manager.GetObject("pbZ.Location");
            this.pbZ.Name = "pbZ";
            this.pbZ.RightToLeft = (RightToLeft)manager.GetObject("pbZ.RightToLeft");
            this.pbZ.Size = (Size)manager.GetObject("pbZ.Size");
            this.pbZ.SizeMode = (PictureBoxSizeMode)manager.GetObject("pbZ.SizeMode");
            this.pbZ.TabIndex = (int)manager.GetObject("pbZ.TabIndex");
            this.pbZ.TabStop = false;
            this.pbZ.Text = manager.GetString("pbZ.Text");
            this.ttRelativePTZ.SetToolTip(this.pbZ, manager.GetString("pbZ.ToolTip"));
            this.pbZ.Visible = (bool)manager.GetObject("pbZ.Visible");
            this.AccessibleDescription = manager.GetString("$this.AccessibleDescription");
            this.AccessibleName = manager.GetString("$this.AccessibleName");
            this.AutoScroll = (bool)manager.GetObject("$this.AutoScroll");
            this.AutoScrollMargin = (Size)manager.GetObject("$this.AutoScrollMargin");
            this.AutoScrollMinSize = (Size)manager.GetObject("$this.AutoScrollMinSize");
            this.BackgroundImage = (Image)manager.GetObject("$this.BackgroundImage");
            base.Controls.Add(this.pbPT);
            base.Controls.Add(this.pbZ);
            this.Enabled = (bool)manager.GetObject("$this.Enabled");
            this.Font = (Font)manager.GetObject("$this.Font");
            this.ImeMode = (ImeMode)manager.GetObject("$this.ImeMode");
            this.Location = (Point)manager.GetObject("$this.Location");
            this.Name = "RelativePTZControl";
            this.RightToLeft = (RightToLeft)manager.GetObject("$this.RightToLeft");
            this.Size = (Size)manager.GetObject("$this.Size");
            this.ttRelativePTZ.SetToolTip(this, manager.GetString("$this.ToolTip"));
            base.ResumeLayout(false);
        }

         protected override void OnPaintBackground(PaintEventArgs e)
        {
            // skip background painting while both picture boxes are shown
            if(!this.pbPT.Visible || !this.pbZ.Visible)
                base.OnPaintBackground(e);
        }

        #region public EleProps

        /// <summary>
        /// Once either box is hidden through these properties, OnPaintBackground goes back to
        /// painting the control's background.
        /// </summary>
        public bool PanTiltVisible
        {
            set
            {
                pbPT.Visible = value;
            }
            get
            {
                return pbPT.Visible;
            }
        }

        public bool ZoomVisible
        {
            set
            {
                pbZ.Visible = value;
            }
            get
            {
                return pbZ.Visible;
            }
        }

        #endregion


    }
}
