#region Using
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using log4net;
#endregion

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// WIRE CONTENT REPRESENTATION
    /// 
    /// Offset	|   Size	|   Type	            |   Comment 
    /// 0=0x00	|   4	    |   int                 |   Type
    /// 4=0x04	|   4+slen	|   uint+byte[]         |   Name in utf8
    /// 8+slen	|   4	    |   int                 |   Stateflags
    /// 12+slen	|   4 	    |   int                 |   Size | when not Null
    /// 16+slen	|   4     	|   var                 |   Value | when not Null
    /// </summary>
	public class GObject
	{
        /// <summary>
        /// GOBJECT MESSAGING TYPES
        /// </summary>
		public enum TYPE 
		{
			/// <summary>
			/// These numbers go on the wire as the type field, so changing them breaks exchange
			/// with existing data. Any value other than LIST or MAP counts as simple.
			/// </summary>
			BOOLEAN				        = 10,
			INT4				        = 11,
			INT8				        = 12,
			STRING				        = 15,
			BYTEARRAY				    = 20,
            LIST                        = 0,
            MAP                         = 1,
		};

		/// <summary>
		/// A STATUS value is the bit position inside the status word; NULL is bit 0.
		/// </summary>
		public enum STATUS { NULL = 0 };



		#region Fields & Properties
		/// <summary>
		/// Logging
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Classname for logging
        /// </summary>
		private const string _class = "GObject";

		/// <summary>
		/// Name of a GObject
		/// </summary>
		private string _name;
		/// <summary>
		/// Type of this GObject 
		/// </summary>
		private TYPE _type;

		/// <summary>
		/// Simple Messages Value, Boolean, Int, Long, String or ByteRay
		/// </summary>
		private object _sValue;

		/// <summary>
		/// List of GObjects as complex value
		/// </summary>
		private List<GObject> _cValue;

		/// <summary>
		/// Statusflags of this GObject
		/// </summary>
		private int _status;

		/// <summary>
		/// Status indexer for fast access
		/// </summary>
		private StatusIndexer _statusIndexer;

        /// <summary>
        /// Gets this GOBject name
        /// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}
        /// <summary>
        /// Gets if this gobject has type complex
        /// </summary>
		public bool IsComplex
		{
			get
			{
				return ( IsComplexType(_type) );
			}
		}
        /// <summary>
        /// Gets if this gobject has type simple
        /// </summary>
		public bool IsSimple
		{
			get
			{
				return (IsSimpleType(_type));
			}
		}
        /// <summary>
        /// Returns if type is name oriented
        /// </summary>
		public bool FindByName
		{
			get
			{
				return ( FindByNameType(_type) );
			}
		}
        /// <summary>
        /// Returns if type is index oriented
        /// </summary>
		public bool FindByIndex
		{
			get
			{
				return (FindByIndexType (_type) );
			}
		}
        /// <summary>
        /// Gets the amount of subelements of a complex GObject
        /// </summary>
		public int ChildCount
		{
			get
			{
				// Simple objects report -1 and null complex objects report 0, so -1 never means
				// "empty".
				if ( IsComplex == false)
				{
					_log.Warn("[GObject.get] Try to get ChildCount from non-complex gobject [ " + _type + " ]");
					return -1;
				}
				if ( Status[STATUS.NULL] == false)
					return (_cValue.Count);
				else
					return (0);
			}
		}

		/// <summary>
		/// Returns the status indexer. Used to get/set status flags by name like obj.Status[STATUS.NULL].
		/// </summary>
		public StatusIndexer Status 
		{
			get
			{
				return (_statusIndexer);
			}
		}
        /// <summary>
        /// Gets the hash code of the underlying object's value
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Byte arrays hash by length, because Equals compares them by content and equal
            // contents must give equal hashes.
            if (IsSimple)
                return (_sValue == null) ? 0 : ((_sValue is byte[]) ? ((byte[])_sValue).Length : _sValue.GetHashCode());
            else
                return _cValue.GetHashCode();
        }

        /// <summary>
        /// Compares this gobject to another one
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // The runtime types must match exactly, so an instance of a derived class never equals
            // a base GObject.
            if (!(obj.GetType() == GetType()))
                return false;
            
            GObject o = (GObject) obj;
            
            if (o.Type != _type)
                return false;

            // Two null objects of the same type are equal; names are never compared for the
            // objects themselves.
            if (Status[STATUS.NULL] && o.Status[STATUS.NULL])
                return true;

            if (Status[STATUS.NULL] ^ o.Status[STATUS.NULL])
                return false;

            if (IsSimple && _sValue is byte[] && o._sValue is byte[])
                return System.Linq.Enumerable.SequenceEqual((byte[])_sValue, (byte[])o._sValue);

            if (IsSimple)
                return (_sValue.Equals(o._sValue));

            if (ChildCount != o.ChildCount)
                return false;

            // LIST children are compared by position. MAP children are looked up by name, so their
            // order does not matter.
            if (FindByIndex)
            {
                for ( int i = 0; i < ChildCount; i++)
                {
                    if (GetChildAt(i).Equals(o.GetChildAt(i)) == false)
                        return false;
                }
            }
            else
            {
                GObject a, b;
                for (int i = 0; i < ChildCount; i++)
                {
                    a = _cValue[i];
                    b = o.GetChild(a.Name);
                    if ( b == null)
                        return false;
                    if (a.Equals(b) == false)
                        return false;
                }
            }
            return true;
        }


		#endregion

		#region public methods

		#region Constructor / Destructor

		/// <summary>
	    ///     GENERIC CONSTRUCTOR
        /// 
		/// Constructor for all GObject types with mutual parameter mapping
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		/// <param name="isNull"></param>
		public GObject ( TYPE type, string name, bool isNull)
		{
			_type = type;

			_name = name;

			// Only LIST and MAP get a child list; simple objects keep _cValue null.
			if ( IsComplex )
				_cValue = new List<GObject> ();

			_status = 0;
			// The indexer must exist before the NULL flag can be set through it.
			_statusIndexer = new StatusIndexer(this);
			_statusIndexer[STATUS.NULL] = isNull;
		}


		#region DEFAULT VALUE CONSTRUCTORS 

        /// <summary>
        /// BOOLEAN Constructor
        /// </summary>
        /// <param name="value"></param>
		public GObject (bool value) 
			:this ( "name", value)
		{
		}
        /// <summary>
        /// Boolean Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public GObject(string name, bool value)
            : this(TYPE.BOOLEAN, name, false)
		{
			_sValue=value;
		}

        /// <summary>
        /// INT4 Constructor
        /// </summary>
        /// <param name="value"></param>
		public GObject (int value) 
			:this ( "name", value)
		{
		}
        /// <summary>
        /// INT4 Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public GObject(string name, int value)
            : this(TYPE.INT4, name, false)
		{
			_sValue = value;
		}


        /// <summary>
        /// INT8 Constructor
        /// </summary>
        /// <param name="value"></param>
		public GObject(long value)
			:this ("name", value)
		{
		}
        /// <summary>
        /// INT8 Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public GObject(string name, long value)
            : this(TYPE.INT8, name, false)
		{
			_sValue = value;
		}
		
        /// <summary>
        /// STRING Constructor
        /// </summary>
        /// <param name="value"></param>
		public GObject(string value)
			:this ("name", value)
		{
		}
        /// <summary>
        /// STRING Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public GObject(string name, string value)
            : this(TYPE.STRING, name, false)
        {
            _sValue = value;
        }
        
        /// <summary>
        /// BYTEARRAY Constructor
        /// </summary>
        /// <param name="value"></param>
		public GObject(byte[] value)
			:this ("name", value)
		{
		}
        /// <summary>
        /// BYTEARRAY Contructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public GObject(string name, byte[] value)
            : this(TYPE.BYTEARRAY, name, false)
		{
			_sValue = value;
		}
		#endregion


        /// <summary>
        /// Constructor for null values
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        public GObject(TYPE type, string name)
            : this(type, name, true)
		{ }
        /// <summary>
        /// Constructor for null values with default name
        /// </summary>
        /// <param name="type"></param>
        public GObject(TYPE type)
            :this (type, "name")
		{ }


		#endregion
		
        #region Administrative / Output
        /// <summary>
        /// ToString Method
        /// </summary>
        /// <returns></returns>
		public override string ToString()
		{
			return ( "GObject " + _name + " [ " + ( (Status[GObject.STATUS.NULL])?
					("null"):((IsSimple)?(_sValue):("complex")) ) + " : " + _type.ToString() + " ]" );
		}

		public string ToStringExtended()
		{
			string toApp = "";
			ToStringExtended ( ref toApp, 0);
			return ( toApp );
		}
		/// <summary>
		/// Each nesting level adds five spaces of indent, and children follow their parent line.
		/// </summary>
		public void ToStringExtended(ref string toAppend, int offset)
		{
			for ( int i=0 ; i < offset ; i++)
				toAppend+="     ";
			toAppend += ToString();
			toAppend += Environment.NewLine;
			if ( IsComplex)
			{
				offset++;
				foreach (GObject o in _cValue)
					o.ToStringExtended ( ref toAppend, offset );
			}
		}
        #endregion

        #region Getters


        /// <summary>
        /// Gets this GObject's Type
        /// </summary>
		public TYPE Type
		{
			get 
			{
				return (_type);
			}
		}
		/// <summary>
		/// Gets if this GObject has state NULL
		/// </summary>
		public bool IsNull
		{
			get 
			{
				return ( Status[STATUS.NULL] );
			}
		}

		/// <summary>
		/// Wrapper for this.Type.AsBoolean
		/// </summary>
		public bool IsBoolean
		{
			get 
			{
				return ( _type == TYPE.BOOLEAN );
			}
		}
		/// <summary>
		/// Wrapper for this.Value as Boolean
		/// </summary>
		public bool AsBoolean
		{
			get 
			{
				// Typed accessors on the wrong type log and return a default (false, -1, empty,
				// null) instead of throwing; setters drop the value. A stored -1 cannot be told
				// apart from a type mismatch.
				if ( _type != TYPE.BOOLEAN )
				{
					_log.Error ("[GObject.AsBoolean.get] " + Type );
					return ( false );
				}
				return ((bool)_sValue);
			}
			set 
			{
				if ( _type != TYPE.BOOLEAN )
				{
					_log.Error ("[GObject.AsBoolean.set] " + Type );
					return;
				}
				_sValue=value;
			}
		}
		/// <summary>
		/// Wrapper for this.Type.AsINT4
		/// </summary>
		public bool IsInt4
		{
			get 
			{
				return ( _type == TYPE.INT4 );
			}
		}
		/// <summary>
		/// Wrapper for this.Value as Int
		/// </summary>
		public int AsInt4
		{
			get 
			{
				if ( _type != TYPE.INT4 )
				{
					_log.Error ("[GObject.AsInt4.get] " + Type);
					return ( -1 );
				}
				return ( (int)_sValue );
			}
			set 
			{
				if ( _type != TYPE.INT4 )
				{
					_log.Error ("[GObject.AsInt4.get] " + Type );
					return;
				}
				_sValue=value;
			}
		}
		/// <summary>
		/// Wrapper for this.Type.AsINT8
		/// </summary>
		public bool IsInt8
		{
			get 
			{
				return ( _type == TYPE.INT8 );
			}
		}
		/// <summary>
		/// Wrapper for this.Value as Long
		/// </summary>
		public long AsInt8
		{
			get 
			{
				if ( _type != TYPE.INT8 )
				{
					_log.Error ("[GObject.AsInt8.get] " + Type);
					return ( -1 );
				}
				return ( (long)_sValue);
			}
			set 
			{
				if ( _type != TYPE.INT8 )
				{
					_log.Error ("[GObject.AsInt8.get] " + Type);
					return;
				}
				_sValue=value;
			}
		}
		/// <summary>
		/// Wrapper for this.Type.AsSTRING
		/// </summary>
		public bool IsString
		{
			get 
			{
				return ( _type == TYPE.STRING );
			}
		}
		/// <summary>
		/// Wrapper for this.Value as String
		/// </summary>
		public string AsString
		{
			get 
			{
				if ( _type != TYPE.STRING )
				{
					_log.Error ("[GObject.AsString.get] " + Type);
					return ( string.Empty );
				}
				return ( (string)_sValue);
			}
			set 
			{
				if ( _type != TYPE.STRING )
				{
					_log.Error ("[GObject.AsString.get] "+ Type);
					return;
				}
				_sValue=value;
			}
		}
		/// <summary>
		/// Wrapper for this.Type.AsBYTEARRAY
		/// </summary>
		public bool IsByteArray
		{
			get 
			{
				return ( _type == TYPE.BYTEARRAY );
			}
		}
		/// <summary>
		/// Wrapper for this.Value as ByteArray
		/// </summary>
		public byte[] AsByteArray
		{
			get 
			{
				if ( _type != TYPE.BYTEARRAY )
				{
					_log.Error ("[GObject.AsByteArray.get] " + Type );
					return (null);
				}
				return ( (byte[])_sValue);
			}
			set 
			{
				if ( _type != TYPE.BYTEARRAY )
				{
					_log.Error ("[GObject.AsByteArray.get] " + Type);
					return;
				}
				_sValue=value;
			}
		}
		/// <summary>
		/// Gets the WIRE serialized size when this gobject is simple 
		/// </summary>
		public int SerializedValueSize 
		{
			get 
			{
				int size = 0;

				// The payload size excludes the object's own header. For a complex object it is
				// the sum of the children's full SerializedSize.
				if ( IsSimple )
				{
					switch ( _type )
					{
						case TYPE.BOOLEAN:
							size+=1;
							break;
						case TYPE.INT4:
							size+=4;
							break;
						case TYPE.INT8:
							size+=8;
							break;
						case TYPE.STRING:
							size += new UTF8Encoding().GetByteCount ( AsString );
							break;
						case TYPE.BYTEARRAY:
							size += ( AsByteArray.Length );
							break;
					}
				}
				else 
				{
					foreach ( GObject o in _cValue)
						size += o.SerializedSize;
				}
				return ( size );
			}
		}
		/// <summary>
		/// Gets the WIRE serialized size
		/// </summary>
		public int SerializedSize 
		{
			get 
			{
				// Full size including the header. Example: an INT4 named "id" takes 4 + 4 + 2 + 4
				// + 4 + 4 = 22 bytes.
				int size = 0;

				size += 4; // Type
				size += 4; // name (length field)
				size += new UTF8Encoding().GetByteCount(_name);
				size += 4; // Statusflags

				// Null objects carry no size field and no value; this must match the early return
				// in Serialize.
				if ( Status[STATUS.NULL] == false)
				{
					size += 4; // SizeField
					size += SerializedValueSize;
				}

				return ( size );
			}
		} 
		#endregion


		#region Complex GObject methods

		/// <summary>
		/// Add a child object to a complex gobject
		/// </summary>
		/// <param name="child">child for a complex gobject</param>
		public void AddChild ( GObject child)
		{
			if ( child == null )
			{
				_log.Warn ("[GObject.AddChild] Nullpointer");
				return;
			}

			if ( IsComplex == false )
			{
				_log.Error ("Try Adding a child to non-complex gobject " + this );
				return;
			}

			// In a MAP, a child with an existing name replaces the old one but moves to the end of
			// the list. The break leaves the loop before the modified list is enumerated again.
			if ( FindByName)
			{
				foreach ( GObject o in _cValue )
				{
					if ( o.Name.Equals ( child.Name ))
					{
						_cValue.Remove(o);
						break;
					}
				}
			}

			_cValue.Add ( child );

		}
		/// <summary>
		/// Insert a child object at the specified index position
		/// </summary>
		/// <param name="index"></param>
		/// <param name="child"></param>
		public void Insert ( int index, GObject child)
		{

			// Only a LIST accepts Insert. A null child is not rejected here, and an out-of-range
			// index throws from List.Insert.
			if ( ! FindByIndex )
			{
				_log.Error ("[GObject.AddChildAt] Try Adding a child to non-indexed gobject " + this );
				return;
			}
			_cValue.Insert( index, child );
		}
		/// <summary>
		/// Tries to get the subelement of a complex element with the specified name
		/// </summary>
		/// <param name="name">name of subelement</param>
		/// <returns>subelement with matching name</returns>
		public GObject GetChild ( string name )
		{
			if ( FindByName == false)
			{
				_log.Error ("[GObject.GetChild] Try getting a child from non-nameoriented gobject " + this);
				return (null);
			}
			foreach ( GObject o in _cValue)
			{
				if ( o.Name.Equals(name ) )
					return ( o );
			}
			return (null);
		}

		/// <summary>
		/// Tries to get the subelement of a complex element on the specified position
		/// </summary>
		/// <param name="index">index of subelement</param>
		/// <returns>Element at</returns>
		public GObject GetChildAt ( int index )
		{
			if ( FindByIndex == false )
			{
				_log.Error ("[GObject.GetChildAt] Try getting a child from non-indexed gobject " + this);
				return (null);
			}
			// An out-of-range index returns null rather than throwing.
			if ( index < 0 || index >= _cValue.Count ) return ( null );
			return ( _cValue [ index ] );
		}


		/// <summary>
		/// GetChildren
		/// </summary>
		/// <returns>IList of GObjects</returns>
		public IList<GObject> GetChildren ( ) 
		{
			if ( IsComplex == false)
			{
				_log.Error ("[GObject.GetChildren] Try getting children from non-complex gobject " + this );
				return (null);
			}
			// Returns the live list, so changes made through it bypass AddChild's name
			// replacement.
			return ( _cValue );
		}

		#endregion


		#region WIRE SERIALIZATION / DESERIALIZATION IMPLEMENTATION

		public byte[] Serialize ()
		{
			// The buffer is sized exactly from SerializedSize. Serialize must write exactly that
			// many bytes, so the two must change together.
			byte[] buffer = new byte[SerializedSize];
			int offset = 0;

			Serialize ( ref buffer, ref offset );
			
			return ( buffer );
		}
		/// <summary>
		/// Writes at offset and advances it; the caller must supply enough room.
		/// </summary>
		public void Serialize ( ref byte[] buffer, ref int offset )
		{
			putInt4 ( ref buffer, ref offset, (int)_type );
			putStringWithLength ( ref buffer, ref offset, _name );
			// The whole status word is written, not only the NULL bit.
			putInt4 ( ref buffer, ref offset, _status );

			if ( Status[STATUS.NULL] == true)
				return; // nothing more to do here

			// For STRING and BYTEARRAY this size field doubles as the length prefix that
			// readString and readByteArray consume, which is why putString writes no length of its
			// own.
			putInt4 ( ref buffer, ref offset, SerializedValueSize ); // number of bytes in remaining buffer...
				
			//Selbst serialisieren
			
			putValue( ref buffer, ref offset );
		}

		/// <summary>
		/// Malformed input can throw (a bad string or array length, or a read past the end) or
		/// return null for a bad complex length.
		/// </summary>
		public static GObject Deserialize ( byte[] buffer)
		{
			int offset = 0;
			return ( Deserialize ( buffer, false, ref offset ) );

		}
        
        private static GObject Deserialize(byte[] buffer, bool skipName, ref int offset)
		{
			int remainingSize;
            string debugname = "";
            int oldOffset = offset;
			// type

			TYPE type = ( TYPE ) ( readInt4 ( buffer, ref offset ));

			string name = readString (buffer, ref offset );

            debugname = "<" + name + "} ";

			GObject child;
			// The object starts out null, but the status read next replaces the whole word, so the
			// NULL flag comes from the data.
			GObject value = new GObject(type, name);

			value._status = readInt4 ( buffer, ref offset );

			if ( value.Status[STATUS.NULL] == true)
				return ( value );

			if (IsSimpleType(type))
			{
				object val = null;
				switch ( type )
				{
					case TYPE.BOOLEAN:
						// Fixed-width types skip the size field, since their width follows from
						// the type.
						offset+=4;
						val = readBoolean (buffer, ref offset );
						break;
					case TYPE.INT4:
						offset+=4;
						val =  readInt4 ( buffer, ref offset );
						break;
					case TYPE.INT8:
						offset+=4;
                        val = readInt8(buffer, ref offset);
						break;
					case TYPE.STRING:
						val = readString ( buffer, ref offset );
						break;
					case TYPE.BYTEARRAY:
						val = readByteArray ( buffer, ref offset );
						break;
				}
				value._sValue = val;
			}
			else
			{
                // For LIST and MAP the size field covers all child bytes; it is turned into an
                // absolute end offset.
                remainingSize = readInt4(buffer, ref offset); // read content length (how many bytes follow)
				remainingSize+=offset; // now offset points to end of subcontainer content
                if (remainingSize > buffer.Length)
                {
                    value = null;
                    
                    _log.Error("[GObject.Deserialize]" + debugname + string.Format("Bad Length field in complex type [ {0} + {1} > {2} ]", offset, remainingSize - offset, buffer.Length));
                    // Up to 64 bytes from the start of this object are logged in hex, only at info
                    // level.
                    if (_log.IsInfoEnabled)
                    {
                        string hexSerialized = "[GObject.Deserialize] bytes in buffer : ";
                        for (int i = Math.Min(oldOffset + 64, buffer.Length), j = oldOffset; j < i; j++)
                            hexSerialized += string.Format("{0:X2} ", buffer[j]);
                        _log.Info(hexSerialized);
                    }
                    return null;
                }
                
				while ( offset < remainingSize) // check current index with end index
				{
					child = Deserialize ( buffer, ( type == TYPE.MAP ) ? ( false ) : ( true ), ref offset );
					// A nested child with a bad length comes back null, and AddChild drops it with
					// a warning, so the parent is still returned without it.
					value.AddChild ( child );   //recurse
					child = null;
				}
			}

			return ( value );
		}

		/// <summary>
		/// Check GObject (this) for correctness without childnumber check
		/// </summary>
		/// <param name="indices">the indices of the obtained length</param>
		/// <param name="types">the types of the indices as TYPE</param>
		/// <returns>if the length of the elements is correct</returns>
		public bool Check ( int [] indices, TYPE [] types )
		{
			// -1 disables the child count check; because of the > 0 test, 0 disables it too.
			return ( Check ( -1, indices, types ));
		}

		/// <summary>
		/// Check GObject (this) for correctness
		/// </summary>
		/// <param name="childCount">the total amount of children in this GObject</param>
		/// <param name="indices">the indices of the obtained length</param>
		/// <param name="types">the types of the indices as TYPE</param>
		/// <returns>if the length of the elements is correct</returns>
		public bool Check ( int childCount, int [] indices, TYPE [] types )
		{

			string funcName = "[GObject<" + _name + "}.Check]";
			if ( IsComplex == false )
			{
				_log.Warn ( funcName + "Bad GObject Type, should be LIST or MAP " + this );
				return ( false );
			}

			if ( childCount > 0 && ChildCount != childCount )
			{
				_log.Warn ( funcName + "Bad GObject ChildCount" + this );
				return ( false );
			}

			// indices and types are parallel arrays, and types needs at least as many entries. On
			// a MAP, GetChildAt returns null, so any index fails.
			for ( int i = 0; i < indices.Length; i++ )
			{
				GObject checkedChild = GetChildAt ( indices [ i ] );
				if ( checkedChild == null || checkedChild.Type != types[ i ] )
				{
					_log.Error ( funcName + " Bad GObject : index [ " + indices [ i ] + " ] should be of type [ " + types [i ] + " ] : " + GetChildAt ( indices[ i ] ) );
					return ( false );
				}
			}

			return ( true );
		}
        
		#endregion

        #endregion

        #region protected methods
            
        #region File reading methods (String, ByteArray, Int, Int64)
        /// <summary>
        /// Writes this' value to a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
		protected void putValue( ref byte[] buffer, ref int offset )
		{
			if ( IsSimple)
			{
				switch ( _type )
				{
					case GObject.TYPE.BOOLEAN:
						putBoolean ( ref buffer, ref offset, AsBoolean );
						break;
					case GObject.TYPE.INT4:
						putInt4 ( ref buffer, ref offset, AsInt4 );
						break;
					case GObject.TYPE.INT8:
						putInt8 ( ref buffer, ref offset, AsInt8 );
						break;
					case GObject.TYPE.STRING:
						putString ( ref buffer, ref offset, AsString );
						break;
					case GObject.TYPE.BYTEARRAY:
						putByteArray ( ref buffer, ref offset, AsByteArray );
						break;
				}
			}
			else
			{
				foreach ( GObject o in _cValue)
					o.Serialize( ref buffer, ref offset);
			}
		}

        /// <summary>
        /// Writes a string to the buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="s"></param>
		protected void putString( ref byte[] buffer, ref int offset, string s )
		{
			// Raw UTF-8 bytes only; the length comes from the size field written by Serialize.
			putByteArray ( ref buffer, ref offset,
				new System.Text.UTF8Encoding().GetBytes( s ) );
		}
        /// <summary>
        /// Writes a string preceeded with an integer describing its length to a buffer
        /// </summary>
        /// <param name="buffer">the buffer</param>
        /// <param name="offset">the store position</param>
        /// <param name="s">the string</param>
		protected void putStringWithLength ( ref byte[] buffer, ref int offset, string s)
		{
			byte[] alias = Encoding.UTF8.GetBytes ( s );
			putInt4 ( ref buffer, ref offset, alias.Length );
			putByteArray ( ref buffer, ref offset, alias );
		}
        
        /// <summary>
        /// Reads a stringsize and skips bytes with the size read.
        /// </summary>
        /// <param name="buffer">source</param>
        /// <param name="offset">offset in source</param>
		protected static void skipString ( byte[] buffer, ref int offset ) 
		{
			int size = readInt4 ( buffer, ref offset );
			offset +=size;
        }
        /// <summary>
        /// Reads a string from a buffer
        /// </summary>
        /// <param name="buffer">source</param>
        /// <param name="offset">offset in source</param>
        /// <returns></returns>
		protected static string readString ( byte[] buffer, ref int offset ) 
		{
			byte[] tmp = readByteArray ( buffer, ref offset );
			return ( System.Text.Encoding.UTF8.GetString ( tmp ) );
        }
        /// <summary>
        /// Writes a bytearray
        /// </summary>
        /// <param name="buffer">the buffer</param>
        /// <param name="offset">the store position</param>
        /// <param name="b">the bytearray to store</param>
		protected void putByteArray( ref byte[] buffer, ref int offset, byte[] b)
		{
			for ( int i = 0; i < b.Length; i++ )
				putByte ( ref buffer, ref offset,  b[i] );
		}
        /// <summary>
        /// Reads a bytearray
        /// </summary>
        /// <param name="buffer">source of read data</param>
        /// <param name="offset">position in source</param>
        /// <returns></returns>
		protected static byte[] readByteArray ( byte[] buffer, ref int offset ) 
		{
			int size = readInt4 ( buffer, ref offset);
			// The length is checked against the remaining bytes, so a corrupt field throws
			// ArgumentOutOfRangeException instead of reading past the buffer.
			if ( size < 0 || size > buffer.Length - offset )
				throw new ArgumentOutOfRangeException ( "buffer", string.Format ( "Bad length field [ {0} ] at offset [ {1} ] in buffer of [ {2} ] bytes", size, offset, buffer.Length ) );
			byte[] tmp = new byte[size];
			System.Array.Copy ( buffer, offset, tmp, 0, size );
			offset+= size;
			return ( tmp );
		}
        /// <summary>
        /// Writes integer to buffer
        /// </summary>
        /// <param name="buffer">buffer</param>
        /// <param name="offset">position</param>
        /// <param name="i">integer</param>
		protected void putInt4(ref byte[] buffer, ref int offset, int i)
		{
			PutIntX(i, buffer, 4, ref offset);
		}
        /// <summary>
        /// Reads an integer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
		protected static int readInt4 ( byte[] buffer, ref int offset )
		{
			return (int)ReadIntX(buffer, 4, ref offset);
		}

        /// <summary>
        /// Writes 64Bit integer to buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="i"></param>
		protected void putInt8 ( ref byte[] buffer, ref int offset, long i )
		{
			PutIntX(i, buffer, 8, ref offset);
		}

        /// <summary>
        /// Store an integer with a specified number of bytes to a buffer
        /// </summary>
        /// <param name="val">integer value to store</param>
        /// <param name="buffer">buffer for storing</param>
        /// <param name="bytecount">number of bytes to store in integer</param>
        /// <param name="offset">where to start storing</param>
		public static void PutIntX(long val, byte[] buffer, int bytecount, ref int offset)
		{

			// Copies the low bytecount bytes of GetBytes in reverse. On a little-endian host that
			// gives big-endian output: 0x01020304 as 4 bytes becomes 01 02 03 04.
			byte [] tmp = BitConverter.GetBytes(val);

			for (int i = 0; i < bytecount; i++)
				buffer[offset + i] = tmp[bytecount - (i + 1)];

			offset += bytecount;
		}
        
        /// <summary>
        /// Reads an integer with a specified number of bytes
        /// </summary>
        /// <param name="buffer">buffer to read the integer from</param>
        /// <param name="bytecount">number of bytes to store in integer</param>
        /// <param name="offset">where to start storing</param>
        public static long ReadIntX(byte[] buffer, int bytecount, ref int offset)
        {
            byte[] rev;

            // Sign extension: if the top bit of the first wire byte is set, the unused high bytes
            // become 0xFF, so FF FF FF FE reads back as -2.
            if ((buffer[offset] & 128) == 0)
            {//top bit 0, so positive int 
                rev = new byte[8];
            }
            else
            {
                //top bit 1 negative int
                rev = new byte[]{ 255, 255, 255, 255, 255, 255, 255, 255 };
            }
            for (int i = 0; i < bytecount; i++)
                rev[i] = buffer[offset +bytecount - (i + 1)];
           
            offset += bytecount;
            return BitConverter.ToInt64(rev, 0);
        }
        /// <summary>
        /// Reads 64Bit integer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
		protected static long readInt8 ( byte[] buffer, ref int offset )
		{
            return ReadIntX(buffer, 8, ref offset);
		}

        /// <summary>
        /// Writes a boolean to a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="b"></param>
		protected void putBoolean(ref byte[] buffer, ref int offset, bool b)
		{
			putByte ( ref buffer, ref offset, b?((byte)1):((byte)0) );
        }
        /// <summary>
        /// Reads a boolean from a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
		protected static bool readBoolean ( byte[] buffer, ref int offset ) 
		{
			// Any nonzero byte reads as true.
			return ( (readByte ( buffer, ref offset )==0)?(false):(true) );
		}

        /// <summary>
        /// Writes a byte to a buffer
        /// </summary>
        /// <param name="buffer">source</param>
        /// <param name="offset">offset in source</param>
        /// <param name="b">byte to write</param>
		protected void putByte(ref byte[] buffer, ref int offset, byte b) 
		{ 
			// There is no bounds check; writing past the buffer throws IndexOutOfRangeException.
			buffer[offset++] = b; 
		}
        /// <summary>
        /// Reads a byte from a source
        /// </summary>
        /// <param name="buffer">source</param>
        /// <param name="offset">offset in source</param>
        /// <returns></returns>
		protected static byte readByte(byte[] buffer, ref int offset) 
		{ 
			return ( buffer[offset++] );
        }
        #endregion

        #region internal configurations

        /// <summary>
        /// Returns true if type is simple
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected static bool IsSimpleType(TYPE type)
		{
			return ( !IsComplexType( type ));
        }
        /// <summary>
        /// Returns true if type is complex
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
		protected static bool IsComplexType(TYPE type)
		{
			return ( type == TYPE.LIST || type == TYPE.MAP );
        }
        /// <summary>
        /// Returns true if type is name oriented
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
		protected static bool FindByNameType(TYPE type)
		{
			return ( type == TYPE.MAP );
        }
        /// <summary>
        /// Returns true if type is index oriented
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
		protected static bool FindByIndexType(TYPE type)
		{
			return ( type == TYPE.LIST );
        }
        #endregion
		

        #endregion

        #region StatusIndexer

        /// <summary>
		/// STATUSINDEXER
		/// </summary>
		public class StatusIndexer 
		{
			GObject _obj;
			
			public StatusIndexer ( GObject obj) 
			{
				_obj = obj;
			}
			
			public bool this [ STATUS i ]
			{
				get 
				{
					// Tests the bit whose position is the STATUS value; setting or clearing it
					// leaves the other bits unchanged.
					return ( ((((_obj._status)>>((int)i))) & (0x00000001))==1 );
				}
				set 
				{
					if ( value )
						_obj._status |= (1<<((int)i));
					else
						_obj._status &= (~(1<<((int)i)));
				}
			}

		}

		#endregion




	};
}
