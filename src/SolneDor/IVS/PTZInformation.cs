using System;

namespace SolneDor.IVS
{
    #region class PTZState

    /// <summary>
    /// States the registration and authorization state for a PTZ camera.
    /// </summary>
    public class PTZState
    {
        /// <summary>
        /// All fields are set only in the constructor; the state is immutable once built.
        /// </summary>
        private bool registered;
        private bool authorized;
        private long cameraId;

        /// <summary>
        /// Instanciates a new PTZState object.
        /// </summary>
        /// <param name="registered"> Indicates wether the camera has been registered for pan/tilt/zoom command transmission.</param>
        /// <param name="authorized"> Indicates wether the camera has been authorized for pan/tilt/zoom command transmission.</param>
        public PTZState(bool registered, bool authorized, long cameraId)
        {
            this.registered = registered;
            this.authorized = authorized;
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Indicates wether the camera has been registered for pan/tilt/zoom command transmission.
        /// </summary>
        public bool Registered { get { return registered; } }

        /// <summary>
        /// Indicates wether the camera has been authorized for pan/tilt/zoom command transmission.
        /// </summary>
        public bool Authorized { get { return authorized; } }

        public long CameraId { get { return cameraId; } }
    }

    #endregion

    #region class PTZFeatures

    /// <summary>
    /// Determines the features for pan/tilt/zoom device.
    /// </summary>
    /// <remarks>
    /// Depending on type of the PTZ device, the capabilities differ. That is why you have to check for any type of operation mode before you can use a
    /// corresponding method:
    /// Example:
    /// <list type="nummeric">
    ///  <item>
    ///   Check for absolute pan support:
    ///   <code> if (controllerInfo.CanAbsolutePan) { /* Check passed successfully */ }</code>
    ///  </item>
    ///  <item>
    ///   Perform relative pan zoom to the left:
    ///   <code> if (controllerInfo.CanContinuousPan) controller.AbsoluteTilt(-1);</code>
    ///  </item>
    /// </list>
    /// </remarks>
    public class PTZFeatures
    {
        /// <summary>
        /// Each axis pairs a capability flag with a min/max pair; the pair is only meaningful when
        /// its flag is true.
        /// </summary>
        private bool canContinuousPan;
        private float minPanSpeed;
        private float maxPanSpeed;

        private bool canAbsolutePan;
        private float minPanValue;
        private float maxPanValue;

        private bool canContinuousTilt;
        private float minTiltSpeed;
        private float maxTiltSpeed;

        private bool canAbsoluteTilt;
        private float minTiltValue;
        private float maxTiltValue;

        private bool canContinuousZoom;
        private float minZoomSpeed;
        private float maxZoomSpeed;

        private bool canAbsoluteZoom;
        private float minZoomValue;
        private float maxZoomValue;

        #region Constructors

