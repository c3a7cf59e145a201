using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using GarneRia;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Conversions between raw 24 bit RGB buffers (width*height*3 bytes, no row padding) and
    /// images, and the drawing of analytics targets onto an image.
    /// </summary>
    public static class ImageHelperClass
    {
        /// <summary>
        /// Builds a 24 bit image from a raw buffer. With flip the buffer holds the rows bottom-up.
        /// </summary>
        public static Image ArrayToImage(byte[] data, bool flip, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                int row = width * 3;
                for (int y = 0; y < height; y++)
                {
                    int source = (flip ? height - 1 - y : y) * row;
                    Marshal.Copy(data, source, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return bmp;
        }

        /// <summary>
        /// ArrayToImage of a buffer whose rows are top-down.
        /// </summary>
        public static Bitmap ArrayToImage(ref byte[] data, int width, int height)
        {
            return (Bitmap)ArrayToImage(data, false, width, height);
        }

        public static byte[] ImageToArray(Image image)
        {
            return ImageToArray(image, false);
        }

        /// <summary>
        /// The raw 24 bit buffer of an image. With flip the rows are written bottom-up.
        /// </summary>
        public static byte[] ImageToArray(Image image, bool flip)
        {
            Bitmap bmp = image as Bitmap;
            bool own = bmp == null || bmp.PixelFormat != PixelFormat.Format24bppRgb;
            if (own)
            {
                bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
            }
            int width = bmp.Width, height = bmp.Height, row = width * 3;
            byte[] data = new byte[row * height];
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    int target = (flip ? height - 1 - y : y) * row;
                    Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), data, target, row);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
                if (own)
                {
                    bmp.Dispose();
                }
            }
            return data;
        }

        /// <summary>
        /// The raw 24 bit buffer of a bitmap, rows top-down, written into data; data is replaced by
        /// a new array when its length does not fit the bitmap.
        /// </summary>
        public static void ImageToArrayRef(ref Bitmap image, ref byte[] data)
        {
            int row = image.Width * 3;
            if (data == null || data.Length != row * image.Height)
            {
                data = new byte[row * image.Height];
            }
            BitmapData bd = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < image.Height; y++)
                {
                    Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), data, y * row, row);
                }
            }
            finally
            {
                image.UnlockBits(bd);
            }
        }

        /// <summary>
        /// Draws the bounding box of every target.
        /// </summary>
        public static Image AddEyeCandy(Image image, OV_TargetWithColor[] targets)
        {
            return AddEyeCandy(image, targets, false, true, null, true, false, false, null);
        }

        /// <summary>
        /// Draws the targets onto the image: tracked targets (colour index 0) with showObjects,
        /// rule alert targets (colour index 1) with showRules, their classification with
        /// showClassification, a foot point mark with showSymbolic, and the rule counts found in
        /// rest (records of kind 4: rule id, count) with showCounts, named through ruleNames (rule
        /// id to name). Target coordinates are fractions of the image size.
        /// </summary>
        public static Image AddEyeCandy(Image image, OV_TargetWithColor[] targets, bool showClassification, bool showRules,
            List<byte[]> rest, bool showObjects, bool showCounts, bool showSymbolic, Hashtable ruleNames)
        {
            int w = image.Width, h = image.Height;
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, h / 40)))
            {
                foreach (OV_TargetWithColor t in targets ?? new OV_TargetWithColor[0])
                {
                    bool alert = t.colorIndex != 0;
                    if (alert ? !showRules : !showObjects)
                    {
                        continue;
                    }
                    Color color = alert ? Color.Red : Color.Lime;
                    RectangleF box = new RectangleF(t.target.boundingBox.x * w, t.target.boundingBox.y * h,
                        t.target.boundingBox.width * w, t.target.boundingBox.height * h);
                    using (Pen pen = new Pen(color, 2))
                    {
                        g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                        if (showSymbolic && t.target.footPrint.x >= 0)
                        {
                            float x = t.target.footPrint.x * w, y = t.target.footPrint.y * h;
                            g.DrawLine(pen, x - 4, y, x + 4, y);
                            g.DrawLine(pen, x, y - 4, x, y + 4);
                        }
                    }
                    if (showClassification)
                    {
                        using (Brush brush = new SolidBrush(color))
                        {
                            g.DrawString(classificationName(t.target.classificationType), font, brush, box.X, Math.Max(0, box.Y - font.Height));
                        }
                    }
                }
                if (showCounts && rest != null)
                {
                    float y = 2;
                    foreach (byte[] record in rest)
                    {
                        if (record.Length < 28 || BitConverter.ToInt32(record, 8) != 4)
                        {
                            continue;
                        }
                        long ruleID = BitConverter.ToInt64(record, 12);
                        long count = BitConverter.ToInt64(record, 20);
                        object name = ruleNames != null ? ruleNames[ruleID] : null;
                        g.DrawString((name ?? ruleID) + ": " + count, font, Brushes.Yellow, 2, y);
                        y += font.Height;
                    }
                }
            }
            return image;
        }

        private static string classificationName(OV_TARGET_CLASSIFICATION c)
        {
            switch (c)
            {
                case OV_TARGET_CLASSIFICATION.TARGET_CLASSIFICATION_HUMAN:
                    return "Human";
                case OV_TARGET_CLASSIFICATION.TARGET_CLASSIFICATION_VEHICLE:
                    return "Vehicle";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// A 24 bit copy of the bitmap scaled to width x height; without interpolate every target
        /// pixel takes the nearest source pixel (e.g. rows doubled when the height doubles).
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap image, int width, int height, bool interpolate)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = interpolate ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(image, 0, 0, width, height);
            }
            return bmp;
        }

        /// <summary>
        /// A copy of the image scaled to width x height.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(image, 0, 0, width, height);
            }
            return bmp;
        }
    }
}
