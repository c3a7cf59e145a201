/*
 * Smooths a frame with PrMatrixRGB.Mean3x3, as gray or RGB depending on its channel count. The
 * smoothed bytes are then copied back over the input, so the caller's image changes in place.
 */
using System;
// ReSharper disable InconsistentNaming
#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class Mean3x3Filter : Filter
    {
        public FilterImage ResultImage;

        public void Init(int width, int height, int numberOfChannels)
        {
            ResultImage = new FilterImage(width, height, numberOfChannels);
        }

        public FilterImage Apply(FilterImage filterImage)
        {            
            var arrayB = filterImage.ImageData;            
            // Besides a size change, a change in channel count also forces a new buffer, because
            // the result must be as large as the input.
            if (
                ResultImage == null ||
                ResultImage.Width != filterImage.Width ||
                ResultImage.Height != filterImage.Height ||
                ResultImage.NumberOfChannels != filterImage.NumberOfChannels)
            {
                Init(filterImage.Width, filterImage.Height, filterImage.NumberOfChannels);                
            }

            if (filterImage.NumberOfChannels == 1)
            {
                PrMatrixRGB.Mean3x3(arrayB, ResultImage.ImageData, filterImage.Width, filterImage.Height, ImageType.GRAYSCALE);
            }
            else if (filterImage.NumberOfChannels == 3)
            {
                PrMatrixRGB.Mean3x3(arrayB, ResultImage.ImageData, filterImage.Width, filterImage.Height, ImageType.RGB);
            }
            
            // For channel counts other than 1 and 3 neither branch above runs, and the buffer's
            // current bytes are copied back all the same.
            ResultImage.CopyDataTo(filterImage);
            return filterImage;
        }

        public void Apply(FilterImage source, FilterImage destination)
        {
            throw new NotImplementedException();
        }
    }
}