        /// <summary>
        /// Constructor with full parameter list
        /// </summary>
        /// <param name="canContinuousPan"> See <see cref="CanContinuousPan"/> </param>
        /// <param name="minPanSpeed"> See <see cref="MinPanSpeed"/> </param>
        /// <param name="maxPanSpeed"> See <see cref="MaxPanSpeed"/> </param>
        /// <param name="canAbsolutePan"> See <see cref="CanAbsolutePan"/> </param>
        /// <param name="minPanValue"> See <see cref="MinPanValue"/> </param>
        /// <param name="maxPanValue"> See <see cref="MaxPanValue"/> </param>
        /// <param name="canContinuousTilt"> See <see cref="CanContinuousTilt"/> </param>
        /// <param name="minTiltSpeed"> See <see cref="MinTiltSpeed"/> </param>
        /// <param name="maxTiltSpeed"> See <see cref="MaxTiltSpeed"/> </param>
        /// <param name="canAbsoluteTilt"> See <see cref="CanAbsoluteTilt"/> </param>
        /// <param name="minTiltValue"> See <see cref="MinTiltValue"/> </param>
        /// <param name="maxTiltValue"> See <see cref="MaxTiltValue"/> </param>
        /// <param name="canContinuousZoom"> See <see cref="CanContinuousZoom"/> </param>
        /// <param name="minZoomSpeed"> See <see cref="MinZoomSpeed"/> </param>
        /// <param name="maxZoomSpeed"> See <see cref="MaxZoomSpeed"/> </param>
        /// <param name="canAbsoluteZoom"> See <see cref="CanAbsoluteZoom"/> </param>
        /// <param name="minZoomValue"> See <see cref="MinZoomValue"/> </param>
        /// <param name="maxZoomValue"> See <see cref="MaxZoomValue"/> </param>
        public PTZFeatures(
            bool canContinuousPan, float minPanSpeed, float maxPanSpeed,
             bool canAbsolutePan, float minPanValue, float maxPanValue,
             bool canContinuousTilt, float minTiltSpeed, float maxTiltSpeed,
             bool canAbsoluteTilt, float minTiltValue, float maxTiltValue,
             bool canContinuousZoom, float minZoomSpeed, float maxZoomSpeed,
             bool canAbsoluteZoom, float minZoomValue, float maxZoomValue)
        {
            this.canContinuousPan = canContinuousPan;
            this.minPanSpeed = minPanSpeed;
            this.maxPanSpeed = maxPanSpeed;

            this.canAbsolutePan = canAbsolutePan;
            this.minPanValue = minPanValue;
            this.maxPanValue = maxPanValue;

            this.canContinuousTilt = canContinuousTilt;
            this.minTiltSpeed = minTiltSpeed;
            this.maxTiltSpeed = maxTiltSpeed;

            this.canAbsoluteTilt = canAbsoluteTilt;
            this.minTiltValue = minTiltValue;
            this.maxTiltValue = maxTiltValue;

            this.canContinuousZoom = canContinuousZoom;
            this.minZoomSpeed = minZoomSpeed;
            this.maxZoomSpeed = maxZoomSpeed;

            this.canAbsoluteZoom = canAbsoluteZoom;
            this.minZoomValue = minZoomValue;
            this.maxZoomValue = maxZoomValue;
        }

        /// <summary>
        /// Default constructor, initialized with all capabilities disabled.
        /// </summary>
        public PTZFeatures()
        {
            // All capabilities off and all ranges 0, so any range check against this instance
            // accepts only 0.
            this.canContinuousPan = false;
            this.minPanSpeed = 0;
            this.maxPanSpeed = 0;

            this.canAbsolutePan = false;
            this.minPanValue = 0;
            this.maxPanValue = 0;

            this.canContinuousTilt = false;
            this.minTiltSpeed = 0;
            this.maxTiltSpeed = 0;

            this.canAbsoluteTilt = false;
            this.minTiltValue = 0;
            this.maxTiltValue = 0;

            this.canContinuousZoom = false;
            this.minZoomSpeed = 0;
            this.maxZoomSpeed = 0;

            this.canAbsoluteZoom = false;
            this.minZoomValue = 0;
            this.maxZoomValue = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Checks, wether the device is capable to continuously pan to the left or right.
        /// && (minPanSpeed <= speed <= maxPanSpeed)
        /// </summary>
        public bool CanContinuousPan { get { return canContinuousPan; } }

        /// <summary>
        /// Least possible negative/positive panning speed.
        /// </summary>
        public float MinPanSpeed { get { return minPanSpeed; } }

        /// <summary>
        /// Highest possible negative/positive panning speed.
        /// </summary>
        public float MaxPanSpeed { get { return maxPanSpeed; } }

        /// <summary>
        /// Checks, wether the device is capable to adjust panning to an absolute angle.
        /// && In the stated panning range: (minPanValue <= absoluteValue <= maxPanValue)
         ///In the stated panning range: (minPanValue <= speed <= maxPanValue)
        /// </summary>
        public bool CanAbsolutePan { get { return canAbsolutePan; } }

        /// <summary>
        /// Least possible absolute panning value.
        /// </summary>
        public float MinPanValue { get { return minPanValue; } }
        /// <summary>
        /// Highest possible absolute panning value.
        /// </summary>
        public float MaxPanValue { get { return maxPanValue; } }

        /// <summary>
        /// Checks, wether the device is capable to continuously tilt upwards or downwards.
        /// && (minTiltSpeed <= speed <= maxTiltSpeed)
        /// </summary>
        public bool CanContinuousTilt { get { return canContinuousTilt; } }

        /// <summary>
        /// Least possible negative/positive tilting speed.
        /// </summary>
        public float MinTiltSpeed { get { return minTiltSpeed; } }

        /// <summary>
        /// Highest possible negative/positive tilting speed.
        /// </summary>
        public float MaxTiltSpeed { get { return maxTiltSpeed; } }

        /// <summary>
        /// Checks, wether the device is capable to adjust tilting to an absolute angle.
        /// && In the stated tilting range: (minTiltValue <= absoluteValue <= maxTiltValue)
        /// In the stated tilting range: (minTiltValue <= speed <= maxTiltValue)
        /// </summary>
        public bool CanAbsoluteTilt { get { return canAbsoluteTilt; } }

        /// <summary>
        /// Least possible absolute tilting value.
        /// </summary>
        public float MinTiltValue { get { return minTiltValue; } }

        /// <summary>
        /// Highest possible absolute tilting value.
        /// </summary>
        public float MaxTiltValue { get { return maxTiltValue; } }

        /// <summary>
        /// Checks, wether the device is capable to continuously zooming the video out or in.
        /// && (minZoomSpeed <= speed <= maxZoomSpeed).
        /// </summary>
        public bool CanContinuousZoom { get { return canContinuousZoom; } }

        /// <summary>
        /// Least possible negative/positive zooming speed.
        /// </summary>
        public float MinZoomSpeed { get { return minZoomSpeed; } }

        /// <summary>
        /// Highest possible negative/positive zooming speed.
        /// </summary>
        public float MaxZoomSpeed { get { return maxZoomSpeed; } }

        /// <summary>
        /// Checks, wether the device is capable to zoom to a specific absolute value.
        /// && In the stated zooming range: (minZoomValue <= absoluteValue <= maxZoomValue).
        /// In the stated zooming range: (minZoomValue <= speed <= maxZoomValue)
        /// </summary>
        public bool CanAbsoluteZoom { get { return canAbsoluteZoom; } }

        /// <summary>
        /// Least possible absolute zooming value.
        /// </summary>
        public float MinZoomValue { get { return minZoomValue; } }

        /// <summary>
        /// Highest possible absolute zooming value.
        /// </summary>
        public float MaxZoomValue { get { return maxZoomValue; } }

        #endregion
    }

