using SolneDor.IVS.Events;

namespace SolneDor.IVS
{
    /// <summary>
    /// These are general handlers, and each event type has its own delegate.
    /// </summary>
    public delegate void IVSEventHandler(IVSEventArgs args);
    /// <summary>
    /// Each PTZ change is raised twice, first with absolute values and then with normalized values.
    /// </summary>
    public delegate void PTZStateChangedHandler(object sender, PTZStateChangedArgs args);
    public delegate void PTZPositionChangedHandler(object sender, PTZPositionChangedArgs args);
}
namespace SolneDor.IVS.Events
{
    /// <summary>
    /// Will only fire if the entity on the api tread request it or on setter via user action.
    /// </summary>
    /// <param name="args"></param>
    public delegate void EntityEventHandler(EntityEventArgs args);
    /// <summary>
    /// Each handler receives only the argument type for its own category.
    /// </summary>
    public delegate void AlarmEventHandler(AlarmEventArgs args);
    public delegate void RegistryEventHandler(RegistryEventArgs args);
    public delegate void AuthorizationEventHandler(AuthEventArgs args);
    public delegate void BlobEventHandler(BlobEventArgs args);
}
