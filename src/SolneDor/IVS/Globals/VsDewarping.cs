/*
 * Holds the dewarping settings of a video source, together with DewarpingPosition, a plain holder
 * for pan, tilt and zoom. Enabled, manufacturer, type and orientation are serialized. Position and
 * callback are marked XmlIgnore, so they exist only at runtime.
 */
using log4net;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
  public class DewarpingPosition
  {
    public float pan = 0.0f;
    public float tilt = 0.0f;
    public float zoom = 0.0f;

    /// <summary>
    /// This is the only constructor, which causes no trouble for serialization because VsDewarping
    /// excludes the position from XML.
    /// </summary>
    public DewarpingPosition(float pan, float tilt, float zoom)
    {
      this.pan = pan;
      this.tilt = tilt;
      this.zoom = zoom;
    }
  }
  
  [Serializable]
  public class VsDewarping
  {
    public bool Enabled = false;

    public string Manufacturer = string.Empty;
    public DewarpingType DewarpingType = DewarpingType.None;
    public DewarpingOrientation DewarpingOrientation = DewarpingOrientation.None;

    [XmlIgnore]
    public DewarpingPosition DewarpingPosition = null;

    [XmlIgnore]
    public DewarpingCallback DewarpingCallback = null;

    public VsDewarping()
    {

    }

    public VsDewarping(bool Enabled, DewarpingType DewarpingType, DewarpingOrientation DewarpingOrientation)
    {
      this.Enabled = Enabled;
      this.DewarpingType = DewarpingType;
      this.DewarpingOrientation = DewarpingOrientation;
    }
  }
}
