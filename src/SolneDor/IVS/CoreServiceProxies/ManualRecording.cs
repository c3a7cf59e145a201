using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{	
}
