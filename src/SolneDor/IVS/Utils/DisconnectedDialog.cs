/*
 * Modal dialog that keeps retrying a lost server connection. On load it stamps the start of the
 * first countdown and starts a one-second timer. Each tick shows the seconds left until that stamp
 * plus Interval, and at zero it calls CoreServiceHelper.InitClient with the stored login info. A
 * failed attempt raises the attempt count and restarts the countdown, while success closes the
 * dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Utils
{
	public class DisconnectedDialog: DefaultForm
	{
		/// <summary>
		/// Passed unchanged to every connection attempt.
		/// </summary>
		private LoginInfo _loginInfo;
		/// <summary>
		/// Start of the current countdown, set on load and again after each failed attempt.
		/// </summary>
		private DateTime _lastLogin;
		/// <summary>
		/// Wait between attempts in milliseconds, 60000 by default; it is read on every tick, so a
		/// change takes effect on the current countdown.
		/// </summary>
		private int _interval;
		#region Controls

		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lNext;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lLast;
		private System.Windows.Forms.Label label6;
		private IContainer components;
		#endregion

		public DisconnectedDialog(LoginInfo loginInfo)
		{
			_loginInfo = loginInfo;
			_interval = 60000;
			InitializeComponent();
			UIUtilities.ApplyStyle(this);
		}

		public int Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		#region Implementation


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisconnectedDialog));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lCount = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lNext = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lLast = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lCount
            // 
            resources.ApplyResources(this.lCount, "lCount");
            this.lCount.Name = "lCount";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lNext
            // 
            resources.ApplyResources(this.lNext, "lNext");
            this.lNext.Name = "lNext";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lLast
            // 
            resources.ApplyResources(this.lLast, "lLast");
            this.lLast.Name = "lLast";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // DisconnectedDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lLast);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lNext);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lCount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DisconnectedDialog";
            this.Load += new System.EventHandler(this.DisconnectedDialog_Load);
            this.ResumeLayout(false);

		}


		#endregion

		/// <summary>
		/// Handles connect try
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Stopped during the tick so that DoEvents and the blocking connect call cannot
			// dispatch another tick re-entrantly.
			timer1.Stop();
			DateTime due = _lastLogin.Add(new TimeSpan(0, 0, 0, 0, _interval));
			// Clamped at 0 and truncated: with _lastLogin at 10:00:00 and 60000 ms, a tick at
			// 10:00:45.3 gives 14.
			int seconds = (int) Math.Max(0, (due - DateTime.Now).TotalSeconds);
			lNext.Text = "" + seconds;
			if (seconds == 0)
			{
				// Lets the label repaint with 0 before the connect call blocks the UI thread.
				Application.DoEvents();
				tryConnect();
			}
			timer1.Start();
		}

		/// <summary>
		/// Tries to connect to the server.
		/// </summary>
		private void tryConnect()
		{
			lLast.Text = DateTime.Now.ToLongTimeString();
			Error connectResult = CoreServiceHelper.InitClient(_loginInfo);
			if (connectResult != Error.OK)
			{
				try
				{
					// If the label text is not a number, the count stays as it was.
					lCount.Text = "" + (int.Parse(lCount.Text) + 1);
				}
				catch (Exception)
				{
				}
				_lastLogin = DateTime.Now;
			}
			else
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}

		private void DisconnectedDialog_Load(object sender, EventArgs e)
		{
			label1.Text = String.Format(label1.Text, DateTime.Now.ToLongTimeString());
			_lastLogin = DateTime.Now;
			lLast.Text = DateTime.Now.ToLongTimeString();
			// Load counts as attempt one, although no connect call runs until the first countdown
			// ends.
			lCount.Text = "1";
			timer1.Start();
		}
		#endregion
	}
}
