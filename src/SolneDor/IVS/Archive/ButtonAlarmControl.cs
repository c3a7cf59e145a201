/*
 * Shows a row of four playback buttons (fast backwards, pause, play, fast forward) and raises the
 * matching public event when one is clicked. Each click marks the clicked button pushed and
 * releases the others. The event is raised only when the clicked button differs from the
 * previously clicked one, which is tracked in _lastSender. SetPlayState pushes a button by index
 * without raising any event.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Archive
{
	[ToolboxItem(false)]
	public class ButtonAlarmControl : System.Windows.Forms.UserControl
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const String _class = "ButtonArchiveControl";
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private Crownwood.DotNetMagic.Controls.ButtonWithStyle[] _cmds;
		public Object _lastSender;
		public EventHandler FastBackwards;
		public EventHandler Pause;
		public EventHandler Play;
		public EventHandler FastForwards;

		protected virtual String getName()
		{
			return _class;
		}


		public ButtonAlarmControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// MyInitializeComponent takes its button images from imageList1, so it has to run
			// after InitializeComponent.
			MyInitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonAlarmControl));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			// 
			// ButtonAlarmControl
			// 
			this.Name = "ButtonAlarmControl";

			this.ResumeLayout(false);

		}
		/// <summary>
		/// Creates the buttons at x = 0, 26, 52 and 78 and stores them in _cmds as indices 0 to 3,
		/// which is the order SetPlayState relies on. The fast backwards image is a mirrored clone
		/// of the image that fast forward uses.
		/// </summary>
		private void MyInitializeComponent()
		{
			_cmds = new Crownwood.DotNetMagic.Controls.ButtonWithStyle[4];
			ImageList images = imageList1;

			System.Drawing.Size size = new System.Drawing.Size(24, 24);
			int x = 0;

			Crownwood.DotNetMagic.Controls.ButtonWithStyle button1 = new Crownwood.DotNetMagic.Controls.ButtonWithStyle();
			button1.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
			button1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			button1.AlwaysDrawBorder = true;
			button1.Size = size;
			button1.Location = new System.Drawing.Point(x, 1);
			button1.Text = "";
			button1.Image = Utils.ImageProcessing.FlipX((System.Drawing.Image)(images.Images[5].Clone()));
			button1.Click += new System.EventHandler(this.OnFastBackwardsClick);
			button1.Pushed = false;
			toolTip1.SetToolTip(button1, Constants.GetString("Tooltip.ButtonFastBackward"));
			_cmds[0] = button1;
			this.Controls.Add(button1);
			x = x + 26;

			Crownwood.DotNetMagic.Controls.ButtonWithStyle button2 = new Crownwood.DotNetMagic.Controls.ButtonWithStyle();
			button2.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
			button2.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			button2.AlwaysDrawBorder = true;
			button2.Size = size;
			button2.Location = new System.Drawing.Point(x, 1);
			button2.Text = "";
			button2.Image = images.Images[2];
			button2.Click += new System.EventHandler(this.OnPauseClick);
			button2.Pushed = false;
			toolTip1.SetToolTip(button2, Constants.GetString("Tooltip.ButtonPause"));
			_cmds[1] = button2;
			this.Controls.Add(button2);
			x = x + 26;

			Crownwood.DotNetMagic.Controls.ButtonWithStyle button3 = new Crownwood.DotNetMagic.Controls.ButtonWithStyle();
			button3.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
			button3.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			button3.AlwaysDrawBorder = true;
			button3.Size = size;
			button3.Location = new System.Drawing.Point(x, 1);
			button3.Text = "";
			button3.Image = images.Images[4];
			button3.Click += new System.EventHandler(this.OnPlayClick);
			button3.Pushed = false;
			toolTip1.SetToolTip(button3, Constants.GetString("Tooltip.ButtonPlayForward"));
			_cmds[2] = button3;
			this.Controls.Add(button3);
			x = x + 26;

			Crownwood.DotNetMagic.Controls.ButtonWithStyle button4 = new Crownwood.DotNetMagic.Controls.ButtonWithStyle();
			button4.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
			button4.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			button4.AlwaysDrawBorder = true;
			button4.Size = size;
			button4.Location = new System.Drawing.Point(x, 1);
			button4.Text = "";
			button4.Image = images.Images[5];
			button4.Click += new System.EventHandler(this.OnFastForwardClick);
			button4.Pushed = false;
			toolTip1.SetToolTip(button4, Constants.GetString("Tooltip.ButtonPlayForward"));
			_cmds[3] = button4;
			this.Controls.Add(button4);
			x = x + 26;
		}

		/// <summary>
		/// A sender that is not in _cmds leaves every button released.
		/// </summary>
		protected void updateState(Object sender)
		{
			foreach (Crownwood.DotNetMagic.Controls.ButtonWithStyle b in _cmds)
			{
				if (b == sender)
				{
					b.Pushed = true;
				}
				else
				{
					b.Pushed = false;
				}
			}
		}

		internal void SetPlayState(Int32 i)
		{
			_log.Debug("[ButtonArchiveControl.SetPlayState] " + i);
			// Only indices 0 to 3 exist in _cmds; any other value is logged and ignored.
			if (i < 0 || i > 3)
			{
				_log.Error("[ButtonArchiveControl.SetPlayState] Bad Index");
				return;
			}
			// _lastSender is left unchanged here, so a later click on this same button still
			// raises its event.
			updateState(_cmds[i]);
		}
		#region Event-Routines
		protected void OnFastBackwardsClick(Object sender, EventArgs e)
		{
			updateState(sender);
			// Clicking the same button again keeps it pushed but raises nothing.
			if (_lastSender == sender)
			{
				return;
			}
			_lastSender = sender;
			if (FastBackwards != null)
			{
				FastBackwards(sender, e);
			}
		}

		protected void OnPauseClick(Object sender, EventArgs e)
		{
			updateState(sender);
			if (_lastSender == sender)
			{
				return;
			}
			_lastSender = sender;
			if (Pause != null)
			{
				Pause(sender, e);
			}

		}

		protected void OnPlayClick(Object sender, EventArgs e)
		{
			updateState(sender);
			if (_lastSender == sender)
			{
				return;
			}
			_lastSender = sender;

			if (Play != null)
			{
				Play(sender, e);
			}
		}

		protected void OnFastForwardClick(Object sender, EventArgs e)
		{
			updateState(sender);
			if (_lastSender == sender)
			{
				return;
			}
			_lastSender = sender;
			if (FastForwards != null)
			{
				FastForwards(sender, e);
			}

		}
		#endregion
	}
}
