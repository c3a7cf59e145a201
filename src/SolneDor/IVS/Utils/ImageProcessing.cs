using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using log4net;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// This class provides methods to process images
    /// </summary>
    public class ImageProcessing
    {
        //! logging via log4net
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region OVERRIDES
        /// <summary>
        /// class name
        /// </summary>
        private const string _class = "ImageProcessing";
        protected virtual string getName() { return _class; }
        #endregion OVERRIDES

        #region CONTRUCTORS
        /// <summary>
        /// private constructor since class shall not be instantiated
        /// </summary>
        private ImageProcessing()
        {
        }
        #endregion CONTRUCTORS

        #region PROPERTIES & EVENTS
        #endregion PROPERTIES & EVENTS

        #region FUNCTIONS
        /// <summary>
        /// flips the image horizontally and vertically
        /// </summary>
        /// <param name="img">the image</param>
        /// <returns>the resulting image</returns>
        public static Image RotateFlip(Image img)
        {
            // Clone keeps the caller's image untouched; RotateFlip works in place, so without the
            // copy the source would be turned.
            Image _img = (Image)img.Clone();
            _img.RotateFlip(RotateFlipType.Rotate180FlipNone);
            return (_img);
        }

        /// <summary>
        /// flips the image horizontally
        /// </summary>
        /// <param name="img">the image</param>
        /// <returns>the resulting image</returns>
        public static Image FlipX(Image img)
        {
            Image _img = (Image)img.Clone();
            _img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return (_img);
        }

        /// <summary>
        /// flips the image vertically
        /// </summary>
        /// <param name="img">the image</param>
        /// <returns>the resulting image</returns>
        public static Image FlipY(Image img)
        {
            Image _img = (Image)img.Clone();
            _img.RotateFlip(RotateFlipType.Rotate180FlipX);
            // A 180 degree turn followed by a horizontal mirror leaves a vertical mirror.
            return (_img);
        }

        /// <summary>
        /// rotates the image
        /// </summary>
        /// <param name="img">the image</param>
        /// <param name="degrees">the angle</param>
        /// <param name="origin">the center of rotation</param>
        /// <returns>the rotated image</returns>
        public static Image Rotate(Image img, float degrees, Point origin)
        {
            // The output has the source's size, so corners turned outside the rectangle are cut
            // off and uncovered areas stay transparent.
            Bitmap _b = new System.Drawing.Bitmap(img.Width, img.Height);
            Graphics _g = Graphics.FromImage(_b);
            Matrix _matrix = new Matrix();  // matrix that is provided with rotation values

            // transform the image
            _matrix.RotateAt(degrees, new PointF(origin.X, origin.Y), MatrixOrder.Append);
            // RotateAt with Append turns about origin instead of the top left corner; for example
            // 90 degrees about (50,50) maps (100,50) to (50,100).
            _g.Transform = _matrix;

            // draw the result
            _g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
            _g.Dispose();

            return (_b);
        }

        /// <summary>
        /// converts the image to a grey scale image
        /// </summary>
        /// <param name="img">the source image</param>
        /// <returns>the resulting image</returns>
        public static Image GreyScale(Image img)
        {
            Bitmap _b = new Bitmap(img.Width, img.Height);
            Graphics _g = Graphics.FromImage(_b);

            // create image attribute object with the new color matrix
            float [][] _col = new float [][]	{	new float []{0.3f,	0.3f,	0.3f,	0,	0},
													new float []{0.59f,	0.59f,	0.59f,	0,	0},
													new float []{0.11f,	0.11f,	0.11f,	0,	0},
													new float []{0,		0,		0,		1,	0,	0},
													new float []{0,		0,		0,		0,	1,	0},
													new float []{0,		0,		0,		0,	0,	1}};

            ColorMatrix _colmat = new ColorMatrix(_col);
            ImageAttributes _iatt = new ImageAttributes();
            _iatt.SetColorMatrix(_colmat);

            // paint the source image using color matrix attributes
            _g.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, _iatt);
            _g.Dispose();

            return (_b);
        }

        /// <summary>
        /// print the watermark text in the lower left corner of the image
        /// </summary>
        /// <param name="image">the image</param>
        /// <param name="watermarkText">a string</param>
        /// <returns>the resulting image</returns>
        public static Image Watermark(Image image, string watermarkText)
        {
            // The default alpha of 75 out of 255 leaves the text mostly see-through.
            return (ImageProcessing.Watermark(image, watermarkText, 75));
        }

        /// <summary>
        /// print the watermark text in the lower left corner of the image
        /// </summary>
        /// <param name="image">the image</param>
        /// <param name="watermarkText">a string</param>
        /// <param name="alpha">the alpha value of the texture</param>
        /// <returns>the resulting image</returns>
        public static Image Watermark(Image image, string watermarkText, int alpha)
        {
            // maximum 99 % transparency
            if (alpha <= 0)
            {
                alpha = 1;
            }

            // minimum 1 % transparency
            if (100 <= alpha)
            {
                alpha = 99;
            }

            int _Width = image.Width;
            int _Height = image.Height;

            // create the image to draw onto
            Bitmap _bitmap = new Bitmap(_Width, _Height, PixelFormat.Format24bppRgb);
            // A picture without a resolution (a JPEG frame without one, as Mono's GDI+ reads it)
            // keeps the new bitmap's own, which SetResolution would refuse.
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
            {
                _bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            }

            // get the image graphics
            Graphics _g = Graphics.FromImage(_bitmap);
            _g.SmoothingMode = SmoothingMode.AntiAlias;

            // copy image to draw onto
            _g.DrawImage(image, new Rectangle(0, 0, _Width, _Height), 0, 0, _Width, _Height, GraphicsUnit.Pixel);
            
            // Starting font height is 4 % of the image height, for example 480 px gives 19 px, and
            // it never goes below 7 px.
            int _size = (int) ((float)_Height * 0.04);	// scale size dependent on height
            if (_size < 7)
            {
                _size = 7;	                            // minimum size is 7
            }

            Font _font = null;

            SizeF _size2 = new SizeF();

            // find biggest size of font regarding the image size
            for (int i = _size; i >= 7; i--)
            {
                _font = new Font("arial", i, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel);
                _size2 = _g.MeasureString(watermarkText, _font);

                // The ushort casts wrap for widths above 65535.
                if ((ushort)_size2.Width + 5 < (ushort)_Width)
                {
                    break;
                }
            }

            int _margin = (int) ((float)_Height * 0.04);
            // The text centre sits one margin (4 % of the height) above the bottom edge.
            float _y = _Height - _margin - (float)_size2.Height / 2;
            float _x = 5;   // small indent from the left

            StringFormat _format = new StringFormat();	// sets alignment
            _format.Alignment = StringAlignment.Near;   

            // draw black border text
            SolidBrush _sbrush2 = new SolidBrush(Color.FromArgb(alpha, 0, 0, 0));
            // A black copy offset by one pixel makes the white text readable on light backgrounds,
            // so it has to be drawn first.
            _g.DrawString(watermarkText, _font, _sbrush2, new PointF(_x + 1, _y + 1), _format);

            // draw white mid text
            SolidBrush _sbrush = new SolidBrush(Color.FromArgb(alpha, 255, 255, 255));
            _g.DrawString(watermarkText, _font, _sbrush, new PointF(_x, _y), _format);

            _g.Dispose();

            return (_bitmap);
        }

        /// <summary>
        /// change the alpha value of the complete image
        /// </summary>
        /// <param name="image">the source image</param>
        /// <param name="alpha">the alpha value (between 0 and 1)</param>
        /// <returns>the resulting image</returns>
        public static Image AlphaImage(Image image, float alpha)
        {
            // 32 bpp ARGB keeps the alpha channel, so the faded pixels stay transparent.
            Bitmap _bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);   // create the image to draw onto
            _bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            Graphics _g = Graphics.FromImage(_bitmap);    // get the image graphics
            _g.SmoothingMode = SmoothingMode.AntiAlias;

            //color matrix
            ColorMatrix _matrix = new ColorMatrix();
            _matrix.Matrix00 = 1.0f; //red channel
            _matrix.Matrix11 = 1.0f; //green channel
            _matrix.Matrix22 = 1.0f; //blue channel
            // Matrix33 scales only the alpha channel; 0.5 halves each pixel's opacity, while R, G
            // and B pass through unchanged.
            _matrix.Matrix33 =alpha; //the alpha value between 0 (transparent) and 1 (visible)
            _matrix.Matrix44 = 1.0f; //as always

            //image attributes for drawing
            ImageAttributes _attributes = new ImageAttributes();
            Rectangle _rect = new Rectangle(0, 0, image.Width, image.Height);
            _attributes.SetColorMatrix(_matrix);

            // copy the image with changed alpha value to the new image
            _g.DrawImage(image, _rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, _attributes);
            _g.Dispose();

            return ((Image)_bitmap);
        }

        /// <summary>
        /// prints an image
        /// </summary>
        /// <param name="pi">the printing information</param>
        public static void Print(PrintingInformation pi, Form f)
        {
            // create a printdocument object
            System.Drawing.Printing.PrintDocument _doc = new System.Drawing.Printing.PrintDocument();

            // The page handler reads the shared static _pi, so _pi has to be set before Print is
            // called.
            _doc.PrintPage += new PrintPageEventHandler(onPrintEx);

            // create a print dialog, set document property in order know print options
            PrintDialog _pd = new PrintDialog();
            _pd.UseEXDialog = true;
            _pd.Document = _doc;

            // shows dialog and prints the document if OK has been clicked
            if (_pd.ShowDialog(f as IWin32Window) != DialogResult.OK) return;
            IEntityMgrProxy _emp = CoreServiceHelper.GetIEntityMgrProxy(pi.InstallationID);
            IAuthMgrProxy _amp = CoreServiceHelper.GetIAuthMgrProxy(pi.InstallationID);
            VideoSourceUserExportSingleArgs _evt = new VideoSourceUserExportSingleArgs();
            _evt.InstallationID = pi.InstallationID;
            // The export event is announced before printing begins, so it is still logged when
            // Print later throws.
            _evt.ID = _emp.NextEventID;
            _evt.CauseID = _amp.UserInfo.ID;
            _evt.SolneDorUser = _amp.UserInfo.Name;
            _evt.SourceID = pi.CameraID;
            _evt.VideoSourceName = pi.CameraName;
            _evt.MediaTime = TimeUtils.DateTimeToLong(pi.ImageTimeStamp);
            _evt.ExportTarget = _pd.PrinterSettings.PrinterName;
            _evt.ActiveDirectoryUser = _amp.ActiveDirectoryUsername;
            CoreServiceHelper.BeginAnnounce(_evt);
            // _pi is static, so two prints running at once would overwrite each other's data.
            _pi = pi;          

            try
            {
                _doc.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(f, string.Format(Constants.GetString("Print.ExceptiontDesc"), ex.Message), Constants.GetString("Print.ExceptionMsg"));
            }
        }
        /// <summary>
        /// Same as Print, but announces no export event and needs no core service, so it can print
        /// without a connection.
        /// </summary>
        public static void PrintOffline(PrintingInformation pi, Form f)
        {
            // create a printdocument object
            System.Drawing.Printing.PrintDocument _doc = new System.Drawing.Printing.PrintDocument();

            _doc.PrintPage += new PrintPageEventHandler(onPrintEx);

            // create a print dialog, set document property in order know print options
            PrintDialog _pd = new PrintDialog();
            _pd.UseEXDialog = true;
            _pd.Document = _doc;

            // shows dialog and prints the document if OK has been clicked
            if (_pd.ShowDialog(f as IWin32Window) != DialogResult.OK) return;          

            _pi = pi;
            try
            {
                _doc.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(f, string.Format(Constants.GetString("Print.ExceptiontDesc"), ex.Message), Constants.GetString("Print.ExceptionMsg"));
            }
        }
        
        private static PrintingInformation _pi = null;
        /// <summary>
        /// Handles one page; _pi is taken and cleared on entry, so a second page or a second call
        /// would find it null.
        /// </summary>
        private static void onPrintEx(object sender, PrintPageEventArgs e)
        {
            _log.Info("[ImageProcessing.onPrint] " + _pi);
            
            PrintingInformation pi = _pi;
            _pi = null;            

            System.Drawing.Image imgToPrint = pi.Image;
            System.Drawing.Graphics drawing = e.Graphics;
            System.Drawing.Rectangle pageRect = (System.Drawing.Rectangle)e.MarginBounds;
            float y = 0;
            float yOffset = 10;
            float yIndentSmall = 2;
            float minHeaderWidth = 150f;
            float calculatedHeaderWidth = minHeaderWidth;            

            // Layout uses the visible clip bounds, not MarginBounds; pageRect is only logged.
            float width = e.Graphics.VisibleClipBounds.Width, height = e.Graphics.VisibleClipBounds.Height;
            float margin = 30, lmargin = 50;

            int fontSize = 11;
            // Smaller pages get smaller text: 11 pt normally, 10 below 1100, 9 below 600.
            if (height < 1100f)
            {
                fontSize = 10;
            }
            if (height < 600f)
            {
                fontSize = 9;
            }

            Font fntTxt = new Font("Arial", fontSize);

            // scale margins
            if (margin > (Math.Min(width, height) * 0.03f))
            {
                margin = (Math.Min(width, height) * 0.03f);
                lmargin = margin * 1.5f;
            }

            _log.Debug("[ImageProcessing.onPrint] " + pageRect);

            // print solnedor logo and name        
            String sLogo = "SolneDor " + SolneDor.IVS.Globals.Constants.GetString("PrintReport.Caption1");
            int logoFontSize = 16;

            // Tries caption sizes 16 down to 10 until it fits within two thirds of the width and a
            // tenth of the height; if none fits, 10 is used.
            for (int size = 16; size > 9; --size)
            {
                logoFontSize = size;
                if (drawing.MeasureString(sLogo, new Font(FontFamily.GenericSansSerif, logoFontSize)).Width < width/3*2 &&
                    drawing.MeasureString(sLogo, new Font(FontFamily.GenericSansSerif, logoFontSize)).Height < height/10)
                {
                    break;
                }            
            }
            e.Graphics.DrawString(sLogo, new Font(FontFamily.GenericSansSerif, logoFontSize), Brushes.Black, 0, margin);

            // print solnedor-logo
            float nLogoWidth = 200, nLogoHeight = 50;
            // The 200x50 logo is scaled to fit a third of the width minus the margin and then a
            // tenth of the height, keeping its 4:1 ratio.
            if ((width/3-margin) < nLogoWidth)
            {
                float _newHeaderHeight = (width/3-margin)/nLogoWidth;
                nLogoWidth = width/3-margin;
                nLogoHeight = nLogoHeight*_newHeaderHeight;                
            }

            if ((height / 10) < nLogoHeight)
            {
                float _newHeaderHeight = (height / 10) / nLogoHeight;
                nLogoHeight = height / 10;
                nLogoWidth = nLogoWidth * _newHeaderHeight;                
            }

            e.Graphics.DrawImage(SolneDor.IVS.Globals.Constants.solnedorLogoKlein, width-nLogoWidth-margin, margin, nLogoWidth, nLogoHeight);

            y += margin + nLogoHeight + 2 * yOffset;
            e.Graphics.DrawLine(new System.Drawing.Pen(Brushes.Black), 0, y, width, y);
            y += 1 + yOffset;

            // print image
            float ratioImage = (float)imgToPrint.Width / (float)imgToPrint.Height;            
            // The snapshot fills the width inside the left margins, keeping its aspect ratio, but
            // never exceeds half the page height.
            float imageWidth = (float)(width - 2 * lmargin);
            float imageHeight = (float)(width - 2 * lmargin) / ratioImage;
            if (imageHeight > (height / 2))
            {
                imageHeight = height/2;                
                imageWidth = imageHeight * ratioImage;
            }
            e.Graphics.DrawImage(imgToPrint, (width - imageWidth) / 2, y, imageWidth, imageHeight);
           
            y += imageHeight + yOffset;
            e.Graphics.DrawLine(new System.Drawing.Pen(Brushes.Black), 0, y, width, y);
            y += 1 + yOffset;
                        
            // print the rest of the stuff
            String timeStamp1 = pi.PrintTimeStamp.ToShortDateString() + " - " + pi.PrintTimeStamp.ToLongTimeString();
            String timeStamp2 = pi.ImageTimeStamp.ToShortDateString() + " - " + pi.ImageTimeStamp.ToLongTimeString();

            // The image time string sets the row height for every header row.
            SizeF textSize = drawing.MeasureString(timeStamp2, fntTxt); // use as reference size
            SizeF tempSize = drawing.MeasureString(SolneDor.IVS.Globals.Constants.GetString("PrintReport.CamName") + ":", fntTxt);
            // The value column starts 10 units plus the margin after the widest label, and never
            // earlier than 150.
            if (tempSize.Width + 10 + margin > calculatedHeaderWidth)
            {
                calculatedHeaderWidth = tempSize.Width + 10 + margin;
            }
            tempSize = drawing.MeasureString(SolneDor.IVS.Globals.Constants.GetString("PrinReport.ImageTime") + ":", fntTxt);
            if (tempSize.Width + 10 + margin > calculatedHeaderWidth)
            {
                calculatedHeaderWidth = tempSize.Width + 10 + margin;
            }
            tempSize = drawing.MeasureString(SolneDor.IVS.Globals.Constants.GetString("PrintReport.PrintTime") + ":", fntTxt);
            if (tempSize.Width + 10 + margin > calculatedHeaderWidth)
            {
                calculatedHeaderWidth = tempSize.Width + 10 + margin;
            }
            tempSize = drawing.MeasureString(SolneDor.IVS.Globals.Constants.GetString("Common.User") + ":", fntTxt);
            if (tempSize.Width + 10 + margin > calculatedHeaderWidth)
            {
                calculatedHeaderWidth = tempSize.Width + 10 + margin;
            }

            //draw headerInfo            
            e.Graphics.DrawString(SolneDor.IVS.Globals.Constants.GetString("PrintReport.CamName") + ":", fntTxt, Brushes.Black, margin, y);
            e.Graphics.DrawString(pi.CameraName, fntTxt, Brushes.Black, calculatedHeaderWidth, y);
            y += yIndentSmall + textSize.Height;

            e.Graphics.DrawString(SolneDor.IVS.Globals.Constants.GetString("PrinReport.ImageTime") + ":", fntTxt, Brushes.Black, margin, y);
            e.Graphics.DrawString(timeStamp2, fntTxt, Brushes.Black, calculatedHeaderWidth, y);
            y += yIndentSmall + textSize.Height;

            e.Graphics.DrawString(SolneDor.IVS.Globals.Constants.GetString("PrintReport.PrintTime") + ":", fntTxt, Brushes.Black, margin, y);
            e.Graphics.DrawString(timeStamp1, fntTxt, Brushes.Black, calculatedHeaderWidth, y);
            y += yIndentSmall + textSize.Height;

            e.Graphics.DrawString(SolneDor.IVS.Globals.Constants.GetString("Common.User") + ":", fntTxt, Brushes.Black, margin, y);
            e.Graphics.DrawString(pi.UserName, fntTxt, Brushes.Black, calculatedHeaderWidth, y);
            y += yOffset + textSize.Height;

            e.Graphics.DrawLine(new System.Drawing.Pen(Brushes.Black), 0, y, width, y);
            
            //draw comments
            y += 1 + yOffset;
            // The comment area starts at the fixed 150, not at the computed value column.
            RectangleF textRect = new RectangleF(minHeaderWidth, y, width - minHeaderWidth - margin, height - y - margin);
            List<String> _additionalInfo1List = new List<String>();
            List<String> _additionalInfo2List = new List<String>();
            // AdditonalInfo2 is gathered but never printed.
            if (pi.AdditonalInfo1 != null)
            {
                _additionalInfo1List.AddRange(pi.AdditonalInfo1);
            }
            if (pi.AdditonalInfo2 != null)
            {
                _additionalInfo2List.AddRange(pi.AdditonalInfo2);
            }
            if (_additionalInfo1List.Count > 0)
            {
                Font _fntInfo = null; ;
                // Tries font sizes 11 down to 9 until the info rows plus the comment fit; if none
                // fits, 9 is used.
                for (int fontsize = 11; fontsize > 8; --fontsize)
                {
                    _fntInfo = new Font("Arial", fontsize);
                    int heightOfInfos = _fntInfo.Height * _additionalInfo1List.Count;
                    heightOfInfos += (int)(e.Graphics.MeasureString(pi.Comment, _fntInfo).Height);

                    if (heightOfInfos < textRect.Height)
                    {
                        break;
                    }
                }

                // The point size is capped by the body font.
                _fntInfo = new Font("Arial", Math.Min(_fntInfo.Size, fntTxt.Size));
                foreach (String botRow in _additionalInfo1List)
                {
                    e.Graphics.DrawString(botRow, _fntInfo, new SolidBrush(Color.Black), textRect, StringFormat.GenericDefault);
                    y += _fntInfo.Height;
                    textRect = new RectangleF(minHeaderWidth, y, width - minHeaderWidth - margin, height - y - margin);
                }

                y += yOffset;
                e.Graphics.DrawLine(new System.Drawing.Pen(Brushes.Black), 0, y, width, y);
                y += 1 + yOffset;
            }

            // display comments            
			e.Graphics.DrawString(SolneDor.IVS.Globals.Constants.GetString("PrintReport.Comment") + ":", fntTxt, Brushes.Black, margin, y);
            textRect = new RectangleF(minHeaderWidth, y, width - minHeaderWidth - margin, height - y - margin);
            e.Graphics.DrawString(pi.Comment, fntTxt, Brushes.Black, textRect);

            // draw SolneDor name
            {
                String sSolneDor = "© SolneDor AG - www.vendor.example";
                {
                    // Font height is again used as a point size, capped at 10.
                    Font _fntSolneDor = new Font("Arial", Math.Min(10, fntTxt.Height));
                    textSize = drawing.MeasureString(sSolneDor, _fntSolneDor);
                    e.Graphics.DrawString(sSolneDor, _fntSolneDor, Brushes.Black, width / 2 - textSize.Width / 2, height - textSize.Height);
                }
            }
        }

        /// <summary>
        /// True only if every line fits the bounds' width and the lines together fit its height.
        /// </summary>
        private static bool checkTextFit(IEnumerable<string> text, Graphics g, Rectangle bounds, Font f)
        {
            int _x = bounds.X;
            int _y = bounds.Y;
            SizeF _s;
            int rows = 0;
            foreach (string s in text)
            {
                rows++;
                _s = g.MeasureString(s, f);
                if (_s.Width > bounds.Width)
                {
                    return false;
                }
            }
            if (rows * f.Height > bounds.Height)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// adds text to an image below the image
        /// </summary>
        /// <param name="img">the image</param>
        /// <param name="text">the text</param>
        /// <returns>the new image</returns>
        public static System.Drawing.Image PutTextBelowImage(System.Drawing.Image img, String text)
        {
            // _height starts at the image height, and createText adds the height of the text strip
            // to it.
            int _height = img.Height;
            // No flip here: the rows are just stacked, image bytes first and text bytes after.
            return ImageProcessing.ArrayToImage(ImageProcessing.concat(ImageProcessing.ImageToArray(img),
                ImageProcessing.createText(text, img.Width, ref _height)), img.Width, _height, false);
        }

        /// <summary>
        /// concatinates two arrays
        /// </summary>
        /// <param name="a">the first array</param>
        /// <param name="b">the second array</param>
        /// <returns>a concatinated array containing all elements (a # b)</returns>
        private static byte[] concat(byte[] a, byte[] b)
        {
            byte[] _all = new byte[a.Length + b.Length];

            for (int i = 0; i < a.Length; ++i)
            {
                _all[i] = a[i];
            }

            for (int i = a.Length; i < (a.Length + b.Length); ++i)
            {
                _all[i] = b[i - a.Length];
            }

            return (_all);
        }

        /// <summary>
        /// converts a Bitmap to a byte array
        /// </summary>
        /// <param name="b">the bitmmap</param>
        /// <returns>the corresponding byte array</returns>
        public static byte[] ImageToArray(Image b)
        {
            return (ImageProcessing.ImageToArray(new Bitmap(b)));
        }

        /// <summary>
        /// converts a Bitmap to a byte array
        /// </summary>
        /// <param name="b">the bitmmap</param>
        /// <returns>the corresponding byte array</returns>
        public static byte[] ImageToArray(Bitmap b)
        {
            // Three bytes per pixel with no stride padding; rows are copied one by one so the
            // padding is skipped.
            byte[] _myByteArray = new byte[b.Width * b.Height * 3];	// (RGB == 3 bytes each)

            BitmapData _bmpData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            IntPtr _ptr = _bmpData.Scan0;   // pointer to image data

            try
            {
                // copy RGB values to array
                for (int y = 0; y < b.Height; ++y)
                {
                    Marshal.Copy(new IntPtr(_ptr.ToInt64() + (long)y * _bmpData.Stride), _myByteArray, y * b.Width * 3, b.Width * 3);      // 3 bytes, RGB
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            b.UnlockBits(_bmpData);
            return (_myByteArray);
        }

        /// <summary>
        /// flips the array horizontally and vertically
        /// </summary>
        /// <param name="myByteArray">the source array</param>
        /// <param name="Width">the width of the array</param>
        /// <param name="Height">the height of the array</param>
        /// <returns></returns>
        public static byte[] FlipArray(byte[] myByteArray, int Width, int Height)
        {
            byte[] _myByteArrayNew = new byte[myByteArray.Length];
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    // Writes pixel (x,y) at the mirrored position (W-1-x, H-1-y), a 180 degree
                    // turn, while keeping the byte order within each pixel.
                    _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (2)] = myByteArray[(y * Width * 3) + (x * 3)];
                    _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (1)] = myByteArray[(y * Width * 3) + (x * 3) + 1];
                    _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (0)] = myByteArray[(y * Width * 3) + (x * 3) + 2];
                }
            }
            return _myByteArrayNew;
        }

        /// <summary>
        /// converts a byte array to an image
        /// </summary>
        /// <param name="myByteArray">the byte array</param>
        /// <param name="Width">the width of the image</param>
        /// <param name="Height">the height of the image</param>
        /// <returns>the corresponding image</returns>
        public static Bitmap ArrayToImage(byte[] myByteArray, int Width, int Height, bool flip)
        {
            // ---
            // flip the image
            // ---
            byte[] _myByteArrayNew;
            if (flip)
            {
                _myByteArrayNew = new byte[myByteArray.Length];
                for (int y = 0; y < Height; ++y)
                {
                    for (int x = 0; x < Width; ++x)
                    {
                        _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (2)] = myByteArray[(y * Width * 3) + (x * 3)];
                        _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (1)] = myByteArray[(y * Width * 3) + (x * 3) + 1];
                        _myByteArrayNew[(Height * Width * 3) - ((y * Width * 3)) - 1 - ((Width - x - 1) * 3) - (0)] = myByteArray[(y * Width * 3) + (x * 3) + 2];
                    }
                }
            }
            else
            {
                _myByteArrayNew = myByteArray;
            }

            Bitmap _b = new Bitmap(Width, Height);

            // 24 bpp lock of a 32 bpp bitmap; GDI+ converts on unlock.
            BitmapData _bmpData = _b.LockBits(new Rectangle(0, 0, _b.Width, _b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            int _stride = _bmpData.Stride;

            IntPtr _ptr = _bmpData.Scan0;   // pointer to image data

            // copy bytes to unmanaged memory
            try
            {
                // A copy failure is logged, and the bitmap is returned with whatever data it
                // already had.
                for (int y = 0; y < _b.Height; ++y)
                {
                    Marshal.Copy(_myByteArrayNew, y * _b.Width * 3, new IntPtr(_ptr.ToInt64() + (long)y * _stride), _b.Width * 3);   // 3 bytes, RGB
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + ex.StackTrace);
            }

            _b.UnlockBits(_bmpData);
            return (_b);
        }

        /// <summary>
        /// creates a byte array from the given text (black white)
        /// </summary>
        /// <param name="text">text for the array</param>
        /// <param name="Width">the desired width</param>
        /// <param name="height">the resulting height (rising with number of text lines)</param>
        /// <returns>the resulting byte array</returns>
        private static byte[] createText(String text, int Width, ref int height)
        {
            Bitmap _bitmap = null;
            Graphics _g = null;

            try
            {
                // first create a little image to determine the size
                Font _font = new Font("Arial", 10);
                _bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
                _g = Graphics.FromImage(_bitmap);

                SizeF _size = _g.MeasureString(text, _font);
                int _widthText = (int)_size.Width;
                int _heightText = (int)_size.Height;

                _g.Dispose();
                _bitmap.Dispose();

                // create the image to display the text in
                _bitmap = new Bitmap(Width, _heightText, PixelFormat.Format32bppArgb);
                _g = Graphics.FromImage(_bitmap);
                // Only the measured text width is painted black; the rest of the strip up to Width
                // stays transparent black.
                _g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(0, 0, _widthText, _heightText));
                _g.DrawString(text, _font, new SolidBrush(Color.White), 0, 0);

                // increment variable containing the height
                height = height + _heightText;

                // create byte array and return it
                return (ImageProcessing.ImageToArray(_bitmap));
            }
            catch (Exception)
            {
                return (new byte[0]);
            }
            finally
            {
                if (_g != null)
                {
                    _g.Dispose();
                }

                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                }
            }
        }
#endregion FUNCTIONS
    }
}
