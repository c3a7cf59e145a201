/*
 * Keeps a flat list of entries that each link a source entity to a blob under a relation type,
 * with lookups by source and type and a delete by source and blob. Each lookup scans the whole
 * list; the returned lists are new, but the entries in them are the same objects held in Items.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class BlobEntityRelation:Entity
	{
		public List<BlobEntityRelationEntry> Items = new List<BlobEntityRelationEntry>();
		
		public BlobEntityRelation():base()
		{
			this._type = EntityType.BlobEntityRelation;
		}

		public void Add(BlobEntityRelationEntry Item)
		{
			Items.Add(Item);
		}

		public bool hasBlobRelation(long sourceID, BlobEntityRelationType type)
		{
			bool ret = false;
			
			for(int i = 0; i < Items.Count; i++)
			{
				if(Items[i].SourceID == sourceID && Items[i].myType == type)
				{
					ret = true;
					break;
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Matches on SourceID and BlobID only, ignoring type and date, and removes every match.
		/// Stepping i back after RemoveAt rechecks the element that shifted into place; for
		/// example, with matches at index 0 and 1, both are removed.
		/// </summary>
		public void deleteItemFromList(BlobEntityRelationEntry Item)
		{
			for(int i = 0; i < Items.Count; i++)
			{
				if(Items[i].SourceID == Item.SourceID && Items[i].BlobID == Item.BlobID)
				{
					Items.RemoveAt(i);
					i--;
				}
			}
			return;
		}

		public List<BlobEntityRelationEntry> getItemsForSourceID(long sourceID, BlobEntityRelationType type)
		{
			List<BlobEntityRelationEntry> retentrycol = new List<BlobEntityRelationEntry>();;
			for(int i = 0; i < Items.Count; i++)
			{
				if(Items[i].SourceID == sourceID && Items[i].myType == type)
				{
					retentrycol.Add(Items[i]);
				}
			}
			return retentrycol;
		}

		public List<BlobEntityRelationEntry> getItemsByRelationType(BlobEntityRelationType type)
		{
			List<BlobEntityRelationEntry> retentrycol = new List<BlobEntityRelationEntry>();;
			for(int i = 0; i < Items.Count; i++)
			{
				if(Items[i].myType == type)
				{
					retentrycol.Add(Items[i]);
				}
			}
			return retentrycol;
		}
	}

	[Serializable]
	public class BlobEntityRelationEntry
	{
		public BlobEntityRelationType myType;
		public long CreationDate=-1;
		public long SourceID=-1;
		public long BlobID=-1;

		public BlobEntityRelationEntry(BlobEntityRelationType type, long sourceID, long blobID)
		{
			this.myType = type;
			this.SourceID = sourceID;
			this.BlobID = blobID;
			// Stamps the entry with the current time from TimeUtils.NowAsLong; the parameterless
			// constructor leaves all values at -1.
			this.CreationDate = TimeUtils.NowAsLong;
		}
		
		public BlobEntityRelationEntry()
		{
		}
	}
}
