/*
 * Fills an otherwise empty grid tile with a disabled picture control that shows the shared
 * background image. When the tile is the focus tile, a focus bitmap is blended over the background
 * and a localized caption is shown; leaving focus restores the plain background and clears the
 * caption. Init has to run first, because it creates the picture control that the preferred size,
 * focus and message members depend on. FocusTileBackgroundOn is shared between the focus property
 * and the blend routine, so the blend is done once per switch into focus.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.SolneDorClasses;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using System.Drawing.Imaging;
using System.Reflection;

namespace SolneDor.IVS.GridObjects
{
    [ToolboxItem(false)]
    public class EmptyGridObject : GridObject
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set once the blended focus image is shown, so repeated reads or sets of IsFocusTile do
        /// not redo the per-pixel blend.
        /// </summary>
        private bool FocusTileBackgroundOn = false;

        public EmptyGridObject(IEntity ent)
            : base(ent)
        {
            InitializeComponent();
            // Renames the entity passed in to a constant name.
            ent.Name = "SolneDor";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Nulling the field after dispose lets the null checks in the other members skip
                // the picture control.
                if(this.cyreRix != null)
                {
                    this.cyreRix.Dispose();
                    this.Controls.Remove(this.cyreRix);
                    this.cyreRix = null;
                }

                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public override Error Init()
        {
            Error err = base.Init();
            if (err != Error.OK)
                return err;

            this.cyreRix = new DShowPicture();
            this.cyreRix.Init(null, StreamType.Live);
            Contents.Controls.Add(this.cyreRix);
           
            

            cyreRix.BorderStyle= System.Windows.Forms.BorderStyle.None;
            cyreRix.Location = new System.Drawing.Point(0, 0);
            cyreRix.Dock = DockStyle.Fill;
            cyreRix.Size = Contents.Size;
            cyreRix.Name = "pictureBox1";
            cyreRix.TabStop = false;
            // Disabled so the picture control takes no mouse or keyboard input.
            cyreRix.Enabled = false;
            if( GridObject.SolneDorBackgroundImage != null )
                this.cyreRix.SetImageData(new NewImageEventArgs(GridObject.SolneDorBackgroundImage, 0, 3, Error.OK));

           

             
            // Reading IsFocusTile here runs its getter. Now that the picture control exists, the
            // getter also applies the focus image or the plain background.
            if (this.IsFocusTile)
                this.BackColor = ColorFocusTile;
            else
                this.BackColor = ColorUnselected;
            return Error.OK;
        }

        #region public properties

        /// <summary>
        /// PreferredWidth
        /// </summary>
        public override int PreferredWidth
        {
            get
            {
                int IheaderWidth = base.PreferredWidth;
                // Returns -1 before Init has created the picture control; otherwise, for example,
                // a 640 pixel wide image and a base width of 10 give 650.
                if (cyreRix == null)
                    return -1;
                return (int)(this.cyreRix.ImageWidth) + IheaderWidth;
            }
        }

        /// <summary>
        /// PreferredHeight
        /// </summary>
        public override int PreferredHeight
        {
            get
            {
                int IheaderHeight = base.PreferredHeight;
                if (cyreRix == null)
                    return -1;
                return (int)(this.cyreRix.ImageHeight) + IheaderHeight;
            }
        }

        #endregion


        private void ShowServiceMessage(string message)
        {
            if(cyreRix != null)
                cyreRix.ShowServiceMessage(message);
        }

        /// <summary>
        /// Shows the blended image through the picture control's error image slot.
        /// </summary>
        private void OnNewBackgroundImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            cyreRix.SetErrorImage(newImageEventArgs);
        }

        #region FocusTile

        /// <summary>
        /// Both accessors switch the picture between the blended focus image with caption and the
        /// plain background without caption. The getter does this on every read, based on the base
        /// flag.
        /// </summary>
        public override bool IsFocusTile
        {
            get
            {
                if (cyreRix != null)
                {
                    if (base.IsFocusTile)
                    {
                        ShowBackgroundImageForFocusTile();
                        ShowServiceMessage(Constants.GetString(Constants.STR_FOCUSTILE_NAME));
                        FocusTileBackgroundOn = true;
                    }
                    else
                    {
                        ShowServiceMessage("");
                        if (GridObject.SolneDorBackgroundImage != null)
                            cyreRix.SetImageData(new NewImageEventArgs(GridObject.SolneDorBackgroundImage, 0, 3, Error.OK));
                        FocusTileBackgroundOn = false;
                    }
                }
                return base.IsFocusTile;
            }
            set
            {
                base.IsFocusTile = value;
                if (value == true)
                {
                    ShowBackgroundImageForFocusTile();
                    ShowServiceMessage(Constants.GetString(Constants.STR_FOCUSTILE_NAME));
                    FocusTileBackgroundOn = true;
                }
                else
                {
                    ShowServiceMessage("");
                    if (cyreRix != null && GridObject.SolneDorBackgroundImage != null)
                        cyreRix.SetImageData(new NewImageEventArgs(GridObject.SolneDorBackgroundImage, 0, 3, Error.OK));
                    FocusTileBackgroundOn = false;
                }
            }
        }

        /// <summary>
        /// Matches OnNewBackgroundImage so that method can be passed to Utilities.Invoke.
        /// </summary>
        private delegate void OnNewBackgroundImageDelegate(object sender, NewImageEventArgs newImageEventArgs);

        /// <summary>
        /// Blends the focus bitmap over the background image at a constant weight and hands the
        /// result to the picture control. It goes through Utilities.Invoke when Utilities reports
        /// that a thread switch is needed.
        /// </summary>
        private void ShowBackgroundImageForFocusTile()
        {
            if (this.FocusTileBackgroundOn) return;

            try
            {
                int Width = -1;
                int Height = -1;
                // Weight of the background in percent; the focus bitmap gets the remaining 80.
                int AlphaValue = 20; // 0% - 100%
                byte[] ArrayDest = new byte[0];

                // get the background image
                if (GridObject.SolneDorBackgroundImage != null)
                {
                    ArrayDest = ImageHelperClass.ImageToArray(GridObject.SolneDorBackgroundImage);
                    Width = GridObject.SolneDorBackgroundImage.Width;
                    Height = GridObject.SolneDorBackgroundImage.Height;
                }
                // get the focus image
                Bitmap focused = Properties.Resources.Fehler_Focus;
                Bitmap focusedResized = null;
                if (focused != null)
                {
                    // Rescales the background to the focus bitmap's size, so both byte arrays have
                    // the same layout and the blend can index them with one offset.
                    if (focused.Width != Width || focused.Height != Height)
                    {
                        focusedResized = ImageHelperClass.ResizeBitmap(ImageHelperClass.ArrayToImage(ref ArrayDest, Width, Height), focused.Width, focused.Height, false);
                        ArrayDest = ImageHelperClass.ImageToArray(focusedResized);
                        Width = focused.Width;
                        Height = focused.Height;
                    }
                }
                else
                    return;


                // calc new Image
                int row;
                int col;
                int offset = 0;
                byte[] ArraySource = ImageHelperClass.ImageToArray(focused);
                for (row = 0; row < Height; row++)
                {
                    // Each row starts Width * 3 bytes after the previous one, so both arrays are
                    // expected to hold three bytes per pixel with no row padding.
                    offset = row * Width * 3;
                    //offset ist im BGR Format
                    for (col = 0; col < Width; col++)
                    {
                        // Per channel the result is (background * 20 + focus * 80) / 100. For
                        // example, a background byte of 200 and a focus byte of 50 give (4000 +
                        // 4000) / 100 = 80.
                        ArrayDest[offset] = (byte)((ArrayDest[offset] * AlphaValue + ArraySource[offset] * (100 - AlphaValue)) / 100);
                        ArrayDest[offset + 1] = (byte)((ArrayDest[offset + 1] * AlphaValue + ArraySource[offset + 1] * (100 - AlphaValue)) / 100);
                        ArrayDest[offset + 2] = (byte)((ArrayDest[offset + 2] * AlphaValue + ArraySource[offset + 2] * (100 - AlphaValue)) / 100);
                        offset += 3;
                    }
                }
                // set the new image
                if (Utilities.InvokeRequired)
                {
                    OnNewBackgroundImageDelegate del = new OnNewBackgroundImageDelegate(OnNewBackgroundImage);
                    Utilities.Invoke(del, new object[] {
				this,
            new NewImageEventArgs(ImageHelperClass.ArrayToImage(ref ArrayDest, Width, Height),0,100, Error.OK)                   
                        });
                }
                else
                {
                    OnNewBackgroundImage(this, new NewImageEventArgs(ImageHelperClass.ArrayToImage(ref ArrayDest, Width, Height), 0, 100, Error.OK));
                }
            }
            catch (System.ObjectDisposedException ex)
            {
                // A disposed object during the update is only logged at debug level; any other
                // failure is logged as an error.
                log.Debug(ex.Message);
            }
            catch (System.Exception ex)
            {
                log.Error("Error During ShowBackgroundImageForFocusTile", ex);
            }
        }

        #endregion
    }
}
