/*
 * Wraps a raw byte buffer with its width, height and channel count so filters can pass frames
 * along. Pixels are stored row after row, with the channels of one pixel next to each other, as
 * the i*3 indexing in GrayscaleToRgbFilter relies on.
 */
using System.Xml.Serialization;
using SolneDor.IVS.Globals;
// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class FilterImage
    {
        public byte[] ImageData;
        public int Height;
        public int Width;
        public int NumberOfChannels;

        public FilterImage()
        {

        }

        /// <summary>
        /// Stores the given array itself without copying, so the caller and this image share the
        /// bytes.
        /// </summary>
        public FilterImage(byte[] data, int width, int height, int numberOfChannels)
        {
            ImageData = data;
            Width = width;
            Height = height;
            NumberOfChannels = numberOfChannels;
        }

        public FilterImage(int width, int height, int numberOfChannels)
        {
            // The buffer is sized for every channel of every pixel: 640x480 with 3 channels gives
            // 921600 bytes.
            ImageData = new byte[width*height*numberOfChannels];
            Width = width;
            Height = height;
            NumberOfChannels = numberOfChannels;
        }

        public void SetImage(byte[] data, int width, int height, int numberOfChannels)
        {
            ImageData = data;
            Width = width;
            Height = height;
            NumberOfChannels = numberOfChannels;
        }

        public FilterImage Copy()
        {
            // This is a deep copy: the new image gets its own array, so later writes to either
            // image do not reach the other.
            var fi = new FilterImage(new byte[ImageData.Length], Width, Height, NumberOfChannels);
            // ReSharper disable once ForCanBeConvertedToForeach
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (var index = 0; index < ImageData.Length; index++)
            {
                fi.ImageData[index] = ImageData[index];
            }
            return fi;
        }

        /// <summary>
        /// Copies only the bytes; the destination keeps its own sizes and must have an array at
        /// least as long as this one.
        /// </summary>
        public void CopyDataTo(FilterImage destination)
        {
            // ReSharper disable once ForCanBeConvertedToForeach
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int i = 0; i < ImageData.Length; i++)
            {
                destination.ImageData[i] = ImageData[i];
            }
        }
    }
}
