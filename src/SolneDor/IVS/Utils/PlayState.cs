namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// The play mode of the old archive player's button bar (ButtonControl): a step is a one-shot
    /// state that falls back to Pause.
    /// </summary>
    public enum PlayState
    {
        Stop,
        Pause,
        PlayForward,
        PlayBackward,
        StepForward,
        StepBackward,
        FastForward,
        FastBackward,
        SlowForward,
        SlowBackward
    }

    /// <summary>
    /// The buttons ButtonControl.CreateButtons places, left to right; Separator only adds a gap.
    /// Synchronize is the name ArchivePanel uses for the Sync button.
    /// </summary>
    public enum Buttons
    {
        Sync,
        Synchronize = Sync,
        Separator,
        Stop,
        Pause,
        PlayForward,
        PlayBackward,
        StepForward,
        StepBackward,
        FastForward,
        FastBackward,
        SlowForward,
        SlowBackward
    }
}
