namespace SolneDor.IVS.Cameras
{
	/// <summary>
	/// Iris, focus and zero-lux settings of a camera, kept as plain fields with no validation.
	/// </summary>
	public struct IrisFocusState
	{
        public int nAbsIris;
        public int nRelIris;
        public int nIrisSpeed;
        public int nAutoIris;
        public int nAbsFocus;
        public int nRelFocus;
        public int nFocusSpeed;
        public int nAutoFocus;
        public bool bZeroLux;
        public int nAutoZeroLux;
	}

    /// <summary>
    /// Pan, tilt and zoom settings: absolute positions, relative steps and speeds per axis, plus a
    /// center point.
    /// </summary>
    public struct PTZState
    {
        public int nCenterX;
        public int nCenterY;
        public int nAbsPan;
        public int nAbsTilt;
        public int nAbsZoom;
        public int nRelPan;
        public int nRelTilt;
        public int nRelZoom;
        public int nPanSpeed;
        public int nTiltSpeed;
        public int nZoomSpeed;
    }

    /// <summary>
    /// States of the table-driven StateMachine that are not table rows: 0 is idle.
    /// </summary>
    public enum State
    {
        SM_STATE_IDLE = 0
    }

    /// <summary>
    /// Events of the StateMachine that are not table columns: 0 does nothing.
    /// </summary>
    public enum Events
    {
        SM_EVENT_NOP = 0
    }
}
