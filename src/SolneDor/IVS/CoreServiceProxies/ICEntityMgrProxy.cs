/*
 * Abstract entity-manager proxy that gives each remote operation default-timeout convenience
 * overloads, leaving subclasses to implement only the variants that take an explicit timeout. The
 * convenience forms forward their arguments unchanged and add the inherited Timeout value. The
 * operations cover configuration mode, device start and stop, blobs, tree placement, entities,
 * status and test mail or SNMP sends. IBlob overloads flatten the blob into id, type and a jagged
 * byte array before delegating. Begin variants take an Action<Error> callback and return
 * IAsyncResult, mirroring each synchronous call.
 */
using System;
using System.Threading;

using log4net;


namespace SolneDor.IVS.CoreServiceProxies
{
    public abstract class ICEntityMgrProxy : IEntityMgrProxy
    {
        private const string _class = "ICEntityMgrProxy";
        /// <summary>
        /// Overrides the base name hook with the fixed class-name constant, so a subclass reports
        /// this name unless it overrides again.
        /// </summary>
        protected override string getName()
        {
            return _class;
        }
        public abstract Error StartConfiguration(int timeout);
        public abstract IAsyncResult BeginStartConfiguration(Action<Error> cb, int timeout);
        /// <summary>
        /// Every parameterless-timeout overload in this class follows this shape: it reads Timeout
        /// at call time, so a changed Timeout affects later calls only.
        /// </summary>
        public Error StartConfiguration()
        {
            return StartConfiguration(Timeout);
        }
        public IAsyncResult BeginStartConfiguration(Action<Error> cb)
        {
            return BeginStartConfiguration(cb, Timeout);
        }
        public abstract Error EndConfiguration(int timeout);
        public abstract IAsyncResult BeginEndConfiguration(Action<Error> cb, int timeout);
        public Error EndConfiguration()
        {
            return EndConfiguration(Timeout);
        }
        public IAsyncResult BeginEndConfiguration(Action<Error> cb)
        {
            return BeginEndConfiguration(cb, Timeout);
        }
        public abstract Error ForceResetConfigMode(int timeout);
        /// <summary>
        /// Only a synchronous form of this reset exists here; there is no Begin variant to forward
        /// to.
        /// </summary>
        public Error ForceResetConfigMode()
        {
            return ForceResetConfigMode(Timeout);
        }

        public abstract Error StartDevice(long id, int timeout);
        public abstract IAsyncResult BeginStartDevice(Action<Error> cb, long id, int timeout);
        public Error StartDevice(long id)
        {
            return StartDevice(id, Timeout);
        }
        public IAsyncResult BeginStartDevice(Action<Error> cb, long id)
        {
            return BeginStartDevice(cb, id, Timeout);
        }

        public abstract Error StopDevice(long id, int timeout);
        public abstract IAsyncResult BeginStopDevice(Action<Error> cb, long id, int timeout);
        public Error StopDevice(long id)
        {
            return StopDevice(id, Timeout);
        }
        public IAsyncResult BeginStopDevice(Action<Error> cb, long id)
        {
            return BeginStopDevice(cb, id, Timeout);
        }

        /// <summary>
        /// Fetched from getTreeRoot on every access rather than cached, so callers see whatever
        /// root the base currently holds.
        /// </summary>
        public IEntity AdminTreeRoot
        {
            get { return getTreeRoot(TreeType.Admin); }
        }
        public IEntity AdminTreeRootCopy
        {
            get
            {
                // Each access returns a fresh DeepCopy of the current admin root; a null root from
                // getTreeRoot throws NullReferenceException here.
                return AdminTreeRoot.DeepCopy;
            }
        }
        public Error SetBlob(IBlob blob)
        {
            return SetBlob(blob, Timeout);
        }
        public Error SetBlob(IBlob blob, int timeout)
        {
            // The outer array has one slot per chunk index, and each slot is filled from GetData
            // in order; for DataLength 3 this calls GetData(0), GetData(1) and GetData(2). A
            // DataLength of 0 passes an empty outer array. A negative length throws
            // OverflowException, and a null blob throws before any remote call.
            byte[][] data = new byte[blob.DataLength][];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = blob.GetData(i);
            }
            // Only ID, Type and the gathered chunks reach the abstract overload; no other blob
            // member is passed on.
            return SetBlob(blob.ID, blob.Type, data, timeout);
        }
        public Error SetBlob(long id, long type, byte[][] data)
        {
            return SetBlob(id, type, data, Timeout);
        }
        public abstract Error SetBlob(long id, long type, byte[][] data, int timeout);

