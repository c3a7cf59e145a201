/*
 * Compares each frame with a stored background image through PrMatrixRGB.DiffImage and yields a
 * single-channel difference image. The result buffer is kept between calls and is rebuilt only
 * when the frame size changes. The image that Apply returns shares that buffer, so the next call
 * overwrites it.
 */
using System;
// ReSharper disable UnusedMember.Global
// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{       
    public class DifferenceFilter : Filter
    {
        /// <summary>
        /// This image is held by reference, so changes made elsewhere to its data show up in the
        /// next comparison.
        /// </summary>
        public FilterImage BackgroundImage;
        public DistanceType DistanceMeasurement;
        public FilterImage ResultImage;

        public DifferenceFilter(DistanceType distanceMeasurement, FilterImage backgroundImage)
        {
            DistanceMeasurement = distanceMeasurement;
            BackgroundImage = backgroundImage;
        }

        public void Init(int width, int height, int numberOfChannels)
        {
            // The buffer always has one channel, whatever numberOfChannels says.
            ResultImage = new FilterImage(width, height, 1);
        }

        public FilterImage Apply(FilterImage filterImage)
        {
            if (
                ResultImage == null || 
                ResultImage.Width != filterImage.Width || 
                ResultImage.Height != filterImage.Height)
            {
                Init(filterImage.Width, filterImage.Height, 1);
            }

            var arrayB = filterImage.ImageData;

            // Differenz-Image berechnen
            PrMatrixRGB.DiffImage(BackgroundImage.ImageData, arrayB, ResultImage.ImageData, filterImage.Width, filterImage.Height, DistanceMeasurement);

            var resultImage = new FilterImage(ResultImage.ImageData, filterImage.Width, filterImage.Height, 1);
            return resultImage;
        }

        public void Apply(FilterImage source, FilterImage destination)
        {
            throw new NotImplementedException();
        }
    }
}
