/*
 * Binarizes a frame in place through PrMatrixRGB.BinarizeInPlaceWithRegions, passing the region
 * masks and a major mask. The major mask marks with 255 every pixel that lies in at least one
 * region. It is built on the first Apply and then reused for as long as it is not null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class ThresholdFilterInPlace : Filter
    {
        public int Sensitivity = 0;
        public FilterImage ResultImage;

        public List<MotionDetectionBinaryRegionMask> regions;
        public byte[] MajorMask = null;
        
        public void Init(int width, int height, int numberOfChannels)
        {
        }
        public FilterImage Apply(FilterImage image)
        {                 
            if (MajorMask == null)
            {
                // One byte per image byte; pixels outside all regions stay 0, and with no regions
                // the whole mask stays 0. Each region mask is read at the same index, so it must
                // be at least this long.
                MajorMask = new byte[image.ImageData.Length];

                for (int i = 0; i < image.ImageData.Length; i++)
                {
                    
                    for (int j = 0; j < regions.Count; j++)
                    {
                        if(regions[j].Mask[i] > 0)
                        {
                            MajorMask[i] = 255;
                        }
                    }
                }
            }

            PrMatrixRGB.BinarizeInPlaceWithRegions(image.ImageData, regions, MajorMask);

            return image;
        }

        public void Apply(FilterImage source, FilterImage destination)
        {
            throw new NotImplementedException();
        }
    }
}
