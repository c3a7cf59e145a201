using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Server objects addressed by their well-known entity id (see EntityID).
	/// </summary>
	public enum ObjectType : long
	{
		EntityManager = (long)EntityID.EntityMgr,
		AuthorizationManager = (long)EntityID.AuthorizationMgr,
		EventManager = (long)EntityID.EventMgr,
		AlarmManager = (long)EntityID.AlarmMgr
	}

	/// <summary>
	/// Ids of the built-in profiles whose settings the client overrides.
	/// </summary>
	public enum ProfileType : long
	{
		Administrator = 1001,
		Developer = 1002
	}

	/// <summary>
	/// Blob types (see Constants.BLOB_TYPE_*); the timecode template is looked up by this value.
	/// </summary>
	public enum BlobTypes : long
	{
		BLOB_TYPE_IMG = Constants.BLOB_TYPE_IMG,
		BLOB_TYPE_IMG_CACHED = Constants.BLOB_TYPE_IMG_CACHED,
		BLOB_TYPE_IMG_USER_GENERATED = Constants.BLOB_TYPE_IMG_USER_GENERATED,
		BLOB_TYPE_TIMECODE_TEMPLATE_BMP = 103,
		BLOB_TYPE_SOUND = Constants.BLOB_TYPE_SOUND,
		BLOB_TYPE_ENT_RELATION = Constants.BLOB_TYPE_ENT_RELATION
	}

	/// <summary>
	/// Errors of the connection setup that the proxies retry on.
	/// </summary>
	public enum RPC_HeaderErrors
	{
		SSL_INIT_FAILED = (int)ErrorCode.SslCreatingConnector
	}

	/// <summary>
	/// Marker of an event query entry whose serialized object (XML) follows the compact 26-byte
	/// header directly.
	/// </summary>
	public enum DefGObjType : byte
	{
		GOBJ_OBJECT = (byte)'<'
	}

	/// <summary>
	/// Entity status before the server has reported one.
	/// </summary>
	public enum EntityStatus
	{
		UNINITIALIZED = -1
	}
}
