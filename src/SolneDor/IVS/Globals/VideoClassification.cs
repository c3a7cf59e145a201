/*
 * Keeps the catalogue of video classifications, such as icons or reasons, as an entity.
 * VideoClassifications holds the list and a NextID counter, and copies through createCopy then
 * doCopy, giving the copy its own item objects. A VideoClassification is identified by its ID
 * alone. When it is marked as a default item with an ID from 1 to 4, its display text comes from
 * localized resources and not from its stored Name.
 */
using System.Collections.Generic;
using System.Text;

namespace SolneDor.IVS.Globals
{
    public class VideoClassifications : Entity
    {
        public List<VideoClassification> Classifications;
        /// <summary>
        /// The counter starts at 5, above the IDs 1 to 4 that ToString maps to default names.
        /// </summary>
        public int NextID = 5;

        public VideoClassifications()
        {
            Classifications = new List<VideoClassification>();
        }

        protected override IEntity createCopy()
        {
            return new VideoClassifications();
        }

        protected override void doCopy(ref IEntity copy)
        {
            VideoClassifications copyClassifications = copy as VideoClassifications;
            if (copyClassifications != null)
            {
                copyClassifications.NextID = this.NextID;
                // The copy's list is cleared and filled with new items carrying the same ID, name,
                // description and default flag, so the two lists share no item objects.
                copyClassifications.Classifications.Clear();
                foreach (VideoClassification classification in this.Classifications)
                {
                    VideoClassification tmpClassification = new VideoClassification();
                    tmpClassification.ID = classification.ID;
                    tmpClassification.Name = classification.Name;
                    tmpClassification.Description = classification.Description;
                    tmpClassification.DefaultValue = classification.DefaultValue;
                    copyClassifications.Classifications.Add(tmpClassification);
                }
            }
            // The base entity copy runs after the classifications are copied.
            base.doCopy(ref copy);
        }
    }

    /// <summary>
    /// Represents a videoclassification (i.e. an icon or a reason)
    /// </summary>
    public class VideoClassification
    {
        public int ID;
        public string Name;
        public string Description;
        public bool DefaultValue = false;

        /// <summary>
        /// Equality rests on ID alone: two items with ID 3 but different names are equal, which
        /// affects list lookups such as Contains and Remove.
        /// </summary>
        public override bool Equals(object obj)
        {
            VideoClassification item = obj as VideoClassification;

            if (item == null)
                return false;

            return this.ID == item.ID;
        }

        public override int GetHashCode()
        {
            // The ID itself is the hash, which agrees with Equals.
            return this.ID;
        }

        public override string ToString()
        {
            string localizedName = this.Name;
            // Only default items are localized: a default item with ID 2 shows the DefaultName2
            // resource text, while any other ID, or a non-default item, shows Name.
            if (this.DefaultValue)
            {
                switch (this.ID)
                {
                    case 1: localizedName = Constants.GetString("VideoClassification.DefaultName1"); break;
                    case 2: localizedName = Constants.GetString("VideoClassification.DefaultName2"); break;
                    case 3: localizedName = Constants.GetString("VideoClassification.DefaultName3"); break;
                    case 4: localizedName = Constants.GetString("VideoClassification.DefaultName4"); break;
                }
            }
            return localizedName;
        }
    }
}
