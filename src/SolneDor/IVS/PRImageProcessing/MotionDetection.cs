/*
 * Detects motion inside polygon regions of a video frame. Init keeps a copy of a first frame as
 * background and builds a pipeline: difference against that background, region-masked
 * thresholding, dilation, then erosion. Each Apply runs a frame through the pipeline and measures,
 * for every region, what share of its pixels came out as 255, comparing that share with the
 * region's threshold. Afterwards it updates the background from the frame. Regions are held as
 * pixel masks of Width*Height bytes, so they depend on the current frame size.
 */
using System.Collections.Generic;
using System.Drawing;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PRImageProcessing
{
    public class MotionDetection
    {
        private float Threshold = 1f;
        private FilterPipeline FilterPipeline;
        /// <summary>
        /// Holds the output of the last pipeline run; it shares the buffer of DifferenceFilter and
        /// is overwritten by the next frame.
        /// </summary>
        public FilterImage BinaryMotionImage { get; private set; }
        private DifferenceFilter DiffFilter;
        private Mean3x3Filter MeanFilter;
        /// <summary>
        /// A private copy of the starting frame, also held by DiffFilter, so both see the same
        /// background data.
        /// </summary>
        private FilterImage BackgroundImage;
        private ThresholdFilterInPlace ThresholdFilter;

        public int Width {get; private set;}
        public int Height {get; private set;}
        public bool InitDone = false;

        private List<MotionDetectionBinaryRegionMask> MotionSensitiveMasks = new List<MotionDetectionBinaryRegionMask>();

        public MotionDetection(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void Init(FilterImage initialBackgroundImage)
        {
            Width = initialBackgroundImage.Width;
            Height = initialBackgroundImage.Height;
            // The copy keeps later background updates from writing into the caller's frame; until
            // Init runs, Apply returns an empty array.
            BackgroundImage = initialBackgroundImage.Copy();
            InitFilterPipeline();
            InitDone = true;
        }
        
        private void InitFilterPipeline()
        {
            FilterPipeline = new FilterPipeline();

            // The difference step returns a new image over its own buffer. The later in-place
            // steps therefore never touch the incoming frame, which is used afterwards for the
            // background update.
            DiffFilter = new DifferenceFilter(DistanceType.MANHATTAN, BackgroundImage);
            FilterPipeline.Add(DiffFilter);      

            ThresholdFilter = new ThresholdFilterInPlace();
            // The list is shared by reference, so regions added or removed later are seen by the
            // filter. Its major mask, however, is built only while null, so it includes just the
            // regions present at the first frame after this pipeline is built.
            ThresholdFilter.regions = MotionSensitiveMasks;
            ThresholdFilter.MajorMask = null;
            FilterPipeline.Add(ThresholdFilter);

            FilterPipeline.Add(new DilationFilter());
            FilterPipeline.Add(new ErosionFilter());
        }

        /// <summary>
        /// Rebuilds the mask of every region for the current Width and Height, keeping each
        /// region's position in the list.
        /// </summary>
        private void CalculateBinaryRegionMasks()
        {
            for(int i = 0; i < MotionSensitiveMasks.Count; i++)
            {
                VideoAnalysisMotionDetectionRegion region = MotionSensitiveMasks[i].CorrespondingRegion;
                byte[] regionMask = CalculateBinaryRegionMask(region);
                MotionSensitiveMasks[i].Mask = regionMask;
            }
        }

        private byte[] CalculateBinaryRegionMask(VideoAnalysisMotionDetectionRegion region)
        {            
            // Points are fractions of the frame, scaled and truncated to pixels: (0.5, 0.25) on a
            // 640x480 frame becomes (320, 120).
            PointF[] floatPointArray = region.Points;
            Point[] intPointArray = new Point[floatPointArray.Length];

            for (int i = 0; i < floatPointArray.Length; i++)
            {
                var p = floatPointArray[i];

                float x = p.X;
                float y = p.Y;

                // Positionen von 0..1 in Pixel-Positionen umrechnen
                x = x * Width;
                y = y * Height;

                Point ip = new Point((int)x, (int)y);
                intPointArray[i] = ip;
            }                     

            byte[] mask = new byte[Width * Height];

            // Pixels are numbered row by row: with Width 640, pixel 1300 is x 20, y 2.
            for (int pixelnr = 0; pixelnr < mask.Length; pixelnr++)
            {
                int x = pixelnr % Width;
                int y = pixelnr / Width;

                bool pixelIsWithinRegion = IsPixelWithinPolygonArea(x, y, intPointArray);

                if(pixelIsWithinRegion)
                {
                    mask[pixelnr] = 255; // teurer Speicher - nur 1 Bit wäre besser => Rechenoperation bestimmt langsamer
                }
                else
                {
                    mask[pixelnr] = 0;
                }                 
            }

            return mask;
        }

        /// <summary>
        /// Even-odd test: a ray is cast left from the pixel, and every polygon edge it crosses
        /// flips the result, so an odd count means inside. A null or empty polygon gives false.
        /// </summary>
        private bool IsPixelWithinPolygonArea(int x, int y, Point[] region)
        {
            bool c = false;
            int testx = x;
            int testy = y;

            if (region != null)
            {
                int points = region.GetLength(0);
                int j = points - 1;

                for (var i = 0; i < points; i++)
                {
                    // One end of the edge must be strictly below testy and the other at or above
                    // it, so a vertex shared by two edges is counted once. This also makes the two
                    // Y values differ, so the division below is never by zero.
                    if (
                        (region[i].Y < testy && region[j].Y >= testy) ||
                        (region[j].Y < testy && region[i].Y >= testy)) // Schnittbedingung fuer Y
                    {
                        if (
                            (region[i].X <= testx || region[j].X <= testx)) // Schnittbedingung fuer X
                        {
                            // This is the X of the edge at height testy; only crossings to the
                            // left of the pixel count.
                            if (
                                region[i].X + (testy - region[i].Y)/(float)(region[j].Y - region[i].Y) *
                                (region[j].X - region[i].X) < testx) // und Y & X
                            {
                                c = !c;
                            }
                        }
                    }
                    j = i;
                }
            }
            return c;
        }

        

        public MotionDetectionResult[] Apply(FilterImage image)
        {            
            // After Init, a differently sized frame restarts the background with that frame and
            // takes over its Width and Height, so the masks are recomputed for the new size.
            if (image.Height != Height || 
                image.Width != Width)
            {
                if (InitDone)
                {
                    Init(image);
                }
                CalculateBinaryRegionMasks();
            }

            if (InitDone)
            {                                 
                var motion = FilterPipeline.Apply(image);

                BinaryMotionImage = motion;
                // The masks are checked against the pipeline output before the background moves,
                // so this frame is judged against the older background.
                var result = BatchAnalyze(motion);
                
                // Adaptive Background Calculation
                if (MeanFilter == null)
                {
                    // Without a mean filter the background moves toward the raw frame; otherwise
                    // it moves toward that filter's smoothed output.
                    PrMatrixRGB.MoveTowardsBackgroundEstimation(BackgroundImage.ImageData, image.ImageData, Width, Height, 2);
                }
                else
                {
                    PrMatrixRGB.MoveTowardsBackgroundEstimation(BackgroundImage.ImageData, MeanFilter.ResultImage.ImageData, Width, Height, 2);
                }

                return result;
            }            

            return new MotionDetectionResult[0];            
        }        

        /// <summary>
        /// Results follow the order of MotionSensitiveMasks; the region name and trigger id stay at
        /// their defaults.
        /// </summary>
        private MotionDetectionResult[] BatchAnalyze(FilterImage binaryImageWithMotion)
        {
            var result2 = new MotionDetectionResult[MotionSensitiveMasks.Count];
            int msmcount = MotionSensitiveMasks.Count;

            for (int i = 0; i < msmcount; i++)
            {
                byte[] regionMask = MotionSensitiveMasks[i].Mask;
                float threshold = MotionSensitiveMasks[i].CorrespondingRegion.Threshold;
                MotionDetectionResult d2 = Analyze(binaryImageWithMotion, regionMask, threshold);
                result2[i] = d2;
            }

            return result2;
        }

        private MotionDetectionResult Analyze(FilterImage binaryImageWithMotion, byte[] regionMask, float threshold)
        {
            // Checking if motion was in the same field and if it was more intense than threshold

            var detected = false;
            var arrayB = binaryImageWithMotion.ImageData;
            var sameTrue = 0;
            var same = 0;

            // The loop runs over the length of the motion image, so each mask must be at least
            // that long, which is Width*Height for a one-channel image.
            int arrayBLen = arrayB.Length;

            for (int index = 0; index < arrayBLen; index++)
            {
               
                byte value = arrayB[index];
                byte maskValue = regionMask[index];
                if (maskValue == 255)
                {
                    same++;

                    if (value == 255)
                    {
                        sameTrue++;
                    }
                }
            }
            
            // This is the share of region pixels showing motion: 150 of 1000 gives 0.15, which
            // counts as detected when the threshold is 0.15 or less. A region covering no pixels
            // gives 0/0, which is NaN, so the comparison fails and nothing is detected.
            var p = (float)sameTrue / (float)same;
            
            if (p >= threshold)
            {
                detected = true;
            }

            return new MotionDetectionResult(detected, p);
        }

        /// <summary>
        /// Regions are keyed by Name here, so a second region with the same name is ignored. The
        /// mask is computed for the current Width and Height.
        /// </summary>
        public void AddRegion(SolneDor.IVS.Globals.VideoAnalysisMotionDetectionRegion region)
        {
            if (MotionSensitiveMasks.Find(
                    m => m.CorrespondingRegion.Name == region.Name
                    ) != null)
            {
                return;
            }
            var mask = CalculateBinaryRegionMask(region);
            var newMask = new MotionDetectionBinaryRegionMask();
            newMask.CorrespondingRegion = region;
            newMask.Mask = mask;
            MotionSensitiveMasks.Add(newMask);
        }

        public void RemoveRegion(SolneDor.IVS.Globals.VideoAnalysisMotionDetectionRegion region)
        {
            // Matches with the == comparison on the region, not by name as AddRegion does.
            MotionSensitiveMasks.RemoveAll(
                    r => r.CorrespondingRegion == region
                    );
        }

        public void ClearRegions() 
        {
            MotionSensitiveMasks.Clear();
        }
    }
}
