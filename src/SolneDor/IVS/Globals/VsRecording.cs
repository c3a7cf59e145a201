/*
 * Holds the recording settings of a video source: whether recording is on, size and time limits,
 * frame rate, image size, compression, I-frame distance, bandwidth and export.
 * CreateRecordingConfig turns them into the RecordingConfig carried by VideoSourceConfiguredArgs.
 * Copy builds a new instance through createCopy and doCopy.
 */
using System;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VsRecording
  {
    #region Members

    public bool RecordingEnabled = true;
    public long MaxRecordingSize = 1048576000;
    public long MaxRecordingTime = 259200000;
    public int Framerate = 2000;
    public CameraResolution ImageSize = new CameraResolution("", "640x480", 640, 480);
    public int Compression = 50000;
    public int IFrameDistance = 1000;
    public int BandWidth = 4194304;
    public bool TimeBasedRecording = false;
    public bool Export = true;
    public int BandwidthControl;
    
    #endregion Members

    public VsRecording()
    {
    }

    public VideoSourceConfiguredArgs.RecordingConfig CreateRecordingConfig()
    {
      // Resolution takes the display string of ImageSize. IFrameDistance, Export and
      // BandwidthControl are not part of the config.
      return new VideoSourceConfiguredArgs.RecordingConfig()
      {
        Enabled = this.RecordingEnabled,
        Resolution = this.ImageSize.DisplayResolution,
        Framerate = this.Framerate,
        Compression = this.Compression,
        BandWidth = this.BandWidth,
        TimeBasedRecording = this.TimeBasedRecording,
        MaxRecordingSize = this.MaxRecordingSize,
        MaxRecordingTime = this.MaxRecordingTime
      };
    }

    #region Copy methods
    
    protected virtual VsRecording createCopy()
    {
      // Subclasses must override this to return their own type, because VideoSourceEntity.doCopy
      // casts the result of Copy to its subclasses.
      return new VsRecording();
    }
    
    protected virtual void doCopy(ref VsRecording vsr)
    {
      vsr.RecordingEnabled = this.RecordingEnabled;
      vsr.TimeBasedRecording = this.TimeBasedRecording;
      vsr.MaxRecordingSize = this.MaxRecordingSize;
      vsr.MaxRecordingTime = this.MaxRecordingTime;
      vsr.Framerate = this.Framerate;
      // ImageSize is rebuilt from its parts so that the copy gets its own CameraResolution.
      vsr.ImageSize = new CameraResolution(this.ImageSize.Resolution, this.ImageSize.DisplayResolution, this.ImageSize.Width, this.ImageSize.Height);
      vsr.Compression = this.Compression;
      vsr.IFrameDistance = this.IFrameDistance;
      vsr.BandWidth = this.BandWidth;
      vsr.Export = this.Export;
    }

    public virtual VsRecording Copy
    {
      get
      {
        VsRecording loRes = createCopy();
        doCopy(ref loRes);
        return loRes;
      }
    }

    #endregion Copy methods 
  }
}
