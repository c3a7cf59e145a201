/*
 * Defines a network address translation list: each NatListEntry maps an original server address to
 * a translated one, and a NatList entity keeps these entries in order. Entries compare equal, and
 * hash alike, by their original address alone, so two entries for the same original address count
 * as duplicates in list or set lookups whatever their translation. NatList copies itself in two
 * steps: createCopy builds an empty NatList, then doCopy fills its Entries and hands on to the
 * base entity copy.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Represents the translation of a server address.
	/// </summary>
	[Serializable]
	public class NatListEntry
	{
		/// <summary>
		/// Gets or sets the original adress.
		/// Used on the clients side. 
		/// </summary>
		/// <value>The original adress.</value>
		public ServerAddress OriginalAddress;
        public ServerAddress TranslatedAddress;

        public NatListEntry() { }

        public NatListEntry(ServerAddress originalAddress, ServerAddress translatedAddress)
        {
            OriginalAddress = originalAddress;
            TranslatedAddress = translatedAddress;
        }
        
        /// <summary>
        /// Two entries are equal when their original addresses are equal; TranslatedAddress plays
        /// no part, so entries A-&gt;X and A-&gt;Y compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            NatListEntry entry = obj as NatListEntry;
            if (entry == null)
                return false;
            return OriginalAddress.Equals(entry.OriginalAddress);
        }

        /// <summary>
        /// Hashes on the original address alone, to match Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return OriginalAddress.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("NatListEntry {0} -> {1}", OriginalAddress, TranslatedAddress);
        }
    }

	public class NatList : Entity
	{
        protected override string getName() { return "NatList<" + Name + "/" + ID + ">"; }

		private const string _class = "NatList";

		public List<NatListEntry> Entries;

        /// <summary>
        /// Registers the entity with the NatList type code and the "natlist" name, and starts with
        /// an empty entry list.
        /// </summary>
        public NatList()
            : base((long)EntityType.NatList, "natlist")
        {
            Entries = new List<NatListEntry>();
        }

        protected override IEntity createCopy()
        {
            string str = "[" + this.getName() + ".createCopy]";
            return new NatList();
        }

        /// <summary>
        /// Copies base state and carries Entries into the copy.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string str = "[" + this.getName() + ".doCopy]";
            if (copy is NatList)
            {
                NatList natList = (NatList)copy;
                // Each entry is rebuilt as a new NatListEntry from the same two addresses, so
                // adding to or editing the copy's list leaves this list's entry objects alone;
                // null entries stay null.
                natList.Entries = Entries.ConvertAll(e => e == null ? null : new NatListEntry(e.OriginalAddress, e.TranslatedAddress));
            }
            // The base copy runs after the entries are set.
            base.doCopy(ref copy);
        }

        public override string ToString()
        {
            return string.Format("NatList with {0} entries", Entries.Count);
        }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
