/*
 * Shows a camera as a small preview with no title bar, sized from TargetSize and the image's
 * aspect ratio, and placed over a given layout object inside its parent. The two-argument Init
 * stores that object's location and size as the anchor; the parameterless Init turns off vertical
 * placement. Both select the object after base initialization. Plain resizing, title bar display
 * and mouse move handling are turned into no-ops.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using SolneDor.SolneDorClasses;

namespace SolneDor.IVS.GridObjects
{
    [ToolboxItem(false)]
   public class PreviewCameraGridObject : CameraGridObject
    {
       private Point LayoutObjectLocation;
       private Size LayoutObjectSize;
       private bool NoLocationCorrection = false;
       /// <summary>
       /// Preview box in pixels; its 40:30 ratio decides which side of the image is held to the
       /// box.
       /// </summary>
       public Size TargetSize = new Size(40, 30); 
        public PreviewCameraGridObject(IEntity ent)
            : base(ent)
        {
            this.TitlebarHeight = 0;
            this.TitlebarObjectSize = 0;
            this.SpaceForTitlebarHeight = 0;
        }

        public Error Init(Point LayoutObjectLocation, Size LayoutObjectSize)
        {
           this.LayoutObjectLocation = LayoutObjectLocation;
            this.LayoutObjectSize = LayoutObjectSize;
            Error err = base.Init();
            if (err != Error.OK)
                return err;
            this.AutoHideStatusLine = true;
            ObjSelect();
            return Error.OK;
        }


        public override Error Init()
        {
            Error err = base.Init();
            if (err != Error.OK)
                return err;
            this.AutoHideStatusLine = true;
            this.NoLocationCorrection = true;
            ObjSelect();
            return Error.OK;
        }

        internal override void ResizeCamImage()
        {
        }
        /// <summary>
        /// Sizes the picture and this control from the image ratio, then centres the preview
        /// horizontally on the anchor, kept inside the parent. It places the preview above the
        /// anchor or, without room, 15 pixels below it; the control must already have a parent.
        /// </summary>
        internal override void ResizeCamImagePreserveRatio2(short imageWidth, short imageHeight)
        {
            double PicRatio;
            if (this.cyreRix == null)
                PicRatio = 4d / 3d;
            else
            {
                // Both values at -1 mean no image size is known yet, so a 4:3 ratio is assumed.
                if (imageWidth == -1 && imageHeight == -1)
                {
                    this.bmpWidth = 4f / 3f;
                    this.bmpHeight = 1f;
                    PicRatio = 4d / 3d;
                }
                else
                    PicRatio = (double)imageWidth / (double)imageHeight;
            }
            

            double FrameRatio = (double)this.TargetSize.Width / (double)this.TargetSize.Height;
            int Width;
            int Height;
            // Despite their names, Height holds the new width and Width holds the new height; they
            // are swapped back when the Size is built. With TargetSize 40x30, a 1920x1080 image
            // (ratio 1.78 > 1.33) gives width 40 and height (int)(40 / 1.78) = 22, and a 4:3 image
            // gives 40x30.
            if (PicRatio > FrameRatio)
            {
                if (PicRatio <= 0)
                    return;
                Height = this.TargetSize.Width;
                if (Height < Constants.MIN_IMAGE_SIZE)
                    Height = Constants.MIN_IMAGE_SIZE;
                Width = (int)(this.TargetSize.Width / PicRatio);
                if (Width < Constants.MIN_IMAGE_SIZE)
                    Width = Constants.MIN_IMAGE_SIZE;
            }
            else
            {
                Width = this.TargetSize.Height;
                if (Width < Constants.MIN_IMAGE_SIZE)
                    Width = Constants.MIN_IMAGE_SIZE;
                Height = (int)(this.TargetSize.Height * PicRatio);
                if (Height < Constants.MIN_IMAGE_SIZE)
                    Height = Constants.MIN_IMAGE_SIZE;

            }


            if (this.cyreRix != null)
            {

                Size NewCyreRixSize = new Size(Height, Width);
                if (!this.cyreRix.Size.Equals(NewCyreRixSize))
                    this.cyreRix.Size = NewCyreRixSize;

                Point NewCyreRixLocation = new Point(0, 0);
                if (!this.cyreRix.Location.Equals(NewCyreRixLocation))
                    this.cyreRix.Location = NewCyreRixLocation;

            }


            Size NewSize = this.cyreRix != null ? new Size(this.cyreRix.Size.Width, this.cyreRix.Size.Height) : new Size(Height, Width);
            this.Size = NewSize;
            // Centres on the anchor: X 100, anchor width 200 and a 40 pixel preview give 100 + 100
            // - 20 = 180, which is then clamped to stay within the parent.
            int NewPositionX = LayoutObjectLocation.X + LayoutObjectSize.Width / 2 - this.Size.Width/2;
            if (NewPositionX < 0)
                NewPositionX = 0;
            if (NewPositionX + this.Width > this.Parent.Width)
                NewPositionX = this.Parent.Width - this.Width;
            if (!this.NoLocationCorrection)
            {
                if (LayoutObjectLocation.Y - this.Height > 0)
                {
                    this.Location = new Point(NewPositionX, LayoutObjectLocation.Y - this.Height);
                }
                else
                {
                    this.Location = new Point(NewPositionX, LayoutObjectLocation.Y + LayoutObjectSize.Height + 15);
                }
            }
        }

        protected override void MakeTitleBarVisible(bool OnOff)
        {
            
        }

        protected override void cyreRix_MouseMove(object sender, MouseEventArgs e)
        {
           
        }

   
    }
}
