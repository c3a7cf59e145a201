/*
 * Declares the delegate type for handlers of authentication-data change notifications.
 */
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.CoreServiceProxies
{
	public delegate void AuthDataChangedHandler(object sender, AuthDataChangedEventArgs args);
}
