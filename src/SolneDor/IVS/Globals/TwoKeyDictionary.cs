/*
 * Stores values under a pair of keys by wrapping each pair in a private Tuple and using that as
 * the key of a standard Dictionary. Every public method builds a fresh Tuple from its arguments,
 * so lookups succeed only because Tuple equality and hashing compare the two keys by content.
 * RemoveAll has no index by the first key and scans every stored key.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    #region TwoKeyDictionary

    /// <summary>
    /// generische Klasse fuer eine effiziente Verwaltung zweifach gelagerter Daten
    /// </summary>
    public class TwoKeyDictionary<TKey1, TKey2, TValue>
    {

        /// <summary>
        /// Logisches Schluesselpaar (z.B. SystemID,EntityID)
        /// </summary>
        private class Tuple<X, Y>
        {
            /// <summary>
            /// Both keys are readonly, which keeps the cached hash valid for the Tuple's lifetime.
            /// </summary>
            internal readonly X Key1;
            internal readonly Y Key2;

            /// <summary>
            /// Stays null until the first GetHashCode call, then holds the computed hash.
            /// </summary>
            private int? _hashCode = null;

            internal Tuple(X key1, Y key2)
            {
                Key1 = key1;
                Key2 = key2;
            }

            #region Override

            public override bool Equals(object obj)
            {
                var other = obj as Tuple<X, Y>;
                if (other == null)
                    return false;
                // Both keys must be non-null, since a null Key1 or Key2 throws
                // NullReferenceException here.
                return ((Key1.Equals(other.Key1)) && (Key2.Equals(other.Key2)));
            }

            public override int GetHashCode()
            {
                if (!_hashCode.HasValue)
                {
                    // Hashes the joined string form, e.g. keys 5 and 42 give the hash of "5_42";
                    // for Guid and long keys, equal values give equal strings, so equal pairs hash
                    // alike.
                    _hashCode = (Key1.ToString() + "_" + Key2.ToString()).GetHashCode();
                }
                return _hashCode.Value;
            }

            #endregion
        }

        // ReSharper disable MemberHidesStaticFromOuterClass
        /// <summary>
        /// eigentlicher Speicher
        /// </summary>
        private Dictionary<Tuple<TKey1, TKey2>, TValue> dict;
        // ReSharper restore MemberHidesStaticFromOuterClass


        /// <summary>
        /// Konstruktor
        /// </summary>
        public TwoKeyDictionary()
        {
            dict = new Dictionary<Tuple<TKey1, TKey2>, TValue>();
        }

        /// <summary>
        /// Kopiervariante
        /// </summary>
        public TwoKeyDictionary(TwoKeyDictionary<TKey1, TKey2, TValue> dictionary)
        {
            // Copies all pairs into a new Dictionary, so the two instances are independent
            // afterwards; the Tuple keys themselves are shared.
            dict = new Dictionary<Tuple<TKey1, TKey2>, TValue>(dictionary.dict);
        }



        #region Interface

        #region public

        /// <summary>
        /// Feststellung Schluesselpaarbelegung
        /// </summary>
        public bool ContainsKey(TKey1 key1, TKey2 key2)
        {
            // A new Tuple is created per call, so its string-based hash is computed anew for every
            // lookup.
            return dict.ContainsKey(new Tuple<TKey1, TKey2>(key1, key2));
        }

        /// <summary>
        /// sicheres Holen
        /// </summary>
        public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue data)
        {
            return dict.TryGetValue(new Tuple<TKey1, TKey2>(key1, key2), out data);
        }

        /// <summary>
        /// Indexzugriff Get/Set
        /// </summary>
        public TValue this[TKey1 key1, TKey2 key2]
        {
            // Throws KeyNotFoundException when the pair is missing.
            get { return dict[new Tuple<TKey1, TKey2>(key1, key2)]; }
            set { dict[new Tuple<TKey1, TKey2>(key1, key2)] = value; }
        }

        /// <summary>
        /// Anzahl Eintraege
        /// </summary>
        public int Count
        {
            get { return dict.Count; }
        }

        /// <summary>
        /// Auflistung Werte
        /// </summary>
        public IEnumerable<TValue> Values
        {
            get { return dict.Values; }
        }

        /// <summary>
        /// Lesend
        /// </summary>
        public TValue GetValue(TKey1 key1, TKey2 key2)
        {
            // Same as the indexer getter, including the exception on a missing pair.
            return dict[new Tuple<TKey1, TKey2>(key1, key2)];
        }

        /// <summary>
        /// Schreibend
        /// </summary>
        public void SetValue(TKey1 key1, TKey2 key2, TValue data)
        {
            // Adds the pair or replaces its existing value.
            dict[new Tuple<TKey1, TKey2>(key1, key2)] = data;
        }

        /// <summary>
        /// Loeschen eines Eintrags
        /// </summary>
        public bool Remove(TKey1 key1, TKey2 key2)
        {
            // Returns false when the pair was not stored.
            return dict.Remove(new Tuple<TKey1, TKey2>(key1, key2));
        }

        /// <summary>
        /// Loeschen aller Eintraege ueber den ersten Schluessel
        /// </summary>
        public void RemoveAll(TKey1 key1)
        {
            // Matching keys are collected first because removing from dict while enumerating
            // dict.Keys would make the enumerator throw InvalidOperationException.
            var todelete = new List<Tuple<TKey1, TKey2>>();
            foreach (var key in dict.Keys)
            {
                // A null key1 argument throws NullReferenceException here, and only when the
                // dictionary is not empty.
                if (key1.Equals(key.Key1))
                    todelete.Add(key);
            }

            // Each removal rebuilds a Tuple from the stored keys and deletes that entry.
            todelete.ForEach(t => Remove(t.Key1, t.Key2));
        }

        /// <summary>
        /// Loeschen alles
        /// </summary>
        public void Clear()
        {
            dict.Clear();
        }


        #endregion
        #endregion
    }
    #endregion
}
