/*
 * Runs a 3x3 erosion from PrMatrixRGB over a frame. The result lands in a private single-channel
 * buffer, kept while the frame size stays the same, and is then copied over the input.
 */
using System;
using System.Windows.Forms;
// ReSharper disable UnusedMember.Global
// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class ErosionFilter : Filter
    {
        private FilterImage ResultImage;

        public void Init(int width, int height, int numberOfChannels)
        {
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

            PrMatrixRGB.Erode3x3(arrayB, ResultImage.ImageData, filterImage.Width, filterImage.Height);

            // Because the result is written back into the input, the caller gets the same object,
            // now eroded, instead of a new image.
            ResultImage.CopyDataTo(filterImage);
            return filterImage;
        }        

        public void Apply(FilterImage source, FilterImage destination)
        {
            throw new NotImplementedException();
        }
    }
}
