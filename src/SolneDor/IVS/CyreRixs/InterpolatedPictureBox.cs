using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;
using System.Reflection;
using System.Diagnostics;
 
using SolneDor.IVS.Utils;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CyreRixs
{
    /// <summary>
    /// Hidden from the designer toolbox, but it can still be created in code.
    /// </summary>
    [ToolboxItem(false)]
    public class InterpolatedPictureBox : PictureBox
    {
        #region variables
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// The logger is named after this class, so its entries can be filtered by type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Beinhaltet den gewünschten Render-Modus.
        /// </summary>
        private RenderModeType renderMode;
        /// <summary>
        /// Kennzeichnet ob der Render-Modus seit dem letzten Zeichnen geändert wurde.
        /// </summary>
        private bool RenderModeTypeChanged;

        /// <summary>
        /// Stellt den gewünschten Render-Modus ein oder liefert diesen zurück.
        /// </summary>
        public RenderModeType RenderMode {
            get
            {
                return this.renderMode;
            }
            set
            {
                this.renderMode = value;
                // Setting any value, even the current one, marks the mode as changed, so the next
                // repaint applies it.
                this.RenderModeTypeChanged = true;
            }
        }

        public InterpolatedPictureBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // With both images null, no placeholder is drawn while an image loads or after loading
            // fails.
            this.ErrorImage = null;
            this.InitialImage = null;
        }
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from the finalizer.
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

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                //RenderModeType überprüfen, falls Änderung -> Interpolation anpassen
                if (this.RenderModeTypeChanged)
                {
                    // The flag is cleared here; the interpolation mode is written on every paint,
                    // since each paint receives a new Graphics.
                    this.RenderModeTypeChanged = false; //Änderung angewendet -> wieder zurücksetzen
                }
                {

                    // Quality maps to bilinear; every other value falls back to nearest neighbour.
                    if (this.renderMode == RenderModeType.HighQuality)
                    {
                        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                    }
                    else
                    {
                        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    }
                }

                // Call render event handler(s).
                base.OnPaint(e);
            }
            catch (System.ArgumentException ex)
            {
                // This exception occurs when calling the dispose-method while onpaint is still running.
                // -> nothing to worry about
                log.Warn("[InterpolatedPictureBox.OnPaint] ArgumentException (nothing to worry about): " + ex.Message);
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged with its stack trace and swallowed, so a paint error
                // never escapes to the screen.
                log.Error("Error in InterpolatedPictureBox.OnPaint:" + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The same logging pattern as in OnPaint: an ArgumentException is only a warning,
            // anything else an error.
            try
            {
                base.OnEnabledChanged(e);
            }
            catch (System.ArgumentException ex)
            {
                log.Warn("[InterpolatedPictureBox.OnEnabledChanged] ArgumentException (nothing to worry about): " + ex.Message);
            }
            catch (System.Exception ex)
            {
                log.Error("Error in InterpolatedPictureBox.OnEnabledChanged:" + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            try
            {
                base.OnVisibleChanged(e);
            }
            catch (System.ArgumentException ex)
            {
                log.Warn("[InterpolatedPictureBox.OnVisibleChanged] ArgumentException (nothing to worry about): " + ex.Message);
            }
            catch (System.Exception ex)
            {
                log.Error("Error in InterpolatedPictureBox.OnVisibleChanged:" + ex.Message + ex.StackTrace);
            }
        }

 
    }
}
