/*
 * Shows a web page in a grid tile. Init creates a browser control filling the Contents area, sets
 * its home page to the URL of the tile's WebPage entity, and forwards the browser's click, mouse
 * and drag events so they are raised by the tile itself. Mouse positions are translated from the
 * browser's client space to the tile's, so handlers on the tile see tile-relative coordinates. The
 * preferred size is a constant 800 by 600 content area plus the base header size.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SolneDor.SolneDorClasses;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridObjects
{
    [ToolboxItem(false)]
    public class WebPageGridObject : GridObject
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region private
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in Init; stays null until then.
        /// </summary>
        private SolneDorWebBrowser solneDorWebBrowser;
        #endregion

        public WebPageGridObject(IEntity ent)
            : base(ent)
        {
            InitializeComponent();
        }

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
        }

        /// <summary>
        /// A failed base Init is returned before any browser is created.
        /// </summary>
        public override Error Init()
        {
            Error err = base.Init();
            if (err != Error.OK)
                return err;

            this.solneDorWebBrowser = new SolneDorWebBrowser();
            this.Contents.Controls.Add(this.solneDorWebBrowser);
           
            this.solneDorWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.solneDorWebBrowser.Dock = DockStyle.Fill;
            this.solneDorWebBrowser.Size = this.Contents.Size;
            this.solneDorWebBrowser.Name = "webBrowser";

             this.solneDorWebBrowser.TabStop = false;


             // Forwarding lets code subscribed to the tile's events keep working while the pointer
             // is over the browser, which as a child control receives these events instead of the
             // tile.
             this.solneDorWebBrowser.Click +=new EventHandler(solneDorWebBrowser_Click);
             this.solneDorWebBrowser.DoubleClick +=new EventHandler(solneDorWebBrowser_DoubleClick);
             this.solneDorWebBrowser.MouseDown +=new MouseEventHandler(solneDorWebBrowser_MouseDown);
             this.solneDorWebBrowser.MouseUp += new MouseEventHandler(solneDorWebBrowser_MouseUp);
             this.solneDorWebBrowser.MouseMove +=new MouseEventHandler(solneDorWebBrowser_MouseMove);
             this.solneDorWebBrowser.MouseEnter +=new EventHandler(solneDorWebBrowser_MouseEnter);
             this.solneDorWebBrowser.MouseLeave +=new EventHandler(solneDorWebBrowser_MouseLeave);
             // Drag
             this.solneDorWebBrowser.DragEnter +=new DragEventHandler(solneDorWebBrowser_DragEnter);
             this.solneDorWebBrowser.DragLeave += new EventHandler(solneDorWebBrowser_DragLeave);
             this.solneDorWebBrowser.DragOver +=new DragEventHandler(solneDorWebBrowser_DragOver);
             this.solneDorWebBrowser.DragDrop +=new DragEventHandler(solneDorWebBrowser_DragDrop);

             // The cast throws InvalidCastException if the entity is not a WebPage, so this tile
             // works only with that entity type.
             WebPage ent = (WebPage)this.Entity;
            
             solneDorWebBrowser.HomePage = ent.URL;

            return Error.OK;
         
        }

        /// <summary>
        /// Raises the tile's own Click event for a click on the browser.
        /// </summary>
        private void solneDorWebBrowser_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }
        private void solneDorWebBrowser_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }
          /// <summary>
          /// Converts through screen coordinates: if the browser's origin is 20 pixels below the
          /// tile's, a browser point (5, 5) becomes (5, 25). Button, clicks and wheel delta pass
          /// through unchanged.
          /// </summary>
          private void solneDorWebBrowser_MouseDown(object sender, MouseEventArgs e)
          {
              // Translate coordinates relative to this grid von sender        
              Point mouse = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
              mouse = this.PointToClient(mouse);
              OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, mouse.X, mouse.Y, e.Delta));
          }
          private void solneDorWebBrowser_MouseUp(object sender, MouseEventArgs e)
          {
              // Translate coordinates relative to this grid von sender        
              Point mouse = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
              mouse = this.PointToClient(mouse);
              OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, mouse.X, mouse.Y, e.Delta));
          }
          private void solneDorWebBrowser_MouseEnter(object sender, EventArgs e)
          {
              OnMouseEnter(e);
          }
          private void solneDorWebBrowser_MouseLeave(object sender, EventArgs e)
          {
              OnMouseLeave(e);
          }
          /// <summary>
          /// Same translation as for MouseDown, so the tile sees matching down, up and move
          /// positions.
          /// </summary>
          private void solneDorWebBrowser_MouseMove(object sender, MouseEventArgs e)
          {
              // Translate coordinates relative to this grid von sender        
              Point mouse = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
              mouse = this.PointToClient(mouse);
              OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, mouse.X, mouse.Y, e.Delta));
          }
          /// <summary>
          /// Drag arguments pass through as they are, since their X and Y are already screen
          /// coordinates.
          /// </summary>
          private void solneDorWebBrowser_DragDrop(object sender, DragEventArgs e)
          {
              OnDragDrop(e);
          }
          private void solneDorWebBrowser_DragOver(object sender, DragEventArgs e)
          {
              OnDragOver(e);
          }
          private void solneDorWebBrowser_DragLeave(object sender, EventArgs e)
          {
              OnDragLeave(e);
          }
          private void solneDorWebBrowser_DragEnter(object sender, DragEventArgs e)
          {
              OnDragEnter(e);
          }

        #region public properties

        public override int PreferredWidth
        {
            get
            {
                int IheaderWidth = base.PreferredWidth;
                // Constant 800 pixel content width whatever the page; a base width of 10 gives
                // 810.
                return 800 + IheaderWidth;
            }
        }

        public override int PreferredHeight
        {
            get{
                int IheaderHeight = base.PreferredHeight;
                // Constant 600 pixel content height, added to the base height.
                return 600 + IheaderHeight;
            }
        }

        #endregion
    }
}
