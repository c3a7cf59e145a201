/*
 * Implements a WinForms user control for absolute pan, tilt and zoom. It has a pan/tilt field and
 * a zoom bar, each with a draggable red cursor, a pair of auto-repeat buttons and value labels.
 * Values set from code go through the PanValue, TiltValue and ZoomValue setters, which map the
 * value linearly onto panel pixels and move the cursor. User input (button ticks, clicks on a
 * panel, cursor drags) runs the reverse mapping, clamps to Min..Max and assigns through those same
 * setters, then raises PanTiltScroll or ZoomScroll only if a value actually changed. Resize sizes
 * the buttons from fixed gaps read in myInitialize and re-places the cursors, crosshair and zero
 * lines, which are GraphicsPaths drawn by the panel's Paint handler.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SolneDor.IVS;

namespace SolneDor.IVS.PTZ
{
	/// <summary>
	/// Zusammenfassung für AbsolutePTZControl.
	/// </summary>
	public class AbsolutePTZControl : System.Windows.Forms.UserControl
	{
		#region Variables

		/// <summary>
		/// Used only by the two zero-line methods, to log an exception together with the range and
		/// panel size.
		/// </summary>
		static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components;

		private System.Windows.Forms.Panel pPTBackground;
		private System.Windows.Forms.Label lbPanTo;
		private System.Windows.Forms.Label lbPanValue;
		private System.Windows.Forms.Label lbPanFrom;
		private System.Windows.Forms.Label lbTiltTo;
		private System.Windows.Forms.Label lbTiltValue;
		private System.Windows.Forms.Label lbTiltFrom;
		private SolneDor.IVS.PTZ.BitmapButton bBPanRight;
		private SolneDor.IVS.PTZ.BitmapButton bBPanLeft;
		private SolneDor.IVS.PTZ.BitmapButton bBTiltDown;
		private SolneDor.IVS.PTZ.BitmapButton bBTiltUp;
		private System.Windows.Forms.Panel pZBackground;
		private System.Windows.Forms.Label lbZoomTo;
		private System.Windows.Forms.Label lbZoomValue;
		private System.Windows.Forms.Label lbZoomFrom;
		private SolneDor.IVS.PTZ.BitmapButton bBZoomIn;
		private SolneDor.IVS.PTZ.BitmapButton bBZoomOut;
		/// <summary>
		/// Pan maps onto this panel's width and tilt onto its height; pPTCursor is a sibling inside
		/// pPTBackground, positioned so that its centre sits on the value's pixel.
		/// </summary>
		private System.Windows.Forms.PictureBox pbPTPanel;
		private System.Windows.Forms.Panel pPTCursor;
		private System.Windows.Forms.PictureBox pbZPanel;
		private System.Windows.Forms.Panel pZCursor;
		/// <summary>
		/// Shows the step size of the most recent button tick; all four pan/tilt buttons clear it
		/// through their ButtonScrollEnd handler.
		/// </summary>
		private System.Windows.Forms.Label lbPanTiltScrollValue;
		private System.Windows.Forms.Label lbZoomScrollValue;

		//Pan/Tilt Hittest-Positions
		private int panLeftBorder;
		/// <summary>
		/// These gap fields are set once in myInitialize and read on every Resize; they are never
		/// recomputed from the live layout.
		/// </summary>
		private int panRightBorder;
		private int panMiddleBorder;
		private int tiltUpBorder;
		private int tiltDownBorder;
		private int tiltMiddleBorder;

		//Zoom Hittest-Positions
		private int zoomLeftBorder;
		private int zoomRightBorder;
		private int zoomMiddleBorder;
		
		//Pan/Tilt Fadenkreuz
		private GraphicsPath xCrossLine;
		/// <summary>
		/// yCrossLine is the vertical line at the pan position and xCrossLine the horizontal line
		/// at the tilt position; the paths are reset and refilled on each change, not reallocated.
		/// </summary>
		private GraphicsPath yCrossLine;
		private GraphicsPath vertikalZeroLine;
		private GraphicsPath horizontalZeroLine;

		//Pan/Tilt Slider
		private bool bPTCursorMouseDown;
		/// <summary>
		/// Offset from the pointer to the cursor centre: set on MouseDown, added to the pointer
		/// position during a drag, and reset to 0 on MouseUp.
		/// </summary>
		private int deltaX;
		private int deltaY;

		//Zoom Slider
		private bool bZCursorMouseDown;
		private int deltaZ;

		//EventHandler
		public delegate void PanTiltScrollEventHandler(object sender, PanTiltScrollEventArgs e);
		/// <summary>
		/// Backing delegate for the public PanTiltScroll event; OnPanTiltScroll invokes it only
		/// when at least one handler is attached.
		/// </summary>
		private event PanTiltScrollEventHandler panTiltScroll;  //Private instance of event

		public delegate void ZoomScrollEventHandler(object sender, ZoomScrollEventArgs e);
		private event ZoomScrollEventHandler zoomScroll; //Private instance of event

		//Pan
		private double minPanValue;
		private double maxPanValue;
		/// <summary>
		/// May hold a value that the setter could not draw because the range was empty; Resize
		/// passes it back through the setter, which draws it once the range is valid.
		/// </summary>
		private double panValue;

		//Tilt
		private double minTiltValue;
		private double maxTiltValue;
		private double tiltValue;

		//Zoom
		private double minZoomValue;
		private double maxZoomValue;
		private double zoomValue;


		#region Properties
		
		#region External code adds an event handler
		/// <summary>
		/// Raised only after user input has changed pan or tilt, with both current values in the
		/// arguments; setting the properties from code raises nothing.
		/// </summary>
		public event PanTiltScrollEventHandler PanTiltScroll
		{
			add { panTiltScroll += value; }
			remove { panTiltScroll -= value; }
		}

		/// <summary>
		/// Raised only after user input has changed the zoom; assigning ZoomValue from code does
		/// not raise it.
		/// </summary>
		public event ZoomScrollEventHandler ZoomScroll
		{
			add { zoomScroll += value; }
			remove { zoomScroll -= value; }
		}
		#endregion
		#endregion

		//Defaults
		
		//Pan
		private const double defaultMinPanValue = -180.0;
		/// <summary>
		/// These defaults are applied once, in myInitialize, through the public setters.
		/// </summary>
		private const double defaultMaxPanValue = 180.0;
		private const double defaultPanValue = 0.0;

		//Tilt
		private const double defaultMinTiltValue = -25.0;
		private const double defaultMaxTiltValue = 25.0;
		private const double defaultTiltValue = 0.0;

		//Zoom
		private const double defaultMinZoomValue = 0.0;
		private const double defaultMaxZoomValue = 100.0;
		private const double defaultZoomValue = 0.0;

		#endregion

		#region Properties
		/// <summary>
		/// Changing a limit does not clamp the current PanValue to the new range; Resize only
		/// re-places the cursor for the value as it stands.
		/// </summary>
		public double MinPanValue
		{
			get
			{
				return (minPanValue);
			}
			set
			{
				minPanValue = value;
				// Resize is run again so the cursors and zero lines are recomputed for the new
				// range.
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbPanFrom.Text = minPanValue.ToString("0.00");
			}
		}

		public double MaxPanValue
		{
			get
			{
				return (maxPanValue);
			}
			set
			{
				maxPanValue = value;
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbPanTo.Text = maxPanValue.ToString("0.00");
			}
		}

		/// <summary>
		/// Also assigned by Resize and by every input handler, so any change here affects all those
		/// paths.
		/// </summary>
		public double PanValue
		{
			get
			{
				return (panValue);
			}
			set
			{
				panValue = value;
				// With an empty range the division would give NaN or infinity, so the cursor and
				// label are left untouched while the field still takes the new value.
				if (MaxPanValue != MinPanValue)
				{
					// fRate is 0 at the minimum and 1 at the maximum; the cursor is centred on
					// that pixel. For pan -180..180 on a 360 px panel, 90 gives fRate 0.75 and
					// centre x = 270.
					double fRate = (panValue - MinPanValue) / (MaxPanValue - MinPanValue);
					// Values outside Min..Max are not clamped here, so the cursor can be placed
					// past the panel edge.
					this.pPTCursor.Left = this.pbPTPanel.Left - this.pPTCursor.Width / 2 + (int)(fRate * this.pbPTPanel.Width);
					this.lbPanValue.Text = panValue.ToString("0.00");
					panCrossResize();
				}
			}
		}

		/// <summary>
		/// The tilt limits follow the same pattern as pan: store the value, rerun Resize, then
		/// update the label.
		/// </summary>
		public double MinTiltValue
		{
			get
			{
				return (minTiltValue);
			}
			set
			{
				minTiltValue = value;
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbTiltFrom.Text = minTiltValue.ToString("0.00");
			}
		}

		public double MaxTiltValue
		{
			get
			{
				return (maxTiltValue);
			}
			set
			{
				maxTiltValue = value;
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbTiltTo.Text = maxTiltValue.ToString("0.00");
			}
		}

		public double TiltValue
		{
			get
			{
				return (tiltValue);
			}
			set
			{
				tiltValue = value;
				if (MaxTiltValue != MinTiltValue)
				{
					// Tilt is inverted because screen Y grows downward: the maximum tilt is at the
					// top of the panel, the minimum at the bottom.
					double fRate = 1 - ((tiltValue - MinTiltValue) / (MaxTiltValue - MinTiltValue));
					// With tilt -25..25 on a 100 px panel, a tilt of 10 gives fRate = 1 - 35/50 =
					// 0.3, so the cursor centre is 30 px from the top.
					this.pPTCursor.Top = this.pbPTPanel.Top - this.pPTCursor.Height / 2 + (int)(fRate * this.pbPTPanel.Height);
					this.lbTiltValue.Text = tiltValue.ToString("0.00");
					tiltCrossResize();
				}
			}
		}

		public double MinZoomValue
		{
			get
			{
				return (minZoomValue);
			}
			set
			{
				minZoomValue = value;
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbZoomFrom.Text = minZoomValue.ToString("0.00");
			}
		}

		public double MaxZoomValue
		{
			get
			{
				return (maxZoomValue);
			}
			set
			{
				maxZoomValue = value;
				AbsolutePTZControl_Resize(this, System.EventArgs.Empty);
				this.lbZoomTo.Text = maxZoomValue.ToString("0.00");
			}
		}

		public double ZoomValue
		{
			get
			{
				return (zoomValue);
			}
			set
			{
				zoomValue = value;
				if (MaxZoomValue != MinZoomValue)
				{
					double fRate = (zoomValue - MinZoomValue) / (MaxZoomValue - MinZoomValue);
					// With zoom 0..100 on a 200 px bar, a zoom of 25 gives fRate 0.25 and a centre
					// at x = 50; zoom has no crosshair, so nothing else is redrawn.
					this.pZCursor.Left = this.pbZPanel.Left - this.pZCursor.Width / 2 + (int)(fRate * this.pbZPanel.Width);
					this.lbZoomValue.Text = zoomValue.ToString("0.00");
				}
			}
		}

		/// <summary>
		/// Shows or hides the whole pan/tilt background panel, including its buttons, cursor and
		/// labels.
		/// </summary>
		public bool PanTiltVisible
		{
			get
			{
				return this.pPTBackground.Visible;
			}
			set
			{
				this.pPTBackground.Visible = value;
			}
		}

		public bool ZoomVisible
		{
			get
			{
				return this.pZBackground.Visible;
			}
			set
			{
				this.pZBackground.Visible = value;
			}
		}

		#endregion

		#region Constructor & Destructor
		public AbsolutePTZControl()
		{
			// Erforderlich für die Windows Form-Designerunterstützung
			InitializeComponent();

			// Must run after InitializeComponent, because it calls Init on the buttons and its
			// setters move controls that the designer code creates.
			myInitialize();
		}

		private void myInitialize()
		{
			// The borders come from the designer layout stored in the resources, not from the live
			// controls, so they stay the same after resizing.
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(AbsolutePTZControl));
			
			//Pan/Tilt-HitTestPositionen ermitteln
			System.Drawing.Size BackgroundSizePT = ((System.Drawing.Size)(rm.GetObject("pPTBackground.Size")));
			// Example: with a background 200 px wide, the left button at x 8 (80 wide) and the
			// right button at x 112 (80 wide), the gaps are left 8, right 200-192 = 8 and middle
			// 112-88 = 24.
			System.Drawing.Point pLeft = ((System.Drawing.Point)(rm.GetObject("bBPanLeft.Location")));
			System.Drawing.Size sLeft = ((System.Drawing.Size)(rm.GetObject("bBPanLeft.Size")));
			System.Drawing.Point pRight = ((System.Drawing.Point)(rm.GetObject("bBPanRight.Location")));
			System.Drawing.Size sRight = ((System.Drawing.Size)(rm.GetObject("bBPanRight.Size")));

			this.panLeftBorder = pLeft.X;
			// Gaps around the two buttons: left margin, right margin and the gap between them.
			// Resize keeps them fixed and splits the rest between the buttons.
			this.panRightBorder = BackgroundSizePT.Width - (pRight.X + sRight.Width);
			this.panMiddleBorder = pRight.X - (pLeft.X + sLeft.Width);

			// Tilt uses the same three-gap scheme along Y, with the buttons' heights.
			System.Drawing.Point pTop = ((System.Drawing.Point)(rm.GetObject("bBTiltUp.Location")));
			System.Drawing.Size sTop = ((System.Drawing.Size)(rm.GetObject("bBTiltUp.Size")));
			System.Drawing.Point pDown = ((System.Drawing.Point)(rm.GetObject("bBTiltDown.Location")));
			System.Drawing.Size sDown = ((System.Drawing.Size)(rm.GetObject("bBTiltDown.Size")));

			this.tiltUpBorder = pTop.Y;
			this.tiltDownBorder = BackgroundSizePT.Height - (pDown.Y + sDown.Height);
			this.tiltMiddleBorder = pDown.Y - (pTop.Y + sTop.Height);

			//Zoom-HitTestPositionen ermitteln
			System.Drawing.Size BackgroundSizeZ = ((System.Drawing.Size)(rm.GetObject("pZBackground.Size")));
			System.Drawing.Point pOut = ((System.Drawing.Point)(rm.GetObject("bBZoomOut.Location")));
			System.Drawing.Size sOut = ((System.Drawing.Size)(rm.GetObject("bBZoomOut.Size")));
			System.Drawing.Point pIn = ((System.Drawing.Point)(rm.GetObject("bBZoomIn.Location")));
			System.Drawing.Size sIn = ((System.Drawing.Size)(rm.GetObject("bBZoomIn.Size")));

			this.zoomLeftBorder = pOut.X;
			this.zoomRightBorder = BackgroundSizeZ.Width - (pIn.X + sIn.Width);
			this.zoomMiddleBorder = pIn.X - (pOut.X + sOut.Width);
			
			//Crosslines
			this.xCrossLine = new GraphicsPath();
			this.yCrossLine = new GraphicsPath();
			this.vertikalZeroLine = new GraphicsPath();
			this.horizontalZeroLine = new GraphicsPath();

			// Init is called on each button only after InitializeComponent has assigned its
			// AllBitmaps, BitmapCount and repeat settings.
			bBPanRight.Init();
			bBPanLeft.Init();
			bBTiltUp.Init();
			bBTiltDown.Init();
			bBZoomOut.Init();
			bBZoomIn.Init();
			
			// Min is set before Max so that Max's resize sees the final range; Value is set last
			// so it is placed against that range.
			MinPanValue = defaultMinPanValue;
			MaxPanValue = defaultMaxPanValue;
			PanValue = defaultPanValue;

			MinTiltValue = defaultMinTiltValue;
			MaxTiltValue = defaultMaxTiltValue;
			TiltValue = defaultTiltValue;

			MinZoomValue = defaultMinZoomValue;
			MaxZoomValue = defaultMaxZoomValue;
			ZoomValue = defaultZoomValue;

			// Double buffering stops flicker while the crosshair is redrawn on every drag step.
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Constructor & Destructor

		#region Component Designer generated code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AbsolutePTZControl));
			this.pPTBackground = new System.Windows.Forms.Panel();
			this.bBPanRight = new SolneDor.IVS.PTZ.BitmapButton();
			this.pPTCursor = new System.Windows.Forms.Panel();
			this.pbPTPanel = new System.Windows.Forms.PictureBox();
			this.lbPanValue = new System.Windows.Forms.Label();
			this.lbPanTiltScrollValue = new System.Windows.Forms.Label();
			this.lbPanTo = new System.Windows.Forms.Label();
			this.lbPanFrom = new System.Windows.Forms.Label();
			this.lbTiltTo = new System.Windows.Forms.Label();
			this.lbTiltValue = new System.Windows.Forms.Label();
			this.lbTiltFrom = new System.Windows.Forms.Label();
			this.bBPanLeft = new SolneDor.IVS.PTZ.BitmapButton();
			this.bBTiltDown = new SolneDor.IVS.PTZ.BitmapButton();
			this.bBTiltUp = new SolneDor.IVS.PTZ.BitmapButton();
			this.pZBackground = new System.Windows.Forms.Panel();
			this.pZCursor = new System.Windows.Forms.Panel();
			this.pbZPanel = new System.Windows.Forms.PictureBox();
			this.lbZoomValue = new System.Windows.Forms.Label();
			this.lbZoomScrollValue = new System.Windows.Forms.Label();
			this.lbZoomTo = new System.Windows.Forms.Label();
			this.lbZoomFrom = new System.Windows.Forms.Label();
			this.bBZoomIn = new SolneDor.IVS.PTZ.BitmapButton();
			this.bBZoomOut = new SolneDor.IVS.PTZ.BitmapButton();
			this.pPTBackground.SuspendLayout();
			this.pZBackground.SuspendLayout();
			this.SuspendLayout();
			// 
			// pPTBackground
			// 
			this.pPTBackground.AccessibleDescription = resources.GetString("pPTBackground.AccessibleDescription");
			this.pPTBackground.AccessibleName = resources.GetString("pPTBackground.AccessibleName");
			this.pPTBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pPTBackground.Anchor")));
			this.pPTBackground.AutoScroll = ((bool)(resources.GetObject("pPTBackground.AutoScroll")));
			this.pPTBackground.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pPTBackground.AutoScrollMargin")));
			this.pPTBackground.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pPTBackground.AutoScrollMinSize")));
			this.pPTBackground.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.pPTBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pPTBackground.BackgroundImage")));
			this.pPTBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pPTBackground.Controls.Add(this.bBPanRight);
			this.pPTBackground.Controls.Add(this.pPTCursor);
			this.pPTBackground.Controls.Add(this.pbPTPanel);
			this.pPTBackground.Controls.Add(this.lbPanValue);
			this.pPTBackground.Controls.Add(this.lbPanTiltScrollValue);
			this.pPTBackground.Controls.Add(this.lbPanTo);
			this.pPTBackground.Controls.Add(this.lbPanFrom);
			this.pPTBackground.Controls.Add(this.lbTiltTo);
			this.pPTBackground.Controls.Add(this.lbTiltValue);
			this.pPTBackground.Controls.Add(this.lbTiltFrom);
			this.pPTBackground.Controls.Add(this.bBPanLeft);
			this.pPTBackground.Controls.Add(this.bBTiltDown);
			this.pPTBackground.Controls.Add(this.bBTiltUp);
			this.pPTBackground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pPTBackground.Dock")));
			this.pPTBackground.Enabled = ((bool)(resources.GetObject("pPTBackground.Enabled")));
			this.pPTBackground.Font = ((System.Drawing.Font)(resources.GetObject("pPTBackground.Font")));
			this.pPTBackground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pPTBackground.ImeMode")));
			this.pPTBackground.Location = ((System.Drawing.Point)(resources.GetObject("pPTBackground.Location")));
			this.pPTBackground.Name = "pPTBackground";
			this.pPTBackground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pPTBackground.RightToLeft")));
			this.pPTBackground.Size = ((System.Drawing.Size)(resources.GetObject("pPTBackground.Size")));
			this.pPTBackground.TabIndex = ((int)(resources.GetObject("pPTBackground.TabIndex")));
			this.pPTBackground.Text = resources.GetString("pPTBackground.Text");
			this.pPTBackground.Visible = ((bool)(resources.GetObject("pPTBackground.Visible")));
			// 
			// bBPanRight
			// 
			this.bBPanRight.AccessibleDescription = resources.GetString("bBPanRight.AccessibleDescription");
			this.bBPanRight.AccessibleName = resources.GetString("bBPanRight.AccessibleName");
			this.bBPanRight.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBPanRight.AllBitmaps")));
			this.bBPanRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBPanRight.Anchor")));
			this.bBPanRight.AutoRepeatMode = true;
			this.bBPanRight.AutoScroll = ((bool)(resources.GetObject("bBPanRight.AutoScroll")));
			this.bBPanRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBPanRight.AutoScrollMargin")));
			this.bBPanRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBPanRight.AutoScrollMinSize")));
			this.bBPanRight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBPanRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBPanRight.BackgroundImage")));
			this.bBPanRight.BitmapCount = 4;
			this.bBPanRight.ButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
			this.bBPanRight.ButtonRightToLeft = System.Windows.Forms.RightToLeft.No;
			this.bBPanRight.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBPanRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBPanRight.Dock")));
			this.bBPanRight.Enabled = ((bool)(resources.GetObject("bBPanRight.Enabled")));
			this.bBPanRight.FirstTickFrequency = 500;
			this.bBPanRight.Font = ((System.Drawing.Font)(resources.GetObject("bBPanRight.Font")));
			this.bBPanRight.FunctionExponent = 2;
			this.bBPanRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBPanRight.ImeMode")));
			this.bBPanRight.Location = ((System.Drawing.Point)(resources.GetObject("bBPanRight.Location")));
			this.bBPanRight.MaxScrollValue = 10;
			this.bBPanRight.MinScrollValue = 0.1;
			this.bBPanRight.Name = "bBPanRight";
			this.bBPanRight.NextTickFrequency = 250;
			this.bBPanRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBPanRight.RightToLeft")));
			this.bBPanRight.Size = ((System.Drawing.Size)(resources.GetObject("bBPanRight.Size")));
			this.bBPanRight.TabIndex = ((int)(resources.GetObject("bBPanRight.TabIndex")));
			this.bBPanRight.Visible = ((bool)(resources.GetObject("bBPanRight.Visible")));
			this.bBPanRight.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBPanRight_ButtonScroll);
			this.bBPanRight.ButtonScrollEnd += new System.EventHandler(this.clearPanTiltScrollValue);
			// 
			// pPTCursor
			// 
			this.pPTCursor.AccessibleDescription = resources.GetString("pPTCursor.AccessibleDescription");
			this.pPTCursor.AccessibleName = resources.GetString("pPTCursor.AccessibleName");
			this.pPTCursor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pPTCursor.Anchor")));
			this.pPTCursor.AutoScroll = ((bool)(resources.GetObject("pPTCursor.AutoScroll")));
			this.pPTCursor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pPTCursor.AutoScrollMargin")));
			this.pPTCursor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pPTCursor.AutoScrollMinSize")));
			this.pPTCursor.BackColor = System.Drawing.Color.Red;
			this.pPTCursor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pPTCursor.BackgroundImage")));
			this.pPTCursor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pPTCursor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pPTCursor.Dock")));
			this.pPTCursor.Enabled = ((bool)(resources.GetObject("pPTCursor.Enabled")));
			this.pPTCursor.Font = ((System.Drawing.Font)(resources.GetObject("pPTCursor.Font")));
			this.pPTCursor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pPTCursor.ImeMode")));
			this.pPTCursor.Location = ((System.Drawing.Point)(resources.GetObject("pPTCursor.Location")));
			this.pPTCursor.Name = "pPTCursor";
			this.pPTCursor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pPTCursor.RightToLeft")));
			this.pPTCursor.Size = ((System.Drawing.Size)(resources.GetObject("pPTCursor.Size")));
			this.pPTCursor.TabIndex = ((int)(resources.GetObject("pPTCursor.TabIndex")));
			this.pPTCursor.Text = resources.GetString("pPTCursor.Text");
			this.pPTCursor.Visible = ((bool)(resources.GetObject("pPTCursor.Visible")));
			this.pPTCursor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pPTCursor_MouseUp);
			this.pPTCursor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pPTCursor_MouseMove);
			this.pPTCursor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pPTCursor_MouseDown);
			// 
			// pbPTPanel
			// 
			this.pbPTPanel.AccessibleDescription = resources.GetString("pbPTPanel.AccessibleDescription");
			this.pbPTPanel.AccessibleName = resources.GetString("pbPTPanel.AccessibleName");
			this.pbPTPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pbPTPanel.Anchor")));
			this.pbPTPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pbPTPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbPTPanel.BackgroundImage")));
			this.pbPTPanel.Cursor = System.Windows.Forms.Cursors.Cross;
			this.pbPTPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pbPTPanel.Dock")));
			this.pbPTPanel.Enabled = ((bool)(resources.GetObject("pbPTPanel.Enabled")));
			this.pbPTPanel.Font = ((System.Drawing.Font)(resources.GetObject("pbPTPanel.Font")));
			this.pbPTPanel.Image = ((System.Drawing.Image)(resources.GetObject("pbPTPanel.Image")));
			this.pbPTPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pbPTPanel.ImeMode")));
			this.pbPTPanel.Location = ((System.Drawing.Point)(resources.GetObject("pbPTPanel.Location")));
			this.pbPTPanel.Name = "pbPTPanel";
			this.pbPTPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pbPTPanel.RightToLeft")));
			this.pbPTPanel.Size = ((System.Drawing.Size)(resources.GetObject("pbPTPanel.Size")));
			this.pbPTPanel.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pbPTPanel.SizeMode")));
			this.pbPTPanel.TabIndex = ((int)(resources.GetObject("pbPTPanel.TabIndex")));
			this.pbPTPanel.TabStop = false;
			this.pbPTPanel.Text = resources.GetString("pbPTPanel.Text");
			this.pbPTPanel.Visible = ((bool)(resources.GetObject("pbPTPanel.Visible")));
			this.pbPTPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPTPanel_Paint);
			this.pbPTPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPTPanel_MouseDown);
			// 
			// lbPanValue
			// 
			this.lbPanValue.AccessibleDescription = resources.GetString("lbPanValue.AccessibleDescription");
			this.lbPanValue.AccessibleName = resources.GetString("lbPanValue.AccessibleName");
			this.lbPanValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbPanValue.Anchor")));
			this.lbPanValue.AutoSize = ((bool)(resources.GetObject("lbPanValue.AutoSize")));
			this.lbPanValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.lbPanValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbPanValue.Dock")));
			this.lbPanValue.Enabled = ((bool)(resources.GetObject("lbPanValue.Enabled")));
			this.lbPanValue.Font = ((System.Drawing.Font)(resources.GetObject("lbPanValue.Font")));
			this.lbPanValue.ForeColor = System.Drawing.Color.Red;
			this.lbPanValue.Image = ((System.Drawing.Image)(resources.GetObject("lbPanValue.Image")));
			this.lbPanValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanValue.ImageAlign")));
			this.lbPanValue.ImageIndex = ((int)(resources.GetObject("lbPanValue.ImageIndex")));
			this.lbPanValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbPanValue.ImeMode")));
			this.lbPanValue.Location = ((System.Drawing.Point)(resources.GetObject("lbPanValue.Location")));
			this.lbPanValue.Name = "lbPanValue";
			this.lbPanValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbPanValue.RightToLeft")));
			this.lbPanValue.Size = ((System.Drawing.Size)(resources.GetObject("lbPanValue.Size")));
			this.lbPanValue.TabIndex = ((int)(resources.GetObject("lbPanValue.TabIndex")));
			this.lbPanValue.Text = resources.GetString("lbPanValue.Text");
			this.lbPanValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanValue.TextAlign")));
			this.lbPanValue.Visible = ((bool)(resources.GetObject("lbPanValue.Visible")));
			// 
			// lbPanTiltScrollValue
			// 
			this.lbPanTiltScrollValue.AccessibleDescription = resources.GetString("lbPanTiltScrollValue.AccessibleDescription");
			this.lbPanTiltScrollValue.AccessibleName = resources.GetString("lbPanTiltScrollValue.AccessibleName");
			this.lbPanTiltScrollValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbPanTiltScrollValue.Anchor")));
			this.lbPanTiltScrollValue.AutoSize = ((bool)(resources.GetObject("lbPanTiltScrollValue.AutoSize")));
			this.lbPanTiltScrollValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.lbPanTiltScrollValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbPanTiltScrollValue.Dock")));
			this.lbPanTiltScrollValue.Enabled = ((bool)(resources.GetObject("lbPanTiltScrollValue.Enabled")));
			this.lbPanTiltScrollValue.Font = ((System.Drawing.Font)(resources.GetObject("lbPanTiltScrollValue.Font")));
			this.lbPanTiltScrollValue.ForeColor = System.Drawing.Color.Red;
			this.lbPanTiltScrollValue.Image = ((System.Drawing.Image)(resources.GetObject("lbPanTiltScrollValue.Image")));
			this.lbPanTiltScrollValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanTiltScrollValue.ImageAlign")));
			this.lbPanTiltScrollValue.ImageIndex = ((int)(resources.GetObject("lbPanTiltScrollValue.ImageIndex")));
			this.lbPanTiltScrollValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbPanTiltScrollValue.ImeMode")));
			this.lbPanTiltScrollValue.Location = ((System.Drawing.Point)(resources.GetObject("lbPanTiltScrollValue.Location")));
			this.lbPanTiltScrollValue.Name = "lbPanTiltScrollValue";
			this.lbPanTiltScrollValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbPanTiltScrollValue.RightToLeft")));
			this.lbPanTiltScrollValue.Size = ((System.Drawing.Size)(resources.GetObject("lbPanTiltScrollValue.Size")));
			this.lbPanTiltScrollValue.TabIndex = ((int)(resources.GetObject("lbPanTiltScrollValue.TabIndex")));
			this.lbPanTiltScrollValue.Text = resources.GetString("lbPanTiltScrollValue.Text");
			this.lbPanTiltScrollValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanTiltScrollValue.TextAlign")));
			this.lbPanTiltScrollValue.Visible = ((bool)(resources.GetObject("lbPanTiltScrollValue.Visible")));
			// 
			// lbPanTo
			// 
			this.lbPanTo.AccessibleDescription = resources.GetString("lbPanTo.AccessibleDescription");
			this.lbPanTo.AccessibleName = resources.GetString("lbPanTo.AccessibleName");
			this.lbPanTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbPanTo.Anchor")));
			this.lbPanTo.AutoSize = ((bool)(resources.GetObject("lbPanTo.AutoSize")));
			this.lbPanTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbPanTo.Dock")));
			this.lbPanTo.Enabled = ((bool)(resources.GetObject("lbPanTo.Enabled")));
			this.lbPanTo.Font = ((System.Drawing.Font)(resources.GetObject("lbPanTo.Font")));
			this.lbPanTo.Image = ((System.Drawing.Image)(resources.GetObject("lbPanTo.Image")));
			this.lbPanTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanTo.ImageAlign")));
			this.lbPanTo.ImageIndex = ((int)(resources.GetObject("lbPanTo.ImageIndex")));
			this.lbPanTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbPanTo.ImeMode")));
			this.lbPanTo.Location = ((System.Drawing.Point)(resources.GetObject("lbPanTo.Location")));
			this.lbPanTo.Name = "lbPanTo";
			this.lbPanTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbPanTo.RightToLeft")));
			this.lbPanTo.Size = ((System.Drawing.Size)(resources.GetObject("lbPanTo.Size")));
			this.lbPanTo.TabIndex = ((int)(resources.GetObject("lbPanTo.TabIndex")));
			this.lbPanTo.Text = resources.GetString("lbPanTo.Text");
			this.lbPanTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanTo.TextAlign")));
			this.lbPanTo.Visible = ((bool)(resources.GetObject("lbPanTo.Visible")));
			// 
			// lbPanFrom
			// 
			this.lbPanFrom.AccessibleDescription = resources.GetString("lbPanFrom.AccessibleDescription");
			this.lbPanFrom.AccessibleName = resources.GetString("lbPanFrom.AccessibleName");
			this.lbPanFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbPanFrom.Anchor")));
			this.lbPanFrom.AutoSize = ((bool)(resources.GetObject("lbPanFrom.AutoSize")));
			this.lbPanFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbPanFrom.Dock")));
			this.lbPanFrom.Enabled = ((bool)(resources.GetObject("lbPanFrom.Enabled")));
			this.lbPanFrom.Font = ((System.Drawing.Font)(resources.GetObject("lbPanFrom.Font")));
			this.lbPanFrom.Image = ((System.Drawing.Image)(resources.GetObject("lbPanFrom.Image")));
			this.lbPanFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanFrom.ImageAlign")));
			this.lbPanFrom.ImageIndex = ((int)(resources.GetObject("lbPanFrom.ImageIndex")));
			this.lbPanFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbPanFrom.ImeMode")));
			this.lbPanFrom.Location = ((System.Drawing.Point)(resources.GetObject("lbPanFrom.Location")));
			this.lbPanFrom.Name = "lbPanFrom";
			this.lbPanFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbPanFrom.RightToLeft")));
			this.lbPanFrom.Size = ((System.Drawing.Size)(resources.GetObject("lbPanFrom.Size")));
			this.lbPanFrom.TabIndex = ((int)(resources.GetObject("lbPanFrom.TabIndex")));
			this.lbPanFrom.Text = resources.GetString("lbPanFrom.Text");
			this.lbPanFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPanFrom.TextAlign")));
			this.lbPanFrom.Visible = ((bool)(resources.GetObject("lbPanFrom.Visible")));
			// 
			// lbTiltTo
			// 
			this.lbTiltTo.AccessibleDescription = resources.GetString("lbTiltTo.AccessibleDescription");
			this.lbTiltTo.AccessibleName = resources.GetString("lbTiltTo.AccessibleName");
			this.lbTiltTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTiltTo.Anchor")));
			this.lbTiltTo.AutoSize = ((bool)(resources.GetObject("lbTiltTo.AutoSize")));
			this.lbTiltTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTiltTo.Dock")));
			this.lbTiltTo.Enabled = ((bool)(resources.GetObject("lbTiltTo.Enabled")));
			this.lbTiltTo.Font = ((System.Drawing.Font)(resources.GetObject("lbTiltTo.Font")));
			this.lbTiltTo.Image = ((System.Drawing.Image)(resources.GetObject("lbTiltTo.Image")));
			this.lbTiltTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltTo.ImageAlign")));
			this.lbTiltTo.ImageIndex = ((int)(resources.GetObject("lbTiltTo.ImageIndex")));
			this.lbTiltTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTiltTo.ImeMode")));
			this.lbTiltTo.Location = ((System.Drawing.Point)(resources.GetObject("lbTiltTo.Location")));
			this.lbTiltTo.Name = "lbTiltTo";
			this.lbTiltTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTiltTo.RightToLeft")));
			this.lbTiltTo.Size = ((System.Drawing.Size)(resources.GetObject("lbTiltTo.Size")));
			this.lbTiltTo.TabIndex = ((int)(resources.GetObject("lbTiltTo.TabIndex")));
			this.lbTiltTo.Text = resources.GetString("lbTiltTo.Text");
			this.lbTiltTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltTo.TextAlign")));
			this.lbTiltTo.Visible = ((bool)(resources.GetObject("lbTiltTo.Visible")));
			// 
			// lbTiltValue
			// 
			this.lbTiltValue.AccessibleDescription = resources.GetString("lbTiltValue.AccessibleDescription");
			this.lbTiltValue.AccessibleName = resources.GetString("lbTiltValue.AccessibleName");
			this.lbTiltValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTiltValue.Anchor")));
			this.lbTiltValue.AutoSize = ((bool)(resources.GetObject("lbTiltValue.AutoSize")));
			this.lbTiltValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.lbTiltValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTiltValue.Dock")));
			this.lbTiltValue.Enabled = ((bool)(resources.GetObject("lbTiltValue.Enabled")));
			this.lbTiltValue.Font = ((System.Drawing.Font)(resources.GetObject("lbTiltValue.Font")));
			this.lbTiltValue.ForeColor = System.Drawing.Color.Red;
			this.lbTiltValue.Image = ((System.Drawing.Image)(resources.GetObject("lbTiltValue.Image")));
			this.lbTiltValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltValue.ImageAlign")));
			this.lbTiltValue.ImageIndex = ((int)(resources.GetObject("lbTiltValue.ImageIndex")));
			this.lbTiltValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTiltValue.ImeMode")));
			this.lbTiltValue.Location = ((System.Drawing.Point)(resources.GetObject("lbTiltValue.Location")));
			this.lbTiltValue.Name = "lbTiltValue";
			this.lbTiltValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTiltValue.RightToLeft")));
			this.lbTiltValue.Size = ((System.Drawing.Size)(resources.GetObject("lbTiltValue.Size")));
			this.lbTiltValue.TabIndex = ((int)(resources.GetObject("lbTiltValue.TabIndex")));
			this.lbTiltValue.Text = resources.GetString("lbTiltValue.Text");
			this.lbTiltValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltValue.TextAlign")));
			this.lbTiltValue.Visible = ((bool)(resources.GetObject("lbTiltValue.Visible")));
			// 
			// lbTiltFrom
			// 
			this.lbTiltFrom.AccessibleDescription = resources.GetString("lbTiltFrom.AccessibleDescription");
			this.lbTiltFrom.AccessibleName = resources.GetString("lbTiltFrom.AccessibleName");
			this.lbTiltFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTiltFrom.Anchor")));
			this.lbTiltFrom.AutoSize = ((bool)(resources.GetObject("lbTiltFrom.AutoSize")));
			this.lbTiltFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTiltFrom.Dock")));
			this.lbTiltFrom.Enabled = ((bool)(resources.GetObject("lbTiltFrom.Enabled")));
			this.lbTiltFrom.Font = ((System.Drawing.Font)(resources.GetObject("lbTiltFrom.Font")));
			this.lbTiltFrom.Image = ((System.Drawing.Image)(resources.GetObject("lbTiltFrom.Image")));
			this.lbTiltFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltFrom.ImageAlign")));
			this.lbTiltFrom.ImageIndex = ((int)(resources.GetObject("lbTiltFrom.ImageIndex")));
			this.lbTiltFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTiltFrom.ImeMode")));
			this.lbTiltFrom.Location = ((System.Drawing.Point)(resources.GetObject("lbTiltFrom.Location")));
			this.lbTiltFrom.Name = "lbTiltFrom";
			this.lbTiltFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTiltFrom.RightToLeft")));
			this.lbTiltFrom.Size = ((System.Drawing.Size)(resources.GetObject("lbTiltFrom.Size")));
			this.lbTiltFrom.TabIndex = ((int)(resources.GetObject("lbTiltFrom.TabIndex")));
			this.lbTiltFrom.Text = resources.GetString("lbTiltFrom.Text");
			this.lbTiltFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbTiltFrom.TextAlign")));
			this.lbTiltFrom.Visible = ((bool)(resources.GetObject("lbTiltFrom.Visible")));
			// 
			// bBPanLeft
			// 
			this.bBPanLeft.AccessibleDescription = resources.GetString("bBPanLeft.AccessibleDescription");
			this.bBPanLeft.AccessibleName = resources.GetString("bBPanLeft.AccessibleName");
			this.bBPanLeft.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBPanLeft.AllBitmaps")));
			this.bBPanLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBPanLeft.Anchor")));
			this.bBPanLeft.AutoRepeatMode = true;
			this.bBPanLeft.AutoScroll = ((bool)(resources.GetObject("bBPanLeft.AutoScroll")));
			this.bBPanLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBPanLeft.AutoScrollMargin")));
			this.bBPanLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBPanLeft.AutoScrollMinSize")));
			this.bBPanLeft.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBPanLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBPanLeft.BackgroundImage")));
			this.bBPanLeft.BitmapCount = 4;
			this.bBPanLeft.ButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
			this.bBPanLeft.ButtonRightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.bBPanLeft.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBPanLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBPanLeft.Dock")));
			this.bBPanLeft.Enabled = ((bool)(resources.GetObject("bBPanLeft.Enabled")));
			this.bBPanLeft.FirstTickFrequency = 500;
			this.bBPanLeft.Font = ((System.Drawing.Font)(resources.GetObject("bBPanLeft.Font")));
			this.bBPanLeft.FunctionExponent = 2;
			this.bBPanLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBPanLeft.ImeMode")));
			this.bBPanLeft.Location = ((System.Drawing.Point)(resources.GetObject("bBPanLeft.Location")));
			this.bBPanLeft.MaxScrollValue = 10;
			this.bBPanLeft.MinScrollValue = 0.1;
			this.bBPanLeft.Name = "bBPanLeft";
			this.bBPanLeft.NextTickFrequency = 250;
			this.bBPanLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBPanLeft.RightToLeft")));
			this.bBPanLeft.Size = ((System.Drawing.Size)(resources.GetObject("bBPanLeft.Size")));
			this.bBPanLeft.TabIndex = ((int)(resources.GetObject("bBPanLeft.TabIndex")));
			this.bBPanLeft.Visible = ((bool)(resources.GetObject("bBPanLeft.Visible")));
			this.bBPanLeft.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBPanLeft_ButtonScroll);
			this.bBPanLeft.ButtonScrollEnd += new System.EventHandler(this.clearPanTiltScrollValue);
			// 
			// bBTiltDown
			// 
			this.bBTiltDown.AccessibleDescription = resources.GetString("bBTiltDown.AccessibleDescription");
			this.bBTiltDown.AccessibleName = resources.GetString("bBTiltDown.AccessibleName");
			this.bBTiltDown.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBTiltDown.AllBitmaps")));
			this.bBTiltDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBTiltDown.Anchor")));
			this.bBTiltDown.AutoRepeatMode = true;
			this.bBTiltDown.AutoScroll = ((bool)(resources.GetObject("bBTiltDown.AutoScroll")));
			this.bBTiltDown.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBTiltDown.AutoScrollMargin")));
			this.bBTiltDown.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBTiltDown.AutoScrollMinSize")));
			this.bBTiltDown.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBTiltDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBTiltDown.BackgroundImage")));
			this.bBTiltDown.BitmapCount = 4;
			this.bBTiltDown.ButtonOrientation = System.Windows.Forms.Orientation.Vertical;
			this.bBTiltDown.ButtonRightToLeft = System.Windows.Forms.RightToLeft.No;
			this.bBTiltDown.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBTiltDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBTiltDown.Dock")));
			this.bBTiltDown.Enabled = ((bool)(resources.GetObject("bBTiltDown.Enabled")));
			this.bBTiltDown.FirstTickFrequency = 500;
			this.bBTiltDown.Font = ((System.Drawing.Font)(resources.GetObject("bBTiltDown.Font")));
			this.bBTiltDown.FunctionExponent = 2;
			this.bBTiltDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBTiltDown.ImeMode")));
			this.bBTiltDown.Location = ((System.Drawing.Point)(resources.GetObject("bBTiltDown.Location")));
			this.bBTiltDown.MaxScrollValue = 10;
			this.bBTiltDown.MinScrollValue = 0.1;
			this.bBTiltDown.Name = "bBTiltDown";
			this.bBTiltDown.NextTickFrequency = 250;
			this.bBTiltDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBTiltDown.RightToLeft")));
			this.bBTiltDown.Size = ((System.Drawing.Size)(resources.GetObject("bBTiltDown.Size")));
			this.bBTiltDown.TabIndex = ((int)(resources.GetObject("bBTiltDown.TabIndex")));
			this.bBTiltDown.Visible = ((bool)(resources.GetObject("bBTiltDown.Visible")));
			this.bBTiltDown.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBTiltDown_ButtonScroll);
			this.bBTiltDown.ButtonScrollEnd += new System.EventHandler(this.clearPanTiltScrollValue);
			// 
			// bBTiltUp
			// 
			this.bBTiltUp.AccessibleDescription = resources.GetString("bBTiltUp.AccessibleDescription");
			this.bBTiltUp.AccessibleName = resources.GetString("bBTiltUp.AccessibleName");
			this.bBTiltUp.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBTiltUp.AllBitmaps")));
			this.bBTiltUp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBTiltUp.Anchor")));
			this.bBTiltUp.AutoRepeatMode = true;
			this.bBTiltUp.AutoScroll = ((bool)(resources.GetObject("bBTiltUp.AutoScroll")));
			this.bBTiltUp.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBTiltUp.AutoScrollMargin")));
			this.bBTiltUp.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBTiltUp.AutoScrollMinSize")));
			this.bBTiltUp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBTiltUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBTiltUp.BackgroundImage")));
			this.bBTiltUp.BitmapCount = 4;
			this.bBTiltUp.ButtonOrientation = System.Windows.Forms.Orientation.Vertical;
			this.bBTiltUp.ButtonRightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.bBTiltUp.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBTiltUp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBTiltUp.Dock")));
			this.bBTiltUp.Enabled = ((bool)(resources.GetObject("bBTiltUp.Enabled")));
			this.bBTiltUp.FirstTickFrequency = 500;
			this.bBTiltUp.Font = ((System.Drawing.Font)(resources.GetObject("bBTiltUp.Font")));
			this.bBTiltUp.FunctionExponent = 2;
			this.bBTiltUp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBTiltUp.ImeMode")));
			this.bBTiltUp.Location = ((System.Drawing.Point)(resources.GetObject("bBTiltUp.Location")));
			this.bBTiltUp.MaxScrollValue = 10;
			this.bBTiltUp.MinScrollValue = 0.1;
			this.bBTiltUp.Name = "bBTiltUp";
			this.bBTiltUp.NextTickFrequency = 250;
			this.bBTiltUp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBTiltUp.RightToLeft")));
			this.bBTiltUp.Size = ((System.Drawing.Size)(resources.GetObject("bBTiltUp.Size")));
			this.bBTiltUp.TabIndex = ((int)(resources.GetObject("bBTiltUp.TabIndex")));
			this.bBTiltUp.Visible = ((bool)(resources.GetObject("bBTiltUp.Visible")));
			this.bBTiltUp.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBTiltUp_ButtonScroll);
			this.bBTiltUp.ButtonScrollEnd += new System.EventHandler(this.clearPanTiltScrollValue);
			// 
			// pZBackground
			// 
			this.pZBackground.AccessibleDescription = resources.GetString("pZBackground.AccessibleDescription");
			this.pZBackground.AccessibleName = resources.GetString("pZBackground.AccessibleName");
			this.pZBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pZBackground.Anchor")));
			this.pZBackground.AutoScroll = ((bool)(resources.GetObject("pZBackground.AutoScroll")));
			this.pZBackground.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pZBackground.AutoScrollMargin")));
			this.pZBackground.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pZBackground.AutoScrollMinSize")));
			this.pZBackground.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.pZBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pZBackground.BackgroundImage")));
			this.pZBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pZBackground.Controls.Add(this.pZCursor);
			this.pZBackground.Controls.Add(this.pbZPanel);
			this.pZBackground.Controls.Add(this.lbZoomValue);
			this.pZBackground.Controls.Add(this.lbZoomScrollValue);
			this.pZBackground.Controls.Add(this.lbZoomTo);
			this.pZBackground.Controls.Add(this.lbZoomFrom);
			this.pZBackground.Controls.Add(this.bBZoomIn);
			this.pZBackground.Controls.Add(this.bBZoomOut);
			this.pZBackground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pZBackground.Dock")));
			this.pZBackground.Enabled = ((bool)(resources.GetObject("pZBackground.Enabled")));
			this.pZBackground.Font = ((System.Drawing.Font)(resources.GetObject("pZBackground.Font")));
			this.pZBackground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pZBackground.ImeMode")));
			this.pZBackground.Location = ((System.Drawing.Point)(resources.GetObject("pZBackground.Location")));
			this.pZBackground.Name = "pZBackground";
			this.pZBackground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pZBackground.RightToLeft")));
			this.pZBackground.Size = ((System.Drawing.Size)(resources.GetObject("pZBackground.Size")));
			this.pZBackground.TabIndex = ((int)(resources.GetObject("pZBackground.TabIndex")));
			this.pZBackground.Text = resources.GetString("pZBackground.Text");
			this.pZBackground.Visible = ((bool)(resources.GetObject("pZBackground.Visible")));
			// 
			// pZCursor
			// 
			this.pZCursor.AccessibleDescription = resources.GetString("pZCursor.AccessibleDescription");
			this.pZCursor.AccessibleName = resources.GetString("pZCursor.AccessibleName");
			this.pZCursor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pZCursor.Anchor")));
			this.pZCursor.AutoScroll = ((bool)(resources.GetObject("pZCursor.AutoScroll")));
			this.pZCursor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pZCursor.AutoScrollMargin")));
			this.pZCursor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pZCursor.AutoScrollMinSize")));
			this.pZCursor.BackColor = System.Drawing.Color.Red;
			this.pZCursor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pZCursor.BackgroundImage")));
			this.pZCursor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pZCursor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pZCursor.Dock")));
			this.pZCursor.Enabled = ((bool)(resources.GetObject("pZCursor.Enabled")));
			this.pZCursor.Font = ((System.Drawing.Font)(resources.GetObject("pZCursor.Font")));
			this.pZCursor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pZCursor.ImeMode")));
			this.pZCursor.Location = ((System.Drawing.Point)(resources.GetObject("pZCursor.Location")));
			this.pZCursor.Name = "pZCursor";
			this.pZCursor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pZCursor.RightToLeft")));
			this.pZCursor.Size = ((System.Drawing.Size)(resources.GetObject("pZCursor.Size")));
			this.pZCursor.TabIndex = ((int)(resources.GetObject("pZCursor.TabIndex")));
			this.pZCursor.Text = resources.GetString("pZCursor.Text");
			this.pZCursor.Visible = ((bool)(resources.GetObject("pZCursor.Visible")));
			this.pZCursor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pZCursor_MouseUp);
			this.pZCursor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pZCursor_MouseMove);
			this.pZCursor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pZCursor_MouseDown);
			// 
			// pbZPanel
			// 
			this.pbZPanel.AccessibleDescription = resources.GetString("pbZPanel.AccessibleDescription");
			this.pbZPanel.AccessibleName = resources.GetString("pbZPanel.AccessibleName");
			this.pbZPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pbZPanel.Anchor")));
			this.pbZPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pbZPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbZPanel.BackgroundImage")));
			this.pbZPanel.Cursor = System.Windows.Forms.Cursors.Cross;
			this.pbZPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pbZPanel.Dock")));
			this.pbZPanel.Enabled = ((bool)(resources.GetObject("pbZPanel.Enabled")));
			this.pbZPanel.Font = ((System.Drawing.Font)(resources.GetObject("pbZPanel.Font")));
			this.pbZPanel.Image = ((System.Drawing.Image)(resources.GetObject("pbZPanel.Image")));
			this.pbZPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pbZPanel.ImeMode")));
			this.pbZPanel.Location = ((System.Drawing.Point)(resources.GetObject("pbZPanel.Location")));
			this.pbZPanel.Name = "pbZPanel";
			this.pbZPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pbZPanel.RightToLeft")));
			this.pbZPanel.Size = ((System.Drawing.Size)(resources.GetObject("pbZPanel.Size")));
			this.pbZPanel.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pbZPanel.SizeMode")));
			this.pbZPanel.TabIndex = ((int)(resources.GetObject("pbZPanel.TabIndex")));
			this.pbZPanel.TabStop = false;
			this.pbZPanel.Text = resources.GetString("pbZPanel.Text");
			this.pbZPanel.Visible = ((bool)(resources.GetObject("pbZPanel.Visible")));
			this.pbZPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbZPanel_MouseDown);
			// 
			// lbZoomValue
			// 
			this.lbZoomValue.AccessibleDescription = resources.GetString("lbZoomValue.AccessibleDescription");
			this.lbZoomValue.AccessibleName = resources.GetString("lbZoomValue.AccessibleName");
			this.lbZoomValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbZoomValue.Anchor")));
			this.lbZoomValue.AutoSize = ((bool)(resources.GetObject("lbZoomValue.AutoSize")));
			this.lbZoomValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.lbZoomValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbZoomValue.Dock")));
			this.lbZoomValue.Enabled = ((bool)(resources.GetObject("lbZoomValue.Enabled")));
			this.lbZoomValue.Font = ((System.Drawing.Font)(resources.GetObject("lbZoomValue.Font")));
			this.lbZoomValue.ForeColor = System.Drawing.Color.Red;
			this.lbZoomValue.Image = ((System.Drawing.Image)(resources.GetObject("lbZoomValue.Image")));
			this.lbZoomValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomValue.ImageAlign")));
			this.lbZoomValue.ImageIndex = ((int)(resources.GetObject("lbZoomValue.ImageIndex")));
			this.lbZoomValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbZoomValue.ImeMode")));
			this.lbZoomValue.Location = ((System.Drawing.Point)(resources.GetObject("lbZoomValue.Location")));
			this.lbZoomValue.Name = "lbZoomValue";
			this.lbZoomValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbZoomValue.RightToLeft")));
			this.lbZoomValue.Size = ((System.Drawing.Size)(resources.GetObject("lbZoomValue.Size")));
			this.lbZoomValue.TabIndex = ((int)(resources.GetObject("lbZoomValue.TabIndex")));
			this.lbZoomValue.Text = resources.GetString("lbZoomValue.Text");
			this.lbZoomValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomValue.TextAlign")));
			this.lbZoomValue.Visible = ((bool)(resources.GetObject("lbZoomValue.Visible")));
			// 
			// lbZoomScrollValue
			// 
			this.lbZoomScrollValue.AccessibleDescription = resources.GetString("lbZoomScrollValue.AccessibleDescription");
			this.lbZoomScrollValue.AccessibleName = resources.GetString("lbZoomScrollValue.AccessibleName");
			this.lbZoomScrollValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbZoomScrollValue.Anchor")));
			this.lbZoomScrollValue.AutoSize = ((bool)(resources.GetObject("lbZoomScrollValue.AutoSize")));
			this.lbZoomScrollValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.lbZoomScrollValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbZoomScrollValue.Dock")));
			this.lbZoomScrollValue.Enabled = ((bool)(resources.GetObject("lbZoomScrollValue.Enabled")));
			this.lbZoomScrollValue.Font = ((System.Drawing.Font)(resources.GetObject("lbZoomScrollValue.Font")));
			this.lbZoomScrollValue.ForeColor = System.Drawing.Color.Red;
			this.lbZoomScrollValue.Image = ((System.Drawing.Image)(resources.GetObject("lbZoomScrollValue.Image")));
			this.lbZoomScrollValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomScrollValue.ImageAlign")));
			this.lbZoomScrollValue.ImageIndex = ((int)(resources.GetObject("lbZoomScrollValue.ImageIndex")));
			this.lbZoomScrollValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbZoomScrollValue.ImeMode")));
			this.lbZoomScrollValue.Location = ((System.Drawing.Point)(resources.GetObject("lbZoomScrollValue.Location")));
			this.lbZoomScrollValue.Name = "lbZoomScrollValue";
			this.lbZoomScrollValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbZoomScrollValue.RightToLeft")));
			this.lbZoomScrollValue.Size = ((System.Drawing.Size)(resources.GetObject("lbZoomScrollValue.Size")));
			this.lbZoomScrollValue.TabIndex = ((int)(resources.GetObject("lbZoomScrollValue.TabIndex")));
			this.lbZoomScrollValue.Text = resources.GetString("lbZoomScrollValue.Text");
			this.lbZoomScrollValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomScrollValue.TextAlign")));
			this.lbZoomScrollValue.Visible = ((bool)(resources.GetObject("lbZoomScrollValue.Visible")));
			// 
			// lbZoomTo
			// 
			this.lbZoomTo.AccessibleDescription = resources.GetString("lbZoomTo.AccessibleDescription");
			this.lbZoomTo.AccessibleName = resources.GetString("lbZoomTo.AccessibleName");
			this.lbZoomTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbZoomTo.Anchor")));
			this.lbZoomTo.AutoSize = ((bool)(resources.GetObject("lbZoomTo.AutoSize")));
			this.lbZoomTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbZoomTo.Dock")));
			this.lbZoomTo.Enabled = ((bool)(resources.GetObject("lbZoomTo.Enabled")));
			this.lbZoomTo.Font = ((System.Drawing.Font)(resources.GetObject("lbZoomTo.Font")));
			this.lbZoomTo.Image = ((System.Drawing.Image)(resources.GetObject("lbZoomTo.Image")));
			this.lbZoomTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomTo.ImageAlign")));
			this.lbZoomTo.ImageIndex = ((int)(resources.GetObject("lbZoomTo.ImageIndex")));
			this.lbZoomTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbZoomTo.ImeMode")));
			this.lbZoomTo.Location = ((System.Drawing.Point)(resources.GetObject("lbZoomTo.Location")));
			this.lbZoomTo.Name = "lbZoomTo";
			this.lbZoomTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbZoomTo.RightToLeft")));
			this.lbZoomTo.Size = ((System.Drawing.Size)(resources.GetObject("lbZoomTo.Size")));
			this.lbZoomTo.TabIndex = ((int)(resources.GetObject("lbZoomTo.TabIndex")));
			this.lbZoomTo.Text = resources.GetString("lbZoomTo.Text");
			this.lbZoomTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomTo.TextAlign")));
			this.lbZoomTo.Visible = ((bool)(resources.GetObject("lbZoomTo.Visible")));
			// 
			// lbZoomFrom
			// 
			this.lbZoomFrom.AccessibleDescription = resources.GetString("lbZoomFrom.AccessibleDescription");
			this.lbZoomFrom.AccessibleName = resources.GetString("lbZoomFrom.AccessibleName");
			this.lbZoomFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbZoomFrom.Anchor")));
			this.lbZoomFrom.AutoSize = ((bool)(resources.GetObject("lbZoomFrom.AutoSize")));
			this.lbZoomFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbZoomFrom.Dock")));
			this.lbZoomFrom.Enabled = ((bool)(resources.GetObject("lbZoomFrom.Enabled")));
			this.lbZoomFrom.Font = ((System.Drawing.Font)(resources.GetObject("lbZoomFrom.Font")));
			this.lbZoomFrom.Image = ((System.Drawing.Image)(resources.GetObject("lbZoomFrom.Image")));
			this.lbZoomFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomFrom.ImageAlign")));
			this.lbZoomFrom.ImageIndex = ((int)(resources.GetObject("lbZoomFrom.ImageIndex")));
			this.lbZoomFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbZoomFrom.ImeMode")));
			this.lbZoomFrom.Location = ((System.Drawing.Point)(resources.GetObject("lbZoomFrom.Location")));
			this.lbZoomFrom.Name = "lbZoomFrom";
			this.lbZoomFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbZoomFrom.RightToLeft")));
			this.lbZoomFrom.Size = ((System.Drawing.Size)(resources.GetObject("lbZoomFrom.Size")));
			this.lbZoomFrom.TabIndex = ((int)(resources.GetObject("lbZoomFrom.TabIndex")));
			this.lbZoomFrom.Text = resources.GetString("lbZoomFrom.Text");
			this.lbZoomFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbZoomFrom.TextAlign")));
			this.lbZoomFrom.Visible = ((bool)(resources.GetObject("lbZoomFrom.Visible")));
			// 
			// bBZoomIn
			// 
			this.bBZoomIn.AccessibleDescription = resources.GetString("bBZoomIn.AccessibleDescription");
			this.bBZoomIn.AccessibleName = resources.GetString("bBZoomIn.AccessibleName");
			this.bBZoomIn.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBZoomIn.AllBitmaps")));
			this.bBZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBZoomIn.Anchor")));
			this.bBZoomIn.AutoRepeatMode = true;
			this.bBZoomIn.AutoScroll = ((bool)(resources.GetObject("bBZoomIn.AutoScroll")));
			this.bBZoomIn.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBZoomIn.AutoScrollMargin")));
			this.bBZoomIn.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBZoomIn.AutoScrollMinSize")));
			this.bBZoomIn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBZoomIn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBZoomIn.BackgroundImage")));
			this.bBZoomIn.BitmapCount = 4;
			this.bBZoomIn.ButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
			this.bBZoomIn.ButtonRightToLeft = System.Windows.Forms.RightToLeft.No;
			this.bBZoomIn.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBZoomIn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBZoomIn.Dock")));
			this.bBZoomIn.Enabled = ((bool)(resources.GetObject("bBZoomIn.Enabled")));
			this.bBZoomIn.FirstTickFrequency = 500;
			this.bBZoomIn.Font = ((System.Drawing.Font)(resources.GetObject("bBZoomIn.Font")));
			this.bBZoomIn.FunctionExponent = 1;
			this.bBZoomIn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBZoomIn.ImeMode")));
			this.bBZoomIn.Location = ((System.Drawing.Point)(resources.GetObject("bBZoomIn.Location")));
			this.bBZoomIn.MaxScrollValue = 4;
			this.bBZoomIn.MinScrollValue = 0.5;
			this.bBZoomIn.Name = "bBZoomIn";
			this.bBZoomIn.NextTickFrequency = 250;
			this.bBZoomIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBZoomIn.RightToLeft")));
			this.bBZoomIn.Size = ((System.Drawing.Size)(resources.GetObject("bBZoomIn.Size")));
			this.bBZoomIn.TabIndex = ((int)(resources.GetObject("bBZoomIn.TabIndex")));
			this.bBZoomIn.Visible = ((bool)(resources.GetObject("bBZoomIn.Visible")));
			this.bBZoomIn.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBZoomIn_ButtonScroll);
			this.bBZoomIn.ButtonScrollEnd += new System.EventHandler(this.clearZoomScrollValue);
			// 
			// bBZoomOut
			// 
			this.bBZoomOut.AccessibleDescription = resources.GetString("bBZoomOut.AccessibleDescription");
			this.bBZoomOut.AccessibleName = resources.GetString("bBZoomOut.AccessibleName");
			this.bBZoomOut.AllBitmaps = ((System.Drawing.Bitmap)(resources.GetObject("bBZoomOut.AllBitmaps")));
			this.bBZoomOut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bBZoomOut.Anchor")));
			this.bBZoomOut.AutoRepeatMode = true;
			this.bBZoomOut.AutoScroll = ((bool)(resources.GetObject("bBZoomOut.AutoScroll")));
			this.bBZoomOut.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bBZoomOut.AutoScrollMargin")));
			this.bBZoomOut.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bBZoomOut.AutoScrollMinSize")));
			this.bBZoomOut.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(117)), ((System.Byte)(117)), ((System.Byte)(117)));
			this.bBZoomOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bBZoomOut.BackgroundImage")));
			this.bBZoomOut.BitmapCount = 4;
			this.bBZoomOut.ButtonOrientation = System.Windows.Forms.Orientation.Horizontal;
			this.bBZoomOut.ButtonRightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.bBZoomOut.Cursor = System.Windows.Forms.Cursors.Default;
			this.bBZoomOut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bBZoomOut.Dock")));
			this.bBZoomOut.Enabled = ((bool)(resources.GetObject("bBZoomOut.Enabled")));
			this.bBZoomOut.FirstTickFrequency = 500;
			this.bBZoomOut.Font = ((System.Drawing.Font)(resources.GetObject("bBZoomOut.Font")));
			this.bBZoomOut.FunctionExponent = 1;
			this.bBZoomOut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bBZoomOut.ImeMode")));
			this.bBZoomOut.Location = ((System.Drawing.Point)(resources.GetObject("bBZoomOut.Location")));
			this.bBZoomOut.MaxScrollValue = 4;
			this.bBZoomOut.MinScrollValue = 0.5;
			this.bBZoomOut.Name = "bBZoomOut";
			this.bBZoomOut.NextTickFrequency = 250;
			this.bBZoomOut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bBZoomOut.RightToLeft")));
			this.bBZoomOut.Size = ((System.Drawing.Size)(resources.GetObject("bBZoomOut.Size")));
			this.bBZoomOut.TabIndex = ((int)(resources.GetObject("bBZoomOut.TabIndex")));
			this.bBZoomOut.Visible = ((bool)(resources.GetObject("bBZoomOut.Visible")));
			this.bBZoomOut.ButtonScroll += new SolneDor.IVS.PTZ.BitmapButton.ButtonScrollEventHandler(this.bBZoomOut_ButtonScroll);
			this.bBZoomOut.ButtonScrollEnd += new System.EventHandler(this.clearZoomScrollValue);
			// 
			// AbsolutePTZControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pPTBackground);
			this.Controls.Add(this.pZBackground);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AbsolutePTZControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Resize += new System.EventHandler(this.AbsolutePTZControl_Resize);
			this.pPTBackground.ResumeLayout(false);
			this.pZBackground.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Internal to Control

		#region Public events
		#region PanTilt-ButtonScroll-Event
		/// <summary>
		/// Auto-repeat handler: steps pan down by the button's scroll value and clamps at
		/// MinPanValue.
		/// </summary>
		private void bBPanLeft_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fPanValue = this.PanValue - e.scrollValue;
			if (fPanValue < this.MinPanValue)
			{
				fPanValue = this.MinPanValue;
			}
			// The step is shown even when the value is already at its limit and does not change.
			this.lbPanTiltScrollValue.Text = e.scrollValue.ToString("0.00");

			// The event is raised only when the value changes, so holding the button at the limit
			// sends no repeated events.
			if (fPanValue != this.PanValue)
			{
				this.PanValue = fPanValue;
				OnPanTiltScroll(new PanTiltScrollEventArgs(this.PanValue, this.TiltValue));
			}
		}

		/// <summary>
		/// Mirrors the pan-left handler in the upward direction. For example, pan 175 with a step
		/// of 10 gives 185, clamped to 180; the label shows 10.00 and the event carries 180. The
		/// next tick leaves the value at 180, so no event is raised.
		/// </summary>
		private void bBPanRight_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fPanValue = this.PanValue + e.scrollValue;
			if (fPanValue > this.MaxPanValue)
			{
				fPanValue = this.MaxPanValue;
			}
			this.lbPanTiltScrollValue.Text = e.scrollValue.ToString("0.00");

			if (fPanValue != this.PanValue)
			{
				this.PanValue = fPanValue;
				OnPanTiltScroll(new PanTiltScrollEventArgs(this.PanValue, this.TiltValue));
			}
		}

		/// <summary>
		/// Lowering tilt moves the cursor down, because the tilt setter inverts the Y axis.
		/// </summary>
		private void bBTiltDown_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fTiltValue = this.TiltValue - e.scrollValue;
			if (fTiltValue < this.MinTiltValue)
			{
				fTiltValue = this.MinTiltValue;
			}
			this.lbPanTiltScrollValue.Text = e.scrollValue.ToString("0.00");

			if (fTiltValue != this.TiltValue)
			{
				this.TiltValue = fTiltValue;
				OnPanTiltScroll(new PanTiltScrollEventArgs(this.PanValue, this.TiltValue));
			}
		}

		private void bBTiltUp_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fTiltValue = this.TiltValue + e.scrollValue;
			if (fTiltValue > this.MaxTiltValue)
			{
				fTiltValue = this.MaxTiltValue;
			}
			this.lbPanTiltScrollValue.Text = e.scrollValue.ToString("0.00");

			if (fTiltValue != this.TiltValue)
			{
				this.TiltValue = fTiltValue;
				OnPanTiltScroll(new PanTiltScrollEventArgs(this.PanValue, this.TiltValue));
			}
		}

		/// <summary>
		/// Derived classes can override this to act before or instead of subscribers; the base
		/// version does nothing when no handler is attached.
		/// </summary>
		protected virtual void OnPanTiltScroll(PanTiltScrollEventArgs e)
		{
			// The null check is needed because invoking a delegate with no handlers would throw.
			if (panTiltScroll != null)
				panTiltScroll(this, e);
		}
		#endregion
		
		#region Zoom-ButtonScroll-Event

		/// <summary>
		/// Zoom steps use their own label and event, and are clamped at MinZoomValue the same way
		/// pan and tilt are clamped.
		/// </summary>
		private void bBZoomOut_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fZoomValue = this.ZoomValue - e.scrollValue;
			if (fZoomValue < this.MinZoomValue)
			{
				fZoomValue = this.MinZoomValue;
			}
			this.lbZoomScrollValue.Text = e.scrollValue.ToString("0.00");

			if (fZoomValue != this.ZoomValue)
			{
				this.ZoomValue = fZoomValue;
				OnZoomScroll(new ZoomScrollEventArgs(this.ZoomValue));
			}
		}

		private void bBZoomIn_ButtonScroll(object sender, ButtonScrollEventArgs e)
		{
			double fZoomValue = this.ZoomValue + e.scrollValue;
			if (fZoomValue > this.MaxZoomValue)
			{
				fZoomValue = this.MaxZoomValue;
			}
			this.lbZoomScrollValue.Text = e.scrollValue.ToString("0.00");

			if (fZoomValue != this.ZoomValue)
			{
				this.ZoomValue = fZoomValue;
				OnZoomScroll(new ZoomScrollEventArgs(this.ZoomValue));
			}
		}

		protected virtual void OnZoomScroll(ZoomScrollEventArgs e)
		{
			if (zoomScroll != null)
				zoomScroll(this, e);
		}
		#endregion
		#endregion

		#region Pan-Tilt-Slider-MouseEvents
		private void pZCursor_MouseDown(object sender, MouseEventArgs e)
		{
			// Offset between the grab point and the cursor centre, kept so that dragging does not
			// make the cursor jump to centre on the mouse.
			this.deltaZ = this.pZCursor.ClientSize.Width / 2 - e.X;
			// The 3D border marks the grabbed state until MouseUp restores the single border.
			pZCursor.BorderStyle = BorderStyle.Fixed3D;
			this.bZCursorMouseDown = true;
		}

		private void pZCursor_MouseUp(object sender, MouseEventArgs e)
		{
			this.deltaZ = 0;
			pZCursor.BorderStyle = BorderStyle.FixedSingle;
			this.bZCursorMouseDown = false;
		}

		private void pZCursor_MouseMove(object sender, MouseEventArgs e)
		{
			// Pointer movement with no button pressed on the cursor is ignored. The position comes
			// from the screen pointer converted to panel coordinates, because e.X is relative to
			// the cursor itself, which moves while it is dragged.
			if (!this.bZCursorMouseDown) return;

			//Cursor-Position relativ zum Panel berechnen
			System.Drawing.Point pCursorPosOnControl = pbZPanel.PointToClient(Control.MousePosition);

			//Sliderposition zurückrechnen inkl. Korrekturfaktor
			pbZPanel_MouseDown(this, 
				new MouseEventArgs(e.Button, e.Clicks, pCursorPosOnControl.X + deltaZ, pCursorPosOnControl.Y, e.Delta));
		}

		/// <summary>
		/// Inverse of the ZoomValue setter; it also serves as the drag target. For example, on a
		/// 200 px bar with a range of 0..100: grabbing a 10 px cursor at its x 3 gives deltaZ 2, a
		/// pointer at panel x 48 becomes x 50, and the zoom becomes 25.
		/// </summary>
		private void pbZPanel_MouseDown(object sender, MouseEventArgs e)
		{
			double fZRate = (double)e.X / (double)pbZPanel.Width;
			double fZValue = this.MinZoomValue	+ fZRate * (this.MaxZoomValue - this.MinZoomValue);
			if (fZValue < this.MinZoomValue) 
				fZValue = this.MinZoomValue;
			if (fZValue > this.MaxZoomValue) 
				fZValue = this.MaxZoomValue;

			// An unchanged value raises no event, so a drag that stays still or is pinned at a
			// limit does not flood subscribers.
			if (fZValue != this.ZoomValue)
			{
				this.ZoomValue = fZValue;
				OnZoomScroll(new ZoomScrollEventArgs(this.ZoomValue));
			}
		}

		/// <summary>
		/// Same grab offset as for zoom, but on both axes, so the cursor keeps its position
		/// relative to the pointer in X and Y.
		/// </summary>
		private void pPTCursor_MouseDown(object sender, MouseEventArgs e)
		{
			this.deltaX = this.pPTCursor.ClientSize.Width / 2 - e.X;
			this.deltaY = this.pPTCursor.ClientSize.Height / 2 - e.Y;
			this.pPTCursor.BorderStyle = BorderStyle.Fixed3D;
			this.bPTCursorMouseDown = true;
		}

		private void pPTCursor_MouseUp(object sender, MouseEventArgs e)
		{
			this.deltaX = 0;
			this.deltaY = 0;
			pPTCursor.BorderStyle = BorderStyle.FixedSingle;
			this.bPTCursorMouseDown = false;
		}

		private void pPTCursor_MouseMove(object sender, MouseEventArgs e)
		{
			if (!this.bPTCursorMouseDown) return;

			//Cursor-Position relativ zum Panel berechnen
			System.Drawing.Point pCursorPosOnControl = pbPTPanel.PointToClient(Control.MousePosition);

			//Sliderposition zurückrechnen inkl. Korrekturfaktor
			pbPTPanel_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, pCursorPosOnControl.X + deltaX, pCursorPosOnControl.Y + deltaY, e.Delta));
		}

		/// <summary>
		/// Example: on a 360x100 panel with pan -180..180 and tilt -25..25, a click at (270, 30)
		/// gives pan rate 0.75, so pan is 90, and tilt rate 0.7, so tilt is -25 + 35 = 10.
		/// </summary>
		private void pbPTPanel_MouseDown(object sender, MouseEventArgs e)
		{
			//PAN ermitteln
			double fPanRate = (double)e.X / (double)pbPTPanel.Width;
			// Clicks outside the panel, or drags past it, give a rate outside 0..1; the clamps
			// below keep the value in range.
			double fPanValue = this.MinPanValue + fPanRate * (this.MaxPanValue - this.MinPanValue);
			if (fPanValue < this.MinPanValue) 
				fPanValue = this.MinPanValue;
			if (fPanValue > this.MaxPanValue)
				fPanValue = this.MaxPanValue;

			//TILT ermitteln
			double fTiltRate = 1 - ((double)e.Y / (double)pbPTPanel.Height);
			double fTiltValue = this.MinTiltValue + fTiltRate * (this.MaxTiltValue - this.MinTiltValue);
			if (fTiltValue < this.MinTiltValue)
				fTiltValue = this.MinTiltValue;
			if (fTiltValue > this.MaxTiltValue)
				fTiltValue = this.MaxTiltValue;
			
			bool bScroll = false;
			// Layout is suspended on the control, the panel and the cursor while both setters move
			// the cursor, and resumed in reverse order afterwards.
			this.SuspendLayout();
			this.pbPTPanel.SuspendLayout();
			this.pPTCursor.SuspendLayout();

			// The event fires once for a combined pan and tilt change, and only when at least one
			// value actually changed.
			if (fPanValue != this.PanValue)
			{
				this.PanValue = fPanValue;
				bScroll = true;
			}
			if (fTiltValue != this.TiltValue)
			{
				this.TiltValue = fTiltValue;
				bScroll = true;
			}
			
			this.pPTCursor.ResumeLayout();
			this.pbPTPanel.ResumeLayout();
			this.ResumeLayout();

			// The event is raised after layout resumes, with both values already stored and their
			// labels updated.
			if (bScroll)
			{
				OnPanTiltScroll(new PanTiltScrollEventArgs(this.PanValue, this.TiltValue));
			}
		}

		/// <summary>
		/// Runs at the end of a button scroll, so the step display shows only while a button is
		/// held.
		/// </summary>
		private void clearZoomScrollValue(object sender, EventArgs e)
		{
			this.lbZoomScrollValue.Text = "";
		}

		/// <summary>
		/// Hooked to ButtonScrollEnd of all four pan/tilt buttons.
		/// </summary>
		private void clearPanTiltScrollValue(object sender, EventArgs e)
		{
			this.lbPanTiltScrollValue.Text = "";
		}

		#endregion

		#region Resize

		/// <summary>
		/// Also called from every Min/Max setter. It relies on the border values from myInitialize,
		/// so the Min/Max setters must run only after them.
		/// </summary>
		private void AbsolutePTZControl_Resize(object sender, EventArgs e)
		{
			// Example, continuing the gaps from myInitialize: a background 300 px wide gives iSize
			// = (300 - 40) / 2 = 130, so the left button is at 8 and 130 wide, and the right
			// button is at 8 + 130 + 24 = 162.
			this.SuspendLayout();

			//PAN-ButtonSize anpassen
			int iSize = (pPTBackground.Width - (this.panLeftBorder + this.panRightBorder + this.panMiddleBorder)) / 2;
			// Keeps every size at least 1 px when the background is smaller than the sum of the
			// gaps.
			if (iSize <= 0) iSize = 1;
			
			this.bBPanLeft.Left = this.panLeftBorder;
			this.bBPanLeft.Width = iSize;
			this.bBPanRight.Width = iSize;
			this.bBPanRight.Left = this.panLeftBorder + iSize + this.panMiddleBorder;

			//Tilt-ButtonSize anpassen
			iSize = (pPTBackground.Height - (this.tiltUpBorder + this.tiltDownBorder + this.tiltMiddleBorder)) / 2;
			if (iSize <= 0) iSize = 1;
			
			this.bBTiltUp.Top = this.tiltUpBorder;
			this.bBTiltUp.Height = iSize;
			this.bBTiltDown.Height = iSize;
			this.bBTiltDown.Top = this.tiltUpBorder + iSize + this.tiltMiddleBorder;

			//Zoom-ButtonSize anpassen
			iSize = (pZBackground.Width - (this.zoomLeftBorder + this.zoomRightBorder + this.zoomMiddleBorder)) / 2;
			if (iSize <= 0) iSize = 1;
			
			this.bBZoomOut.Left = this.zoomLeftBorder;
			this.bBZoomOut.Width = iSize;
			this.bBZoomIn.Width = iSize;
			this.bBZoomIn.Left = this.zoomLeftBorder + iSize + this.zoomMiddleBorder;
			
			//Cursor restaurieren - rechnet sich deren Werte aus der vorhandenen Panel-Größe aus
			this.PanValue = this.panValue;
			this.TiltValue = this.tiltValue;
			this.ZoomValue = this.zoomValue;

			//Fadenkreuz für PAN-TILT restaurieren
			vertikalZeroResize();
			// The zero lines depend only on the ranges and the panel size, so they are rebuilt
			// here and not in the value setters.
			horizontalZeroResize();

			// Passing false skips an immediate layout pass; the buttons and cursors were already
			// placed directly above.
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Pan-Tilt-Fadenkreuz
		/// <summary>
		/// The zero lines are drawn first, so the crosshair is painted over them where they cross.
		/// </summary>
		private void pbPTPanel_Paint(object sender, PaintEventArgs e)
		{
			// Both pens are created on every paint and disposed right after their lines are drawn.
			Pen crossLinePen = null;
			Pen zeroLinePen = null;

			//Nullinie
			zeroLinePen = new Pen(System.Drawing.Color.White, (float) 0.5);
			zeroLinePen.DashStyle = DashStyle.Dash;
			e.Graphics.DrawPath(zeroLinePen, vertikalZeroLine);
			e.Graphics.DrawPath(zeroLinePen, horizontalZeroLine);
			zeroLinePen.Dispose();
			
			//Fadenkreuz
			crossLinePen = new Pen(System.Drawing.Color.Black);
			crossLinePen.DashStyle = DashStyle.Dash;
			e.Graphics.DrawPath(crossLinePen, xCrossLine);
			e.Graphics.DrawPath(crossLinePen, yCrossLine);
			crossLinePen.Dispose();
		}

		/// <summary>
		/// Takes X from the cursor's current Left rather than from the value, so it must run after
		/// pPTCursor.Left is set, as the PanValue setter does.
		/// </summary>
		private void panCrossResize()
		{
			yCrossLine.Reset();
			
			// Example: a cursor 11 px wide placed for x 270 has Left = panel Left - 5 + 270, so
			// posX comes back as 270, because Width/2 cancels.
			int posX = this.pPTCursor.Left + this.pPTCursor.Width / 2 - this.pbPTPanel.Left;
			// A value at the maximum maps to x == Width, which would not be drawn; clamp to the
			// last pixel column.
			if (posX >= this.pbPTPanel.Width) posX = this.pbPTPanel.Width - 1;
			yCrossLine.AddLine(posX, 0, posX, this.pbPTPanel.Height);

			this.pbPTPanel.Invalidate();
		}
		
		/// <summary>
		/// Takes Y from the cursor's current Top, so it must run after the TiltValue setter has
		/// moved the cursor.
		/// </summary>
		private void tiltCrossResize()
		{
			xCrossLine.Reset();

			int posY = this.pPTCursor.Top + this.pPTCursor.Height / 2 - this.pbPTPanel.Top;
			// A value at the maximum tilt maps to y == Height; clamp to the last visible row.
			if (posY >=  this.pbPTPanel.Height) posY = this.pbPTPanel.Height - 1;
			xCrossLine.AddLine(0, posY, this.pbPTPanel.Width, posY);
			
			this.pbPTPanel.Invalidate();
		}

		/// <summary>
		/// Rebuilds both crosshair lines; each call invalidates the panel once.
		/// </summary>
		private void panTiltCrossResize()
		{
			panCrossResize();
			tiltCrossResize();
		}

		private void vertikalZeroResize()
		{
			// Any exception raised while rebuilding is logged with the range and panel width and
			// is not rethrown; if it comes after Reset, the zero line stays empty until the next
			// successful call.
			try
			{
				vertikalZeroLine.Reset();
				
				// The zero line sits at -min/(max-min) of the width, which is the zero position
				// while min <= 0 <= max; with the defaults -180..180 and a 360
				// px panel, posX = 180/360*360 = 180.
				int posX = (int) ((-this.minPanValue / (this.maxPanValue - this.minPanValue)) * this.pbPTPanel.Width);
				// A line at x == Width falls outside the panel's client area, so it is pulled back
				// one pixel to stay visible.
				if (posX >= this.pbPTPanel.Width) posX = this.pbPTPanel.Width - 1;
				vertikalZeroLine.AddLine(posX, 0, posX, this.pbPTPanel.Height);

				this.pbPTPanel.Invalidate();
			}
			catch (Exception ex)
			{
				string message = String.Format("max = {0}, min = {1}, pbPTPanel.Width = {2}", this.maxPanValue, this.minPanValue, this.pbPTPanel.Width);
				log.Warn("[AbsolutePTZControl.vertikalZeroResize] " + message, ex);
			}
		}

		private void horizontalZeroResize()
		{
			try
			{
				// Reset empties the old line first, so only one horizontal zero line is ever
				// drawn.
				horizontalZeroLine.Reset();
				
				// Y grows downward, so |max|/(max-min) of the height puts zero below the top edge;
				// with the defaults -25..25 and a 100 px panel, posY = 25/50*100 = 50.
				int posY = (int) ((Math.Abs(this.maxTiltValue) / (this.maxTiltValue - this.minTiltValue)) * this.pbPTPanel.Height);
				if (posY >= this.pbPTPanel.Height) posY = this.pbPTPanel.Height - 1;
				horizontalZeroLine.AddLine(0, posY, this.pbPTPanel.Width, posY);

				this.pbPTPanel.Invalidate();
			}
			catch (Exception ex)
			{
				string message = String.Format("max = {0}, min = {1}, pbPTPanel.Height = {2}", this.maxTiltValue, this.minTiltValue, this.pbPTPanel.Height);
				log.Warn("[AbsolutePTZControl.horizontalZeroResize] " + message, ex);
			}
		}

		/// <summary>
		/// Rebuilds both zero lines; Resize calls the two methods directly instead.
		/// </summary>
		private void xyZeroResize()
		{
			vertikalZeroResize();
			horizontalZeroResize();
		}
		#endregion Pan-Tilt-Fadenkreuz

		#endregion Internal to Control
	}
}
