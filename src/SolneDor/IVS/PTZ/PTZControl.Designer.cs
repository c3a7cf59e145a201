using System;

namespace SolneDor.IVS.PTZ
{
	partial class PTZControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (_ptzManager != null)
			{
				_ptzManager.ActiveCameraChanged -=
					new EventHandler(activeCameraChanged);
				_ptzManager.AuthDataChanged -= new EventHandler(authDataChanged);
				_ptzManager.ActiveCameraPresetsChanged -=
					new EventHandler(activeCameraPresetsChanged);
				_ptzManager.ActiveCameraAbsolutePTZChanged -=
					new EventHandler(activeCameraAbsolutePTZChanged);
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PTZControl));
            this.panelPTZ = new System.Windows.Forms.Panel();
            this.myRelativePTZControl = new SolneDor.IVS.PTZ.RelativePTZControl();
            this.myAbsolutePTZControl = new SolneDor.IVS.PTZ.AbsolutePTZControl();
            this.myFunctionButtonControl = new SolneDor.IVS.PTZ.FunctionButtonControl();
            this.myPresetControl = new SolneDor.IVS.PTZ.PresetControl();
            this.splitterPTZ = new System.Windows.Forms.Splitter();
            this.relativePTZTimer = new System.Windows.Forms.Timer(this.components);
            this.ptzLockTimer = new System.Windows.Forms.Timer(this.components);
            this.panelPTZ.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPTZ
            // 
            resources.ApplyResources(this.panelPTZ, "panelPTZ");
            this.panelPTZ.Controls.Add(this.myRelativePTZControl);
            this.panelPTZ.Controls.Add(this.myAbsolutePTZControl);
            this.panelPTZ.Controls.Add(this.myFunctionButtonControl);
            this.panelPTZ.Name = "panelPTZ";
            // 
            // myRelativePTZControl
            // 
            resources.ApplyResources(this.myRelativePTZControl, "myRelativePTZControl");
            this.myRelativePTZControl.Name = "myRelativePTZControl";
            this.myRelativePTZControl.PanTiltVisible = true;
            this.myRelativePTZControl.ZoomVisible = true;
            // 
            // myAbsolutePTZControl
            // 
            resources.ApplyResources(this.myAbsolutePTZControl, "myAbsolutePTZControl");
            this.myAbsolutePTZControl.MaxPanValue = 180D;
            this.myAbsolutePTZControl.MaxTiltValue = 25D;
            this.myAbsolutePTZControl.MaxZoomValue = 100D;
            this.myAbsolutePTZControl.MinPanValue = -180D;
            this.myAbsolutePTZControl.MinTiltValue = -25D;
            this.myAbsolutePTZControl.MinZoomValue = 0D;
            this.myAbsolutePTZControl.Name = "myAbsolutePTZControl";
            this.myAbsolutePTZControl.PanTiltVisible = true;
            this.myAbsolutePTZControl.PanValue = 0D;
            this.myAbsolutePTZControl.TiltValue = 0D;
            this.myAbsolutePTZControl.ZoomValue = 0D;
            this.myAbsolutePTZControl.ZoomVisible = true;
            this.myAbsolutePTZControl.PanTiltScroll += new SolneDor.IVS.PTZ.AbsolutePTZControl.PanTiltScrollEventHandler(this.myAbsolutePTZControl_PanTiltScroll);
            this.myAbsolutePTZControl.ZoomScroll += new SolneDor.IVS.PTZ.AbsolutePTZControl.ZoomScrollEventHandler(this.myAbsolutePTZControl_ZoomScroll);
            // 
            // myFunctionButtonControl
            // 
            resources.ApplyResources(this.myFunctionButtonControl, "myFunctionButtonControl");
            this.myFunctionButtonControl.BackColor = System.Drawing.Color.FromArgb(117, 117, 117);
            this.myFunctionButtonControl.Name = "myFunctionButtonControl";
            // 
            // myPresetControl
            // 
            resources.ApplyResources(this.myPresetControl, "myPresetControl");
            this.myPresetControl.Name = "myPresetControl";
            // 
            // splitterPTZ
            // 
            resources.ApplyResources(this.splitterPTZ, "splitterPTZ");
            this.splitterPTZ.BackColor = System.Drawing.Color.Black;
            this.splitterPTZ.Name = "splitterPTZ";
            this.splitterPTZ.TabStop = false;
            // 
            // ptzLockTimer
            // 
            this.ptzLockTimer.Enabled = true;
            this.ptzLockTimer.Interval = 1000;
            this.ptzLockTimer.Tick += new System.EventHandler(this.ptzLockTimer_Tick);
            // 
            // PTZControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitterPTZ);
            this.Controls.Add(this.myPresetControl);
            this.Controls.Add(this.panelPTZ);
            this.Name = "PTZControl";
            this.Resize += new System.EventHandler(this.PTZControl_Resize);
            this.panelPTZ.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Panel panelPTZ;
		private System.Windows.Forms.Splitter splitterPTZ;
		private RelativePTZControl myRelativePTZControl;
		public AbsolutePTZControl myAbsolutePTZControl;
		private PresetControl myPresetControl;
		private FunctionButtonControl myFunctionButtonControl;
	}
}
