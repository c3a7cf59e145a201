using System;

namespace SolneDor.IVS {
    /// <summary>
    /// Every call returns an Error status rather than throwing, and results come back through out
    /// parameters.
    /// </summary>
    public interface IPTZApi {
        /// <summary>
        /// Will raise twice for each event: first with the absoulte values and second with the normalized values.
        /// </summary>
        event PTZStateChangedHandler PTZStateChanged;
        /// <summary>
        /// Will raise twice for each event: first with the absoulte values and second with the normalized values.
        /// </summary>
        event PTZPositionChangedHandler PTZPositionChanged;

        Error GetPTZState(out PTZState ptzState);
        [Obsolete]
        Error GetPTZFeatures(out PTZFeatures ptzFeatures);
        Error GetPTZPosition(out PTZPosition ptzPosition);
        /// <summary>
        /// Absolute moves set a target position, while the continuous calls below take speeds.
        /// </summary>
        Error PanTiltAbsolute(float newPanValue, float newTiltValue);
        Error ZoomAbsolute(float newZoomValue);
        Error PanTiltContinuous(float panSpeed, float tiltSpeed);
        Error ZoomContinuous(float zoomSpeed);
    }
}
