/*
 * Holds a fixed number of byte-array slots plus an ID and type for one installation; equality and
 * hashing use the ID alone.
 */
namespace SolneDor.IVS.CoreServiceProxies
{



  public class DefaultBlob : IBlob
  {

  #region Fields (5) 

    private long _id;
    private byte[][] _data;
    private long _type;
  #endregion Fields 

  #region Constructors (1) 

    public DefaultBlob(System.Guid installationID, int datasize)
    {
      this.InstallationID = installationID;
      // The slot count is fixed here; GetData and SetData throw for an index outside 0 to
      // datasize-1.
      _data = new byte[datasize][];
    }

  #endregion Constructors 

  #region Properties (5) 

    public System.Guid InstallationID
    {
      get;
      internal set;
    }

    public long ID
    {
      get { return _id; }
      set { _id = value; }
    }

    public long Type
    {
      get { return _type; }
      set { _type = value; }
    }

    public int DataLength
    {
      get
      {
        return _data.Length;
      }
    }

  #endregion Properties 

  #region Methods (5) 

  // Public Methods (5) 

    public byte[] GetData(int i)
    {
      return _data[i];
    }
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      IBlob id = (obj as IBlob);
      if (id == null)
      {
        return false;
      }
      // Any IBlob with the same ID counts as equal, regardless of its type or data.
      return _id == id.ID;
    }

    public override int GetHashCode()
    {
      // Only the low 32 bits of the ID remain, so ID 0x100000005 hashes to 5, the same as ID 5,
      // which Equals still tells apart.
      return (int)_id;
    }
    public void SetData(int i, byte[] data)
    {
      _data[i] = data;
    }

    public override string ToString()
    {
      return "[" + GetType().Name + "] id = " + _id;
    }

  #endregion Methods 
  }
}
