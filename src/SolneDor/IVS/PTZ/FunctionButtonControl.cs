/*
 * Shows nine buttons in a user control whose designer code loads each button's look, position and
 * tooltip text from the class's resources and hooks the Resize event. On each resize the handler
 * replaces those stored positions and lays the buttons out as an equal 3×3 grid with a fixed gap,
 * so the grid follows the control's client size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.PTZ
{
	public class FunctionButtonControl : System.Windows.Forms.UserControl
	{
		// Breite des Fensterrands
		private const int BORDER_WIDTH = 2;

		public System.Windows.Forms.Button bHome;
		public System.Windows.Forms.Button bAutoFocus;
		public System.Windows.Forms.Button bFocusMinus;
		public System.Windows.Forms.Button bFocusPlus;
		public System.Windows.Forms.Button bAutoIris;
		public System.Windows.Forms.Button bIrisMinus;
		public System.Windows.Forms.Button bIrisPlus;
		public System.Windows.Forms.ToolTip ttFunctionButtons;
		public System.Windows.Forms.Button b0LuxPlus;
		public System.Windows.Forms.Button b0LuxMinus;
		private System.ComponentModel.IContainer components;

		public FunctionButtonControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container owns the tooltip component created in InitializeComponent, so
				// disposing it releases the tooltip too.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FunctionButtonControl));
			this.bHome = new System.Windows.Forms.Button();
			this.b0LuxPlus = new System.Windows.Forms.Button();
			this.b0LuxMinus = new System.Windows.Forms.Button();
			this.bAutoFocus = new System.Windows.Forms.Button();
			this.bFocusMinus = new System.Windows.Forms.Button();
			this.bFocusPlus = new System.Windows.Forms.Button();
			this.bAutoIris = new System.Windows.Forms.Button();
			this.bIrisMinus = new System.Windows.Forms.Button();
			this.bIrisPlus = new System.Windows.Forms.Button();
			this.ttFunctionButtons = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// bHome
			// 
			this.bHome.AccessibleDescription = resources.GetString("bHome.AccessibleDescription");
			this.bHome.AccessibleName = resources.GetString("bHome.AccessibleName");
			this.bHome.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bHome.Anchor")));
			this.bHome.BackColor = System.Drawing.SystemColors.Control;
			this.bHome.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bHome.BackgroundImage")));
			this.bHome.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bHome.Dock")));
			this.bHome.Enabled = ((bool)(resources.GetObject("bHome.Enabled")));
			this.bHome.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bHome.FlatStyle")));
			this.bHome.Font = ((System.Drawing.Font)(resources.GetObject("bHome.Font")));
			this.bHome.Image = ((System.Drawing.Image)(resources.GetObject("bHome.Image")));
			this.bHome.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bHome.ImageAlign")));
			this.bHome.ImageIndex = ((int)(resources.GetObject("bHome.ImageIndex")));
			this.bHome.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bHome.ImeMode")));
			this.bHome.Location = ((System.Drawing.Point)(resources.GetObject("bHome.Location")));
			this.bHome.Name = "bHome";
			this.bHome.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bHome.RightToLeft")));
			this.bHome.Size = ((System.Drawing.Size)(resources.GetObject("bHome.Size")));
			this.bHome.TabIndex = ((int)(resources.GetObject("bHome.TabIndex")));
			this.bHome.Text = resources.GetString("bHome.Text");
			this.bHome.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bHome.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bHome, resources.GetString("bHome.ToolTip"));
			this.bHome.Visible = ((bool)(resources.GetObject("bHome.Visible")));
			// 
			// b0LuxPlus
			// 
			this.b0LuxPlus.AccessibleDescription = resources.GetString("b0LuxPlus.AccessibleDescription");
			this.b0LuxPlus.AccessibleName = resources.GetString("b0LuxPlus.AccessibleName");
			this.b0LuxPlus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("b0LuxPlus.Anchor")));
			this.b0LuxPlus.BackColor = System.Drawing.SystemColors.Control;
			this.b0LuxPlus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("b0LuxPlus.BackgroundImage")));
			this.b0LuxPlus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("b0LuxPlus.Dock")));
			this.b0LuxPlus.Enabled = ((bool)(resources.GetObject("b0LuxPlus.Enabled")));
			this.b0LuxPlus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("b0LuxPlus.FlatStyle")));
			this.b0LuxPlus.Font = ((System.Drawing.Font)(resources.GetObject("b0LuxPlus.Font")));
			this.b0LuxPlus.ForeColor = System.Drawing.SystemColors.ControlText;
			this.b0LuxPlus.Image = ((System.Drawing.Image)(resources.GetObject("b0LuxPlus.Image")));
			this.b0LuxPlus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b0LuxPlus.ImageAlign")));
			this.b0LuxPlus.ImageIndex = ((int)(resources.GetObject("b0LuxPlus.ImageIndex")));
			this.b0LuxPlus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("b0LuxPlus.ImeMode")));
			this.b0LuxPlus.Location = ((System.Drawing.Point)(resources.GetObject("b0LuxPlus.Location")));
			this.b0LuxPlus.Name = "b0LuxPlus";
			this.b0LuxPlus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("b0LuxPlus.RightToLeft")));
			this.b0LuxPlus.Size = ((System.Drawing.Size)(resources.GetObject("b0LuxPlus.Size")));
			this.b0LuxPlus.TabIndex = ((int)(resources.GetObject("b0LuxPlus.TabIndex")));
			this.b0LuxPlus.Text = resources.GetString("b0LuxPlus.Text");
			this.b0LuxPlus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b0LuxPlus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.b0LuxPlus, resources.GetString("b0LuxPlus.ToolTip"));
			this.b0LuxPlus.Visible = ((bool)(resources.GetObject("b0LuxPlus.Visible")));
			// 
			// b0LuxMinus
			// 
			this.b0LuxMinus.AccessibleDescription = resources.GetString("b0LuxMinus.AccessibleDescription");
			this.b0LuxMinus.AccessibleName = resources.GetString("b0LuxMinus.AccessibleName");
			this.b0LuxMinus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("b0LuxMinus.Anchor")));
			this.b0LuxMinus.BackColor = System.Drawing.SystemColors.Control;
			this.b0LuxMinus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("b0LuxMinus.BackgroundImage")));
			this.b0LuxMinus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("b0LuxMinus.Dock")));
			this.b0LuxMinus.Enabled = ((bool)(resources.GetObject("b0LuxMinus.Enabled")));
			this.b0LuxMinus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("b0LuxMinus.FlatStyle")));
			this.b0LuxMinus.Font = ((System.Drawing.Font)(resources.GetObject("b0LuxMinus.Font")));
			this.b0LuxMinus.Image = ((System.Drawing.Image)(resources.GetObject("b0LuxMinus.Image")));
			this.b0LuxMinus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b0LuxMinus.ImageAlign")));
			this.b0LuxMinus.ImageIndex = ((int)(resources.GetObject("b0LuxMinus.ImageIndex")));
			this.b0LuxMinus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("b0LuxMinus.ImeMode")));
			this.b0LuxMinus.Location = ((System.Drawing.Point)(resources.GetObject("b0LuxMinus.Location")));
			this.b0LuxMinus.Name = "b0LuxMinus";
			this.b0LuxMinus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("b0LuxMinus.RightToLeft")));
			this.b0LuxMinus.Size = ((System.Drawing.Size)(resources.GetObject("b0LuxMinus.Size")));
			this.b0LuxMinus.TabIndex = ((int)(resources.GetObject("b0LuxMinus.TabIndex")));
			this.b0LuxMinus.Text = resources.GetString("b0LuxMinus.Text");
			this.b0LuxMinus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b0LuxMinus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.b0LuxMinus, resources.GetString("b0LuxMinus.ToolTip"));
			this.b0LuxMinus.Visible = ((bool)(resources.GetObject("b0LuxMinus.Visible")));
			this.b0LuxMinus.Click += new System.EventHandler(this.b0LuxMinus_Click);
			// 
			// bAutoFocus
			// 
			this.bAutoFocus.AccessibleDescription = resources.GetString("bAutoFocus.AccessibleDescription");
			this.bAutoFocus.AccessibleName = resources.GetString("bAutoFocus.AccessibleName");
			this.bAutoFocus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bAutoFocus.Anchor")));
			this.bAutoFocus.BackColor = System.Drawing.SystemColors.Control;
			this.bAutoFocus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bAutoFocus.BackgroundImage")));
			this.bAutoFocus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bAutoFocus.Dock")));
			this.bAutoFocus.Enabled = ((bool)(resources.GetObject("bAutoFocus.Enabled")));
			this.bAutoFocus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bAutoFocus.FlatStyle")));
			this.bAutoFocus.Font = ((System.Drawing.Font)(resources.GetObject("bAutoFocus.Font")));
			this.bAutoFocus.Image = ((System.Drawing.Image)(resources.GetObject("bAutoFocus.Image")));
			this.bAutoFocus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAutoFocus.ImageAlign")));
			this.bAutoFocus.ImageIndex = ((int)(resources.GetObject("bAutoFocus.ImageIndex")));
			this.bAutoFocus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bAutoFocus.ImeMode")));
			this.bAutoFocus.Location = ((System.Drawing.Point)(resources.GetObject("bAutoFocus.Location")));
			this.bAutoFocus.Name = "bAutoFocus";
			this.bAutoFocus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bAutoFocus.RightToLeft")));
			this.bAutoFocus.Size = ((System.Drawing.Size)(resources.GetObject("bAutoFocus.Size")));
			this.bAutoFocus.TabIndex = ((int)(resources.GetObject("bAutoFocus.TabIndex")));
			this.bAutoFocus.Text = resources.GetString("bAutoFocus.Text");
			this.bAutoFocus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAutoFocus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bAutoFocus, resources.GetString("bAutoFocus.ToolTip"));
			this.bAutoFocus.Visible = ((bool)(resources.GetObject("bAutoFocus.Visible")));
			// 
			// bFocusMinus
			// 
			this.bFocusMinus.AccessibleDescription = resources.GetString("bFocusMinus.AccessibleDescription");
			this.bFocusMinus.AccessibleName = resources.GetString("bFocusMinus.AccessibleName");
			this.bFocusMinus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bFocusMinus.Anchor")));
			this.bFocusMinus.BackColor = System.Drawing.SystemColors.Control;
			this.bFocusMinus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bFocusMinus.BackgroundImage")));
			this.bFocusMinus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bFocusMinus.Dock")));
			this.bFocusMinus.Enabled = ((bool)(resources.GetObject("bFocusMinus.Enabled")));
			this.bFocusMinus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bFocusMinus.FlatStyle")));
			this.bFocusMinus.Font = ((System.Drawing.Font)(resources.GetObject("bFocusMinus.Font")));
			this.bFocusMinus.Image = ((System.Drawing.Image)(resources.GetObject("bFocusMinus.Image")));
			this.bFocusMinus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bFocusMinus.ImageAlign")));
			this.bFocusMinus.ImageIndex = ((int)(resources.GetObject("bFocusMinus.ImageIndex")));
			this.bFocusMinus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bFocusMinus.ImeMode")));
			this.bFocusMinus.Location = ((System.Drawing.Point)(resources.GetObject("bFocusMinus.Location")));
			this.bFocusMinus.Name = "bFocusMinus";
			this.bFocusMinus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bFocusMinus.RightToLeft")));
			this.bFocusMinus.Size = ((System.Drawing.Size)(resources.GetObject("bFocusMinus.Size")));
			this.bFocusMinus.TabIndex = ((int)(resources.GetObject("bFocusMinus.TabIndex")));
			this.bFocusMinus.Text = resources.GetString("bFocusMinus.Text");
			this.bFocusMinus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bFocusMinus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bFocusMinus, resources.GetString("bFocusMinus.ToolTip"));
			this.bFocusMinus.Visible = ((bool)(resources.GetObject("bFocusMinus.Visible")));
			// 
			// bFocusPlus
			// 
			this.bFocusPlus.AccessibleDescription = resources.GetString("bFocusPlus.AccessibleDescription");
			this.bFocusPlus.AccessibleName = resources.GetString("bFocusPlus.AccessibleName");
			this.bFocusPlus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bFocusPlus.Anchor")));
			this.bFocusPlus.BackColor = System.Drawing.SystemColors.Control;
			this.bFocusPlus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bFocusPlus.BackgroundImage")));
			this.bFocusPlus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bFocusPlus.Dock")));
			this.bFocusPlus.Enabled = ((bool)(resources.GetObject("bFocusPlus.Enabled")));
			this.bFocusPlus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bFocusPlus.FlatStyle")));
			this.bFocusPlus.Font = ((System.Drawing.Font)(resources.GetObject("bFocusPlus.Font")));
			this.bFocusPlus.Image = ((System.Drawing.Image)(resources.GetObject("bFocusPlus.Image")));
			this.bFocusPlus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bFocusPlus.ImageAlign")));
			this.bFocusPlus.ImageIndex = ((int)(resources.GetObject("bFocusPlus.ImageIndex")));
			this.bFocusPlus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bFocusPlus.ImeMode")));
			this.bFocusPlus.Location = ((System.Drawing.Point)(resources.GetObject("bFocusPlus.Location")));
			this.bFocusPlus.Name = "bFocusPlus";
			this.bFocusPlus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bFocusPlus.RightToLeft")));
			this.bFocusPlus.Size = ((System.Drawing.Size)(resources.GetObject("bFocusPlus.Size")));
			this.bFocusPlus.TabIndex = ((int)(resources.GetObject("bFocusPlus.TabIndex")));
			this.bFocusPlus.Text = resources.GetString("bFocusPlus.Text");
			this.bFocusPlus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bFocusPlus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bFocusPlus, resources.GetString("bFocusPlus.ToolTip"));
			this.bFocusPlus.Visible = ((bool)(resources.GetObject("bFocusPlus.Visible")));
			// 
			// bAutoIris
			// 
			this.bAutoIris.AccessibleDescription = resources.GetString("bAutoIris.AccessibleDescription");
			this.bAutoIris.AccessibleName = resources.GetString("bAutoIris.AccessibleName");
			this.bAutoIris.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bAutoIris.Anchor")));
			this.bAutoIris.BackColor = System.Drawing.SystemColors.Control;
			this.bAutoIris.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bAutoIris.BackgroundImage")));
			this.bAutoIris.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bAutoIris.Dock")));
			this.bAutoIris.Enabled = ((bool)(resources.GetObject("bAutoIris.Enabled")));
			this.bAutoIris.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bAutoIris.FlatStyle")));
			this.bAutoIris.Font = ((System.Drawing.Font)(resources.GetObject("bAutoIris.Font")));
			this.bAutoIris.Image = ((System.Drawing.Image)(resources.GetObject("bAutoIris.Image")));
			this.bAutoIris.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAutoIris.ImageAlign")));
			this.bAutoIris.ImageIndex = ((int)(resources.GetObject("bAutoIris.ImageIndex")));
			this.bAutoIris.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bAutoIris.ImeMode")));
			this.bAutoIris.Location = ((System.Drawing.Point)(resources.GetObject("bAutoIris.Location")));
			this.bAutoIris.Name = "bAutoIris";
			this.bAutoIris.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bAutoIris.RightToLeft")));
			this.bAutoIris.Size = ((System.Drawing.Size)(resources.GetObject("bAutoIris.Size")));
			this.bAutoIris.TabIndex = ((int)(resources.GetObject("bAutoIris.TabIndex")));
			this.bAutoIris.Text = resources.GetString("bAutoIris.Text");
			this.bAutoIris.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAutoIris.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bAutoIris, resources.GetString("bAutoIris.ToolTip"));
			this.bAutoIris.Visible = ((bool)(resources.GetObject("bAutoIris.Visible")));
			// 
			// bIrisMinus
			// 
			this.bIrisMinus.AccessibleDescription = resources.GetString("bIrisMinus.AccessibleDescription");
			this.bIrisMinus.AccessibleName = resources.GetString("bIrisMinus.AccessibleName");
			this.bIrisMinus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bIrisMinus.Anchor")));
			this.bIrisMinus.BackColor = System.Drawing.SystemColors.Control;
			this.bIrisMinus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bIrisMinus.BackgroundImage")));
			this.bIrisMinus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bIrisMinus.Dock")));
			this.bIrisMinus.Enabled = ((bool)(resources.GetObject("bIrisMinus.Enabled")));
			this.bIrisMinus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bIrisMinus.FlatStyle")));
			this.bIrisMinus.Font = ((System.Drawing.Font)(resources.GetObject("bIrisMinus.Font")));
			this.bIrisMinus.Image = ((System.Drawing.Image)(resources.GetObject("bIrisMinus.Image")));
			this.bIrisMinus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bIrisMinus.ImageAlign")));
			this.bIrisMinus.ImageIndex = ((int)(resources.GetObject("bIrisMinus.ImageIndex")));
			this.bIrisMinus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bIrisMinus.ImeMode")));
			this.bIrisMinus.Location = ((System.Drawing.Point)(resources.GetObject("bIrisMinus.Location")));
			this.bIrisMinus.Name = "bIrisMinus";
			this.bIrisMinus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bIrisMinus.RightToLeft")));
			this.bIrisMinus.Size = ((System.Drawing.Size)(resources.GetObject("bIrisMinus.Size")));
			this.bIrisMinus.TabIndex = ((int)(resources.GetObject("bIrisMinus.TabIndex")));
			this.bIrisMinus.Text = resources.GetString("bIrisMinus.Text");
			this.bIrisMinus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bIrisMinus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bIrisMinus, resources.GetString("bIrisMinus.ToolTip"));
			this.bIrisMinus.Visible = ((bool)(resources.GetObject("bIrisMinus.Visible")));
			// 
			// bIrisPlus
			// 
			this.bIrisPlus.AccessibleDescription = resources.GetString("bIrisPlus.AccessibleDescription");
			this.bIrisPlus.AccessibleName = resources.GetString("bIrisPlus.AccessibleName");
			this.bIrisPlus.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bIrisPlus.Anchor")));
			this.bIrisPlus.BackColor = System.Drawing.SystemColors.Control;
			this.bIrisPlus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bIrisPlus.BackgroundImage")));
			this.bIrisPlus.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bIrisPlus.Dock")));
			this.bIrisPlus.Enabled = ((bool)(resources.GetObject("bIrisPlus.Enabled")));
			this.bIrisPlus.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bIrisPlus.FlatStyle")));
			this.bIrisPlus.Font = ((System.Drawing.Font)(resources.GetObject("bIrisPlus.Font")));
			this.bIrisPlus.Image = ((System.Drawing.Image)(resources.GetObject("bIrisPlus.Image")));
			this.bIrisPlus.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bIrisPlus.ImageAlign")));
			this.bIrisPlus.ImageIndex = ((int)(resources.GetObject("bIrisPlus.ImageIndex")));
			this.bIrisPlus.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bIrisPlus.ImeMode")));
			this.bIrisPlus.Location = ((System.Drawing.Point)(resources.GetObject("bIrisPlus.Location")));
			this.bIrisPlus.Name = "bIrisPlus";
			this.bIrisPlus.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bIrisPlus.RightToLeft")));
			this.bIrisPlus.Size = ((System.Drawing.Size)(resources.GetObject("bIrisPlus.Size")));
			this.bIrisPlus.TabIndex = ((int)(resources.GetObject("bIrisPlus.TabIndex")));
			this.bIrisPlus.Text = resources.GetString("bIrisPlus.Text");
			this.bIrisPlus.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bIrisPlus.TextAlign")));
			this.ttFunctionButtons.SetToolTip(this.bIrisPlus, resources.GetString("bIrisPlus.ToolTip"));
			this.bIrisPlus.Visible = ((bool)(resources.GetObject("bIrisPlus.Visible")));
			// 
			// FunctionButtonControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = Color.FromArgb(117, 117, 117);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.bAutoIris);
			this.Controls.Add(this.bIrisMinus);
			this.Controls.Add(this.bIrisPlus);
			this.Controls.Add(this.bAutoFocus);
			this.Controls.Add(this.bFocusMinus);
			this.Controls.Add(this.bFocusPlus);
			this.Controls.Add(this.b0LuxMinus);
			this.Controls.Add(this.b0LuxPlus);
			this.Controls.Add(this.bHome);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "FunctionButtonControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ttFunctionButtons.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Resize += new System.EventHandler(this.FunctionButtonControl_Resize);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Each cell is a third of the client size after four gaps (two outer borders and two
		/// between cells) are removed; row one holds Home and the two 0Lux buttons, row two the
		/// focus buttons, row three the iris buttons.
		/// </summary>
		private void FunctionButtonControl_Resize(object sender, EventArgs e)
		{
			SuspendLayout();
			
			int nItemWidth,  nItemHeight;
			Size sizeClient = this.ClientSize;

			// Example: a 200×110 client gives cells of (200-8)/3 = 64 by (110-8)/3 = 34, with
			// columns at x = 2, 68 and 134; any division remainder widens the right and bottom
			// margins.
			nItemWidth  = (sizeClient.Width - 4 * BORDER_WIDTH) / 3;
			nItemHeight = (this.ClientSize.Height - 4 * BORDER_WIDTH) / 3;
		
			bHome.Location = new Point(BORDER_WIDTH, BORDER_WIDTH);
			bHome.Size	   = new Size(nItemWidth, nItemHeight);

			b0LuxPlus.Location = new Point(2 * BORDER_WIDTH + nItemWidth, BORDER_WIDTH);
			b0LuxPlus.Size	   = new Size(nItemWidth, nItemHeight);

			b0LuxMinus.Location = new Point(3 * BORDER_WIDTH + 2 * nItemWidth, BORDER_WIDTH);
			b0LuxMinus.Size     = new Size(nItemWidth, nItemHeight);

			bFocusPlus.Location = new Point(BORDER_WIDTH, 2 * BORDER_WIDTH + nItemHeight);
			bFocusPlus.Size	   = new Size(nItemWidth, nItemHeight);

			bFocusMinus.Location = new Point(2 * BORDER_WIDTH + nItemWidth, 2 * BORDER_WIDTH + nItemHeight);
			bFocusMinus.Size	   = new Size(nItemWidth, nItemHeight);

			bAutoFocus.Location = new Point(3 * BORDER_WIDTH + 2 * nItemWidth, 2 * BORDER_WIDTH + nItemHeight);
			bAutoFocus.Size     = new Size(nItemWidth, nItemHeight);

			bIrisPlus.Location = new Point(BORDER_WIDTH, 3 * BORDER_WIDTH + 2 * nItemHeight);
			bIrisPlus.Size	   = new Size(nItemWidth, nItemHeight);

			bIrisMinus.Location = new Point(2 * BORDER_WIDTH + nItemWidth, 3 * BORDER_WIDTH + 2 * nItemHeight);
			bIrisMinus.Size	   = new Size(nItemWidth, nItemHeight);

			bAutoIris.Location = new Point(3 * BORDER_WIDTH + 2 * nItemWidth, 3 * BORDER_WIDTH + 2 * nItemHeight);
			bAutoIris.Size     = new Size(nItemWidth, nItemHeight);
		
						
			// Passing false skips an immediate layout pass, since the positions above are already
			// final.
			ResumeLayout(false);
		}

		private void b0LuxMinus_Click(object sender, System.EventArgs e)
		{
		
		}

	}

}
