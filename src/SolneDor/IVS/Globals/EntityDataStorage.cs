/*
 * Identifies an entity by a pair of an installation Guid and a long entity ID, and keeps values
 * under such pairs. EntityIdentifier holds the pair as two readonly fields and compares by value.
 * EntityDataStorage passes every call through to a TwoKeyDictionary keyed by Guid then long, so
 * its lookup, overwrite and exception behaviour is that dictionary's.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Two instances with the same Guid and ID are Equal and return the same hash code, so either
    /// one finds the same entry in a hash-based collection.
    /// </summary>
    public class EntityIdentifier
    {
        public readonly Guid InstallationID;
        public readonly long EntityID;

        public EntityIdentifier(Guid installationID, long entityID)
        {
            InstallationID = installationID;
            EntityID = entityID;
        }

        /// <summary>
        /// The IDs are read once here, so later changes to the entity do not change this
        /// identifier; a null entity throws NullReferenceException.
        /// </summary>
        public EntityIdentifier(IEntity entity)
        {
            InstallationID = entity.InstallationID;
            EntityID = entity.ID;
        }

        public override bool Equals(object obj)
        {
            EntityIdentifier other = obj as EntityIdentifier;

            if (other == null)
                return false;

            return InstallationID.Equals(other.InstallationID) && EntityID == other.EntityID;
        }

        public override int GetHashCode()
        {
            // Equal pairs give equal sums, as Equals requires, though different pairs can also
            // collide.
            return InstallationID.GetHashCode() + EntityID.GetHashCode();
        }

        public override string ToString()
        {
            // Uses the runtime type name, so an instance of type EntityIdentifier with ID 42
            // prints as "EntityIdentifier", a space, the Guid, a space, then 42.
            return GetType().Name + " " + InstallationID.ToString() + " " + EntityID;
        }
    }

    public class EntityDataStorage<TValue>
    {
        /// <summary>
        /// Every entry lives here, keyed first by installation Guid and then by entity ID.
        /// </summary>
        private TwoKeyDictionary<Guid, long, TValue> _data;

        public EntityDataStorage()
        {
            _data = new TwoKeyDictionary<Guid, long, TValue>();

        }

        public EntityDataStorage(EntityDataStorage<TValue> storage)
        {
            // The new storage gets its own dictionary, so adding or removing entries in one
            // storage leaves the other unchanged; reference-type values are shared, not cloned.
            _data = new TwoKeyDictionary<Guid, long, TValue>(storage._data);
        }

        #region Interface

        #region public

        /// <summary>
        /// Feststellung Schluesselpaarbelegung
        /// </summary>
        public bool ContainsKey(Guid guid, long id)
        {
            return _data.ContainsKey(guid, id);
        }

        /// <summary>
        /// sicheres Holen
        /// </summary>
        public bool TryGetValue(Guid guid, long id, out TValue data)
        {
            return _data.TryGetValue(guid, id, out data);
        }

        /// <summary>
        /// Anzahl Eintraege
        /// </summary>
        public int Count
        {
            get { return _data.Count; }
        }

        /// <summary>
        /// Indexzugriff Get/Set
        /// </summary>
        public TValue this[Guid guid, long id]
        {
            // Throws KeyNotFoundException when the pair is absent; TryGetValue avoids that.
            get { return _data[guid, id]; }
            // Adds the pair if it is new, otherwise overwrites its value.
            set { _data[guid, id] = value; }
        }

        /// <summary>
        /// Auflistung Werte
        /// </summary>
        public IEnumerable<TValue> Values
        {
            get { return _data.Values; }
        }

        /// <summary>
        /// Lesend
        /// </summary>
        public TValue GetValue(Guid guid, long id)
        {
            return _data.GetValue(guid, id);
        }

        /// <summary>
        /// Schreibend
        /// </summary>
        public void SetValue(Guid guid, long id, TValue data)
        {
            _data.SetValue(guid, id, data);
        }

        /// <summary>
        /// Loeschen eines Eintrags
        /// </summary>
        public bool Remove(Guid guid, long id)
        {
            // Returns false when the pair was not present.
            return _data.Remove(guid, id);
        }

        /// <summary>
        /// Loeschen aller Eintraege ueber den ersten Schluessel
        /// </summary>
        public void RemoveAll(Guid guid)
        {
            // Drops every entry with this Guid, whatever its entity ID.
            _data.RemoveAll(guid);
        }

        /// <summary>
        /// Loeschen alles
        /// </summary>
        public void Clear()
        {
            _data.Clear();
        }

        #endregion

        #endregion
    }
}
