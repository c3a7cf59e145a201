/*
 * Turns a single-channel gray frame into a three-channel image by copying each gray byte into all
 * three channels of a kept result buffer. That buffer is rebuilt only when the frame size changes.
 */
using System;
using SolneDor.IVS.Utils;
// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class GrayscaleToRgbFilter : Filter
    {
        public FilterImage ResultImage;

        /// <summary>
        /// The channel argument is ignored, so the value 1 passed by Apply still yields three
        /// channels.
        /// </summary>
        public void Init(int width, int height, int numberOfChannels)
        {
            // RGB
            ResultImage = new FilterImage(width, height, 3);
        }
        
        public FilterImage Apply(FilterImage filterImage)
        {            
            var mi = filterImage.Width * filterImage.Height;
            var arrayB = filterImage.ImageData;

            if (ResultImage == null ||
                ResultImage.Width != filterImage.Width ||
                ResultImage.Height != filterImage.Height)
            {
                Init(filterImage.Width, filterImage.Height, 1);
            }

            for (var i = 0; i < mi; i++)
            {            
                // Pixel i fills bytes i*3 to i*3+2; for example, gray 80 at pixel 5 sets bytes 15,
                // 16 and 17 to 80.
                ResultImage.ImageData[i*3 + 0] = arrayB[i];
                ResultImage.ImageData[i*3 + 1] = arrayB[i];
                ResultImage.ImageData[i*3 + 2] = arrayB[i];
            }   
            
            // Shares the array of ResultImage, so the next call overwrites what this returns.
            var filterImageResult = new FilterImage(ResultImage.ImageData, filterImage.Width, filterImage.Height, 3);
            return filterImageResult;
        }

        public void Apply(FilterImage source, FilterImage destination)
        {
            throw new NotImplementedException();
        }
    }
}
