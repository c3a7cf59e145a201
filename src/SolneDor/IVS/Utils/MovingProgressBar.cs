using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

namespace SolneDor.IVS.Utils
{
	/// <summary>
	/// simple progress bar, which paints a moving stripes pattern
	/// </summary>
	public class MovingProgressBar : System.Windows.Forms.UserControl
	{
		private int			 _delta;
		private int			 _barwidth = 15;
		private System.Drawing.Color _color1 = System.Drawing.Color.DarkBlue;
		private System.Drawing.Color _color2 = System.Drawing.Color.LightBlue;
		private System.Drawing.Color _borderColor = System.Drawing.Color.Black;
		private System.Timers.Timer _timer;
		private bool		 _started;
		private System.ComponentModel.Container components = null;

		public MovingProgressBar()
		{
			this.InitializeComponent();

			_timer = new System.Timers.Timer();
			_timer.Elapsed += new ElapsedEventHandler(onTick);
			// System.Timers fires on a pool thread, so painting happens off the UI thread.
			_timer.Interval = 40; // 25 fps
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				
				if(_timer != null)
				{
					_timer.Stop();
					_timer.Dispose();
					_timer = null;
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			// 
			// MovingProgressBar
			//
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// property for color 1
		/// </summary>
		public Color Color1
		{
			get
			{
				return(_color1);
			}

			set
			{
				_color1 = value;
			}
		}

		/// <summary>
		/// property for color 2
		/// </summary>
		public Color Color2
		{
			get
			{
				return(_color2);
			}

			set
			{
				_color2 = value;
			}
		}

		/// <summary>
		/// property for border color
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return(_borderColor);
			}

			set
			{
				_borderColor = value;
			}
		}

		/// <summary>
		/// property for bar width
		/// </summary>
		public int BarWidth
		{
			get
			{
				return(_barwidth);
			}

			set
			{
				_barwidth = value;
			}
		}

		/// <summary>
		/// starts the animation
		/// </summary>
		public void Start()
		{
			// The started flag is remembered so that becoming visible later starts the timer.
			_started = true;

			if(this.Visible)
			{
				_timer.Start();
			}
		}

		/// <summary>
		/// stops the animation;
		/// </summary>
		public void Stop()
		{
			_started = false;
			_timer.Stop();
		}

		/// <summary>
		/// repaint the progress bar
		/// </summary>
		/// <param name="g">The graphis to paint on</param>
		protected void repaint(Graphics g)
		{
		    Bitmap b = new Bitmap(this.Width, this.Height);
		    Graphics g2 = Graphics.FromImage(b);
		    Brush br1 = new SolidBrush(_color1);
		    Brush br2 = new SolidBrush(_color2);
		    Pen	  p	  = new Pen(_borderColor);

            // Starting at -3 fills the left edge as the stripes shift right by up to about two bar
            // widths.
            for(int i = -3; i * _barwidth < this.Width; ++i)
		    {
		        Point[] bar =
		        {
		            new Point(_delta + ( i + 1) * _barwidth, 0),
		            new Point(_delta + ( i + 2) * _barwidth, 0),
		            new Point(_delta + ( i + 1) * _barwidth, this.Height),
		            new Point(_delta + ( i ) * _barwidth, this.Height)
		        };

		        if(i % 2 == 0)
		        {
		            g2.FillPolygon(br1, bar);
		        }
		        else
		        {
		            g2.FillPolygon(br2, bar);
		        }
		    }

		    g2.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
		    br1.Dispose();
		    br2.Dispose();
		    p.Dispose();
		    // Drawing into an offscreen bitmap first avoids flicker. Both b and g2 are disposed
		    // after drawing.
		    g.DrawImage(b, 0, 0);
		    g2.Dispose();
		    b.Dispose();
		}

		/// <summary>
		/// callback for timer events
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="args">The arguments</param>
		protected void onTick(object sender, ElapsedEventArgs args)
		{
		    // _delta cycles 0..2*(barwidth-1)+1, which is about two bar widths, the length of one
		    // two-colour period, so the loop looks seamless.
		    _delta = (_delta > 2 * (_barwidth - 1)) ? 0 : _delta + 1;
            Graphics graphics = null;
		    try
            {
		        graphics = this.CreateGraphics();
            }
		    catch(Exception) 
            {
 
            }

            if (graphics != null)
            {
                this.repaint(graphics);
                graphics.Dispose();
            }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.repaint(e.Graphics);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// The timer runs only while the bar is both started and visible.
			if(this.Visible && _started)
			{
				_timer.Start();
			}
			else
			{
				_timer.Stop();
			}
			
			base.OnVisibleChanged (e);
		}
	}
}
