/*
 * Draws a text string onto an image and returns the result. The font is shrunk until the text fits
 * a box whose width and height are each the square root of PercentFill times the image's, and the
 * text is then placed at one of the ContentAlignment positions. When asked, the alpha grows with
 * text length, and a half-alpha shadow is drawn up and to the left before the text itself.
 */
using System;
using System.Drawing;

namespace SolneDor.IVS.Globals {
    public class AV_Overlay {
        
        /// <summary>
        /// Adds a semi-transparent text-overlay to an image with an optional drop shadow.
        /// </summary>        
        public static Bitmap TextOverlay(Image img, string OverlayText, Font OverlayFont, Color OverlayColor, bool AddAlpha, bool AddShadow, ContentAlignment Position, float PercentFill, float xPos, float yPos) {
            
            // Null or empty text, or a PercentFill of zero or less, skips drawing and returns a
            // new Bitmap built from img. Otherwise img itself is cast to Bitmap, drawn on and
            // returned, so the caller's image is changed and the cast throws if img is not a
            // Bitmap.
            if ((OverlayText != null) && (OverlayText.Length > 0) && (PercentFill > 0.0f)) {
                
                int iAlpha;
                float fktSize;
                
                // --------------------------------------------------------------------
                // --- Prepare Graphics
                // --------------------------------------------------------------------
                Bitmap bmp = (Bitmap)img;
                Graphics gfx = Graphics.FromImage(bmp);
                gfx.DrawImage(img, 0, 0);
                                
                System.Drawing.StringFormat sfrmMeasure = StringFormat.GenericTypographic;

                // --------------------------------------------------------------------
                // --- Determine the point-size of the font to draw the string
                // --- so that the string will proportionally cover PercentFill% of the bitmap
                // --------------------------------------------------------------------
                // Determine alpha value
                iAlpha = 255;
                if (AddAlpha) {
                    // Longer text becomes more opaque: 10 characters give 90 + 20 = 110, and 83 or
                    // more characters reach 256 or higher, which is capped at fully opaque 255.
                    iAlpha = 90 + ((OverlayText.Length) * 2);
                    if (iAlpha >= 255) iAlpha = 255;
                }
                // Prepare brush with Overlay color
                SolidBrush brVictim = new SolidBrush(Color.FromArgb(iAlpha, OverlayColor));                                

                // Measure size of string with current font and size
                SizeF sizMeasStr = gfx.MeasureString(OverlayText, OverlayFont, 100000, sfrmMeasure);
                // With a factor of 1 the first trial font has the same size as OverlayFont, and
                // the loop below only ever shrinks it, so a small font is never enlarged to fill
                // the box.
                fktSize = 1.0f;
                
                FontStyle fontStyle = OverlayFont.Style;
                
                Font fntMod = new Font(OverlayFont.FontFamily, (OverlayFont.Size * fktSize), fontStyle);

                int charsFitted, linesFitted;
                // The square root splits the fill fraction evenly over both axes: a PercentFill of
                // 0.25 gives 0.5, so the box is half the width and half the height, a quarter of
                // the area.
                float iSizeBoundPerc = (float)Math.Sqrt((double)PercentFill);
                
                // The same StringFormat is later passed to DrawString, so these flags and the word
                // trimming also govern how the text wraps when it is drawn.
                sfrmMeasure.FormatFlags = StringFormatFlags.NoClip;
                sfrmMeasure.Trimming = StringTrimming.Word;
                // The width limit is the target width, which forces word wrapping there. The
                // height is 1.5 times the image height, so overflowing text shows up as a measured
                // height larger than the limit checked next instead of being cut off.
                SizeF sizBound = new SizeF(new PointF(((float)img.Width * iSizeBoundPerc), ((float)img.Height * 1.5f)));
                
                sizMeasStr = gfx.MeasureString(OverlayText, fntMod, sizBound, sfrmMeasure, out charsFitted, out linesFitted);
                
                // Shrinking starts only when the measured text is taller than the height fraction
                // or wider than the box; text that already fits keeps OverlayFont's size.
                if ((sizMeasStr.Height > ((float)img.Height * iSizeBoundPerc)) || (sizMeasStr.Width > sizBound.Width))
                {
                    do
                    {
                        // The worse of the two overflow ratios decides the new size. For example,
                        // a 40 pt font measuring 300 px high against a 200 px limit, with the
                        // width fitting, gives a ratio of 1.5 and a new size of 40 / 1.5 ≈ 26.7
                        // pt.
                        fktSize = Math.Max(sizMeasStr.Height / ((float)img.Height * iSizeBoundPerc), sizMeasStr.Width / sizBound.Width);
                        fktSize = fntMod.Size / fktSize;

                        // Sizes above 16 pt are rounded down to whole points. If the result is not
                        // below the current size, one point is subtracted so each pass shrinks the
                        // font. The loop stops once the text fits or the size reaches 1 pt or
                        // less.
                        if (fktSize > 16.0f) fktSize = (float)Math.Floor(fktSize);

                        // Now create a new font with the determined size
                        if (fktSize >= fntMod.Size) fktSize = fktSize - 1.0f;
                        fntMod = new Font(OverlayFont.FontFamily, (fktSize), fontStyle);
                        sizMeasStr = gfx.MeasureString(OverlayText, fntMod, sizBound, sfrmMeasure, out charsFitted, out linesFitted);
                        

                    } while
                        (!(fktSize <= 1.0f) && ((sizMeasStr.Height > ((float)img.Height * iSizeBoundPerc)) || (sizMeasStr.Width > sizBound.Width)));
                }


                // --------------------------------------------------------------------
                // --- Position text
                // --------------------------------------------------------------------
                RectangleF rectDraw;
                SolidBrush brShadow;
                RectangleF rectShadow;
                
                // Margins scale with the final font size: left-aligned text starts 0.15 × size
                // from the left edge, and top, bottom and right alignments keep 0.10 × size from
                // their edges.
                switch (Position) {
                    case ContentAlignment.TopLeft:
                        {
                            rectDraw = new RectangleF(((fntMod.Size * 0.15f)), ((fntMod.Size * 0.10f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.TopCenter:
                        {
                            // Centering uses the measured text width. A 640 px image with 200 px
                            // of text gives x = 220, and the rectangle stays sizBound wide so the
                            // text wraps as it was measured.
                            rectDraw = new RectangleF(((float)((((float)bmp.Width) - sizMeasStr.Width) / 2.0f)), fntMod.Size * 0.10f, sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.TopRight:
                        {
                            rectDraw = new RectangleF(((float)(bmp.Width - sizMeasStr.Width) - (fntMod.Size * 0.10f)), fntMod.Size * 0.10f, sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.MiddleLeft:
                        {
                            rectDraw = new RectangleF(((fntMod.Size * 0.15f)), ((float)((((float)bmp.Height) - sizMeasStr.Height) / 2.0f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.MiddleCenter:
                        {
                            // This case ignores the measured size and the margins and draws into a
                            // fixed 300 × 70 rectangle at xPos, yPos, the only place those two
                            // parameters are used.
                            rectDraw = new RectangleF(xPos, yPos, 300, 70);
                            break;
                        }
                        
                    case ContentAlignment.MiddleRight:
                        {
                            rectDraw = new RectangleF(((float)(bmp.Width - sizMeasStr.Width) - (fntMod.Size * 0.10f)), ((float)((((float)bmp.Height) - sizMeasStr.Height) / 2.0f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.BottomLeft:
                        {
                            rectDraw = new RectangleF(((fntMod.Size * 0.15f)), ((float)(bmp.Height - sizMeasStr.Height) - (fntMod.Size * 0.10f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.BottomCenter:
                        {
                            rectDraw = new RectangleF(((float)((((float)bmp.Width) - sizMeasStr.Width) / 2.0f)), ((float)(bmp.Height - sizMeasStr.Height) - (fntMod.Size * 0.10f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    case ContentAlignment.BottomRight:
                        {
                            rectDraw = new RectangleF(((float)(bmp.Width - sizMeasStr.Width) - (fntMod.Size * 0.10f)), ((float)(bmp.Height - sizMeasStr.Height) - (fntMod.Size * 0.10f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                    default:
                        {
                            // Any alignment not listed above centers the text on both axes, using
                            // the measured width and height.
                            rectDraw = new RectangleF(((float)((((float)bmp.Width) - sizMeasStr.Width) / 2.0f)), ((float)((((float)bmp.Height) - sizMeasStr.Height) / 2.0f)), sizBound.Width, (float)((float)img.Height * iSizeBoundPerc));
                            break;
                        }
                }
                // --------------------------------------------------------------------
                // --- Draw
                // --------------------------------------------------------------------
                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The shadow is drawn first so the main text covers it. It uses the same colour at
                // half the alpha (110 becomes 55) and is shifted 0.10 × font size up and left.
                if (AddShadow) {
                    // Draw a shadow for the text
                    brShadow = new SolidBrush(Color.FromArgb((int)((double)iAlpha / 2.0), OverlayColor));                    
                    rectShadow = new RectangleF((float)rectDraw.X - (fntMod.Size * 0.10f), (float) rectDraw.Y -(fntMod.Size * 0.10f), rectDraw.Width, rectDraw.Height);
                    gfx.DrawString(OverlayText, fntMod, brShadow, rectShadow, sfrmMeasure);                    
                }
                gfx.DrawString(OverlayText, fntMod, brVictim, rectDraw, sfrmMeasure);

                // fntMod at this point is the last font created by the sizing loop, so only that
                // font is disposed here.
                gfx.Dispose();
                brVictim.Dispose();
                fntMod.Dispose();
                
                return bmp;
                
            } else {
                return new Bitmap(img);
            }
        }

    }
}
