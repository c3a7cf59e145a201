using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// A glossy button with rounded corners (each corner its own radius), drawn from a base colour,
    /// a button colour, a glow colour shown while the mouse is over it and a highlight colour for
    /// the upper half. It shows an image of ImageSize at ImageAlign and, if set, ButtonText.
    /// </summary>
    [ToolboxItem(false)]
    public class VistaButton : Control
    {
        private Color _baseColor = Color.Black;
        private Color _buttonColor = Color.Black;
        private Color _glowColor = Color.FromArgb(141, 189, 255);
        private Color _highlightColor = Color.White;
        private Image _image;
        private Size _imageSize = new Size(24, 24);
        private ContentAlignment _imageAlign = ContentAlignment.MiddleLeft;
        private string _buttonText;
        private int _radiusUpperLeft = 8, _radiusUpperRight = 8, _radiusLowerLeft = 8, _radiusLowerRight = 8;
        private bool _innerStroke = true;
        private bool _outerStroke = true;
        private bool _hovered;
        private bool _pressed;

        public VistaButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            Size = new Size(100, 32);
        }

        public Color BaseColor
        {
            get { return _baseColor; }
            set { _baseColor = value; Invalidate(); }
        }

        public Color ButtonColor
        {
            get { return _buttonColor; }
            set { _buttonColor = value; Invalidate(); }
        }

        public Color GlowColor
        {
            get { return _glowColor; }
            set { _glowColor = value; Invalidate(); }
        }

        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; Invalidate(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        public Size ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; Invalidate(); }
        }

        public ContentAlignment ImageAlign
        {
            get { return _imageAlign; }
            set { _imageAlign = value; Invalidate(); }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value; Invalidate(); }
        }

        /// <summary> Sets all four corner radii. </summary>
        public int CornerRadius
        {
            get { return _radiusUpperLeft; }
            set
            {
                _radiusUpperLeft = _radiusUpperRight = _radiusLowerLeft = _radiusLowerRight = value;
                Invalidate();
            }
        }

        public int CornerRadiusUpperLeft
        {
            get { return _radiusUpperLeft; }
            set { _radiusUpperLeft = value; Invalidate(); }
        }

        public int CornerRadiusUpperRight
        {
            get { return _radiusUpperRight; }
            set { _radiusUpperRight = value; Invalidate(); }
        }

        public int CornerRadiusLowerLeft
        {
            get { return _radiusLowerLeft; }
            set { _radiusLowerLeft = value; Invalidate(); }
        }

        public int CornerRadiusLowerRight
        {
            get { return _radiusLowerRight; }
            set { _radiusLowerRight = value; Invalidate(); }
        }

        public bool InnerStroke
        {
            get { return _innerStroke; }
            set { _innerStroke = value; Invalidate(); }
        }

        public bool OuterStroke
        {
            get { return _outerStroke; }
            set { _outerStroke = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hovered = false;
            _pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary> The outline with each corner rounded by its own radius (0 gives a square corner). </summary>
        private GraphicsPath roundedPath(Rectangle r)
        {
            GraphicsPath path = new GraphicsPath();
            int ul = Math.Min(_radiusUpperLeft, Math.Min(r.Width, r.Height) / 2);
            int ur = Math.Min(_radiusUpperRight, Math.Min(r.Width, r.Height) / 2);
            int lr = Math.Min(_radiusLowerRight, Math.Min(r.Width, r.Height) / 2);
            int ll = Math.Min(_radiusLowerLeft, Math.Min(r.Width, r.Height) / 2);
            if (ul > 0) path.AddArc(r.Left, r.Top, ul * 2, ul * 2, 180, 90); else path.AddLine(r.Left, r.Top, r.Left, r.Top);
            if (ur > 0) path.AddArc(r.Right - ur * 2, r.Top, ur * 2, ur * 2, 270, 90); else path.AddLine(r.Right, r.Top, r.Right, r.Top);
            if (lr > 0) path.AddArc(r.Right - lr * 2, r.Bottom - lr * 2, lr * 2, lr * 2, 0, 90); else path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
            if (ll > 0) path.AddArc(r.Left, r.Bottom - ll * 2, ll * 2, ll * 2, 90, 90); else path.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
            path.CloseFigure();
            return path;
        }

        private Rectangle alignedImageBounds(Rectangle r)
        {
            Size s = _imageSize.IsEmpty && _image != null ? _image.Size : _imageSize;
            int x, y;
            switch (_imageAlign)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.MiddleLeft: case ContentAlignment.BottomLeft:
                    x = r.Left + 2; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    x = r.Right - s.Width - 2; break;
                default:
                    x = r.Left + (r.Width - s.Width) / 2; break;
            }
            switch (_imageAlign)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight:
                    y = r.Top + 2; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    y = r.Bottom - s.Height - 2; break;
                default:
                    y = r.Top + (r.Height - s.Height) / 2; break;
            }
            return new Rectangle(x, y, s.Width, s.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            if (r.Width <= 0 || r.Height <= 0)
                return;

            using (GraphicsPath path = roundedPath(r))
            {
                Color fill = Enabled ? (_pressed ? _baseColor : _buttonColor) : Color.FromArgb(128, _buttonColor);
                using (Brush b = new SolidBrush(fill))
                    g.FillPath(b, path);
                if (_hovered && Enabled)
                {
                    using (Brush glow = new SolidBrush(Color.FromArgb(96, _glowColor)))
                        g.FillPath(glow, path);
                }
                // The highlight gloss covers the upper half.
                Rectangle upper = new Rectangle(r.Left, r.Top, r.Width, r.Height / 2);
                if (upper.Height > 0)
                {
                    using (LinearGradientBrush gloss = new LinearGradientBrush(upper, Color.FromArgb(150, _highlightColor), Color.FromArgb(30, _highlightColor), LinearGradientMode.Vertical))
                    {
                        Region old = g.Clip;
                        g.SetClip(path, CombineMode.Intersect);
                        g.FillRectangle(gloss, upper);
                        g.Clip = old;
                    }
                }
                if (_innerStroke)
                {
                    Rectangle inner = Rectangle.Inflate(r, -1, -1);
                    if (inner.Width > 0 && inner.Height > 0)
                    {
                        using (GraphicsPath innerPath = roundedPath(inner))
                        using (Pen p = new Pen(Color.FromArgb(128, _highlightColor)))
                            g.DrawPath(p, innerPath);
                    }
                }
                if (_outerStroke)
                {
                    using (Pen p = new Pen(_baseColor))
                        g.DrawPath(p, path);
                }
            }

            if (_image != null)
            {
                Rectangle ir = alignedImageBounds(r);
                if (Enabled)
                    g.DrawImage(_image, ir);
                else
                    ControlPaint.DrawImageDisabled(g, _image, ir.X, ir.Y, Color.Transparent);
            }
            if (!string.IsNullOrEmpty(_buttonText))
            {
                TextRenderer.DrawText(g, _buttonText, Font, r, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    /// <summary>
    /// A VistaButton with two states: State 0 and State 1 each have their own base, button, glow
    /// and highlight colours and their own image (Image0, Image1), and setting State shows that set.
    /// A toggle button shows its on state with State 1.
    /// </summary>
    [ToolboxItem(false)]
    public class VistaButton2 : VistaButton
    {
        private int _state;
        private Color[] _baseColors = { Color.Black, Color.Black };
        private Color[] _buttonColors = { Color.Black, Color.Black };
        private Color[] _glowColors = { Color.FromArgb(141, 189, 255), Color.FromArgb(141, 189, 255) };
        private Color[] _highlightColors = { Color.White, Color.White };
        private Image[] _images = new Image[2];

        public int State
        {
            get { return _state; }
            set
            {
                _state = value == 1 ? 1 : 0;
                apply();
            }
        }

        public Color BaseColor0 { get { return _baseColors[0]; } set { _baseColors[0] = value; apply(); } }
        public Color BaseColor1 { get { return _baseColors[1]; } set { _baseColors[1] = value; apply(); } }
        public Color ButtonColor0 { get { return _buttonColors[0]; } set { _buttonColors[0] = value; apply(); } }
        public Color ButtonColor1 { get { return _buttonColors[1]; } set { _buttonColors[1] = value; apply(); } }
        public Color GlowColor0 { get { return _glowColors[0]; } set { _glowColors[0] = value; apply(); } }
        public Color GlowColor1 { get { return _glowColors[1]; } set { _glowColors[1] = value; apply(); } }
        public Color HighlightColor0 { get { return _highlightColors[0]; } set { _highlightColors[0] = value; apply(); } }
        public Color HighlightColor1 { get { return _highlightColors[1]; } set { _highlightColors[1] = value; apply(); } }
        public Image Image0 { get { return _images[0]; } set { _images[0] = value; apply(); } }
        public Image Image1 { get { return _images[1]; } set { _images[1] = value; apply(); } }

        /// <summary> Shows the colours and, where one is set, the image of the current state. </summary>
        private void apply()
        {
            BaseColor = _baseColors[_state];
            ButtonColor = _buttonColors[_state];
            GlowColor = _glowColors[_state];
            HighlightColor = _highlightColors[_state];
            if (_images[_state] != null)
                Image = _images[_state];
        }
    }
}
