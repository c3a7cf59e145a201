/*
 * Shows one live or playback video channel in a Windows Forms control and, when a PTZ channel is
 * supplied, drives the dome from a context menu. Frames arrive in OnVideoFrame, an
 * ImageDecompressor turns them into displayable images, and Display marshals them to the GUI
 * thread, keeps the latest frame and fits the picture box to the frame's aspect ratio. Channel
 * status, network statistics and PTZ events follow the same route: return if the control is being
 * disposed, otherwise BeginInvoke onto the GUI thread and update labels or dome state. Dome
 * commands are enabled only after PTZ properties arrive (setting _domeOpen) and a first frame
 * exists, and timed commands start a 1000 ms timer that stops the motion. Dispose unhooks the
 * stream and PTZ handlers under the shared lock and raises CloseVideoStream so the owner can
 * release the channel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;

using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;
using Microsoft.Win32;

namespace Briberio.Clients.Gateway.TestSDKApplication {
    public class VideoStreamControl : UserControl {
         private VideoStreamingChannel       _videoStream;
         /// <summary>
         /// Last frame shown on screen. The control owns it: Display disposes it when a newer frame
         /// replaces it, and its size and OriginalSize drive layout and PTZ coordinates.
         /// </summary>
         private VideoFrameEventArgs         _videoFrame;
         private NetworkActivity             _networkActivity;
         private PtzCameraChannel            _ptzCamera;
         /// <summary>
         /// True only between a PtzPropertiesReceived event and a close request or a status change
         /// other than DomeReserved. SetDomeContextMenuContent reads it to enable the dome
         /// commands.
         /// </summary>
         private bool                        _domeOpen;
         /// <summary>
         /// Starts at the enum's zero value, which matches the designer's default check on the
         /// "Slow" item (Tag "0"). OnSpeedToolStripMenuItem_Click changes it, and every timed move,
         /// zoom, focus and iris command passes it on.
         /// </summary>
         private MotionSpeed                 _domeSpeed;
         private ImageDecompressor           _imageDecompressor;
         /// <summary>
         /// FOURCC text of the frame as received, saved before decompression so the info label
         /// shows the incoming codec and not the display format.
         /// </summary>
         private string                      _originalFourcc;
         /// <summary>
         /// Shared by Dispose and the threaded handlers. A handler that takes it either finishes
         /// before disposal starts or sees Disposing/IsDisposed and returns.
         /// </summary>
         private object                      _lock = new object();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip _streamToolStrip;
        private System.Windows.Forms.ToolStripButton _streamPanelCloseButton;
        private System.Windows.Forms.ToolStripButton _domeControlButton;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStripDome;
        private System.Windows.Forms.ToolStripMenuItem _openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveUpRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveDownRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveDownLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _moveUpLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomUpLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomUpRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomDownLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomDownRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _centerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _centerUpLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _centerUpRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _centerDownLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _centerDownRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _focusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _irisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _irisOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _irisCloseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _focusNearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _focusFarToolStripMenuItem;
        private System.Windows.Forms.Timer _domeTimer;
        private System.Windows.Forms.ToolStripSeparator _domeSeparatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _speedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _speed1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _speed2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _speed4ToolStripMenuItem;
        private System.Windows.Forms.Label _labelBandwidthInfo;
        private System.Windows.Forms.Label _labelStreamInfo;
        private System.Windows.Forms.Panel _panelImage;
        private System.Windows.Forms.PictureBox _streamPictureBox;
        private System.Windows.Forms.Label _labelError;
        private System.Windows.Forms.Label _labelDome;
        private System.Windows.Forms.ToolStripMenuItem _areaZoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _unzoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _presetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _programsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStripVideoStream;
        private System.Windows.Forms.ToolStripMenuItem _activitySearchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _hourlyActivityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _dailyActivityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _monthlyActivityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _yearlyActivityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _videoStreamTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _fullRateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _motionOnlyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _videoStreamFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _jpegFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _nativeFormatToolStripMenuItem;
        private System.Windows.Forms.Label _labelImageInfo;

        /// <summary>
        /// Raised once from Dispose with the video channel as sender and null event args, so the
        /// owner can close the channel this control used.
        /// </summary>
        public event EventHandler CloseVideoStream;

        public VideoStreamControl(VideoStreamingChannel aVideoStream, PtzCameraChannel aPtzCamera)
        {
             // The designer must build the child controls before the code below reparents labels
             // and hooks events on them.
             InitializeComponent();
            
            // change the label parent to ensure that they are not located over the tool strip
            _labelError.Parent  = _streamPictureBox;
            _labelDome.Parent   = _streamPictureBox;
                        
             // Bandwidth and frame-rate figures come from a separate NetworkActivity object that
             // watches the same stream. Dispose releases it.
             _networkActivity = new NetworkActivity(aVideoStream);
             _networkActivity.NetworkActivityEvent += OnNetworkActivity_NetworkActivityEvent;

             _videoStream = aVideoStream;
             // These three subscriptions are removed in Dispose. Without that, a disposed control
             // could still be reached by the channel's events.
             _videoStream.VideoFrame += OnVideoFrame;
             _videoStream.ChannelStatusChanged += OnDeviceChannelStatus;
             _videoStream.ActivitySearchEventReceived += OnActivitySearchEventReceived;
             
             _ptzCamera = aPtzCamera;
             // A null PTZ channel is allowed; the dome button is disabled, so no menu handler that
             // uses _ptzCamera can be reached from the toolbar.
             if (_ptzCamera == null) {
                 _domeControlButton.Enabled = false;
             } else {
                 _ptzCamera.PtzPropertiesReceived += OnPtzCamera_PtzPropertiesReceived;
                 _ptzCamera.PtzEventReceived += OnPtzCamera_PtzStatusReceived;
                 _ptzCamera.PtzTimeoutCountdown += OnPtzCamera_PtzTimeoutCountdown;
             }

            // The designer adds all three top-level items; they are cleared here and rebuilt for
            // the mode. Playback groups get activity search and format, and live streams get
            // streaming type and format.
            _contextMenuStripVideoStream.Items.Clear();
            if (_videoStream.Parent is VideoPlaybackGroup)
            {
                _contextMenuStripVideoStream.Items.AddRange(new ToolStripItem[] { _activitySearchToolStripMenuItem, _videoStreamFormatToolStripMenuItem });
            }
            else
            {
                _contextMenuStripVideoStream.Items.AddRange(new ToolStripItem[] { _videoStreamTypeToolStripMenuItem, _videoStreamFormatToolStripMenuItem });
            }
            // Check marks are refreshed each time the menu opens, so they follow the stream's
            // current settings even if these were changed elsewhere.
            _contextMenuStripVideoStream.Opening += _contextMenuStripVideoStream_Opening;
            // The menu is attached to the picture box, so it only opens over the video image and
            // not over the toolbar or labels.
            _streamPictureBox.ContextMenuStrip = _contextMenuStripVideoStream;

            _imageDecompressor = new ImageDecompressor();

            // Keeps the stream info label above the picture box, which shares the same parent
            // panel.
            _labelStreamInfo.BringToFront();
            
          }
        /// <summary>
        /// Each format and type item is checked by comparing the stream's current enum value. If
        /// the value matches neither option in a pair, both items stay unchecked.
        /// </summary>
        private void _contextMenuStripVideoStream_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _fullRateToolStripMenuItem.Checked = (_videoStream.VideoStreamingType == VideoStreamingType.FullRate);
            _motionOnlyToolStripMenuItem.Checked = (_videoStream.VideoStreamingType == VideoStreamingType.MotionOnly);
            _jpegFormatToolStripMenuItem.Checked = (_videoStream.VideoStreamingFormat == VideoStreamingFormat.JPEG);
            _nativeFormatToolStripMenuItem.Checked = (_videoStream.VideoStreamingFormat == VideoStreamingFormat.Native);
        }
        /************************************************************************
        /************************************************************************
         *
         * Overriden Methods
         *
         ***********************************************************************/
        /************************************************************************/
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
         /***********************************************************************/
        protected override void Dispose(bool disposing)
        {
            // Taking the same lock as the event handlers stops a frame or status update from
            // touching controls while they are being torn down. Monitor locks are re-entrant, so
            // the close button's nested call through StreamPanelCloseButton_Click does not
            // deadlock.
            lock (_lock) {
                if (disposing) {
                    if (_domeOpen) {
                        _domeOpen = false;
                    }
                     if (_ptzCamera != null)
                    {
                        _ptzCamera.Dispose();
                        _ptzCamera.PtzPropertiesReceived -= OnPtzCamera_PtzPropertiesReceived;
                        _ptzCamera.PtzEventReceived -= OnPtzCamera_PtzStatusReceived;
                        _ptzCamera.PtzTimeoutCountdown -= OnPtzCamera_PtzTimeoutCountdown;
                     }
                    
                     if (_networkActivity != null)
                    {
                        _networkActivity.Dispose();
                        _networkActivity = null;
                    }

                    // Stop the video stream
                     if (_videoStream != null)
                     {
                         _videoStream.VideoFrame -= OnVideoFrame;
                         _videoStream.ChannelStatusChanged -= OnDeviceChannelStatus;
                         _videoStream.ActivitySearchEventReceived -= OnActivitySearchEventReceived;
                        // The event is raised before the field is cleared, so subscribers get the
                        // real channel as sender.
                        CloseVideoStream?.Invoke(_videoStream, null);
                         _videoStream = null;
                    }

                    // Runs only on the disposing path. The decompressor is created in the
                    // constructor, so it is not null here.
                    _imageDecompressor.Dispose();
                    if (components != null) {
                        components.Dispose();
                    }
                }
                // Called for both disposing and finalizer paths, still inside the lock.
                base.Dispose(disposing);
            }
        }
        /************************************************************************/
        #region Accessors
        /************************************************************************
        /************************************************************************
         *
         * Accessors
         *
         ***********************************************************************/
        /************************************************************************/
        /// <summary>
        /// Set the size of the stream control.
        /// </summary>
        /// <param name="aSize">The new control size.</param>
        /***********************************************************************/
        public void SetFrameSize(Size aSize) {
            // Keeps the space taken by the toolbar, labels and borders unchanged and swaps only
            // the image panel's size. For example, a 283x245 control with a 283x207 panel given
            // 640x480 becomes 640x518.
            Size = Size - _panelImage.Size + aSize;
            _panelImage.Size = aSize;
            // The picture box must be re-fitted inside the resized panel before layout runs, or
            // the old letterbox position would be kept.
            CalculatePictureBoxSize();
            this.PerformLayout();
        }
        /************************************************************************/
        /// <summary>
        /// Get the video channel.
        /// </summary>
         /***********************************************************************/
         public VideoStreamingChannel VideoStream {
             // Becomes null after Dispose, so callers holding the control past disposal get null.
             get { return _videoStream; }
         }
        #endregion
        #region EventHandlers
        /************************************************************************
        /************************************************************************
         *
         * Event handlers
         *
         ***********************************************************************/
        /************************************************************************/
        /// <summary>
        /// Channel status event handler.
        /// </summary>
        /// <param name="aSource">The video instance.</param>
        /// <param name="aEventArgs">The event parameter.</param>
        /***********************************************************************/
        private void OnDeviceChannelStatus(object aSource, EventArgs aEventArgs)
        {
            lock (_lock) {
                // Events can still arrive while the control is being disposed. Touching labels
                // then would hit disposed handles.
                if (this.Disposing || this.IsDisposed)
                {
                    return;
                }

                // If update is required from another thread, marshal the call to the main GUI thread
                if (InvokeRequired)
                {
                    // BeginInvoke queues the call and returns at once, so the SDK thread never
                    // waits for the GUI. The queued call re-enters this method on the GUI thread
                    // and checks disposal again.
                    BeginInvoke(new EventHandler(OnDeviceChannelStatus), new object[] { aSource, aEventArgs });
                }
                else
                {
                    // The label shows the status enum's name; any status other than OK is drawn in
                    // red and OK in light green.
                    _labelError.Text = _videoStream.ChannelStatus.ToString();
                    if (_videoStream.ChannelStatus != DeviceChannelStatus.OK)
                    {
                        _labelError.ForeColor = Color.Red;
                    }
                    else
                    {
                        _labelError.ForeColor = Color.LightGreen;
                    }
                }
            }
        }
        /************************************************************************/
        /// <summary>
        /// Video frame event handler.
        /// </summary>
        /// <param name="aSource">The video instance.</param>
        /// <param name="aFrameArgs">The video frame.</param>
        /***********************************************************************/
        private void OnVideoFrame(object aSource, VideoFrameEventArgs aFrameArgs)
        {
            // Runs on the thread that raised the event, without the lock. Only the FOURCC text is
            // stored here; the frame object itself is passed on.
            _originalFourcc = FOURCC.ToString(aFrameArgs.Fourcc);
            // The decompressor can return null, for example while it has no displayable image yet.
            // Such frames are dropped without touching the display.
            VideoFrameEventArgs displayFrameArgs = _imageDecompressor.GetDisplayImage(aFrameArgs);
            if (displayFrameArgs != null)
            {
                Display(aSource, displayFrameArgs);
            }
        }
        /************************************************************************/
        /// <summary>
        /// Link the Video Frame data to a local bitmap image for display
        /// </summary>
        /// <param name="aSource">The video instance.</param>
        /// <param name="aFrameArgs">The video frame.</param>
        /***********************************************************************/
        private void Display(object aSource, VideoFrameEventArgs aFrameArgs)
        {
            lock (_lock) {
                if (this.Disposing || this.IsDisposed)
                {
                    return;
                }

                // If update is required from another thread, marshal the call to the main GUI thread
                if (InvokeRequired)
                {
                    // The frame is captured in the queued delegate and handled later on the GUI
                    // thread. Frames queued after disposal are rejected by the check above.
                    BeginInvoke(new EventHandler<VideoFrameEventArgs>(Display), new object[] { aSource, aFrameArgs });
                }
                else
                {
                    bool sizeChanged = false;
                    // A resize is needed for the first frame and whenever width or height changes.
                    // Frames of the same size only swap the background image.
                    if (_videoFrame == null || _videoFrame.Size.Width != aFrameArgs.Size.Width || _videoFrame.Size.Height != aFrameArgs.Size.Height)
                    {
                        sizeChanged = true;
                    }

                    if (_videoFrame != null)
                    {
                        // The old frame is disposed before the new one is stored. The picture box
                        // is pointed at the new image on the next line, so it never keeps a
                        // disposed frame for long.
                        _videoFrame.Dispose();
                    }
                    _videoFrame = aFrameArgs;

                    // BackgroundImage with Stretch layout fills the picture box.
                    // CalculatePictureBoxSize shapes the box to the frame's ratio, so stretching
                    // does not distort the image.
                    _streamPictureBox.BackgroundImage = _videoFrame.Image;

                    if (sizeChanged)
                    {
                        // Set the correct position of the image in relation to the aspect ratio
                        CalculatePictureBoxSize();
                    }
                    if (_videoFrame != null)
                    {
                        // Info line format: width x height, source FOURCC, frame resolution, then
                        // "Motion" when the frame is flagged as motion. For example, 704x576 -
                        // <fourcc> <resolution> - Motion.
                        _labelImageInfo.Text = string.Format("{0}x{1} - {2} {3} - {4}",
                            _videoFrame.Size.Width,
                            _videoFrame.Size.Height,
                            _originalFourcc,
                            _videoFrame.Resolution,
                            (_videoFrame.Motion ? "Motion" : string.Empty));
                        // Device name plus the frame's UTC timestamp converted to local time by
                        // Helper.ToLocalDateTime.
                        _labelStreamInfo.Text = String.Format("{0}: {1}",
                                                              _videoStream.Device.Name,
                                                              Helper.ToLocalDateTime(_videoFrame.UtcTime).ToString());
                    }
                }
            }
        }
        /************************************************************************/
        /// <summary>
        /// Calculate the correct size for the picture box
        /// to preserve the aspect ratio of the stream.
        /// </summary>
        /***********************************************************************/
        private void CalculatePictureBoxSize()
        {
            // apply aspect ratio before 'padbox'

            if (_videoFrame == null)
            {
                // With no frame yet there is no ratio to keep, so the picture box simply fills the
                // panel.
                _streamPictureBox.Size = _panelImage.Size;
            }
            else
            {
                int panelHeight = _panelImage.Height;
                int panelWidth = _panelImage.Width;
                int frameHeight;
                int frameWidth;
                float panelRatio;
                float frameRatio;
                int padBoxHeight;
                int padBoxWidth;

                frameHeight = _videoFrame.Size.Height;
                // 2CIF frames are stored at half height, so doubling restores the display ratio.
                // For example, 704x288 becomes 704x576 with a ratio of about 1.22.
                if (_videoFrame.Is2CIF)
                {
                    frameHeight *= 2;
                }
                frameWidth = _videoFrame.Size.Width;
                
                panelRatio = ((float)panelWidth / (float)panelHeight);
                frameRatio = ((float)frameWidth / (float)frameHeight);

                padBoxHeight = panelHeight;
                padBoxWidth = panelWidth;

                // A panel wider than the frame ratio limits width; otherwise height is limited.
                // For example, a 400x300 panel (1.33) and a 352x288 frame (1.22) give width
                // (int)(1.222*300)=366, height 300, Left 17, Top 0.
                if (panelRatio > frameRatio)
                {
                    padBoxWidth = (int)(frameRatio * panelHeight);
                }
                else
                {
                    padBoxHeight = (int)(panelWidth / frameRatio);
                }
                // Centering splits the spare space evenly, with integer division putting any odd
                // pixel after the image.
                _streamPictureBox.Top = (panelHeight - padBoxHeight) / 2;
                _streamPictureBox.Height = padBoxHeight;
                _streamPictureBox.Left = (panelWidth - padBoxWidth) / 2;
                _streamPictureBox.Width = padBoxWidth;
            }
        }
        /************************************************************************/
        /// <summary>
        /// Close stream button click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event parameter.</param>
        /***********************************************************************/
        private void StreamPanelCloseButton_Click(object sender, EventArgs e)
        {
            // Dispose takes the same lock again, which is allowed for the owning thread. The
            // IsDisposed check stops a second click from disposing twice.
            lock (_lock) {
                if (!IsDisposed)
                {
                    Dispose();
                }
            }
        }
        /************************************************************************/
        /// <summary>
        /// Network activity event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
         /***********************************************************************/
         private void OnNetworkActivity_NetworkActivityEvent(object sender, NetworkActivityEventArgs e)
        {
            // Same guard-then-marshal pattern as the channel status handler, so statistics never
            // touch a label after disposal.
            lock (_lock) {
                if (this.Disposing || this.IsDisposed)
                {
                    return;
                }

                // If update is required from another thread, marshal the call to the main GUI thread
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<NetworkActivityEventArgs>(OnNetworkActivity_NetworkActivityEvent), new object[] { sender, e });
                }
                else
                {
                    // Bytes per second are divided by 1024 to show kilobytes. For example, 262144
                    // B/s shows as 256 KBytes/s.
                    _labelBandwidthInfo.Text = string.Format("{0} frames/s, {1} KBytes/s", 
                                                             e.Fps,
                                                             e.Bps / 1024);
                }
            }
        }
        private void OnDomeControlButton_Click(object sender, EventArgs e)
        {
            // Guards the case where no PTZ channel was supplied, even though the button is
            // disabled then.
            if (_ptzCamera == null)
                return;

            // Menu items are enabled from current state right before display, so they reflect the
            // latest dome status and capabilities.
            SetDomeContextMenuContent();
            // Shows the menu at a fixed offset of (20, 10) inside the tool strip, near the dome
            // button.
            _contextMenuStripDome.Show(_streamToolStrip, new Point(20, 10));
        }
        /// <summary>
		/// Updates the content of the dome context menu according to the current dome status.
		/// </summary>
		private void SetDomeContextMenuContent() {
			// Dome commands need both an open dome session and at least one received frame. Center
			// and area zoom convert percentages through _videoFrame.OriginalSize, so the frame
			// check keeps those commands unreachable before a frame exists.
			bool domeControlAvailable = false;
			
			// Open or Close
			if (_domeOpen) { 

				domeControlAvailable = true;
				// The same item toggles the session, so its caption shows the action a click will
				// perform.
				_openToolStripMenuItem.Text = "Close";
			} else {
				_openToolStripMenuItem.Text = "Open";
			}
            
            if (_videoFrame == null)
            {
                domeControlAvailable = false;
            }
            _moveToolStripMenuItem.Enabled = domeControlAvailable;
            _centerToolStripMenuItem.Enabled = domeControlAvailable;
            _zoomToolStripMenuItem.Enabled = domeControlAvailable;
            _areaZoomToolStripMenuItem.Enabled = domeControlAvailable;
            _focusToolStripMenuItem.Enabled = domeControlAvailable;
            _irisToolStripMenuItem.Enabled = domeControlAvailable;
            _unzoomToolStripMenuItem.Enabled = domeControlAvailable;
            _presetsToolStripMenuItem.Enabled = domeControlAvailable;
            _programsToolStripMenuItem.Enabled = domeControlAvailable;

			// Capability flags can only turn items off after the shared enable above. Move,
			// presets and programs have no capability check and stay enabled whenever control is
			// available.
			if (domeControlAvailable) {
				// Available or not
				if (!_ptzCamera.CanUnzoom)
					_unzoomToolStripMenuItem.Enabled = false;

				if (!_ptzCamera.CanZoom)
					_zoomToolStripMenuItem.Enabled = false;

				if (!_ptzCamera.CanFocus)
					_focusToolStripMenuItem.Enabled = false;

				if (!_ptzCamera.CanIris)
					_irisToolStripMenuItem.Enabled = false;
                
				if (!_ptzCamera.CanCenter)
					_centerToolStripMenuItem.Enabled = false;

				if (!_ptzCamera.CanAreaZoom)
					_areaZoomToolStripMenuItem.Enabled = false;

                // Preset and program lists are rebuilt from the camera's current lists each time
                // the menu opens.
                UpdatePresetsMenu();
                UpdateProgramsMenu();
			}
		}
        /// <summary>
        /// Converts a percentage position into source-video pixels. For example, (25, 25) on a
        /// 704x576 original gives (176, 144); values are truncated toward zero. It needs a non-null
        /// _videoFrame, which the menu enable logic provides.
        /// </summary>
        private Point GetPercentagePosition(int aXPercentage, int aYPercentage)
        {
            float x = ((float)aXPercentage) / 100.0f;
            float y = ((float)aYPercentage) / 100.0f;

            // mouse position in relation to the source video
            int positionX = (int)(x * _videoFrame.OriginalSize.Width);
            int positionY = (int)(y * _videoFrame.OriginalSize.Height);

            return new Point(positionX, positionY);
        }
        private void OnOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing clears local state at once. Opening only sends the request, and _domeOpen
            // becomes true later when PtzPropertiesReceived arrives.
            if (_domeOpen)
            {
                _domeOpen = false;
                _labelDome.Visible = false;
                _ptzCamera.Close();
            }
            else
            {
                // Open the PTZ channel
                _ptzCamera.Open();
            }
        }

          #region Ptz camera
         /************************************************************************
         * 
         * Ptz camera
         * 
         ***********************************************************************/
         
        /// <summary>
		/// Event handler for Ptz status events
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="Briberio.Clients.Gateway.SDK.Events.PtzCameraEventArgs"/> instance containing the event data.
		/// </param>
		private void OnPtzCamera_PtzStatusReceived(object sender, PtzCameraEventArgs e) {
            
            // PTZ handlers do not take _lock; they rely only on the disposal flags before
            // marshalling.
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }

            // If update is required from another thread, marshal the call to the main GUI thread
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<PtzCameraEventArgs>(OnPtzCamera_PtzStatusReceived), new object[] { sender, e });
            }
            else
            {
                // Only StatusChanged events are handled. A dome reserved by another user is taken
                // back when allowed; any other status closes the dome state and hides the
                // countdown label.
                if (e.EventType == PtzEventType.StatusChanged) {
                    // Status is read from the camera object, not from the event args. The event
                    // only signals that the status changed.
                    Console.WriteLine("Ptz camera status is: " + _ptzCamera.PtzStatus.ToString());
                    
                    if (_ptzCamera.PtzStatus != PtzStatus.DomeReserved) {
                        _domeOpen = false;
                        _labelDome.Visible = false;
                    } else {
                        if (_ptzCamera.CanTakeDomeOwnership) {
                            // OwnerName may be null; the ownership request below is sent either
                            // way whenever CanTakeDomeOwnership is true.
                            if (e.OwnerName != null) {
                                Console.WriteLine("Dome is reserved by " + e.OwnerName + ". Forcing to take the dome control.");
                            }

                            // we are not dome owner anymore, try to take it back
                            _ptzCamera.TakeOwnership();
                        }
                    }
                }
            }
		}
		private void OnPtzCamera_PtzPropertiesReceived(object sender, EventArgs e) {
			if (this.Disposing || this.IsDisposed){
				return;
			}

			// If update is required from another thread, marshal the call to the main GUI thread
			if (InvokeRequired) { 
				// Marshalled because _domeOpen and the dome label are used from GUI-thread menu
				// handlers.
				BeginInvoke(new EventHandler(OnPtzCamera_PtzPropertiesReceived), new object[]{sender, e});
			} else {

				Console.WriteLine("Ptz camera properties received");
				// This is the only place the dome becomes usable. Later menu openings enable dome
				// commands from here on.
				_domeOpen = true;
                // Text is cleared so no stale countdown from an earlier session shows; countdown
                // events fill it later.
                _labelDome.Text = string.Empty;
                _labelDome.Visible = true;
			}
		}
		private void OnPtzCamera_PtzTimeoutCountdown(object sender, EventArgs e) {
			if (this.Disposing || this.IsDisposed){
				return;
			}

			// If update is required from another thread, marshal the call to the main GUI thread
			if (InvokeRequired) { 
				BeginInvoke(new EventHandler(OnPtzCamera_PtzTimeoutCountdown), new object[]{sender, e});
			} else {
				// Shows the camera's remaining countdown value with an "s" suffix, for example
				// 12s.
				_labelDome.Text = _ptzCamera.Countdown.ToString() + "s";
			}
		}
        #endregion

         /// <summary>
		/// Event handler for speed change.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnSpeedToolStripMenuItem_Click(object sender, EventArgs e) {

			// Shared by the three speed items; each item's designer Tag ("0", "1", "2") holds the
			// speed value.
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null)
				return;

			int speed = 0;
			// The Tag text is parsed and cast to MotionSpeed. For example, "1" on "Medium" gives
			// the enum value 1. If parsing fails the speed stays unchanged, but the check mark
			// below still moves.
			bool convert = Int32.TryParse(toolStripMenuItem.Tag.ToString(), out speed);
			if (convert) 
				_domeSpeed = (MotionSpeed) Enum.ToObject(typeof (MotionSpeed), speed);

			// Update the speed controls
			foreach (ToolStripMenuItem item in _speedToolStripMenuItem.DropDownItems) {
				if (item == toolStripMenuItem) {
					item.Checked = true;
				} else {
					item.Checked = false;
				}
			}
		}
		
         /// <summary>
		/// Event handler for dome timer. Stops the dome motion.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnDomeTimer_Tick(object sender, EventArgs e) {
			// Disabled first so the timer fires once per command. With a 1000 ms interval, each
			// continuous action runs about one second before Stop.
			_domeTimer.Enabled = false;
			_ptzCamera.Stop();
		}
		
         /// <summary>
         /// Move, continuous zoom, focus and iris handlers all follow this pattern: start a
         /// continuous action at _domeSpeed, then arm the timer that stops it.
         /// </summary>
         private void OnMoveUpToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Up, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveUpRightToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Upright, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveRightToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Right, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveDownRightToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Downright, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveDownToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Down, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveDownLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Downleft, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Left, _domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnMoveUpLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.Move(MotionDirection.Upleft, _domeSpeed);
			_domeTimer.Enabled = true;
		}

        #region Dome Control Methods
         /// <summary>
		/// Event handler for center up left context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnCenterUpLeftToolStripMenuItem_Click(object sender, EventArgs e) {
            // Center targets are fixed quarter points of the source image; each corner handler
            // differs only in the percentages passed.
            Point p = GetPercentagePosition(25, 25);
            _ptzCamera.Center(p.X, p.Y);
		}

		/// <summary>
		/// Event handler for center up right context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnCenterUpRightToolStripMenuItem_Click(object sender, EventArgs e) {
			// Same as up-left but at 75% across and 25% down.
			Point p = GetPercentagePosition(75, 25);
            _ptzCamera.Center(p.X, p.Y);
		}

		/// <summary>
		/// Event handler for center down left context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnCenterDownLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			// 25% across and 75% down of the source image.
			Point p = GetPercentagePosition(25, 75);
			_ptzCamera.Center(p.X, p.Y);
		}

		/// <summary>
		/// Event handler for center down right context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnCenterDownRightToolStripMenuItem_Click(object sender, EventArgs e) {
			// 75% across and 75% down of the source image.
			Point p = GetPercentagePosition(75, 75);
			_ptzCamera.Center(p.X, p.Y);
		}
		
         /// <summary>
         /// Relies on the shared timer to end the zoom. No stop is sent here.
         /// </summary>
         private void OnZoomInToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.ZoomIn(_domeSpeed);
			_domeTimer.Enabled = true;
		}
		
         private void OnZoomOutToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.ZoomOut(_domeSpeed);
			_domeTimer.Enabled = true;
		}

		/// <summary>
		/// Event handler for zoom up left context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnZoomUpLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			// Area zoom uses the same quarter points as centering, with 400 passed unchanged as
			// the third argument.
			Point p = GetPercentagePosition(25, 25);
            int areaZoomSize = 400;
            _ptzCamera.AreaZoom(p.X, p.Y, areaZoomSize);
		}

		/// <summary>
		/// Event handler for zoom up right context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnZoomUpRightToolStripMenuItem_Click(object sender, EventArgs e) {
			// Same as zoom up-left but at 75% across and 25% down.
			Point p = GetPercentagePosition(75, 25);
            int areaZoomSize = 400;
            _ptzCamera.AreaZoom(p.X, p.Y, areaZoomSize);
		}

		/// <summary>
		/// Event handler for zoom down left context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnZoomDownLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			// 25% across and 75% down, same area value.
			Point p = GetPercentagePosition(25, 75);
            int areaZoomSize = 400;
            _ptzCamera.AreaZoom(p.X, p.Y, areaZoomSize);
		}

		/// <summary>
		/// Event handler for zoom down right context menu.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The <see cref="T:System.EventArgs"/> instance containing the event data.
		/// </param>
		private void OnZoomDownRightToolStripMenuItem_Click(object sender, EventArgs e) {
			// 75% across and 75% down, same area value.
			Point p = GetPercentagePosition(75, 75);
            int areaZoomSize = 400;
            _ptzCamera.AreaZoom(p.X, p.Y, areaZoomSize);
		}
		
         private void OnUnzoomToolStripMenuItem_Click(object sender, EventArgs e) {
			// One-shot command; the timer is not started because no continuous motion is begun.
			_ptzCamera.UnZoom();
		}

		private void OnFocusNearToolStripMenuItem_Click(object sender, EventArgs e) {
			// Continuous focus change stopped by the timer after one interval.
			_ptzCamera.FocusNear(_domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnFocusFarToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.FocusFar(_domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnIrisOpenToolStripMenuItem_Click(object sender, EventArgs e) {
			// Continuous iris change stopped by the timer after one interval.
			_ptzCamera.IrisOpen(_domeSpeed);
			_domeTimer.Enabled = true;
		}

		private void OnIrisCloseToolStripMenuItem_Click(object sender, EventArgs e) {
			_ptzCamera.IrisClose(_domeSpeed);
			_domeTimer.Enabled = true;
		}
        #endregion

        #region Dome PresetMenu
        private void UpdatePresetsMenu() {
			// Clear removes the previous items and their handlers, so repeated openings do not
			// pile up duplicates.
			_presetsToolStripMenuItem.DropDownItems.Clear();

			foreach (string presetName in _ptzCamera.Presets) {
				ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)_presetsToolStripMenuItem.DropDownItems.Add(presetName);
				toolStripMenuItem.Text = presetName;
				toolStripMenuItem.Click += OnPresetItem_Click;
				// CurrentPreset is compared by value. A null current preset leaves every item
				// unchecked.
				if (_ptzCamera.CurrentPreset != null && _ptzCamera.CurrentPreset.Equals(presetName))
					toolStripMenuItem.Checked = true;
			}
		}

		private void OnPresetItem_Click (object sender, EventArgs e) {
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null)
				return;

			// The item text is the preset name itself, so the caption and the command argument
			// cannot disagree.
			_ptzCamera.Preset(toolStripMenuItem.Text);
		}
        #endregion

        #region Dome Programs
        private void UpdateProgramsMenu() {
			// Rebuilt the same way as presets, from the camera's current program list.
			_programsToolStripMenuItem.DropDownItems.Clear();

			foreach (string programName in _ptzCamera.Programs) {
				ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)_programsToolStripMenuItem.DropDownItems.Add(programName);
				toolStripMenuItem.Text = programName;
				toolStripMenuItem.Click += OnProgramItem_Click;
				// A program is checked when its name equals CurrentProgram, which the click
				// handler uses as a running flag.
				if (_ptzCamera.CurrentProgram != null && _ptzCamera.CurrentProgram.Equals(programName))
					toolStripMenuItem.Checked = true;
			}
		}

		private void OnProgramItem_Click (object sender, EventArgs e) {
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem == null)
				return;

			// The check mark reflects the state when the menu was built. A checked program is
			// stopped and an unchecked one started.
			if (toolStripMenuItem.Checked) {
				_ptzCamera.StopProgram(toolStripMenuItem.Text);
			} else {
				_ptzCamera.StartProgram(toolStripMenuItem.Text);
			}
		}
        #endregion

         private void OnActivitySearchEventReceived(object aSource, ActivitySearchEventArgs aArgs)
        {
            // The event comes on the SDK's reader thread, which must not wait for the dialog: the
            // dialog is shown modal on the GUI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ActivitySearchEventArgs>(OnActivitySearchEventReceived), new object[] { aSource, aArgs });
                return;
            }
            // The dialog gets the raw event args; ShowDialog blocks this GUI-thread call until the
            // user closes it.
            ActivitySearchDialog dialog = new ActivitySearchDialog(aArgs);
            dialog.ShowDialog();
        }

        private void OnHourlyActivityMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                // Hourly and daily searches pass the current local time unchanged and let the
                // channel work out the period.
                _videoStream.SearchActivity(DateTime.Now, SearchType.Hour);
            }
        }
        private void OnDailyActivityMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                _videoStream.SearchActivity(DateTime.Now, SearchType.Day);
            }
        }
        private void OnMonthlyActivityMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                DateTime now = DateTime.Now;

                // set the time to the monthly start : year, month, 1, 00:00:00 (UTC)
                DateTime startOfMonth = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
                _videoStream.SearchActivity(startOfMonth, SearchType.Month);
            }
        }
        private void OnYearlyActivityMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                DateTime now = DateTime.Now;

                // set the time to the yearly start : year, 1, 1, 00:00:00 (UTC)
                DateTime startOfYear = new DateTime(now.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
                _videoStream.SearchActivity(startOfYear, SearchType.Year);
            }
        }

        private void OnMotionOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                // Setting the property is the whole request; the check marks pick it up the next
                // time the menu opens.
                _videoStream.VideoStreamingType = VideoStreamingType.MotionOnly;
            }
        }
        private void OnFullRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                _videoStream.VideoStreamingType = VideoStreamingType.FullRate;
            }
        }
        private void OnJpegFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                // Changing format can change the incoming FOURCC; the info label follows from the
                // next displayed frame.
                _videoStream.VideoStreamingFormat = VideoStreamingFormat.JPEG;
            }
        }
        private void OnNativeFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_videoStream != null)
            {
                _videoStream.VideoStreamingFormat = VideoStreamingFormat.Native;
            }
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Builds all child controls, menus and the 1000 ms dome timer and wires their click
        /// handlers. The constructor reparents two labels and rebuilds the video menu afterwards,
        /// so it must run first.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoStreamControl));
            this._streamToolStrip = new System.Windows.Forms.ToolStrip();
            this._domeControlButton = new System.Windows.Forms.ToolStripButton();
            this._streamPanelCloseButton = new System.Windows.Forms.ToolStripButton();
            this._contextMenuStripDome = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._speedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._speed1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._speed2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._speed4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._domeSeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._moveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveUpRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveDownRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveDownLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._moveUpLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._centerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._centerUpLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._centerUpRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._centerDownLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._centerDownRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._areaZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomUpLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomUpRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomDownLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomDownRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._unzoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._focusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._focusNearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._focusFarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._irisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._irisOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._irisCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._presetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._programsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._domeTimer = new System.Windows.Forms.Timer(this.components);
            this._labelBandwidthInfo = new System.Windows.Forms.Label();
            this._labelStreamInfo = new System.Windows.Forms.Label();
            this._panelImage = new System.Windows.Forms.Panel();
            this._labelError = new System.Windows.Forms.Label();
            this._labelDome = new System.Windows.Forms.Label();
            this._streamPictureBox = new System.Windows.Forms.PictureBox();
            this._contextMenuStripVideoStream = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._activitySearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._hourlyActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dailyActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._monthlyActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._yearlyActivityMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._videoStreamTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._fullRateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._motionOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._videoStreamFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._jpegFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._nativeFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._labelImageInfo = new System.Windows.Forms.Label();
            this._streamToolStrip.SuspendLayout();
            this._contextMenuStripDome.SuspendLayout();
            this._panelImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._streamPictureBox)).BeginInit();
            this._contextMenuStripVideoStream.SuspendLayout();
            this.SuspendLayout();
            // 
            // _streamToolStrip
            // 
            this._streamToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this._streamToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this._streamToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._domeControlButton,
            this._streamPanelCloseButton});
            this._streamToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this._streamToolStrip.Location = new System.Drawing.Point(0, 0);
            this._streamToolStrip.Name = "_streamToolStrip";
            this._streamToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this._streamToolStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._streamToolStrip.Size = new System.Drawing.Size(67, 31);
            this._streamToolStrip.TabIndex = 10;
            // 
            // _domeControlButton
            // 
            this._domeControlButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._domeControlButton.Image = ((System.Drawing.Image)(resources.GetObject("_domeControlButton.Image")));
            this._domeControlButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._domeControlButton.Name = "_domeControlButton";
            this._domeControlButton.Size = new System.Drawing.Size(28, 28);
            this._domeControlButton.Text = "Dome control";
            this._domeControlButton.Click += new System.EventHandler(this.OnDomeControlButton_Click);
            // 
            // _streamPanelCloseButton
            // 
            this._streamPanelCloseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._streamPanelCloseButton.Image = ((System.Drawing.Image)(resources.GetObject("_streamPanelCloseButton.Image")));
            this._streamPanelCloseButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this._streamPanelCloseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._streamPanelCloseButton.Name = "_streamPanelCloseButton";
            this._streamPanelCloseButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._streamPanelCloseButton.Size = new System.Drawing.Size(28, 28);
            this._streamPanelCloseButton.Text = "Close panel";
            this._streamPanelCloseButton.Click += new System.EventHandler(this.StreamPanelCloseButton_Click);
            // 
            // _contextMenuStripDome
            // 
            this._contextMenuStripDome.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._openToolStripMenuItem,
            this._speedToolStripMenuItem,
            this._domeSeparatorToolStripMenuItem,
            this._moveToolStripMenuItem,
            this._centerToolStripMenuItem,
            this._zoomToolStripMenuItem,
            this._areaZoomToolStripMenuItem,
            this._unzoomToolStripMenuItem,
            this._focusToolStripMenuItem,
            this._irisToolStripMenuItem,
            this._presetsToolStripMenuItem,
            this._programsToolStripMenuItem});
            this._contextMenuStripDome.Name = "_contextMenuStripDome";
            this._contextMenuStripDome.Size = new System.Drawing.Size(132, 252);
            // 
            // _openToolStripMenuItem
            // 
            this._openToolStripMenuItem.Name = "_openToolStripMenuItem";
            this._openToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._openToolStripMenuItem.Text = "Open";
            this._openToolStripMenuItem.Click += new System.EventHandler(this.OnOpenToolStripMenuItem_Click);
            // 
            // _speedToolStripMenuItem
            // 
            this._speedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._speed1ToolStripMenuItem,
            this._speed2ToolStripMenuItem,
            this._speed4ToolStripMenuItem});
            this._speedToolStripMenuItem.Name = "_speedToolStripMenuItem";
            this._speedToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._speedToolStripMenuItem.Text = "Speed";
            // 
            // _speed1ToolStripMenuItem
            // 
            this._speed1ToolStripMenuItem.Checked = true;
            this._speed1ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this._speed1ToolStripMenuItem.Name = "_speed1ToolStripMenuItem";
            this._speed1ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this._speed1ToolStripMenuItem.Tag = "0";
            this._speed1ToolStripMenuItem.Text = "Slow";
            this._speed1ToolStripMenuItem.Click += new System.EventHandler(this.OnSpeedToolStripMenuItem_Click);
            // 
            // _speed2ToolStripMenuItem
            // 
            this._speed2ToolStripMenuItem.Name = "_speed2ToolStripMenuItem";
            this._speed2ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this._speed2ToolStripMenuItem.Tag = "1";
            this._speed2ToolStripMenuItem.Text = "Medium";
            this._speed2ToolStripMenuItem.Click += new System.EventHandler(this.OnSpeedToolStripMenuItem_Click);
            // 
            // _speed4ToolStripMenuItem
            // 
            this._speed4ToolStripMenuItem.Name = "_speed4ToolStripMenuItem";
            this._speed4ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this._speed4ToolStripMenuItem.Tag = "2";
            this._speed4ToolStripMenuItem.Text = "Fast";
            this._speed4ToolStripMenuItem.Click += new System.EventHandler(this.OnSpeedToolStripMenuItem_Click);
            // 
            // _domeSeparatorToolStripMenuItem
            // 
            this._domeSeparatorToolStripMenuItem.Name = "_domeSeparatorToolStripMenuItem";
            this._domeSeparatorToolStripMenuItem.Size = new System.Drawing.Size(128, 6);
            // 
            // _moveToolStripMenuItem
            // 
            this._moveToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._moveUpToolStripMenuItem,
            this._moveUpRightToolStripMenuItem,
            this._moveRightToolStripMenuItem,
            this._moveDownRightToolStripMenuItem,
            this._moveDownToolStripMenuItem,
            this._moveDownLeftToolStripMenuItem,
            this._moveLeftToolStripMenuItem,
            this._moveUpLeftToolStripMenuItem});
            this._moveToolStripMenuItem.Name = "_moveToolStripMenuItem";
            this._moveToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._moveToolStripMenuItem.Text = "Move";
            // 
            // _moveUpToolStripMenuItem
            // 
            this._moveUpToolStripMenuItem.Name = "_moveUpToolStripMenuItem";
            this._moveUpToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveUpToolStripMenuItem.Text = "Up";
            this._moveUpToolStripMenuItem.Click += new System.EventHandler(this.OnMoveUpToolStripMenuItem_Click);
            // 
            // _moveUpRightToolStripMenuItem
            // 
            this._moveUpRightToolStripMenuItem.Name = "_moveUpRightToolStripMenuItem";
            this._moveUpRightToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveUpRightToolStripMenuItem.Text = "Up right";
            this._moveUpRightToolStripMenuItem.Click += new System.EventHandler(this.OnMoveUpRightToolStripMenuItem_Click);
            // 
            // _moveRightToolStripMenuItem
            // 
            this._moveRightToolStripMenuItem.Name = "_moveRightToolStripMenuItem";
            this._moveRightToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveRightToolStripMenuItem.Text = "Right";
            this._moveRightToolStripMenuItem.Click += new System.EventHandler(this.OnMoveRightToolStripMenuItem_Click);
            // 
            // _moveDownRightToolStripMenuItem
            // 
            this._moveDownRightToolStripMenuItem.Name = "_moveDownRightToolStripMenuItem";
            this._moveDownRightToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveDownRightToolStripMenuItem.Text = "Down right";
            this._moveDownRightToolStripMenuItem.Click += new System.EventHandler(this.OnMoveDownRightToolStripMenuItem_Click);
            // 
            // _moveDownToolStripMenuItem
            // 
            this._moveDownToolStripMenuItem.Name = "_moveDownToolStripMenuItem";
            this._moveDownToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveDownToolStripMenuItem.Text = "Down";
            this._moveDownToolStripMenuItem.Click += new System.EventHandler(this.OnMoveDownToolStripMenuItem_Click);
            // 
            // _moveDownLeftToolStripMenuItem
            // 
            this._moveDownLeftToolStripMenuItem.Name = "_moveDownLeftToolStripMenuItem";
            this._moveDownLeftToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveDownLeftToolStripMenuItem.Text = "Down left";
            this._moveDownLeftToolStripMenuItem.Click += new System.EventHandler(this.OnMoveDownLeftToolStripMenuItem_Click);
            // 
            // _moveLeftToolStripMenuItem
            // 
            this._moveLeftToolStripMenuItem.Name = "_moveLeftToolStripMenuItem";
            this._moveLeftToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveLeftToolStripMenuItem.Text = "Left";
            this._moveLeftToolStripMenuItem.Click += new System.EventHandler(this.OnMoveLeftToolStripMenuItem_Click);
            // 
            // _moveUpLeftToolStripMenuItem
            // 
            this._moveUpLeftToolStripMenuItem.Name = "_moveUpLeftToolStripMenuItem";
            this._moveUpLeftToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._moveUpLeftToolStripMenuItem.Text = "Up left";
            this._moveUpLeftToolStripMenuItem.Click += new System.EventHandler(this.OnMoveUpLeftToolStripMenuItem_Click);
            // 
            // _centerToolStripMenuItem
            // 
            this._centerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._centerUpLeftToolStripMenuItem,
            this._centerUpRightToolStripMenuItem,
            this._centerDownLeftToolStripMenuItem,
            this._centerDownRightToolStripMenuItem});
            this._centerToolStripMenuItem.Name = "_centerToolStripMenuItem";
            this._centerToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._centerToolStripMenuItem.Text = "Center";
            // 
            // _centerUpLeftToolStripMenuItem
            // 
            this._centerUpLeftToolStripMenuItem.Name = "_centerUpLeftToolStripMenuItem";
            this._centerUpLeftToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._centerUpLeftToolStripMenuItem.Text = "Up left";
            this._centerUpLeftToolStripMenuItem.Click += new System.EventHandler(this.OnCenterUpLeftToolStripMenuItem_Click);
            // 
            // _centerUpRightToolStripMenuItem
            // 
            this._centerUpRightToolStripMenuItem.Name = "_centerUpRightToolStripMenuItem";
            this._centerUpRightToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._centerUpRightToolStripMenuItem.Text = "Up right";
            this._centerUpRightToolStripMenuItem.Click += new System.EventHandler(this.OnCenterUpRightToolStripMenuItem_Click);
            // 
            // _centerDownLeftToolStripMenuItem
            // 
            this._centerDownLeftToolStripMenuItem.Name = "_centerDownLeftToolStripMenuItem";
            this._centerDownLeftToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._centerDownLeftToolStripMenuItem.Text = "Down left";
            this._centerDownLeftToolStripMenuItem.Click += new System.EventHandler(this.OnCenterDownLeftToolStripMenuItem_Click);
            // 
            // _centerDownRightToolStripMenuItem
            // 
            this._centerDownRightToolStripMenuItem.Name = "_centerDownRightToolStripMenuItem";
            this._centerDownRightToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this._centerDownRightToolStripMenuItem.Text = "Down right";
            this._centerDownRightToolStripMenuItem.Click += new System.EventHandler(this.OnCenterDownRightToolStripMenuItem_Click);
            // 
            // _zoomToolStripMenuItem
            // 
            this._zoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._zoomInToolStripMenuItem,
            this._zoomOutToolStripMenuItem});
            this._zoomToolStripMenuItem.Name = "_zoomToolStripMenuItem";
            this._zoomToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._zoomToolStripMenuItem.Text = "Zoom";
            // 
            // _zoomInToolStripMenuItem
            // 
            this._zoomInToolStripMenuItem.Name = "_zoomInToolStripMenuItem";
            this._zoomInToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this._zoomInToolStripMenuItem.Text = "Zoom in";
            this._zoomInToolStripMenuItem.Click += new System.EventHandler(this.OnZoomInToolStripMenuItem_Click);
            // 
            // _zoomOutToolStripMenuItem
            // 
            this._zoomOutToolStripMenuItem.Name = "_zoomOutToolStripMenuItem";
            this._zoomOutToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this._zoomOutToolStripMenuItem.Text = "Zoom out";
            this._zoomOutToolStripMenuItem.Click += new System.EventHandler(this.OnZoomOutToolStripMenuItem_Click);
            // 
            // _areaZoomToolStripMenuItem
            // 
            this._areaZoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._zoomUpLeftToolStripMenuItem,
            this._zoomUpRightToolStripMenuItem,
            this._zoomDownLeftToolStripMenuItem,
            this._zoomDownRightToolStripMenuItem});
            this._areaZoomToolStripMenuItem.Name = "_areaZoomToolStripMenuItem";
            this._areaZoomToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._areaZoomToolStripMenuItem.Text = "Area zoom";
            // 
            // _zoomUpLeftToolStripMenuItem
            // 
            this._zoomUpLeftToolStripMenuItem.Name = "_zoomUpLeftToolStripMenuItem";
            this._zoomUpLeftToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this._zoomUpLeftToolStripMenuItem.Text = "Zoom up left";
            this._zoomUpLeftToolStripMenuItem.Click += new System.EventHandler(this.OnZoomUpLeftToolStripMenuItem_Click);
            // 
            // _zoomUpRightToolStripMenuItem
            // 
            this._zoomUpRightToolStripMenuItem.Name = "_zoomUpRightToolStripMenuItem";
            this._zoomUpRightToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this._zoomUpRightToolStripMenuItem.Text = "Zoom up right";
            this._zoomUpRightToolStripMenuItem.Click += new System.EventHandler(this.OnZoomUpRightToolStripMenuItem_Click);
            // 
            // _zoomDownLeftToolStripMenuItem
            // 
            this._zoomDownLeftToolStripMenuItem.Name = "_zoomDownLeftToolStripMenuItem";
            this._zoomDownLeftToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this._zoomDownLeftToolStripMenuItem.Text = "Zoom down left";
            this._zoomDownLeftToolStripMenuItem.Click += new System.EventHandler(this.OnZoomDownLeftToolStripMenuItem_Click);
            // 
            // _zoomDownRightToolStripMenuItem
            // 
            this._zoomDownRightToolStripMenuItem.Name = "_zoomDownRightToolStripMenuItem";
            this._zoomDownRightToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this._zoomDownRightToolStripMenuItem.Text = "Zoom down right";
            this._zoomDownRightToolStripMenuItem.Click += new System.EventHandler(this.OnZoomDownRightToolStripMenuItem_Click);
            // 
            // _unzoomToolStripMenuItem
            // 
            this._unzoomToolStripMenuItem.Name = "_unzoomToolStripMenuItem";
            this._unzoomToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._unzoomToolStripMenuItem.Text = "Unzoom";
            this._unzoomToolStripMenuItem.Click += new System.EventHandler(this.OnUnzoomToolStripMenuItem_Click);
            // 
            // _focusToolStripMenuItem
            // 
            this._focusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._focusNearToolStripMenuItem,
            this._focusFarToolStripMenuItem});
            this._focusToolStripMenuItem.Name = "_focusToolStripMenuItem";
            this._focusToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._focusToolStripMenuItem.Text = "Focus";
            // 
            // _focusNearToolStripMenuItem
            // 
            this._focusNearToolStripMenuItem.Name = "_focusNearToolStripMenuItem";
            this._focusNearToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this._focusNearToolStripMenuItem.Text = "Near";
            this._focusNearToolStripMenuItem.Click += new System.EventHandler(this.OnFocusNearToolStripMenuItem_Click);
            // 
            // _focusFarToolStripMenuItem
            // 
            this._focusFarToolStripMenuItem.Name = "_focusFarToolStripMenuItem";
            this._focusFarToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this._focusFarToolStripMenuItem.Text = "Far";
            this._focusFarToolStripMenuItem.Click += new System.EventHandler(this.OnFocusFarToolStripMenuItem_Click);
            // 
            // _irisToolStripMenuItem
            // 
            this._irisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._irisOpenToolStripMenuItem,
            this._irisCloseToolStripMenuItem});
            this._irisToolStripMenuItem.Name = "_irisToolStripMenuItem";
            this._irisToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._irisToolStripMenuItem.Text = "Iris";
            // 
            // _irisOpenToolStripMenuItem
            // 
            this._irisOpenToolStripMenuItem.Name = "_irisOpenToolStripMenuItem";
            this._irisOpenToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this._irisOpenToolStripMenuItem.Text = "Open";
            this._irisOpenToolStripMenuItem.Click += new System.EventHandler(this.OnIrisOpenToolStripMenuItem_Click);
            // 
            // _irisCloseToolStripMenuItem
            // 
            this._irisCloseToolStripMenuItem.Name = "_irisCloseToolStripMenuItem";
            this._irisCloseToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this._irisCloseToolStripMenuItem.Text = "Close";
            this._irisCloseToolStripMenuItem.Click += new System.EventHandler(this.OnIrisCloseToolStripMenuItem_Click);
            // 
            // _presetsToolStripMenuItem
            // 
            this._presetsToolStripMenuItem.Name = "_presetsToolStripMenuItem";
            this._presetsToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._presetsToolStripMenuItem.Text = "Presets";
            // 
            // _programsToolStripMenuItem
            // 
            this._programsToolStripMenuItem.Name = "_programsToolStripMenuItem";
            this._programsToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this._programsToolStripMenuItem.Text = "Programs";
            // 
            // _domeTimer
            // 
            this._domeTimer.Interval = 1000;
            this._domeTimer.Tick += new System.EventHandler(this.OnDomeTimer_Tick);
            // 
            // _labelBandwidthInfo
            // 
            this._labelBandwidthInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._labelBandwidthInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelBandwidthInfo.Location = new System.Drawing.Point(0, 228);
            this._labelBandwidthInfo.Margin = new System.Windows.Forms.Padding(0);
            this._labelBandwidthInfo.Name = "_labelBandwidthInfo";
            this._labelBandwidthInfo.Size = new System.Drawing.Size(283, 17);
            this._labelBandwidthInfo.TabIndex = 17;
            // 
            // _labelStreamInfo
            // 
            this._labelStreamInfo.BackColor = System.Drawing.Color.Transparent;
            this._labelStreamInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelStreamInfo.ForeColor = System.Drawing.SystemColors.HighlightText;
            this._labelStreamInfo.Location = new System.Drawing.Point(65, 0);
            this._labelStreamInfo.Margin = new System.Windows.Forms.Padding(0);
            this._labelStreamInfo.Name = "_labelStreamInfo";
            this._labelStreamInfo.Size = new System.Drawing.Size(211, 18);
            this._labelStreamInfo.TabIndex = 16;
            this._labelStreamInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _panelImage
            // 
            this._panelImage.BackColor = System.Drawing.Color.Black;
            this._panelImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._panelImage.Controls.Add(this._labelError);
            this._panelImage.Controls.Add(this._labelDome);
            this._panelImage.Controls.Add(this._streamPictureBox);
            this._panelImage.Controls.Add(this._labelStreamInfo);
            this._panelImage.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelImage.Location = new System.Drawing.Point(0, 0);
            this._panelImage.Name = "_panelImage";
            this._panelImage.Size = new System.Drawing.Size(283, 207);
            this._panelImage.TabIndex = 19;
            // 
            // _labelError
            // 
            this._labelError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._labelError.AutoSize = true;
            this._labelError.BackColor = System.Drawing.Color.Transparent;
            this._labelError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelError.ForeColor = System.Drawing.Color.Red;
            this._labelError.Location = new System.Drawing.Point(8, 167);
            this._labelError.Name = "_labelError";
            this._labelError.Size = new System.Drawing.Size(0, 13);
            this._labelError.TabIndex = 26;
            // 
            // _labelDome
            // 
            this._labelDome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._labelDome.BackColor = System.Drawing.Color.Transparent;
            this._labelDome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelDome.ForeColor = System.Drawing.Color.Fuchsia;
            this._labelDome.Location = new System.Drawing.Point(233, 167);
            this._labelDome.Name = "_labelDome";
            this._labelDome.Size = new System.Drawing.Size(38, 13);
            this._labelDome.TabIndex = 25;
            this._labelDome.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this._labelDome.Visible = false;
            // 
            // _streamPictureBox
            // 
            this._streamPictureBox.BackColor = System.Drawing.Color.Black;
            this._streamPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._streamPictureBox.Location = new System.Drawing.Point(6, 11);
            this._streamPictureBox.Margin = new System.Windows.Forms.Padding(0);
            this._streamPictureBox.Name = "_streamPictureBox";
            this._streamPictureBox.Size = new System.Drawing.Size(265, 184);
            this._streamPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._streamPictureBox.TabIndex = 19;
            this._streamPictureBox.TabStop = false;
            // 
            // _contextMenuStripVideoStream
            // 
            this._contextMenuStripVideoStream.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._activitySearchToolStripMenuItem,
            this._videoStreamTypeToolStripMenuItem,
            this._videoStreamFormatToolStripMenuItem});
            this._contextMenuStripVideoStream.Name = "contextMenuStripActivity";
            this._contextMenuStripVideoStream.Size = new System.Drawing.Size(186, 70);
            // 
            // _activitySearchToolStripMenuItem
            // 
            this._activitySearchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._hourlyActivityMenuItem,
            this._dailyActivityMenuItem,
            this._monthlyActivityMenuItem,
            this._yearlyActivityMenuItem});
            this._activitySearchToolStripMenuItem.Name = "_activitySearchToolStripMenuItem";
            this._activitySearchToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this._activitySearchToolStripMenuItem.Text = "Activity Search";
            // 
            // _hourlyActivityMenuItem
            // 
            this._hourlyActivityMenuItem.Name = "_hourlyActivityMenuItem";
            this._hourlyActivityMenuItem.Size = new System.Drawing.Size(110, 22);
            this._hourlyActivityMenuItem.Text = "Hour";
            this._hourlyActivityMenuItem.Click += new System.EventHandler(this.OnHourlyActivityMenuItem_Click);
            // 
            // _dailyActivityMenuItem
            // 
            this._dailyActivityMenuItem.Name = "_dailyActivityMenuItem";
            this._dailyActivityMenuItem.Size = new System.Drawing.Size(110, 22);
            this._dailyActivityMenuItem.Text = "Day";
            this._dailyActivityMenuItem.Click += new System.EventHandler(this.OnDailyActivityMenuItem_Click);
            // 
            // _monthlyActivityMenuItem
            // 
            this._monthlyActivityMenuItem.Name = "_monthlyActivityMenuItem";
            this._monthlyActivityMenuItem.Size = new System.Drawing.Size(110, 22);
            this._monthlyActivityMenuItem.Text = "Month";
            this._monthlyActivityMenuItem.Click += new System.EventHandler(this.OnMonthlyActivityMenuItem_Click);
            // 
            // _yearlyActivityMenuItem
            // 
            this._yearlyActivityMenuItem.Name = "_yearlyActivityMenuItem";
            this._yearlyActivityMenuItem.Size = new System.Drawing.Size(110, 22);
            this._yearlyActivityMenuItem.Text = "Year";
            this._yearlyActivityMenuItem.Click += new System.EventHandler(this.OnYearlyActivityMenuItem_Click);
            // 
            // _videoStreamTypeToolStripMenuItem
            // 
            this._videoStreamTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fullRateToolStripMenuItem,
            this._motionOnlyToolStripMenuItem});
            this._videoStreamTypeToolStripMenuItem.Name = "_videoStreamTypeToolStripMenuItem";
            this._videoStreamTypeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this._videoStreamTypeToolStripMenuItem.Text = "Video Stream Type";
            // 
            // _fullRateToolStripMenuItem
            // 
            this._fullRateToolStripMenuItem.Name = "_fullRateToolStripMenuItem";
            this._fullRateToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this._fullRateToolStripMenuItem.Text = "Full Rate";
            this._fullRateToolStripMenuItem.Click += new System.EventHandler(this.OnFullRateToolStripMenuItem_Click);
            // 
            // _motionOnlyToolStripMenuItem
            // 
            this._motionOnlyToolStripMenuItem.Name = "_motionOnlyToolStripMenuItem";
            this._motionOnlyToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this._motionOnlyToolStripMenuItem.Text = "Motion Only";
            this._motionOnlyToolStripMenuItem.Click += new System.EventHandler(this.OnMotionOnlyToolStripMenuItem_Click);
            // 
            // _videoStreamFormatToolStripMenuItem
            // 
            this._videoStreamFormatToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._jpegFormatToolStripMenuItem,
            this._nativeFormatToolStripMenuItem});
            this._videoStreamFormatToolStripMenuItem.Name = "_videoStreamFormatToolStripMenuItem";
            this._videoStreamFormatToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this._videoStreamFormatToolStripMenuItem.Text = "Video Stream Format";
            // 
            // _jpegFormatToolStripMenuItem
            // 
            this._jpegFormatToolStripMenuItem.Name = "_jpegFormatToolStripMenuItem";
            this._jpegFormatToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this._jpegFormatToolStripMenuItem.Text = "JPEG";
            this._jpegFormatToolStripMenuItem.Click += new System.EventHandler(this.OnJpegFormatToolStripMenuItem_Click);
            // 
            // _nativeFormatToolStripMenuItem
            // 
            this._nativeFormatToolStripMenuItem.Name = "_nativeFormatToolStripMenuItem";
            this._nativeFormatToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this._nativeFormatToolStripMenuItem.Text = "Native";
            this._nativeFormatToolStripMenuItem.Click += new System.EventHandler(this.OnNativeFormatToolStripMenuItem_Click);
            // 
            // _labelImageInfo
            // 
            this._labelImageInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._labelImageInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelImageInfo.Location = new System.Drawing.Point(0, 211);
            this._labelImageInfo.Margin = new System.Windows.Forms.Padding(0);
            this._labelImageInfo.Name = "_labelImageInfo";
            this._labelImageInfo.Size = new System.Drawing.Size(283, 17);
            this._labelImageInfo.TabIndex = 20;
            // 
            // VideoStreamControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this._labelImageInfo);
            this.Controls.Add(this._streamToolStrip);
            this.Controls.Add(this._panelImage);
            this.Controls.Add(this._labelBandwidthInfo);
            this.Name = "VideoStreamControl";
            this.Size = new System.Drawing.Size(283, 245);
            this._streamToolStrip.ResumeLayout(false);
            this._streamToolStrip.PerformLayout();
            this._contextMenuStripDome.ResumeLayout(false);
            this._panelImage.ResumeLayout(false);
            this._panelImage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._streamPictureBox)).EndInit();
            this._contextMenuStripVideoStream.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
