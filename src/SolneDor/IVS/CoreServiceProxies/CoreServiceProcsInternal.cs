/*
 * Declares callback delegates for core-service requests; each receives an Error first, then the
 * requested data, except InitCallback, which gets only the Error.
 */
using System;
using System.Collections;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using System.Drawing.Imaging;
using log4net;
using SolneDor.IVS.CoreServiceProxies.RPC;
using System.Runtime.CompilerServices;


namespace SolneDor.IVS.CoreServiceProxies
{
	public delegate void InitCallback(Error error);
	public delegate void GetServerVersionCallback(Error error, Byte[] version);
	public delegate void GetBlobByIDCallback(Error error, IBlob blob);
	public delegate void GetImageBlobByIDCallback(Error error, IImageBlob blob);
	public delegate void GetUserInfoCallback(Error error, UserInfo info);
	/// <summary>
	/// The alarms arrive in a non-generic ArrayList, so callers must cast each item.
	/// </summary>
	public delegate void GetTriggeredAlarmsCallback(Error error, ArrayList list);
	/// <summary>
	/// Passes the located service's host name and port.
	/// </summary>
	public delegate void LocateServiceCallback(Error error, String host, int port);
}
