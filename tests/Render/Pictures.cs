using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SolneDor.Tests.Render
{
    /// <summary> Pictures and pixel comparisons for the render tests. </summary>
    internal static class Pictures
    {
        public static readonly Color[] QuadrantColors = { Color.Red, Color.Lime, Color.Blue, Color.White };

        /// <summary> A picture in four flat quadrants: red, green (top), blue, white (bottom). </summary>
        public static Bitmap Quadrants(int width, int height)
        {
            Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(b))
            {
                for (int i = 0; i < 4; i++)
                {
                    using (Brush brush = new SolidBrush(QuadrantColors[i]))
                        g.FillRectangle(brush, (i % 2) * width / 2, (i / 2) * height / 2, width / 2, height / 2);
                }
            }
            return b;
        }

        public static byte[] Jpeg(Bitmap b)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary> Whether two colours differ by at most tolerance in every channel. </summary>
        public static bool Near(Color a, Color b, int tolerance)
        {
            return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance;
        }

        /// <summary> Sum of the absolute channel differences of two pictures of one size. </summary>
        public static long Difference(Bitmap a, Bitmap b)
        {
            if (a.Size != b.Size)
                throw new Xunit.Sdk.XunitException("sizes differ: " + a.Size + " " + b.Size);
            long sum = 0;
            for (int y = 0; y < a.Height; y++)
            {
                for (int x = 0; x < a.Width; x++)
                {
                    Color p = a.GetPixel(x, y), q = b.GetPixel(x, y);
                    sum += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
                }
            }
            return sum;
        }
    }
}