        public IAsyncResult BeginSetBlob(Action<Error> cb, IBlob blob)
        {
            return BeginSetBlob(cb, blob, Timeout);
        }
        public IAsyncResult BeginSetBlob(Action<Error> cb, IBlob blob, int timeout)
        {
            // Chunks are gathered on the caller's thread before the asynchronous call starts, so
            // GetData is called in full even if the remote operation later fails.
            byte[][] data = new byte[blob.DataLength][];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = blob.GetData(i);
            }
            return BeginSetBlob(cb, blob.ID, blob.Type, data, timeout);
        }
        public IAsyncResult BeginSetBlob(Action<Error> cb, long id, long type, byte[][] data)
        {
            return BeginSetBlob(cb, id, type, data, Timeout);
        }
        public abstract IAsyncResult BeginSetBlob(Action<Error> cb, long id, long type, byte[][] data, int timeout);

        public Error DeleteBlob(IBlob blob)
        {
            return DeleteBlob(blob, Timeout);
        }
        public Error DeleteBlob(IBlob blob, int timeout)
        {
            // Deletion needs only the blob's ID; its type and data are never read.
            return DeleteBlob(blob.ID, timeout);
        }
        public Error DeleteBlob(long id)
        {
            return DeleteBlob(id, Timeout);
        }
        public abstract Error DeleteBlob(long id, int timeout);

        public IAsyncResult BeginDeleteBlob(Action<Error> cb, IBlob blob, int timeout)
        {
            // As in the synchronous form, only the ID is taken from the blob, and a null blob
            // throws here instead of reaching the callback.
            return BeginDeleteBlob(cb, blob.ID, timeout);
        }
        public IAsyncResult BeginDeleteBlob(Action<Error> cb, IBlob blob)
        {
            return BeginDeleteBlob(cb, blob, Timeout);
        }
        public IAsyncResult BeginDeleteBlob(Action<Error> cb, long id)
        {
            return BeginDeleteBlob(cb, id, Timeout);
        }
        public abstract IAsyncResult BeginDeleteBlob(Action<Error> cb, long id, int timeout);

        public Error SetTreeLocation(TreeType tree, long entityID, long newParentID, int index)
        {
            // Tree, entity, new parent and index pass through unchecked; any range or existence
            // checks are left to the abstract implementation.
            return SetTreeLocation(tree, entityID, newParentID, index, Timeout);
        }
        public abstract Error SetTreeLocation(TreeType tree, long entityID, long newParentID, int index, int timeout);
        public IAsyncResult BeginSetTreeLocation(Action<Error> cb, TreeType tree, long entityID, long newParentID, int index)
        {
            return BeginSetTreeLocation(cb, tree, entityID, newParentID, index, Timeout);
        }
        public abstract IAsyncResult BeginSetTreeLocation(Action<Error> cb, TreeType tree, long entityID, long newParentID, int index, int timeout);

        public Error SetEntity(IEntity entity)
        {
            return SetEntity(entity, Timeout);
        }
        public abstract Error SetEntity(IEntity entity, int timeout);
        public IAsyncResult BeginSetEntity(Action<Error> cb, IEntity entity)
        {
            return BeginSetEntity(cb, entity, Timeout);
        }
        public abstract IAsyncResult BeginSetEntity(Action<Error> cb, IEntity entity, int timeout);

        public Error SetStatus(long id, int status)
        {
            return SetStatus(id, status, Timeout);
        }
        public abstract Error SetStatus(long id, int status, int timeout);
        public IAsyncResult BeginSetStatus(Action<Error> cb, long id, int status)
        {
            return BeginSetStatus(cb, id, status, Timeout);
        }
        public abstract IAsyncResult BeginSetStatus(Action<Error> cb, long id, int status, int timeout);

        public Error DeleteEntity(long id)
        {
            return DeleteEntity(id, Timeout);
        }
        public abstract Error DeleteEntity(long id, int timeout);
        public IAsyncResult BeginDeleteEntity(Action<Error> cb, long id)
        {
            return BeginDeleteEntity(cb, id, Timeout);
        }
        public abstract IAsyncResult BeginDeleteEntity(Action<Error> cb, long id, int timeout);

        /// <summary>
        /// The answer depends only on the entity's type, so the instance itself is not inspected
        /// beyond the null check.
        /// </summary>
        public bool EnforceUniqueName(IEntity entity)
        {
            if (entity == null)
            {
                // A null entity yields false without calling the abstract type-based overload.
                return false;
            }
            return EnforceUniqueName(entity.Type);
        }
        public abstract bool EnforceUniqueName(EntityType type);

        public Error SendTestMail(string server, int port, int encryption, string user, string pass, string sender)
        {
            // Server, port, encryption code and credentials are forwarded as given; nothing is
            // validated or trimmed at this layer.
            return SendTestMail(server, port, encryption, user, pass, sender, Timeout);
        }
        public abstract Error SendTestMail(string server, int port, int encryption, string user, string pass, string sender, int timeout);

        public Error SendTestSNMP(string managementHost, int listenPort, string managementHost2, int listenPort2, int sendPort, string communityString)
        {
            // Both management host and port pairs, the send port and the community string are
            // forwarded unchanged in the same order.
            return SendTestSNMP(managementHost, listenPort, managementHost2, listenPort2, sendPort, communityString, Timeout);
        }
        public abstract Error SendTestSNMP(string managementHost, int listenPort, string managementHost2, int listenPort2, int sendPort, string communityString, int timeout);
    }
}
