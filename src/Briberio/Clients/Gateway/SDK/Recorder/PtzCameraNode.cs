using System;
using Briberio.Clients.Gateway.SDK.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
	/// <summary>
	/// A profile of PTZ camera.
	/// </summary>
	public class PtzCameraNode : CameraNode
	{
        #region Constants

        // Dome permissions.
        private const String DomeControlPermission = "DomeControl";
        /// <summary>
        /// Permission names are matched by exact string through HasPermission.
        /// </summary>
        private const String TakeDomeOwnershipPermission = "TakeDomeOwnership";

        // Dome actions.
        private const String AreaZoomAction = "AreaZoom";
        private const String CenterAction = "Center";
        private const String UnzoomAction = "Unzoom";
        private const String ZoomAction = "Zoom";
        private const String FocusAction = "Focus";
        private const String IrisAction = "Iris";

        #endregion

        #region Private data
        
        private HashSet<String> _actions = new HashSet<String>();
        /// <summary>
        /// Starts as empty read-only lists so Programs and Presets never return null, even before
        /// the profile fills them.
        /// </summary>
        private IList<String> _programs = new ReadOnlyCollection<String>(new List<String>(0));
	    private IList<String> _presets = new ReadOnlyCollection<String>(new List<String>(0));
        private String _currentProgram;
	    private String _currentPreset;
	    private Int32 _timeout;

        #endregion

        #region Constructors

        /// <summary>
        /// The node type is fixed at construction. The action set, lists and timeout are filled in
        /// later by the internal setters.
        /// </summary>
        internal PtzCameraNode()
	    {
	        NodeType = Recorder.NodeType.PtzCamera;
	    }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Determines if the dome supports the area zoom function.
        /// </summary>
        public Boolean CanAreaZoom
        {
            // Each Can* capability is true only when the dome reported that exact, case-sensitive
            // action name.
            get { return _actions.Contains(AreaZoomAction); }
        }

        /// <summary>
        /// Determines if the dome supports the center function.
        /// </summary>
        public Boolean CanCenter
        {
            get { return _actions.Contains(CenterAction); }
        }

        /// <summary>
        /// Determines if the dome supports the unzoom function.
        /// </summary>
        public Boolean CanUnzoom
        {
            get { return _actions.Contains(UnzoomAction); }
        }

        /// <summary>
        /// Determines if the dome supports the zoom function.
        /// </summary>
        public Boolean CanZoom
        {
            get { return _actions.Contains(ZoomAction); }
        }

        /// <summary>
        /// Determines if the dome supports the focus function.
        /// </summary>
        public Boolean CanFocus
        {
            get { return _actions.Contains(FocusAction); }
        }

        /// <summary>
        /// Determines if the dome supports the Iris function.
        /// </summary>
        public Boolean CanIris
        {
            get { return _actions.Contains(IrisAction); }
        }

        /// <summary>
        /// Determines if the user has the right to control the dome.
        /// </summary>
        public Boolean CanControlDome
        {
            // The permission counts only while the node is active.
            get { return IsActive && HasPermission(DomeControlPermission); }
        }

        /// <summary>
        /// Determines if the user has the right to take the ownership of the dome.
        /// </summary>
        public Boolean CanTakeDomeOwnership
        {
            get { return IsActive && HasPermission(TakeDomeOwnershipPermission); }
        }

        /// <summary>
        /// A list of dome programs. 
        /// </summary>
        public IList<String> Programs
        {
            get { return _programs; }
        }

        /// <summary>
        /// A list of dome presets. 
        /// </summary>
        public IList<String> Presets
        {
            get { return _presets; }
        }

        /// <summary>
        /// Current program playing in dome
        /// </summary>
        public String CurrentProgram
        {
            internal set { _currentProgram = value; }
            get { return _currentProgram; }
        }

        /// <summary>
        /// Current preset played in dome
        /// </summary>
        public String CurrentPreset
        {
            internal set { _currentPreset = value; }
            get { return _currentPreset; }
        }

        #endregion

        #region Internal methods
        
        /// <summary>
        /// Wraps the list without copying it, so later changes to aProgramList remain visible. A
        /// null list throws ArgumentNullException.
        /// </summary>
        internal void SetPrograms(IList<String> aProgramList)
        {
            _programs = new ReadOnlyCollection<String>(aProgramList);
        }

        internal void SetPresets(IList<String> aPresetList)
        {
            _presets = new ReadOnlyCollection<String>(aPresetList);
        }

        /// <summary>
        /// Keeps the caller's set by reference, so later changes to it change the Can* results.
        /// </summary>
        internal void SetActions(HashSet<String> aActionSet)
        {
            _actions = aActionSet;
        }

        internal Int32 Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }
        #endregion        
    }
}
