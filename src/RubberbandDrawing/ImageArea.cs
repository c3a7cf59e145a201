/*
 * Holds shape selections whose points are fractions of the image size, and draws them with GDI in
 * XOR mode, so drawing the same selection a second time erases it. SelectionData carries one
 * shape's kind, points, color, name and hide flag, and SelectionCollection keeps these in a
 * CollectionBase list. RubberbandDrawing.DrawXORSelection multiplies each point by the image width
 * and height, then picks Rectangle, Ellipse or Polyline from the shape kind. The pen style set
 * through PenStyle applies to every later draw call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using log4net;

namespace RubberbandDrawing
{
    //Selection Datan sammeln

    public class SelectionData

    {
        public SelectionDrawMode SelectionType;
        public PointF[] SelectionPoints;
        public bool Hide;
        /// <summary>
        /// Clones the point array so the copy's points can be changed without touching the
        /// original; throws NullReferenceException if SelectionPoints is null.
        /// </summary>
        public SelectionData Copy()
        {
            SelectionData MyRC = new SelectionData();

            MyRC.SelectionColor = this.SelectionColor ;
            MyRC.SelectionName = SelectionName ;
            MyRC.SelectionPoints = (PointF[])this.SelectionPoints.Clone();
            MyRC.SelectionType = this.SelectionType;
            MyRC.Hide = this.Hide;
      
            return MyRC;
        }

            public string SelectionName = "";

            public System.Drawing.Color SelectionColor = System.Drawing.Color.Red;
        
   }
    
    public class SelectionCollection : CollectionBase
    {
        public void Add(SelectionData Mydata)
        {
            List.Add(Mydata);
        }

        public void Remove(SelectionData Mydata)
        {
            List.Remove(Mydata);
        }

        public void Clear()
        {
            List.Clear();
        }


        /// <summary>
        /// The getter returns null for an index outside 0..Count-1 rather than throwing. The setter
        /// does no range check, so a bad index raises the list's ArgumentOutOfRangeException. Both
        /// accessors lock on the collection instance.
        /// </summary>
        public SelectionData this[int index]
        {
            get
            {
                SelectionData RC = null;
                lock (this)
                {
                    if (index > -1 && index < this.List.Count)
                    {
                        RC = ((SelectionData)List[index]);
                    }
                }
                return RC;
            }
            set
            {
                lock (this)
                {
                    List[index] = value;
                }
            }
        }
    }

    public class RubberbandDrawing
    {
        private PenStyles penStyle;

        [DllImport("gdi32.dll", EntryPoint = "SetROP2")]
        private static extern int SetROP2(IntPtr hdc, int enDrawMode);

        [DllImport("gdi32.dll", EntryPoint = "CreatePen")]
        private static extern IntPtr CreatePen(PenStyles enPenStyle, int nWidth, uint crColor);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "Rectangle")]
        private static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);

        [DllImport("gdi32.dll", EntryPoint = "Ellipse")]
        private static extern void Ellipse(IntPtr hdc, int X1, int Y1, int X2, int Y2);

        [DllImport("gdi32.dll", EntryPoint = "Polyline")]
        private static extern void Polyline(IntPtr hdc, [In] Point[] lppt, int cPoints);

        [DllImport("gdi32.dll", EntryPoint = "GetStockObject")]
        private static extern IntPtr GetStockObject(int brStyle);

        /// <summary>
        /// One logger is shared by all instances and is used to report selections with too few
        /// points.
        /// </summary>
        internal static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Index of the Win32 stock null brush; selecting it makes Rectangle and Ellipse draw
        /// outlines only, with no fill.
        /// </summary>
        private int NULL_BRUSH = 5;

        /// <summary>
        /// Half-size of Circle and Cross marks as a fraction of the image. On a 640x480 image it
        /// gives 16 px horizontally and 12 px vertically, so a circle drawn on a non-square image
        /// comes out as an ellipse.
        /// </summary>
        private float CircleRadius = 0.025f;

        public RubberbandDrawing()
        {
            penStyle = PenStyles.PS_SOLID;

        }

        public PenStyles PenStyle
        {
            get
            {
                return penStyle;
            }
            set
            {
                penStyle = value;
            }
        }
       
        /// <summary>
        /// Takes the raw HDC from grp, so grp itself must not draw until ReleaseHdc at the end.
        /// Builds a 2-px pen in the selection color, sets XOR mode and a null brush, then draws the
        /// shape. Points are converted to pixels by multiplying by Imagewidth and Imageheight and
        /// truncating to int. A selection with too few points is logged and nothing is drawn, but
        /// the GDI cleanup still runs.
        /// </summary>
        public void DrawXORSelection(Graphics grp, SelectionData MySelection,int Imagewidth,int Imageheight)
        {
            IntPtr hDC = grp.GetHdc();
            // ToWin32 yields the COLORREF layout that CreatePen expects; the pen is owned here and
            // deleted at the end.
            IntPtr hPen = CreatePen(penStyle, 2, (uint)ColorTranslator.ToWin32(MySelection.SelectionColor));
            // XOR makes the visible color pen XOR background rather than the selection color
            // itself. Repeating the same call restores the original pixels, which is how the
            // rubberband is removed.
            SetROP2(hDC, (int)DrawingMode.R2_XORPEN);
            IntPtr hOldPen = SelectObject(hDC, hPen);
            IntPtr hOldBrush = SelectObject(hDC, GetStockObject(NULL_BRUSH));

            // Points 0 and 1 are opposite corners of the bounding box: (0.1,0.2) and (0.5,0.6) on
            // 640x480 give Ellipse(64,96,320,288).
            if (MySelection.SelectionType == SelectionDrawMode.Ellipse)
            {
                 if (MySelection.SelectionPoints.Length < 2)
                        log.Error("not enough Points supplied for Ellipse Drawing, please check Code");
                        else
                        Ellipse(hDC, (int)(MySelection.SelectionPoints[0].X * Imagewidth), (int)(MySelection.SelectionPoints[0].Y * Imageheight), (int)(MySelection.SelectionPoints[1].X * Imagewidth), (int)(MySelection.SelectionPoints[1].Y * Imageheight));
                   
            }
            else if(MySelection.SelectionType == SelectionDrawMode.Line || MySelection.SelectionType == SelectionDrawMode.Polygon)
            {
                    if (MySelection.SelectionPoints.Length < 2)
                        log.Error("not enough Points supplied for PolyLine Drawing, please check Code");
                    else
                    {
                        // Line and Polygon are drawn the same way, as an open polyline through the
                        // points in order.
                        Point[] ptPoints = new Point[MySelection.SelectionPoints.Length];

                        // maskierung AOI  Polygon wieder schließen
                        if (MySelection.SelectionName.Contains("AOI"))
                        {
                             // For names containing "AOI" the array gets one extra slot holding
                             // the first point again, so Polyline closes the outline. Three points
                             // become four, ending where they started.
                             ptPoints = new Point[MySelection.SelectionPoints.Length+1];
                            ptPoints[MySelection.SelectionPoints.Length]   = new Point((int)(MySelection.SelectionPoints[0].X * Imagewidth), (int)(MySelection.SelectionPoints[0].Y * Imageheight));
                        }
                        for (int p = 0; p < MySelection.SelectionPoints.Length; p++)
                            ptPoints[p] = new Point((int)(MySelection.SelectionPoints[p].X * Imagewidth), (int)(MySelection.SelectionPoints[p].Y * Imageheight));

                        Polyline(hDC, ptPoints, ptPoints.Length);
                    }              
            
            }
            else if (MySelection.SelectionType == SelectionDrawMode.Circle)
            {
                // A circle needs only its center; the bounding box is the center ±CircleRadius in
                // each direction.
                if (MySelection.SelectionPoints.Length < 1)
                    log.Error("not enough Points supplied for Circle Drawing, please check Code");
                else
                    Ellipse(hDC, (int)((MySelection.SelectionPoints[0].X - CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y - CircleRadius) * Imageheight), (int)((MySelection.SelectionPoints[0].X + CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y + CircleRadius) * Imageheight));

            }
            else if (MySelection.SelectionType == SelectionDrawMode.Cross)
            {
                if (MySelection.SelectionPoints.Length < 1)
                    log.Error("not enough Points supplied for Cross Drawing, please check Code");
                else
                {
                    // The cross is an X made of two diagonal strokes through point 0. The same
                    // two-element array is refilled for the second stroke, after the first
                    // Polyline has already been drawn.
                    Point[] ptCross = new Point[2];

                    ptCross[0] = new Point((int)((MySelection.SelectionPoints[0].X - CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y - CircleRadius) * Imageheight));
                    ptCross[1] = new Point((int)((MySelection.SelectionPoints[0].X + CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y + CircleRadius) * Imageheight));
                    Polyline(hDC, ptCross, ptCross.Length);
                    ptCross[0] = new Point((int)((MySelection.SelectionPoints[0].X - CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y + CircleRadius) * Imageheight));
                    ptCross[1] = new Point((int)((MySelection.SelectionPoints[0].X + CircleRadius) * Imagewidth), (int)((MySelection.SelectionPoints[0].Y - CircleRadius) * Imageheight));
                    Polyline(hDC, ptCross, ptCross.Length);
                }

            }
            else
            {
                // Rectangle and any other kind fall through to here, using points 0 and 1 as
                // opposite corners.
                if (MySelection.SelectionPoints.Length < 2)
                    log.Error("not enough Points supplied for Rectangle Drawing, please check Code");
                else
                    Rectangle(hDC, (int)(MySelection.SelectionPoints[0].X * Imagewidth), (int)(MySelection.SelectionPoints[0].Y * Imageheight), (int)(MySelection.SelectionPoints[1].X * Imagewidth), (int)(MySelection.SelectionPoints[1].Y * Imageheight));
            }

            // The previous brush and pen are restored before DeleteObject, so the pen is no longer
            // selected into the DC when it is deleted.
            SelectObject(hDC, hOldBrush);
            SelectObject(hDC, hOldPen);
            DeleteObject(hPen);
            grp.ReleaseHdc(hDC);
           
        }
       

        /// <summary>
        /// Packs components in COLORREF order, with red in the low byte: RGB(255,0,0) gives
        /// 0x0000FF and RGB(0,0,255) gives 0xFF0000.
        /// </summary>
        private static int RGB(
            int R,   // red component
            int G,   // green component
            int B    // blue component
            )
        {
            return (R | (G << 8) | (B << 16));
        }

    }

    /// <summary>
    /// Values are the Win32 ROP2 codes passed unchanged to SetROP2; DrawXORSelection uses only
    /// R2_XORPEN.
    /// </summary>
    public enum DrawingMode
    {
        R2_BLACK = 1,
        R2_COPYPEN = 13,
        R2_MASKNOTPEN = 3,
        R2_MASKPEN = 9,
        R2_MASKPENNOT = 5,
        R2_MERGENOTPEN = 12,
        R2_MERGEPEN = 15,
        R2_MERGEPENNOT = 14,
        R2_NOP = 11,
        R2_NOT = 6,
        R2_NOTCOPYPEN = 4,
        R2_NOTMASKPEN = 8,
        R2_NOTMERGEPEN = 2,
        R2_NOTXORPEN = 10,
        R2_WHITE = 16,
        R2_XORPEN = 7
    }

    /// <summary>
    /// Values are the Win32 pen style codes passed unchanged to CreatePen.
    /// </summary>
    public enum PenStyles
    {
        PS_SOLID = 0,
        PS_DASH = 1, //               /* -------  */
        PS_DOT = 2, //               /* .......  */
        PS_DASHDOT = 3, //               /* _._._._  */
        PS_DASHDOTDOT = 4, //               /* _.._.._  */
    }
    /// <summary>
    /// DrawXORSelection needs two points for Rectangle and Ellipse, two or more for Line and
    /// Polygon, and one for Circle and Cross.
    /// </summary>
    public enum SelectionDrawMode
    {
        Rectangle = 0,
        Ellipse = 1, 
        Line = 2, // line
        Polygon = 3, // Line
        Circle = 4,
        Cross = 5
    }
}
