namespace SolneDor.IVS.Archive
{
	partial class ArchivePanelEx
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchivePanelEx));
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.bJumpGaps = new SolneDor.IVS.Utils.VistaButton2();
			this.bZoom = new SolneDor.IVS.Utils.VistaButton2();
			this.bRealtime = new SolneDor.IVS.Utils.VistaButton2();
			this.bSync = new SolneDor.IVS.Utils.VistaButton2();
			this.bPlayForward = new SolneDor.IVS.Utils.VistaButton2();
			this.bStepForward = new SolneDor.IVS.Utils.VistaButton2();
			this.bPause = new SolneDor.IVS.Utils.VistaButton2();
			this.bStepBackwards = new SolneDor.IVS.Utils.VistaButton2();
			this.bPlayBackwards = new SolneDor.IVS.Utils.VistaButton2();
			this.bUpdate = new SolneDor.IVS.Utils.VistaButton2();
			this.bAlarmForward = new SolneDor.IVS.Utils.VistaButton2(); 
			this.mediaSourceControlsPanel1 = new SolneDor.IVS.Archive.MediaSourceControlsPanel();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBar1
			// 
			resources.ApplyResources(this.trackBar1, "trackBar1");
			this.trackBar1.LargeChange = 10;
			this.trackBar1.Maximum = 100;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.TickFrequency = 10;
			this.trackBar1.Value = 10;
			this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
			// 
			// bJumpGaps
			// 
			resources.ApplyResources(this.bJumpGaps, "bJumpGaps");
			this.bJumpGaps.BackColor = System.Drawing.Color.Transparent;
			this.bJumpGaps.ButtonText = null;
			this.bJumpGaps.CornerRadius = 13;
			this.bJumpGaps.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_skipemptyframes;
			this.bJumpGaps.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bJumpGaps.InnerStroke = false;
			this.bJumpGaps.Name = "bJumpGaps";
			this.bJumpGaps.OuterStroke = true;
			this.toolTip1.SetToolTip(this.bJumpGaps, resources.GetString("bJumpGaps.ToolTip"));
			this.bJumpGaps.MouseClick += new System.Windows.Forms.MouseEventHandler(this.bJumpGaps_Click);
			// 
			// bZoom
			// 
			this.bZoom.BackColor = System.Drawing.Color.Transparent;
			this.bZoom.ButtonText = null;
			this.bZoom.CornerRadius = 13;
			this.bZoom.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_zoom;
			this.bZoom.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bZoom.ImageSize = new System.Drawing.Size(27, 27);
			this.bZoom.InnerStroke = false;
			resources.ApplyResources(this.bZoom, "bZoom");
			this.bZoom.Name = "bZoom";
			this.bZoom.OuterStroke = true;
			this.toolTip1.SetToolTip(this.bZoom, resources.GetString("bZoom.ToolTip"));
			this.bZoom.MouseClick += new System.Windows.Forms.MouseEventHandler(this.bZoom_MouseClick);
			// 
			// bRealtime
			// 
			resources.ApplyResources(this.bRealtime, "bRealtime");
			this.bRealtime.BackColor = System.Drawing.Color.Transparent;
			this.bRealtime.ButtonText = null;
			this.bRealtime.CornerRadius = 13;
			this.bRealtime.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_live;
			this.bRealtime.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bRealtime.InnerStroke = false;
			this.bRealtime.Name = "bRealtime";
			this.bRealtime.OuterStroke = true;
			this.bRealtime.Click += new System.EventHandler(this.bRealtime_Click);
			// 
			// bSync
			// 
			this.bSync.BackColor = System.Drawing.Color.Transparent;
			this.bSync.ButtonText = null;
			this.bSync.CornerRadius = 13;
			this.bSync.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_synchronize;
			this.bSync.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bSync.InnerStroke = false;
			resources.ApplyResources(this.bSync, "bSync");
			this.bSync.Name = "bSync";
			this.bSync.OuterStroke = true;
			this.bSync.Click += new System.EventHandler(this.bSync_Click);
			// 
			// bPlayForward
			// 
			this.bPlayForward.BackColor = System.Drawing.Color.Transparent;
			this.bPlayForward.ButtonText = null; 
			this.bPlayForward.CornerRadius = 13;
			this.bPlayForward.CornerRadiusLowerLeft = 0;
			this.bPlayForward.CornerRadiusUpperLeft = 0;
			this.bPlayForward.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_play1;
			this.bPlayForward.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPlayForward.InnerStroke = false;
			resources.ApplyResources(this.bPlayForward, "bPlayForward");
			this.bPlayForward.Name = "bPlayForward";
			this.bPlayForward.OuterStroke = true;
			this.bPlayForward.Click += new System.EventHandler(this.bPlayForward_Click);
			// 
			// bStepForward
			// 
			this.bStepForward.BackColor = System.Drawing.Color.Transparent;
			this.bStepForward.ButtonText = null;
			this.bStepForward.CornerRadius = 0;
			this.bStepForward.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_playstep;
			this.bStepForward.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bStepForward.InnerStroke = false;
			resources.ApplyResources(this.bStepForward, "bStepForward");
			this.bStepForward.Name = "bStepForward";
			this.bStepForward.OuterStroke = true;
			this.bStepForward.Click += new System.EventHandler(this.bStepForward_Click);
			// 
			// bPause
			// 
			this.bPause.BackColor = System.Drawing.Color.Transparent;
			this.bPause.ButtonText = null;
			this.bPause.CornerRadius = 0;
			this.bPause.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_pause;
			this.bPause.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPause.InnerStroke = false;
			resources.ApplyResources(this.bPause, "bPause");
			this.bPause.Name = "bPause";
			this.bPause.OuterStroke = true;
			this.bPause.Click += new System.EventHandler(this.bPause_Click);
			// 
			// bStepBackwards
			// 
			this.bStepBackwards.BackColor = System.Drawing.Color.Transparent;
			this.bStepBackwards.ButtonText = null;
			this.bStepBackwards.CornerRadius = 0;
			this.bStepBackwards.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_playbackstep;
			this.bStepBackwards.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bStepBackwards.InnerStroke = false;
			resources.ApplyResources(this.bStepBackwards, "bStepBackwards");
			this.bStepBackwards.Name = "bStepBackwards";
			this.bStepBackwards.OuterStroke = true;
			this.bStepBackwards.Click += new System.EventHandler(this.bStepBackwards_Click);
			// 
			// bPlayBackwards
			// 
			this.bPlayBackwards.BackColor = System.Drawing.Color.Transparent;
			this.bPlayBackwards.ButtonText = null; 
			this.bPlayBackwards.CornerRadius = 13;
			this.bPlayBackwards.CornerRadiusLowerRight = 0;
			this.bPlayBackwards.CornerRadiusUpperRight = 0;
			this.bPlayBackwards.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_playback;
			this.bPlayBackwards.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPlayBackwards.InnerStroke = false;
			resources.ApplyResources(this.bPlayBackwards, "bPlayBackwards");
			this.bPlayBackwards.Name = "bPlayBackwards";
			this.bPlayBackwards.OuterStroke = true;
			this.bPlayBackwards.Click += new System.EventHandler(this.bPlayBackward_Click);
			// 
			// bUpdate
			//  
			this.bUpdate.BackColor = System.Drawing.Color.Transparent;
            this.bUpdate.BaseColor1 = System.Drawing.Color.DarkGoldenrod; 
			this.bUpdate.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
			this.bUpdate.ButtonText = null;
			this.bUpdate.CornerRadius = 13; 
			this.bUpdate.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.bUpdate.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_refresh;
			this.bUpdate.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bUpdate.ImageSize = new System.Drawing.Size(27, 27);
			this.bUpdate.InnerStroke = false;
			resources.ApplyResources(this.bUpdate, "bUpdate");
			this.bUpdate.Name = "bUpdate";
			this.bUpdate.OuterStroke = true;
			this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
			// 
			// bAlarmForward
			//
			this.bAlarmForward.BackColor = System.Drawing.Color.Transparent;
			this.bAlarmForward.ButtonText = null;
			this.bAlarmForward.CornerRadius = 0;
			this.bAlarmForward.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_next_alarm;
			this.bAlarmForward.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bAlarmForward.InnerStroke = false;
			resources.ApplyResources(this.bAlarmForward, "bAlarmForward");
			this.bAlarmForward.Name = "bAlarmForward";
			this.bAlarmForward.OuterStroke = true;
			this.bAlarmForward.Click += new System.EventHandler(this.bAlarmForward_Click);
			// 
			// mediaSourceControlsPanel1
			// 
 
			resources.ApplyResources(this.mediaSourceControlsPanel1, "mediaSourceControlsPanel1");
			this.mediaSourceControlsPanel1.Name = "mediaSourceControlsPanel1"; 
			this.mediaSourceControlsPanel1.Synchronized = false;
			this.mediaSourceControlsPanel1.SizeChanged += new System.EventHandler(this.mediaSourceControlsPanel1_SizeChanged);
			// 
			// ArchivePanelEx
			// 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this.bAlarmForward);
			this.Controls.Add(this.bRealtime);
            this.Controls.Add(this.bJumpGaps);
			this.Controls.Add(this.bSync);
			this.Controls.Add(this.bPlayForward);
			this.Controls.Add(this.bStepForward);
			this.Controls.Add(this.bPause);
			this.Controls.Add(this.bStepBackwards);
			this.Controls.Add(this.bPlayBackwards);
			this.Controls.Add(this.bZoom);
			this.Controls.Add(this.bUpdate);
			this.Controls.Add(this.mediaSourceControlsPanel1);
			this.Controls.Add(this.trackBar1);
            this.Name = _class;
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TrackBar trackBar1;
		private MediaSourceControlsPanel mediaSourceControlsPanel1;
		private Utils.VistaButton2 bUpdate;
		private Utils.VistaButton2 bZoom;
		private Utils.VistaButton2 bPlayBackwards;
		private Utils.VistaButton2 bStepBackwards;
		private Utils.VistaButton2 bPause;
		private Utils.VistaButton2 bStepForward;
		private Utils.VistaButton2 bPlayForward;
		private Utils.VistaButton2 bSync;
		private Utils.VistaButton2 bJumpGaps;
		private Utils.VistaButton2 bRealtime;
		private System.Windows.Forms.ToolTip toolTip1;
		private Utils.VistaButton2 bAlarmForward; 
	}
}
