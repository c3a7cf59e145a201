/*
 * Shows one horizontal slice of a vertically stacked strip bitmap to match the button's state, and
 * while the left button is held on an opaque pixel it raises ButtonScroll with a value taken from
 * where the cursor sits. The mouse handlers recompute the cursor position and pick a state. The
 * state setters swap the visible slice and start or stop the auto-repeat timer, whose ticks call
 * performScroll. performScroll reads the cursor again and maps its percentage along one axis
 * through a power curve. Init should run after AllBitmaps and BitmapCount are set, so white
 * becomes transparent and the first slice is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.PTZ
{
    /// <summary>
    /// Holds a pan and a tilt scroll value together, set once through the constructor.
    /// </summary>
    public class PanTiltScrollEventArgs : EventArgs
    {
        public double PanScrollValue;
        public double TiltScrollValue;

        public PanTiltScrollEventArgs(double panScrollValue, double tiltScrollValue)
        {
            PanScrollValue = panScrollValue;
            TiltScrollValue = tiltScrollValue;
        }
    }

    /// <summary>
    /// Holds a single scroll value, set once through the constructor.
    /// </summary>
    public class ZoomScrollEventArgs : EventArgs
    {
        public double ScrollValue;

        public ZoomScrollEventArgs(double scrollValue)
        {
            ScrollValue = scrollValue;
        }
    }

    public partial class BitmapButton : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.PictureBox pBBitmapButton;

        private System.ComponentModel.Container components;

        private System.Timers.Timer timer1;

        /// <summary>
        /// The numeric values double as slice indexes counted from the top of the strip: Normal 0,
        /// Clicked 1, HighLighted 2, Disabled 3. Invalid is only the starting value, so the first
        /// setter call never matches the current state and returns early.
        /// </summary>
        private enum State { Invalid = -1, Normal = 0, Clicked = 1, HighLighted = 2, Disabled = 3 };

        /// <summary>
        /// Auto-repeat goes Stopped, then FirstTick after a press, then NextTick after the first
        /// timer tick, and back to Stopped on any state change other than Clicked.
        /// </summary>
        private enum AutoRepeat { Stopped = 0, FirstTick = 1, NextTick = 2 };

        private State state = State.Invalid;

        private ButtonMousePosition mousePosition;

        /// <summary>
        /// Holds BitmapCount slices of equal height stacked vertically; the default 4x16 strip
        /// gives four 4x4 slices.
        /// </summary>
        private System.Drawing.Bitmap allBitmaps = new Bitmap(4, 16);
        private int bitmapCount = 4;

        /// <summary>
        /// Starts as Stopped. The designer enables timer1 at construction, so its first tick hits
        /// the default branch in timer1_Elapsed and switches the timer off.
        /// </summary>
        private AutoRepeat autoRepeat;
        /// <summary>
        /// With these defaults evaluateScrollValue returns values from 0.1 to 10.0 along a square
        /// curve.
        /// </summary>
        private double minScrollValue = 0.1;
        private double maxScrollValue = 10.0;
        private double functionExponent = 2.0;
        private bool autoRepeatMode = true;
        /// <summary>
        /// Timer intervals in milliseconds: the delay before the second scroll, then the spacing of
        /// every later scroll.
        /// </summary>
        private int firstTickFrequency = 500;
        private int nextTickFrequency = 250;

        /// <summary>
        /// Filled by calculateMousePosition: the cursor in picture-box pixels, in percent of the
        /// box size, and in pixels of the displayed slice, plus whether it rests on an opaque pixel
        /// inside the image.
        /// </summary>
        private struct ButtonMousePosition
        {
            public Point ClientMousePosition;
            public PointF PercentMousePosition;
            public Point ImageMousePosition;

            public bool ActiveAreaSelected;
        };

        /// <summary>
        /// Subscriptions are changed under a lock on the control; raising the event reads the field
        /// directly.
        /// </summary>
        private ButtonScrollEventHandler ButtonScrollDelegates;
        public event ButtonScrollEventHandler ButtonScroll
        {
            add
            {
                lock (this)
                    ButtonScrollDelegates += value;
            }
            remove
            {
                lock (this)
                    ButtonScrollDelegates -= value;
            }
        }

        /// <summary>
        /// Backing field for ButtonScrollEnd, which is raised on every left-button release while
        /// the control is enabled.
        /// </summary>
        private EventHandler EventHandlerDelegates;
        public event EventHandler ButtonScrollEnd
        {
            add
            {
                lock (this)
                    EventHandlerDelegates += value;
            }
            remove
            {
                lock (this)
                    EventHandlerDelegates -= value;
            }
        }

        public delegate void ButtonScrollEventHandler(object sender, ButtonScrollEventArgs e);

        #region Properties

        /// <summary> 
        /// Returns the bitmap.
        /// </summary>        
        public Bitmap AllBitmaps
        {
            // Reading this property returns the strip itself, not a copy of it.
            get { return this.allBitmaps; }
            // A new strip is not shown until the next state change, and it gets no transparency
            // unless Init runs afterwards.
            set { this.allBitmaps = value; }
        }

        /// <summary> 
        /// Returns the number of bitmaps.
        /// </summary>        
        public int BitmapCount
        {
            get { return this.bitmapCount; }
            // Divides the strip height in showBitmap; zero or less makes showBitmap leave the
            // picture unchanged.
            set { this.bitmapCount = value; }
        }

        /// <summary> 
        /// Returns the minimum scroll value.
        /// </summary>        
        public double MinScrollValue
        {
            get { return this.minScrollValue; }
            set { this.minScrollValue = value; }
        }

        /// <summary> 
        /// Returns the maximum scroll value.
        /// </summary>        
        public double MaxScrollValue
        {
            get { return this.maxScrollValue; }
            set { this.maxScrollValue = value; }
        }

        /// <summary> 
        /// Returns the scroll function exponent.
        /// </summary>        
        public double FunctionExponent
        {
            get { return this.functionExponent; }
            set { this.functionExponent = value; }
        }

        /// <summary> 
        /// Returns the orientation of the button scroll action behavior.
        /// </summary>        
        private Orientation buttonOrientation;
        public Orientation ButtonOrientation
        {
            get { return this.buttonOrientation; }
            // Horizontal takes the cursor's X percentage for scrolling; any other value takes Y.
            set { this.buttonOrientation = value; }
        }

        /// <summary> 
        /// Returns the right to left property of the button scroll action behavior.
        /// </summary>        
        private RightToLeft buttonRightToLeft;
        public RightToLeft ButtonRightToLeft
        {
            get { return this.buttonRightToLeft; }
            // Any value other than No measures from the right or bottom edge instead.
            set { this.buttonRightToLeft = value; }
        }

        /// <summary> 
        /// Returns the AutoRepeatMode property.
        /// </summary>        
        public bool AutoRepeatMode
        {
            // When false, a press produces exactly one scroll and no timer ticks.
            get { return this.autoRepeatMode; }
            set { this.autoRepeatMode = value; }
        }

        /// <summary> 
        /// Returns the FirstTickFrequency property.
        /// </summary>        
        public int FirstTickFrequency
        {
            get { return this.firstTickFrequency; }
            set { this.firstTickFrequency = value; }
        }

        /// <summary> 
        /// Returns the NextTickFrequency property.
        /// </summary>        
        public int NextTickFrequency
        {
            get { return this.nextTickFrequency; }
            set { this.nextTickFrequency = value; }
        }

        #endregion

        public BitmapButton()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Makes white pixels of the strip transparent before the first slice is cut from it. Mouse
        /// hit-testing reads the alpha of the shown slice, so the white areas become unclickable.
        /// Always returns Error.OK.
        /// </summary>
        public Error Init()
        {
            this.allBitmaps.MakeTransparent(Color.White);

            setNormalState();

            return Error.OK;
        }

        /// <summary>
        /// The designer sets SynchronizingObject to this control, so ticks run on the UI thread and
        /// can touch the picture box. The first tick after a press switches to the shorter
        /// interval, and every later tick just scrolls.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            switch (this.autoRepeat)
            {
                case AutoRepeat.FirstTick:
                    this.timer1.Interval = NextTickFrequency;
                    this.autoRepeat = AutoRepeat.NextTick;
                    performScroll();
                    break;
                case AutoRepeat.NextTick:
                    performScroll();
                    break;
                default:
                    stopAutoRepeat();
                    break;
            }
        }

        /// <summary>
        /// Tests the user control's Enabled, not the picture box's, to choose between the disabled
        /// and normal slices.
        /// </summary>
        private void pBBitmapButton_EnabledChanged(object sender, System.EventArgs e)
        {
            if (!this.Enabled)
            {
                this.setDisabledState();
            }
            else
            {
                this.setNormalState();
            }
        }

        /// <summary>
        /// Only a left press on an opaque pixel inside the image enters Clicked, which shows the
        /// pressed slice and fires the first scroll.
        /// </summary>
        private void pBBitmapButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (!this.Enabled)
                    {
                        break;
                    }

                    // Must run before the check below, because ActiveAreaSelected otherwise keeps
                    // the result of an earlier event.
                    calculateMousePosition();

                    if (!this.mousePosition.ActiveAreaSelected)
                    {
                        break;
                    }

                    this.setClickedState();

                    break;
            }
        }

        /// <summary>
        /// Chooses highlight or normal from where the button is released. ButtonScrollEnd fires
        /// even when the press never started a scroll.
        /// </summary>
        private void pBBitmapButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (!this.Enabled)
                    {
                        break;
                    }

                    calculateMousePosition();

                    if (this.mousePosition.ActiveAreaSelected)
                    {
                        this.setHighLightedState();
                    }
                    else
                    {
                        this.setNormalState();
                    }

                    if (EventHandlerDelegates != null)
                    {
                        EventHandlerDelegates(this, EventArgs.Empty);
                    }
                    break;
            }
        }

        /// <summary>
        /// Highlights only when the cursor enters over an opaque image pixel.
        /// </summary>
        private void pBBitmapButton_MouseEnter(object sender, System.EventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            calculateMousePosition();

            if (this.mousePosition.ActiveAreaSelected)
            {
                this.setHighLightedState();
            }
        }

        /// <summary>
        /// Going to Normal also stops any running auto-repeat.
        /// </summary>
        private void pBBitmapButton_MouseLeave(object sender, System.EventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            this.setNormalState();
        }

        /// <summary>
        /// Keeps the state while Clicked, so dragging off the active area does not stop scrolling.
        /// Each tick then reads the new cursor position.
        /// </summary>
        private void pBBitmapButton_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            if (this.state == State.Clicked)
            {
                return;
            }

            calculateMousePosition();

            if (this.mousePosition.ActiveAreaSelected)
            {
                this.setHighLightedState();
            }
            else
            {
                this.setNormalState();
            }
        }

        /// <summary>
        /// Each setter returns early when the state is unchanged, so repeated mouse moves neither
        /// reset the timer nor rebuild the image.
        /// </summary>
        private void setNormalState()
        {
            if (this.state == State.Normal)
            {
                return;
            }

            this.state = State.Normal;

            stopAutoRepeat();

            showBitmap(State.Normal);
        }

        /// <summary>
        /// The only setter that starts scrolling. The first scroll happens before the pressed slice
        /// is shown, so its hit test reads the previous slice.
        /// </summary>
        private void setClickedState()
        {
            if (this.state == State.Clicked)
            {
                return;
            }

            this.state = State.Clicked;

            startAutoRepeat();

            showBitmap(State.Clicked);
        }

        private void setDisabledState()
        {
            if (this.state == State.Disabled)
            {
                return;
            }

            this.state = State.Disabled;

            stopAutoRepeat();

            showBitmap(State.Disabled);
        }

        private void setHighLightedState()
        {
            if (this.state == State.HighLighted)
            {
                return;
            }

            this.state = State.HighLighted;

            stopAutoRepeat();

            showBitmap(State.HighLighted);
        }

        /// <summary>
        /// Example: a 64-pixel-high strip with BitmapCount 4 gives 16-pixel slices, and HighLighted
        /// (2) is cut from y = 32. With BitmapCount 2, Disabled (3) falls back to slice 0.
        /// </summary>
        private void showBitmap(State newState)
        {
            if (this.allBitmaps == null)
            {
                return;
            }

            if (this.BitmapCount <= 0)
            {
                return;
            }

            State slice = newState;
            if (newState >= (State)BitmapCount)
            {
                slice = State.Normal;
            }

            // The requested state is stored, not the fallback slice, so later calls compare
            // against the logical state.
            state = newState;

            // Each shown slice is a fresh clone, so the previous one is disposed before it is
            // replaced.
            if (this.pBBitmapButton.Image != null)
            {
                this.pBBitmapButton.Image.Dispose();
                this.pBBitmapButton.Image = null;
            }

            // Integer division: any rows left over at the bottom of the strip are never shown.
            int bitmapHeight = this.allBitmaps.Height / BitmapCount;

            RectangleF newArea = new RectangleF(0, (int)slice * bitmapHeight, allBitmaps.Width, bitmapHeight);

            pBBitmapButton.Image = this.allBitmaps.Clone(newArea, this.allBitmaps.PixelFormat);
        }

        /// <summary>
        /// Converts the screen cursor position into the picture box's coordinates. Example: box
        /// width 40, image width 20, client X 30 gives 75 percent and image X 15. Sizes below 1
        /// become 1 to avoid dividing by zero, and such a point is marked inactive.
        /// </summary>
        private void calculateMousePosition()
        {
            this.mousePosition.ClientMousePosition = pBBitmapButton.PointToClient(MousePosition);
            this.mousePosition.ActiveAreaSelected = true;

            int width = pBBitmapButton.Width;
            int height = pBBitmapButton.Height;

            if (width < 1)
            {
                width = 1;
                this.mousePosition.ActiveAreaSelected = false;
            }

            if (height < 1)
            {
                height = 1;
                this.mousePosition.ActiveAreaSelected = false;
            }

            this.mousePosition.PercentMousePosition = new PointF(
                100.0f * this.mousePosition.ClientMousePosition.X / width,
                100.0f * this.mousePosition.ClientMousePosition.Y / height);

            this.mousePosition.ImageMousePosition = new Point(
                pBBitmapButton.Image.Width * this.mousePosition.ClientMousePosition.X / width,
                pBBitmapButton.Image.Height * this.mousePosition.ClientMousePosition.Y / height);

            // Points outside the image are clamped onto its border, so GetPixel below stays in
            // range, and they are marked inactive.
            if (this.mousePosition.ImageMousePosition.X >= pBBitmapButton.Image.Width)
            {
                this.mousePosition.ImageMousePosition.X = pBBitmapButton.Image.Width - 1;
                this.mousePosition.ActiveAreaSelected = false;
            }

            if (this.mousePosition.ImageMousePosition.X < 0)
            {
                this.mousePosition.ImageMousePosition.X = 0;
                this.mousePosition.ActiveAreaSelected = false;
            }

            if (this.mousePosition.ImageMousePosition.Y >= pBBitmapButton.Image.Height)
            {
                this.mousePosition.ImageMousePosition.Y = pBBitmapButton.Image.Height - 1;
                this.mousePosition.ActiveAreaSelected = false;
            }

            if (this.mousePosition.ImageMousePosition.Y < 0)
            {
                this.mousePosition.ImageMousePosition.Y = 0;
                this.mousePosition.ActiveAreaSelected = false;
            }

            // The alpha test needs the shown image to be a Bitmap; transparent pixels from Init
            // make their areas inactive.
            Bitmap bitmap = pBBitmapButton.Image as Bitmap;

            if (bitmap.GetPixel(this.mousePosition.ImageMousePosition.X, this.mousePosition.ImageMousePosition.Y).A == 0)
            {
                //
                // Do not allow to click on transparent bitmap areas.
                //

                this.mousePosition.ActiveAreaSelected = false;
            }
        }

        /// <summary>
        /// Clamps the input to 0..100, scales it to 0..1, raises it to FunctionExponent and
        /// multiplies by MaxScrollValue. Example with the defaults: 50 gives 0.25 * 10 = 2.5; 10
        /// gives 0.1; 0 gives 0, which is lifted to MinScrollValue 0.1; 100 gives 10.
        /// </summary>
        private double evaluateScrollValue(double percentValue)
        {
            if (percentValue < 0.0)
            {
                percentValue = 0.0;
            }

            if (percentValue > 100.0)
            {
                percentValue = 100.0;
            }

            percentValue /= 100.0;

            double scrollValue = MaxScrollValue * Math.Pow(percentValue, FunctionExponent);

            if (scrollValue < MinScrollValue)
            {
                scrollValue = MinScrollValue;
            }

            return scrollValue;
        }

        /// <summary>
        /// Does nothing without ButtonScroll subscribers. Otherwise it fires whether or not the
        /// cursor is still on the active area; values outside 0..100 are clamped in
        /// evaluateScrollValue.
        /// </summary>
        private void performScroll()
        {
            if (ButtonScrollDelegates != null)
            {
                this.calculateMousePosition();

                double mousePositionPercentage;

                // Example: X at 25 percent gives 25, or 75 when ButtonRightToLeft is not No.
                if (this.ButtonOrientation == Orientation.Horizontal)
                {
                    if (this.ButtonRightToLeft == RightToLeft.No)
                    {
                        mousePositionPercentage = this.mousePosition.PercentMousePosition.X;
                    }
                    else
                    {
                        mousePositionPercentage = 100.0 - this.mousePosition.PercentMousePosition.X;
                    }
                }
                else
                {
                    if (this.ButtonRightToLeft == RightToLeft.No)
                    {
                        mousePositionPercentage = this.mousePosition.PercentMousePosition.Y;
                    }
                    else
                    {
                        mousePositionPercentage = 100.0f - this.mousePosition.PercentMousePosition.Y;
                    }
                }

                double scrollValue = this.evaluateScrollValue(mousePositionPercentage);

                ButtonScrollDelegates(this, new ButtonScrollEventArgs(scrollValue));
            }
        }

        /// <summary>
        /// Scrolls once at once, then leaves the rest to timer ticks. The Stopped check keeps a
        /// running repeat from restarting its delay.
        /// </summary>
        private void startAutoRepeat()
        {
            if (!this.AutoRepeatMode)
            {
                performScroll();
                return;
            }

            if (this.autoRepeat == AutoRepeat.Stopped)
            {
                this.timer1.Interval = FirstTickFrequency;
                this.timer1.Enabled = true;

                this.autoRepeat = AutoRepeat.FirstTick;

                performScroll();
            }
        }

        /// <summary>
        /// Turning the timer off first means no further Elapsed event reaches performScroll after
        /// the state has changed.
        /// </summary>
        private void stopAutoRepeat()
        {
            timer1.Enabled = false;

            autoRepeat = AutoRepeat.Stopped;
        }
    }

    /// <summary>
    /// Carries the value from evaluateScrollValue to ButtonScroll subscribers.
    /// </summary>
    public class ButtonScrollEventArgs : EventArgs
    {
        public double scrollValue;

        public ButtonScrollEventArgs(double scrollValue)
        {
            this.scrollValue = scrollValue;
        }
    }
}
