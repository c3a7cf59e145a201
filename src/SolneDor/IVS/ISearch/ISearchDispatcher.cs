/*
 * Splits a time range into one to four equal slices, searches each slice with its own ISearchModul
 * on a separate thread, and merges what the workers find into two parallel arrays of time stamps
 * and images. InitSearch must run first to build the modules and the unstarted threads.
 * StartSearch then starts them, plus a final thread that joins them all, sorts the merged arrays
 * by time stamp and hands them to the callback. Workers share moduleCounter under lockvar and the
 * result arrays under lockvarResults, while getPercentage averages the modules' progress as they
 * run.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.ISearch
{
	public class ISearchDispatcher
	{
/////////////////////////////////////////////////////////////////////////////    
#region member variables
        public static int ThreadCounter = 0;
        public Thread[] ISearchThreads;
        public Thread ISearchDispatcherThread;
        public int NumberOfModules;
        public ISearchResultCallback ISRCB;
        public static object lockvar = "";
        public static object lockvarResults = "";
        public UniversalRegionTypeCollection AOI;
        public WaitHandle[] waithandles;

        /// <summary>
        /// Parallel to resultsAsImages, so entry i is the time stamp of image i; both stay null
        /// until a module reports images.
        /// </summary>
        private long[] resultsAsLong;
        private Image[] resultsAsImages;
        private ISearchModul[] ISearchModules;
        /// <summary>
        /// Next module index to hand to a starting worker thread.
        /// </summary>
        private int moduleCounter = 0;
        private DateTime tick; 
#endregion

/////////////////////////////////////////////////////////////////////////////    
#region public
        public void InitSearch(int numbersOfModules, long searchBegin, long SearchEnd, Guid installationID, long CamID, Control oneControl, ISearchResultCallback cb)
        {
            // create module class
            ThreadCounter = 0;
            // Reset so the same dispatcher can be initialised again for a new search.
            moduleCounter = 0;
            resultsAsLong = null;
            resultsAsImages = null;
            NumberOfModules = numbersOfModules;
            // Clamp the module count to the range 1 to 4, so 7 becomes 4 and 0 becomes 1.
            if (NumberOfModules > 4)
            {
                NumberOfModules = 4;
            }
            if (NumberOfModules< 1)
            {
                NumberOfModules = 1;
            }
                        
            ISearchThreads = new Thread[NumberOfModules];
            ISearchModules = new ISearchModul[NumberOfModules];
            waithandles = new WaitHandle[NumberOfModules];
            for (int i = 0; i < NumberOfModules; i++)
            {
                long range = SearchEnd - searchBegin;
                // Rounded up so the slices cover the whole range: 0 to 10 over 3 modules gives a
                // range of 4 and slices 0–4, 4–8 and 8–12.
                range = (long)System.Math.Ceiling((double)range / (double)NumberOfModules);
                ISearchModules[i] = new ISearchModul();
                ISearchModules[i].InitSearch(searchBegin + i * range, searchBegin + (i + 1) * range, installationID, CamID, oneControl, i, NumberOfModules);
                // All threads share one entry point, so each finds its module through
                // moduleCounter rather than through i.
                ISearchThreads[i] = new Thread(new ThreadStart(this.StartSearchThread));
            }
            ISRCB = cb;            
        }
        
        public void StartSearch(UniversalRegionTypeCollection aoi)
		{
            AOI = aoi;

            tick = DateTime.Now;
            // start thread
            for (int i = 0; i< NumberOfModules; i++)
            {
                // A Thread can be started only once, so each new search needs InitSearch again
                // before this call.
                ISearchThreads[i].Start();
			}
            // lets start a last thread that joins on all search threads and informs on the complete search when all threads are joined
            ISearchDispatcherThread = new Thread(new ThreadStart(this.WaitForModules));            
            ISearchDispatcherThread.Start();
		}

        public int getPercentage()
        {
            try
            {
                int retVal = 0;
                double total = 0;
                for (int i = 0; i < NumberOfModules; i++)
                {
                    total += ISearchModules[i].percentage;
                }

                // Mean progress scaled by 100, so module values 0.5 and 1.0 give 75. Any exception
                // while reading the modules yields 0.
                retVal = (int)Math.Round(total * 100 / NumberOfModules);
                return retVal;
            }
            catch
            {
                return 0;
            }
        }

#endregion

/////////////////////////////////////////////////////////////////////////////    
#region private        

        private void WaitForModules()
        {            
            for (int i = 0; i < NumberOfModules; i++)
            {
                ISearchThreads[i].Join();
            }
            
            TimeSpan timeElapsed = DateTime.Now - tick;
            // The workers' results are joined in the order they finished: hand them on in time order.
            if (resultsAsLong != null)
                Array.Sort(resultsAsLong, resultsAsImages);

            // If no module returned images, both arrays passed on are null.
            ISRCB((long[])resultsAsLong, (System.Drawing.Image[])resultsAsImages, "ISearch");
        }

        protected void StartSearchThread()
        {
            int threadNumber = -1;
            Monitor.Enter(lockvar);
            // The lock gives each worker a distinct index. Threads may start in any order, so
            // thread i need not search slice i.
            threadNumber = moduleCounter++;
            Monitor.Exit(lockvar);
            
			SearchResults currSearchResult = ISearchModules[threadNumber].StartSearch(AOI); 
            AddSearchResults(currSearchResult);
		}
		
        protected void AddSearchResults(SearchResults results)
		{
            long[] longBuffer;            
            Image[] imageBuffer;
            lock (lockvarResults)
			{
                // Results without images add nothing, even if they carry time stamps.
                if (results.Images != null)
				{
					// The first non-empty result is adopted as is; later ones are appended (in
					// the order the workers finish; WaitForModules sorts them by time).
					if(this.resultsAsLong == null)
					{
						// The module's own arrays are kept rather than copied, so the later sort
						// can reorder them in place.
						this.resultsAsLong = results.TimeStamps;
						this.resultsAsImages = results.Images;
					}
					else
					{
                        //long                
						longBuffer = new long[this.resultsAsLong.Length + results.TimeStamps.Length];
                        //Image
                        imageBuffer = new Image[this.resultsAsImages.Length + results.Images.Length];

                        // Existing entries go first and new ones after, keeping time stamp i
                        // matched with image i in both buffers.
                        this.resultsAsLong.CopyTo(longBuffer, 0);
                        results.TimeStamps.CopyTo(longBuffer, this.resultsAsLong.Length);
                        this.resultsAsImages.CopyTo(imageBuffer, 0);
                        results.Images.CopyTo(imageBuffer, this.resultsAsImages.Length);

                        this.resultsAsImages = imageBuffer;
                        this.resultsAsLong = longBuffer;

					}
				}
			}
		}

        public void KillDispatcher()
        {
            // kill modules to make eventually waiting SDKconnect threads exit
            for (int i = 0; i < NumberOfModules; i++)
            {
                if (ISearchModules[i] != null)
                {
                    ISearchModules[i].KillModule();
                }
            }     
        }

        /// <summary>
        /// Receives the time-sorted stamps, the matching images and the label "ISearch".
        /// </summary>
        public delegate void ISearchResultCallback(long[] results, Image[] images, string titel);
        #endregion
    

	}
}