    #endregion

    #region class PTZPosition

    /// <summary>
    /// Contains the current absolute panning/tilting/zooming position.
    /// </summary>
    public class PTZPosition
    {
        private float absolutePanValue;
        private float absoluteTiltValue;
        private float absoluteZoomValue;

        /// <summary>
        /// Construct an instance from type PTZPosition
        /// </summary>
        /// <param name="absolutePanValue"></param>
        /// <param name="absoluteTiltValue"></param>
        /// <param name="absoluteZoomValue"></param>
        public PTZPosition(float absolutePanValue, float absoluteTiltValue, float absoluteZoomValue)
        {
            this.absolutePanValue = absolutePanValue;
            this.absoluteTiltValue = absoluteTiltValue;
            this.absoluteZoomValue = absoluteZoomValue;
        }

        /// <summary>
        /// Gets the current panning position.
        /// </summary>
        public float AbsolutePanValue { get { return absolutePanValue; } }

        /// <summary>
        /// Gets the current tilting position.
        /// </summary>
        public float AbsoluteTiltValue { get { return absoluteTiltValue; } }

        /// <summary>
        /// Gets the current zooming position.
        /// </summary>
        public float AbsoluteZoomValue { get { return absoluteZoomValue; } }
    }

    #endregion

    /// <summary>
    /// Holds references to the passed state and features without copying them; either may be null.
    /// </summary>
    public class PTZStateChangedArgs : EventArgs
    {
        private PTZState ptzState;
        private PTZFeatures ptzFeatures;

        public PTZStateChangedArgs(PTZState ptzState, PTZFeatures ptzFeatures)
        {
            this.ptzState = ptzState;
            this.ptzFeatures = ptzFeatures;
        }

        public PTZState PTZState { get { return ptzState; } }
        public PTZFeatures PTZFeatures { get { return ptzFeatures; } }
    }

    public class PTZPositionChangedArgs : EventArgs
    {
        private PTZPosition ptzPosition;

        public PTZPositionChangedArgs(PTZPosition ptzPosition)
        {
            this.ptzPosition = ptzPosition;
        }

        public PTZPosition PTZPosition { get { return ptzPosition; } }
    }
}
