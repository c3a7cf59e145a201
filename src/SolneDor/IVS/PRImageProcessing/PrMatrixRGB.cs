/*
 * Detects motion in video frames and hides, marks or restyles the moving parts. Frames are flat
 * arrays of 24-bit BGR bytes, three per pixel, in row order. Bitmaps enter through ImageToArray
 * and leave through ArrayToImage. Most instance methods in between take their frame size,
 * thresholds and detection mask from shared fields (Width, Height, PixelSensitivity,
 * detectionMask, firstByteMask, lastByteMask), so a caller sets these first, for example through
 * initThis. In the detection pipeline a Motion method marks changed pixels red, label1D numbers
 * the marked blobs, makeTarget turns them into merged bounding boxes in myMOS, and traceObjects
 * links those boxes to the previous pass. The BlurMotion entry points keep earlier frames and
 * background models between calls in baa, pa, pb, pc, backMem and lastFrame, so each result
 * depends on the frames passed before it. Static helpers at the end work on single-channel maps
 * and on a resize-index cache shared across instances.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SolneDor.IVS.PRImageProcessing
{
    public class PrMatrixRGB
    {
        #region Attributes
        //Initialize any Vars here
        public double tolerance = 0.2;
        /// <summary>
        /// Written by makeTarget on every detection pass. It is true when at least one bounding box
        /// remains after size filtering and merging, and false otherwise.
        /// </summary>
        public bool alert = false;
        /// <summary>
        /// When true, the Motion overloads and MotionIgnoreSelection call traceObjects after
        /// makeTarget, so each new box is linked to a box of the previous pass. The videoanalysis
        /// path of BlurMotionOptimizedPart2 switches it on.
        /// </summary>
        public bool traceMo = false;
        /// <summary>
        /// When true, makeTarget draws the merged boxes into the marker map it returns. When false
        /// that map stays all zero, so the Motion overlays copy the live frame without any
        /// highlight.
        /// </summary>
        public bool showMarkers = false;
        /// <summary>
        /// Only read when showMarkers is true. makeTarget then draws one horizontal and one
        /// vertical line through each box centre instead of the four box edges.
        /// </summary>
        public bool crosshair = false;
        /// <summary>
        /// When true, traceObjects accepts an old box of any size as a match. The nearest old
        /// centre then wins regardless of what compareSize says.
        /// </summary>
        public bool toleranceall = false;
        /// <summary>
        /// Read by the two-frame Motion overload when firstFrame is set. True compares the live
        /// frame only with firstFrame. False requires a change against both the previous frame and
        /// firstFrame.
        /// </summary>
        public bool useFirstFrameOnly = false;
        /// <summary>
        /// DetectEdges option. After the edge pass, output pixels whose three channels sum below 20
        /// are filled from the source image.
        /// </summary>
        public bool showOriginal = false;
        /// <summary>
        /// Selects the branch of the four-frame Motion overload when firstFrame is set. True
        /// thresholds each pixel against b, firstFrame and d. False builds a difference map and
        /// thresholds 3x3 neighbourhood sums of it.
        /// </summary>
        public bool MethodOld = false;
        /// <summary>
        /// Used by the four-frame Motion overload only. When true and MethodOld is false, the raw
        /// difference map is returned as soon as it is built, and labelling and the overlay are
        /// skipped.
        /// </summary>
        public bool ShowMotionOnly = false;

        /// <summary>
        /// Holds one byte per image byte. The detection loops read only the first byte of each
        /// pixel and skip the pixel when that byte is zero. The Motion overloads, CompareScenes and
        /// Motion4 index it without a null check whenever their byte range is non-empty, so
        /// initThis or the videoanalysis path has to create it first.
        /// </summary>
        public byte[] detectionMask = null;
        /// <summary>
        /// Lower byte bound of the detection loops. Loops that also start at Width * 3 + 3 use
        /// whichever of the two values is larger.
        /// </summary>
        public int firstByteMask = 0; //(Width*3*2);
        /// <summary>
        /// Exclusive upper byte bound of the detection loops. While it stays 0, those loops run
        /// zero times and nothing is ever marked. initThis and the videoanalysis path set it to the
        /// full frame length.
        /// </summary>
        public int lastByteMask = 0; //(Width*Height*3) - (Width*6);

        /// <summary>
        /// Holds the current frame in the BlurMotion paths. BlurMotionOptimizedPart2 and
        /// BlurMotionOptimizedOffice store a clone of the input, BlurMotionBlueBox stores the input
        /// array itself, and BlurMotion stores a box-filtered copy.
        /// </summary>
        public byte[] pa = null;
        /// <summary>
        /// BlurMotion's previous filtered frame. It is filled on the second call and replaced by
        /// the current frame whenever more than 200 time units have passed.
        /// </summary>
        public byte[] pb = null;
        /// <summary>
        /// BlurMotion's oldest filtered frame, filled on the first call. While it is null,
        /// BlurMotion only stores frames and returns null.
        /// </summary>
        public byte[] pc = null;
        public byte[] pd = null;
        /// <summary>
        /// Timestamp of the last history update in the BlurMotion paths. Their 100 or 200 unit gaps
        /// are measured from it.
        /// </summary>
        public long oldtime = 0;
        /// <summary>
        /// Last result of BlurMotionOptimizedPart2, BlurMotionBlueBox or the byte-array
        /// BlurMotionOptimizedOffice. BlurMotionOptimized returns it unchanged while frames arrive
        /// within 1000 time units after maxFrameTime.
        /// </summary>
        public byte[] nimg = null;
        /// <summary>
        /// Bitmap built by the last call of a Bitmap-based BlurMotionOptimized or
        /// BlurMotionOptimizedOffice overload. The same object is also returned to the caller.
        /// </summary>
        public System.Drawing.Bitmap nrealimg = null;
        public byte[, ,] data;
        /// <summary>
        /// Number of labels that passed the ObjectSize filter in the last label1D call. makeTarget
        /// skips its bounding-box scan when it is 0.
        /// </summary>
        public int NumberOfObjects = 0;
        /// <summary>
        /// Frame size in pixels used for all index arithmetic in the instance methods. Several
        /// entry points overwrite Width and Height from their arguments.
        /// AdvancedBlurMotionOptimized leaves them at its reduced 160-pixel-wide size.
        /// </summary>
        public int Width = 0;
        public int Height = 0;
        /// <summary>
        /// Colour painted by the Motion overlays wherever the marker map has a non-zero red byte.
        /// It is written in BGR order as B, G, R.
        /// </summary>
        public System.Drawing.Color highlightColor = System.Drawing.Color.Red;
        public System.Drawing.Color highlightColor2 = System.Drawing.Color.Orange;
        public System.Drawing.Color highlightColor3 = System.Drawing.Color.Lime;

        /// <summary>
        /// Reference frames for the motion-masking paths. Callers add frames while Count is below 2
        /// and afterwards read item(0) and item(1) as the comparison frames.
        /// BlurMotionOptimizedOffice clears it when the privacy mask's ValidFrom changes.
        /// </summary>
        public ByteArrayArray baa = new ByteArrayArray(2);
        /// <summary>
        /// Effect selector for BlurMotionOptimized, compared in lower case. "matrix", "predator",
        /// "aha", "bluebox" and "ghost" each pick an effect, and any other value runs the
        /// background-model pixelation. BlurMotionOptimizedPart2 checks it for "videoanalysis".
        /// </summary>
        public string privacySpecialFeature = "none";

        /// <summary>
        /// Optional background reference. When it is non-null, the Motion methods also test each
        /// pixel against it. No method in this class assigns it.
        /// </summary>
        public byte[] firstFrame = null;

        /// <summary>
        /// Per-channel planes indexed [row, column], filled by create_byte_arrays. The box filter
        /// writes its intermediate passes back into them, so after FilterImage their interior holds
        /// the twice-filtered image, not the source.
        /// </summary>
        public byte[,] gR0, gG0, gB0;

        public string gs1;

        public string gs2;
        /// <summary>
        /// Block map used by Motion3b and Motion3c. initmotion3b allocates it at the length of the
        /// first frame processed.
        /// </summary>
        byte[] g;
        /// <summary>
        /// Output buffer that Motion3b and Motion3c return. Each call overwrites it, so a caller
        /// that keeps a result across frames must copy it, as BlurMotionOptimizedPart2 does with
        /// Clone.
        /// </summary>
        byte[] h;
        byte[] g2;

        /// <summary>
        /// One grey byte per pixel of the live frame in Motion3c. mField2 holds the reference frame
        /// and mFieldz the per-pixel motion flags. initmField sizes all three from Width and
        /// Height.
        /// </summary>
        public byte[] mField;
        public byte[] mField2;
        public byte[] mFieldz;
        /// <summary>
        /// Grey fields at one third of the resolution on each axis, one cell per 3x3 pixel patch.
        /// Motion3c overwrites mScaleField with 255 or 0 motion flags after averaging.
        /// </summary>
        public byte[] mScaleField;
        public byte[] mScaleField2;
        public int ScaleWidth;
        public int ScaleHeight;
        /// <summary>
        /// Numbers the files written by DebougOut, so each call writes a new file name.
        /// </summary>
        private int debugoutcounter;
        /// <summary>
        /// Reused output of TvBlur, allocated at the length of the first frame it sees.
        /// </summary>
        public byte[] TVBlurResult = null;
        public bool BlurringFrame = false;

        public System.Drawing.Image OldImage = null;
        /// <summary>
        /// Time of the last frame that BlurMotionOptimized processed instead of answering from the
        /// cache.
        /// </summary>
        public long maxFrameTime = 0;
        public bool BlurRunning = false;

        /// <summary>
        /// Maps the first byte of each pixel to the first byte of its block's centre pixel, for the
        /// pixelation in AdvancedBlurMotionOptimized. The entries for a pixel's second and third
        /// byte stay 0 and are never read, because both passes step by 3.
        /// </summary>
        private int[] quantlookup;

        /// <summary>
        /// Copy of the last frame produced by AdvancedBlurMotionOptimized. It is returned directly
        /// while the time throttle holds.
        /// </summary>
        private byte[] lastFrame;
        /// <summary>
        /// Time of the previous AdvancedBackgroundExtraction call. The gap from it to the current
        /// time sets the averaging length.
        /// </summary>
        long lastTimeStampFormBackgroundExtraction = 0;
        /// <summary>
        /// Time of the last frame AdvancedBlurMotionOptimized processed. It is updated before the
        /// privacy-mask null check, so it also advances when the frame is returned unmasked.
        /// </summary>
        long lastFrameTime = 0;
        public int framecountBE = 0;

        /// <summary>
        /// Per-byte float background model shared by BackgroundExtraction and
        /// AdvancedBackgroundExtraction. Whichever of them runs first sets its length, and each
        /// updates it on every call.
        /// </summary>
        public float[] backMem;
        /// <summary>
        /// Animation state of EdgeDiff_Matrix. scanLine grows by 5 per call. scangrid steps down by
        /// 0.5 and jumps back to 8 when it drops below 0, which shifts the rows the scan skips.
        /// </summary>
        private int scanLine;
        private float scangrid;

        /// <summary>
        /// Two 3x3 kernels used by DetectEdges. [k, l, 0] gives the first response and [k, l, 1]
        /// the second, with k - 1 the column offset and l - 1 the row offset. All weights are 0
        /// until makeEdgeOp fills them.
        /// </summary>
        public float[,,] edgeOperator = new float[3, 3, 2];

        /// <summary>
        /// Bounding boxes of the current detection pass, rebuilt by label1D and makeTarget.
        /// myMOSold keeps the previous pass for traceObjects. myMOS2 is only ever cleared, in
        /// label1D.
        /// </summary>
        public MovingObjects myMOS = new MovingObjects();
        public MovingObjects myMOS2 = new MovingObjects();
        public MovingObjects myMOSold = new MovingObjects();
        /// <summary>
        /// Effect threshold. The four-frame Motion overload uses it to zero weak firstFrame
        /// differences when ShowMotionOnly is set. DetectEdges uses it to scale or threshold its
        /// matrix, red and white modes.
        /// </summary>
        public int seThreshold = 100;
        /// <summary>
        /// Per-pixel threshold on summed channel differences, used by the Motion methods and
        /// Motion3b. BlurMotionOptimizedPart2, BlurMotionBlueBox and BlurMotionOptimizedOffice
        /// overwrite it on every call with 20, 40, 80 or 50.
        /// </summary>
        public int PixelSensitivity = 80;
        /// <summary>
        /// Exclusive minimum pixel count for a label to become an object in label1D and makeTarget.
        /// The counts are stored in bytes, so any value of 255 or more filters out every label.
        /// </summary>
        public int ObjectSize = 50;
        /// <summary>
        /// Mode for DetectEdges: normal, matrix, red, white or predator. Any other value, including
        /// the empty default, makes DetectEdges return its input array unchanged.
        /// </summary>
        public string specialeffectsmode = "";
        /// <summary>
        /// Length n of the exponential average in AdvancedBackgroundExtraction, where each frame
        /// contributes with weight 1 / n. It starts at 20 and changes only through the halfway
        /// rule.
        /// </summary>
        private float advancedBGExtractionBufferSize = 20f;

        //Used to find very first Privacy Mask update
        public long PMvalidFrom = -1;
        #endregion
        #region public methods
        /// <summary>
        /// Sets the effect selector to "none". BlurMotionOptimized does not list that value, so the
        /// selector falls through to AdvancedBlurMotionOptimized.
        /// </summary>
        public PrMatrixRGB() :
            this("none")
        {
        }
        /// <summary>
        /// Stores the effect name read by BlurMotionOptimized and BlurMotionOptimizedPart2. The
        /// colour assignments repeat the field initialisers.
        /// </summary>
        public PrMatrixRGB(string specialFeatures) //ctor
        {
            highlightColor = System.Drawing.Color.Red;
            highlightColor2 = System.Drawing.Color.Orange;
            highlightColor3 = System.Drawing.Color.Lime;
            privacySpecialFeature = specialFeatures;
        }
        //Image processing here!

        /// <summary>
        /// The main method for "hitting" the image with the given image processing methods
        /// has to be done according to the defined interface.
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap doit(System.Drawing.Bitmap bmp)
        {
            // Any failure in the conversion or the write, including a frame too short for the
            // fixed offset, is logged. The unmodified input bitmap is then returned.
            try
            {
                // The byte array has the bitmap's own size, but ArrayToImage rebuilds the image
                // from the Width and Height fields, so those fields must match the input.
                byte[] bild = this.ImageToArray(bmp);

                // Writes six consecutive bytes at a fixed offset in the packed frame. A frame of
                // 12505 bytes or fewer throws here and ends in the catch.
                bild[12500] = 255;
                bild[12501] = 0;
                bild[12502] = 0;
                bild[12503] = 255;
                bild[12504] = 0;
                bild[12505] = 0;

                bmp = this.ArrayToImage(bild, false);
                return bmp;
            }
            catch (Exception e)
            {
                log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
            }

            return bmp;
        }

        /// <summary>
        /// Round-trips a bitmap through the packed byte layout without changing any pixels. Errors
        /// are logged and the input is returned. The result takes its size from the Width and
        /// Height fields, not from the input.
        /// </summary>
        public System.Drawing.Bitmap doit2(System.Drawing.Bitmap bmp)
        {
            try
            {
                byte[] bild = this.ImageToArray(bmp);
                bmp = this.ArrayToImage(bild, false);
                return bmp;
            }
            catch (Exception e)
            {
                log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
            }
            return bmp;
        }

        /// <summary>
        /// Null yields null. The image is first copied into a new Bitmap, so any Image subclass can
        /// be read through LockBits.
        /// </summary>
        public byte[] ImageToArray(System.Drawing.Image b)
        {
            byte[] bild = null;
            if (b != null)
            {
                bild = ImageToArrayEx(new System.Drawing.Bitmap(b));
            }
            return bild;
        }

        /// <summary>
        /// Null yields null. Otherwise the bitmap is read directly, without a copy.
        /// </summary>
        public byte[] ImageToArray(System.Drawing.Bitmap b)
        {
            byte[] bild = null;
            if (b != null)
            {
                bild = ImageToArrayEx(b);
                return bild;
            }
            return bild;
        }

        /// <summary>
        /// Static form for callers without an instance. It copies the image into a new Bitmap and
        /// reads it like the Bitmap overload.
        /// </summary>
        public static byte[] ImageToArrayEx(System.Drawing.Image b)
        {
            return ImageToArrayEx(new System.Drawing.Bitmap(b));
        }
        public static byte[] ImageToArrayEx(System.Drawing.Bitmap b)
        {
            // The copy assumes rows are packed tightly at 3 bytes per pixel. When width * 3 is not
            // a multiple of 4, GDI+ pads each row, and the copied bytes shift across rows.
            byte[] bild = new byte[b.Width * b.Height * 3];
            // Requesting Format24bppRgb makes GDI+ convert the pixels, so the array holds three
            // bytes per pixel in blue, green, red order.
            System.Drawing.Imaging.BitmapData bdata = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr scanP = bdata.Scan0;
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(scanP, bild, 0, b.Width * b.Height * 3);
            }
            catch (Exception e)
            {
                log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
            }
            // UnlockBits also runs after a failed copy, because the catch only logs.
            b.UnlockBits(bdata);
            return bild;
        }

        /// <summary>
        /// Builds a bitmap of Width x Height pixels, taken from the fields, out of a packed BGR
        /// array. With flip, the rows are first reversed into a new array. Otherwise the input
        /// array is used as it is.
        /// </summary>
        public System.Drawing.Bitmap ArrayToImage(byte[] myByteArray, bool flip)
        {
            byte[] myByteArray2;
            if (flip)
            {
                myByteArray2 = new byte[myByteArray.Length];
                for (int i = 0; i < this.Height; i++)
                {
                    for (int j = 0; j < this.Width; j++)
                    {
                        // Writes pixel (i, j) to the mirrored position (H - 1 - i, W - 1 - j),
                        // which turns the image by 180 degrees.
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3 - 2] = myByteArray[i * this.Width * 3 + j * 3];
                        // Simplified, the destination of channel 0 is (Height - 1 - i) * Width * 3
                        // + j * 3, so only the row order changes and each pixel keeps its column.
                        // In a 2x2 image, source bytes 3..5 (row 0, column 1) land at bytes 9..11
                        // (row 1, column 1).
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3 - 1] = myByteArray[i * this.Width * 3 + j * 3 + 1];
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3] = myByteArray[i * this.Width * 3 + j * 3 + 2];
                    }
                }
            }
            else
            {
                myByteArray2 = myByteArray;
            }
            // The bitmap is created in its default pixel format and locked as 24-bit. GDI+
            // converts the written BGR bytes back when UnlockBits runs.
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(this.Width, this.Height);
            System.Drawing.Imaging.BitmapData bdata = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            int stride = bdata.Stride;
            IntPtr scanPointer = bdata.Scan0;
            try
            {
                // An array shorter than Width * Height * 3 makes the copy throw. The error is
                // logged, and the bitmap is still unlocked and returned.
                System.Runtime.InteropServices.Marshal.Copy(myByteArray2, 0, scanPointer, result.Width * result.Height * 3);
            }
            catch (Exception e)
            {
                log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
            }
            result.UnlockBits(bdata);
            return result;
        }

        /// <summary>
        /// Same conversion as the overload above, but with explicit dimensions, so it does not
        /// depend on the Width and Height fields. The input must hold at least nWidth * nHeight * 3
        /// bytes.
        /// </summary>
        public System.Drawing.Bitmap ArrayToImage(byte[] myByteArray, bool flip, int nWidth, int nHeight)
        {
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            byte[] myByteArray2;
            int i;
            int j;
            if (flip)
            {
                myByteArray2 = new byte[myByteArray.Length];
                for (i = 0; i < nHeight; i++)
                {
                    for (j = 0; j < nWidth; j++)
                    {
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3 - 2] = myByteArray[i * nWidth * 3 + j * 3];
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3 - 1] = myByteArray[i * nWidth * 3 + j * 3 + 1];
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3] = myByteArray[i * nWidth * 3 + j * 3 + 2];
                    }
                }
            }
            else
            {
                myByteArray2 = myByteArray;
            }
            System.Drawing.Imaging.BitmapData bdata = null;
            try
            {
                // Here the lock happens inside the try, so a failure to lock or copy is logged
                // with its message and stack trace.
                bdata = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                int stride = bdata.Stride;
                IntPtr scanPointer = bdata.Scan0;
                System.Runtime.InteropServices.Marshal.Copy(myByteArray2, 0, scanPointer, result.Width * result.Height * 3);
            }
            catch(Exception e)
            {
                log.Error(e.Message + e.StackTrace);
            }
            if (result != null)
            {
                result.UnlockBits(bdata);
            }
            return result;
        }

        /// <summary>
        /// Static form with explicit dimensions for callers without an instance. The row reversal
        /// and the copy match the instance overloads.
        /// </summary>
        public static System.Drawing.Bitmap ArrayToImageEx(byte[] myByteArray, bool flip, int nWidth, int nHeight)
        {
            byte[] myByteArray2;
            int i;
            int j;
            if (flip)
            {
                myByteArray2 = new byte[myByteArray.Length];
                for (i = 0; i < nHeight; i++)
                {
                    for (j = 0; j < nWidth; j++)
                    {
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3 - 2] = myByteArray[i * nWidth * 3 + j * 3];
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3 - 1] = myByteArray[i * nWidth * 3 + j * 3 + 1];
                        myByteArray2[nHeight * nWidth * 3 - i * nWidth * 3 - 1 - (nWidth - j - 1) * 3] = myByteArray[i * nWidth * 3 + j * 3 + 2];
                    }
                }
            }
            else
            {
                myByteArray2 = myByteArray;
            }
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            System.Drawing.Imaging.BitmapData bdata = result.LockBits(new System.Drawing.Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            int stride = bdata.Stride;
            IntPtr scanPointer = bdata.Scan0;
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(myByteArray2, 0, scanPointer, result.Width * result.Height * 3);
            }
            catch (Exception e)
            {
                log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
            }
            result.UnlockBits(bdata);
            return result;
        }

        /// <summary>
        /// Returns a new array with the row order reversed. Pixel (row i, column j) moves to row
        /// Height - 1 - i in the same column, and its three bytes keep their order. The input must
        /// hold at least Width * Height * 3 bytes.
        /// </summary>
        public byte[] flip(byte[] myByteArray, int Width, int Height)
        {
            byte[] myByteArray2 = new byte[myByteArray.Length];
            for (int i = 0; i < Height; i++)
            {
                for (int j = 0; j < Width; j++)
                {
                    myByteArray2[Height * Width * 3 - i * Width * 3 - 1 - (Width - j - 1) * 3 - 2] = myByteArray[i * Width * 3 + j * 3];
                    myByteArray2[Height * Width * 3 - i * Width * 3 - 1 - (Width - j - 1) * 3 - 1] = myByteArray[i * Width * 3 + j * 3 + 1];
                    myByteArray2[Height * Width * 3 - i * Width * 3 - 1 - (Width - j - 1) * 3] = myByteArray[i * Width * 3 + j * 3 + 2];
                }
            }
            return myByteArray2;
        }

        /// <summary>
        /// Instance form that takes the size from the Width and Height fields. Null yields null.
        /// </summary>
        public byte[] flip(byte[] myByteArray)
        {
            byte[] myByteArray2 = null;
            if (myByteArray != null)
            {
                myByteArray2 = new byte[myByteArray.Length];
                for (int i = 0; i < this.Height; i++)
                {
                    for (int j = 0; j < this.Width; j++)
                    {
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3 - 2] = myByteArray[i * this.Width * 3 + j * 3];
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3 - 1] = myByteArray[i * this.Width * 3 + j * 3 + 1];
                        myByteArray2[this.Height * this.Width * 3 - i * this.Width * 3 - 1 - (this.Width - j - 1) * 3] = myByteArray[i * this.Width * 3 + j * 3 + 2];
                    }
                }
            }
            return myByteArray2;
        }

        /// <summary>
        /// Bitmap resizing to fit the new size
        /// </summary>
        /// <param name="b"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap ResizeBitmap(System.Drawing.Bitmap b, int nWidth, int nHeight)
        {
            int Height = b.Height;
            int Width = b.Width;
            // The result is a new bitmap at the requested size, drawn with high-quality bicubic
            // interpolation. The red clear colour stays visible only where DrawImage does not
            // fully cover a pixel.
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result);
            g.Clear(System.Drawing.Color.Red);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(b, 0, 0, nWidth, nHeight);
            g.Dispose();
            return result;
        }

        /// <summary>
        /// Static copy of ResizeBitmap for callers without an instance. It uses the same red
        /// background and bicubic interpolation.
        /// </summary>
        public static System.Drawing.Bitmap ResizeBitmapEx(System.Drawing.Bitmap b, int nWidth, int nHeight)
        {
            int Height = b.Height;
            int Width = b.Width;
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result);
            g.Clear(System.Drawing.Color.Red);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(b, 0, 0, nWidth, nHeight);
            g.Dispose();
            return result;
        }

        /// <summary>
        /// Static variant in which the caller chooses the interpolation mode. Otherwise it matches
        /// ResizeBitmapEx.
        /// </summary>
        public static System.Drawing.Bitmap ResizeBitmapEx(System.Drawing.Bitmap b, int nWidth, int nHeight, System.Drawing.Drawing2D.InterpolationMode InterpolationMode)
        {
            int Height = b.Height;
            int Width = b.Width;
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result);
            g.Clear(System.Drawing.Color.Red);
            g.InterpolationMode = InterpolationMode;
            g.DrawImage(b, 0, 0, nWidth, nHeight);
            g.Dispose();
            return result;
        }

        /// <summary>
        /// Takes a packed array of Width x Height pixels and returns a packed array of nWidth x
        /// nHeight pixels. It goes through a bitmap because the scaling is done by GDI+. The
        /// parameters shadow the Width and Height fields.
        /// </summary>
        public byte[] Downsize(byte[] b, int Width, int Height, int nWidth, int nHeight)
        {
            System.Drawing.Bitmap result = ArrayToImage(b, false, Width, Height);
            result = this.Downsize(result, nWidth, nHeight);
            return this.ImageToArray(result);
        }

        /// <summary>
        /// Nearest-neighbour sampling picks existing pixels instead of blending them, so the
        /// reduced image contains no new colours.
        /// </summary>
        public System.Drawing.Bitmap Downsize(System.Drawing.Bitmap b, int nWidth, int nHeight)
        {
            int Height = b.Height;
            int Width = b.Width;
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(nWidth, nHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result);
            g.Clear(System.Drawing.Color.Red);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.DrawImage(b, 0, 0, nWidth, nHeight);
            g.Dispose();
            return result;
        }

        //substract images
        public byte[] sub(byte[] a, byte[] b)
        {
            // Both inputs must be at least as long as the longer one, otherwise indexing throws.
            byte[] res = new byte[Math.Max(a.Length, b.Length)];
            // Each byte takes the absolute difference of the two inputs. The difference of two
            // bytes already lies in 0..255, so the clamping never changes it. For example, 30 and
            // 200 give 170.
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = (byte)(Math.Max(0, Math.Min(Math.Abs(a[i] - b[i]), 255)));
            }
            return res;
        }

        /// <summary>
        /// Zeroes every byte at or below value and keeps the rest. With value 40, a byte of 40
        /// becomes 0 and a byte of 41 stays 41.
        /// </summary>
        public byte[] cutLower(byte[] a, int value)
        {
            byte[] res = new byte[a.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = (a[i] > value) ? a[i] : (byte)0;
            }
            return res;
        }

        /// <summary>
        /// Keeps a byte of a only where the byte at the same index in b is non-zero. The test is
        /// byte by byte, not per pixel. Both inputs must be at least as long as the longer one.
        /// </summary>
        public byte[] und(byte[] a, byte[] b)
        {
            byte[] res = new byte[Math.Max(a.Length, b.Length)];
            for (int i = 0; i < res.Length; i++)
            {
                if (b[i] > 0)
                {
                    res[i] = a[i];
                }
                else
                {
                    res[i] = 0;
                }
            }
            return res;
        }

        /// <summary>
        /// Both arrays are read three bytes at a time, so the result length must be a multiple of 3
        /// and both inputs at least that long.
        /// </summary>
        public byte[] makeRed(byte[] a, byte[] b)
        {
            byte[] res = new byte[Math.Max(a.Length, b.Length)];
            for (int i = 0; i < res.Length; i = i + 3)
            {
                // A pixel whose mask sum exceeds 100 becomes pure red in BGR. Otherwise the pixel
                // from a is kept.
                res[i] = (((b[i] + b[i + 1]) + b[i + 2]) > 100) ? (byte)0 : a[i];
                res[i + 1] = (((b[i] + b[i + 1]) + b[i + 2]) > 100) ? (byte)0 : a[i + 1];
                res[i + 2] = (((b[i] + b[i + 1]) + b[i + 2]) > 100) ? (byte)255 : a[i + 2];
            }
            return res;
        }

        /// <summary>
        /// Groups marked pixels into numbered blobs. A non-zero red byte in the input marks a
        /// pixel. Each marked pixel gets a label in the red byte of the returned array, and labels
        /// with enough pixels are registered in myMOS. The returned array also carries the label
        /// table that makeTarget reads.
        /// </summary>
        public byte[] label1D(byte[] a)
        {
            // en2 serves as both the label image and the label table, so it is returned instead of
            // the input.
            byte[] en2 = new byte[a.Length];
            int Width = this.Width;
            int Height = this.Height;
            int run = 0;
            int found = 1;
            int pos = 0;
            // Both object lists start empty, so boxes from an earlier frame never mix with this
            // frame's labels. The previous boxes survive only in myMOSold.
            this.myMOS.Clear();
            this.myMOS2.Clear();
            for (int i = 0; i < en2.Length; i++)
            {
                en2[i] = 0;
            }
            // Labelling skips a 2-pixel border because the neighbourhood below reaches two rows
            // and two columns away.
            for (int i = 2; i < Height - 2; i++)
            {
                // k is the column and i the row. pos is the first byte of the pixel, and pos + 2
                // is its red byte.
                for (int k = 2; k < Width - 2; k++)
                {
                    pos = i * Width * 3 + k * 3;
                    // Only the red byte of the input decides whether a pixel is marked. This
                    // matches the Motion methods, which write 255 into byte 2.
                    if (a[pos + 2] > 0)
                    {
                        found = 0;
                        // A set pixel takes the largest label found within two pixels in any
                        // direction. This includes pixels not yet visited in this scan, which are
                        // still 0.
                        found = Math.Max(en2[pos + 2 - 3], Math.Max(en2[pos + 2 + 3], Math.Max(en2[pos + 2 - Width * 3 - 3], Math.Max(en2[(pos + 2 - Width * 3) + 3], Math.Max(en2[pos + 2 - Width * 3], Math.Max(en2[(pos + 2 + Width * 3) + 3], Math.Max(en2[(pos + 2 + Width * 3) - 3], Math.Max(en2[(pos + 2 + Width * 3) - 6], Math.Max(en2[(pos + 2 + Width * 3) + 6], Math.Max(en2[(pos + 2 - Width * 3) - 6], Math.Max(en2[(pos + 2 - Width * 3) + 6], Math.Max(en2[pos + 2 - 6], Math.Max(en2[pos + 2 + 6], Math.Max(en2[(pos + 2 - Width * 6) - 3], Math.Max(en2[(pos + 2 - Width * 6) + 3], Math.Max(en2[(pos + 2 - Width * 6) + 0], Math.Max(en2[(pos + 2 - Width * 6) - 6], Math.Max(en2[(pos + 2 - Width * 6) + 6], Math.Max(en2[(pos + 2 + Width * 6) + 3], Math.Max(en2[(pos + 2 + Width * 6) + 3], Math.Max(en2[(pos + 2 + Width * 6) + 0], Math.Max(en2[(pos + 2 + Width * 6) - 6], Math.Max(en2[(pos + 2 + Width * 6) - 3], en2[pos + 2 + Width * 3])))))))))))))))))))))));

                        if (found == 0)
                        {
                            // Labels are stored in bytes, so more than 255 new runs wrap around.
                            en2[pos + 2] = (byte)(++run);
                        }
                        else
                        {
                            en2[pos + 2] = (byte)found;
                        }
                    }
                    else
                    {
                        en2[pos + 2] = 0;
                    }
                }
            }
            // The label table reuses the start of en2: pixel slot n holds label n in byte 0 and
            // the pixel count of label n in byte 1. The count also wraps at 255.
            for (int i = 0; i < en2.Length; i = i + 3)
            {
                // Labelling starts at row 2, so rows 0 and 1 hold no labels. Labels up to 255 use
                // table bytes up to 766, which stay inside those two rows when Width is at least
                // 128. The table therefore never overwrites a label this loop still has to count.
                if (en2[i + 2] > 0)
                {

                    en2[en2[i + 2] * 3] = en2[i + 2];
                    en2[en2[i + 2] * 3 + 1]++;
                }
            }
            NumberOfObjects = 0;
            for (int i = 1; i < run + 1; i++)
            {
                // Only labels with more than ObjectSize pixels become objects. Smaller blobs are
                // dropped as noise.
                if (en2[i * 3 + 1] > ObjectSize)
                {
                    // The label number is passed along so makeTarget can find the object again
                    // through ItemWith.
                    myMOS.add(Width, Height, en2[i * 3]);
                    NumberOfObjects++;
                }
            }
            return en2;
        }

        /// <summary>
        /// Turns the labelled array from label1D into merged bounding boxes in myMOS and sets
        /// alert. It returns a fresh marker map with red byte 1 on the box outlines or crosshairs
        /// and 0 elsewhere.
        /// </summary>
        public byte[] makeTarget(byte[] a)
        {
            int pos = 0;
            byte[] newa = new byte[a.Length];
            // With no object above ObjectSize the box scan is skipped. myMOS is then empty,
            // because label1D adds an object exactly when it counts one.
            if (NumberOfObjects > 0)
            {
                try
                {
                    for (int i = 2; i < Height - 2; i++)
                    {
                        for (int k = 2; k < Width - 2; k++)
                        {
                            // pos is the red byte of pixel (row i, column k), where label1D stored
                            // the label.
                            pos = i * (Width * 3) + k * 3 + 2;
                            // a[pos] is the pixel's label, and a[label * 3 + 1] is that label's
                            // pixel count from the table built in label1D.
                            if (a[a[pos] * 3 + 1] > ObjectSize)
                            {
                                // Background pixels have label 0. Its table count at byte 1 is
                                // never written and stays 0, so they fail the size test above.
                                // Pixels of kept labels widen their object's box to include column
                                // k and row i.
                                if (myMOS.ItemWith(a[pos]) != null)
                                {
                                    myMOS.ItemWith(a[pos]).maxx = Math.Max(myMOS.ItemWith(a[pos]).maxx, k);
                                    myMOS.ItemWith(a[pos]).maxy = Math.Max(myMOS.ItemWith(a[pos]).maxy, i);
                                    myMOS.ItemWith(a[pos]).minx = Math.Min(myMOS.ItemWith(a[pos]).minx, k);
                                    myMOS.ItemWith(a[pos]).miny = Math.Min(myMOS.ItemWith(a[pos]).miny, i);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
                }
            }
            // Boxes that overlap or come within 5 pixels on both axes are merged repeatedly until
            // no pair merges.
            if (myMOS.Count > 1)
            {
                bool again = true;
                while (again)
                {
                    // i advances only when box i merged with nothing. After a merge the scan
                    // restarts from box 0, so the loop ends only when a full pass finds no pair to
                    // merge.
                    for (int i = 0; i < myMOS.Count; )
                    {
                        again = false;
                        for (int k = 0; k < myMOS.Count; k++)
                        {
                            // Two boxes merge when, on the x axis, an edge of one lies inside the
                            // other's span widened by 5 on each side, and the same holds on the y
                            // axis. Box i spanning x 10..20 and box k spanning x 24..30 pass on x,
                            // because 24 lies between 5 and 25.
                            if (i != k && ((myMOS.Item(k).maxx <= myMOS.Item(i).maxx + 5 & myMOS.Item(k).maxx >= myMOS.Item(i).minx - 5) |
                                (myMOS.Item(k).minx <= myMOS.Item(i).maxx + 5 & myMOS.Item(k).minx >= myMOS.Item(i).minx - 5) |
                                (myMOS.Item(i).maxx <= myMOS.Item(k).maxx + 5 & myMOS.Item(i).maxx >= myMOS.Item(k).minx - 5) |
                                (myMOS.Item(i).minx <= myMOS.Item(k).maxx + 5 & myMOS.Item(i).minx >= myMOS.Item(k).minx - 5)) &&
                                ((myMOS.Item(k).maxy <= myMOS.Item(i).maxy + 5 & myMOS.Item(k).maxy >= myMOS.Item(i).miny - 5) |
                                (myMOS.Item(k).miny <= myMOS.Item(i).maxy + 5 & myMOS.Item(k).miny >= myMOS.Item(i).miny - 5) |
                                (myMOS.Item(i).maxy <= myMOS.Item(k).maxy + 5 & myMOS.Item(i).maxy >= myMOS.Item(k).miny - 5) |
                                (myMOS.Item(i).miny <= myMOS.Item(k).maxy + 5 & myMOS.Item(i).miny >= myMOS.Item(k).miny - 5))
                                )
                            {
                                // Box i grows to the union of both boxes and box k is then
                                // removed, so each merge lowers the count by one.
                                myMOS.Item(i).maxx = Math.Max(myMOS.Item(i).maxx, myMOS.Item(k).maxx);
                                myMOS.Item(i).minx = Math.Min(myMOS.Item(i).minx, myMOS.Item(k).minx);
                                myMOS.Item(i).maxy = Math.Max(myMOS.Item(i).maxy, myMOS.Item(k).maxy);
                                myMOS.Item(i).miny = Math.Min(myMOS.Item(i).miny, myMOS.Item(k).miny);
                                again = true;
                                // Removing k changes the indices, so the inner scan breaks and the
                                // outer scan starts over.
                                myMOS.RemoveAt(k);
                                break;
                            }
                        }
                        if (again)
                        {
                            i = 0;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
            // Marker pixels are written as 1 into the red byte of a cleared buffer. The Motion
            // methods treat any non-zero red byte as "draw highlight colour".
            if (showMarkers)
            {
                // A drawing error, such as a box index past the end of the array, is logged.
                // Markers drawn before the error stay in the map.
                try
                {
                    if (crosshair)
                    {
                        for (int i = 0; i < myMOS.Count; i++)
                        {
                            for (int k = myMOS.Item(i).minx; k <= myMOS.Item(i).maxx; k++)
                            {
                                // The horizontal line lies at the vertical centre, (miny + maxy) /
                                // 2 in integer division. Rows 10 and 15 give row 12.
                                newa[(((myMOS.Item(i).miny + myMOS.Item(i).maxy) / 2) * Width * 3) + (k * 3) + 2] = 1;
                            }
                            for (int k = myMOS.Item(i).miny; k <= myMOS.Item(i).maxy; k++)
                            {
                                // The vertical line runs down the centre column from miny to maxy
                                // inclusive.
                                newa[(k * Width * 3) + (((myMOS.Item(i).maxx + myMOS.Item(i).minx) / 2) * 3) + 2] = 1;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < myMOS.Count; i++)
                        {
                            // The top and bottom edges cover every column from minx to maxx
                            // inclusive.
                            for (int k = myMOS.Item(i).minx; k <= myMOS.Item(i).maxx; k++)
                            {
                                newa[(myMOS.Item(i).miny * Width * 3) + (k * 3) + 2] = 1;
                                newa[(myMOS.Item(i).maxy * Width * 3) + (k * 3) + 2] = 1;
                            }
                            // The left and right edges cover every row from miny to maxy
                            // inclusive.
                            for (int k = myMOS.Item(i).miny; k <= myMOS.Item(i).maxy; k++)
                            {
                                newa[(k * Width * 3) + (myMOS.Item(i).maxx * 3) + 2] = 1;
                                newa[(k * Width * 3) + (myMOS.Item(i).minx * 3) + 2] = 1;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("[ISearch.PrMatrixRGB]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), e);
                }
            }
            if (myMOS.Count > 0)
            {
                // alert reflects whether any object survived the size filter and merging on this
                // frame.
                alert = true;
            }
            else
            {
                alert = false;
            }
            return newa;
        }

        /// <summary>
        /// The area comes from the extents without the + 1 for inclusive bounds, so a box one pixel
        /// wide or one pixel high has area 0.
        /// </summary>
        public int sizeOfMovingObject(MovingObject m)
        {
            return (m.maxx - m.minx) * (m.maxy - m.miny);
        }

        public bool compareSize(MovingObject m, MovingObject m2)
        {
            // Sizes match when m2's box area lies within ±tolerance of m's own area. With
            // tolerance 0.2 and m = 1000, m2 must be between 800 and 1200 exclusive.
            return (((sizeOfMovingObject(m) < (sizeOfMovingObject(m2) + Math.Pow(tolerance * sizeOfMovingObject(m), 1)))
                & (sizeOfMovingObject(m) > (sizeOfMovingObject(m2) - Math.Pow(tolerance * sizeOfMovingObject(m), 1)))));
        }

        /// <summary>
        /// Links each box of this pass to a box of the previous pass and carries its path history
        /// forward. It then stores this pass's boxes as the reference for the next call.
        /// </summary>
        public void traceObjects()
        {
            // On the first pass there is nothing to compare against, and the boxes are only copied
            // into myMOSold below.
            if (myMOSold.Count > 0)
            {
                for (int i = 0; i < myMOS.Count; i++)
                {
                    for (int z = 0; z < myMOSold.Count; z++)
                    {
                        // Centres use integer division of the box edges, and the old box's centre
                        // is computed the same way.
                        int x = (myMOS.Item(i).maxx + myMOS.Item(i).minx) / 2;
                        int y = (myMOS.Item(i).maxy + myMOS.Item(i).miny) / 2;
                        int x0 = (myMOSold.Item(z).maxx + myMOSold.Item(z).minx) / 2;
                        int y0 = (myMOSold.Item(z).maxy + myMOSold.Item(z).miny) / 2;
                        // Euclidean distance between the centres. A shift of 3 columns and 4 rows
                        // gives 5.
                        double dis = Math.Sqrt(Math.Pow((x - x0), 2) + Math.Pow((y - y0), 2));
                        // Each new object keeps the nearest old object of similar size. oldd must
                        // start high for the first match to register.
                        if ((dis < myMOS.Item(i).oldd) & (compareSize(myMOS.Item(i), myMOSold.Item(z)) | toleranceall))
                        {
                            // Records which old box matched, the distance, and the old centre and
                            // size. A later old box replaces the match only if it is closer and
                            // also passes the size test.
                            myMOS.Item(i).old = z;
                            myMOS.Item(i).oldd = dis;
                            myMOS.Item(i).oldx = x0;
                            myMOS.Item(i).oldy = y0;
                            myMOS.Item(i).oldw = myMOSold.Item(z).maxx - myMOSold.Item(z).minx;
                            myMOS.Item(i).oldh = myMOSold.Item(z).maxy - myMOSold.Item(z).miny;

                            myMOS.Item(i).x = x;
                            myMOS.Item(i).y = y;
                        }
                    }
                    if (myMOS.Item(i).old >= 0)
                    {
                        // The matched object's history list is carried over, so one path keeps
                        // growing across frames.
                        myMOS.Item(i).history = myMOSold.Item(myMOS.Item(i).old).history;
                        // The old centre is appended to the shared history. The path therefore
                        // lists positions from earlier passes, not the current centre.
                        myMOS.Item(i).history.add(new PathPoint(myMOS.Item(i).oldx, myMOS.Item(i).oldy));
                    }
                }
            }
            // The current objects become the reference for the next call, whether or not tracing
            // matched anything.
            myMOSold.Clear();
            for (int z = 0; z < myMOS.Count; z++)
            {
                myMOSold.add(myMOS.Item(z), Width, Height);
            }
        }

        /// <summary>
        /// Sums the absolute channel differences of two frames over all pixels enabled in
        /// detectionMask, giving one number for how much the scene changed. Each pixel adds at most
        /// 765.
        /// </summary>
        public int CompareScenes(byte[] a, byte[] b)
        {
            int result = 0;
            // Starts one row and one pixel in and stops one row short of the end, so neighbour
            // offsets stay inside the array. The detection mask limits the range further.
            for (int i = Math.Max(Width * 3 + 3, firstByteMask); i < Math.Min(b.Length - 3 - Width * 3, lastByteMask); i = i + 3)
            {
                // Only the mask byte of the pixel's first channel is checked. A zero there
                // excludes all three channels.
                if (detectionMask[i] != 0)
                {
                    result += Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]);
                }
            }
            return result;
        }

        /// <summary>
        /// Detects motion between the live frame a and the reference frames b, c and d. It labels
        /// the marked pixels, builds bounding boxes and returns a copy of a with the markers
        /// painted in highlightColor. Returns null when any frame is null.
        /// </summary>
        public byte[] Motion(byte[] a, byte[] b, byte[] c, byte[] d)
        {
            byte[] newa2 = null;
            if (((a != null & b != null) & c != null) & d != null)
            {
                // newa is the red-mark image passed to label1D. tmparr holds per-pixel difference
                // sums for the default method in three slots: against b, against c and against
                // firstFrame.
                byte[] newa = new byte[Math.Max(a.Length, b.Length)];
                byte[] tmparr = new byte[Math.Max(a.Length, b.Length)];
                newa2 = new byte[Math.Max(a.Length, b.Length)];
                // With a background reference, MethodOld selects the test below. Without one, a
                // simpler test against b and d is used.
                if (firstFrame != null)
                {
                    for (int i = Math.Max(Width * 3 + 3, firstByteMask); i < Math.Min(b.Length - 3 - Width * 3, lastByteMask); i = i + 3)
                    {
                        if (detectionMask[i] == 0)
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 0;
                        }
                        else
                        {
                            // Each of the three differences is clamped to 255 before the
                            // comparison, so a PixelSensitivity of 255 or more marks nothing.
                            if (MethodOld)
                            {
                                if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                                    & Math.Max(0, Math.Min(255, Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1]) + Math.Abs(a[i + 2] - firstFrame[i + 2]))) > PixelSensitivity
                                    & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)
                                {
                                    newa[i] = 0;  //B
                                    newa[i + 1] = 0;  //G
                                    newa[i + 2] = 255; //R
                                }
                                else
                                {
                                    newa[i] = 0;
                                    newa[i + 1] = 0;
                                    newa[i + 2] = 0;
                                }
                            }
                            else
                            {
                                // Channel sums are cast to byte, so a difference sum above 255
                                // wraps, for example 300 becomes 44.
                                tmparr[i] = (byte)((Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1])) + Math.Abs(a[i + 2] - b[i + 2]));
                                // The second slot holds the difference to c and the third the
                                // difference to firstFrame. Only the first two slots enter the
                                // neighbourhood test below. The third matters only for the
                                // ShowMotionOnly return.
                                tmparr[i + 1] = (byte)((Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1])) + Math.Abs(a[i + 2] - c[i + 2]));
                                tmparr[i + 2] = (byte)((Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1])) + Math.Abs(a[i + 2] - firstFrame[i + 2]));
                                if (ShowMotionOnly && tmparr[i + 2] < seThreshold)
                                    tmparr[i + 2] = 0;
                            }
                        }
                    }
                }
                else
                {
                    // This loop starts at firstByteMask without the one-row margin, because each
                    // pixel looks only at itself.
                    for (int i = firstByteMask; i < Math.Min(b.Length, lastByteMask); i = i + 3)
                    {
                        if (detectionMask[i] == 0)
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 0;
                        }
                        else if (
                            (Math.Max(0, Math.Min(255, (Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1])) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                            & (Math.Max(0, Math.Min(255, (Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1])) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)))
                        {
                            // Without firstFrame, a pixel is marked when it differs from both b
                            // and d by more than PixelSensitivity. c is not read on this path.
                            newa[i] = 0;  //B
                            newa[i + 1] = 0;  //G
                            newa[i + 2] = 255; //R
                        }
                        else
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 0;
                        }
                    }
                }
                // The neighbourhood pass runs whenever MethodOld is false, also when firstFrame is
                // null. In that case tmparr is all zero and the pass marks nothing, so only the
                // marks from the fallback loop remain.
                if (!MethodOld)
                {
                    if (ShowMotionOnly)
                    {
                        // In ShowMotionOnly mode the raw difference map is returned without
                        // labelling or overlay.
                        return tmparr;
                    }
                    // Each test adds nine byte values, so a sum can reach 2295. It is not clamped
                    // the way the per-pixel tests are.
                    for (int i = Math.Max(Width * 3 + 3, firstByteMask); i < Math.Min(b.Length - 3 - Width * 3, lastByteMask); i = i + 3)
                    {
                        // In the default method a pixel is set red when its 3x3 neighbourhood sums
                        // for "diff to b" and "diff to c" both exceed PixelSensitivity.
                        if (tmparr[i] + tmparr[i - 3] + tmparr[i + 3] + tmparr[i - Width * 3] + tmparr[i - Width * 3 - 3] + tmparr[i - Width * 3 + 3] + tmparr[i + Width * 3] + tmparr[i + Width * 3 - 3] + tmparr[i + Width * 3 + 3] > PixelSensitivity
                            && tmparr[i + 1] + tmparr[i - 3 + 1] + tmparr[i + 3 + 1] + tmparr[i - Width * 3 + 1] + tmparr[i - Width * 3 - 3 + 1] + tmparr[i - Width * 3 + 3 + 1] + tmparr[i + Width * 3 + 1] + tmparr[i + Width * 3 - 3 + 1] + tmparr[i + Width * 3 + 3 + 1] > PixelSensitivity)
                            {
                                newa[i + 2] = 255;
                            }
                    }
                }

                // label1D turns the red marks into labels, and makeTarget replaces them with its
                // marker map. From here on newa holds only box outlines or crosshairs, so the raw
                // motion pixels are not painted.
                newa = label1D(newa);
                newa = makeTarget(newa);
                // Tracing reads the boxes makeTarget has just merged, so it must run after
                // makeTarget.
                if (traceMo)
                {
                    traceObjects();
                }

                // Fill the array with pixel data
                newa2[0] = a[0];
                newa2[0] = a[1];
                newa2[0] = a[2];

                // The overlay starts at the second pixel and stops before the last one. makeTarget
                // writes only red bytes, so the green branch does not fire on its maps.
                for (int i = 3; i < c.Length - 3; i = i + 3)
                {
                    // Green in the marker map wins over red. Otherwise red shows highlightColor
                    // and unmarked pixels keep the source.
                    if (newa[i + 1] > 0)
                    {
                        newa2[i] = 0;
                        newa2[i + 1] = 255;
                        newa2[i + 2] = 0;
                    }
                    else if (newa[i + 2] > 0)
                    {
                        newa2[i] = this.highlightColor.B;
                        newa2[i + 1] = this.highlightColor.G;
                        newa2[i + 2] = this.highlightColor.R;
                    }
                    else
                    {
                        newa2[i] = a[i];
                        newa2[i + 1] = a[i + 1];
                        newa2[i + 2] = a[i + 2];
                    }
                }
            }
            return newa2;
        }

        /// <summary>
        /// Same pipeline as the four-frame Motion overload, but detectionMask, firstByteMask and
        /// lastByteMask are ignored. A pixel is marked when its differences to b, c and d all
        /// exceed PixelSensitivity.
        /// </summary>
        public byte[] MotionIgnoreSelection(byte[] a, byte[] b, byte[] c, byte[] d)
        {
            byte[] newa2 = null;
            if (((a != null & b != null) & c != null) & d != null)
            {
                byte[] newa = new byte[Math.Max(a.Length, b.Length)];
                newa2 = new byte[Math.Max(a.Length, b.Length)];
                // The loop runs over the full length of b, so a, c and d must be at least as long
                // as b.
                for (int i = 0; i < b.Length; i = i + 3)
                {
                    if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1]) + Math.Abs(a[i + 2] - c[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 255;
                    }
                    else
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 0;
                    }
                }
                // The marks only feed labelling. As in Motion, the overlay shows the marker map
                // from makeTarget, not the marked pixels.
                newa = label1D(newa);
                newa = makeTarget(newa);
                if (traceMo)
                {
                    traceObjects();
                }
                newa2[0] = a[0];
                newa2[0] = a[1];
                newa2[0] = a[2];
                for (int i = 3; i < c.Length - 3; i = i + 3)
                {
                    if (newa[i + 1] > 0)
                    {
                        newa2[i] = 0;
                        newa2[i + 1] = 255;
                        newa2[i + 2] = 0;
                    }
                    else if (newa[i + 2] > 0)
                    {
                        newa2[i] = this.highlightColor.B;
                        newa2[i + 1] = this.highlightColor.G;
                        newa2[i + 2] = this.highlightColor.R;
                    }
                    else
                    {
                        newa2[i] = a[i];
                        newa2[i + 1] = a[i + 1];
                        newa2[i + 2] = a[i + 2];
                    }
                }
            }
            return newa2;
        }

        /// <summary>
        /// Sets the frame size and, if no mask exists yet, enables every pixel for detection. Call
        /// it before the Motion methods, which index detectionMask without a null check.
        /// </summary>
        public void initThis(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            // An existing mask is kept even if the new size differs from the one it was created
            // for. lastByteMask also keeps its earlier value in that case.
            if (detectionMask == null)
            {
                detectionMask = new byte[height * width * 3];
                for (int i = 0; i < (height * width) * 3; i++)
                {
                    detectionMask[i] = 1;
                }
                // lastByteMask is set only together with a fresh all-ones mask. A mask assigned
                // earlier keeps its own byte range.
                lastByteMask = (Width * Height * 3);
            }
        }

        /// <summary>
        /// Two-frame variant. It marks pixels that changed against b, and against firstFrame when
        /// one is set. It then labels, builds boxes, optionally traces and overlays, as the
        /// four-frame overload does.
        /// </summary>
        public byte[] Motion(byte[] a, byte[] b)
        {
            byte[] newa2 = null;
            if (((a != null & b != null)))
            {
                byte[] newa = new byte[Math.Max(a.Length, b.Length)];
                newa2 = new byte[Math.Max(a.Length, b.Length)];
                if (firstFrame != null)
                {
                    // Runs from firstByteMask to lastByteMask without the one-row margin, because
                    // no neighbours are read.
                    for (int i = firstByteMask; i < Math.Min((b.Length), lastByteMask); i = i + 3)
                    {
                        if (detectionMask[i] == 0)
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 0;
                        }
                        else if (!useFirstFrameOnly)
                        {
                            // In the default mode a pixel is marked only if it differs from both b
                            // and firstFrame. A pixel that matches either of them stays unmarked.
                            if ((Math.Max(0, Math.Min(255, (Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1])) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity)
                                & ((Math.Max(0, Math.Min(255, (Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1])) + Math.Abs(a[i + 2] - firstFrame[i + 2]))) > PixelSensitivity)))
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 255;
                            }
                            else
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 0;
                            }
                        }
                        else
                        {
                            // useFirstFrameOnly ignores b and marks every pixel that differs from
                            // the reference. This includes objects that have stopped moving but
                            // are not in the reference.
                            if (Math.Max(0, Math.Min(255, (Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1])) + Math.Abs(a[i + 2] - firstFrame[i + 2]))) > PixelSensitivity)
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 255;
                            }
                            else
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 0;
                            }
                        }
                    }
                }
                else
                {
                    // Errors in this loop, such as a mask shorter than the frame, are swallowed.
                    // Labelling then runs on whatever was marked up to that point.
                    try
                    {
                        for (int i = firstByteMask; i < Math.Min((b.Length), lastByteMask); i = i + 3)
                        {
                            if (detectionMask[i] == 0)
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 0;
                            }
                            else if (Math.Max(0, Math.Min(255, (Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1])) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity)
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 255;
                            }
                            else
                            {
                                newa[i] = 0;
                                newa[i + 1] = 0;
                                newa[i + 2] = 0;
                            }
                        }
                    }
                    catch { }
                }
                newa = label1D(newa);
                newa = makeTarget(newa);
                if (traceMo)
                {
                    traceObjects();
                }
                newa2[0] = a[0];
                newa2[0] = a[1];
                newa2[0] = a[2];
                // Unlike the four-frame overload, this overlay is bounded by the length of b.
                for (int i = 3; i < b.Length - 3; i = i + 3)
                {
                    if (newa[i + 1] > 0)
                    {
                        newa2[i] = 0;
                        newa2[i + 1] = 255;
                        newa2[i + 2] = 0;
                    }
                    else if (newa[i + 2] > 0)
                    {
                        newa2[i] = this.highlightColor.B;
                        newa2[i + 1] = this.highlightColor.G;
                        newa2[i + 2] = this.highlightColor.R;
                    }
                    else
                    {
                        newa2[i] = a[i];
                        newa2[i + 1] = a[i + 1];
                        newa2[i + 2] = a[i + 2];
                    }
                }
            }
            return newa2;
        }

        /// <summary>
        /// Runs the four-frame test and the labelling for their effect on myMOS, NumberOfObjects
        /// and alert. The returned Recon is the freshly constructed one. There are no null checks,
        /// and neither detectionMask nor the byte range is applied.
        /// </summary>
        public Recon MotionRecon(byte[] a, byte[] b, byte[] c, byte[] d)
        {
            Recon result = new Recon();
            byte[] newa = new byte[Math.Max(a.Length, b.Length)];
            if (firstFrame != null)
            {
                // With a background reference all four differences must exceed PixelSensitivity.
                // The loop follows the length of c.
                for (int i = 0; i < c.Length; i = i + 3)
                {
                    if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1]) + Math.Abs(a[i + 2] - c[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1]) + Math.Abs(a[i + 2] - firstFrame[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 255;
                    }
                    else
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 0;
                    }
                }
            }
            else
            {
                for (int i = 0; i < c.Length; i = i + 3)
                {
                    if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1]) + Math.Abs(a[i + 2] - c[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 255;
                    }
                    else
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 0;
                    }
                }
            }
            // The label array and the marker map are discarded. Only the state that label1D and
            // makeTarget leave in the object lists and fields remains.
            newa = label1D(newa);
            newa = makeTarget(newa);
            return result;
        }

        /// <summary>
        /// Turns each pixel into a grey equal to its channel sum rounded down to a multiple of 20,
        /// written into all three bytes. A sum of 250 gives 240.
        /// </summary>
        public byte[] GreyLowLevel(byte[] a)
        {
            byte[] gre = new byte[a.Length];
            for (int i = 0; i < a.Length; i = i + 3)
            {
                // Sum of the channels stepped down to multiples of 20, cast to byte. A sum of 600
                // gives 600, which wraps to 88.
                gre[i] = (byte)((((a[i] + a[i + 1]) + a[i + 2]) / 1) / 20 * 20);
                gre[i + 1] = (byte)((((a[i] + a[i + 1]) + a[i + 2]) / 1) / 20 * 20);
                gre[i + 2] = (byte)((((a[i] + a[i + 1]) + a[i + 2]) / 1) / 20 * 20);
            }
            return gre;
        }

        /// <summary>
        /// Replaces every pixel at or next to a marked pixel with random grey noise and copies all
        /// other pixels from a. Marks come from the same four-frame test as MotionRecon, or from a
        /// test against b alone when firstFrame is null.
        /// </summary>
        public byte[] Motion3(byte[] a, byte[] b, byte[] c, byte[] d)
        {
            byte[] newa = new byte[Math.Max(a.Length, b.Length)];
            byte[] newa2 = new byte[Math.Max(a.Length, b.Length)];
            Random randomNumberGenerator = new Random(23);
            int i;
            int j;
            if (firstFrame != null)
            {
                for (i = 0; i < c.Length; i = i + 3)
                {
                    if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1]) + Math.Abs(a[i + 2] - c[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - firstFrame[i]) + Math.Abs(a[i + 1] - firstFrame[i + 1]) + Math.Abs(a[i + 2] - firstFrame[i + 2]))) > PixelSensitivity
                        & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > PixelSensitivity)
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 255;
                    }
                    else
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 0;
                    }
                }
            }
            else
            {
                for (j = 0; j < c.Length; j = j + 3)
                {
                    if ((Math.Max(0, Math.Min(255, (Math.Abs(a[j] - b[j]) + Math.Abs(a[j + 1] - b[j + 1])) + Math.Abs(a[j + 2] - b[j + 2]))) > PixelSensitivity))
                    {
                        newa[j] = 0;
                        newa[j + 1] = 0;
                        newa[j + 2] = 255;
                    }
                    else
                    {
                        newa[j] = 0;
                        newa[j + 1] = 0;
                        newa[j + 2] = 0;
                    }
                }
            }
            // Fill the array with pixel data
            newa2[0] = a[0];
            newa2[0] = a[1];
            newa2[0] = a[2];
            byte randr = 0;
            // k starts one row and two pixels in and stops the same distance before the end. This
            // keeps offsets of up to two pixels sideways and one row up or down inside the array.
            for (int k = 6 + Width * 3; k < c.Length - Width * 3 - 6; k = k + 3)
            {
                // The neighbourhood is the pixel itself, two pixels on each side in its row, and
                // three pixels each in the rows above and below, eleven in all.
                if (newa[k + 2] > 0 | newa[k + 3 + 2] > 0 | newa[k + 2 - 3] > 0 | newa[k + 6 + 2] > 0 | newa[k + 2 - 6] > 0 |
                    newa[k + Width * 3 + 2] > 0 | newa[k + -Width * 3 + 2] > 0 | newa[k + Width * 3 + 2 - 3] > 0 | newa[k + -Width * 3 + 2 - 3] > 0 | newa[k + Width * 3 + 2 + 3] > 0 | newa[k + -Width * 3 + 2 + 3] > 0)
                {
                    // Seed 23 gives the same noise sequence on every call.
                    randr = (byte)randomNumberGenerator.Next(0, 255);
                    newa2[k] = randr;
                    newa2[k + 1] = randr;
                    newa2[k + 2] = randr;
                }
                else
                {
                    newa2[k] = a[k];
                    newa2[k + 1] = a[k + 1];
                    newa2[k + 2] = a[k + 2];
                }
            }
            return newa2;
        }

        /// <summary>
        /// Allocates the work buffers g, h and g2 at the length of the given frame. The BlurMotion
        /// paths call it once, while g is still null, so later size changes do not resize them.
        /// </summary>
        public void initmotion3b(byte[] a)
        {
            //initialize emtpy arrays
            g = new byte[a.Length];
            h = new byte[a.Length];
            g2 = new byte[a.Length];
        }

        /// <summary>
        /// Keeps the live pixels that changed against b and paints all others blue (B 255, G 0, R
        /// 0). With PixelSensitivity 80, as BlurMotionBlueBox sets it, a channel must differ by
        /// more than 26 to count.
        /// </summary>
        public byte[] MotionBlueBox(byte[] a, byte[] b)
        {
            // This local h shadows the field h. Each call returns a new array and leaves the
            // shared buffer untouched.
            byte[] h = new byte[a.Length];
            EdgeDiff_Aha(a, Width, Height);

            try
            {
                // The loop stops one pixel before the end, so the last pixel stays 0, which is
                // black.
                for (int i = 0; i < a.Length - 3; i += 3)
                {
                    // A pixel counts as changed when any single channel moves by more than a third
                    // of PixelSensitivity. This differs from the Motion methods, which test the
                    // sum of the channels.
                    if ((Math.Abs(a[i] - b[i]) > (PixelSensitivity / 3))
                        | (Math.Abs(a[i + 1] - b[i + 1]) > (PixelSensitivity / 3))
                        | (Math.Abs(a[i + 2] - b[i + 2]) > (PixelSensitivity / 3)))
                    {
                        h[i] = a[i];
                        h[i + 1] = a[i + 1];
                        h[i + 2] = a[i + 2];
                    }
                    else
                    {
                        h[i] = 255;
                        h[i + 1] = 0;
                        h[i + 2] = 0;

                    }
                }
            }
            catch { }
            // Any exception, such as b being shorter than a, is swallowed and the partly filled
            // array is returned.
            return h;
        }


        /// <summary>
        /// Block-based motion mask. Each 3x3 block is judged by averaged cross-shaped sums of the
        /// live frame against the reference frames. Moving blocks become grainy grey, and all other
        /// pixels show the live frame. Returns the shared buffer h, or null on any error. g and h
        /// must first be allocated by initmotion3b.
        /// </summary>
        public byte[] Motion3b(byte[] a, byte[] b, byte[] c)
        {
            try
            {
                // The fixed seed restarts the same noise sequence on every call.
                Random randomNumberGenerator = new Random(23);
                int tmp1 = 0;
                int tmp2 = 0;
                int tmp3 = 0;
                int tmp5 = 0;

                int tmp7 = 0;
                int tmp8 = 0;
                int tmp9 = 0;

                int tmp10 = 0;
                int tmp11 = 0;
                int tmp12 = 0;

                int howm = 5;

                // The outer loop steps over columns in strides of 3 starting at 1. Each hit paints
                // a 3x3 block centred on (i, j), so the blocks tile the frame without gaps.
                for (int i = 1; i < Width - 1; i = i + 3)
                {
                    for (int j = 1; j < Height - 1; j = j + 3)
                    {
                        // tmp1 is the first byte of pixel (column i, row j). The ±3 offsets reach
                        // the left and right neighbours, and ±Width * 3 reaches the rows above and
                        // below.
                        tmp1 = (j * 3 * Width) + (i * 3);
                        //first field
                        tmp2 = a[tmp1] + a[tmp1 - 3] + a[tmp1 + 3] + a[tmp1 - Width * 3] + a[tmp1 + Width * 3];
                        tmp3 = b[tmp1] + b[tmp1 - 3] + b[tmp1 + 3] + b[tmp1 - Width * 3] + b[tmp1 + Width * 3];
                        //second field
                        tmp5 = c[tmp1] + c[tmp1 - 3] + c[tmp1 + 3] + b[tmp1 - Width * 3] + b[tmp1 + Width * 3];

                        // tmp7 to tmp9 repeat the sums for the second byte of each pixel, and
                        // tmp10 to tmp12 for the third byte.
                        tmp7 = a[tmp1 + 1] + a[tmp1 + 1 - 3] + a[tmp1 + 1 + 3] + a[tmp1 - Width * 3 + 1] + a[tmp1 + Width * 3 + 1];
                        tmp8 = b[tmp1 + 1] + b[tmp1 + 1 - 3] + b[tmp1 + 1 + 3] + b[tmp1 - Width * 3 + 1] + b[tmp1 + Width * 3 + 1];
                        //second field
                        tmp9 = c[tmp1 + 1] + c[tmp1 + 1 - 3] + c[tmp1 + 1 + 3] + c[tmp1 - Width * 3 + 1] + c[tmp1 + Width * 3 + 1];

                        tmp10 = a[tmp1 + 2] + a[tmp1 + 2 - 3] + a[tmp1 + 2 + 3] + a[tmp1 - Width * 3 + 2] + a[tmp1 + Width * 3 + 2];
                        tmp11 = b[tmp1 + 2] + b[tmp1 + 2 - 3] + b[tmp1 + 2 + 3] + b[tmp1 - Width * 3 + 2] + b[tmp1 + Width * 3 + 2];
                        //second field
                        tmp12 = c[tmp1 + 2] + c[tmp1 + 2 - 3] + c[tmp1 + 2 + 3] + c[tmp1 - Width * 3 + 2] + c[tmp1 + Width * 3 + 2];

                        // Each sum covers the centre and four neighbours, so dividing by 5 gives
                        // their mean.
                        tmp2 = tmp2 / howm;
                        tmp3 = tmp3 / howm;
                        tmp5 = tmp5 / howm;
                        tmp7 = tmp7 / howm;
                        tmp8 = tmp8 / howm;
                        tmp9 = tmp9 / howm;
                        tmp10 = tmp10 / howm;
                        tmp11 = tmp11 / howm;
                        tmp12 = tmp12 / howm;

                        // A block counts as moving only if its averaged colour differs from both
                        // older frames by more than PixelSensitivity. This suppresses one-frame
                        // flicker.
                        if (
                                Math.Abs(tmp2 - tmp3) + Math.Abs(tmp7 - tmp8) + Math.Abs(tmp10 - tmp11) > PixelSensitivity
                                &
                                Math.Abs(tmp2 - tmp5) + Math.Abs(tmp7 - tmp9) + Math.Abs(tmp10 - tmp12) > PixelSensitivity
                            )
                        {
                            //sensible box visualisation
                            randomNumberGenerator.Next(0, 255);

                            // The whole 3x3 block around the centre is set to 255 in all bytes,
                            // which marks it as moving. The random draw just before this is
                            // discarded, but it advances the sequence, so the number of moving
                            // blocks shifts the noise used in the output pass.
                            g[tmp1 + 0] = 255;
                            g[tmp1 + 0 + 1] = 255;
                            g[tmp1 + 0 + 2] = 255;
                            //up
                            g[tmp1 + 0 - Width * 3] = 255;
                            g[tmp1 + 0 - Width * 3 + 1] = 255;
                            g[tmp1 + 0 - Width * 3 + 2] = 255;

                            //down
                            g[tmp1 + 0 + Width * 3] = 255;
                            g[tmp1 + 0 + Width * 3 + 1] = 255;
                            g[tmp1 + 0 + Width * 3 + 2] = 255;
                            //right
                            g[tmp1 + 0 + 3] = 255;
                            g[tmp1 + 0 + 3 + 1] = 255;
                            g[tmp1 + 0 + 3 + 2] = 255;
                            //up right
                            g[tmp1 + 0 - Width * 3 + 3] = 255;
                            g[tmp1 + 0 - Width * 3 + 1 + 3] = 255;
                            g[tmp1 + 0 - Width * 3 + 2 + 3] = 255;
                            //down right
                            g[tmp1 + 0 + Width * 3 + 3] = 255;
                            g[tmp1 + 0 + Width * 3 + 1 + 3] = 255;
                            g[tmp1 + 0 + Width * 3 + 2 + 3] = 255;

                            //left
                            g[tmp1 + 0 - 3] = 255;
                            g[tmp1 + 0 + 1 - 3] = 255;
                            g[tmp1 + 0 + 2 - 3] = 255;
                            //up left
                            g[tmp1 + 0 - Width * 3 - 3] = 255;
                            g[tmp1 + 0 - Width * 3 + 1 - 3] = 255;
                            g[tmp1 + 0 - Width * 3 + 2 - 3] = 255;
                            //down left
                            g[tmp1 + 0 + Width * 3 - 3] = 255;
                            g[tmp1 + 0 + Width * 3 + 1 - 3] = 255;
                            g[tmp1 + 0 + Width * 3 + 2 - 3] = 255;
                        }
                        else
                        {
                            // Static blocks are cleared, so g keeps no marks from an earlier frame
                            // wherever the scan reaches.
                            g[tmp1 + 0] = 0;
                            g[tmp1 + 0 + 1] = 0;
                            g[tmp1 + 0 + 2] = 0;

                            //up
                            g[tmp1 + 0 - Width * 3] = 0;
                            g[tmp1 + 0 - Width * 3 + 1] = 0;
                            g[tmp1 + 0 - Width * 3 + 2] = 0;

                            //down
                            g[tmp1 + 0 + Width * 3] = 0;
                            g[tmp1 + 0 + Width * 3 + 1] = 0;
                            g[tmp1 + 0 + Width * 3 + 2] = 0;
                            //right
                            g[tmp1 + 0 + 3] = 0;
                            g[tmp1 + 0 + 3 + 1] = 0;
                            g[tmp1 + 0 + 3 + 2] = 0;
                            //up right
                            g[tmp1 + 0 - Width * 3 + 3] = 0;
                            g[tmp1 + 0 - Width * 3 + 1 + 3] = 0;
                            g[tmp1 + 0 - Width * 3 + 2 + 3] = 0;
                            //down right
                            g[tmp1 + 0 + Width * 3 + 3] = 0;
                            g[tmp1 + 0 + Width * 3 + 1 + 3] = 0;
                            g[tmp1 + 0 + Width * 3 + 2 + 3] = 0;

                            //left
                            g[tmp1 + 0 - 3] = 0;
                            g[tmp1 + 0 + 1 - 3] = 0;
                            g[tmp1 + 0 + 2 - 3] = 0;
                            //up left
                            g[tmp1 + 0 - Width * 3 - 3] = 0;
                            g[tmp1 + 0 - Width * 3 + 1 - 3] = 0;
                            g[tmp1 + 0 - Width * 3 + 2 - 3] = 0;
                            //down left
                            g[tmp1 + 0 + Width * 3 - 3] = 0;
                            g[tmp1 + 0 + Width * 3 + 1 - 3] = 0;
                            g[tmp1 + 0 + Width * 3 + 2 - 3] = 0;
                        }
                    }
                }

                System.Threading.Thread.Sleep(1);

                // g holds the latest block map. Any pixel whose first byte is 0 shows the live
                // frame unchanged.
                for (int i = 0; i < g.Length; i = i + 3)
                {
                    // Only the first byte of g is tested, because the block scan writes all three
                    // bytes of a pixel alike.
                    if (g[i] == 0)
                    {
                        h[i] = a[i];
                        h[i + 1] = a[i + 1];
                        h[i + 2] = a[i + 2];
                    }
                    else
                    {
                        // Masked pixels become grey at half the original brightness, stepped in 16
                        // levels, with up to 127 random darkening. Sum 600 gives 600 / 32 * 16 =
                        // 288, and the byte cast wraps results outside 0..255.
                        h[i + 2] = (byte)((((a[i] + a[i + 1]) + a[i + 2]) / 1) / 32 * 16 - randomNumberGenerator.Next(128));
                        h[i + 1] = h[i + 2];
                        h[i + 0] = h[i + 2];
                    }
                }
                // The returned array is the field h, which the next call overwrites.
                return h;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Allocates the one-byte-per-pixel grey fields and the third-resolution fields from the
        /// current Width and Height. Those fields must be set before the call, and the buffers keep
        /// their size until it is called again.
        /// </summary>
        public void initmField()
        {
            mField = new byte[Width * Height];
            mField2 = new byte[Width * Height];
            mFieldz = new byte[Width * Height];
            // Width / 3 is integer division before Ceiling, so a width of 641 gives 213 and the
            // last 2 columns are not covered.
            ScaleWidth = (int)Math.Ceiling((double)(Width / 3));
            ScaleHeight = (int)Math.Ceiling((double)(Height / 3));
            mScaleField = new byte[ScaleWidth * ScaleHeight];
            mScaleField2 = new byte[ScaleWidth * ScaleHeight];
        }

        /// <summary>
        /// Grey-level motion mask at two resolutions. The 3x3-averaged fields flag moving cells and
        /// build a block overlay in g. The per-pixel flags blacken changed pixels of the live frame
        /// in h. Only h is returned. initmotion3b and initmField must have run first; otherwise the
        /// exception is caught and null is returned.
        /// </summary>
        public byte[] Motion3c(byte[] a, byte[] b)
        {
            byte[] result;
            try
            {
                //fill scalefields:
                int i;
                int j;
                // i is the column and j the row. Each grey value is 0.33 of the channel sum,
                // truncated, so BGR 100, 150, 200 gives 148.
                for (i = 0; i < Width; i++)
                {
                    for (j = 0; j < Height; j++)
                    {
                        mField[i + Width * j] = (byte)(a[i * 3 + j * 3 * Width] * 0.33 + a[i * 3 + j * 3 * Width + 1] * 0.33 + a[i * 3 + j * 3 * Width + 2] * 0.33);
                        mField2[i + Width * j] = (byte)(b[i * 3 + j * 3 * Width] * 0.33 + b[i * 3 + j * 3 * Width + 1] * 0.33 + b[i * 3 + j * 3 * Width + 2] * 0.33);
                    }
                }
                System.Threading.Thread.Sleep(1);
                // k and y index scaled cells. Cell (k, y) averages the grey pixels in columns
                // 3k..3k+2 and rows 3y..3y+2.
                for (int k = 0; k < ScaleWidth ; k++)
                {
                    for (int y = 0; y <ScaleHeight ; y++)
                    {
                        // Each scaled cell averages a 3x3 patch of the grey field. Sum 900 gives
                        // 100.
                        mScaleField[k + ScaleWidth * y] = (byte)(((mField[k * 3 + Width * y * 3] + mField[k * 3 + Width * y * 3 + 1] + mField[k * 3 + Width * y * 3 + 2] + mField[k * 3 + Width * y * 3 + Width] + mField[k * 3 + Width * y * 3 + 1 + Width] + mField[k * 3 + Width * y * 3 + 2 + Width] + mField[k * 3 + Width * y * 3 + Width * 2] + mField[k * 3 + Width * y * 3 + 1 + Width * 2] + mField[k * 3 + Width * y * 3 + 2 + Width * 2]) / 9));
                        mScaleField2[k + ScaleWidth * y] = (byte)(((mField2[k * 3 + Width * y * 3] + mField2[k * 3 + Width * y * 3 + 1] + mField2[k * 3 + Width * y * 3 + 2] + mField2[k * 3 + Width * y * 3 + Width] + mField2[k * 3 + Width * y * 3 + 1 + Width] + mField2[k * 3 + Width * y * 3 + 2 + Width] + mField2[k * 3 + Width * y * 3 + Width * 2] + mField2[k * 3 + Width * y * 3 + 1 + Width * 2] + mField2[k * 3 + Width * y * 3 + 2 + Width * 2]) / 9));
                    }
                }
                System.Threading.Thread.Sleep(1);
                //Make Movementfield:
                for (int m = 0; m < ScaleWidth; m++)
                {
                    for (int m2 = 0; m2 < ScaleHeight; m2++)
                    {
                        // A cell counts as moving when its mean grey changed by more than a third
                        // of PixelSensitivity. With sensitivity 40 the threshold is 13.
                        mScaleField[m + m2 * ScaleWidth] = (byte)((Math.Abs(mScaleField[m + m2 * ScaleWidth] - mScaleField2[m + m2 * ScaleWidth]) > PixelSensitivity / 3) ? 255 : 0);
                    }
                }
                //Draw 
                System.Threading.Thread.Sleep(1);
                // p and p2 index scaled cells. Each cell's flag is painted into all three bytes of
                // the 3x3 pixels it was averaged from.
                for (int p = 0; p < ScaleWidth; p++)
                {
                    for (int p2 = 0; p2 < ScaleHeight; p2++)
                    {
                        // A moving cell (255) doubled wraps in the byte cast to 254, so the drawn
                        // 3x3 block is almost white.
                        g[p * 3 * 3 + p2 * 3 * 3 * Width] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 1] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 1] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[3 + p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 1] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);

                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 1 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                        g[6 + p * 3 * 3 + p2 * 3 * 3 * Width + 2 + Width * 3 * 2] = (byte)(mScaleField[p + ScaleWidth * p2] * 2);
                    }
                }
                //Draw Reference Pixels:
                for (int pixelIndex = 0; pixelIndex < g.Length; pixelIndex++)
                {
                    // Pixels left at 0 in the block overlay take the live frame's value.
                    if (g[pixelIndex] == 0)
                    {
                        g[pixelIndex] = a[pixelIndex];
                    }
                }

                //MotionAnalysis:
                for (int p = 0; p < Width; p++)
                {
                    for (int p2 = 0; p2 < Height; p2++)
                    {
                        // Per-pixel motion: grey change above PixelSensitivity / 3 blacks out the
                        // pixel in h.
                        mFieldz[p + Width * p2] = (byte)((Math.Abs(mField[p + Width * p2] - mField2[p + Width * p2]) > PixelSensitivity / 3) ? 255 : 0);
                    }
                }

                byte randr = 0;

                for (int p = 0; p < Width; p++)
                {
                    for (int p2 = 0; p2 < Height; p2++)
                    {
                        // randr is always 0 here, so changed pixels come out black.
                        randr = (byte)(0);
                        if (mFieldz[p + Width * p2] > 0)
                        {
                            h[p * 3 + p2 * 3 * Width] = randr;
                            h[p * 3 + p2 * 3 * Width + 1] = randr;
                            h[p * 3 + p2 * 3 * Width + 2] = randr;

                        }
                        else
                        {
                            h[p * 3 + p2 * 3 * Width] = a[p * 3 + p2 * 3 * Width];
                            h[p * 3 + p2 * 3 * Width + 1] = a[p * 3 + p2 * 3 * Width + 1];
                            h[p * 3 + p2 * 3 * Width + 2] = a[p * 3 + p2 * 3 * Width + 2];

                        }
                    }
                }

                // h is the shared field buffer, so the next call overwrites the returned array.
                result = h;
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Saves the packed frame as a JPEG in the process's current directory, named with a
        /// running counter. The image size comes from the Width and Height fields.
        /// </summary>
        public void DebougOut(byte[] bild)
        {
            System.Drawing.Bitmap hu1 = ArrayToImage(bild, false);
            hu1.Save("DebugOutImage" + (debugoutcounter).ToString() + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            debugoutcounter++;
        }

        /// <summary>
        /// Based on Motion3
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool Motion4(byte[] a, byte[] b, byte[] c, byte[] d, int pThreshold, out byte[] h, out int refsum)
        {
            // Returns true when at least one enabled pixel differs from b, c and d by more than
            // pThreshold each. h receives the red-mark map, or null when any frame is null.
            // PixelSensitivity is not read.
            bool hadmotion = false;
            int ref1 = 0;
            int count = 0;
            byte[] newa = null;
            // With a null input the loop is skipped, h is null and refsum is 0.
            if (((a != null & b != null) & c != null) & d != null)
            {
                newa = new byte[Math.Max(a.Length, b.Length)];
                for (int i = firstByteMask; i < Math.Min((b.Length), lastByteMask); i = i + 3)
                {
                    if (detectionMask[i] == 0)
                    {
                        newa[i] = 0;
                        newa[i + 1] = 0;
                        newa[i + 2] = 0;
                    }
                    else
                    {
                        // count and ref1 include every enabled pixel, marked or not, so refsum
                        // measures the overall change against b. With ref1 = 1000 over 300 pixels,
                        // the integer division gives 3.
                        count++;
                        // ref1 uses the unclamped channel sum, up to 765 per pixel, unlike the
                        // clamped marking test below.
                        ref1 += Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]);
                        if (Math.Max(0, Math.Min(255, Math.Abs(a[i] - b[i]) + Math.Abs(a[i + 1] - b[i + 1]) + Math.Abs(a[i + 2] - b[i + 2]))) > pThreshold
                            & Math.Max(0, Math.Min(255, Math.Abs(a[i] - c[i]) + Math.Abs(a[i + 1] - c[i + 1]) + Math.Abs(a[i + 2] - c[i + 2]))) > pThreshold
                            & Math.Max(0, Math.Min(255, Math.Abs(a[i] - d[i]) + Math.Abs(a[i + 1] - d[i + 1]) + Math.Abs(a[i + 2] - d[i + 2]))) > pThreshold)
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 255;
                            hadmotion = true;
                        }
                        else
                        {
                            newa[i] = 0;
                            newa[i + 1] = 0;
                            newa[i + 2] = 0;
                        }
                    }
                }
            }
            h = newa;
            // refsum is the mean per-pixel channel difference to b across active mask pixels, or 0
            // when none are active.
            if (count != 0)
                refsum = ref1 / count;
            else
                refsum = 0;
            return hadmotion;
        }

        /// <summary>
        /// Applies the kernel pair in edgeOperator to each channel, combines the two responses into
        /// a magnitude and maps it to colours according to specialeffectsmode. Returns a new array,
        /// or the input array itself when the mode is unknown.
        /// </summary>
        public byte[] DetectEdges(byte[] image, int w, int h)
        {
            int i, j, k, l, sumx, sumy;
            byte[] res = new byte[image.Length];
            for (i = 1; i < w - 2; i++)
            {
                // The loop runs i over columns and j over rows from 1, stopping two short at the
                // right and bottom, so the 3x3 window stays in bounds.
                for (j = 1; j < h - 2; j++)
                {
                    sumx = 0;
                    sumy = 0;
                    int sumxG = 0;
                    int sumyG = 0;
                    int sumxR = 0;
                    int sumyR = 0;
                    for (k = 0; k < 3; k++)
                    {
                        for (l = 0; l < 3; l++)
                        {
                            // The window is offset by k - 1 columns and l - 1 rows from pixel
                            // (column i, row j). The first byte feeds sumx and sumy, the second
                            // byte the G sums, and the third byte the R sums.
                            sumx = sumx + (int)((edgeOperator[k, l, 0]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3]);
                            sumy = sumy + (int)((edgeOperator[k, l, 1]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3]);

                            sumxG = sumxG + (int)((edgeOperator[k, l, 0]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3 + 1]);
                            sumyG = sumyG + (int)((edgeOperator[k, l, 1]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3 + 1]);

                            sumxR = sumxR + (int)((edgeOperator[k, l, 0]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3 + 2]);
                            sumyR = sumyR + (int)((edgeOperator[k, l, 1]) * image[((j + l - 1) * w) * 3 + (i + k - 1) * 3 + 2]);
                        }
                    }
                    // Only pseudoGauss puts 0.5 at [0,0,0]. Its sums are divided by 20 to bring
                    // the smoothing response back into byte range.
                    if (edgeOperator[0, 0, 0] == 0.5)
                    {
                        sumx /= 20;
                        sumy /= 20;
                        sumxG /= 20;
                        sumyG /= 20;
                        sumxR /= 20;
                        sumyR /= 20;
                    }
                    // Magnitude of the two kernel responses: responses 30 and 40 give 50.
                    sumx = (int)(Math.Round(Math.Sqrt(Math.Pow(sumx, 2) + Math.Pow(sumy, 2))));
                    sumxG = (int)(Math.Round(Math.Sqrt(Math.Pow(sumxG, 2) + Math.Pow(sumyG, 2))));
                    sumxR = (int)(Math.Round(Math.Sqrt(Math.Pow(sumxR, 2) + Math.Pow(sumyR, 2))));
                    // The mode is checked for every pixel. An unknown mode returns the input array
                    // at the first pixel, before anything is written to res.
                    if (specialeffectsmode.Equals("normal"))
                    {
                        // In normal mode each magnitude is cast to a byte, so 300 wraps to 44.
                        res[j * w * 3 + i * 3] = (byte)sumx;
                        res[j * w * 3 + i * 3 + 1] = (byte)sumxG;
                        res[j * w * 3 + i * 3 + 2] = (byte)sumxR;
                    }
                    else if (specialeffectsmode.Equals("matrix"))
                    {
                        res[j * w * 3 + i * 3] = (byte)(0);
                        // Matrix mode puts only the first magnitude into the green byte, divided
                        // by seThreshold / 50 in integer arithmetic. seThreshold 100 divides by 2,
                        // and any value below 100 divides by 1.
                        res[j * w * 3 + i * 3 + 1] = (byte)(sumx / Math.Max(1, seThreshold / 50));
                        res[j * w * 3 + i * 3 + 2] = (byte)(0);
                    }
                    else if (specialeffectsmode.Equals("red"))
                    {
                        res[j * w * 3 + i * 3] = (byte)(0);
                        // The green term rises steeply, to the tenth power, as sumx nears 255 *
                        // seThreshold / 100.
                        res[j * w * 3 + i * 3 + 1] = (byte)((sumx * Math.Pow(sumx / (255 * (seThreshold / 100d)), 10)));
                        // The red byte takes half the magnitude.
                        res[j * w * 3 + i * 3 + 2] = (byte)(sumx / 2);
                    }
                    else if (specialeffectsmode.Equals("white"))
                    {
                        // White mode draws magnitudes above seThreshold black and everything else
                        // white. With seThreshold 100, a magnitude of 120 gives black.
                        res[j * w * 3 + i * 3] = (byte)((sumx > seThreshold) ? 0 : 255);
                        res[j * w * 3 + i * 3 + 1] = (byte)((sumx > seThreshold) ? 0 : 255);
                        res[j * w * 3 + i * 3 + 2] = (byte)((sumx > seThreshold) ? 0 : 255);
                    }
                    else if (specialeffectsmode.Equals("predator"))
                    {

                        // Predator mode feeds half the magnitude into the same three-bump colour
                        // ramp as EdgeDiff_Predator. The int-to-byte cast wraps halves above 255.
                        byte B = (byte)(sumx / 2);
                        byte R = (byte)(Math.Max(0, 255 - 0.1 * Math.Pow(B - 25, 2)));
                        byte G = (byte)(Math.Max(0, 255 - 0.1 * Math.Pow(B - 128, 2)));
                        byte Bl = (byte)(Math.Max(0, 255 - 0.1 * Math.Pow(B - 225, 2)));


                        res[j * w * 3 + i * 3] = R;
                        res[j * w * 3 + i * 3 + 1] = G;
                        res[j * w * 3 + i * 3 + 2] = Bl;
                    }
                    else
                        return image;
                }
            }
            if (showOriginal)
            {
                for (int i2 = 0; i2 < image.Length; i2 = i2 + 3)
                {
                    // With showOriginal, output pixels whose three channels sum below 20 are
                    // replaced by the source pixel, so the image shows through flat areas.
                    if (res[i2] + res[i2 + 1] + res[i2 + 2] < 20) //some threshold
                    {
                        res[i2] = image[i2];
                        res[i2 + 1] = image[i2 + 1];
                        res[i2 + 2] = image[i2 + 2];
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Loads a named pair of 3x3 kernels into planes 0 and 1 of edgeOperator. An unknown name
        /// leaves the current kernels unchanged, and those are all zero before the first call with
        /// a known name.
        /// </summary>
        public void makeEdgeOp(string filtername)
        {
            switch (filtername)
            {
                case "sobel":
                    edgeOperator[0, 0, 0] = -1;
                    edgeOperator[0, 1, 0] = 0;
                    edgeOperator[0, 2, 0] = 1;
                    edgeOperator[1, 0, 0] = -2;
                    edgeOperator[1, 1, 0] = 0;
                    edgeOperator[1, 2, 0] = 2;
                    edgeOperator[2, 0, 0] = -1;
                    edgeOperator[2, 1, 0] = 0;
                    edgeOperator[2, 2, 0] = 1;

                    edgeOperator[0, 0, 1] = 1;
                    edgeOperator[0, 1, 1] = 2;
                    edgeOperator[0, 2, 1] = 1;
                    edgeOperator[1, 0, 1] = 0;
                    edgeOperator[1, 1, 1] = 0;
                    edgeOperator[1, 2, 1] = 0;
                    edgeOperator[2, 0, 1] = -1;
                    edgeOperator[2, 1, 1] = -2;
                    edgeOperator[2, 2, 1] = -1;
                    break;
                case "robertscross":
                    edgeOperator[0, 0, 0] = 1;
                    edgeOperator[0, 1, 0] = 0;
                    edgeOperator[0, 2, 0] = 0;
                    edgeOperator[1, 0, 0] = 0;
                    edgeOperator[1, 1, 0] = -1;
                    edgeOperator[1, 2, 0] = 0;
                    edgeOperator[2, 0, 0] = 0;
                    edgeOperator[2, 1, 0] = 0;
                    edgeOperator[2, 2, 0] = 0;

                    edgeOperator[0, 0, 1] = 0;
                    edgeOperator[0, 1, 1] = 1;
                    edgeOperator[0, 2, 1] = 0;
                    edgeOperator[1, 0, 1] = -1;
                    edgeOperator[1, 1, 1] = 0;
                    edgeOperator[1, 2, 1] = 0;
                    edgeOperator[2, 0, 1] = 0;
                    edgeOperator[2, 1, 1] = 0;
                    edgeOperator[2, 2, 1] = 0;
                    break;
                case "robinson":
                    edgeOperator[0, 0, 0] = -1;
                    edgeOperator[0, 1, 0] = 1;
                    edgeOperator[0, 2, 0] = 1;
                    edgeOperator[1, 0, 0] = -1;
                    edgeOperator[1, 1, 0] = -2;
                    edgeOperator[1, 2, 0] = 1;
                    edgeOperator[2, 0, 0] = -1;
                    edgeOperator[2, 1, 0] = 1;
                    edgeOperator[2, 2, 0] = 1;

                    edgeOperator[0, 0, 1] = 1;
                    edgeOperator[0, 1, 1] = 1;
                    edgeOperator[0, 2, 1] = 1;
                    edgeOperator[1, 0, 1] = 1;
                    edgeOperator[1, 1, 1] = -2;
                    edgeOperator[1, 2, 1] = 1;
                    edgeOperator[2, 0, 1] = -1;
                    edgeOperator[2, 1, 1] = -1;
                    edgeOperator[2, 2, 1] = -1;
                    break;
                case "kirsch":
                    edgeOperator[0, 0, 0] = -5;
                    edgeOperator[0, 1, 0] = 3;
                    edgeOperator[0, 2, 0] = 3;
                    edgeOperator[1, 0, 0] = -5;
                    edgeOperator[1, 1, 0] = 0;
                    edgeOperator[1, 2, 0] = 3;
                    edgeOperator[2, 0, 0] = -5;
                    edgeOperator[2, 1, 0] = 3;
                    edgeOperator[2, 2, 0] = 3;

                    edgeOperator[0, 0, 1] = 3;
                    edgeOperator[0, 1, 1] = 3;
                    edgeOperator[0, 2, 1] = 3;
                    edgeOperator[1, 0, 1] = 3;
                    edgeOperator[1, 1, 1] = 0;
                    edgeOperator[1, 2, 1] = 3;
                    edgeOperator[2, 0, 1] = -5;
                    edgeOperator[2, 1, 1] = -5;
                    edgeOperator[2, 2, 1] = -5;
                    break;
                case "prewitt":
                    edgeOperator[0, 0, 0] = -1;
                    edgeOperator[0, 1, 0] = 0;
                    edgeOperator[0, 2, 0] = 1;
                    edgeOperator[1, 0, 0] = -1;
                    edgeOperator[1, 1, 0] = 0;
                    edgeOperator[1, 2, 0] = 1;
                    edgeOperator[2, 0, 0] = -1;
                    edgeOperator[2, 1, 0] = 0;
                    edgeOperator[2, 2, 0] = 1;

                    edgeOperator[0, 0, 1] = 1;
                    edgeOperator[0, 1, 1] = 1;
                    edgeOperator[0, 2, 1] = 1;
                    edgeOperator[1, 0, 1] = 0;
                    edgeOperator[1, 1, 1] = 0;
                    edgeOperator[1, 2, 1] = 0;
                    edgeOperator[2, 0, 1] = -1;
                    edgeOperator[2, 1, 1] = -1;
                    edgeOperator[2, 2, 1] = -1;
                    break;
                case "pseudoGauss":
                    edgeOperator[0, 0, 0] = 0.5f;
                    edgeOperator[0, 1, 0] = 0;
                    edgeOperator[0, 2, 0] = 0.5f;
                    edgeOperator[1, 0, 0] = 1;
                    edgeOperator[1, 1, 0] = 2;
                    edgeOperator[1, 2, 0] = 1;
                    edgeOperator[2, 0, 0] = 0.5f;
                    edgeOperator[2, 1, 0] = 0;
                    edgeOperator[2, 2, 0] = 0.5f;

                    edgeOperator[0, 0, 1] = 0.5f;
                    edgeOperator[0, 1, 1] = 1;
                    edgeOperator[0, 2, 1] = 0.5f;
                    edgeOperator[1, 0, 1] = 0;
                    edgeOperator[1, 1, 1] = 2;
                    edgeOperator[1, 2, 1] = 0;
                    edgeOperator[2, 0, 1] = 0.5f;
                    edgeOperator[2, 1, 1] = 1;
                    edgeOperator[2, 2, 1] = 0.5f;
                    break;
            }
        }
        /// <summary>
        /// Splits the interleaved frame into three [row, column] planes. Byte 2 of each pixel goes
        /// to gR0, byte 1 to gG0 and byte 0 to gB0. Width and Height must describe the array.
        /// </summary>
        private void create_byte_arrays(byte[] bildarray)
        {
            gR0 = new byte[Height, Width];
            gG0 = new byte[Height, Width];
            gB0 = new byte[Height, Width];
            for (int r = 0; r < Height; r++)
            {
                for (int c = 0; c < Width; c++)
                {
                    gR0[r, c] = bildarray[r * Width * 3 + c * 3 + 2];
                    gG0[r, c] = bildarray[r * Width * 3 + c * 3 + 1];
                    gB0[r, c] = bildarray[r * Width * 3 + c * 3];
                }
            }

        }
        /// <summary>
        /// Box filter built from running sums: each row sum adds the entering pixel and drops the
        /// leaving one, and the same is done down the columns. The cost per pixel does not grow
        /// with the window size NN.
        /// </summary>
        private byte[] fast_quadratic_average_filter_x3(int NN, byte[] bildarray)
        {
            byte[] result2 = new byte[Width * Height * 3];
            // N is the half window. NN 3 gives N 1, and the filtered region starts N pixels in
            // from each edge.
            int N = NN / 2;

            int i, l, m, o, c, c2;
            float nn, res, res2, res0;
            int[,] pixelRAccu = new int[Height, Width];
            int[,] pixelGAccu = new int[Height, Width];
            int[,] pixelBAccu = new int[Height, Width];
            int[,] pixelRAccun = new int[Height, Width];
            int[,] pixelGAccun = new int[Height, Width];
            int[,] pixelBAccun = new int[Height, Width];

            for (int ch = 0; ch < 3; ch++)
            {
                for (l = 0; l < Height; l++)
                {
                    // The first row sum, for centre column N, adds columns 0 to NN - 1.
                    pixelBAccu[l, N] = pixelGAccu[l, N] = pixelRAccu[l, N] = 0;
                    for (m = 0; m < NN; m++)
                    {
                        pixelRAccu[l, N] += gR0[l, m];
                        pixelGAccu[l, N] += gG0[l, m];
                        pixelBAccu[l, N] += gB0[l, m];
                    }
                    // Each following row sum drops column i and adds column i + NN. With NN 3, the
                    // sum at column 1 covers columns 0..2, and the sum at column 2 is that minus
                    // column 0 plus column 3.
                    for (i = 0, c = N, c2 = N + 1; i + NN < Width; c2++, c++, i++)
                    {
                        pixelRAccu[l, c2] = pixelRAccu[l, c] - gR0[l, i] + gR0[l, i + NN];
                        pixelGAccu[l, c2] = pixelGAccu[l, c] - gG0[l, i] + gG0[l, i + NN];
                        pixelBAccu[l, c2] = pixelBAccu[l, c] - gB0[l, i] + gB0[l, i + NN];
                    }
                }
                // The column pass applies the same running-sum step down each column of the row
                // sums, which gives full NN x NN box sums.
                for (c = N; c < Width - N; c++)
                {
                    pixelRAccun[N, c] = pixelGAccun[N, c] = pixelBAccun[N, c] = 0;
                    for (i = 0; i < NN; i++)
                    {
                        pixelRAccun[N, c] += pixelRAccu[i, c];
                        pixelGAccun[N, c] += pixelGAccu[i, c];
                        pixelBAccun[N, c] += pixelBAccu[i, c];
                    }
                    for (o = 0, l = N + 1; o + NN < Height; l++, o++)
                    {
                        pixelRAccun[l, c] = pixelRAccun[l - 1, c] - pixelRAccu[o, c] + pixelRAccu[o + NN, c];
                        pixelGAccun[l, c] = pixelGAccun[l - 1, c] - pixelGAccu[o, c] + pixelGAccu[o + NN, c];
                        pixelBAccun[l, c] = pixelBAccun[l - 1, c] - pixelBAccu[o, c] + pixelBAccu[o + NN, c];
                    }
                }
                nn = NN * NN;

                // Results cover rows and columns N through size - N - 1. The N-wide border of the
                // output stays 0, and the border of the planes keeps its earlier values.
                for (l = N; l < Height - N; l++)
                {
                    for (c = N; c < Width - N; c++)
                    {
                        // Sums are divided by NN squared to give the mean. A 3x3 sum of 900 gives
                        // 100.
                        res = (pixelRAccun[l, c]) / nn;
                        res2 = (pixelGAccun[l, c]) / nn;
                        res0 = (pixelBAccun[l, c]) / nn;
                        // Passes 0 and 1 write back into gR0..gB0 so each pass filters the
                        // previous result. Only the third pass fills the output, giving three box
                        // passes in total.
                        if (ch == 2)
                        {
                            // Math.Min caps the mean at 255 before Convert.ToByte, which throws on
                            // values far above that.
                            result2[l * Width * 3 + c * 3 + 2] = Convert.ToByte(Math.Min(res, 255));
                            result2[l * Width * 3 + c * 3 + 1] = Convert.ToByte(Math.Min(res2, 255));
                            result2[l * Width * 3 + c * 3] = Convert.ToByte(Math.Min(res0, 255));
                        }
                        else
                        {
                            gR0[l, c] = Convert.ToByte(Math.Min(res, 255));
                            gG0[l, c] = Convert.ToByte(Math.Min(res2, 255));
                            gB0[l, c] = Convert.ToByte(Math.Min(res0, 255));
                        }
                    }
                }
            }
            return result2;
        }
        /// <summary>
        /// Gaussian blur with an N x N kernel over the gR0..gB0 planes. The outermost N / 2 rows
        /// and columns of the result stay 0.
        /// </summary>
        private byte[] convolution_with_a_gauss_filter(int N)
        {
            byte[] result = new byte[Width * Height * 3];
            int O = N / 2;  // border

            int i, j;             // d_x, d_y, x, y
            int a, b, l, m;       // x, y, x+d_x, y+d_y
            float[,] g = new float[N, N];
            float sum = 0;
            float sum_fr, sum_fr1, sum_fr2, sum_fr00;
            double sigma_quad = 1;

            // For windows above 3, sigma is chosen so the weight at the border distance O falls to
            // 0.01. For N = 3, sigma squared stays 1.
            if (N > 3) sigma_quad = -2 * O * O / (System.Math.Log(0.01));
            for (m = 0; m < N; m++)
            {
                for (i = 0; i < N; i++)
                {
                    // Here sigma holds the distance of kernel cell (i, m) from the centre, and the
                    // weight is exp(-distance² / sigma_quad). For N 5, O is 2, sigma_quad is about
                    // 1.74, and a cell at distance 2 gets a weight of about 0.1. For N 3, a direct
                    // neighbour gets about 0.37.
                    double sigma = System.Math.Sqrt((i - O) * (i - O) + (m - O) * (m - O));
                    sum = sum + (float)(g[m, i] = (float)System.Math.Exp(-sigma * sigma / sigma_quad));
                }
            }
            for (j = O; j < Height - O; j++)
            {
                for (i = O; i < Width - O; i++)
                {
                    sum_fr = 0.0f;
                    sum_fr1 = 0.0f;
                    sum_fr2 = 0.0f;
                    // b and a run from -O to O around pixel (column i, row j). Adding O turns them
                    // into kernel indices starting at 0.
                    for (b = -O; b <= O; b++)
                    {
                        m = j + b;
                        for (a = -O; a <= O; a++)
                        {
                            sum_fr00 = g[(b + O), (a + O)];
                            l = i + a;
                            sum_fr += sum_fr00 * gR0[m, l];
                            sum_fr1 += sum_fr00 * gG0[m, l];
                            sum_fr2 += sum_fr00 * gB0[m, l];
                        }
                    }
                    // Dividing by the weight sum normalises the kernel, so flat regions keep their
                    // value.
                    sum_fr /= sum;
                    sum_fr1 /= sum;
                    sum_fr2 /= sum;
                    // The weighted sums go back in BGR order: the red plane to byte 2 and the blue
                    // plane to byte 0.
                    result[j * Width * 3 + i * 3 + 2] = System.Convert.ToByte(sum_fr);
                    result[j * Width * 3 + i * 3 + 1] = System.Convert.ToByte(sum_fr1);
                    result[j * Width * 3 + i * 3 + 0] = System.Convert.ToByte(sum_fr2);
                }
            }
            return result;
        }
        /// <summary>
        /// Smooths a packed frame with three passes of a 3x3 box filter. Width and Height must
        /// match the frame. The one-pixel border of the result is 0.
        /// </summary>
        public byte[] FilterImage(byte[] image)
        {
            this.create_byte_arrays(image);

            byte[] result = this.fast_quadratic_average_filter_x3(3, image);

            return result;
        }
        /// <summary>
        /// Copies a into a shared buffer, except where the colour difference to b is large, which
        /// is written black. Pixels within 3 of the edge keep whatever the buffer held before.
        /// </summary>
        public byte[] TvBlur(byte[] a, byte[] b, byte[] c, int width, int height)
        {
            //makes a mask:
            if (TVBlurResult == null)
            {
                // The result buffer is allocated once and reused. The caller receives the same
                // array on every call.
                TVBlurResult = new byte[a.Length];
            }
            int border = 3;
            int blurTreshold = 40;
            int pos = 0;
            for (int myI = border; myI < width - border; myI++)
            {
                for (int myJ = border; myJ < height - border; myJ++)
                {
                    // myI is the column and myJ the row. With width 640, column 3 of row 3 starts
                    // at byte 9 + 5760 = 5769.
                    pos = (myI * (3) + (myJ * (3) * (width)));
                    // A pixel is blanked when any of three byte-shifted colour differences to b
                    // exceeds 40. Otherwise the pixel from a is kept.
                    if (
                         ((Math.Abs(a[pos] - b[pos]) + Math.Abs(a[pos + 1] - b[pos + 1])) + Math.Abs(a[pos + 2] - b[pos + 2]) > blurTreshold)
                         |
                         ((Math.Abs(a[pos + 1] - b[pos + 1]) + Math.Abs(a[pos + 1 + 1] - b[pos + 1 + 1])) + Math.Abs(a[pos + 1 + 2] - b[pos + 1 + 2]) > blurTreshold)
                         |
                         ((Math.Abs(a[pos - 1] - b[pos - 1]) + Math.Abs(a[pos - 1 + 1] - b[pos - 1 + 1])) + Math.Abs(a[pos - 1 + 2] - b[pos - 1 + 2]) > blurTreshold)
                        )
                    {
                        TVBlurResult[pos] = 0;
                        TVBlurResult[pos + 1] = 0;
                        TVBlurResult[pos + 2] = 0;
                    }
                    else
                    {
                        TVBlurResult[pos] = a[pos];
                        TVBlurResult[pos + 1] = a[pos + 1];
                        TVBlurResult[pos + 2] = a[pos + 2];
                    }
                }
            }
            return TVBlurResult;
        }
        /// <summary>
        /// Cartoon effect: the box-filtered frame with strong edges painted black. It overwrites
        /// the Width and Height fields with the arguments.
        /// </summary>
        public byte[] Comic(byte[] data, long time, int Width, int Height, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            this.Height = Height;
            this.Width = Width;
            byte[] result = (byte[])FilterImage(data).Clone();
            // EdgeDiff_Aha returns the inverted edge strength in all three bytes, so testing the
            // first byte is enough.
            byte[] comic = EdgeDiff_Aha(data, Width, Height);
            for (int g = 0; g < data.Length; g = g + 3)
            {
                // Pixels where the inverted edge map is below 200, meaning strong edges, are drawn
                // black over the box-filtered image.
                if (comic[g] < 200)
                {
                    result[g] = 0;
                    result[g + 1] = 0;
                    result[g + 2] = 0;
                }
            }
            return result;
        }
        /// <summary>
        /// Nearest-neighbour resize of a packed frame from w x h to w2 x h2. The source byte offset
        /// of each destination pixel is computed once per size pair and cached, so later frames of
        /// the same sizes need only a table lookup.
        /// </summary>
        public static byte[] ResizeByteArrayRawWithHash(byte[] bild, int w, int h, int w2, int h2)
        {
            byte[] result = new byte[w2 * h2 * 3];
            try
            {
                // Resizing 640 x 480 to 160 x 120 uses the key "640x480;160x120".
                string key = w.ToString() + @"x" + h.ToString() + @";" + w2.ToString() + @"x" + h2.ToString();
                // Index tables are cached per "w x h ; w2 x h2" key in a static Hashtable shared
                // by all instances and all threads.
                if (NearestNHash.Contains(key))
                {
                    int[] resizeidx = (int[])NearestNHash[key];
                    int pos = 0;
                    // Only the first entry of each triple is read. The other two bytes follow from
                    // it.
                    for (int res = 0; res < result.Length; res = res + 3)
                    {
                        pos = resizeidx[res];
                        if (pos >= bild.Length)
                        {
                            // Source offsets past the end are clamped to the last pixel. Both the
                            // cached and the fresh path apply this clamp.
                            pos = (bild.Length - 3);
                        }
                        result[res] = bild[pos];
                        result[res + 1] = bild[pos + 1];
                        result[res + 2] = bild[pos + 2];
                    }
                }
                else
                {
                    int[] resizeidx = new int[w2 * h2 * 3];
                    // ax and ay are source pixels per destination pixel.
                    float ax = (float)w / w2;
                    float ay = (float)h / h2;
                    int srcx = 0;
                    int srcy = 0;
                    int src = 0;
                    int dest = 0;
                    for (int y = 0; y < h2; y++)
                    {
                        for (int x = 0; x < w2; x++)
                        {
                            // The + 0.5 rounds to the nearest source column. With w = 640 and w2 =
                            // 160, ax = 4, so destination x = 3 reads source column 12.
                            srcx = (int)((x) * ax + 0.5);
                            srcy = (int)((y) * ay + 0.5);
                            src = srcy * w * 3 + srcx * 3;
                            dest = y * w2 * 3 + x * 3;
                            if (src >= bild.Length)
                            {
                                src = (bild.Length - 3);
                            }
                            resizeidx[dest] = src;
                            resizeidx[dest + 1] = src + 1;
                            resizeidx[dest + 2] = src + 2;
                            // result is filled in the same pass, so it is complete even if storing
                            // the table fails afterwards. For example, Hashtable.Add throws when
                            // another thread has already added the same key, and the catch logs
                            // that.
                            result[dest] = bild[src];
                            result[dest + 1] = bild[src + 1];
                            result[dest + 2] = bild[src + 2];
                        }

                    }
                    //keep it for future use
                    NearestNHash.Add(key, resizeidx);
                }
            }
            catch (Exception e)
            {
                log.Error("Hasherror in Motion Scrambling: " + e.Message);
            }
            return result;
        }
        /// <summary>
        /// Uncached form of the nearest-neighbour resize, with the same rounding and the same clamp
        /// at the end of the array.
        /// </summary>
        public static byte[] ResizeByteArrayRaw(byte[] bild, int w, int h, int w2, int h2)
        {
            byte[] result = new byte[w2 * h2 * 3];
            float ax = (float)w / w2;
            float ay = (float)h / h2;
            int srcx = 0;
            int srcy = 0;
            int src = 0;
            int dest = 0;
            for (int y = 0; y < h2; y++)
            {
                for (int x = 0; x < w2; x++)
                {
                    srcx = (int)((x) * ax + 0.5);
                    srcy = (int)((y) * ay + 0.5);
                    src = srcy * w * 3 + srcx * 3;
                    dest = y * w2 * 3 + x * 3;
                    if (src >= bild.Length)
                    {
                        src = (bild.Length - 3);
                    }
                    result[dest] = bild[src];
                    result[dest + 1] = bild[src + 1];
                    result[dest + 2] = bild[src + 2];

                }
            }
            return result;
        }
        /// <summary>
        /// Hides motion in a frame. It estimates a background on a 160-pixel-wide copy, flags
        /// pixels that differ from it, cleans the flags and scales them back up. It then either
        /// overwrites flagged blocks with grey noise or pixelates them. The input array is changed
        /// in place, returned, and copied for the throttle.
        /// </summary>
        public byte[] AdvancedBlurMotionOptimized(byte[] data, long time, int Width, int Height, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            // Frames of 700000 pixels or more are refreshed at most every 200 time units, smaller
            // frames every 75. Between refreshes the cached masked frame is returned unchanged.
            if (Width * Height >= 700000)
            {
                // A time equal to or earlier than lastFrameTime always leads to a freshly
                // processed frame.
                if (time > lastFrameTime && ((time - lastFrameTime) < 200) && lastFrame != null && lastFrame.Length == data.Length)
                {
                    return lastFrame;
                }
            }
            else
            {
                if (time > lastFrameTime && ((time - lastFrameTime) < 75) && lastFrame != null && lastFrame.Length == data.Length)
                {
                    return lastFrame;
                }
            }
            lastFrameTime = time;
            DateTime t = DateTime.Now;
            //resize:
            int nHeight = (int)((160.0f / (Width)) * Height);
            byte[] resizedData;
            resizedData = (byte[])ResizeByteArrayRawWithHash(data, Width, Height, 160, nHeight);

            TimeSpan d = DateTime.Now - t;
            string strdebug = "DataSmall: " + d.TotalMilliseconds;
            // Width and Height are overwritten with the small size here. Code after this point
            // must use the method's parameters, which shadow the fields, for the full size.
            this.Height = nHeight;
            this.Width = 160;

            byte[] oldresult = resizedData;
            //End resize data

            if (MyPrivacyMask == null)
            {
                // Without a mask the frame is returned unmasked. lastFrameTime and the Width and
                // Height fields have already been updated at this point, but lastFrame is not
                // refreshed.
                return data;
            }
            // The background model runs on the small frame, so backMem takes the small length.
            byte[] bgresult = AdvancedBackgroundExtraction(oldresult, time, lookUpDuration(MyPrivacyMask.PrivacyDuration));

            d = DateTime.Now - t;
            strdebug += " ;ABE: " + d.TotalMilliseconds;

            int sensti = getSensibility(MyPrivacyMask.PrivacySensibility);

            //diff and subtract BGE image
            for (int i = 0; i < oldresult.Length; i = i + 3)
            {
                // A pixel is flagged 1 in all three bytes when any channel differs from the
                // background by more than sensti. The small frame copy becomes this 0/1 map in
                // place.
                int j = 0;
                if (Math.Abs(oldresult[i] - bgresult[i]) > sensti) j = 1;
                if (Math.Abs(oldresult[i + 1] - bgresult[i + 1]) > sensti) j = 1;
                if (Math.Abs(oldresult[i + 2] - bgresult[i + 2]) > sensti) j = 1;
                oldresult[i] = (byte)j;
                oldresult[i + 1] = (byte)j;
                oldresult[i + 2] = (byte)j;
            }

            d = DateTime.Now - t;
            strdebug += " ;for: " + d.TotalMilliseconds;


            //mySmaller eroding
            oldresult = errosion(oldresult, 160, nHeight);

            d = DateTime.Now - t;
            strdebug += " ;err: " + d.TotalMilliseconds;

            //upscale
            oldresult = ResizeByteArrayRawWithHash(oldresult, 160, nHeight, Width, Height);

            d = DateTime.Now - t;
            strdebug += " ;upscale: " + d.TotalMilliseconds;


            if (MyPrivacyMask.PrivacyBW)
            {
                // With PrivacyBW the full-size map is reduced to whole blocks. Blocks with more
                // than 2 flagged pixels get 3 in their first bytes, and all others become 0.
                pseudoerosionXY(oldresult, Width, Height, getGranularity(MyPrivacyMask.PrivacySize));
                d = DateTime.Now - t;
                strdebug += " ;perr: " + d.TotalMilliseconds;
                // The noise seed comes from the clock's milliseconds, so the grey noise pattern
                // differs from frame to frame.
                Random random = new Random(DateTime.Now.Millisecond);
                int rand = 0;
                for (int i = 0; i < oldresult.Length; i = i + 3)
                {
                    if (oldresult[i] > 0)
                    {
                        rand = random.Next(255);
                        // The caller's frame is overwritten in place, with one random grey value
                        // per flagged pixel.
                        data[i] = (byte)rand;
                        data[i + 1] = (byte)rand;
                        data[i + 2] = (byte)rand;
                    }
                }
            }
            else
            {
                // f is the block pitch in rows: Height divided by the granularity. At 480 rows
                // with granularity 40, blocks are 12 pixels with the centre offset 6.
                int f = Height / getGranularity(MyPrivacyMask.PrivacySize);
                int f2 = f / 2;
                // The table maps each pixel's first byte to its block's centre pixel. It is built
                // once and rebuilt only when the frame byte length changes.
                if (quantlookup == null)
                {
                    quantlookup = new int[data.Length];
                    for (int ax = 0; ax < Height; ax++)
                    {
                        for (int i = 0; i < Width; i++)
                        {
                            // quant takes column i and row ax here and returns the byte offset of
                            // the block centre, clamped to the frame.
                            int a = quant(i, ax, Width, Height, f, f2);
                            if (a >= data.Length)
                                a = data.Length - 3;
                            quantlookup[ax * Width * 3 + i * 3] = a;
                        }
                    }
                }
                else if (quantlookup.Length != data.Length)
                {
                    // A change in frame length rebuilds the table with the current block size. A
                    // change of PrivacySize alone keeps the old table and its block size.
                    quantlookup = new int[data.Length];
                    for (int ax = 0; ax < Height; ax++)
                    {
                        for (int i = 0; i < Width; i++)
                        {
                            quantlookup[ax * Width * 3 + i * 3] = quant(i, ax, Width, Height, f, f2);
                        }
                    }
                }
                // First pass: every flagged pixel adds its 0/1 value onto its block centre, so the
                // centre byte counts the moving pixels in the block. The byte cast wraps above
                // 255.
                for (int i = 0; i < oldresult.Length; i = i + 3)
                {
                    oldresult[quantlookup[i]] = (byte)(oldresult[quantlookup[i]] + oldresult[i]);
                }
                // Second pass: blocks with more than 2 moving pixels are filled with the colour of
                // their centre pixel, which pixelates them.
                for (int i = 0; i < oldresult.Length; i = i + 3)
                {
                    int pp = quantlookup[i];
                    // Every pixel of a block, the centre included, takes the centre's colour.
                    // Pixels before the centre read its unchanged value and the centre copies
                    // itself, so the whole block ends up uniform.
                    if (oldresult[pp] > 2)
                    {
                        data[i] = data[pp];
                        data[i + 1] = data[pp + 1];
                        data[i + 2] = data[pp + 2];
                    }
                }
            }
            d = DateTime.Now - t;
            strdebug += " ;TVquant: " + d.TotalMilliseconds;

            // The finished frame is copied into lastFrame so the throttle at the top can return it
            // unchanged.
            if (lastFrame == null)
            {
                lastFrame = new byte[data.Length];
            }
            else if (lastFrame.Length != data.Length)
            {
                lastFrame = new byte[data.Length];
            }
            Array.Copy(data, 0, lastFrame, 0, data.Length);
            return data;
        }

        /// <summary>
        /// Interleaves rows of a and b into a frame twice as wide. With w 2, row i of a fills bytes
        /// i * 12 to i * 12 + 5 and row i of b fills bytes i * 12 + 6 to i * 12 + 11. Arrays of
        /// different length give null.
        /// </summary>
        private byte[] concathorizontally(byte[] a, byte[] b, int w, int h)
        {
            if (a.Length != b.Length)
            {
                return null;
            }
            // Rows from a and b are placed side by side, so the result is 2w wide and h high.
            byte[] d = new byte[a.Length * 2];
            for (int i = 0; i < h; i++)
            {
                Array.Copy(a, i * 3 * w, d, i * w * 3 * 2, 3 * w);
                Array.Copy(b, i * 3 * w, d, i * w * 3 * 2 + (w * 3), 3 * w);
            }
            return d;
        }

        /// <summary>
        /// Places b below a, giving a frame 2h rows high. w and h are not needed, because whole
        /// arrays are appended.
        /// </summary>
        private byte[] concatvertically(byte[] a, byte[] b, int w, int h)
        {
            if (a.Length != b.Length)
            {
                return null;
            }
            byte[] d = new byte[a.Length * 2];
            Array.Copy(a, 0, d, 0, a.Length);
            Array.Copy(b, 0, d, a.Length, a.Length);
            return d;
        }

        /// <summary>
        /// Stretches the array in place so its largest value becomes 255. With a maximum of 128, a
        /// byte of 64 becomes 127.
        /// </summary>
        private void normByteArray(byte[] b)
        {
            int max = 1;
            for (int i = 0; i < b.Length; i++)
            {
                if (b[i] > max)
                {
                    max = b[i];
                }
            }
            for (int i = 0; i < b.Length; i++)
            {
                // max starts at 1, so an all-zero array stays zero instead of dividing by zero.
                b[i] = (byte)(((float)b[i] / max) * 255);
            }
        }
        /// <summary>
        /// Block form of the motion map used for the noise mask. Despite the names, x is the row
        /// and y the column, and f is the number of blocks per frame height. An f larger than h
        /// makes the pitch 0, and quant then divides by zero.
        /// </summary>
        private void pseudoerosionXY(byte[] data, int w, int h, int f)
        {
            // pitch is h / f and offset is pitch / 2, so the offset is the centre of each block.
            int pitch = h / f;
            int offset = pitch / 2;
            for (int x = 0; x < h; x++)
            {
                for (int y = 0; y < w; y++)
                {
                    // Same two-pass scheme as the pixelation: counts accumulate on block centres.
                    // Blocks with more than 2 hits are then marked with 3 in the first channel,
                    // and all other pixels are zeroed.
                    data[quant(y, x, w, h, pitch, offset)] = (byte)(data[x * w * 3 + y * 3] + data[quant(y, x, w, h, pitch, offset)]);
                }
            }
            for (int x = 0; x < h; x++)
            {
                for (int y = 0; y < w; y++)
                {
                    if (data[quant(y, x, w, h, pitch, offset)] > 2)
                    {
                        data[x * w * 3 + y * 3] = 3;
                    }
                    else
                    {
                        data[x * w * 3 + y * 3] = 0;
                        data[x * w * 3 + y * 3 + 1] = 0;
                        data[x * w * 3 + y * 3 + 2] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Same block counting as pseudoerosionXY, but each pixel's block centre comes from its
        /// byte offset through the four-argument quant.
        /// </summary>
        private void pseudoerosion(byte[] data, int w, int h, int f)
        {
            for (int i = 0; i < data.Length; i = i + 3)
            {
                data[quant(i, w, h, f)] = (byte)(data[i] + data[quant(i, w, h, f)]);
            }
            for (int i = 0; i < data.Length; i = i + 3)
            {
                if (data[quant(i, w, h, f)] > 2)
                {
                    data[i] = 3;
                }
                else
                {
                    data[i] = 0;
                    data[i + 1] = 0;
                    data[i + 2] = 0;
                }
            }
        }

        /// <summary>
        /// Slider 0..2 maps to thresholds 40, 20 and 10, so a higher slider value means more
        /// sensitive.
        /// </summary>
        private int getSensibility(int sliderSens)
        {
            // Values outside 0..2 give 20, the same as slider 1.
            int sensi = 20;
            switch (sliderSens)
            {
                case 0:
                    sensi = 40;
                    break;
                case 1:
                    sensi = 20;
                    break;
                case 2:
                    sensi = 10;
                    break;
                default:
                    sensi = 20;
                    break;
            }
            return sensi;
        }
        /// <summary>
        /// Slider 0..2 maps to 80, 40 or 20 blocks per frame height. Other values give 30.
        /// </summary>
        private int getGranularity(int sliderSize)
        {
            int sensi = 60;
            switch (sliderSize)
            {
                case 0:
                    sensi = 80;
                    break;
                case 1:
                    sensi = 40;
                    break;
                case 2:
                    sensi = 20;
                    break;
                default:
                    sensi = 30;
                    break;
            }
            return sensi;
        }
        /// <summary>
        /// Slider 0..2 maps to 5, 50 or 100. This is the averaging span passed on as the duration.
        /// </summary>
        private int lookUpDuration(int sliderSize)
        {
            // Values outside 0..2 give 50. AdvancedBackgroundExtraction multiplies the result by
            // 1000 and divides by the time between frames.
            int durati = 50;
            switch (sliderSize)
            {
                case 0:
                    durati = 5;
                    break;
                case 1:
                    durati = 50;
                    break;
                case 2:
                    durati = 100;
                    break;
                default:
                    durati = 50;
                    break;
            }
            return durati;
        }
        public int quant(int x, int y, int w, int h, int f, int f2)
        {
            // In this overload x is the column and y the row. Each coordinate snaps to the start
            // of its f-sized block plus f2. The result is clamped to the last pixel of the frame.
            int y2 = (x / f) * f + f2;
            int x2 = (y / f) * f + f2;
            // With w 640, f 12 and f2 6, column 25 and row 13 snap to column 30 and row 18, which
            // is byte offset 18 * 1920 + 90 = 34650.
            return Math.Min((w * h * 3) - 3, x2 * w * 3 + y2 * 3 );
        }
        /// <summary>
        /// Finds the block centre for byte offset p. p / 3 is split into row x and column rest.
        /// </summary>
        public int quant(int p, int w, int h, int f)
        {
            int r = 0;

            int rest = 0;
            int x = Math.DivRem(p / 3, w, out rest);
            // In this overload f arrives as a block count and is turned into a pitch: h / f rows.
            f = h / f;
            int x3 = (rest / f) * f + f / 2;
            int y3 = (x / f) * f + f / 2;
            // With w 160, h 120 and f 20, the pitch is 6. Byte 2421 is row 5, column 7, which
            // snaps to column 9 and row 3, giving 27 + 1440 = 1467.
            r = x3 * 3 + y3 * w * 3;
            r = Math.Min((w * h * 3) - 3, r);
            return r;
        }
        //eroding for looking through things, static background hide  picture, a bit like a ghost pirate ship 
        public byte[] errosion(byte[] data, int w, int h)
        {
            // Majority smoothing of a 0/1 map, read from the first channel. Results go to a new
            // array, so every pixel sees its neighbours before smoothing.
            byte[] res = new byte[data.Length];
            for (int i = 0; i < data.Length; i = i + 3)
            {
                // Pixels in the first and last row, plus one pixel beyond each, are copied
                // unchanged because their neighbourhood would leave the array.
                if (i > (w * 3) + 3 && i < data.Length - (w * 3) - 3)
                {
                    // Counts the set first-channel bytes among the 8 neighbours of a 0/1 map.
                    // Fewer than 3 clears the pixel, more than 5 sets it, and 3 to 5 keeps it as
                    // it was.
                    int neigh = data[(i - 3)] + data[(i + 3)] + data[(i - w * 3)] + data[(i - w * 3 - 3)] + data[(i - w * 3 + 3)] + data[(i + w * 3)] + data[(i + w * 3 - 3)] + data[(i + w * 3 + 3)];
                    if (neigh < 3)
                    {
                        res[i] = 0;
                        res[i + 1] = 0;
                        res[i + 2] = 0;
                    }
                    else if (neigh > 5)
                    {
                        // Six or more set neighbours turn the pixel on, even if it was off.
                        res[i] = 1;
                        res[i + 1] = 1;
                        res[i + 2] = 1;
                    }
                    else
                    {
                        res[i] = data[i];
                        res[i + 1] = data[i + 1];
                        res[i + 2] = data[i + 2];
                    }
                }
                else
                {
                    res[i] = data[i];
                    res[i + 1] = data[i + 1];
                    res[i + 2] = data[i + 2];
                }
            }
            return res;
        }
        /// <summary>
        /// Dispatches a frame to the effect named by privacySpecialFeature, or by default to
        /// AdvancedBlurMotionOptimized. A throttle of 1000 time units returns the cached nimg.
        /// </summary>
        public byte[] BlurMotionOptimized(byte[] data, long time, int Width, int Height, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            // While a result exists and frames arrive later than, but within 1000 time units of,
            // the last processed frame, the cached nimg is returned. maxFrameTime records the time
            // of the last processed frame.
            if (nimg != null && time > maxFrameTime && (time - (maxFrameTime) < 1000))
            {
                // nimg is written only by BlurMotionBlueBox, BlurMotionOptimizedPart2 and the
                // byte-array BlurMotionOptimizedOffice. For the other features this early return
                // fires only after one of those has produced a result.
                return nimg;
            }
            maxFrameTime = time;

            // The special-feature string is compared in lower case. Any value not listed falls
            // through to the background-model pixelation.
            switch (privacySpecialFeature.ToLower())
            {
                case "matrix":
                    return this.EdgeDiff_Matrix(data, Width, Height);
                case "predator":
                    return this.EdgeDiff_Predator(data, Width, Height);

                case "aha":
                    return this.EdgeDiff_Aha(data, Width, Height);
                case "bluebox":
                    return this.BlurMotionBlueBox(data, time);
                case "ghost":
                    // The ghost effect works on the full frame and changes it in place.
                    return this.BackgroundExtraction(data, time);
            }
            return AdvancedBlurMotionOptimized(data, time, Width, Height, MyPrivacyMask);

        }

        /// <summary>
        /// Reference-frame variant of the motion mask. It first collects two history frames. Then
        /// it runs either object detection (videoanalysis) or the block mask Motion3b against both
        /// history frames, and advances the history at most every 100 time units. Returns null
        /// until a result exists.
        /// </summary>
        public byte[] BlurMotionOptimizedPart2(byte[] data, long time, int Width, int Height, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            // PixelSensitivity is overwritten on every call: 20 here, then 80 or 40 depending on
            // the branch below.
            this.PixelSensitivity = 20;

            this.Width = Width;
            this.Height = Height;

            // The first two frames only fill the history buffer baa, and nimg stays null until a
            // third frame arrives.
            if (baa.Count < 2) // We do need two pictures
            {
                // Cloning keeps later changes to the caller's array out of the history.
                baa.add((byte[])data.Clone());
            }
            else
            {
                pa = (byte[])data.Clone();

                // The work buffers g, h and g2 are sized from the first processed frame. A later
                // change in resolution does not reallocate them.
                if (g == null)
                {
                    initmotion3b(pa);
                    initmField(); //Standard privacy mask
                }
                // Each call reconfigures the analysis: markers on, object size 80, sensitivity 80,
                // tracing on, and the full frame as the byte range.
                if (this.privacySpecialFeature.ToLower().Equals("videoanalysis"))
                {
                    this.Width = Width;
                    this.Height = Height;
                    this.showMarkers = true;
                    this.lastByteMask = pa.Length;
                    this.ObjectSize = 80;
                    this.PixelSensitivity = 80;
                    this.traceMo = true;
                    if (detectionMask == null)
                    {
                        this.detectionMask = new byte[pa.Length];
                        for (int j = 0; j < pa.Length; j++)
                        {
                            this.detectionMask[j] = 1;
                        }
                    }
                    // The two-frame Motion compares the clone with history slot item(1) only.
                    nimg = this.Motion(pa, baa.item(1)); //This one for analytics
                }
                else //Default
                {
                    this.PixelSensitivity = 40;
                    try
                    {
                        // Motion3b returns the shared buffer h, so the clone keeps nimg stable
                        // while the next call refills h. On an exception nimg keeps its previous
                        // value.
                        nimg = (byte[])(Motion3b(pa, baa.item(1), baa.item(0)).Clone());
                    }
                    catch
                    {
                    }
                }
                // History advances at most once per 100 time units, so the comparison frames lag
                // behind the live frame by at least that much.
                if (time - oldtime > 100)
                {
                    baa.add(pa);
                    oldtime = time;
                }
            }
            return nimg;
        }

        /// <summary>
        /// Bitmap wrapper: converts to the packed layout, runs the dispatcher and converts back at
        /// the input's size.
        /// </summary>
        public System.Drawing.Bitmap BlurMotionOptimized(System.Drawing.Bitmap img, long time, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            nrealimg = (System.Drawing.Bitmap)ArrayToImage(BlurMotionOptimized(ImageToArray(img), time, img.Width, img.Height, MyPrivacyMask), false, img.Width, img.Height);
            return nrealimg;
        }


        /// <summary>
        /// Ghost effect. It keeps pixels that match a 20-frame running average and replaces the
        /// rest with random grey, changing data in place. The average starts from 0, so on the
        /// first frames only dark pixels survive.
        /// </summary>
        public byte[] BackgroundExtraction(byte[] data, long time)
        {
            if (backMem == null)
            {
                backMem = new float[data.Length];
            }
            for (int i = 0; i < backMem.Length; i++)
            {
                // Fixed 20-frame running average, shared through backMem with the advanced
                // extraction.
                backMem[i] = ((backMem[i] * 19) + data[i]) / 20.0f;
            }
            Random myRand = new Random(DateTime.Now.Millisecond);
            for (int i = 0; i < backMem.Length; i = i + 3)
            {
                // Pixels within 20 of the background in every channel are kept. All others become
                // grey noise.
                if ((byte)(Math.Abs(data[i] - (byte)backMem[i]))
                   < 20 &&
                   (byte)(Math.Abs(data[i + 1] - (byte)backMem[i + 1]))
                   < 20 &&
                   (byte)(Math.Abs(data[i + 2] - (byte)backMem[i + 2]))
                   < 20
                   )
                {
                    data[i] = data[i];
                    data[i + 1] = data[i + 1];
                    data[i + 2] = data[i + 2];
                }
                else
                {
                    // One random grey value per pixel, seeded from the clock's milliseconds.
                    byte rand = (byte)myRand.Next(255);
                    data[i] = rand;
                    data[i + 1] = rand;
                    data[i + 2] = rand;
                }
            }
            return data;
        }

        public byte[] AdvancedBackgroundExtraction(byte[] data, long time, long duration)
        {
            // With time 0, the length is reset to 20 on every call, which gives a 20-frame
            // average.
            if(time == 0)// in live cameras no timestamps are available. Use fixed number of frames to calc BGE.
            {
                advancedBGExtractionBufferSize = 20;
            }
            else
            {
                // framesPassed is the time gap since the previous call, not a frame count. A time
                // that goes backwards makes the gap and the target negative, and the halfway rule
                // then pulls the length down until the floor of 2 stops it.
                long framesPassed = time - lastTimeStampFormBackgroundExtraction;
                // Two frames with the same timestamp would otherwise divide by zero.
                if(framesPassed == 0){
                    framesPassed = 1;
                }
                // The buffer length is chosen so that the running average covers about "duration"
                // seconds. With duration 50 and frames 40 time units apart, 50 * 1000 / 40 gives
                // 1250 entries.
                int neededbufferentriesForTime = (int)(duration * 1000 / framesPassed);
                // The length only changes when the new target falls outside a ±10 % band around
                // the current length. This keeps small jitter in frame spacing from moving the
                // averaging window on every frame.
                if (neededbufferentriesForTime < advancedBGExtractionBufferSize - (advancedBGExtractionBufferSize / 10) || neededbufferentriesForTime > advancedBGExtractionBufferSize + (advancedBGExtractionBufferSize / 10))
                {
                    log.Debug("BGExtraction virtual Framebuffer changed from: " + advancedBGExtractionBufferSize + " to " + ((neededbufferentriesForTime + advancedBGExtractionBufferSize) / 2) + " : " + framesPassed + "; " + duration + ";" + neededbufferentriesForTime);
                    // The length moves only halfway toward the target on each change, so the
                    // background adapts gradually. From 20 toward 1250 the steps are 635, then
                    // 942.5, and so on.
                    advancedBGExtractionBufferSize = (neededbufferentriesForTime + advancedBGExtractionBufferSize) / 2;
                    // A length below 2 would make the update weight (length - 1) zero or negative,
                    // so 2 is the floor.
                    if (advancedBGExtractionBufferSize < 2)
                    {
                        advancedBGExtractionBufferSize = 2;
                    }
                }
            }
            // The timestamp is stored even when it is zero, so the next timed frame measures its
            // spacing from zero.
            lastTimeStampFormBackgroundExtraction = time;


            // The first call seeds every channel with mid grey 128. A real background therefore
            // fades in over roughly one buffer length rather than being copied from the first
            // frame.
            if (backMem == null)
            {
                backMem = new float[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    backMem[i] = 128;
                }
            }
            for (int i = 0; i < backMem.Length; i++)
            {
                // Exponential running average: new = (old * (n - 1) + sample) / n. With n = 20,
                // old 128 and sample 228, the result is 133.
                backMem[i] = ((backMem[i] * (advancedBGExtractionBufferSize-1)) + data[i]) / advancedBGExtractionBufferSize;
            }
            // The stored average keeps its float precision between frames. Only the returned copy
            // is truncated to bytes.
            return this.floatAsByte(backMem);
        }
        /// <summary>
        /// Truncates each float toward zero, so 133.9 becomes 133.
        /// </summary>
        public byte[] floatAsByte(float[] data)
        {
            byte[] ret = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                ret[i] = (byte)(data[i]);
            }
            return ret;
        }

        /// <summary>
        /// Blue boxing.It shows boxes running around in the image.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public byte[] BlurMotionBlueBox(byte[] data, long time)
        {
            // PixelSensitivity is overwritten on every call, so MotionBlueBox compares channels
            // against 80 / 3 = 26.
            PixelSensitivity = 80;
            // Check for number of images we hold within the array. If we have less than two,
            // we add the incoming one as start point.
            if (baa.Count < 2) // We do need two pictures
            {
                // Unlike BlurMotionOptimizedPart2, the frame is added without Clone. This path
                // adds frames only while Count is below 2, so it keeps comparing against the same
                // stored frame.
                baa.add(data);
            }
            else
            {
                pa = data;

                if (g == null)
                {
                    initmotion3b(pa);
                }
                // Only item(1) is used as the reference.
                nimg = MotionBlueBox(pa, baa.item(1));
                if ((time - oldtime) > 100)
                {
                    // oldtime is updated here, but this path never advances the history.
                    oldtime = time;
                }
                // A full garbage collection runs on every processed frame.
                System.GC.Collect();
            }
            return nimg;
        }

        public System.Drawing.Bitmap BlurMotionOptimizedOffice(System.Drawing.Bitmap img, long time, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            //Added new parameter "FlipReferenceImage" to BlurMotionOptimizedOffice.
            //For static privacy masks via SolneDor.IVS (e.g. when calling PrivacyMask.applyPrivacyMask()),
            //the Reference image must be flipped. When using undistorted privacy masks via our VideoSDK (e.g. on playback),
            //NO flip is not desired. Thus pass a fitting value for FlipReferenceImage when calling this function.
            nrealimg = (System.Drawing.Bitmap)ArrayToImage(BlurMotionOptimizedOffice(ImageToArray(img), time, img.Width, img.Height, MyPrivacyMask, false), false, img.Width, img.Height);
            return nrealimg;
        }

        /// <summary>
        /// Static-reference privacy mask. When the mask carries a reference image, that image fills
        /// the history in place of live frames, and Motion3b masks whatever differs from it.
        /// PixelSensitivity is set to 50 on every call, and MyPrivacyMask must not be null.
        /// </summary>
        public byte[] BlurMotionOptimizedOffice(byte[] data, long time, int width, int height, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask, bool FlipReferenceImage)
        {
            this.PixelSensitivity = 50;

            this.Width = width;
            this.Height = height;

            // A new ValidFrom on the mask drops the stored history, so the new reference image is
            // loaded.
            if (PMvalidFrom != MyPrivacyMask.ValidFrom)
            {
                this.baa.Clear();
            }

            if (baa.Count < 2) // We do need two pictures
            {
                // When the mask has a reference image, it is decoded and stored instead of the
                // live frame. PMvalidFrom is updated only after a non-empty image is loaded.
                if (MyPrivacyMask.ReferenceImage != null)
                {
                    if (MyPrivacyMask.ReferenceImage.Length > 0)
                    {
                        System.IO.MemoryStream imgInMemory = new System.IO.MemoryStream(MyPrivacyMask.ReferenceImage);
                        System.Drawing.Image img = System.Drawing.Image.FromStream(imgInMemory);
                        if (FlipReferenceImage)
                        {
                            // Rotate180FlipX turns the image upside down only, matching bottom-up
                            // row order.
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                        }
                        // While Count is below 2 after a mask change, each call adds the same
                        // reference image. On the second call PMvalidFrom already matches, so baa
                        // is not cleared, and Motion3b later compares against the reference twice.
                        baa.add(this.ImageToArray(img));
                        PMvalidFrom = MyPrivacyMask.ValidFrom;
                    }
                }
                else
                {
                    baa.add((byte[])data.Clone());
                }
            }
            else
            {
                // The reference image must have the frame's size, because Motion3b indexes all
                // three arrays with the same offsets.
                pa = (byte[])data.Clone();

                if (g == null)
                {
                    initmotion3b(pa);
                }
                // nimg is the shared buffer h, not a copy.
                nimg = Motion3b(pa, baa.item(1), baa.item(0));
                if ((time - oldtime) > 100)
                {
                    oldtime = time;
                }
                System.GC.Collect();
            }
            return nimg;
        }


        /// <summary>
        /// Three-frame motion mask on box-filtered frames. The first two calls store references and
        /// return null. Later calls return Motion3b's result as a bitmap. The local nimg shadows
        /// the field.
        /// </summary>
        public System.Drawing.Image BlurMotion(System.Drawing.Image img, long time)
        {

            System.Drawing.Image nimg = null;
            this.Width = img.Width;
            this.Height = img.Height;
            // Width and Height come from the image, so FilterImage and ArrayToImage work at its
            // size.
            if (pc == null)
            {
                pc = this.FilterImage(ImageToArray(new System.Drawing.Bitmap(img)));
            }
            else if (pb == null)
            {
                pb = this.FilterImage(ImageToArray(new System.Drawing.Bitmap(img)));
            }
            else
            {
                pa = this.FilterImage(ImageToArray(new System.Drawing.Bitmap(img)));
                nimg = ArrayToImage(Motion3b(pa, pb, pc), false);
                // The three filtered frames rotate only when more than 200 time units have passed.
                // Otherwise the same pb and pc stay as references.
                if ((time - oldtime) > 200)
                {
                    pc = (byte[])pb.Clone();
                    pb = (byte[])pa.Clone();
                    oldtime = time;
                }
            }
            return nimg;

        }
        /// <summary>
        /// Alternative method for privacy masking based on Prop2, please do not use.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="MyPrivacyMask"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap ApplyStaticMask(System.Drawing.Bitmap b, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            // The bitmap is locked as 24-bit BGR so the byte order matches MaskColor.B, G and R.
            System.Drawing.Imaging.BitmapData bdata = b.LockBits(new System.Drawing.Rectangle(0, 0, b.Width, b.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr scanP = bdata.Scan0;
            // The unsafe overload writes straight into the locked pixels. UnlockBits copies them
            // back, so the same bitmap is modified and returned.
            ErrorCode err = ApplyStaticMask(scanP, b.Width, b.Height, MyPrivacyMask);
            if (err != ErrorCode.OK)
            {
                log.Error(err.ToString());
            }
            b.UnlockBits(bdata);
            return b;
        }
        /// <summary>
        /// Blends the mask colour into each pixel whose mask byte is non-zero. TransparencyLevel is
        /// the percentage of the original that is kept: level 30, original 200 and mask value 0
        /// give (200 * 30 + 0 * 70) / 100 = 60.
        /// </summary>
        public static unsafe ErrorCode ApplyStaticMask(IntPtr pBuffer, int videoWidth, int videoHeight, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            byte* pPixel = (byte*)pBuffer;
            // The mask must hold exactly one byte per channel of the frame. Any other length
            // leaves the buffer untouched and returns an error code.
            if (MyPrivacyMask.StaticMaskByteArray.Length == videoWidth * videoHeight * 3)
            {
                for (int j = 0; j < videoHeight; j++)
                {
                    for (int x = 0; x < videoWidth * 3; x = x + 3)
                    {
                        // Only the mask byte of each pixel's first channel is tested.
                        if (MyPrivacyMask.StaticMaskByteArray[j * videoWidth * 3 + x] != 0)
                        {
                            *(pPixel) = (byte)((((*pPixel) * MyPrivacyMask.TransparencyLevel) + (MyPrivacyMask.MaskColor.B * (100 - MyPrivacyMask.TransparencyLevel))) / 100);
                            *(pPixel + 1) = (byte)(((*(pPixel + 1) * MyPrivacyMask.TransparencyLevel) + (MyPrivacyMask.MaskColor.G * (100 - MyPrivacyMask.TransparencyLevel))) / 100);
                            *(pPixel + 2) = (byte)(((*(pPixel + 2) * MyPrivacyMask.TransparencyLevel) + (MyPrivacyMask.MaskColor.R * (100 - MyPrivacyMask.TransparencyLevel))) / 100);
                            pPixel = pPixel + 3;
                        }
                        else
                            pPixel = pPixel + 3; //stays clean
                    }
                    // The pointer is recomputed from the buffer start for each row, which assumes
                    // rows are packed with no stride padding.
                    pPixel = (byte*)pBuffer;
                    pPixel = pPixel + (((j + 1) * videoWidth) * 3);
                }
                return ErrorCode.OK;
            }
            else
            {
                log.Error(" Privacy Mask Byte Array has wrong length. Expected: " + (videoWidth * videoHeight * 3) + " Actual length: " + MyPrivacyMask.StaticMaskByteArray.Length);
                return ErrorCode.DSPrivacyMaskNotAvailable;
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Posterises the frame. Each output byte is the input byte rounded down to a multiple of
        /// 16, lowered by 32 and clamped at 0.
        /// </summary>
        public byte[] EdgeDiff_Comic(byte[] img, int width, int height)
        {
            //image differencing slow and inefficient, but intuitive
            int[] aklkt = new int[img.Length];
            byte[] comicoutput = new byte[img.Length];
            int Maximals = 0;
            int reschange = width;
            for (int x = 0; x < (width - 1); x++)
            {
                for (int y = 0; y < (height - 1); y++)
                {
                    //parabola
                    aklkt[y * 3 * reschange + x * (3)] = Math.Abs(img[y * 3 * reschange + x * (3)] - img[y * 3 * reschange + (x * (3) + 3)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3)] - (img[y * 3 * reschange + (x * (3) + 3 * reschange)]));
                    aklkt[y * 3 * reschange + x * (3) + 1] = Math.Abs(img[y * 3 * reschange + x * (3) + 1] - img[y * 3 * reschange + (x * (3) + 3 + 1)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 1] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 1)]));
                    aklkt[y * 3 * reschange + x * (3) + 2] = Math.Abs(img[y * 3 * reschange + x * (3) + 2] - img[y * 3 * reschange + (x * (3) + 3 + 2)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 2] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 2)]));

                    aklkt[y * 3 * reschange + x * (3)] = aklkt[y * 3 * reschange + x * (3)] + aklkt[y * 3 * reschange + x * (3) + 1] + aklkt[y * 3 * reschange + x * (3) + 2];
                    if (aklkt[y * 3 * reschange + x * (3)] > Maximals)
                    {
                        Maximals = aklkt[y * 3 * reschange + x * (3)];
                    }
                    aklkt[y * 3 * reschange + x * (3) + 1] = aklkt[y * 3 * reschange + x * (3)];
                    aklkt[y * 3 * reschange + x * (3) + 2] = aklkt[y * 3 * reschange + x * (3)];
                }
            }
            for (int x = 0; x < aklkt.Length - 2; x++)
            {
                // 200 becomes 192 - 32 = 160, and 40 becomes 32 - 32 = 0.
                comicoutput[x] = (byte)(Math.Min(255, (Math.Max(0, img[x] / 16 * 16 - 32))));
            }
            return comicoutput;
        }
        /// <summary>
        /// False-colour effect: brightness plus a local edge measure is mapped onto three
        /// overlapping colour bumps.
        /// </summary>
        public byte[] EdgeDiff_Predator(byte[] img, int width, int height)
        {
            //image differencing slow and inefficient, but intuitive
            int[] aklkt = new int[img.Length];
            byte[] comicoutput = new byte[img.Length];
            int Maximals = 0;
            int reschange = width;
            for (int x = 0; x < (width - 1); x++)
            {
                for (int y = 0; y < (height - 1); y++)
                {
                    //parabola
                    aklkt[y * 3 * reschange + x * (3)] = Math.Abs(img[y * 3 * reschange + x * (3)] - img[y * 3 * reschange + (x * (3) + 3)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3)] - (img[y * 3 * reschange + (x * (3) + 3 * reschange)]));
                    aklkt[y * 3 * reschange + x * (3) + 1] = Math.Abs(img[y * 3 * reschange + x * (3) + 1] - img[y * 3 * reschange + (x * (3) + 3 + 1)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 1] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 1)]));
                    aklkt[y * 3 * reschange + x * (3) + 2] = Math.Abs(img[y * 3 * reschange + x * (3) + 2] - img[y * 3 * reschange + (x * (3) + 3 + 2)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 2] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 2)]));

                    // The three channel edge values are summed into the first slot and copied to
                    // the other two. Each channel value is the difference to the right neighbour
                    // plus the difference to the pixel below.
                    aklkt[y * 3 * reschange + x * (3)] = aklkt[y * 3 * reschange + x * (3)] + aklkt[y * 3 * reschange + x * (3) + 1] + aklkt[y * 3 * reschange + x * (3) + 2];
                    if (aklkt[y * 3 * reschange + x * (3)] > Maximals)
                    {
                        Maximals = aklkt[y * 3 * reschange + x * (3)];
                    }
                    aklkt[y * 3 * reschange + x * (3) + 1] = aklkt[y * 3 * reschange + x * (3)];
                    aklkt[y * 3 * reschange + x * (3) + 2] = aklkt[y * 3 * reschange + x * (3)];
                }
            }
            // B averages the channel sum and the edge strength over 4. A sum of 300 with edge 100
            // gives 100.
            for (int x = 0; x < aklkt.Length - 2; x = x + 3)
            {
                //brightness matrix
                byte B = (byte)((((img[x] + img[x + 1]) + img[x + 2]) + aklkt[x])/4);
                // Three bumps centred at 25, 128 and 225 map brightness to a false-colour ramp. B
                // = 128 gives G 255 and R 0.
                byte R = (byte)(Math.Max(0, 255 - 0.1*Math.Pow(B - 25,2)));
                byte G = (byte)(Math.Max(0, 255 - 0.1*Math.Pow(B - 128,2)));
                byte Bl = (byte)(Math.Max(0, 255 - 0.1 * Math.Pow(B - 225, 2)));

                comicoutput[x] = R;
                comicoutput[x + 1] = G;
                comicoutput[x + 2] = Bl;
            }
            return comicoutput;
        }
        /// <summary>
        /// Inverted edge map. Edge strength per pixel is scaled against the frame's extremes,
        /// contrast-adjusted and inverted, so strong edges come out dark and flat areas light.
        /// </summary>
        public byte[] EdgeDiff_Aha(byte[] img, int width, int height)
        {
            //image differencing slow and inefficient, but intuitive
            int[] aklkt = new int[img.Length];

            byte[] comicoutput = new byte[img.Length];
            int Maximals = 0;
            int Minimals = 255;
            int reschange = width;
            for (int x = 0; x < (width - 1); x++)
            {
                for (int y = 0; y < (height - 1); y++)
                {
                    aklkt[y * 3 * reschange + x * (3)] = Math.Abs(img[y * 3 * reschange + x * (3)] - img[y * 3 * reschange + (x * (3) + 3)]) + 
                    Math.Abs(img[y * 3 * reschange + x * (3)] - (img[y * 3 * reschange + (x * (3) + 3 * reschange)]));
                    aklkt[y * 3 * reschange + x * (3) + 1] = Math.Abs(img[y * 3 * reschange + x * (3) + 1] - img[y * 3 * reschange + (x * (3) + 3 + 1)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 1] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 1)]));
                    aklkt[y * 3 * reschange + x * (3) + 2] = Math.Abs(img[y * 3 * reschange + x * (3) + 2] - img[y * 3 * reschange + (x * (3) + 3 + 2)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 2] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 2)]));

                    // The channel edge values are summed into the first slot. The running maximum
                    // and minimum are kept for the scaling below.
                    aklkt[y * 3 * reschange + x * (3)] = aklkt[y * 3 * reschange + x * (3)] + aklkt[y * 3 * reschange + x * (3) + 1] + aklkt[y * 3 * reschange + x * (3) + 2];
                    if (aklkt[y * 3 * reschange + x * (3)] > Maximals)
                    {
                        Maximals = aklkt[y * 3 * reschange + x * (3)];
                    }
                    if (aklkt[y * 3 * reschange + x * (3)] < Minimals)
                    {
                        Minimals = aklkt[y * 3 * reschange + x * (3)];
                    }
                    aklkt[y * 3 * reschange + x * (3) + 1] = aklkt[y * 3 * reschange + x * (3)];
                    aklkt[y * 3 * reschange + x * (3) + 2] = aklkt[y * 3 * reschange + x * (3)];
                }
            }
            for (int x = 0; x < aklkt.Length; x++)
            {
                // Edge strength is scaled into a byte and inverted at the end, so strong edges
                // come out dark.
                comicoutput[x] = (byte)(255 * ((double)aklkt[x] - Minimals) / (Maximals) -Minimals);
                // Before the inversion, low values are halved and values above 32 are raised by
                // half.
                if (comicoutput[x] < 16)
                    comicoutput[x] = (byte)(comicoutput[x] * 0.5);
                if (comicoutput[x] > 32)
                    comicoutput[x] = (byte)(comicoutput[x] * 1.5);
                comicoutput[x] = (byte)(255 - comicoutput[x]);
            }
            return comicoutput;
        }
        /// <summary>
        /// Green edge effect. Edge strength is kept only in the green byte. Some columns and rows
        /// are skipped, which leaves a grid that shifts between calls, and the result is scaled
        /// against the frame maximum.
        /// </summary>
        public byte[] EdgeDiff_Matrix(byte[] img, int width, int height)
        {
            int[] tmpfield = new int[img.Length];
            byte[] comicoutput = new byte[img.Length];
            int maximums = 0;
            int reschange = width;
            int lz = 5;

            // scanLine and scangrid persist across calls. They shift the skipped rows and columns
            // on each frame to animate the pattern.
            this.scanLine += lz;
            this.scangrid -= 0.5f;
            if (this.scangrid < 0)
            {
                this.scangrid = 8;
            }
            if (this.scangrid > 8)
            {
                this.scangrid = 8;
            }
            if (this.scanLine < 0)
            {

                this.scanLine = height - lz;
            }

            for (int x = 0; x < (width - 1); x++)
            {
                for (int y = 0; y < (height - 1); y++)
                {
                    //parabola
                    tmpfield[y * 3 * reschange + x * (3)] = Math.Abs(img[y * 3 * reschange + x * (3)] - img[y * 3 * reschange + (x * (3) + 3)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3)] - (img[y * 3 * reschange + (x * (3) + 3 * reschange)]));
                    tmpfield[y * 3 * reschange + x * (3) + 1] = Math.Abs(img[y * 3 * reschange + x * (3) + 1] - img[y * 3 * reschange + (x * (3) + 3 + 1)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 1] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 1)]));
                    tmpfield[y * 3 * reschange + x * (3) + 2] = Math.Abs(img[y * 3 * reschange + x * (3) + 2] - img[y * 3 * reschange + (x * (3) + 3 + 2)]) +
                    Math.Abs(img[y * 3 * reschange + x * (3) + 2] - (img[y * 3 * reschange + (x * (3) + 3 * reschange + 2)]));

                    tmpfield[y * 3 * reschange + x * (3)] = tmpfield[y * 3 * reschange + x * (3)] + tmpfield[y * 3 * reschange + x * (3) + 1] + tmpfield[y * 3 * reschange + x * (3) + 2];
                    if (tmpfield[y * 3 * reschange + x * (3)] > maximums)
                    {
                        maximums = tmpfield[y * 3 * reschange + x * (3)];
                    }
                    tmpfield[y * 3 * reschange + x * (3) + 1] = tmpfield[y * 3 * reschange + x * (3)];
                    tmpfield[y * 3 * reschange + x * (3) + 2] = tmpfield[y * 3 * reschange + x * (3)];
                    // The blue and red slots are zeroed, leaving the edge value in green only.
                    tmpfield[y * 3 * reschange + x * (3)] = 0;
                    tmpfield[y * 3 * reschange + x * (3) + 2] = 0;

                    // Stepping x and y inside the loop skips every lz-th column and some rows,
                    // which leaves a grid of gaps.
                    if (x % lz == 0)
                    {
                        x = x + 1;
                    }
                    if ((y + (int)this.scangrid) % 8 == 0)
                    {
                        y = y + 1;
                    }
                }
            }

            for (int i = 0; i < tmpfield.Length; i++)
            {
                // Scaled by 1024 over the maximum, and values past 255 wrap in the byte cast.
                comicoutput[i] = (byte)(1024d * (tmpfield[i]) / (maximums));

            }

            return comicoutput;
        }




        /// <summary>
        /// Binary erosion on a single-channel map. A pixel becomes 255 only if its whole 3x3 window
        /// is non-zero, and 0 otherwise. Returns a new array whose one-pixel border stays 0.
        /// </summary>
        public static byte[] Erode3x3(byte[] image, int width, int height)
        {
            byte[] outputImage = new byte[image.Length];
            for (int i = 1; i < width - 1; i++)
            {
                for (int j = 1; j < height - 1; j++)
                {
                    int a = image[(j - 1) * width + i - 1];
                    int b = image[(j - 1) * width + i];
                    int c = image[(j - 1) * width + i + 1];

                    int d = image[(j) * width + i - 1];
                    int e = image[(j) * width + i];
                    int f = image[(j) * width + i + 1];

                    int g = image[(j + 1) * width + i - 1];
                    int h = image[(j + 1) * width + i];
                    int k = image[(j + 1) * width + i + 1];

                    // A pixel stays 255 only if all nine pixels are non-zero. Border pixels are
                    // never written.
                    if (a != 0 && b != 0 && c != 0 && d != 0 && e != 0 && f != 0 && g != 0 && h != 0 && k != 0)
                    {
                        outputImage[j * width + i] = 255;
                    }
                    else
                    {
                        outputImage[j * width + i] = 0;
                    }
                }
            }
            return outputImage;
        }

        /// <summary>
        /// Same erosion into a caller-provided array. image and resultImage must be different
        /// arrays, because the window reads image while results are written. Border pixels of
        /// resultImage are left as they were.
        /// </summary>
        public static void Erode3x3(byte[] image, byte[] resultImage, int width, int height)
        {
            for (int i = 1; i < width - 1; i++)
            {
                for (int j = 1; j < height - 1; j++)
                {
                    int a = image[(j - 1) * width + i - 1];
                    int b = image[(j - 1) * width + i];
                    int c = image[(j - 1) * width + i + 1];

                    int d = image[(j) * width + i - 1];
                    int e = image[(j) * width + i];
                    int f = image[(j) * width + i + 1];

                    int g = image[(j + 1) * width + i - 1];
                    int h = image[(j + 1) * width + i];
                    int k = image[(j + 1) * width + i + 1];

                    if (a != 0 && b != 0 && c != 0 && d != 0 && e != 0 && f != 0 && g != 0 && h != 0 && k != 0)
                    {
                        resultImage[j * width + i] = 255;
                    }
                    else
                    {
                        resultImage[j * width + i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Binary dilation on a single-channel map, returned in a new array whose one-pixel border
        /// stays 0.
        /// </summary>
        public static byte[] Dilate3x3(byte[] image, int width, int height)
        {
            byte[] outputImage = new byte[image.Length];
            for (int i = 1; i < width - 1; i++)
            {
                for (int j = 1; j < height - 1; j++)
                {
                    int a = image[(j - 1) * width + i - 1];
                    int b = image[(j - 1) * width + i];
                    int c = image[(j - 1) * width + i + 1];

                    int d = image[(j) * width + i - 1];
                    int e = image[(j) * width + i];
                    int f = image[(j) * width + i + 1];

                    int g = image[(j + 1) * width + i - 1];
                    int h = image[(j + 1) * width + i];
                    int k = image[(j + 1) * width + i + 1];

                    // Any 255 in the 3x3 window sets the pixel. Other non-zero values do not
                    // count.
                    if (a == 255 || b == 255 || c == 255 || d == 255 || e == 255 || f == 255 || g == 255 || h == 255 || k == 255)
                    {
                        outputImage[j * width + i] = 255;
                    }
                    else
                    {
                        outputImage[j * width + i] = 0;
                    }
                }
            }
            return outputImage;
        }

        /// <summary>
        /// Dilation into a caller-provided array, which must be a different array from image. Its
        /// border pixels are not written.
        /// </summary>
        public static void Dilate3x3(byte[] image, byte[] resultImage, int width, int height)
        {
            for (int i = 1; i < width - 1; i++)
            {
                for (int j = 1; j < height - 1; j++)
                {
                    int a = image[(j - 1) * width + i - 1];
                    int b = image[(j - 1) * width + i];
                    int c = image[(j - 1) * width + i + 1];

                    int d = image[(j) * width + i - 1];
                    int e = image[(j) * width + i];
                    int f = image[(j) * width + i + 1];

                    int g = image[(j + 1) * width + i - 1];
                    int h = image[(j + 1) * width + i];
                    int k = image[(j + 1) * width + i + 1];

                    if (a == 255 || b == 255 || c == 255 || d == 255 || e == 255 || f == 255 || g == 255 || h == 255 || k == 255)
                    {
                        resultImage[j * width + i] = 255;
                    }
                    else
                    {
                        resultImage[j * width + i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new array with 255 above thresh and 0 otherwise. With thresh 127, 128 becomes
        /// 255 and 127 becomes 0.
        /// </summary>
        public static byte[] Binarize(byte[] image, int thresh)
        {
            byte[] outputImage = new byte[image.Length];
            for (int i = 0; i < image.Length; i++)
            {
                if (image[i] > thresh)
                {
                    outputImage[i] = 255;
                }
                else
                {
                    outputImage[i] = 0;
                }
            }
            return outputImage;
        }

        /// <summary>
        /// Same threshold, written back into image.
        /// </summary>
        public static void BinarizeInPlace(byte[] image, int thresh)
        {
            for (int i = 0; i < image.Length; i++)
            {
                if (image[i] > thresh)
                {
                    image[i] = 255;
                }
                else
                {
                    image[i] = 0;
                }
            }
        }

        /// <summary>
        /// Thresholds a single-channel image region by region. Pixels outside MajorMask are
        /// cleared, and inside it each region raises its pixels above its own threshold to 255.
        /// image and MajorMask must be at least as long as every region mask.
        /// </summary>
        public static void BinarizeInPlaceWithRegions(byte[] image, List<MotionDetectionBinaryRegionMask> masks, byte[] MajorMask)
        {
            for (int i = 0; i < masks.Count; i++)
            {
                byte[] mask = masks[i].Mask;
                // Region sensitivity 0..1 maps to a threshold of 5..150. Sensitivity 0.5 gives
                // 77.5, truncated to 77.
                int thresh = (int)(masks[i].CorrespondingRegion.Sensitivity * 145f + 5f);

                // With several regions each pixel is visited once per region. A pixel raised by
                // one region stays 255. A pixel that no region raises keeps its original value
                // instead of being binarised.
                for (int j = 0; j < mask.Length; j++)
                {
                    // Pixels outside MajorMask are cleared. Inside it, a pixel is raised to 255
                    // only where its region mask is set and it exceeds the threshold. Values at or
                    // below the threshold are left as they were.
                    if (MajorMask[j] < 255)
                    {
                        image[j] = 0;
                    }
                    else
                    {
                        if (mask[j] == 255)
                        {
                            if (image[j] > thresh)
                            {
                                image[j] = 255;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 3x3 mean filter into a new array, for interleaved three-byte images or single-byte
        /// images. The one-pixel border stays 0, and each mean is truncated toward zero.
        /// </summary>
        public static byte[] Mean3x3(byte[] image, int width, int height, ImageType type)
        {
            byte[] outputImage = new byte[image.Length];

            float fraction = 1 / 9f;

            if (type == ImageType.RGB)
            {
                // Offsets 1 and 2 select the second and third byte of a pixel. The first block
                // reads the byte at offset 0.
                int greenOffset = 1;
                int blueOffset = 2;
                for (int i = 1; i < width - 1; i++)
                {
                    for (int j = 1; j < height - 1; j++)
                    {
                        float sum;
                        // red
                        int d = image[3 * ((j - 1) * width + i - 1)];
                        int e = image[3 * ((j - 1) * width + i)];
                        int f = image[3 * ((j - 1) * width + i + 1)];

                        int g = image[3 * ((j) * width + i - 1)];
                        int h = image[3 * ((j) * width + i)];
                        int k = image[3 * ((j) * width + i + 1)];

                        int l = image[3 * ((j + 1) * width + i - 1)];
                        int m = image[3 * ((j + 1) * width + i)];
                        int n = image[3 * ((j + 1) * width + i + 1)];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        outputImage[3 * ((j) * width + i)] = (byte)sum;

                        // green
                        d = image[3 * ((j - 1) * width + i - 1) + greenOffset];
                        e = image[3 * ((j - 1) * width + i) + greenOffset];
                        f = image[3 * ((j - 1) * width + i + 1) + greenOffset];

                        g = image[3 * ((j) * width + i - 1) + greenOffset];
                        h = image[3 * ((j) * width + i) + greenOffset];
                        k = image[3 * ((j) * width + i + 1) + greenOffset];

                        l = image[3 * ((j + 1) * width + i - 1) + greenOffset];
                        m = image[3 * ((j + 1) * width + i) + greenOffset];
                        n = image[3 * ((j + 1) * width + i + 1) + greenOffset];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        outputImage[3 * ((j) * width + i) + greenOffset] = (byte)sum;

                        // blue
                        d = image[3 * ((j - 1) * width + i - 1) + blueOffset];
                        e = image[3 * ((j - 1) * width + i) + blueOffset];
                        f = image[3 * ((j - 1) * width + i + 1) + blueOffset];

                        g = image[3 * ((j) * width + i - 1) + blueOffset];
                        h = image[3 * ((j) * width + i) + blueOffset];
                        k = image[3 * ((j) * width + i + 1) + blueOffset];

                        l = image[3 * ((j + 1) * width + i - 1) + blueOffset];
                        m = image[3 * ((j + 1) * width + i) + blueOffset];
                        n = image[3 * ((j + 1) * width + i + 1) + blueOffset];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        outputImage[3 * ((j) * width + i) + blueOffset] = (byte)sum;
                    }
                }
            }
            else if (type == ImageType.GRAYSCALE)
            {
                // In the single-channel case, x is the column and y the row.
                for (int x = 1; x < width - 1; x++)
                {
                    for (int y = 1; y < height - 1; y++)
                    {
                        int d = image[(y - 1) * width + x - 1];
                        int e = image[(y - 1) * width + x];
                        int f = image[(y - 1) * width + x + 1];

                        int g = image[(y) * width + x - 1];
                        int h = image[(y) * width + x];
                        int k = image[(y) * width + x + 1];

                        int l = image[(y + 1) * width + x - 1];
                        int m = image[(y + 1) * width + x];
                        int n = image[(y + 1) * width + x + 1];

                        float sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        outputImage[y * width + x] = (byte)sum;
                    }
                }
            }

            return outputImage;
        }

        /// <summary>
        /// Same mean filter into a caller-provided array, which must be a different array from
        /// image. Its border pixels are not written.
        /// </summary>
        public static void Mean3x3(byte[] image, byte[] resultImage, int width, int height, ImageType type)
        {
            float fraction = 1 / 9f;

            if (type == ImageType.RGB)
            {
                int greenOffset = 1;
                int blueOffset = 2;
                for (int i = 1; i < width - 1; i++)
                {
                    for (int j = 1; j < height - 1; j++)
                    {
                        float sum;
                        // red
                        int d = image[3 * ((j - 1) * width + i - 1)];
                        int e = image[3 * ((j - 1) * width + i)];
                        int f = image[3 * ((j - 1) * width + i + 1)];

                        int g = image[3 * ((j) * width + i - 1)];
                        int h = image[3 * ((j) * width + i)];
                        int k = image[3 * ((j) * width + i + 1)];

                        int l = image[3 * ((j + 1) * width + i - 1)];
                        int m = image[3 * ((j + 1) * width + i)];
                        int n = image[3 * ((j + 1) * width + i + 1)];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        resultImage[3 * ((j) * width + i)] = (byte)sum;

                        // green
                        d = image[3 * ((j - 1) * width + i - 1) + greenOffset];
                        e = image[3 * ((j - 1) * width + i) + greenOffset];
                        f = image[3 * ((j - 1) * width + i + 1) + greenOffset];

                        g = image[3 * ((j) * width + i - 1) + greenOffset];
                        h = image[3 * ((j) * width + i) + greenOffset];
                        k = image[3 * ((j) * width + i + 1) + greenOffset];

                        l = image[3 * ((j + 1) * width + i - 1) + greenOffset];
                        m = image[3 * ((j + 1) * width + i) + greenOffset];
                        n = image[3 * ((j + 1) * width + i + 1) + greenOffset];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        resultImage[3 * ((j) * width + i) + greenOffset] = (byte)sum;

                        // blue
                        d = image[3 * ((j - 1) * width + i - 1) + blueOffset];
                        e = image[3 * ((j - 1) * width + i) + blueOffset];
                        f = image[3 * ((j - 1) * width + i + 1) + blueOffset];

                        g = image[3 * ((j) * width + i - 1) + blueOffset];
                        h = image[3 * ((j) * width + i) + blueOffset];
                        k = image[3 * ((j) * width + i + 1) + blueOffset];

                        l = image[3 * ((j + 1) * width + i - 1) + blueOffset];
                        m = image[3 * ((j + 1) * width + i) + blueOffset];
                        n = image[3 * ((j + 1) * width + i + 1) + blueOffset];
                        sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        resultImage[3 * ((j) * width + i) + blueOffset] = (byte)sum;
                    }
                }
            }
            else if (type == ImageType.GRAYSCALE)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    for (int y = 1; y < height - 1; y++)
                    {
                        int d = image[(y - 1) * width + x - 1];
                        int e = image[(y - 1) * width + x];
                        int f = image[(y - 1) * width + x + 1];

                        int g = image[(y) * width + x - 1];
                        int h = image[(y) * width + x];
                        int k = image[(y) * width + x + 1];

                        int l = image[(y + 1) * width + x - 1];
                        int m = image[(y + 1) * width + x];
                        int n = image[(y + 1) * width + x + 1];

                        float sum = d + e + f + g + h + k + l + m + n;
                        sum *= fraction;
                        resultImage[y * width + x] = (byte)sum;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel distance between two interleaved frames, with one result byte per pixel. width
        /// * height pixels are read from each input.
        /// </summary>
        public static byte[] DiffImage(byte[] image1, byte[] image2, int width, int height, DistanceType type)
        {
            int size = width * height;
            byte[] result = new byte[size];

            for (int i = 0; i < size; i++)
            {
                int rIndex = i * 3;
                int gIndex = i * 3 + 1;
                int bIndex = i * 3 + 2;
                if (type == DistanceType.ALTERED_SCHUMACHER)
                {

                }
                else if (type == DistanceType.CHESSBOARD)
                {

                }
                else if (type == DistanceType.EUCLIDEAN)
                {

                }
                else if (type == DistanceType.EUCLIDEAN_APPROX)
                {
                }
                else if (type == DistanceType.MANHATTAN)
                {
                    int temp = Math.Abs(image1[rIndex] - image2[rIndex]) + Math.Abs(image1[gIndex] - image2[gIndex]) + Math.Abs(image1[bIndex] - image2[bIndex]);

                    // The Manhattan sum ranges from 0 to 765. Shifting right by 2 fits it into a
                    // byte: 765 becomes 191.
                    byte grayscale = (byte)(temp >> 2);
                    result[i] = grayscale;
                }
                else if (type == DistanceType.OLDSCHOOL)
                {
                    int temp = Math.Abs(image1[rIndex] - image2[rIndex]) + Math.Abs(image1[gIndex] - image2[gIndex]) + Math.Abs(image1[bIndex] - image2[bIndex]);
                    // Without scaling, sums above 255 wrap in the byte cast.
                    result[i] = (byte)temp;
                }
                else if (type == DistanceType.QUASI_EUCLIDEAN)
                {

                }
            }


            return result;
        }
        /// <summary>
        /// Same distances, written into a caller-provided single-channel array of at least width *
        /// height bytes.
        /// </summary>
        public static void DiffImage(byte[] image1, byte[] image2, byte[] resultImage, int width, int height, DistanceType type)
        {
            int size = width * height;

            for (int i = 0; i < size; i++)
            {
                int rIndex = i * 3;
                int gIndex = i * 3 + 1;
                int bIndex = i * 3 + 2;
                if (type == DistanceType.ALTERED_SCHUMACHER)
                {

                }
                else if (type == DistanceType.CHESSBOARD)
                {

                }
                else if (type == DistanceType.EUCLIDEAN)
                {

                }
                else if (type == DistanceType.EUCLIDEAN_APPROX)
                {
                }
                else if (type == DistanceType.MANHATTAN)
                {
                    int temp = Math.Abs(image1[rIndex] - image2[rIndex]) + Math.Abs(image1[gIndex] - image2[gIndex]) + Math.Abs(image1[bIndex] - image2[bIndex]);

                    // The Manhattan sum is divided by 4, so a sum of 400 gives 100.
                    byte grayscale = (byte)(temp >> 2);
                    resultImage[i] = grayscale;
                }
                else if (type == DistanceType.OLDSCHOOL)
                {
                    // As in the overload above, the raw sum is cast without scaling, so 300
                    // becomes 44.
                    int temp = Math.Abs(image1[rIndex] - image2[rIndex]) + Math.Abs(image1[gIndex] - image2[gIndex]) + Math.Abs(image1[bIndex] - image2[bIndex]);
                    resultImage[i] = (byte)temp;
                }
                else if (type == DistanceType.QUASI_EUCLIDEAN)
                {

                }
            }
        }
        /// <summary>
        /// Divides each value by 4 with a right shift and casts the result. 765 gives 191, while
        /// values of 1024 and more wrap.
        /// </summary>
        public static byte[] ScaleManhattanImage(int[] image)
        {
            byte[] result = new byte[image.Length];

            for (int i = 0; i < image.Length; i++)
            {
                byte grayscale = (byte)(image[i] >> 2);
                result[i] = grayscale;
            }

            return result;
        }

        /// <summary>
        /// Expands a single-channel map into three equal bytes per pixel, so it can pass through
        /// ArrayToImage.
        /// </summary>
        public static byte[] GrayscaleToRgb(byte[] image, int width, int height)
        {
            int size = width * height;
            byte[] rgbimage = new byte[size * 3];

            for (int i = 0; i < size; i++)
            {
                int offset = i * 3;
                rgbimage[offset] = image[i];
                rgbimage[offset + 1] = image[i];
                rgbimage[offset + 2] = image[i];
            }

            return rgbimage;
        }

        /// <summary>
        /// Moves image one step toward overlay, in place. Every byte approaches the matching
        /// overlay byte by at most stepSize, so repeated calls make the estimate follow the overlay
        /// gradually.
        /// </summary>
        public static void MoveTowardsBackgroundEstimation(byte[] image, byte[] overlay, int width, int height, int stepSize)
        {
            int current;
            int w3 = width * 3;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < w3; j++)
                {
                    current = overlay[(i * w3) + j] - image[(i * w3) + j];
                    if (current > 0)
                    {
                        // Each channel moves toward the overlay by at most stepSize and never
                        // overshoots: 100 toward 110 with step 4 gives 104.
                        image[(i * w3) + j] += (byte)((stepSize < current) ? stepSize : current);
                    }
                    else if (current < 0)
                    {
                        // Downward moves mirror the upward case: 110 moving toward 100 with step 4
                        // gives 106.
                        current = -current;
                        image[(i * w3) + j] -= (byte)((stepSize < current) ? stepSize : current);
                    }
                }
            }
        }
        #endregion
        #region private static readonly
        /// <summary>
        /// A single log4net logger named after this class, shared by all instances and by the
        /// static helpers.
        /// </summary>
        internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// This cache is shared by all instances and threads through a plain Hashtable, and it
        /// never evicts entries.
        /// </summary>
        public static System.Collections.Hashtable NearestNHash = new System.Collections.Hashtable();
    }
}
