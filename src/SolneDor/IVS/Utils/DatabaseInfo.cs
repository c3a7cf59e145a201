/*
 * Describes a multimedia database as zones (path, flags, quota, used space) and contents (sequence
 * counts plus a standard and an alarm track with sizes and timestamps). FromGObject builds it by
 * XML-deserializing the byte array held in the second child of a list GObject. XmlElement
 * attributes give the XmlSerializer the item types of the ArrayList collections.
 */
using System;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
  [Serializable]
  public class DatabaseInfo
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public ZonesArray Zones;
    public ContentsArray Contents;
    public long ServerTimestamp;
    
    #region Analyze GObject

    /// <summary>
    /// Logs and returns null when gobj is not a LIST, when child 1 is not a byte array, or when
    /// deserialization throws; child 0 is never read.
    /// </summary>
    public static DatabaseInfo FromGObject(GObject gobj)
    {
      string dbgHead = "[DatabaseInfo.GetDatabaseInfo]";
      if (gobj.Type != GObject.TYPE.LIST)
      {
        log.Error(dbgHead + " Invalid GObject : " + gobj.ToStringExtended()); 
        return null;
      }
      
      if (gobj.GetChildAt(1).Type != GObject.TYPE.BYTEARRAY)
      {
        log.Error(dbgHead + " Invalid GObject : " + gobj.ToStringExtended()); 
        return null;
      }
      byte[] xmlBytes = gobj.GetChildAt(1).AsByteArray;

      DatabaseInfo dbInfo;
      try
      {
        System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DatabaseInfo));
        System.IO.MemoryStream ms = new System.IO.MemoryStream(xmlBytes.Length);
        ms.Write(xmlBytes, 0, xmlBytes.Length);
        // Rewinds after writing; without the Seek the reader would start at the end of the stream
        // and find no XML.
        ms.Seek(0, System.IO.SeekOrigin.Begin);

        // A null XmlResolver stops the reader from resolving external entities or DTD references.
        System.Xml.XmlReader reader = new System.Xml.XmlTextReader(ms) { XmlResolver = null };

        dbInfo = (DatabaseInfo)xmlSerializer.Deserialize(reader);
      }
      catch (Exception xmlEx)
      {
        log.Error(dbgHead + " Invalid XML-String : " + xmlEx.Message); 
        return null;
      }

      return dbInfo;
    }
    #endregion
  }
    #region Zone Class
   
  [Serializable]
  public class ZonesArray
  {
    /// <summary>
    /// XmlElement on a collection writes each MdbZone as a repeated Zone element directly inside
    /// ZonesArray, with no extra wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlElement(Type = typeof(MdbZone))]
    public System.Collections.ArrayList Zone = new System.Collections.ArrayList();
  }

  [Serializable]
  public class MdbZone
  {
    public string ZonePath;
    public bool IsStartup;
    public bool IsWritable;
    public long Quota;
    public long UsedSpace;
  }
  #endregion

  #region Content
  [Serializable]
  public class ContentsArray
  {
    /// <summary>
    /// Same flattening as ZonesArray: each MdbContent is a repeated Content element.
    /// </summary>
    [System.Xml.Serialization.XmlElement(Type = typeof(MdbContent))]
    public System.Collections.ArrayList Content = new System.Collections.ArrayList();
  }

  [Serializable]
  public class MdbContent
  {
    public long ID;
    public int AmountOfSequences;
    public Track StandardTrack;
    public Track AlarmTrack;
  }

  [Serializable]
  public class Track
  {
    public long MaxSize;
    public long MaxTimerange;
    public long Size;
    public long AmountOfFrames;
    public long FirstTimestamp;
    public long LastTimestamp;
  }
  #endregion
}
