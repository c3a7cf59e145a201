/*
 * Describes what a camera's pan/tilt/zoom control supports: which continuous, absolute and
 * relative movements, focus, iris and presets it can do, its pan, tilt, zoom and speed ranges, and
 * the levels used for continuous PTZ. The defaults declare no capability. The long constructor
 * sets every field at once, and Copy produces an independent instance through createCopy and
 * doCopy. VideoSourceEntity.doCopy uses Copy when it copies itself.
 */
using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VsFeatures
  {
    #region Members

    public bool CanContinuousPan = false;
    public bool CanContinuousTilt = false;
    public bool CanContinuousZoom = false;
    public bool CanAbsolutePan = false;
    public bool CanAbsoluteTilt = false;
    public bool CanAbsoluteZoom = false;
    public bool CanRelativePan = false;
    public bool CanRelativeTilt = false;
    public bool CanRelativeZoom = false;
    public bool CanFocus = false;
    public bool CanAutoFocus = false;
    public bool CanIris = false;
    public bool CanAutoIris = false;
    public bool CanNullLux = false;
    /// <summary>
    /// Default ranges are pan -180000..180000, tilt 0..90000, and zoom and speed 0..100000. The
    /// long constructor replaces all of them.
    /// </summary>
    public int MinPan = -180000;
    public int MaxPan = 180000;
    public int MinTilt = 0;
    public int MaxTilt = 90000;
    public int MinZoom = 0;
    public int MaxZoom = 100000;
    public int MinSpeed = 0;
    public int MaxSpeed = 100000;
    public bool CanPreset = false;

    public long PTZMinContinuousLevel = 10000;
    public long PTZMaxContinuousLevel = 100000;
    public long PTZContinuousSpeedFactor = 1000;
    
    #endregion Members

    #region Constructors

    /// <summary>
    /// Used by createCopy; it leaves every default in place.
    /// </summary>
    public VsFeatures()
    {
    }

    /// <summary>
    /// Parameters follow the field order except canPreset, which comes after canNullLux and before
    /// the integer ranges. Swapping two arguments of the same type still compiles, so callers must
    /// match this order exactly.
    /// </summary>
    public VsFeatures(bool canContinuousPan,
                      bool canContinuousTilt,
                      bool canContinuousZoom,
                      bool canAbsolutePan,
                      bool canAbsoluteTilt,
                      bool canAbsoluteZoom,
                      bool canRelativePan,
                      bool canRelativeTilt,
                      bool canRelativeZoom,
                      bool canFocus,
                      bool canAutoFocus,
                      bool canIris,
                      bool canAutoIris,
                      bool canNullLux,
                      bool canPreset,
                      int minPan,
                      int maxPan,
                      int minTilt,
                      int maxTilt,
                      int minZoom,
                      int maxZoom,
                      int minSpeed, 
                      int maxSpeed,
                      long ptzMinContinuousLevel,
                      long ptzMaxContinuousLevel,
                      long ptzContinuousSpeedFactor)
    {
      this.CanContinuousPan = canContinuousPan;
      this.CanContinuousTilt = canContinuousTilt;
      this.CanContinuousZoom = canContinuousZoom;
      this.CanAbsolutePan = canAbsolutePan;
      this.CanAbsoluteTilt = canAbsoluteTilt;
      this.CanAbsoluteZoom = canAbsoluteZoom;
      this.CanRelativePan = canRelativePan;
      this.CanRelativeTilt = canRelativeTilt;
      this.CanRelativeZoom = canRelativeZoom;
      this.CanFocus = canFocus;
      this.CanAutoFocus = canAutoFocus;
      this.CanAutoIris = canAutoIris;
      this.CanIris = canIris;
      this.CanNullLux = canNullLux;
      this.CanPreset = canPreset;
      this.MinPan = minPan;
      this.MaxPan = maxPan;
      this.MinTilt = minTilt;
      this.MaxTilt = maxTilt;
      this.MinZoom = minZoom;
      this.MaxZoom = maxZoom;
      this.MinSpeed = minSpeed;
      this.MaxSpeed = maxSpeed;
      this.PTZMinContinuousLevel = ptzMinContinuousLevel;
      this.PTZMaxContinuousLevel = ptzMaxContinuousLevel;
      this.PTZContinuousSpeedFactor = ptzContinuousSpeedFactor;
    }
    #endregion Constructors

    #region Methods

    #region Copy methods
    
    protected virtual VsFeatures createCopy()
    {
      // Subclasses must override this to return their own type; otherwise Copy yields a plain
      // VsFeatures.
      return new VsFeatures();
    }
    
    protected virtual void doCopy(ref VsFeatures vsFeatures)
    {
      // Every field is copied here. A newly added field must be added here too, or copies will
      // keep its default value.
      vsFeatures.CanContinuousPan = this.CanContinuousPan;
      vsFeatures.CanContinuousTilt = this.CanContinuousTilt;
      vsFeatures.CanContinuousZoom = this.CanContinuousZoom;
      vsFeatures.CanAbsolutePan = this.CanAbsolutePan;
      vsFeatures.CanAbsoluteTilt = this.CanAbsoluteTilt;
      vsFeatures.CanAbsoluteZoom = this.CanAbsoluteZoom;
      vsFeatures.CanRelativePan = this.CanRelativePan;
      vsFeatures.CanRelativeTilt = this.CanRelativeTilt;
      vsFeatures.CanRelativeZoom = this.CanRelativeZoom;
      vsFeatures.CanFocus = this.CanFocus;
      vsFeatures.CanAutoFocus = this.CanAutoFocus;
      vsFeatures.CanIris = this.CanIris;
      vsFeatures.CanAutoIris = this.CanAutoIris;
      vsFeatures.CanNullLux = this.CanNullLux;
      vsFeatures.CanPreset = this.CanPreset;
      vsFeatures.MinPan = this.MinPan;
      vsFeatures.MaxPan = this.MaxPan;
      vsFeatures.MinTilt = this.MinTilt;
      vsFeatures.MaxTilt = this.MaxTilt;
      vsFeatures.MinZoom = this.MinZoom;
      vsFeatures.MaxZoom = this.MaxZoom;
      vsFeatures.MinSpeed = this.MinSpeed;
      vsFeatures.MaxSpeed = this.MaxSpeed;
      vsFeatures.PTZMinContinuousLevel = this.PTZMinContinuousLevel;
      vsFeatures.PTZMaxContinuousLevel = this.PTZMaxContinuousLevel;
      vsFeatures.PTZContinuousSpeedFactor = this.PTZContinuousSpeedFactor;
    }

    public virtual VsFeatures Copy
    {
      get
      {
        // createCopy supplies the instance and doCopy fills it. Both are virtual, so subclasses
        // can extend either step.
        VsFeatures loRes = createCopy();
        doCopy(ref loRes);
        return loRes;
      }
    }

    #endregion Copy methods 
    #endregion Methods
  }
}
