/*
 * Chains filters so that each one receives the image returned by the one before, in the order they
 * were added.
 */
using System.Collections.ObjectModel;

using System.Reflection;
using log4net;

// ReSharper disable InconsistentNaming

#pragma warning disable 1591

namespace SolneDor.IVS.PRImageProcessing
{    
    public class FilterPipeline
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Collection<Filter> Filters;
        
        public FilterPipeline()
        {
            Filters = new Collection<Filter>();
        }

        public void Add(Filter filter)
        {
            Filters.Add(filter);
        }

        public FilterImage Apply(FilterImage image)
        {
            // With no filters the input comes back unchanged. Filters that work in place can alter
            // the caller's image, depending on what each one returns.
            var resultImage = image;
            // ReSharper disable once ForCanBeConvertedToForeach
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int index = 0; index < Filters.Count; index++)
            {
                Filter filter = Filters[index];
                resultImage = filter.Apply(resultImage);
            }
            return resultImage;
        }
    }
}
