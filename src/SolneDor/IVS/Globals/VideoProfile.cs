/*
 * Describes one video stream profile of a video source: streaming and display mode, image size,
 * frame rate, compression, bandwidth, audio, transmission and classifications. VideoSourceEntity
 * keeps a list of these and builds its base profiles from its recording settings. ToString formats
 * a short summary.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VideoProfile
  {
    public bool IsStandardProfile = false;

    public string Name = string.Empty;
    public List<int> Classifications = new List<int>();
    public Transmission Transmission = new Transmission(TransmissionType.Unknown);
    public bool AudioEnabled = false;
    public CameraResolution ImageSize = new CameraResolution("", "640x480", 640, 480);
    public string StreamingMode = "";
    public string DisplayMode = "";
    public int Framerate = 2000;
    public int Compression = 50000;
    public int IFrameDistance = 1000;
    public int BandWidth = 4194304;
    public bool FetchPermanently = false;
    public int BandwidthControl;
    public string GenericRTSPUrl = string.Empty;

    public override string ToString()
    {
      string res;

      if (IsStandardProfile)
      {
        // Framerate is divided by 1000 and printed with one decimal, so 2000 becomes "2.0". The
        // standard flag only appends a suffix.
        res = string.Format("{0} {1} {2} {3:F1} Standard Profile", this.GetType().Name, this.StreamingMode, this.ImageSize.DisplayResolution,
                                this.Framerate / 1000.0f);
      }
      else
      {
        res = string.Format("{0} {1} {2} {3:F1}", this.GetType().Name, this.StreamingMode, this.ImageSize.DisplayResolution,
                                this.Framerate / 1000.0f);
      }

      return res;
    }
  }
}
