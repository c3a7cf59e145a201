/*
 * Lets a user draw rectangles, ellipses and polygons over a picture, keeps them in a region
 * collection, and repaints them as translucent overlays on a copy of a clean base image. The
 * context menu sets AreaOfInterestMode. MouseDown hit-tests the existing regions, MouseMove draws
 * a live preview, and MouseUp either adds a region or, in mode 3, marks pixels in a filtered copy
 * of the image. NoGridShowAll is the central repaint, and most other methods call it; it rescales
 * every region to the displayed image size before drawing. CalculateMask renders any region
 * collection as a white-on-black 24-bit byte array at a requested size. setOriginalImage must be
 * called before the mouse handlers do anything, and showAsPseudoControl must be called before Done
 * is pressed, because Done invokes the callback stored there.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.Globals;
namespace SolneDor.IVS.RegionSelection
{
	/// <summary>
	/// imgRecon is the base that every repaint copies from. Overlays are drawn only onto the copy
	/// shown in pictureBoxMain, so redrawing never accumulates old outlines.
	/// </summary>
	public class RegionSelectionForm :  System.Windows.Forms.Form
	{
        /// <summary>
        /// Logger keyed on the declaring type; the catch blocks in the drawing code write to it.
        /// </summary>
        internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Holds the image as shown after the optional downscale in setOriginalImage. NoGridShowAll
		/// never disposes the bitmap this field refers to.
		/// </summary>
		public Image originalImage=null;
		/// <summary>
		/// Assigning a new collection repaints all overlays immediately. The tree view is not
		/// rebuilt from it.
		/// </summary>
		public SolneDor.IVS.Globals.UniversalRegionTypeCollection AOI
		{
			get
			{
				return aoi;
			}
			set
			{
				aoi=value;
				NoGridShowAll();
			}
		}
		/// <summary>
		/// Coordinates are in image pixels. Each entry's ResolutionX/ResolutionY record the image
		/// size those coordinates belong to.
		/// </summary>
		private UniversalRegionTypeCollection aoi = new UniversalRegionTypeCollection();
		/// <summary>
		/// Pixel-array helper used by mode 3 and acceptAOI. Its Width gives the row length in
		/// pixels for index arithmetic.
		/// </summary>
		protected PrMatrixRGB myImage = new PrMatrixRGB();
		private bool modified;
		public event System.EventHandler	ModifiedEvent;
		/// <summary>
		/// Every assignment raises ModifiedEvent, even when the value does not change.
		/// </summary>
		public Boolean Modified
		{
			get
			{
				return modified;
			}
			set	
			{
				modified = value;
				if (ModifiedEvent != null)
				{
					ModifiedEvent(this, new EventArgs());
				}
			}
		}
		/// <summary>
		/// 0 rectangle, 1 polygon, 2 ellipse, 3 pixel marking on a filtered image, as mapped in
		/// contextMenuStripPictureBoxMain_ItemClicked.
		/// </summary>
		public int AreaOfInterestMode=0;
		// this is set to the index of the region the mouse has clicked on last.
		public int selectedRegion = 0;
		// image backup when the AOI is selected
		public Image imgRecon=null;
		/// <summary>
		/// Both points are stored in image coordinates, not control coordinates. They stay (-1,-1)
		/// until the first left press.
		/// </summary>
		public Point MouseDownPoint = new Point(-1,-1);
		public Point MouseUpPoint = new Point(-1,-1);
		/// <summary>
		/// True only between a left press on empty space and its release. MouseUp ignores releases
		/// without it, and the drag preview depends on it.
		/// </summary>
		public bool mousepressed=false;
		/// <summary>
		/// Cleared when a press lands inside a polygon and set again when a press hits no region.
		/// It gates new rectangles and ellipses and the preview drawing.
		/// </summary>
		public bool selectionAllowed=true;
		/// <summary>
		/// Vertices of the polygon under construction, in image coordinates. Cleared by a right
		/// click, by closing the shape, and when the mouse leaves the panel.
		/// </summary>
		public pointcollection PolygonPoints = new pointcollection();
		/// <summary>
		/// Fallback base: NoGridShowAll adopts it as imgRecon when imgRecon is null.
		/// </summary>
		public Image imgBackup=null;
		private System.Windows.Forms.PictureBox pictureBoxMain;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripPictureBoxMain;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemRegionDelete;
		private System.Windows.Forms.ToolStripMenuItem alleAnzeigenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem alleLöschenToolStripMenuItem;
		private System.Windows.Forms.TreeView treeViewAOI;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonDone;
		public System.EventHandler ModifiedEventHandler;
		/// <summary>
		/// Runs the designer setup first, so the controls exist before the font helper walks the
		/// form.
		/// </summary>
		public RegionSelectionForm()
		{
			InitializeComponent();
            SolneDor.IVS.Utils.FormFontFixer.FixForm(this);
		}

        /// <summary>
        /// Receives the region collection when Done is pressed in pseudo-control mode.
        /// </summary>
        public delegate void SelectionResultCallbackCB(SolneDor.IVS.Globals.UniversalRegionTypeCollection aoi);

        private SelectionResultCallbackCB SRCB;
		/// <summary>
		/// Turns the form into a borderless panel with the Done button and description visible. It
		/// leaves 30 pixels under panel1 for them and stores cb for buttonDone_Click_1.
		/// </summary>
		public void showAsPseudoControl(SelectionResultCallbackCB cb)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.buttonDone.Visible = true;
			panel1.Width = this.Width;
			panel1.Height = this.Height-30;
			labelDescription.Visible = true;
			this.Show();
			this.SRCB = cb;

		}
		

		/// <summary>
		/// Images above 2,000,000 pixels are redrawn at reduced size with the aspect kept.
		/// Landscape or square images become 1024 wide; portrait images become 768 tall. Example:
		/// 3000x2000 gives ratio 1.5, so the result is 1024x682; 2000x3000 gives 512x768.
		/// </summary>
		public void setOriginalImage(Image theImage)
		{
			int amountoPixels = theImage.Width * theImage.Height;

			// After either branch all four image references point to one bitmap. The first
			// NoGridShowAll then puts a separate copy on display.
			if(amountoPixels > 2000000)
			{
				bool portrait = false;
				if(theImage.Height > theImage.Width)
					portrait = true;
				
				float ratio = (float)theImage.Width/(float)theImage.Height;
				
				int width = 1024;
				int height = 768;
				if(portrait)
				{
					width = (int)(ratio*height);
				}
				else
				{
					height = (int)(width/ratio);
				}

				Bitmap b = new Bitmap(width,height);

				using(Graphics g = Graphics.FromImage(b))
				{
					g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					g.DrawImage(theImage,0,0,b.Width,b.Height);
				}
				this.originalImage = b;
				this.pictureBoxMain.Image = b;
				this.imgRecon = b;
				this.imgBackup = b;
			}
			else
			{
				originalImage = theImage;
				this.pictureBoxMain.Image = theImage;
				imgRecon = theImage;
				imgBackup = theImage;
			}
			
			// Repaint first, which rescales the regions to the new image size, then fit the
			// picture box into the panel.
			NoGridShowAll();
			resizeMainPicture();
		}

		

		/// <summary>
		/// While a region is selected only delete is enabled. MenuOffRegion below restores the
		/// creation items.
		/// </summary>
		private void MenuOnRegion()
		{
				//Arbeitsmodus in einer Region
			toolStripMenuItem1.Enabled = false;
			toolStripMenuItem2.Enabled = false;
			toolStripMenuItem3.Enabled = false;
			toolStripMenuItem4.Enabled = false;
			ToolStripMenuItemRegionDelete.Enabled = true;
		}
		private void MenuOffRegion()
		{
			//Arbeitsmodus nicht in einer Region
			toolStripMenuItem1.Enabled = true;
			toolStripMenuItem2.Enabled = true;
			toolStripMenuItem3.Enabled = true;
			toolStripMenuItem4.Enabled = true;
			ToolStripMenuItemRegionDelete.Enabled = false;
		}
		/// <summary>
		/// O(n)-Prüfung, ob der Mauscursor innerhalb einer vorhandenen Region ist.
		/// Angewandt wird die Punkt-in-Polygon-Prüfung.
		/// </summary>
		private bool IsCursorWithinPolygonArea(int cursor_X, int cursor_Y, double scaleX, double scaleY, UniversalRegionType ut)
		{
			int cursor_X_alt = (int)(scaleX*cursor_X);
			int cursor_Y_alt = (int)(scaleY*cursor_Y);
			return IsCursorWithinPolygonArea(cursor_X_alt, cursor_Y_alt, ut);
		}
		/// <summary>
		/// O(n)-Prüfung, ob der Mauscursor innerhalb einer vorhandenen Region ist.
		/// Angewandt wird die Punkt-in-Polygon-Prüfung.
		/// </summary>
		private bool IsCursorWithinPolygonArea(int cursor_X, int cursor_Y, UniversalRegionType ut)
		{
			bool result = false;
			Point p = new Point(cursor_X,cursor_Y);
			Point[] pointcollection = null;
			if (ut != null) 
			{
				pointcollection = ut.mypoints;
				int nvert = pointcollection.GetLength(0);
				int i;
				// j starts at the last vertex so the first edge tested is the closing edge back to
				// vertex 0.
				int j =nvert-1;
				int ctr = 0; 
				for(i=0;i<nvert;i++)
				{
					if ((pointcollection[i].Y<p.Y && pointcollection[j].Y >=p.Y) || (pointcollection[j].Y<p.Y && pointcollection[i].Y>=p.Y)) 
					{
						// Cheap pre-check that skips edges whose both ends lie right of the
						// cursor; such an edge cannot cross on the left.
						if ((pointcollection[i].X<=p.X) || (pointcollection[j].X<=p.X) ) 
						{
							if (pointcollection[i].X + (p.Y-pointcollection[i].Y)/(float)(pointcollection[j].Y-pointcollection[i].Y)*(pointcollection[j].X-pointcollection[i].X) < p.X)
							{
								result=!result;
								ctr++;
							}
						}
					}
					j=i;
				}
			}
			return result;
		}


		/// <summary>
		/// Tests the regions in collection order, and the first hit is selected, so earlier regions
		/// win where they overlap. Only Polygon uses the polygon test; every other type is tested
		/// by its myrect against a 2x2 cursor box, so ellipses are hit by their bounding box.
		/// </summary>
		private void pictureBoxMain_MouseDown(object sender, MouseEventArgs e)
		{
		

			if (pictureBoxMain.Image!=null)
			{
				double scaleX = (double)pictureBoxMain.Image.Width/(double)pictureBoxMain.Width;
				double scaleY = (double)pictureBoxMain.Image.Height/(double)pictureBoxMain.Height;
				Rectangle cursorRectangle = new Rectangle(new Point((int)(scaleX*e.X), (int)(scaleY*e.Y)), new Size(2,2));
				// Reset before testing so that a press on empty space leaves the creation items
				// enabled.
				MenuOffRegion();
				for (int i = 0; i<AOI.Count; i++)
				{
					UniversalRegionType ut = AOI[i] as UniversalRegionType;
					if (ut.Type == UniversalRegionType.RegionType.Polygon)
					{
						bool b= IsCursorWithinPolygonArea(e.X, e.Y, scaleX, scaleY,ut);
						if(b)
						{
							this.mousepressed = false;
							selectRegion(i);
							MenuOnRegion();
							selectionAllowed = false;
							return;
						}
					}
					else
					{
						Rectangle reg = ut.myrect;
						if (reg.IntersectsWith(cursorRectangle))
						{
							this.mousepressed=false;
							selectRegion(i);
							MenuOnRegion();
							return;
						}
					}
				}
				// No region was hit. Any button re-enables selection, but only the left button
				// starts a drag.
				selectionAllowed=true;
				if (e.Button == MouseButtons.Left)
				{
					this.mousepressed = true;
					this.MouseDownPoint.X = (int)(scaleX*e.X);
					this.MouseDownPoint.Y =(int)(scaleY*e.Y);
					// A base snapshot is taken only when none exists yet, so an existing base is
					// not replaced.
					if ((this.selectionAllowed==true) && (imgRecon==null))
					{
						imgRecon = new Bitmap(this.pictureBoxMain.Image);
					}
				}
			}
		}

		/// <summary>
		/// A right release discards any polygon in progress. A left release completes the action
		/// started by a left press on empty space, according to the mode.
		/// </summary>
		private void pictureBoxMain_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button==MouseButtons.Right)
			{
				newPolygon();
			}
			if ((pictureBoxMain.Image!=null)&&(e.Button == MouseButtons.Left) && (mousepressed==true))
			{
				this.mousepressed=false;
				double scaleX = (double)pictureBoxMain.Image.Width/(double)pictureBoxMain.Width;
				double scaleY = (double)pictureBoxMain.Image.Height/(double)pictureBoxMain.Height;
				this.MouseUpPoint.X = (int)(scaleX*e.X);
				this.MouseUpPoint.Y = (int)(scaleY*e.Y);
				// In polygon mode each release adds the press point as a vertex. A release within
				// one pixel of the last vertex (strict ±2) closes the shape. Example: last vertex
				// (100,50) with release (101,49) closes it; release (102,50) adds a vertex.
				if (  (this.AreaOfInterestMode == 1))
				{
					if (PolygonPoints.Count > 0)
					{
						if  (MouseUpPoint.X < PolygonPoints.Item(PolygonPoints.Count - 1).X + 2 &
							MouseUpPoint.X > PolygonPoints.Item(PolygonPoints.Count - 1).X - 2 &
							MouseUpPoint.Y < PolygonPoints.Item(PolygonPoints.Count - 1).Y + 2 &
							MouseUpPoint.Y > PolygonPoints.Item(PolygonPoints.Count - 1).Y - 2)
						{
							AreaOfInterestMode = 1;
							// The node key is the region's index before adding, so tree order
							// follows collection order.
							this.treeViewAOI.Nodes.Add(this.aoi.Count.ToString(),"Polygon");
							// The region stores the vertex array together with the current image
							// size as its resolution.
							this.AOI.Add(new UniversalRegionType(UniversalRegionType.RegionType.Polygon, PolygonPoints.AsArray(), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
							Modified=true;
							newPolygon();
						}
						else
						{
							PolygonPoints.Add(new Point(MouseDownPoint.X, MouseDownPoint.Y));
							if (PolygonPoints.Count >= 2)
							{
								// Draws the open outline directly on the displayed copy; the next
								// repaint from imgRecon removes it.
								Graphics gr = Graphics.FromImage(pictureBoxMain.Image);
								gr.DrawPolygon(new Pen(Color.Lime), this.PolygonPoints.AsArray());
								pictureBoxMain.Refresh();
							}
						}
					}
					else
					{
						PolygonPoints.Add(new Point(MouseDownPoint.X, MouseDownPoint.Y));
						if (PolygonPoints.Count >= 2)
						{
							Graphics gr = Graphics.FromImage(pictureBoxMain.Image);
							gr.DrawPolygon(new Pen(Color.Lime), this.PolygonPoints.AsArray());
							pictureBoxMain.Refresh();
						}
					}
				}
				else
				{
					// A click without movement creates nothing. Min/Abs normalise the box so any
					// drag direction works. Example: down (50,80) and up (20,30) give the
					// rectangle (20,30,30,50).
					if (((this.selectionAllowed==true))&&(!((MouseDownPoint.X == MouseUpPoint.X) && (MouseUpPoint.Y == MouseDownPoint.Y))))
					{
						if ((this.AreaOfInterestMode == 0))
						{
							this.treeViewAOI.Nodes.Add(new TreeNode("Rectangle"));
							this.AOI.Add(new UniversalRegionType(UniversalRegionType.RegionType.Rectangle,new Rectangle(Math.Min(MouseUpPoint.X, MouseDownPoint.X), Math.Min(MouseUpPoint.Y, MouseDownPoint.Y), Math.Abs(MouseUpPoint.X - MouseDownPoint.X), Math.Abs(MouseUpPoint.Y - MouseDownPoint.Y)), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
							this.Modified=true;
							this.NoGridShowAll();
						}
						if ((this.AreaOfInterestMode == 2))
						{
							this.treeViewAOI.Nodes.Add(new TreeNode("Ellipse"));
							this.AOI.Add(new UniversalRegionType(UniversalRegionType.RegionType.Ellipse, new Rectangle(Math.Min(MouseUpPoint.X, MouseDownPoint.X), Math.Min(MouseUpPoint.Y, MouseDownPoint.Y), Math.Abs(MouseUpPoint.X - MouseDownPoint.X), Math.Abs(MouseUpPoint.Y - MouseDownPoint.Y)), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
							this.Modified=true;
							this.NoGridShowAll();
						}
					}
					// Mode 3 adds no region. It filters the displayed image, shows the result,
					// then walks straight up, down, right and left from the release pixel. Each
					// walk continues while the next pixel's first byte is within 6 of the current
					// one (strict tolerance 7). Every pixel visited gets its second byte set to 0
					// and its third to 255.
					if (this.AreaOfInterestMode == 3)
					{
						byte[] ana;
						ana = this.myImage.FilterImage(this.myImage.ImageToArray(pictureBoxMain.Image));
						this.pictureBoxMain.Image = this.myImage.ArrayToImage(ana , false);
						pictureBoxMain.Update();

						// Sleep required for the update method of the picturbox
						Thread.Sleep(500);

						int position;
						int pixelbytes = this.myImage.Width*3;
						int tolerance = 7;

						// Three bytes per pixel, row by row. Example: width 640 and point (10,2)
						// give 10*3 + 2*640*3 = 3870.
						position = MouseUpPoint.X*3 + MouseUpPoint.Y*this.myImage.Width*3;
						// Any exception from the walks is logged, and the marked image is then not
						// shown.
						try
						{
							while ((ana[position-pixelbytes]<(ana[position]+tolerance)) & (ana[position-pixelbytes]>(ana[position]-tolerance)))
							{
								ana[position+1]=0; ana[position+2]=255;
								position=position - pixelbytes;
								if (position < 0){break;}
							}
							position = MouseUpPoint.X*3 + MouseUpPoint.Y*this.myImage.Width*3;
							while ((ana[position + pixelbytes] < (ana[position] + tolerance)) & ana[position+pixelbytes]>(ana[position]-tolerance))
							{
								ana[position + 1] = 0; ana[position + 2] = 255;
								position = position + pixelbytes;
							}
							position= MouseUpPoint.X*3 + MouseUpPoint.Y*this.myImage.Width*3;
							while ((ana[position + 3] < (ana[position] + tolerance)) && (ana[position + 3] > (ana[position] - tolerance)))
							{
								ana[position + 1] = 0; ana[position + 2] = 255;
								position = position + 3;
							}
							position = MouseUpPoint.X*3 + MouseUpPoint.Y*this.myImage.Width*3;
							while ((ana[position - 3] < (ana[position] + tolerance)) && (ana[position - 3] > (ana[position] - tolerance)))
							{
								ana[position + 1] = 0; ana[position + 2] = 255;
								position = position - 3;
							}

							this.SuspendLayout();
							this.pictureBoxMain.Image = this.myImage.ArrayToImage(ana, false);
							this.pictureBoxMain.Invalidate();
							this.ResumeLayout();
						}
						catch (Exception ex)
						{
                            log.Error("[ISearch.Form]: " + "Generic Error" + ex.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows a hand cursor over any region and returns early, so no preview is drawn there.
		/// Otherwise it shows a cross; with no regions the cursor is left unchanged.
		/// </summary>
		private void pictureBoxMain_MouseMove(object sender, MouseEventArgs e)
		{
			if (pictureBoxMain.Image!=null)
			{
				double scaleX = (double)pictureBoxMain.Image.Width/(double)pictureBoxMain.Width;
				double scaleY = (double)pictureBoxMain.Image.Height/(double)pictureBoxMain.Height;
				Rectangle cursorRectangle = new Rectangle(new Point((int)(scaleX*e.X), (int)(scaleY*e.Y)), new Size(2,2));
				foreach (UniversalRegionType ut in AOI)
				{
					if (ut.Type == UniversalRegionType.RegionType.Polygon)
					{
						bool b= IsCursorWithinPolygonArea(e.X, e.Y, scaleX, scaleY, ut);
						if(b==true)
						{
							this.Cursor = Cursors.Hand;
							return;
						}
						this.Cursor = Cursors.Cross;
					}
					else
					{
						Rectangle reg = ut.myrect;
						if (reg.IntersectsWith(cursorRectangle))
						{
							this.Cursor = Cursors.Hand;				
							
							return;
						}
						this.Cursor = Cursors.Cross;
					}
				}
			}

			// The preview repaints from the clean base on every move, then draws the rubber band
			// from the press point to the cursor. In polygon mode it draws the vertices so far
			// plus a 2-pixel line from the last vertex to the cursor; this runs even without a
			// button held.
			if ((pictureBoxMain.Image!=null)&&(this.selectionAllowed==true)&&((this.mousepressed== true) || (this.AreaOfInterestMode == 1)))
			{
				this.NoGridShowAll();
				Graphics gr = Graphics.FromImage(pictureBoxMain.Image);
				double scaleX = (double)pictureBoxMain.Image.Width/(double)pictureBoxMain.Width;
				double scaleY = (double)pictureBoxMain.Image.Height/(double)pictureBoxMain.Height;
				if (this.AreaOfInterestMode == 0)
				{
					gr.DrawRectangle(new Pen(Color.Lime), new Rectangle(  Math.Min((int)(scaleX * e.X), MouseDownPoint.X),  Math.Min((int)(scaleY * e.Y), MouseDownPoint.Y),   Math.Abs((int)(scaleX * e.X) - MouseDownPoint.X),   Math.Abs((int)(scaleY * e.Y) - MouseDownPoint.Y)));
				}
				if (this.AreaOfInterestMode == 2)
				{
					gr.DrawEllipse(new Pen(Color.Lime), new Rectangle(  Math.Min((int)(scaleX * e.X), MouseDownPoint.X),  Math.Min((int)(scaleY * e.Y), MouseDownPoint.Y),   Math.Abs((int)(scaleX * e.X) - MouseDownPoint.X),   Math.Abs((int)(scaleY * e.Y) - MouseDownPoint.Y)));
				}
				if ((this.AreaOfInterestMode == 1) && (PolygonPoints.Count >= 1))
				{
					if (PolygonPoints.Count > 1)
					{
						gr.DrawPolygon(new Pen(Color.Lime), this.PolygonPoints.AsArray());
					}
					gr.DrawLine(new Pen(Color.Lime, 2), PolygonPoints.Item(PolygonPoints.Count-1), new Point((int)(scaleX * e.X),(int)(scaleY * e.Y)));
				}
				pictureBoxMain.Refresh();
				gr.Dispose();
			}
		}

		
		// Neues Polygon starten. 
		private void newPolygon()
		{
			PolygonPoints.Clear();
		}

		/// <summary>
		/// Shorthand for an unflipped, filled mask.
		/// </summary>
		public static byte[] CalculateMask(SolneDor.IVS.Globals.UniversalRegionTypeCollection urtc, int width, int height)
		{
			return CalculateMask(urtc, width, height,false,true);
		}
		/// <summary>
		/// Draws every region white on black at width x height, rescaling each entry of urtc in
		/// place to that size. Drawing failures for single regions are skipped silently. An empty
		/// collection yields a one-byte array. flip=true mirrors the mask vertically before it is
		/// read back, and fill=false draws outlines only.
		/// </summary>
		public static byte[] CalculateMask(SolneDor.IVS.Globals.UniversalRegionTypeCollection urtc, int width, int height, bool flip, bool fill)
		{
			Image TempImageToProcess = null;
			if (urtc.Count==0)
			{
				return new byte[1];
			}
			// 24 bit like the mask read back below; Mono's GDI+ leaves 32 bit bitmaps unflipped.
			TempImageToProcess = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			Graphics gr2 = Graphics.FromImage(TempImageToProcess);
			gr2.Clear(Color.Black);
			Color c = Color.FromArgb(255, Color.White);
			SolidBrush sb = new SolidBrush(c);
			for(int i = 0; i<urtc.Count; i++)
			{
				try
				{
					if (urtc[i] as UniversalRegionType != null)
					{
						urtc[i] = recalculateRegions(urtc[i], width, height);
						UniversalRegionType ut = urtc[i] as UniversalRegionType;
						switch (ut.Type)
						{
							case UniversalRegionType.RegionType.Rectangle:
								gr2.DrawRectangle(new Pen(Color.White), ut.myrect);
								if (fill==true)
								{
									gr2.FillRectangle(sb, ut.myrect);
								}
								break;
							case UniversalRegionType.RegionType.Ellipse:
								gr2.DrawEllipse(new Pen(Color.White), ut.myrect);
								if (fill==true)
								{
									gr2.FillEllipse(sb, ut.myrect);
								}
								break;
							case UniversalRegionType.RegionType.Polygon:
								gr2.DrawPolygon(new Pen(Color.White), ut.mypoints);
								if (fill==true)
								{
									gr2.FillPolygon(sb, ut.mypoints);
								}
								break;
							case UniversalRegionType.RegionType.Magic:
								gr2.DrawPolygon(new Pen(Color.White), ut.mypoints);
								if (fill==true)
								{
									gr2.FillPolygon(sb, ut.mypoints);
								}
								break;
						}
					}
				}
				catch{}
			}
			if (flip)
			{
				TempImageToProcess.RotateFlip(RotateFlipType.Rotate180FlipX);
			}
			byte[] ana = PrMatrixRGB.ImageToArrayEx(new Bitmap(TempImageToProcess));
			return ana;
		}

		/// <summary>
		/// This method recalculates a UniversalRegionType to a new windowsize
		/// thisway the masks are adoptable to any image size
		/// </summary>
		private static UniversalRegionType recalculateRegions(UniversalRegionType urt, int newwidth, int newheight)
		{
			// Recalculation of the regions
			// the resize method is only called, if the resolution has changed
			// in this case, the original region has to be resized
			bool sizeChanged = (urt.ResolutionX!=newwidth || urt.ResolutionY!=newheight);
			if(sizeChanged && (newwidth > 2 && newheight >2))
			{
				double scalex = ((double)newwidth)/((double)urt.ResolutionX);
				double scaley = ((double)newheight)/((double)urt.ResolutionY);
				switch (urt.Type)
				{						
					case UniversalRegionType.RegionType.Ellipse:
					case UniversalRegionType.RegionType.Rectangle:
						urt.myrect.X = (int)(urt.myrect.X * scalex);
						urt.myrect.Y = (int)(urt.myrect.Y * scaley);
						urt.myrect.Width = (int)(urt.myrect.Width * scalex);
						urt.myrect.Height = (int)(urt.myrect.Height * scaley);
						break;
					case UniversalRegionType.RegionType.Polygon:
					case UniversalRegionType.RegionType.Magic:
						for (int pointIndex = 0; pointIndex < urt.mypoints.Length; pointIndex++)
						{
							urt.mypoints[pointIndex].X = (int)(urt.mypoints[pointIndex].X * scalex);
							urt.mypoints[pointIndex].Y = (int)(urt.mypoints[pointIndex].Y * scaley);
						}
						break;
					default:
						break;
				}
				// Updating the resolution makes repeated calls at the same size no-ops. Types
				// outside the four cases only get this update.
				urt.ResolutionX=newwidth;
				urt.ResolutionY=newheight;
			}
			return urt;
		}

		/// <summary>
		/// Shows a fresh copy of imgRecon and disposes the previous display bitmap unless one of
		/// the three kept references uses it. It then rescales each region to the displayed size
		/// and draws a green outline with an alpha-50 fill. When imgRecon is null it adopts
		/// imgBackup and recurses once; with both null it does nothing.
		/// </summary>
		public void NoGridShowAll()
		{
			if (imgRecon!=null)
			{
				Image oldImage = pictureBoxMain.Image;
				pictureBoxMain.Image = new Bitmap(imgRecon);
				if (oldImage != null && oldImage != imgRecon && oldImage != imgBackup && oldImage != originalImage)
				{
					oldImage.Dispose();
				}
				Graphics gr = Graphics.FromImage(pictureBoxMain.Image);
				Color c = Color.FromArgb(50, Color.Lime);
				SolidBrush sb = new SolidBrush(c);
				for(int i = 0; i<aoi.Count; i++)
				{
					try
					{
						if (aoi[i] as UniversalRegionType != null)
						{
							AOI[i] = recalculateRegions(AOI[i], pictureBoxMain.Image.Width, pictureBoxMain.Image.Height);
							UniversalRegionType ut = AOI[i] as UniversalRegionType;
							switch (ut.Type)
							{
								case UniversalRegionType.RegionType.Rectangle:
									gr.DrawRectangle(new Pen(Color.Lime), ut.myrect);
									gr.FillRectangle(sb, ut.myrect);
									break;
								case UniversalRegionType.RegionType.Ellipse:
									gr.DrawEllipse(new Pen(Color.Lime), ut.myrect);
									gr.FillEllipse(sb, ut.myrect);
									break;
								case UniversalRegionType.RegionType.Polygon:
									gr.DrawPolygon(new Pen(Color.Lime), ut.mypoints);
									gr.FillPolygon(sb, ut.mypoints);
									break;
								case UniversalRegionType.RegionType.Magic:
									gr.DrawPolygon(new Pen(Color.Lime), ut.mypoints);
									gr.FillPolygon(sb, ut.mypoints);
									break;
							}
						}
					}
					catch(Exception ex)
					{
                        log.Error("[ISearch.Form]: " + "Generic Error" + ex.Message);
					}
				}
				pictureBoxMain.Refresh();
				gr.Dispose();
				// Selection moves to the last region, or -1 when there are none.
				selectedRegion = aoi.Count-1;
			}
			else
			{
				if (imgBackup!=null)
				{
					imgRecon = imgBackup;
					NoGridShowAll();
				}
			}
		}

		/// <summary>
		/// Menu names map to modes: item1 to 0, item2 to 2, item3 to 1, item4 to 3. These names
		/// must match the Name values set in InitializeComponent.
		/// </summary>
		private void contextMenuStripPictureBoxMain_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Name.Equals("toolStripMenuItem1"))
			{
				this.AreaOfInterestMode = 0;
			}
			if (e.ClickedItem.Name.Equals("toolStripMenuItem3"))
			{
				// Entering polygon mode replaces the display with a copy of the base, removing
				// drawn overlays. With no base yet, the current image becomes the base.
				if (imgRecon!=null)
				{
					pictureBoxMain.Image = new Bitmap(imgRecon);
					Graphics gr = Graphics.FromImage(pictureBoxMain.Image);
				}
				else
				{
					if (pictureBoxMain.Image!=null)
					{
						imgRecon=pictureBoxMain.Image;
					}
                    
				}
				this.AreaOfInterestMode = 1;
				this.newPolygon();
			}
			if (e.ClickedItem.Name.Equals("toolStripMenuItem2"))
			{
				this.AreaOfInterestMode = 2;
			}
			if (e.ClickedItem.Name.Equals("toolStripMenuItem4"))
			{
				this.AreaOfInterestMode = 3;
			}
		}

		/// <summary>
		/// Uses the node's index as the region index, which relies on tree order matching
		/// collection order.
		/// </summary>
		private void treeViewAOI_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (treeViewAOI.SelectedNode!=null)
				this.selectRegion(treeViewAOI.SelectedNode.Index);
		}
		/// <summary>
		/// Repaints everything in green first, then draws region i in red on top. selectedRegion is
		/// set after NoGridShowAll because that call overwrites it. An exception while drawing is
		/// logged.
		/// </summary>
		public void selectRegion(int i)
		{
			NoGridShowAll();
			this.selectedRegion = i;
			Graphics gr = Graphics.FromImage(this.pictureBoxMain.Image);
			Color c = Color.FromArgb(50, Color.Red);
			SolidBrush sb = new SolidBrush(c);
			try
			{
				if (aoi[i] as UniversalRegionType != null)
				{
					UniversalRegionType ut = aoi[i] as UniversalRegionType;
					switch (ut.Type)
					{
						case UniversalRegionType.RegionType.Rectangle:
							gr.DrawRectangle(new Pen(Color.Red), ut.myrect);
							gr.FillRectangle(sb, ut.myrect);
							break;
						case UniversalRegionType.RegionType.Ellipse:
							gr.DrawEllipse(new Pen(Color.Red), ut.myrect);
							gr.FillEllipse(sb, ut.myrect);
							break;
						case UniversalRegionType.RegionType.Polygon:
							gr.DrawPolygon(new Pen(Color.Red), ut.mypoints);
							gr.FillPolygon(sb, ut.mypoints);
							break;
						case UniversalRegionType.RegionType.Magic:
							gr.DrawPolygon(new Pen(Color.Red), ut.mypoints);
							gr.FillPolygon(sb, ut.mypoints);
							break;
					}
				}
				pictureBoxMain.Refresh();
			}
			catch(Exception e)
			{
                log.Error("[ISearch.Form]: " + "Generic Error" + e.Message);
			}
		}
		/// <summary>
		/// Removes the region at selectedRegion from the collection and repaints. The tree view
		/// nodes are left unchanged here.
		/// </summary>
		public void deleteActualTreeNode()
		{
			if ((AOI.Count > 0) & (selectedRegion < AOI.Count))
			{
				Modified=true;
				AOI.RemoveAt(selectedRegion);
				NoGridShowAll();
			}
		}
		/// <summary>
		/// Bounds-checked removal; an index outside 0..Count-1 is ignored.
		/// </summary>
		public void deleteTreeNode(Int32 i)
		{
			if ((AOI.Count > 0)  & (i >= 0) & (i < AOI.Count))
			{
				Modified=true;
				AOI.RemoveAt(i);
				NoGridShowAll();
			}
		}

		private void contextMenuStripTreeView_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Name.Equals("toolStripMenuItem5"))
			{
				this.deleteActualTreeNode();
			}
			if (e.ClickedItem.Name.Equals("toolStripMenuItem6"))
			{
				// Accept the selected searchregions
				this.acceptAOI();
			}
		}
		/// <summary>
		/// Renders all regions white on black onto a bitmap the size of the base, at their stored
		/// coordinates, without rescaling them. It stores the pixel array in myImage.detectionMask,
		/// then records the byte offsets of the first and last pixels whose first byte is nonzero.
		/// </summary>
		private void acceptAOI()
		{
			Image TempImageToProcess = null;
			if (this.imgRecon != null)
			{
				TempImageToProcess = new Bitmap(this.imgRecon);
			}
			else
			{
				TempImageToProcess = new Bitmap(this.pictureBoxMain.Image);
			}
			Graphics gr2 = Graphics.FromImage(TempImageToProcess);
			gr2.Clear(Color.Black);
			Color c = Color.FromArgb(255, Color.White);
			SolidBrush sb = new SolidBrush(c);
			for(int i = 0; i<aoi.Count; i++)
			{
				try
				{
					if (aoi[i] as UniversalRegionType != null)
					{
						UniversalRegionType ut = aoi[i] as UniversalRegionType;
						switch (ut.Type)
						{
							case UniversalRegionType.RegionType.Rectangle:
								gr2.DrawRectangle(new Pen(Color.White), ut.myrect);
								gr2.FillRectangle(sb, ut.myrect);
								break;
							case UniversalRegionType.RegionType.Ellipse:
								gr2.DrawEllipse(new Pen(Color.White), ut.myrect);
								gr2.FillEllipse(sb, ut.myrect);
								break;
							case UniversalRegionType.RegionType.Polygon:
								gr2.DrawPolygon(new Pen(Color.White), ut.mypoints);
								gr2.FillPolygon(sb, ut.mypoints);
								break;
							case UniversalRegionType.RegionType.Magic:
								gr2.DrawPolygon(new Pen(Color.White), ut.mypoints);
								gr2.FillPolygon(sb, ut.mypoints);
								break;
						}
					}
				}
				catch(Exception ex)
				{
                    log.Error("[ISearch.Form]: " + "Generic Error" + ex.Message);
				}
			}
			// Convert the image to an array; with this method the image will be flipped.
			// this will be an advantage when scanning the picture with PR - this is a bit crazy
			myImage.detectionMask = myImage.ImageToArray(new Bitmap(TempImageToProcess));
			
			// Find start and end of the ROI
			int i2;
			int NumberOfPoints = 0;
			// Scans in 3-byte steps. If no pixel is set, firstByteMask ends up equal to the array
			// length.
			for (i2=0; i2<myImage.detectionMask.Length; i2 = i2 + 3)
			{
				if (myImage.detectionMask[i2] > 0)
				{
					break;
				}
			}
			myImage.firstByteMask = i2;
			// Scans backwards and stops above offset 3, so an empty mask leaves lastByteMask at 3.
			// Example: a 30-byte mask with pixels 2 and 7 set gives first 6 and last 21.
			for (i2=myImage.detectionMask.Length - 3; i2>3; i2 = i2 - 3)
			{
				if (myImage.detectionMask[i2] > 0)
				{
					break;
				}
			}
			myImage.lastByteMask = i2;
            for (i2 = 0; i2 < myImage.detectionMask.Length; i2 = i2 + 3)
			{
				if (myImage.detectionMask[i2] > 0)
				{
					NumberOfPoints = NumberOfPoints + 3;
				}
			}

			int subtrahend = myImage.firstByteMask + (myImage.detectionMask.Length - myImage.lastByteMask);
			int totalPixelsInAnalysisArea = myImage.detectionMask.Length;
        }

		/// <summary>
		/// Formats the byte count in binary units with two decimals, then treats bytes/3 as a pixel
		/// count, switching to decimal megapixels at 10,000 pixels. Example: 3,145,728 gives "3
		/// Megabytes das entspricht 1.05 Megapixel". Decimal separators follow the current culture.
		/// </summary>
		public String ToByteString(int bytes)
		{
			String result = "";

			if (bytes < 1024)
			{
				result = bytes.ToString() + " Bytes";
			}
			else if ((bytes >= 1024) & (bytes < 1024*1024))
			{
				double local0 = ((double)bytes / (double)1024);
				local0 = Math.Round(local0, 2);
				result = local0.ToString() + " Kilobytes";
			}
			else
			{
				double local1 = (((double)bytes / (double)1024) / (double)1024);
				local1 = Math.Round(local1, 2);
				result = local1.ToString() + " Megabytes";
			}

			bytes = (int)(bytes / 3);
			if (bytes < 10000)
			{
				result = result + " das entspricht " + bytes.ToString() + " Pixel";
			}
			else 
			{
				double local2 = (((double)bytes / (double)1000) / (double)1000);
				local2 = Math.Round(local2, 2);
				result = result + " das entspricht " + local2.ToString() + " Megapixel";
			}

			return (result);
		}

		/// <summary>
		/// The Delete key in the tree removes the region at selectedRegion.
		/// </summary>
		private void treeViewAOI_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Delete)
			{
				deleteActualTreeNode();
			}
		}

		private void panel1_Resize(object sender, System.EventArgs e)
		{
			resizeMainPicture();
		}
		/// <summary>
		/// Fits the picture box inside the panel with margins, keeping the image aspect, and
		/// centres it. Mouse scaling assumes this aspect match. Example: a 806x606 panel and a
		/// 1024x682 image give a 797x530 box at (5,38).
		/// </summary>
		private void resizeMainPicture()
		{
			if (this.pictureBoxMain.Image!=null)
			{
				double imgRatio = (double)this.pictureBoxMain.Image.Width/(double)this.pictureBoxMain.Image.Height;
				double panelRatio = (double)(panel1.Width-6)/(double)(panel1.Height-6);
				if (imgRatio>=panelRatio)
				{
					pictureBoxMain.Size = new Size(panel1.Width-6-3, (int)((panel1.Width-6-3)/imgRatio));
				}
				else
				{
					pictureBoxMain.Size = new Size((int)((panel1.Height-6-3)*imgRatio), panel1.Height-6-3);
				}
				pictureBoxMain.Location = new Point((panel1.Width/2)-(pictureBoxMain.Width/2), (panel1.Height/2)-(pictureBoxMain.Height/2));
			}
			else
			{
				// With no image the box fills the panel minus the 6-pixel margin.
				pictureBoxMain.Size = new Size(panel1.Width-6, panel1.Height-6);
			}
		}

		/// <summary>
		/// Delete pressed on the picture box removes the region at selectedRegion, bounds-checked
		/// by deleteTreeNode.
		/// </summary>
		private void pictureBoxMain_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode==Keys.Delete)
			{
				deleteTreeNode(this.selectedRegion);
			}
		}

		/// <summary>
		/// Leaving the panel abandons any polygon in progress.
		/// </summary>
		private void panel1_MouseLeave(object sender, System.EventArgs e)
		{
			PolygonPoints.Clear();
		}

		/// <summary>
		/// Same Delete handling at form level, for when focus is not on the picture box.
		/// </summary>
		private void RegionSelectionForm_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode==Keys.Delete)
			{
				deleteTreeNode(this.selectedRegion);
			}
		}

		/// <summary>
		/// Menu entry that removes the region at selectedRegion, the same one MouseDown
		/// highlighted.
		/// </summary>
		private void ToolStripMenuItemRegionDelete_Click(object sender, System.EventArgs e)
		{
			deleteTreeNode(this.selectedRegion);
		}

		/// <summary>
		/// Repaints all regions in green, dropping the red highlight.
		/// </summary>
		private void alleAnzeigenToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			NoGridShowAll();
		}

		/// <summary>
		/// Clears regions and tree nodes together, then repaints. Modified is not set here.
		/// </summary>
		private void alleLöschenToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			aoi.Clear();
			treeViewAOI.Nodes.Clear();
			NoGridShowAll();
		}

		private void contextMenuStripPictureBoxMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void buttonDone_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Keeps the panel at full width with 30 pixels free below it, matching
		/// showAsPseudoControl.
		/// </summary>
		private void RegionSelectionForm_Resize(object sender, System.EventArgs e)
		{
			panel1.Width = this.Width;
			panel1.Height = this.Height-30;
		}

		/// <summary>
		/// Closes the form, then passes the collection to the callback stored by
		/// showAsPseudoControl.
		/// </summary>
		private void buttonDone_Click_1(object sender, System.EventArgs e)
		{
			this.Close();
			this.SRCB(this.AOI);
		}

		/// <summary>
		/// Restores the normal cursor once the mouse leaves the picture.
		/// </summary>
		private void pictureBoxMain_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.Arrow;
		}

		/// <summary>
		/// Cross cursor on entry; MouseMove then switches to a hand over regions.
		/// </summary>
		private void pictureBoxMain_MouseEnter(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.Cross;
		}

		private Label labelDescription;

		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Disposes the designer container, which holds the context menu.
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

		/// <summary>
		/// Designer wiring. Texts and layout come from resources, and the menu Name values set here
		/// are what contextMenuStripPictureBoxMain_ItemClicked compares against.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolneDor.IVS.RegionSelection.RegionSelectionForm));
            this.pictureBoxMain = new System.Windows.Forms.PictureBox();
            this.contextMenuStripPictureBoxMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemRegionDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.alleAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alleLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewAOI = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonDone = new System.Windows.Forms.Button();
            this.labelDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
            this.contextMenuStripPictureBoxMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxMain
            // 
            this.pictureBoxMain.ContextMenuStrip = this.contextMenuStripPictureBoxMain;
            this.pictureBoxMain.Cursor = System.Windows.Forms.Cursors.Cross;
            resources.ApplyResources(this.pictureBoxMain, "pictureBoxMain");
            this.pictureBoxMain.Name = "pictureBoxMain";
            this.pictureBoxMain.TabStop = false;
            this.pictureBoxMain.MouseLeave += new System.EventHandler(this.pictureBoxMain_MouseLeave);
            this.pictureBoxMain.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pictureBoxMain_PreviewKeyDown);
            this.pictureBoxMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseMove);
            this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseDown);
            this.pictureBoxMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseUp);
            this.pictureBoxMain.MouseEnter += new System.EventHandler(this.pictureBoxMain_MouseEnter);
            // 
            // contextMenuStripPictureBoxMain
            // 
            this.contextMenuStripPictureBoxMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.ToolStripMenuItemRegionDelete,
            this.alleAnzeigenToolStripMenuItem,
            this.alleLöschenToolStripMenuItem});
            this.contextMenuStripPictureBoxMain.Name = "contextMenuStripPictureBoxMain";
            resources.ApplyResources(this.contextMenuStripPictureBoxMain, "contextMenuStripPictureBoxMain");
            this.contextMenuStripPictureBoxMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripPictureBoxMain_ItemClicked);
            this.contextMenuStripPictureBoxMain.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPictureBoxMain_Opening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // ToolStripMenuItemRegionDelete
            // 
            this.ToolStripMenuItemRegionDelete.Name = "ToolStripMenuItemRegionDelete";
            resources.ApplyResources(this.ToolStripMenuItemRegionDelete, "ToolStripMenuItemRegionDelete");
            this.ToolStripMenuItemRegionDelete.Click += new System.EventHandler(this.ToolStripMenuItemRegionDelete_Click);
            // 
            // alleAnzeigenToolStripMenuItem
            // 
            this.alleAnzeigenToolStripMenuItem.Name = "alleAnzeigenToolStripMenuItem";
            resources.ApplyResources(this.alleAnzeigenToolStripMenuItem, "alleAnzeigenToolStripMenuItem");
            this.alleAnzeigenToolStripMenuItem.Click += new System.EventHandler(this.alleAnzeigenToolStripMenuItem_Click);
            // 
            // alleLöschenToolStripMenuItem
            // 
            this.alleLöschenToolStripMenuItem.Name = "alleLöschenToolStripMenuItem";
            resources.ApplyResources(this.alleLöschenToolStripMenuItem, "alleLöschenToolStripMenuItem");
            this.alleLöschenToolStripMenuItem.Click += new System.EventHandler(this.alleLöschenToolStripMenuItem_Click);
            // 
            // treeViewAOI
            // 
            resources.ApplyResources(this.treeViewAOI, "treeViewAOI");
            this.treeViewAOI.Name = "treeViewAOI";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.treeViewAOI);
            this.panel1.Controls.Add(this.pictureBoxMain);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // buttonDone
            // 
            resources.ApplyResources(this.buttonDone, "buttonDone");
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click_1);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // RegionSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDone);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegionSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this.RegionSelectionForm_Resize);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.RegionSelectionForm_PreviewKeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.contextMenuStripPictureBoxMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

			#endregion

		}
}
