/*
 * Carries one raw image buffer with its size, timestamp, static regions and request-boundary
 * flags, and can produce a copy whose pixel bytes are independent of the source.
 */
using System.Drawing.Imaging;
namespace SolneDor.IVS.Renderer
{
    public class ImageCollectionData
    {

        public int videoWidth;
        public int videoHeight;
        public byte[] ImageArray;
        public SolneDor.IVS.Globals.UniversalRegionTypeCollection StaticAreas;
        public long timestamp;
        public bool LastFrameOfRequest;
        public bool FirstFrameOfRequest;

        private bool flipImage;
        public bool FlipImage
        {
            get
            {
                return flipImage;
            }
        }

        public ImageCollectionData()
        { 
        
        }

        /// <summary>
        /// Stores the array and region collection as given, without copying them, and clears
        /// LastFrameOfRequest; FirstFrameOfRequest keeps its default of false.
        /// </summary>
        public ImageCollectionData(byte[] ImageArray, int videoWidth, int videoHeight, long timestamp, bool flip,SolneDor.IVS.Globals.UniversalRegionTypeCollection StaticAreas)
        {
            this.ImageArray = ImageArray;
            this.videoHeight = videoHeight;
            this.videoWidth = videoWidth;
            this.timestamp = timestamp;
            this.StaticAreas = StaticAreas;
            this.LastFrameOfRequest = false;
            flipImage = flip;
        }

        public ImageCollectionData Copy()
        {
            // Clone duplicates the bytes, so edits to the copy's image leave this one intact, but
            // StaticAreas stays shared between both; a null ImageArray throws here.
            ImageCollectionData Result = new ImageCollectionData((byte[])this.ImageArray.Clone(), this.videoWidth, this.videoHeight, this.timestamp, this.FlipImage, this.StaticAreas);
            Result.FirstFrameOfRequest = this.FirstFrameOfRequest;
            Result.LastFrameOfRequest = this.LastFrameOfRequest;


            return Result;
        }

    }
}
