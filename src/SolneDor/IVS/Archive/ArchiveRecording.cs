/*
 * Holds one camera's recording interval as a camera ID with start and stop times.
 */
using System;

using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Layers;

namespace SolneDor.IVS.Archive
{
  public class ArchiveRecording
  {
    public long CameraID;
    public DateTime Start;
    public DateTime Stop;

    public ArchiveRecording()
    {}
  }
}
