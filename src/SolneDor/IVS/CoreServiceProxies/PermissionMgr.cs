/*
 * Declares callback delegates that deliver group data, each taking an Error before its result.
 */
using System.Collections.Generic;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using System.Security.Cryptography;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.CoreServiceProxies
{
	public delegate void GetGroupInfoCallback(Error error, GroupInfo info);
	/// <summary>
	/// Delivers the group's rights as a typed List.
	/// </summary>
	public delegate void GetGroupPermissionsCallback(Error error, List<Right> list);
}
