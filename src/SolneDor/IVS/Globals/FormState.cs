/*
 * Serializable snapshot of a form's window states, bounds and layer list, with default bounds
 * computed from the working area of a chosen screen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class FormState
	{
        #region fields

		private const int BORDER = 50;

		public bool Showing;
		public bool Fullscreen;
        public FormWindowState StateOnExit;
        public FormWindowState StateOnFullscreen;
        public Rectangle BoundsOnExit;
        public Rectangle BoundsOnFullscreen;
        public Rectangle BoundsOnMax;
        public Rectangle BoundsOnMin;
        public int		 Cycling;
        public long[]    LayerIDs;
        public string[]  LayerNames;
        
        #endregion fields
        #region constructors

		public FormState() : this(0) {}

		/// <summary>
		/// Only i == 0 starts out showing. An index past the last screen falls back to the first
		/// screen's working area.
		/// </summary>
		public FormState(int i)
		{
			Showing = (i == 0);
			Fullscreen = false;
            StateOnExit = FormWindowState.Normal;
            StateOnFullscreen = FormWindowState.Normal;
            Screen s = (i < Screen.AllScreens.Length) ? Screen.AllScreens[i] : Screen.AllScreens[0];
            Rectangle r = s.WorkingArea;
            // Insets by BORDER on the left and top and shrinks by 100, so the same 50-pixel margin
            // also stays on the right and bottom. A 1920x1040 area at 0,0 gives 50,50,1820,940.
            BoundsOnExit = new Rectangle(r.Left + BORDER, r.Top + BORDER, r.Width - 100, r.Height - 100);
            BoundsOnFullscreen = BoundsOnMax = BoundsOnMin = Rectangle.Empty;
			Cycling = -1;
            LayerIDs = new long[0];
            LayerNames = new string[0];
		}

        #endregion constructors
        #region public methods

		public override string ToString()
		{
			return "[ FormState ] " + (Showing ? "Showing" : "Not Showing") + " ," +
				(Fullscreen ? "Fullscreen" : "No Fullscreen") + " ,Last State = "+StateOnExit +
					" ,Last Bounds = " + BoundsOnExit + " ," +  LayerIDs.Length + " Layers";
		}

        #endregion public methods
    }
}
