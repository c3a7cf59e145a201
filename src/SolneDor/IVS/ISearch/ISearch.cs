/*
 * Searches the recorded archive of one camera for motion inside user-drawn regions, in one of two
 * modes chosen by SearchPreferences.Requirement. AnyMotion scans a whole time range as a
 * producer/consumer pipeline: RequestFrames asks the hidden archive object aco for every frame,
 * DecodeFrames thins and downsizes the decoded frames into Images, and ProcessFrames compares each
 * frame with the three before it inside a mask built from AreaOfInterest and records hits in
 * ISearchResults. SingleEvent bisects the range instead: each probed frame is compared with
 * reference images taken at the start and end, and the interval is narrowed toward the change.
 * Worker threads share the static SSCANCEL flag and the mreDecode event, and they lock Images.
 * StartSearch blocks on a modal progress form until a worker closes it, and ShowDialogWithResults
 * hands the collected timestamps and images to a caller's callback.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Utils;
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.DirectoryServices;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PRImageProcessing;
using ISearch = SolneDor.IVS.ISearch.ISearch;
using System.Resources;
using SolneDor.IVS.GridObjects;
using System.Linq;
using SolneDor.IVS.Cameras;

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// This class provids functions to search in CCTV footage for spunded
    /// particual events
    /// </summary>
    public class ISearch : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Logger named after the declaring type; every error path in this form writes to it.
        /// </summary>
        internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static gate for RequestFrames: while true a block request covering the whole search
        /// range is issued; when false, the call only sets it back to true, so one call is skipped.
        /// </summary>
        public static bool BLOCKMODE = true;
        /// <summary>
        /// Static, so every open search form sees the same value; checkBoxMJPEGwoDirectX stores the
        /// inverse of its checked state here.
        /// </summary>
        public static bool MJPEGDIRECTX = false;
        /// <summary>
        /// Static cancel flag read by every worker loop (ProcessFrames, RequestFramesSingleSearch,
        /// ProcessFramesSingleSearch) and by OnMultipleFrames. It is set by Cancel, Close, form
        /// closing and the ten-step fallback in ProcessFramesSingleSearch, and reset to false when
        /// a search starts. Being static, it is shared by every open ISearch form.
        /// </summary>
        public static bool SSCANCEL = false;
        /// <summary>
        /// Manual-reset event that DecodeFrames blocks on when there is nothing to take or Images
        /// is full. ProcessFrames, OnRequestedImageBlocks, the display callback and the cancel
        /// paths call Set to wake it. DecodeFrames calls Reset right before each wait, so a Set
        /// that arrives earlier is dropped.
        /// </summary>
        public static System.Threading.ManualResetEvent mreDecode = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Base name of the embedded string table, built from this type's namespace, so it resolves
        /// to SolneDor.IVS.ISearch.ISearchResource.
        /// </summary>
        public static string RES_NAME = typeof(ISearch).Namespace + ".ISearchResource";
        /// <summary>
        /// Shared resource manager behind every user-visible text in the form and behind GetString.
        /// </summary>
        public static System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(RES_NAME, typeof(ISearch).Assembly);

        /// <summary>
        /// Receives parallel arrays in which results[i] is the timestamp of images[i], plus a
        /// title. ShowDialogWithResults calls it exactly once after the dialog closes, passing null
        /// arrays when there are no results.
        /// </summary>
        public delegate void ISearchResultCallback(long[] results, Image[] images, string titel);

        /// <summary>
        /// Text of the last result node that was handled; treeViewResults_AfterSelect returns early
        /// when the same text is selected again, so an archive frame is not fetched twice.
        /// </summary>
        string lastselectionText = "";

        /// <summary>
        /// This Funktion giving direct Accsess to the embedded resource strings
        /// </summary>
        /// <param name="key">The Key for which you want the associated string</param>
        /// <returns>the value of the Resource relatet to the key</returns>
        public static String GetString(String key)
        {
            // Starts empty, so a failed lookup returns "" and logs the key. A key that is absent
            // from an existing table yields null from ResourceManager without throwing.
            string result = "";
            try
            {
                result = Resources.GetString(key);
            }
            catch (Exception e)
            {
                log.Error("[SolneDor.IVS.ISearch.GetString] Could not get String for key [ " + key + " ]", e);
            }

            return result;
        }
        #endregion

        //Refactoring added Variables
        public int RunningThreads;
        /// <summary>
        /// Count of archive requests still outstanding: dodefineStart increments it and
        /// OnMultipleFrames decrements it, both under runningRequestsLock. After a cancel, the
        /// cleanup waits up to ten 200-pass rounds for it to reach zero.
        /// </summary>
        public int RunningRequests;
        /// <summary>
        /// Number of non-empty packets appended to MyContentFrames by OnMultipleFrames; a search
        /// resets it to zero.
        /// </summary>
        public int NumberOfPackets;

        public int ImageRequestCounter;
        public int ImageHandledCounter;
        /// <summary>
        /// Dead time from numericUpDownDeadTime, copied when an AnyMotion search starts.
        /// ProcessFrames multiplies it by 1000 before adding it to a hit's timestamp to suppress
        /// repeat hits.
        /// </summary>
        public int DeadTime;
        /// <summary>
        /// Drawing tool used by the mouse handlers: 0 rectangle, 1 polygon, 2 ellipse, 3 the
        /// pixel-walk tool. It is set by the picture-box context menu and starts at 0.
        /// </summary>
        public int AreaOfInterestMode;
        /// <summary>
        /// Running total of frames in received packets, added per packet in OnMultipleFrames and
        /// reset at search start.
        /// </summary>
        public int FpsBufferTotal;
        /// <summary>
        /// Reset at search start together with the other fps totals.
        /// </summary>
        public int FpsDecodeTotal;
        /// <summary>
        /// Incremented once per four-frame window that ProcessFrames evaluates.
        /// </summary>
        public int FpsProcessTotal;
        /// <summary>
        /// Index used by the Delete key and the delete menu item. NoGridShowAll sets it to the last
        /// region (-1 when there are none), and selectRegion sets it to the clicked region.
        /// </summary>
        public int SelectedRegion;

        public double FpsBuffer;
        public double FpsDecode;
        /// <summary>
        /// Frames per second of the last ProcessFrames iteration, as 1 divided by its duration in
        /// seconds; it is shown in the progress form.
        /// </summary>
        public double FpsProcess;

        /// <summary>
        /// Unannotated copy of the current frame. NoGridShowAll paints the regions onto a fresh
        /// copy of it, so the copy itself stays clean. It is set to null whenever a new frame is
        /// requested, which makes the next NoGridShowAll adopt ImageBackup.
        /// </summary>
        public Image ImageRecon;
        /// <summary>
        /// Copy of the last displayed archive frame. NoGridShowAll falls back to it when ImageRecon
        /// is null.
        /// </summary>
        public Image ImageBackup;

        /// <summary>
        /// Reference frame at SearchStart for SingleEvent, fetched through getImage; compareScene
        /// measures every probe against it and resizes other frames to its size.
        /// </summary>
        public ISearchImageFrame ImageStart;
        /// <summary>
        /// Reference frame at SearchEnd for SingleEvent. compareScene resizes it to ImageStart's
        /// size when the two differ.
        /// </summary>
        public ISearchImageFrame ImageEnd;
        /// <summary>
        /// Mailbox for getImage: the callback that sees WaitForImage set stores a cloned, possibly
        /// flipped frame here.
        /// </summary>
        public ISearchImageFrame ImageWaitFor;

        public bool ExpertMode;
        /// <summary>
        /// True from a left press on empty image area until the matching release; MouseMove draws a
        /// rubber band only while it is set or while polygon mode is active.
        /// </summary>
        public bool Mousepressed;
        /// <summary>
        /// True for the duration of a run. With SingleEvent, it routes OnRequestedImageSingleStep
        /// frames into Images instead of the picture box.
        /// </summary>
        public bool SearchStarted;
        public bool LiveTickerRunning;
        /// <summary>
        /// Set by RequestFramesSingleSearch when the bisection interval shrinks to 1000 or less or
        /// when cancelled. ProcessFramesSingleSearch keeps looping while it is false or while
        /// frames remain queued.
        /// </summary>
        public bool EndReached;
        /// <summary>
        /// Handshake flag: getImage sets it, then pumps messages until a frame callback stores
        /// ImageWaitFor and clears it.
        /// </summary>
        public bool WaitForImage;
        /// <summary>
        /// Set by DecodeFrames once the last frame of the request has been seen or the buffer has
        /// drained. After that, ProcessFrames runs only while more than three frames are queued.
        /// </summary>
        public bool SearchEndReached;
        /// <summary>
        /// False until resizeMainPicture has fitted the picture box to an image; the display
        /// callbacks resize on their first frame while it is false.
        /// </summary>
        public bool AtLeastResizedOnce;

        /// <summary>
        /// Timestamp of the frame asked for most recently. Set Start and Set End copy it, and
        /// during SingleEvent it is the current bisection probe.
        /// </summary>
        protected long RequestedImageTime;
        /// <summary>
        /// Archive bounds, taken from OnRequestedTimeSpan or from the first packet after
        /// dodefineStart.
        /// </summary>
        public long RecordStart;
        public long RecordEnd;
        /// <summary>
        /// Search range, normally parsed from textBoxStart and textBoxEnd by TextBoxTimeIsValid.
        /// </summary>
        public long SearchStart;
        public long SearchEnd;
        /// <summary>
        /// Shrinking bisection interval; RequestFramesSingleSearch stops once SearchStartNeu + 1000
        /// is no longer below SearchEndNeu.
        /// </summary>
        public long SearchStartNeu;
        public long SearchEndNeu;

        /// <summary>
        /// Start of the run, used to estimate the remaining time from the fraction of work done.
        /// </summary>
        public DateTime SearchStartedTime;

        /// <summary>
        /// Runs ProcessFrames for AnyMotion or ProcessFramesSingleSearch for SingleEvent.
        /// </summary>
        public System.Threading.Thread ISearchIPThread;
        /// <summary>
        /// Runs RequestFramesSingleSearch during a SingleEvent search.
        /// </summary>
        public System.Threading.Thread ISearchIFCThread;
        /// <summary>
        /// Runs DecodeFrames during AnyMotion. Several callbacks signal mreDecode only when this
        /// reference is not null.
        /// </summary>
        public System.Threading.Thread ISearchFCThread;
        public System.Threading.Thread ISearchFC2Thread;
        public System.Threading.Thread ISearchFC3Thread;



        /// <summary>
        /// Named semaphores with initial count 0 and maximum 1; because they are named, every
        /// process that opens the same name shares them.
        /// </summary>
        public Semaphore SemaphoreProcess = new Semaphore(0, 1, "Process");
        public Semaphore SemaphoreDecode = new Semaphore(0, 1, "Decode");
        public Semaphore SemaphoreBuffer = new Semaphore(0, 1, "Buffer");

        /// <summary>
        /// Guards RunningThreads, which ProcessFrames increments on entry and decrements on exit;
        /// the cancel path in StartSearch polls it.
        /// </summary>
        public object runningThreadsLock = new object();
        /// <summary>
        /// Guards RunningRequests.
        /// </summary>
        public object runningRequestsLock = new object();

        /// <summary>
        /// Mode switch for OnMultipleFrames: 0 makes the next packet define the archive bounds and
        /// sets it to 2, while any other value treats packets as search data.
        /// </summary>
        public int DefineStart = 3;

        /// <summary>
        /// Gates region drawing with the mouse. It is false while a progress dialog is up and
        /// briefly while a result selection is being loaded.
        /// </summary>
        public bool SelectionAllowed = true;

        public bool FirstLoad = true;

        /// <summary>
        /// Press and release points in image pixels, not control pixels; they stay at (-1, -1)
        /// until the first click.
        /// </summary>
        public Point MouseDownPoint = new Point(-1, -1);
        public Point MouseUpPoint = new Point(-1, -1);

        /// <summary>
        /// Holds Width, Height, the detection mask and its first and last byte offsets, which the
        /// motion and scene comparisons read. The UI thread and the worker threads both change
        /// these members.
        /// </summary>
        protected PrMatrixRGB MyImageProcessor = new PrMatrixRGB();
        /// <summary>
        /// Search settings. The wizard constructor fills them, the parameterless constructor
        /// creates defaults, and dodefineStart creates defaults if they are still null.
        /// </summary>
        public ISearchPreferences SearchPreferences;

        /// <summary>
        /// User regions in image pixels. Each region stores the resolution it was drawn at so
        /// recalculateRegions can rescale it. Its indices match the nodes of treeViewAOI, which
        /// deleting relies on.
        /// </summary>
        public SolneDor.IVS.Globals.UniversalRegionTypeCollection AreaOfInterest = new UniversalRegionTypeCollection();
        /// <summary>
        /// Hits or bisection steps: a timestamp, image bytes and resolution per entry. It is
        /// cleared at every search start.
        /// </summary>
        public ResultList ISearchResults = new ResultList();

        public SolneDor.IVS.PRImageProcessing.ShowImageCollection ShowImage = new ShowImageCollection();

        public ISearchWizard SearchWizard = new ISearchWizard();

        /// <summary>
        /// Hidden archive camera that every frame request goes through; its MyDecodedImageBuffer is
        /// the queue that DecodeFrames and the display callbacks consume.
        /// </summary>
        public SolneDor.IVS.GridObjects.ArchiveCameraGridObject aco;

        /// <summary>
        /// Queue of decoded frames: DecodeFrames or OnRequestedImageSingleStep append at the end,
        /// and ProcessFrames or ProcessFramesSingleSearch remove from index 0.
        /// </summary>
        public ISearchImageFrameCollection Images = new ISearchImageFrameCollection();

        /// <summary>
        /// Modal progress dialog shown by StartSearch; workers close it through CloseForm, which
        /// lets ShowDialog return.
        /// </summary>
        public ProgressForm ISearchProgressForm;

        public SolneDor.IVS.Utils.TimeControl timeControl = new SolneDor.IVS.Utils.TimeControl();

        /// <summary>
        /// Region editor opened by the debug test button with the current picture.
        /// </summary>
        public SolneDor.IVS.RegionSelection.RegionSelectionForm _regionSelectionForm = new SolneDor.IVS.RegionSelection.RegionSelectionForm();
        public DockingManager _dockingManager;

        /// <summary>
        /// Packets collected by OnMultipleFrames. While it is not empty, ProcessFramesSingleSearch
        /// keeps looping; a cancelled search clears it.
        /// </summary>
        public ContentFrameCollection MyContentFrames = new ContentFrameCollection();
        /// <summary>
        /// Vertices of the polygon being drawn, in image pixels. Right-click, leaving panel1,
        /// picking the polygon tool and finishing a search clear it.
        /// </summary>
        public pointcollection PolygonPoints = new pointcollection();
        /// <summary>
        /// Start time handed in by ShowDialogWithResults. It becomes the first displayed frame, the
        /// start text and SearchStart once the archive bounds arrive.
        /// </summary>
        public long StartISearchAtTime = 0;

        /// <summary>
        /// True while a display request is outstanding. OnNewTimeChangeEvent ignores time changes
        /// until the display callback or the timeout timer clears it.
        /// </summary>
        public bool WindInProgress = false;
        public int numberofRequestedImages;
        /// <summary>
        /// Timestamp of the window ProcessFrames is examining; the loop stops once it reaches
        /// SearchEnd, and a search resets it to 1 so the loop can start.
        /// </summary>
        public long actualImageTime = 0;

        /// <summary>
        /// Minimum timestamp gap between frames that DecodeFrames keeps, set to 1000 divided by the
        /// fine-search fps at search start: 1 fps gives 1000, 2.5 fps gives 400.
        /// </summary>
        double DeltaT = 1000;

        /// <summary>
        /// Handshake between ExportResultsAsImage and SingleFrameReadyCallback; the export loop
        /// also clears it after about five seconds.
        /// </summary>
        private bool WaitForImageAtExport;

        /// <summary>
        /// Consecutive timeout-timer ticks seen while WindInProgress stays set.
        /// </summary>
        public int TimeOutRequestCount;

        //Refactoring added Variables

        private long LastDecodedAndUsedTimeStamp = 0;

        #region DLL-Stuff

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(
           int uiAction,
           int uiParam,
           int pvParam,
           int fWinIni);

        [DllImport("Kernel32.dll")]
        public static extern bool Beep(uint frequency, uint duration);

        #endregion

        #region Constructor and Load
        /// <summary>
        /// Builds the controls and default preferences only; docking and the camera object aco are
        /// left unset.
        /// </summary>
        public ISearch()
        {
            InitializeComponent();
            SearchPreferences = new ISearchPreferences();
        }


        /// <summary>
        /// Builds the form for one camera, optionally asking the wizard for preferences, and
        /// attaches the hidden archive object.
        /// </summary>
        public ISearch(bool wizard, IEntity CameraID)
        {
            InitializeComponent();
            InitDocking();
            if(wizard)
            {
                SearchPreferences = SearchWizard.ShowMe();
            }
            // The archive object is kept on the form but placed off-screen at 1×1 pixel; every
            // frame request and buffer read goes through it.
            aco = (ArchiveCameraGridObject) ArchiveCameraGridObject.GetInstance(CameraID, new PseudoPanel(), false);
            aco.Width = 1;
            aco.Height = 1;
            aco.Location = new System.Drawing.Point(-5, -5);
            this.Controls.Add(aco);
            try
            {          
                // If Init fails, the error is logged and the form still opens.
                aco.Init();
                aco.Enabled = true;
            }
            catch (Exception e)
            {
                log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e);
            }
        }

        public void InitDocking()
        {
            _dockingManager = new DockingManager(this, (VisualStyle)4);
        }

        /// <summary>
        /// starts the ISearch-Dialog
        /// </summary>
        /// <param name="time">Timestamp in Long from the Time which shoud be show with the ISearch-Dialog</param>
        /// <param name="cb"></param>
        /// <returns>A Timestamp in Long from the selcted Scene</returns>
        public long ShowDialogWithResults(long time, ISearchResultCallback cb)
        {
            // Shows the form modally. After it closes, the method builds the timestamp and image
            // arrays from ISearchResults, calls cb, and returns the selected result's time, or -1
            // when no result node is selected.
            String titel = "";
            StartISearchAtTime = time;
            ShowDialog();
            long[] resultArray = null;
            Image[] imageArray = null;
            if (aco != null)
            {
                // The title is left empty when there is no camera object; otherwise it combines
                // resource text, the current time and the camera name.
                titel = Resources.GetString("StringSearchResultsOf")
                                 + " "
                                 + DateTime.Now.ToString()
                                 + " "
                                 + Resources.GetString("StringOfCamera")
                                 + ((SolneDor.IVS.Cameras.CameraEngine)aco.camera).CamName;
            }
            if (ISearchResults != null)
            {
                if (ISearchResults.Count > 0)
                {
                    // When the user does not view SingleEvent steps, only the last entry is
                    // returned, which is the final bisection step; the non-short-circuit &
                    // evaluates both sides.
                    if (!this.checkBoxShowSteps.Checked & SearchPreferences.Requirement == ISearchApplications.SingleEvent)
                    {
                        resultArray = new long[1];
                        imageArray = new Image[1];
                        resultArray[0] = ISearchResults.item(ISearchResults.Count - 1).timestamp;
                        if (ISearchResults.item(ISearchResults.Count - 1).data != null)
                        {
                            imageArray[0] = MyImageProcessor.ArrayToImage(
                                ISearchResults.item(ISearchResults.Count - 1).data,
                                false,
                                ISearchResults.item(ISearchResults.Count - 1).ResX,
                                ISearchResults.item(ISearchResults.Count - 1).ResY);
                        }
                        else
                        {
                            imageArray[0] = null;
                        }
                    }
                    else
                    {
                        // Otherwise all entries are returned in recorded order; an entry without
                        // image bytes gets a null image in the matching slot.
                        resultArray = new long[ISearchResults.Count];
                        imageArray = new Image[ISearchResults.Count];
                        for (int i = 0; i < ISearchResults.Count; i++)
                        {
                            resultArray[i] = ISearchResults.item(i).timestamp;
                            if (ISearchResults.item(i).data != null)
                            {
                                imageArray[i] = MyImageProcessor.ArrayToImage(
                                    ISearchResults.item(i).data,
                                    false,
                                    ISearchResults.item(i).ResX,
                                    ISearchResults.item(i).ResY);
                            }
                            else
                            {
                                imageArray[i] = null;
                            }
                        }
                    }
                }
            }


            // Called even when there are no results, with both arrays null, so cb must not be
            // null.
            cb(resultArray, imageArray, titel);
            // The node text was written with the yyyy-MM-dd HH:mm:ss.fff pattern and is parsed
            // back with DateTime.Parse to get the timestamp.
            if (treeViewResults.SelectedNode != null)
            {
                return TimeUtils.DateTimeToLong(DateTime.Parse(treeViewResults.SelectedNode.Text));
            }
            else
            {
                return -1;
            }
        }

        private void ISearch_Load(object sender, System.EventArgs e)
        {
            // The hidden tile is the panel's only camera; it registers with its PseudoPanel only
            // once it is shown, after this Load.
            timeControl.ArchivePanel = new PseudoArchivePanel2(this.aco);
            // The time control starts 202 pixels in, leaving 200 for the buttons plus margins. For
            // a panel 1000 wide it gets 1000 - 4 - 200 = 796.
            paneltimecontrol.Controls.Add(timeControl);
            timeControl.Location = new Point(202, 2);
            timeControl.Width = paneltimecontrol.Width - 4 - 200;
            timeControl.Height = paneltimecontrol.Height - 4;
            timeControl.Enabled = true;
            timeControl.Visible = true;

            timeControl.Init();

            timeControl.UpdateContent();


            // The Set Start button shows a rotated or flipped copy of the first image-list icon.
            this.buttonSetStart.Image = ImageProcessing.RotateFlip((Image)this.imageList1.Images[0].Clone());
            ((PseudoArchivePanel2)this.timeControl.ArchivePanel).TimeChangeEvent += OnNewTimeChangeEvent;

            paneltimecontrol.Update();

            // Seeds the probe time so that Set Start, which timerInit_Tick also triggers, uses the
            // handed-in time.
            RequestedImageTime = StartISearchAtTime;
            // One-shot: after 500 it requests the archive bounds through timerInit_Tick.
            timerInit.Enabled = true;;
            // Default working size for the image processor until a real frame sets Width and
            // Height.
            MyImageProcessor.initThis(1024, 768); 
            setnonexpertmode();
            // Camera name is looked up from the local admin entity copy for the camera's
            // installation.
            labelCamName.Text = CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(aco.Entity.InstallationID).GetLocalEntityCopy(TreeType.Admin, aco.CameraID).Name;
            toolStripMenuItem4.Visible = false;
            // These checkboxes start from the saved configuration, and their CheckedChanged
            // handlers write back to it.
            checkBoxSingleSearchLightChanges.Checked = Globals.Configuration.Conf.ISearchSingelSearchBadLightMode;
            checkBoxShowEventFoundDialog.Checked = Globals.Configuration.Conf.ISearchEventFoundDialogShowAgain;
            checkBoxShowMotion.Checked = Globals.Configuration.Conf.ISearchShowMotion;
        }

        private void ISearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Signals every worker loop to stop, then gives them 500 to notice before aborting. A
            // thread that was never created throws on Abort, which the empty catch absorbs.
            SSCANCEL = true;
            System.Threading.Thread.Sleep(500);
            try
            {
                ISearchFCThread.Abort();
            }
            catch { };
            try
            {
                ISearchIFCThread.Abort();
            }
            catch { };
            try
            {
                ISearchIPThread.Abort();
            }
            catch { };

            // Forces a collection to release the frame buffers held by the aborted workers.
            GC.Collect();
        }

        /// <summary>
        /// Changes User-Interface to shoud only Basic Settings...
        /// </summary>
        private void setnonexpertmode()
        {
            // Keeps only the first two pages in designer order (start and results), dropping the
            // region, fine-tuning and debug pages.
            while (tabControlISearch.TabCount > 2)
            {
                tabControlISearch.TabPages.RemoveAt(2);
            }
            tabControlISearch.SelectedIndex = 0;
            ExpertMode = false;
        }

        /// <summary>
        /// Changes User-Interface to shoud Basic and Advanced Settings...
        /// </summary>
        private void setexpertmode()
        {
            // Re-adds only the region and fine-tuning pages; the debug page stays hidden.
            tabControlISearch.TabPages.Add(tabPageAOI);
            tabControlISearch.TabPages.Add(tabPageFineTuning);
            tabControlISearch.SelectedIndex = 0;
            ExpertMode = true;
            // Hiding the button means the pages are added only once per form.
            buttonExpertMode.Visible = false;
        }
        #endregion

        #region cross threading functions

        private delegate void CloseFormCallback(ProgressForm theForm);
        /// <summary>
        /// Closing the progress form from a worker makes the modal ShowDialog in StartSearch
        /// return. The Invoke goes through this form, which runs on the same UI thread.
        /// </summary>
        private void CloseForm(ProgressForm theForm)
        {
            if (theForm.InvokeRequired)
            {
                CloseFormCallback d = new CloseFormCallback(CloseForm);
                this.Invoke(d, new object[] { theForm });
            }
            else
            {
                theForm.Close();
            }
        }

        private delegate void SetTimeControlTimeCallback(long time, SolneDor.IVS.Utils.TimeControl other);
        /// <summary>
        /// Marshals to the UI thread when needed; every exception, including one from a disposed
        /// control, is swallowed.
        /// </summary>
        private void SetTimeControlTime(long time, SolneDor.IVS.Utils.TimeControl other)
        {
            try
            {
                if (other.InvokeRequired)
                {
                    SetTimeControlTimeCallback d = new SetTimeControlTimeCallback(SetTimeControlTime);
                    this.Invoke(d, new object[] { time, other });
                }
                else
                {
                    other.Time = time;
                }
            }
            catch
            { }
        }

        private delegate void SetImageCallback(Image theImage, PictureBox pb);
        /// <summary>
        /// The box receives a clone, so it owns its own bitmap. A null image throws inside the try,
        /// and the box keeps its previous picture.
        /// </summary>
        private void SetImage(Image theImage, PictureBox pb)
        {
            try
            {
                if (pb.InvokeRequired)
                {
                    SetImageCallback d = new SetImageCallback(SetImage);
                    this.Invoke(d, new object[] { theImage, pb });
                }
                else
                {
                    pb.Image = (Image)theImage.Clone();
                }
            }
            catch
            { }
        }

        private delegate void SetDateTimeInTextboxCallback(DateTime dateTime, TextBox tb);
        /// <summary>
        /// Writes the date in the current culture's default format; TextBoxTimeIsValid later parses
        /// it back with DateTime.Parse.
        /// </summary>
        private void SetDateTimeInTextbox(DateTime dateTime, TextBox tb)
        {
            try
            {
                if (tb.InvokeRequired)
                {
                    SetDateTimeInTextboxCallback d = new SetDateTimeInTextboxCallback(SetDateTimeInTextbox);
                    this.Invoke(d, new object[] { dateTime, tb });
                }
                else
                {
                    tb.Text = dateTime.ToString();
                }
            }
            catch
            { }
        }

        private delegate void SetTextInTextboxCallback(string text, TextBox tb);
        /// <summary>
        /// Same marshalling pattern as the other setters; failures are ignored.
        /// </summary>
        private void SetTextInTextbox(string text, TextBox tb)
        {
            try
            {
                if (tb.InvokeRequired)
                {
                    SetTextInTextboxCallback d = new SetTextInTextboxCallback(SetTextInTextbox);
                    this.Invoke(d, new object[] { text, tb });
                }
                else
                {
                    tb.Text = text;
                }
            }
            catch
            { }
        }

        private delegate void SetTimeInTimeControlCallback(SolneDor.IVS.Utils.TimeControl tc, long time);
        /// <summary>
        /// Same as SetTimeControlTime with the arguments swapped.
        /// </summary>
        private void SetTimeInTimeControl(SolneDor.IVS.Utils.TimeControl tc, long time)
        {
            try
            {
                if (tc.InvokeRequired)
                {
                    SetTimeInTimeControlCallback d = new SetTimeInTimeControlCallback(SetTimeInTimeControl);
                    this.Invoke(d, new object[] { tc, time });
                }

                else
                {
                    tc.Time = time;
                }
            }
            catch
            { }
        }
        #endregion


        /// <summary>
        /// Empty virtual hook for camera image events.
        /// </summary>
        protected virtual void OnNewCameraImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            

        }


        /// <summary>
        /// User moved the timeline: requests the next JPEG or P-frame at or after the new time for
        /// display. Moves that arrive while a previous request is outstanding are dropped.
        /// </summary>
        protected virtual void OnNewTimeChangeEvent(object sender, TimeChangeEventArgs e)
        {
            if (WindInProgress )
            {

            }
            else
            {
                WindInProgress = true;

                RequestedImageTime = e.time;

                // Clearing the clean copy makes NoGridShowAll rebuild from the new frame's backup.
                ImageRecon = null; 
                ShowImage.add(true);
                aco.RequestFrames(this.OnRequestedImageJustPutTheShitInAFuckingPictureBox, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME }, GotoMode.Next, RequestedImageTime);
                SelectionAllowed = true;
            }
        }


        /// <summary>
        /// Block-request callback: it wakes DecodeFrames only once a decode thread exists, because
        /// nobody waits on mreDecode before that.
        /// </summary>
        protected virtual void OnRequestedImageBlocks()
        {
            if (ISearchFCThread != null)
            {
                int cou = aco.MyDecodedImageBuffer.Count;
                mreDecode.Set();
            }
        }


        /// <summary>
        /// Single-frame callback used by getImage: while WaitForImage is set it stores a cloned
        /// frame, flipped if requested. Height is passed before width, the same order every
        /// ISearchImageFrame in this form uses.
        /// </summary>
        protected virtual void OnRequestedImageSingleFrame(byte[] image, int videowidth, int videoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas)
        {
            if (WaitForImage)
            {
                DateTime a = TimeUtils.LongToDateTime(timestamp);

                ImageWaitFor = new ISearchImageFrame((flip) ? MyImageProcessor.flip((byte[])image.Clone(), videowidth, videoheight) : (byte[])image.Clone(), videoheight, videowidth, timestamp);
                WaitForImage = false;
            }
        }

        /// <summary>
        /// Callback for the bisection probes. During a SingleEvent run the first buffered frame is
        /// consumed into Images; otherwise the first frame of a request is shown in the picture
        /// box.
        /// </summary>
        protected virtual void OnRequestedImageSingleStep()
        {
            // Frames are capped at 640×480 in landscape and 480×640 in portrait, each axis
            // separately, so aspect ratio is not kept: 1280×720 becomes 640×480.
            bool downsize = false;
            int resX = 480;
            int resY = 640;

            if (aco.MyDecodedImageBuffer.Count > 0)
            {
                if (this.SearchStarted & SearchPreferences.Requirement == ISearchApplications.SingleEvent)
                {

                    ISearchImageFrame TempImage = new ISearchImageFrame(((aco.MyDecodedImageBuffer[0].FlipImage)) ? MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight) : (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(),
                                                     aco.MyDecodedImageBuffer[0].videoHeight,
                                                     aco.MyDecodedImageBuffer[0].videoWidth,
                                                     aco.MyDecodedImageBuffer[0].timestamp);

                    // Consumed after cloning, so the buffer slot can be reused while the copy is
                    // processed.
                    aco.MyDecodedImageBuffer.ConsumeImage();
                    resY = TempImage.height;
                    resX = TempImage.width;

                    if (resY > resX)
                    {
                        if (resX > 480)
                        {
                            resX = 480;
                            downsize = true;
                        }
                        if (resY > 640)
                        {
                            resY = 640;
                            downsize = true;
                        }
                    }
                    else
                    {
                        if (resX > 640)
                        {
                            resX = 640;
                            downsize = true;
                        }
                        if (resY > 480)
                        {
                            resY = 480;
                            downsize = true;
                        }
                    }

                    if (downsize)
                    {
                        TempImage.data = MyImageProcessor.Downsize(TempImage.data, TempImage.width, TempImage.height, resX, resY);
                        TempImage.height = resY;
                        TempImage.width = resX;
                    }

                    // Feeds ProcessFramesSingleSearch, which compares it with the reference
                    // frames.
                    Images.add(TempImage);
                }
                else
                {
                    if (this.aco.MyDecodedImageBuffer.Count > 0)
                    {
                        // Only the first frame of a request is displayed; later frames stay in the
                        // buffer.
                        if (aco.MyDecodedImageBuffer.Count > 0 && aco.MyDecodedImageBuffer[0].FirstFrameOfRequest)
                        {
                            SetImage(MyImageProcessor.ArrayToImage(((aco.MyDecodedImageBuffer[0].FlipImage)) ? MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight) : (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), false, aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight), pictureBoxMain);
                            // The backup is built with the flip choice reversed and ArrayToImage's
                            // second argument true; the two are applied together, so keep them
                            // paired if either changes.
                            ImageBackup = MyImageProcessor.ArrayToImage(((aco.MyDecodedImageBuffer[0].FlipImage)) ? (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone() : MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight), true, aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight);
                            aco.MyDecodedImageBuffer.ConsumeImage();
                            // The processor adopts the displayed size, so regions and masks are
                            // built at that resolution.
                            MyImageProcessor.Width = pictureBoxMain.Image.Width;
                            MyImageProcessor.Height = pictureBoxMain.Image.Height;

                            // The first displayed image fits the picture box to its aspect ratio.
                            if (!AtLeastResizedOnce)
                            {
                                resizeMainPicture();
                            }
                            if (FirstLoad)
                            {
                                FirstLoad = false;
                            }
                            // Repaints the regions over the new frame; ImageRecon is null here, so
                            // the frame's backup is used.
                            NoGridShowAll();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display callback for timeline moves, result selection and the first load. When getImage
        /// is waiting, the first buffered frame goes to ImageWaitFor without being consumed;
        /// otherwise the first frame of the request is shown and consumed.
        /// </summary>
        protected virtual void OnRequestedImageJustPutTheShitInAFuckingPictureBox()
        {
            ImageRecon = null;
            if (WaitForImage)
            {
                ImageWaitFor = new ISearchImageFrame(((aco.MyDecodedImageBuffer[0].FlipImage)) ? MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight) : (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(),
                                                          aco.MyDecodedImageBuffer[0].videoHeight,
                                                          aco.MyDecodedImageBuffer[0].videoWidth,
                                                          aco.MyDecodedImageBuffer[0].timestamp);
                WaitForImage = false;
            }
            else
            {    
                if (aco.MyDecodedImageBuffer.Count > 0)
                {
                    try
                    {
                        if (aco.MyDecodedImageBuffer.Count > 0 && aco.MyDecodedImageBuffer[0].FirstFrameOfRequest)
                        {
                            // Processor size is taken from the video dimensions before consuming,
                            // unlike the single-step path, which reads the picture box.
                            long aktTS = aco.MyDecodedImageBuffer[0].timestamp; 
                            SetImage(MyImageProcessor.ArrayToImage(((aco.MyDecodedImageBuffer[0].FlipImage)) ? MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight) : (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), false, aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight), pictureBoxMain);
                            ImageBackup = MyImageProcessor.ArrayToImage(((aco.MyDecodedImageBuffer[0].FlipImage)) ? (byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone() : MyImageProcessor.flip((byte[])aco.MyDecodedImageBuffer[0].ImageArray.Clone(), aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight), true, aco.MyDecodedImageBuffer[0].videoWidth, aco.MyDecodedImageBuffer[0].videoHeight);

         
                            MyImageProcessor.Width = aco.MyDecodedImageBuffer[0].videoWidth;
                            MyImageProcessor.Height = aco.MyDecodedImageBuffer[0].videoHeight;
                            aco.MyDecodedImageBuffer.ConsumeImage();


                            if (FirstLoad)
                            {
                                FirstLoad = false;
                            }
                            if (!AtLeastResizedOnce)
                            {
                                resizeMainPicture();
                            }
                            NoGridShowAll();
                        }
                    }
                    catch 
                    {
                        
                    }
                    // Consuming from the shared buffer may have made room, so a waiting
                    // DecodeFrames is woken.
                    if (ISearchFCThread != null)
                    {
                        mreDecode.Set();
                    }
                }
            }
            // Cleared on every path, so the next timeline move is accepted.
            WindInProgress = false;
        }


        /// <summary>
        /// Callback for RequestBoundsForAvailableArchiveData. It stores the archive bounds, fills
        /// the start box with the handed-in time and the end box with the archive end, sets the
        /// search range, and requests that first frame.
        /// </summary>
        protected virtual void OnRequestedTimeSpan(long start, long end)
        {

            RecordStart = start;
            RecordEnd = end;

            long DeltaS = TimeUtils.DateTimeToLong(TimeUtils.LongToDateTime(RecordEnd)) - TimeUtils.DateTimeToLong(TimeUtils.LongToDateTime(RecordStart));
            long DTNTime = TimeUtils.DateTimeToLong(DateTime.Now);
            long DTNDate = TimeUtils.DateTimeToLong(DateTime.Now);


            SetDateTimeInTextbox(TimeUtils.LongToDateTime(StartISearchAtTime), textBoxStart);
            SetDateTimeInTextbox(TimeUtils.LongToDateTime(RecordEnd), textBoxEnd);



            ImageRecon = null;
            SelectionAllowed = true;

            // Marshalled because this callback can arrive off the UI thread.
            SetTimeInTimeControl(timeControl, StartISearchAtTime);

            SearchEnd = RecordEnd;
            SearchStart = StartISearchAtTime;

            ImageRecon = null;
            ShowImage.add(true);
            aco.RequestFrames(this.OnRequestedImageJustPutTheShitInAFuckingPictureBox, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME }, GotoMode.Next, StartISearchAtTime);
            SelectionAllowed = true;
        }

        /// <summary>
        /// Packet handler with two roles. With DefineStart at 0, the packet's first and last
        /// timestamps become the archive bounds. Otherwise, unless a run was cancelled, the frames
        /// are stored and the next request time moves past the last frame.
        /// </summary>
        protected virtual void OnMultipleFrames(MultipleFramesEventArgs e)
        {
            if (DefineStart == 0)
            {
                DefineStart = 2;
                RecordStart = e.FirstTimeStamp;
                RecordEnd = e.LastTimeStamp;

                long DeltaS = TimeUtils.DateTimeToLong(TimeUtils.LongToDateTime(RecordEnd)) - TimeUtils.DateTimeToLong(TimeUtils.LongToDateTime(RecordStart));
                long DTNTime = TimeUtils.DateTimeToLong(DateTime.Now);
                long DTNDate = TimeUtils.DateTimeToLong(DateTime.Now);

                textBoxStart.Text = TimeUtils.LongToDateTime(RecordStart).ToString();

                textBoxEnd.Text = TimeUtils.LongToDateTime(RecordEnd).ToString();
                ImageRecon = null;
                ShowImage.add(true);
                // Jumps to the frame nearest the archive end and moves the timeline there.
                aco.Goto(GotoMode.Nearest, RecordEnd);
                SelectionAllowed = true;
                timeControl.Time = RecordEnd;

                SearchEnd = RecordEnd;
                SearchStart = RecordStart;
            }
            else
            {
                // Packets arriving after a cancel of a running search are dropped.
                if (SSCANCEL & SearchStarted)
                {
                }
                else
                {
                    
                    if (e.ContentFrames.Count > 0)
                    {
                        NumberOfPackets++;
                        MyContentFrames.add(e.ContentFrames);
                        
                        FpsBufferTotal += e.ContentFrames.Count;

                        // Sums frames over all stored packets for the progress form's buffer
                        // gauge.
                        int count = 0;
                        for (int i = 0; i < MyContentFrames.Count; i++)
                        {
                            count += MyContentFrames.item(i).Count;
                        }
                        ISearchProgressForm.setBuffer2Value(count);

                        // One past the last frame's start, so the same frame is not fetched again:
                        // a last frame at 5000 gives 5001.
                        RequestedImageTime = (e.ContentFrames[e.ContentFrames.Count - 1] as SingleContentFrame).StartTimeStamp + 1;
                    }
                    else
                    {
                        // An empty packet pushes the next request beyond the search end.
                        RequestedImageTime = SearchEnd + 1;
                    }
                }
            }
            // Runs on every path, pairing with the increment in dodefineStart.
            lock (runningRequestsLock)
                RunningRequests--;
        }

        #region Mouse-Controll
        /// <summary>
        /// When a click hits a region, the shape tools are disabled and only Delete stays enabled;
        /// MenuOffRegion reverses this.
        /// </summary>
        private void MenuOnRegion()
        {
            toolStripMenuItem1.Enabled = false;
            toolStripMenuItem2.Enabled = false;
            toolStripMenuItem3.Enabled = false;
            toolStripMenuItem4.Enabled = false;
            ToolStripMenuItemRegionDelete.Enabled = true;
        }
        private void MenuOffRegion()
        {
            this.toolStripMenuItem1.Enabled = true;
            this.toolStripMenuItem2.Enabled = true;
            this.toolStripMenuItem3.Enabled = true;
            this.toolStripMenuItem4.Enabled = true;
            ToolStripMenuItemRegionDelete.Enabled = false;
        }
        private void pictureBoxMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (pictureBoxMain.Image != null)
            {
                // Converts control pixels to image pixels by the size ratio: a 640-wide image in a
                // 320-wide box gives a factor of 2, so a click at x 100 maps to 200.
                double scann_X = ((double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Width);
                double scann_Y = ((double)pictureBoxMain.Image.Height / (double)pictureBoxMain.Height);
                Rectangle myclick = new Rectangle(new Point((int)(scann_X * e.X), (int)(scann_Y * e.Y)), new Size(2, 2));
                MenuOffRegion();
                // Hit test over the regions: the first region hit is selected and the press ends
                // there.
                for (int i = 0; i < AreaOfInterest.Count; i++)
                {
                    SolneDor.IVS.Globals.UniversalRegionType AoI = AreaOfInterest[i];
                    if (AoI.Type == SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon)
                    {
                        foreach (Point p in AoI.mypoints)
                        {
                            // Polygons count as hit only when the click's top-left pixel equals a
                            // stored vertex exactly; the 2×2 click size plays no part here.
                            if (myclick.X == p.X && myclick.Y == p.Y)
                            {
                                Mousepressed = false;
                                selectRegion(i);
                                MenuOnRegion();
                                return;
                            }
                        }
                    }
                    else
                    {
                        Rectangle RegionRect = AoI.myrect;
                        // Rectangles and ellipses are tested by bounding rectangle against the 2×2
                        // click box.
                        if (RegionRect.IntersectsWith(myclick))
                        {
                            Mousepressed = false;
                            selectRegion(i);
                            MenuOnRegion();
                            return;
                        }
                    }
                }
                // A left press on empty area starts a drag from this point in image pixels.
                if (e.Button == MouseButtons.Left)
                {
                    Mousepressed = true;
                    MouseDownPoint.X = (int)(scann_X * e.X);
                    MouseDownPoint.Y = (int)(scann_Y * e.Y);
                    if (SelectionAllowed)
                    {

                        // Keeps an unannotated snapshot so redraws during the drag start from a
                        // clean frame.
                        if (ImageRecon == null)
                        {
                            ImageRecon = new Bitmap(pictureBoxMain.Image);
                        }
                    }
                }
            }
        }
        private void pictureBoxMain_MouseUp(object sender, MouseEventArgs e)
        {
            // A right release discards the polygon being drawn.
            if (e.Button == MouseButtons.Right)
            {
                newPolygon();
            }
            if (pictureBoxMain.Image != null)
            {
                if (e.Button == MouseButtons.Left & Mousepressed)
                {
                    Mousepressed = false;
                    double scann_X = ((double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Width);
                    double scann_Y = ((double)pictureBoxMain.Image.Height / (double)pictureBoxMain.Height);

                    MouseUpPoint.X = (int)(scann_X * e.X);
                    MouseUpPoint.Y = (int)(scann_Y * e.Y);
                    if (AreaOfInterestMode == 1)
                    {
                        if (PolygonPoints.Count > 0)
                        {

                            // Releasing within one pixel of the last vertex on both axes (the
                            // bounds are strict) closes the polygon. With the last vertex at
                            // (100,50), a release at (101,49) closes it and one at (102,50) adds a
                            // vertex.
                            if ((MouseUpPoint.X < PolygonPoints.Item(PolygonPoints.Count - 1).X + 2) &
                                 (MouseUpPoint.X > PolygonPoints.Item(PolygonPoints.Count - 1).X - 2) &
                                 (MouseUpPoint.Y < PolygonPoints.Item(PolygonPoints.Count - 1).Y + 2) &
                                 (MouseUpPoint.Y > PolygonPoints.Item(PolygonPoints.Count - 1).Y - 2))
                            {

                                AreaOfInterestMode = 1;
                                this.treeViewAOI.Nodes.Add(AreaOfInterest.Count.ToString(), "Polygon");
                                // Stores the vertices with the current image size so
                                // recalculateRegions can rescale them later.
                                AreaOfInterest.Add(new UniversalRegionType(UniversalRegionType.RegionType.Polygon, PolygonPoints.AsArray(), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
                                newPolygon();
                            }
                            else
                            {
                                // The vertex added is the press point, not the release point.
                                PolygonPoints.Add(new Point(MouseDownPoint.X, MouseDownPoint.Y));
                                // An outline appears once the polygon has two points.
                                if (PolygonPoints.Count >= 2)
                                {
                                    Graphics g = Graphics.FromImage((pictureBoxMain.Image));
                                    g.DrawPolygon(new Pen(Color.Lime), PolygonPoints.AsArray());
                                    pictureBoxMain.Refresh();
                                }
                            }
                        }
                        else
                        {
                            PolygonPoints.Add(new Point(MouseDownPoint.X, MouseDownPoint.Y));
                            if (PolygonPoints.Count >= 2)
                            {
                                Graphics g = Graphics.FromImage((pictureBoxMain.Image));
                                g.DrawPolygon(new Pen(Color.Lime), PolygonPoints.AsArray());
                                pictureBoxMain.Refresh();
                            }
                        }
                    }
                    else
                    {
                        // A click that does not move creates no region; only identical press and
                        // release points count as a click.
                        if ((SelectionAllowed & !(MouseDownPoint.X == MouseUpPoint.X & MouseUpPoint.Y == MouseDownPoint.Y)))
                        {
                            if (AreaOfInterestMode == 0)
                            {
                                this.treeViewAOI.Nodes.Add(new TreeNode("Rectangle"));
                                // Normalised with Min and Abs: a drag from (300,200) to (100,50)
                                // yields X 100, Y 50, width 200, height 150.
                                AreaOfInterest.Add(new UniversalRegionType(UniversalRegionType.RegionType.Rectangle, new Rectangle(Math.Min(MouseUpPoint.X, MouseDownPoint.X), Math.Min(MouseUpPoint.Y, MouseDownPoint.Y), Math.Abs(MouseUpPoint.X - MouseDownPoint.X), Math.Abs(MouseUpPoint.Y - MouseDownPoint.Y)), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
                                NoGridShowAll();
                            }

                            if (AreaOfInterestMode == 2)
                            {
                                this.treeViewAOI.Nodes.Add(new TreeNode("Ellipse"));
                                AreaOfInterest.Add(new UniversalRegionType(UniversalRegionType.RegionType.Ellipse, new Rectangle(Math.Min(MouseUpPoint.X, MouseDownPoint.X), Math.Min(MouseUpPoint.Y, MouseDownPoint.Y), Math.Abs(MouseUpPoint.X - MouseDownPoint.X), Math.Abs(MouseUpPoint.Y - MouseDownPoint.Y)), pictureBoxMain.Image.Width, pictureBoxMain.Image.Height));
                                NoGridShowAll();
                            }
                        }
                    }
                    // Pixel-walk tool: the image is filtered and shown, then four straight walks
                    // leave the release pixel (up, down, right, left). Each walk continues while
                    // the neighbour's first byte is within 7 of the current one, marking visited
                    // pixels by setting their second byte to 0 and third to 255.
                    if (AreaOfInterestMode == 3)
                    {
                        byte[] MotionImg;
                        MotionImg = MyImageProcessor.FilterImage(MyImageProcessor.ImageToArray(pictureBoxMain.Image));
                        pictureBoxMain.Image = MyImageProcessor.ArrayToImage(MotionImg, false);
                        pictureBoxMain.Update();
                        Thread.Sleep(500);
                        // Offset of the release pixel at 3 bytes per pixel: x 10, y 2 on a
                        // 640-wide image gives 30 + 3840 = 3870.
                        int position = (MouseUpPoint.X * 3) + (MouseUpPoint.Y * MyImageProcessor.Width * 3);
                        int step = MyImageProcessor.Width * 3;
                        int Color_tollerance = 7;
                        try
                        {
                            for (; ; )
                            {
                                if ((MotionImg[position - step] < MotionImg[position] + Color_tollerance) & (MotionImg[position - step] > MotionImg[position] - Color_tollerance))
                                { 
                                    MotionImg[position + 1] = 0;
                                    MotionImg[position + 2] = 255;
                                    position = position - step;
                                }
                                else
                                {
                                    break;
                                }
                                // The upward walk stops once the offset goes negative; the other
                                // walks stop at the first neighbour outside the tolerance.
                                if (position < 0)
                                {
                                    break;
                                }
                            } ;
                            position = (MouseUpPoint.X * 3) + (MouseUpPoint.Y * MyImageProcessor.Width * 3);
                            for (; ; )
                            {
                                if ((MotionImg[position + step] < MotionImg[position] + Color_tollerance) & (MotionImg[position + step] > MotionImg[position] - Color_tollerance))
                                {
                                    MotionImg[position + 1] = 0;
                                    MotionImg[position + 2] = 255;
                                    position = position + step;
                                }
                                else
                                {
                                    break;
                                }
                            } ;
                            position = (MouseUpPoint.X * 3) + (MouseUpPoint.Y * MyImageProcessor.Width * 3);
                            for (; ; )
                            {
                                if ((MotionImg[position + 3] < MotionImg[position] + Color_tollerance) & (MotionImg[position + 3] > MotionImg[position] - Color_tollerance))
                                {
                                    MotionImg[position + 1] = 0;
                                    MotionImg[position + 2] = 255;
                                    position = position + 3;
                                }
                                else
                                {
                                    break;
                                }
                            } ;
                            position = (MouseUpPoint.X * 3) + (MouseUpPoint.Y * MyImageProcessor.Width * 3);
                            for (; ; )
                            {
                                if ((MotionImg[position - 3] < MotionImg[position] + Color_tollerance) & (MotionImg[position - 3] > MotionImg[position] - Color_tollerance))
                                {
                                    MotionImg[position + 1] = 0;
                                    MotionImg[position + 2] = 255;
                                    position = position - 3;
                                }
                                else
                                {
                                    break;
                                }
                            } ;
                            // The marked image replaces the displayed one.
                            this.SuspendLayout();
                            pictureBoxMain.Image = MyImageProcessor.ArrayToImage(MotionImg, false);
                            this.pictureBoxMain.Invalidate();
                            this.ResumeLayout();
                        }
                        catch (Exception ex)
                        { log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), ex);  }
                    }
                    
                }
            }
        }
        private void pictureBoxMain_MouseMove(object sender, MouseEventArgs e)
        {
            double scann_X;
            double scann_Y;

            // Rubber-band drawing needs selection allowed and either a pressed button or polygon
            // mode; otherwise the move only updates the hover cursor.
            if ((SelectionAllowed & (Mousepressed | AreaOfInterestMode == 1)))
            {
                // Redrawing the clean frame first keeps the rubber band from accumulating on the
                // image.
                this.NoGridShowAll();
                Graphics g = Graphics.FromImage((pictureBoxMain.Image));
                scann_X = ((double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Width);
                scann_Y = ((double)pictureBoxMain.Image.Height / (double)pictureBoxMain.Height);
                if (AreaOfInterestMode == 0)
                {
                    g.DrawRectangle(new Pen(Color.Lime), new Rectangle(Math.Min((int)(scann_X * e.X), MouseDownPoint.X), Math.Min((int)(scann_Y * e.Y), MouseDownPoint.Y), Math.Abs((int)(scann_X * e.X) - MouseDownPoint.X), Math.Abs((int)(scann_Y * e.Y) - MouseDownPoint.Y)));
                }

                if (AreaOfInterestMode == 2)
                {
                    g.DrawEllipse(new Pen(Color.Lime), new Rectangle(Math.Min((int)(scann_X * e.X), MouseDownPoint.X), Math.Min((int)(scann_Y * e.Y), MouseDownPoint.Y), Math.Abs((int)(scann_X * e.X) - MouseDownPoint.X), Math.Abs((int)(scann_Y * e.Y) - MouseDownPoint.Y)));
                }

                if (AreaOfInterestMode == 1)
                {
                    if (PolygonPoints.Count >= 1)
                    {
                        if (PolygonPoints.Count > 1)
                        {
                            g.DrawPolygon(new Pen(Color.Lime), PolygonPoints.AsArray());
                        }

                        // A 2-pixel line from the last vertex to the cursor previews the next
                        // edge.
                        g.DrawLine(new Pen(Color.Lime, 2), PolygonPoints.Item(PolygonPoints.Count - 1), new Point((int)(scann_X * e.X), (int)(scann_Y * e.Y)));
                    }
                }

                pictureBoxMain.Refresh();

            }
            else
            {
                if (pictureBoxMain.Image != null)
                {
                    double scann_X2 = ((double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Width);
                    double scann_Y2 = ((double)pictureBoxMain.Image.Height / (double)pictureBoxMain.Height);
                    Rectangle myclick = new Rectangle(new Point((int)(scann_X2 * e.X), (int)(scann_Y2 * e.Y)), new Size(2, 2));

                    // Hovering over a region shows a hand cursor, using the same hit rules as
                    // MouseDown.
                    foreach (SolneDor.IVS.Globals.UniversalRegionType AoI in AreaOfInterest)
                    {
                        if (AoI.Type == SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon)
                        {
                            foreach (Point p in AoI.mypoints)
                            {
                                if (myclick.X == p.X && myclick.Y == p.Y)
                                {
                                    this.Cursor = Cursors.Hand;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            Rectangle RegionRect = AoI.myrect;
                            if (RegionRect.IntersectsWith(myclick))
                            {
                                this.Cursor = Cursors.Hand;
                                return;
                            }
                            else
                            {
                                this.Cursor = Cursors.Cross;
                            }
                        }
                    }
                }
            }
        }

        private void newPolygon()
        {
            PolygonPoints.Clear();
        }


        /// <summary>
        /// Rescales a region in place when its stored resolution differs from the target. A
        /// rectangle (100,50,200,100) drawn at 640×480 and scaled to 320×240 uses factors 0.5 and
        /// becomes (50,25,100,50); the int casts truncate, so scaling down and back up can lose a
        /// pixel.
        /// </summary>
        private SolneDor.IVS.Globals.UniversalRegionType recalculateRegions(SolneDor.IVS.Globals.UniversalRegionType urt, int newwidth, int newheight)
        {
            if ((!urt.ResolutionX.Equals(newwidth)) | (!urt.ResolutionY.Equals(newheight)))
            {
                double sx = (newwidth / (double)urt.ResolutionX);
                double sy = (newheight / (double)urt.ResolutionY);
                switch (urt.Type)
                {
                    case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Rectangle:
                    case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Ellipse:
                        urt.myrect.X = (int)(urt.myrect.X * sx);
                        urt.myrect.Y = (int)(urt.myrect.Y * sy);
                        urt.myrect.Width = (int)(urt.myrect.Width * sx);
                        urt.myrect.Height = (int)(urt.myrect.Height * sy);
                        break;
                    case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon:
                    case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Magic:
                        for (int i = 0; i < urt.mypoints.Length; i++)
                        {
                            urt.mypoints[i].X = (int)(urt.mypoints[i].X * sx);
                            urt.mypoints[i].Y = (int)(urt.mypoints[i].Y * sy);
                        }
                        break;
                    default:
                        break;
                }
                // Recording the new resolution makes later calls no-ops until the size changes
                // again.
                urt.ResolutionX = newwidth;
                urt.ResolutionY = newheight;
            }
            // The caller stores the return value back, which keeps the change whether the region
            // type is a class or a struct.
            return urt;
        }
        /// <summary>
        /// Repaints every region onto a fresh copy of the clean frame, with a lime outline and a
        /// lime fill at alpha 50, rescaling each region to the current image first. With no clean
        /// frame it adopts ImageBackup and repeats once; with neither it does nothing.
        /// </summary>
        public void NoGridShowAll()
        {
            if (ImageRecon != null)
            {
                pictureBoxMain.Image = new Bitmap(ImageRecon);
                Graphics g = Graphics.FromImage(pictureBoxMain.Image);
                Color FillColor = Color.FromArgb(50, Color.Lime);
                SolidBrush FillBrush = new SolidBrush(FillColor);
                for (int i = 0; i < AreaOfInterest.Count; i++)
                {

                    try
                    {
                        if (AreaOfInterest[i] != null)
                        {
                            // The rescaled region is written back, so all later code sees it at
                            // the displayed resolution.
                            AreaOfInterest[i] = recalculateRegions(AreaOfInterest[i], pictureBoxMain.Image.Width, pictureBoxMain.Image.Height);

                            switch (AreaOfInterest[i].Type)
                            {
                                case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Rectangle:
                                    g.DrawRectangle(new Pen(Color.Lime), AreaOfInterest[i].myrect);
                                    g.FillRectangle(FillBrush, AreaOfInterest[i].myrect);
                                    break;
                                case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Ellipse:
                                    g.DrawEllipse(new Pen(Color.Lime), AreaOfInterest[i].myrect);
                                    g.FillEllipse(FillBrush, AreaOfInterest[i].myrect);
                                    break;
                                case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon:
                                    g.DrawPolygon(new Pen(Color.Lime), AreaOfInterest[i].mypoints);
                                    g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                                    break;
                                case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Magic:
                                    g.DrawPolygon(new Pen(Color.Lime), AreaOfInterest[i].mypoints);
                                    g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e);
                    }
                }
                // This method is reached from worker callbacks too, so the refresh is marshalled
                // when needed.
                if (Globals.Utilities.InvokeRequired)
                {
                    Globals.Utilities.Invoke(new System.Windows.Forms.MethodInvoker(this.pictureBoxMain.Refresh));
                }
                else
                {
                    this.pictureBoxMain.Refresh();
                }
                // Ends with the last region as the delete target, -1 when there are none.
                SelectedRegion = AreaOfInterest.Count - 1;
            }
            else
            {
                if (ImageBackup != null)
                {
                    ImageRecon = ImageBackup;
                    NoGridShowAll();
                }
            }
        }
        private void contextMenuStripPictureBoxMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Item 1 picks rectangles (mode 0), item 2 ellipses (mode 2), item 3 polygons (mode
            // 1), item 4 the pixel-walk tool (mode 3).
            if (e.ClickedItem.Name.Equals("toolStripMenuItem1"))
            {
                AreaOfInterestMode = 0;
            }
            if (e.ClickedItem.Name.Equals("toolStripMenuItem3"))
            {
                // Choosing the polygon tool restores the clean frame, or adopts the current
                // picture as the clean frame when there is none.
                if (ImageRecon != null)
                {
                    pictureBoxMain.Image = new Bitmap(ImageRecon);
                    Graphics g = Graphics.FromImage(pictureBoxMain.Image);
                }
                else
                {
                    if (pictureBoxMain.Image != null)
                    {
                        ImageRecon = pictureBoxMain.Image;
                    }
                }
                AreaOfInterestMode = 1;
                newPolygon();
            }
            if (e.ClickedItem.Name.Equals("toolStripMenuItem2"))
            {
                AreaOfInterestMode = 2;
            }
            if (e.ClickedItem.Name.Equals("toolStripMenuItem4"))
            {
                AreaOfInterestMode = 3;
            }
        }

        private void treeViewAOI_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeViewAOI.SelectedNode != null)
            {
                selectRegion(this.treeViewAOI.SelectedNode.Index);
            }
        }

        /// <summary>
        /// Repaints all regions in lime, then the chosen one in red on top. An out-of-range index
        /// is caught and logged with a generic message.
        /// </summary>
        public void selectRegion(int i)
        {
            this.NoGridShowAll();
            SelectedRegion = i;
            Graphics g = Graphics.FromImage(pictureBoxMain.Image);
            Color FillColor = Color.FromArgb(50, Color.Red);
            SolidBrush FillBrush = new SolidBrush(FillColor);
            try
            {
                if (AreaOfInterest[i] != null)
                {
                    switch (AreaOfInterest[i].Type)
                    {
                        case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Rectangle:
                            g.DrawRectangle(new Pen(Color.Red), AreaOfInterest[i].myrect);
                            g.FillRectangle(FillBrush, AreaOfInterest[i].myrect);
                            break;
                        case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Ellipse:
                            g.DrawEllipse(new Pen(Color.Red), AreaOfInterest[i].myrect);
                            g.FillEllipse(FillBrush, AreaOfInterest[i].myrect);
                            break;
                        case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon:
                            g.DrawPolygon(new Pen(Color.Red), AreaOfInterest[i].mypoints);
                            g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                            break;
                        case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Magic:
                            g.DrawPolygon(new Pen(Color.Red), AreaOfInterest[i].mypoints);
                            g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                            break;
                        default:
                            break;
                    }
                }
                this.pictureBoxMain.Refresh();
            }
            catch
            {
                log.Error("[RegionSelection.Form]: " + "Generic Error");
            }
        }

        public void deleteActualTreeNode()
        {
            // Removes by the selected node's index from both lists, which keeps the regions and
            // nodes aligned.
            if ((AreaOfInterest.Count > 0)&((!(treeViewAOI.SelectedNode==null))))
            {
                AreaOfInterest.RemoveAt(treeViewAOI.SelectedNode.Index);
                treeViewAOI.Nodes.Remove(treeViewAOI.SelectedNode);
                NoGridShowAll();
            }
        }
        public void deleteTreeNode(int i)
        {
            // Ignores indices outside the region list, including the -1 that NoGridShowAll leaves
            // when there are no regions.
            if ((AreaOfInterest.Count > 0) & (i >= 0) & (i < AreaOfInterest.Count))
            {
                AreaOfInterest.RemoveAt(i);
                treeViewAOI.Nodes.RemoveAt(i);
                NoGridShowAll();
            }
        }

        private void contextMenuStripTreeView_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Item 5 deletes the selected region; item 6 builds the detection mask from the
            // current regions.
            if (e.ClickedItem.Name.Equals("toolStripMenuItem5"))
            {
                deleteActualTreeNode();
            }
            if (e.ClickedItem.Name.Equals("toolStripMenuItem6"))
            {
                acceptAOI();
            }
                        
        }

        /// <summary>
        /// Paints the regions white on black at the given frame size and returns the bitmap bytes
        /// as the detection mask. Regions are rescaled in the shared collection first, so they end
        /// up at the frame size. A region that fails is skipped, and with no regions the mask stays
        /// all black.
        /// </summary>
        private byte[] calculateMask(SolneDor.IVS.Globals.UniversalRegionTypeCollection urtc, int width, int height)
        {
            Image bmpStart = null;
            bmpStart = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bmpStart);
            g.Clear(Color.Black);
            Color FillColor;
            FillColor = Color.FromArgb(255, Color.White);
            SolidBrush FillBrush = new SolidBrush(FillColor);
            for (int i = 0; i < urtc.Count; i++)
            {
                try
                {



                    if (urtc[i] != null)
                    {
                        urtc[i] = recalculateRegions(urtc[i], width, height);

                        switch (urtc[i].Type)
                        {
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Rectangle:
                                g.DrawRectangle(new Pen(Color.White), urtc[i].myrect);
                                g.FillRectangle(FillBrush, urtc[i].myrect);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Ellipse:
                                g.DrawEllipse(new Pen(Color.White), urtc[i].myrect);
                                g.FillEllipse(FillBrush, urtc[i].myrect);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon:
                                g.DrawPolygon(new Pen(Color.White), urtc[i].mypoints);
                                g.FillPolygon(FillBrush, urtc[i].mypoints);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Magic:
                                g.DrawPolygon(new Pen(Color.White), urtc[i].mypoints);
                                g.FillPolygon(FillBrush, urtc[i].mypoints);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch { }
            }
            byte[] detectionMask = MyImageProcessor.ImageToArray(new Bitmap(bmpStart));
            return detectionMask;
        }
        
        /// <summary>
        /// Builds the mask at the size of the clean frame, or the displayed picture, without
        /// rescaling the regions, and stores it in the processor together with the first and last
        /// masked byte offsets. ProcessFrames and ProcessFramesSingleSearch rebuild the mask at
        /// their first frame.
        /// </summary>
        private void acceptAOI()
        {
            Image bmpStart = null;

            if (ImageRecon != null)
            {
                bmpStart = new Bitmap(ImageRecon);
            }
            else
            {
                bmpStart = new Bitmap(pictureBoxMain.Image);
            }
            Graphics g = Graphics.FromImage(bmpStart);
            g.Clear(Color.Black);
            Color FillColor;
            FillColor = Color.FromArgb(255, Color.White);
            SolidBrush FillBrush = new SolidBrush(FillColor);
            for (int i = 0; i < AreaOfInterest.Count; i++)
            {
                try
                {
                    if (AreaOfInterest[i] != null)
                    {
                        switch (AreaOfInterest[i].Type)
                        {
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Rectangle:
                                g.DrawRectangle(new Pen(Color.White), AreaOfInterest[i].myrect);
                                g.FillRectangle(FillBrush, AreaOfInterest[i].myrect);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Ellipse:
                                g.DrawEllipse(new Pen(Color.White), AreaOfInterest[i].myrect);
                                g.FillEllipse(FillBrush, AreaOfInterest[i].myrect);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Polygon:
                                g.DrawPolygon(new Pen(Color.White), AreaOfInterest[i].mypoints);
                                g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                                break;
                            case SolneDor.IVS.Globals.UniversalRegionType.RegionType.Magic:
                                g.DrawPolygon(new Pen(Color.White), AreaOfInterest[i].mypoints);
                                g.FillPolygon(FillBrush, AreaOfInterest[i].mypoints);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception e)
                { log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e); }
            }
            MyImageProcessor.detectionMask = MyImageProcessor.ImageToArray(new Bitmap(bmpStart));
            int i1;
            int MyReferenz = 0;
            // Steps by 3 to test the first byte of each pixel; the result is the offset of the
            // first white pixel, or the array length when none is white.
            for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
            {
                if (MyImageProcessor.detectionMask[i1] > 0)
                { break; }

            }
            MyImageProcessor.firstByteMask = i1;

            // Scanning back from the last pixel gives the last white pixel; with none, the loop
            // ends at 3. For a 4×1 mask of 12 bytes with only pixel 2 white, both offsets are 6.
            for (i1 = MyImageProcessor.detectionMask.Length - 3; i1 > 3; i1 -= 3)
            {
                if (MyImageProcessor.detectionMask[i1] > 0)
                { break; }
            }
            MyImageProcessor.lastByteMask = i1;

            // Counts 3 bytes for every white pixel.
            for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
            {
                if (MyImageProcessor.detectionMask[i1] > 0)
                { MyReferenz = MyReferenz + 3; }
            }

            int SavePixel = MyImageProcessor.firstByteMask + (MyImageProcessor.detectionMask.Length - MyImageProcessor.lastByteMask);
            int maxpixel = MyImageProcessor.detectionMask.Length;
        }


        /// <summary>
        /// Formats a byte count with two decimals and appends a German pixel count at 3 bytes per
        /// pixel. For example, 3,000,000 gives 2.86 Megabytes, and its 1,000,000 pixels give 1
        /// Megapixel.
        /// </summary>
        public string ToByteString(int b)
        {
            string result = "";
            if (b < 1024)
            {
                result = b.ToString() + " Bytes";
            }
            else if (b >= 1024 & b < 1048576)
            {
                double i = (double)b / 1024;
                i = Math.Round(i, 2);
                result = i.ToString() + " Kilobytes";
            }
            else
            {
                double i = (double)b / 1024 / 1024;
                i = Math.Round(i, 2);
                result = i.ToString() + " Megabytes";
            }
            // From 10000 pixels on, the count is shown in megapixels with two decimals.
            b = b / 3;
            if (b < 10000)
            {
                result = result + " das entspricht " + b.ToString() + " Pixel";
            }
            else
            {
                double i = (double)b / 1000 / 1000;
                i = Math.Round(i, 2);
                result = result + " das entspricht " + i.ToString() + " Megapixel";
            }
            return result;
        }

        private void treeViewAOI_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                deleteActualTreeNode();
            }
        }
        #endregion
        #region ISearch-Making

        /// <summary>
        /// AnyMotion consumer. With more than three frames queued, it evaluates the four oldest as
        /// a window, records motion hits subject to the dead time, then drops the oldest frame.
        /// When done it moves the timeline to the end and closes the progress form.
        /// </summary>
        public void ProcessFrames()
        {

            lock (runningThreadsLock)
                RunningThreads++;

            int i = 0;
            bool found = false; 
            long foundAtTime = 0;
            bool firstFrame = true;
            int SavePixel = 0;
            ISearchImageFrame SaveSceneFrame = null;

            // The object size from the preferences goes to the processor once, before the loop.
            MyImageProcessor.ObjectSize = SearchPreferences.ObjectSize;

            SearchStartedTime = DateTime.Now;
            SearchEndReached = false;
            // Runs until cancelled, until the examined timestamp reaches SearchEnd, or until
            // decoding has finished and no more than three frames remain.
            while (!SSCANCEL & actualImageTime < SearchEnd & (Images.Count>3 | !SearchEndReached))
            {
                // Holding the lock for the whole iteration, including the 20 wait below, keeps
                // DecodeFrames from appending in the meantime.
                lock (Images)
                {
                    if (Images.Count > 3)
                    {
                        if (!(Images.Item(2) == null) & !(Images.Item(1) == null) & !(Images.Item(0) == null) & !(Images.Item(3) == null))
                        {
                            DateTime start = DateTime.Now;
                            i++;
                            FpsProcessTotal++;
                            // Item 3 is the newest of the four because frames are appended at the
                            // end and removed from index 0, so the window slides by one frame per
                            // pass.
                            SaveSceneFrame = Images.Item(3);
                            this.actualImageTime = Images.Item(3).timestamp;
                            // On the first window the processor size, mask and mask offsets are
                            // set from the newest frame; detection still runs in the same pass if
                            // the four sizes match.
                            if (firstFrame)
                            {
                                firstFrame = false;
                                MyImageProcessor.Width = SaveSceneFrame.width;
                                MyImageProcessor.Height = SaveSceneFrame.height;
                                MyImageProcessor.detectionMask = calculateMask(AreaOfInterest, SaveSceneFrame.width, SaveSceneFrame.height);
                                int i1;
                                SavePixel = 0;
                                for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { break; }

                                }
                                MyImageProcessor.firstByteMask = i1;

                                for (i1 = MyImageProcessor.detectionMask.Length - 3; i1 > 3; i1 -= 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { break; }
                                }
                                MyImageProcessor.lastByteMask = i1;

                                for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { SavePixel = SavePixel + 3; }
                                }
                            }

                            // If an older frame's size differs from the newest, the mask is
                            // rebuilt for the new size and detection is skipped for this window;
                            // three passes later the window is uniform again.
                            if (!(SaveSceneFrame.height == Images.Item(2).height) | !(SaveSceneFrame.width == Images.Item(2).width) | !(SaveSceneFrame.height == Images.Item(1).height) | !(SaveSceneFrame.width == Images.Item(1).width) | !(SaveSceneFrame.height == Images.Item(0).height) | !(SaveSceneFrame.width == Images.Item(0).width))
                            {
                                MyImageProcessor.Width = SaveSceneFrame.width;
                                MyImageProcessor.Height = SaveSceneFrame.height;
                                MyImageProcessor.detectionMask = calculateMask(this.AreaOfInterest, SaveSceneFrame.width, SaveSceneFrame.height);
                                int i1;
                                SavePixel = 0;
                                for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { break; }

                                }
                                MyImageProcessor.firstByteMask = i1;

                                for (i1 = MyImageProcessor.detectionMask.Length - 3; i1 > 3; i1 -= 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { break; }

                                }
                                MyImageProcessor.lastByteMask = i1;
                                for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                                {
                                    if (MyImageProcessor.detectionMask[i1] > 0)
                                    { SavePixel = SavePixel + 3; }
                                }
                            }

                            else
                            {
                                // Motion is judged by comparing the newest frame with the three
                                // before it.
                                if (isMotion(SaveSceneFrame.data, Images.Item(2).data, Images.Item(1).data, Images.Item(0).data))
                                {

                                    // A hit is recorded if the previous window had none, if the
                                    // dead-time preference is 0 or less, or if it lies more than
                                    // DeadTime×1000 past the last recorded hit. With DeadTime 1
                                    // and a hit at 10000, continuous motion records again only
                                    // after 11000, but a quiet window in between allows an
                                    // immediate record.
                                    if (!found | SearchPreferences.DeadTime <= 0 | SaveSceneFrame.timestamp > foundAtTime + (this.DeadTime * 1000))
                                    {
                                        MyImageProcessor.showMarkers = true;
                                        // With Show Motion checked, the stored image is the
                                        // processor's motion rendering rather than the raw frame.
                                        if (checkBoxShowMotion.Checked)
                                        {
                                            ISearchResults.add(MyImageProcessor.MotionIgnoreSelection(SaveSceneFrame.data, Images.Item(2).data, Images.Item(1).data, Images.Item(0).data), SaveSceneFrame.timestamp, SaveSceneFrame.width, SaveSceneFrame.height);
                                        }
                                        else
                                        {
                                            ISearchResults.add(SaveSceneFrame.data, SaveSceneFrame.timestamp, SaveSceneFrame.width, SaveSceneFrame.height);
                                        }
                                        found = true;
                                        foundAtTime = SaveSceneFrame.timestamp;


                                        if (ISearchProgressForm != null)
                                        {
                                            ISearchProgressForm.increaseFound();
                                        }

                                    }
                                }
                                else
                                {
                                    // A quiet window resets the run, so the next hit is recorded
                                    // regardless of the dead time.
                                    found = false;
                                }
                            }

                            TimeSpan ProcessTimeSpan = DateTime.Now - start;

                            // Per-window rate: a pass taking 25 gives 40 fps.
                            if (ProcessTimeSpan.TotalSeconds > 0)
                            {
                                FpsProcess = (1 / ProcessTimeSpan.TotalSeconds);

                            }
                            // Progress is updated on every second window.
                            if (i % 2 == 0)
                            {


                                if (ISearchProgressForm != null)
                                    ISearchProgressForm.setFPSProcess("" + FpsProcess);
                                // Fraction of the range covered: start 0, end 10000 and frame 2500
                                // give 25%. With 30 seconds elapsed, that leaves 30 × 75 / 25 = 90
                                // seconds, shown as 1 minute 30 seconds.
                                double percent = (((SaveSceneFrame.timestamp - SearchStart) * 100.0) / (SearchEnd - SearchStart));

                                TimeSpan difference = DateTime.Now - SearchStartedTime;

                                if (ISearchProgressForm != null)
                                {
                                    ISearchProgressForm.setPB((int)percent);
                                    if (percent > 0)
                                    {
                                        double timeleft = difference.TotalSeconds * ((100.0 - percent) / percent);
                                        double mins = Math.Floor(timeleft / 60);
                                        double secs = Math.Round((timeleft - (mins * 60)));
                                        ISearchProgressForm.setLabel(Resources.GetString("StringNoch") + " "
                                                                     + mins + " "
                                                                     + Resources.GetString("StringMinutes") + " "
                                                                     + secs + " " + Resources.GetString("StringSeconds"));
                                    }
                                }
                                try
                                {
                                    // Wakes the decoder once fewer than 20 frames are queued;
                                    // DecodeFrames stops appending at 23.
                                    if (Images.Count < 20)
                                    {
                                        mreDecode.Set();
                                    }
                                }
                                catch (Exception e)
                                {
                                    log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e); 
                                }
                            } 
                            if (Images.Count > 0)
                            {
                                Images.RemoveAt(0);
                            }
                        }
                        else
                        {
                            // A window with a null frame drops the null closest to index 3 and
                            // retries on the next pass.
                            try
                            {
                                if (Images.Item(3) == null)
                                {
                                    this.Images.RemoveAt(3);
                                }
                                else
                                {
                                    if (Images.Item(2) == null)
                                    {
                                        this.Images.RemoveAt(2);
                                    }
                                    else
                                    {
                                        if (Images.Item(1) == null)
                                        {
                                            this.Images.RemoveAt(1);
                                        }
                                        else
                                        {
                                            if (Images.Item(0) == null)
                                            {
                                                this.Images.RemoveAt(0);
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // Too few frames: wait briefly and wake the decoder to fetch more.
                        Thread.Sleep(20);
                        try
                        {
                            mreDecode.Set();
                        }
                        catch (Exception e)
                        {
                            log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e);
                        }
                    }
                }
            }
            SetTimeControlTime(SearchEnd, timeControl);
            // Closing the progress form lets the modal ShowDialog in StartSearch return.
            CloseForm(ISearchProgressForm);
            lock (runningThreadsLock)
                RunningThreads--;
        }


        /// <summary>
        /// Runs the processor's four-frame motion test with the threshold control's value and
        /// reports motion when more than PixelThreshold pixels changed; any exception counts as no
        /// motion. That control's ValueChanged handler also copies its value into PixelThreshold.
        /// </summary>
        public bool isMotion(byte[] actualImage, byte[] previous1, byte[] previous2, byte[] previous3)
        {
            byte[] MotionImage = null;
            int pixels = 0;
            try
            {
                // The motion image produced here is not kept; only the pixel count is used.
                MyImageProcessor.Motion4(actualImage, previous1, previous2, previous3, (int)numericUpDownThreshold.Value, out MotionImage, out pixels);

                if (pixels > SearchPreferences.PixelThreshold)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            { return false; }
        }

        /// <summary>
        /// AnyMotion producer: takes decoded frames from the archive buffer while Images holds
        /// fewer than 23, keeps only those at least DeltaT apart, caps their size, flips if needed,
        /// and appends under the Images lock. It ends on the request's last frame, or once the
        /// buffer is empty and nothing more can arrive.
        /// </summary>
        public void DecodeFrames()
        {
            ImageCollectionData DecodedImage = new ImageCollectionData();
            int i = 0;

            const int maximumHorSize = 640;
            const int maximumVertSize = 480;
            
            bool downsize = false;
            // These initial values are overwritten with the frame's size before use.
            int resY = maximumHorSize;
            int resX = maximumVertSize;

            while (!SearchEndReached)
            {
                i++;
                if (((ArchiveCameraGridObject)aco).MyDecodedImageBuffer != null)
                {
                    int d = ((ArchiveCameraGridObject)aco).MyDecodedImageBuffer.Count;
                    if (d > 0 & Images.Count<23)
                    {
                        DecodedImage = ((ArchiveCameraGridObject)aco).MyDecodedImageBuffer.ConsumeImage();
                        if (DecodedImage != null)
                        {
                            // Thinning: with DeltaT 1000 and the last kept frame at 5000, a frame
                            // at 5800 is dropped and one at 6001 is kept.
                            if (DecodedImage.timestamp > LastDecodedAndUsedTimeStamp + DeltaT)
                            {
                                LastDecodedAndUsedTimeStamp = DecodedImage.timestamp;
                                if (DecodedImage != null)
                                {
                                    numberofRequestedImages--;
                                    lock (Images)
                                    {
                                        downsize = false;
                                        resY = DecodedImage.videoHeight;
                                        resX = DecodedImage.videoWidth;

                                        // Portrait frames are capped at 480×640 and landscape
                                        // frames at 640×480, each axis on its own, so 1920×1080
                                        // becomes 640×480.
                                        if (resY > resX)
                                        {
                                            if (DecodedImage.videoWidth > maximumVertSize)
                                            {
                                                resX = maximumVertSize;
                                                downsize = true;
                                            }
                                            if (DecodedImage.videoHeight > maximumHorSize)
                                            {
                                                resY = maximumHorSize;
                                                downsize = true;
                                            }
                                        }
                                        else
                                        {
                                            if (DecodedImage.videoWidth > maximumHorSize)
                                            {
                                                resX = maximumHorSize;
                                                downsize = true;
                                            }
                                            if (DecodedImage.videoHeight > maximumVertSize)
                                            {
                                                resY = maximumVertSize;
                                                downsize = true;
                                            }
                                        }

                                        if (downsize)
                                        {
                                            // Flipping happens after downsizing, so it uses the
                                            // reduced dimensions.
                                            Images.add(new ISearchImageFrame((DecodedImage.FlipImage) ? MyImageProcessor.flip(MyImageProcessor.Downsize(DecodedImage.ImageArray, DecodedImage.videoWidth, DecodedImage.videoHeight, resX, resY), resX, resY) : MyImageProcessor.Downsize(DecodedImage.ImageArray, DecodedImage.videoWidth, DecodedImage.videoHeight, resX, resY),
                                                                             resY,
                                                                             resX,
                                                                             DecodedImage.timestamp));
                                        }
                                        else
                                        {
                                            Images.add(new ISearchImageFrame((DecodedImage.FlipImage) ? MyImageProcessor.flip(DecodedImage.ImageArray, DecodedImage.videoWidth, DecodedImage.videoHeight) : DecodedImage.ImageArray,
                                                                             DecodedImage.videoHeight,
                                                                             DecodedImage.videoWidth,
                                                                             DecodedImage.timestamp));
                                        }
                                    }



                                    // The request's last frame ends decoding whether it was kept
                                    // or thinned out.
                                    if (DecodedImage.LastFrameOfRequest)
                                    {
                                        this.SearchEndReached = true;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (DecodedImage.LastFrameOfRequest)
                                {
                                    this.SearchEndReached = true;
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The buffer is empty or the queue is full. Finish once the buffer is
                        // empty and nothing more can arrive; otherwise block until the next Set
                        // from ProcessFrames, the block-request callback or a cancel path.
                        if (d == 0 && ((ArchiveCameraGridObject)aco).MyDecodedImageBuffer.LastFrameSendToDecoder && ((ArchiveCameraGridObject)aco).RequestedPacketsComplete)
                        {
                            this.SearchEndReached = true;
                            return;
                        }
                        else
                        {
                            mreDecode.Reset();
                            mreDecode.WaitOne();
                        }
                    }
                }
            }
        }

        public void RequestFrames()
        {
            if (BLOCKMODE)
            {
                
                DateTime start = TimeUtils.LongToDateTime(this.SearchStart);
                DateTime end = TimeUtils.LongToDateTime(this.SearchEnd);
                aco.RequestFrames(this.OnRequestedImageBlocks, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME, (int)FRAME_TYPE.MPEG4_IFRAME }, -1, SearchStart, SearchEnd);
            }
            else
            {
                BLOCKMODE = true;
            }
        }


        /// <summary>
        /// Parses both boxes with DateTime.Parse in the current culture into SearchStart and
        /// SearchEnd. On the first failure that box turns red and false is returned, so a bad start
        /// leaves the end unchecked. The order of the two times is checked later, in StartSearch.
        /// </summary>
        private bool TextBoxTimeIsValid()
        {

            try
            {
                textBoxStart.ForeColor = System.Drawing.Color.Black;
                SearchStart = TimeUtils.DateTimeToLong(DateTime.Parse(textBoxStart.Text));
            }

            catch
            {
                textBoxStart.ForeColor = System.Drawing.Color.Red;
                textBoxStart.Update();
                return false;
            }

            //Eingabetext beim Endtime-Textfeld Pruefen
            try
            {
                textBoxEnd.ForeColor = System.Drawing.Color.Black;
                SearchEnd = TimeUtils.DateTimeToLong(DateTime.Parse(textBoxEnd.Text));
            }

            catch
            {
                textBoxEnd.ForeColor = System.Drawing.Color.Red;
                textBoxEnd.Update();
                return false;
            }
            return true;
        }




        private void buttonStartSearch_Click(object sender, EventArgs e)
        {
            StartSearch();
        }

        /// <summary>
        /// Validates the times and the regions, then runs an AnyMotion scan or a SingleEvent
        /// bisection; both block on a modal progress form, then list the results.
        /// </summary>
        private void StartSearch()
        {
            //Eingabetext bei Start-Time-Textfeld Prüfung
            if (!TextBoxTimeIsValid())
            { return; }


            // With method 1 selected, at least one region is required before searching.
            if ((SearchPreferences.Method == 1) & (AreaOfInterest.Count < 1))
            {
                MessageBox.Show(Resources.GetString("StringNoArea") + "!\n" + Resources.GetString("StringSelectArea") + ".", Resources.GetString("StringCannotStartSearch") + "...", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            switch (SearchPreferences.Requirement)
            {
                case ISearchApplications.AnyMotion:

                    // Hides the steps option, because AnyMotion always lists every hit, and stops
                    // any running request first.
                    checkBoxShowSteps.Visible = false;
                    aco.CancelRequest();
                    // Nothing starts unless the end lies after the start.
                    if (SearchEnd > SearchStart)
                    {
                        DateTime TextBoxStart = TimeUtils.LongToDateTime(this.SearchStart);
                        DateTime TextBoxEnd = TimeUtils.LongToDateTime(this.SearchEnd);
                        DateTime RequestedImageDateTime = TimeUtils.LongToDateTime(this.RequestedImageTime);
                        // Builds a provisional mask from the displayed frame; ProcessFrames
                        // rebuilds it at the decoded frame size.
                        if (AreaOfInterest.Count > 0)
                        {
                            acceptAOI();
                        }
                        NumberOfPackets = 0;


                        SSCANCEL = false;
                        FpsDecodeTotal = 0;
                        FpsBufferTotal = 0;
                        FpsProcessTotal = 0;
                        LastDecodedAndUsedTimeStamp = 0;
                        DateTime start = DateTime.Now;

                        SearchStarted = true;

                        #region StartWorkingThread
                        // A value of 0 keeps the previous gap. For example, 2 fps gives 500
                        // between kept frames.
                        SearchPreferences.SearchFPS = (double)this.numericUpDownFineSearchFPS.Value;
                        if (SearchPreferences.SearchFPS > 0)
                        {
                            DeltaT = 1 / SearchPreferences.SearchFPS * 1000;
                        }

                        Object threadLock = new Object();
                        // The probe time is kept at 1 or more.
                        RequestedImageTime = Math.Max(1, SearchStart);
                        // Starting at 1 lets the ProcessFrames loop begin for any SearchEnd above
                        // 1.
                        actualImageTime = 1;
                        ISearchResults.Clear();
                        Images.Clear();
                        treeViewResults.Nodes.Clear();
                        DeadTime = (int)numericUpDownDeadTime.Value;
                        EndReached = false;
                        // The request goes out before the threads start; its frames collect in the
                        // archive buffer until DecodeFrames runs.
                        RequestFrames();
                        ISearchIPThread = new Thread(new ThreadStart(ProcessFrames));
                        ISearchIPThread.Priority = ThreadPriority.Highest;
                        // The workers copy the UI thread's cultures so resource texts and date
                        // formatting match.
                        ISearchIPThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        ISearchIPThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        ISearchIPThread.Start();
                        ISearchFCThread = new Thread(new ThreadStart(DecodeFrames));
                        ISearchFCThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        ISearchFCThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        ISearchFCThread.Start();

                        SearchStartedTime = DateTime.Now;
                        // While the search runs, the preview timer shows the newest result once
                        // per second.
                        timerPreview.Enabled = true;
                        #endregion



                        ISearchProgressForm = new ProgressForm();
                        ISearchProgressForm.Location = new Point(this.Location.X + 16, this.Location.Y + 520);
                        SelectionAllowed = false;
                        // Blocks here until ProcessFrames closes the form or the user cancels.
                        DialogResult dr = ISearchProgressForm.ShowDialog(this);

                        #region FreeResources
                        // Cancel: stop the request, wake the decoder, show a notice, and wait for
                        // the workers before clearing buffers.
                        if (dr == DialogResult.Cancel)
                        {
                            SSCANCEL = true;
                            try
                            {
                                aco.CancelRequest();
                                EndReached = true;
                                mreDecode.Set();
                            }
                            catch (Exception e)
                            {
                                log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e);
                            }


                            FormText FormText = new FormText();
                            FormText.SetLabelText(Resources.GetString("StringFreeResources") + "!");
                            // The notice is re-centred after each step so it stays over the middle
                            // of the form.
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            FormText.Show();
                            FormText.Update();
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            FormText.BringToFront();
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            this.Update();



                            SearchStarted = false;
                            RequestedImageTime = SearchEnd;
                            int c = 0;

                            // Waits up to ten rounds of 200 for the workers, signalling mreDecode
                            // each round so a waiting decoder can see the state. Then it waits up
                            // to ten more rounds for outstanding requests, but only if workers
                            // were running when the wait began.
                            if (RunningThreads > 0)
                            {
                                try
                                {
                                    mreDecode.Set();
                                }
                                catch { };
                                while (RunningThreads > 0 & c < 10)
                                {
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(200);
                                    c++;
                                    try
                                    {
                                        mreDecode.Set();
                                    }
                                    catch { };
                                }


                                c = 0;
                                while (RunningRequests > 0 & c < 10)
                                {
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(200);
                                    c++;
                                }
                            }


                            #region OLD Clearing Code

                            // Drops the queued packets and frames before forcing a collection.
                            MyContentFrames.Clear();

                            Images.Clear();

                            GC.Collect();
                            FormText.Close();

                            #endregion
                        }
                        timerPreview.Enabled = false;
                        #endregion
                        #region PrintResults

                        // Lists each hit by its timestamp to the millisecond;
                        // treeViewResults_AfterSelect parses that text back.
                        if (ISearchResults.Count > 0)
                        {
                            for (int myCount = 0; myCount < ISearchResults.Count; myCount++)
                            {
                                treeViewResults.Nodes.Add(TimeUtils.LongToDateTime(ISearchResults.item(myCount).timestamp).ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss.fff"));
                            }
                            treeViewResults.Update();
                        }
                        else
                        {
                            MessageBox.Show(Resources.GetString("StringTryThis") + "\n\n"
                                                   + Resources.GetString("StringChangeParameters") + "\n"
                                                   + Resources.GetString("StringChangeMethod") + "\n"
                                                   + Resources.GetString("StringSelectOtherAreas") + "\n"
                                                   + Resources.GetString("StringSelectOtherTime") + "\n"
                                                   + Resources.GetString("StringRefineRegions") + "\n\n"
                                                   + Resources.GetString("StringWizardOrExpertMode"), Resources.GetString("StringNoResults"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        // The results tab is shown whether or not anything was found.
                        tabControlISearch.SelectedTab = tabPageResults;
                        newPolygon();
                        TimeSpan difference = DateTime.Now - start;
                        SearchStarted = false;

                        #endregion
                    }
                    break;
                // SingleEvent, also used for any other requirement: fetch reference frames at both
                // ends, then start the requester and comparer threads for the bisection.
                case ISearchApplications.SingleEvent:
                default:
                    checkBoxShowSteps.Visible = true;
                    if (SearchEnd > SearchStart)
                    {
                        if (AreaOfInterest.Count > 0)
                        {
                            acceptAOI();
                        }

                        #region StartWorkingThread
                        NumberOfPackets = 0;
                        SSCANCEL = false;
                        EndReached = false;
                        FpsDecodeTotal = 0;
                        FpsBufferTotal = 0;
                        FpsProcessTotal = 0;
                        DateTime start = DateTime.Now;
                        ISearchResults.Clear();
                        Images.Clear();
                        treeViewResults.Nodes.Clear();
                        SearchStarted = true;
           
                        RequestedImageTime = SearchStart;
                        SearchEndNeu = SearchEnd;
                        SearchStartNeu = SearchStart;

                        DateTime end = TimeUtils.LongToDateTime(this.SearchEnd);
                        DateTime start2 = TimeUtils.LongToDateTime(this.SearchStart);

                        // getImage blocks the UI thread while pumping messages until the requested
                        // frame arrives.
                        ImageStart = getImage(SearchStart);
                        ImageEnd = getImage(SearchEnd);

                        // This thread issues the probe requests, and the comparer thread below
                        // moves the probe.
                        ISearchIFCThread = new Thread(new ThreadStart(RequestFramesSingleSearch));
                  

                        ISearchIFCThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        ISearchIFCThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        ISearchIFCThread.Start();

                        ISearchIPThread = new Thread(new ThreadStart(ProcessFramesSingleSearch));
                        ISearchIPThread.Priority = ThreadPriority.Highest;
                        ISearchIPThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                        ISearchIPThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        ISearchIPThread.Start();

                        SearchStartedTime = DateTime.Now;
                        timerPreview.Enabled = true;
                        #endregion

                        ISearchProgressForm = new ProgressForm();
                        ISearchProgressForm.Location = new Point(this.Location.X + 16, this.Location.Y + 520);
                        SelectionAllowed = false;
                        // Blocks until ProcessFramesSingleSearch closes it or the user cancels.
                        DialogResult dr = ISearchProgressForm.ShowDialog();

                        #region FreeResources
                        if (dr == DialogResult.Cancel)
                        {
                            SSCANCEL = true;
                            // A SingleEvent cancel stops the archive object instead of cancelling
                            // the request.
                            aco.Stop();

                            FormText FormText = new FormText();
                            FormText.SetLabelText(Resources.GetString("StringFreeResources") + "!");
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            FormText.Show();
                            FormText.Update();
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            FormText.BringToFront();
                            FormText.Location = new Point(this.Location.X + this.Width / 2 - FormText.Width / 2, this.Location.Y + this.Height / 2 - FormText.Height / 2);
                            this.Update();



                            SearchStarted = false;
                            RequestedImageTime = SearchEnd;
                            int c = 0;

                            if (RunningThreads > 0)
                            {
                                try
                                {
                                    mreDecode.Set();
                                }
                                catch { };
                                while (RunningThreads > 0 & c < 10)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(200);
                                    c++;
                                    try
                                    {
                                        mreDecode.Set();
                                    }
                                    catch { };
                                }

                                c = 0;
                                while (RunningRequests > 0 & c < 10)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(200);
                                    c++;
                                }
                            }


                            #region OLD Clearing Code

                            MyContentFrames.Clear();

                            Images.Clear();

                            GC.Collect();
                            FormText.Close();

                            #endregion
                        }
                        timerPreview.Enabled = false;
                        #endregion
                        #region PrintResults

                        // Shows the last step, or every step when Show Steps is checked.
                        showResults();
                        newPolygon();
                        TimeSpan difference = DateTime.Now - start;
                        SearchStarted = false;
                        #endregion
                        // May start a further search from here, depending on the user's answer.
                        RestartSingleSearch();
                    }
                    break;

            }
        }

        /// <summary>Prev. SingleSearch. Answerd EventFound the singlSearch will be restarted at the midpoint. By switching off this Option the first ocurrence will be used.</summary>
        /// <remarks></remarks>
        private void RestartSingleSearch()
        {
            // When enabled, asks whether the event was found and saves the answers to the
            // configuration. Found with close-after closes the form; found otherwise does nothing.
            // Not found and already occurred moves the end two steps of 1000 before the last
            // probe; not found otherwise moves the start two steps after it. Either way
            // StartSearch runs again, which can nest further dialogs.
            if(SolneDor.IVS.Globals.Configuration.Conf.ISearchEventFoundDialogShowAgain)
            {
                ISearchEventFoundDialog myDialog = new ISearchEventFoundDialog();
                myDialog.Location = new Point(this.Location.X + 16, this.Location.Y + 520);
                myDialog.StartPosition = FormStartPosition.Manual;
                ISearchEventFoundDialogResult dr = myDialog.StartDialog();
                SolneDor.IVS.Globals.Configuration.Conf.ISearchEventFoundDialogShowAgain = !dr.dontShowAgain;
                SolneDor.IVS.Globals.Configuration.Conf.ISearchCloseAfterEventFound = dr.closeAfterEventFound;
                checkBoxShowEventFoundDialog.Checked = !dr.dontShowAgain;
                if (dr.found == true)
                {
                    if (dr.closeAfterEventFound == true)
                    {
                        this.Close();
                        return;
                    }

                }
                else
                {
                    if (dr.occurred)
                    {
                        SetEndTime(2);
                        StartSearch();
                    }
                    else
                    {

                    
                    SetStartTime(2);
                    StartSearch();
                    }
                }

            }

        }


        /// <summary>
        /// Issues a single-frame request whenever ProcessFramesSingleSearch moves
        /// RequestedImageTime, and otherwise polls every 20. It stops when cancelled or once the
        /// interval is 1000 wide or less, then sets EndReached. The first probe is the midpoint:
        /// start 0 and end 10000 give 5000.
        /// </summary>
        public void RequestFramesSingleSearch()
        {
            long OldRequestedImageTime = 0;

            RequestedImageTime = (SearchEndNeu + SearchStartNeu) / 2;

            int i = 0;
            while (!SSCANCEL & SearchStartNeu + 1000 < SearchEndNeu)
            {
                if (RequestedImageTime != OldRequestedImageTime)
                {
                    OldRequestedImageTime = RequestedImageTime;
                    aco.RequestFrames(this.OnRequestedImageSingleStep, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME, (int)FRAME_TYPE.MPEG4_IFRAME }, GotoMode.Next, RequestedImageTime);
                    i = 0;
                }
                else
                {
                    Thread.Sleep(20);
                    i++;
                }
            }
            EndReached = true;
        }

        /// <summary>
        /// Compares each arriving probe with the reference frames. A probe that looks like the end
        /// means the change came earlier, so the end moves to it; one that looks like the start
        /// moves the start; one that looks like neither falls back to tenth-steps. Every probe is
        /// recorded as a result under the probe time, not the frame's own timestamp.
        /// </summary>
        public void ProcessFramesSingleSearch()
        {

            int i = 0;
            bool resetMask = true;
            // Keeps going until cancelled, or until the requester has finished and no frames or
            // packets remain.
            while (!SSCANCEL & (!EndReached | Images.Count > 0 | MyContentFrames.Count > 0))
            {
                if (Images.Count > 0)
                    {
                        // The mask is built once, from the first probe's size.
                        if (resetMask)
                        {
                            resetMask = false;
                            MyImageProcessor.Width = Images.Item(0).width;
                            MyImageProcessor.Height = Images.Item(0).height;
                            MyImageProcessor.detectionMask = calculateMask(this.AreaOfInterest, Images.Item(0).width, Images.Item(0).height);
                            int i1;
                            int MyReferenz = 0;
                            for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                            {
                                if (MyImageProcessor.detectionMask[i1] > 0)
                                { break; }

                            }
                            MyImageProcessor.firstByteMask = i1;

                            for (i1 = MyImageProcessor.detectionMask.Length - 3; i1 > 3; i1 -= 3)
                            {
                                if (MyImageProcessor.detectionMask[i1] > 0)
                                { break; }

                            }
                            MyImageProcessor.lastByteMask = i1;
                            for (i1 = 0; i1 < MyImageProcessor.detectionMask.Length; i1 += 3)
                            {
                                if (MyImageProcessor.detectionMask[i1] > 0)
                                { MyReferenz = MyReferenz + 3; }
                            }
                        }

                      
                            // Result 0 means the probe differs more from the start frame than from
                            // the end frame. With start 0 and end 10000, a probe at 5000 that
                            // looks like the end sets end to 5000 and the next probe to 2500; one
                            // that looks like the start sets start to 5000 and the next probe to
                            // 7500.
                            if (compareScene(Images.Item(0)) == 0)
                            {
                                SearchEndNeu = RequestedImageTime;
                                this.ISearchResults.add((byte[])Images.Item(0).data.Clone(), RequestedImageTime, Images.Item(0).width, Images.Item(0).height);
                                Images.RemoveAt(0);
                                RequestedImageTime = (SearchEndNeu + SearchStartNeu) / 2;
                                i = 0;
                            }
                            else
                            {
                                if (compareScene(Images.Item(0)) == 1)
                                {
                                    SearchStartNeu = RequestedImageTime;
                                    this.ISearchResults.add((byte[])Images.Item(0).data.Clone(), RequestedImageTime, Images.Item(0).width, Images.Item(0).height);
                                    Images.RemoveAt(0);
                                    RequestedImageTime = (SearchEndNeu + SearchStartNeu) / 2;
                                    i = 0;
                                }
                                else
                                {
                                    // Neither reference is within the jump limit: step through the
                                    // interval in tenths, so the third such step with start 0 and
                                    // end 10000 probes 3000. More than nine steps in a row cancel
                                    // the search.
                                    i++;
                                    this.ISearchResults.add((byte[])Images.Item(0).data.Clone(), RequestedImageTime, Images.Item(0).width, Images.Item(0).height);
                                    Images.RemoveAt(0);
                                    RequestedImageTime = SearchStartNeu + i * ((SearchEndNeu - SearchStartNeu) / 10);
                                    if (i > 9)
                                        SSCANCEL = true;
                                }
                            }
                        

                    }
                    else
                    {
                        System.Threading.Thread.Sleep(20);
                    }


                    SetTimeControlTime(RequestedImageTime, timeControl);

                    if (ISearchProgressForm != null)
                        ISearchProgressForm.setFPSProcess("" + FpsProcess);
                    // Uses a factor of 200, so the first midpoint probe shows 100.
                    double percent = (((RequestedImageTime - SearchStartNeu) * 200.0) / (SearchEndNeu - SearchStartNeu));

                    TimeSpan difference = DateTime.Now - SearchStartedTime;

                    if (ISearchProgressForm != null)
                    {
                        ISearchProgressForm.setPB((int)percent);
                        if (percent > 0)
                        {
                            double timeleft = difference.TotalSeconds * ((100.0 - percent) / percent);
                            double mins = Math.Floor(timeleft / 60);
                            double secs = Math.Round((timeleft - (mins * 60)));
                            ISearchProgressForm.setLabel(Resources.GetString("StringNoch") + " "
                                                         + mins + " "
                                                         + Resources.GetString("StringMinutes") + " "
                                                         + secs + " " + Resources.GetString("StringSeconds"));
                        }
                    }
                    
            }
            // Closing the progress form lets StartSearch continue.
            CloseForm(ISearchProgressForm);

        }

        /// <summary>
        /// Resizes through a bitmap and overwrites the frame's data and size, returning the same
        /// object.
        /// </summary>
        public ISearchImageFrame ResizeISearchImageFrame(ISearchImageFrame isif, int width, int height)
        {
            
            Bitmap b1 = MyImageProcessor.ResizeBitmap(new Bitmap(MyImageProcessor.ArrayToImage(isif.data, false, isif.width, isif.height)), width, height);

            isif.data = (byte[])MyImageProcessor.ImageToArray(b1).Clone();
            isif.height = height;
            isif.width = width;
            b1.Dispose();
            return isif;
        }

        /// <summary>
        /// Resizes frames to the start reference's size, then scores the probe against both
        /// references. It returns 2 when both differences exceed the jump limit, 0 when the probe
        /// is closer to the end, and 1 otherwise, including ties.
        /// </summary>
        public int compareScene(ISearchImageFrame data)
        {
            if ((!(ImageEnd.height == ImageStart.height)) | (!(ImageEnd.width == ImageStart.width)))
            {
                ImageEnd = ResizeISearchImageFrame(ImageEnd, ImageStart.width, ImageStart.height);
            }
            if ((!(data.height == ImageStart.height)) | (!(data.width == ImageStart.width)))
            {
                data = ResizeISearchImageFrame(data, ImageStart.width, ImageStart.height);
            }
            int delta1 = MyImageProcessor.CompareScenes(data.data, ImageStart.data);

            int delta2 = MyImageProcessor.CompareScenes(data.data, ImageEnd.data);

            if (delta1 > (int)numericUpDownMaxValueJumpSearch.Value & delta2 > (int)numericUpDownMaxValueJumpSearch.Value)
            {
                return 2;
            }
            else
            {
                if (delta1 > delta2)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Queries WMI for FreePhysicalMemory and concatenates the values of all returned instances
        /// before parsing them as one number.
        /// </summary>
        private long checkMemory()
        {
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            string text = "";
            foreach (ManagementObject mo in moc)
            {
                text = text + Convert.ToString(mo["FreePhysicalMemory"]);
            }
            return (long.Parse(text));
        }

        /// <summary>
        /// Requests the frame at or after the given time, pumps messages until the single-frame
        /// callback fills ImageWaitFor, then applies the same 640×480 and 480×640 caps as the probe
        /// path.
        /// </summary>
        private ISearchImageFrame getImage(long time)
        {

            WaitForImage = true;
            aco.RequestFrames(this.OnRequestedImageSingleFrame, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME, (int)FRAME_TYPE.MPEG4_IFRAME }, GotoMode.Next, time);
            while (WaitForImage)
            {
                Application.DoEvents();
            }

            bool downsize = false;
            int resY = 480;
            int resX = 640;


            resY = ImageWaitFor.height;
            resX = ImageWaitFor.width;

            if (resY > resX)
            {
                if (resX > 480)
                {
                    resX = 480;
                    downsize = true;
                }
                if (resY > 640)
                {
                    resY = 640;
                    downsize = true;
                }
            }
            else
            {
                if (resX > 640)
                {
                    resX = 640;
                    downsize = true;
                }
                if (resY > 480)
                {
                    resY = 480;
                    downsize = true;
                }
            }

            if (downsize)
            {
                ImageWaitFor.data = MyImageProcessor.Downsize(ImageWaitFor.data, ImageWaitFor.width, ImageWaitFor.height, resX, resY);
                ImageWaitFor.height = resY;
                ImageWaitFor.width = resX;
            }

            return ImageWaitFor;
        }

        /// <summary>
        /// Counts the instances that WMI returns for Win32_Processor.
        /// </summary>
        private int AnzahlLogischeProzessoren()
        {
            int CoreCount = 0;
            ManagementClass mgtClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection objCol = mgtClass.GetInstances();
            foreach (ManagementBaseObject objMO in objCol)
            {
                ManagementObject strObjMo = (ManagementObject)objMO;
                CoreCount = CoreCount + 1;
            }
            return CoreCount;
        }


        /// <summary>
        /// Reads the size from a JPEG header. It checks the FF D8 start, then hops from segment to
        /// segment; each segment starts with FF, a marker byte and a big-endian length that
        /// includes its own two bytes. At the C0 marker, height sits at +5 and width at +7. It
        /// returns 0 on success, -1 when the start bytes are wrong, and -2 when it runs out of
        /// segments.
        /// </summary>
        public int GetSizeFromJPEG(byte[] jpg, ref int width, ref int height)
        {
            if (!(jpg[0] == 0xff & jpg[1] == 0xd8))// No Valid JPEG
                return -1;

            int pos = 2;
            int size = 0;

            width = 0;
            height = 0;

            while (pos < jpg.Length)
            {
                if (jpg[pos] != 0xff)
                    break;
                if (jpg[pos + 1] == 0xC0) // SOF0-MARKER found.
                {
                    height = this.getInt2(jpg, pos + 5);
                    width = this.getInt2(jpg, pos + 7);
                    return 0;
                }
                size = getInt2(jpg, pos + 2);

                // Skips to the next segment: one at offset 2 with length 16 is followed by one at
                // 20.
                pos = pos + size + 2;
            }

            return -2;
        }

        /// <summary>
        /// Big-endian 16-bit read: bytes 01 E0 give 480.
        /// </summary>
        public int getInt2(byte[] b, int offset)
        {
            byte b1 = b[offset];
            byte b2 = b[offset + 1];
            int result = b1 * 256 + b2;

            return result;
        }
        #endregion

        #region SearchControl
        /// <summary>
        /// Copies dead time and threshold from the preferences into their controls, whose
        /// ValueChanged handlers write them straight back.
        /// </summary>
        public void readPreferences()
        {
            this.numericUpDownDeadTime.Value = (decimal)SearchPreferences.DeadTime;
            this.numericUpDownThreshold.Value = (decimal)SearchPreferences.PixelThreshold;
        }

        /// <summary>
        /// Switches itself off on its first tick either way.
        /// </summary>
        private void timerLiveTicker_Tick(object sender, EventArgs e)
        {
            if (!LiveTickerRunning)
            {
                this.timerLiveTicker.Enabled = false;
            }
            this.timerLiveTicker.Enabled = false;
        }

        /// <summary>
        /// Sets DefineStart to 0 so the next multi-frame packet is read as archive bounds, and
        /// counts that request in RunningRequests. Also assigns default preferences when none are
        /// set and copies dead time and threshold into their controls.
        /// </summary>
        private void dodefineStart()
        {
            SelectionAllowed = true;
            DefineStart = 0;
            lock (this.runningRequestsLock)
                RunningRequests++;
            // The bounds arrive in OnRequestedTimeSpan, which also sets the search range and shows
            // the first frame.
            aco.RequestBoundsForAvailableArchiveData(this.OnRequestedTimeSpan);

            if (SearchPreferences == null)
                SearchPreferences = new ISearchPreferences();
            this.numericUpDownDeadTime.Value = (decimal)SearchPreferences.DeadTime;
            this.numericUpDownThreshold.Value = (decimal)SearchPreferences.PixelThreshold;
        }


        #region testFormsCommands


        /// <summary>
        /// Plays the archive from SearchStart at a stream parameter of 10.
        /// </summary>
        private void buttonPlayTest_Click(object sender, EventArgs e)
        {
            aco.SetStreamParameter(10.0f);
            aco.SetStreamParameterForShowEveryFrame(10.0f);
            aco.Start(SearchStart);
        }

        /// <summary>
        /// One-shot startup step: request the archive bounds, give the reply 500 and a message
        /// pump, then take RequestedImageTime as the search start.
        /// </summary>
        private void timerInit_Tick(object sender, EventArgs e)
        {
            this.timerInit.Enabled = false;
            dodefineStart();
            System.Threading.Thread.Sleep(500);
            System.Windows.Forms.Application.DoEvents();
            SetStartTime(0);
        }


        
        private void buttonGetMultipleFrames_Click(object sender, EventArgs e)
        {
            
        }


        /// <summary>
        /// Once per second during a search, shows the newest result if one was added. In noimages
        /// mode it uses lastImage with the last entry's size; otherwise it uses the last entry's
        /// own bytes. Errors are discarded.
        /// </summary>
        private void timerPreview_Tick(object sender, EventArgs e)
        {
            if (ISearchResults.isnew)
            {
                try
                {
                    ISearchResults.isnew = false;
                    if (ISearchResults.noimages)
                    {
                        if (ISearchResults.lastImage != null)
                        {
                            pictureBoxMain.Image = MyImageProcessor.ArrayToImage(ISearchResults.lastImage, false, ISearchResults.item(ISearchResults.Count - 1).ResX, ISearchResults.item(ISearchResults.Count - 1).ResY);
                        }
                    }
                    else
                    {
                        pictureBoxMain.Image = MyImageProcessor.ArrayToImage(ISearchResults.item(ISearchResults.Count - 1).data, false, ISearchResults.item(ISearchResults.Count - 1).ResX, ISearchResults.item(ISearchResults.Count - 1).ResY);
                    }
                    ISearchResults.isnew = false;
                }
                catch (Exception av)
                {
                    string a = av.Message;
                }
            }
        }
        #endregion
        #endregion

        #region UI
        private void groupBoxResults_Enter(object sender, EventArgs e)
        {

        }

        private void tabPage2_Click(object sender, EventArgs e)
        {

        }

        private void tabPageFineTuning_Click(object sender, EventArgs e)
        {

        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Stops any running workers before closing.
            SSCANCEL = true;
            this.Close();
        }

        /// <summary>
        /// Shows the stored image of the picked result at once, if there is one, then requests the
        /// archive frame at that time, which replaces it and updates the backup.
        /// </summary>
        private void treeViewResults_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeViewResults.SelectedNode != null)
            {
                if (lastselectionText.Equals(this.treeViewResults.SelectedNode.Text))
                {
                    return;
                }

                lastselectionText = this.treeViewResults.SelectedNode.Text;

                SelectionAllowed = false;
                try
                {
                    RequestedImageTime = TimeUtils.DateTimeToLong(DateTime.Parse(this.treeViewResults.SelectedNode.Text));
                    SelectionAllowed = true;
                    ISearchResultObject aisro = ISearchResults.itemByTimeStamp(RequestedImageTime);
                    if (aisro != null)
                    {
                        // ArrayToImage is called without a size here, after Width and Height are
                        // set from the result.
                        MyImageProcessor.Width = aisro.ResX;
                        MyImageProcessor.Height = aisro.ResY;
                        pictureBoxMain.Image = MyImageProcessor.ArrayToImage(aisro.data, false);
                        timeControl.Time = aisro.timestamp;
                    }

                    aco.RequestFrames(this.OnRequestedImageJustPutTheShitInAFuckingPictureBox, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME }, GotoMode.Next, RequestedImageTime);
                }
                catch (Exception e2)
                {
                    log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e2);
                }
            }
        }

        private void ISearch_KeyDown(object sender, KeyEventArgs e)
        {
            // C resets the three panels to the form's background colour.
            if (e.KeyCode == Keys.C)
            {
                panel1.BackColor = this.BackColor;
                panel2.BackColor = this.BackColor;
                paneltimecontrol.BackColor = this.BackColor;
            }
        }
        
        private void panel1_Resize(object sender, EventArgs e)
        {
            resizeMainPicture();
        }

        private delegate void ResizePictureBoxCallback();
        /// <summary>
        /// Fits the picture box into panel1, minus 6 for the border and 3 more of margin, keeping
        /// the image's aspect ratio, and centres it vertically. For a 640×480 image in an 806×606
        /// panel, both ratios are 1.333, so the box becomes 797 wide and 797 / 1.333 truncated to
        /// 597 high.
        /// </summary>
        private void resizeMainPicture()
        {
            // Marshalled because worker-side callbacks also trigger the first resize.
            if (this.InvokeRequired)
            {
                ResizePictureBoxCallback d = new ResizePictureBoxCallback(this.resizeMainPicture);
                this.Invoke(d, new object[] { });
            }
            else
            {
                if (pictureBoxMain.Image != null)
                {
                    if (pictureBoxMain.Image.Width < pictureBoxMain.Image.Height)
                    {
                        double ratio = (double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Image.Height;
                        double panelRatio = (double)(panel1.Width - 6) / (double)(panel1.Height - 6);
                        if (ratio <= panelRatio)
                        {
                            pictureBoxMain.Size = new Size((int)((panel1.Height - 6 - 3) * ratio), panel1.Height - 6 - 3);
                        }
                        else
                        {
                            pictureBoxMain.Size = new Size(panel1.Width - 6 - 3, (int)((panel1.Width - 6 - 3) / ratio));
                        }
                        pictureBoxMain.Location = new Point(pictureBoxMain.Location.X, panel1.Height / 2 - pictureBoxMain.Height / 2);
                    }
                    else
                    {
                        double ratio = (double)pictureBoxMain.Image.Width / (double)pictureBoxMain.Image.Height;
                        double panelRatio = (double)(panel1.Width - 6) / (double)(panel1.Height - 6);
                        if (ratio >= panelRatio)
                        {
                            pictureBoxMain.Size = new Size(panel1.Width - 6 - 3, (int)((panel1.Width - 6 - 3) / ratio));
                        }
                        else
                        {
                            pictureBoxMain.Size = new Size((int)((panel1.Height - 6 - 3) * ratio), panel1.Height - 6 - 3);
                        }
                        pictureBoxMain.Location = new Point(pictureBoxMain.Location.X, panel1.Height / 2 - pictureBoxMain.Height / 2);
                    }
                    AtLeastResizedOnce = true;
                }
                else
                {
                    // Without an image the box fills the panel and the flag is reset, so the next
                    // image triggers a fit.
                    pictureBoxMain.Size = new Size(panel1.Width - 6, panel1.Height - 6);
                    AtLeastResizedOnce = false;
                }
            }
        }


        private void buttonStartWizard_Click(object sender, EventArgs e)
        {
            // After the restart is confirmed, answering No to the region question clears all
            // regions; then the wizard runs again and its settings are copied into the controls.
            if (MessageBox.Show(Resources.GetString("StringWizardReStartWarning") + "!\n" + Resources.GetString("StringWantToContinue"), Resources.GetString("StringWizardReStart"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                if (MessageBox.Show(Resources.GetString("StringClearAllRegions"), Resources.GetString("StringWizardReStart"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    this.AreaOfInterest.Clear();
                    this.treeViewAOI.Nodes.Clear();
                    this.NoGridShowAll();
                }
                SearchPreferences = SearchWizard.ShowMeAgain();
                readPreferences();
            }
        }

        private void numericUpDownThreshold_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the preferences in step with the control; isMotion compares against this
            // value.
            SearchPreferences.PixelThreshold = (int)numericUpDownThreshold.Value;
        }

        private void numericUpDownDeadTime_ValueChanged(object sender, EventArgs e)
        {
            // StartSearch copies the control into DeadTime again before a run.
            SearchPreferences.DeadTime = (int)numericUpDownDeadTime.Value;
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            _regionSelectionForm.setOriginalImage(pictureBoxMain.Image);
            _regionSelectionForm.ShowDialog();
        }

        private void contextMenuStripPictureBoxMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Shows free physical memory, then the processor caption, instance count, available
        /// megabytes and the current thread id.
        /// </summary>
        private void buttonCheckComputer_Click(object sender, EventArgs e)
        {

            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            string text = "";
            foreach (ManagementObject mo in moc)
            {
                text = text + Convert.ToString(mo["FreePhysicalMemory"]) + "\n";
            }
            MessageBox.Show(text);

            {
                {
                    {
                        {
                            {
                                {
                                    try
                                    {
                                        int ManagedThreadsID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                                        ManagedThreadsID.ToString();
                                        System.Diagnostics.PerformanceCounter RAMCounter = new System.Diagnostics.PerformanceCounter("Memory", "Available MBytes");
                                        string Processor = "";
                                        System.Management.ManagementObjectSearcher prozessorName = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_processor");
                                        System.Management.ManagementObjectCollection prozessorNameInfo = prozessorName.Get();
                                        foreach (System.Management.ManagementObject prozi in prozessorNameInfo)
                                        {
                                            Processor = prozi["caption"].ToString();
                                        }
                                        MessageBox.Show(Processor +
                                                        "\nCores: " + AnzahlLogischeProzessoren().ToString() +
                                                        "\nFreier Speicher: " + RAMCounter.NextValue() +
                                                        " MByte\n" + System.Threading.Thread.CurrentThread.ManagedThreadId);
                                    }
                                    catch (Exception e2)
                                    {
                                        log.Error("[ISearch.Form]: " + new Error(ErrorCode.ISearchError).ToString(), e2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void pictureBoxMain_MouseLeave(object sender, EventArgs e)
        {

            this.Cursor = Cursors.Arrow;
        }

        private void buttonExpertMode_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.GetString("StringExpertModeChange") + "\n" + Resources.GetString("StringWantToContinue"), Resources.GetString("StringExpertModeTitel"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                this.setexpertmode();
            }
        }

        private void buttonExportResultsAsImage_Click(object sender, EventArgs e)
        {
            ExportResultsAsImage();
        }

        private void checkBoxMJPEGwoDirectX_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checked means the option is off.
            MJPEGDIRECTX = !checkBoxMJPEGwoDirectX.Checked;
        }


        private void paneltimecontrol_Resize(object sender, EventArgs e)
        {
            // Keeps the 200-pixel button area and 4 pixels of margin when the panel resizes.
            this.timeControl.Width = paneltimecontrol.Width - 4 - 200;
            this.timeControl.Height = paneltimecontrol.Height - 4;
        }
        private void buttonSetStart_Click(object sender, EventArgs e)
        {
            SetStartTime(0);
        }
        /// <summary>
        /// Start is the current probe time plus step × 1000, so step 2 at 50000 gives 52000. The
        /// new range is also sent to the time control as the export range.
        /// </summary>
        private void SetStartTime(int step)
        {
            SearchStart = RequestedImageTime + (step * 1000);
            this.textBoxStart.Text = TimeUtils.LongToDateTime(SearchStart).ToString();
            timeControl.ExportStart = SearchStart;
            timeControl.ExportStop = SearchEnd;
        }
        private void buttonSetEnd_Click(object sender, EventArgs e)
        {
            SetEndTime(0);
        }
        /// <summary>
        /// End is the probe time minus step × 1000, so step 2 at 50000 gives 48000.
        /// </summary>
        private void SetEndTime(int step)
        {
            SearchEnd = RequestedImageTime - (step * 1000);
            this.textBoxEnd.Text = TimeUtils.LongToDateTime(SearchEnd).ToString();
            timeControl.ExportStart = SearchStart;
            timeControl.ExportStop = SearchEnd;
        }


        private void tabControlISearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys C, G and V recolour the panels (reset, user choice, fixed green); Delete
            // removes the current region.
            if (e.KeyCode == Keys.C)
            {
                panel1.BackColor = this.BackColor;
                panel2.BackColor = this.BackColor;
                paneltimecontrol.BackColor = this.BackColor;
            }
            if (e.KeyCode == Keys.G)
            {
                ColorDialog MyDialog = new ColorDialog();
                MyDialog.ShowDialog();
                panel1.BackColor = MyDialog.Color;
                panel2.BackColor = MyDialog.Color;
                paneltimecontrol.BackColor = MyDialog.Color;
            }
            if (e.KeyCode == Keys.V)
            {
                ColorDialog MyDialog = new ColorDialog();
                panel1.BackColor = Color.DarkSeaGreen;
                panel2.BackColor = Color.DarkSeaGreen;
                paneltimecontrol.BackColor = Color.DarkSeaGreen;
            }
            if (e.KeyCode == Keys.Delete)
            {
                deleteTreeNode(SelectedRegion);
            }
        }

        private void numericUpDownFineSearchFPS_ValueChanged(object sender, EventArgs e)
        {
            // The int cast drops the decimal place, but StartSearch reads the control again before
            // a run.
            SearchPreferences.SearchFPS = (int)numericUpDownFineSearchFPS.Value;
        }

        private void treeViewAOI_Click(object sender, EventArgs e)
        {

        }

        private void contextMenuStripTimeLine_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void treeViewResults_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void buttondeleteRegion_Click(object sender, EventArgs e)
        {
            deleteActualTreeNode();
        }

        private void contextMenuStripTreeView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {


        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {

        }

        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes the region last selected or drawn.
            deleteTreeNode(SelectedRegion);
        }

        private void alleAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoGridShowAll();
        }

        /// <summary>
        /// Removes every region and its node, then repaints the clean frame.
        /// </summary>
        private void alleLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AreaOfInterest.Clear();
            treeViewAOI.Nodes.Clear();
            NoGridShowAll();
        }

        private void pictureBoxMain_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                deleteTreeNode(SelectedRegion);
            }
        }
        private void checkBoxShowSteps_CheckedChanged(object sender, EventArgs e)
        {
            // Switches the SingleEvent list between the last step and every step.
            if(SearchPreferences.Requirement == ISearchApplications.SingleEvent)
            {
                showResults();
            }
        }
        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picture area abandons the polygon being drawn.
            PolygonPoints.Clear();
        }

        #endregion



        /// <summary>
        /// Export callback: only while the export is waiting, it converts the frame, adds a caption
        /// with the time and camera name below it, and saves it as a JPEG named after the timestamp
        /// in the chosen folder.
        /// </summary>
        private void SingleFrameReadyCallback(byte[] image, int videowidth, int wideoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas)
        {
            if (!WaitForImageAtExport)
            {
                return;
            }
            else
            {
                WaitForImageAtExport = false;
                Image newImage = new Bitmap(MyImageProcessor.ArrayToImage(image, false, videowidth, wideoheight));
                ImageProcessing.PutTextBelowImage(newImage,
                                                  "SolneDor - " + TimeUtils.LongToDateTime(timestamp).ToString() + " Camera: " + CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(aco.Entity.InstallationID).GetLocalEntityCopy(TreeType.Admin, aco.CameraID).Name)
                             .Save(folderBrowserDialogResultsAsImages.SelectedPath.ToString() + "\\" + timestamp + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            }   
        }

        /// <summary>
        /// Asks for a folder, then for each result requests the frame at its time and waits up to
        /// about five seconds, pumping messages every 500, before moving on.
        /// </summary>
        private void ExportResultsAsImage()
        {
            FormText FormText = new FormText();
            FormText.SetLabelText("Bitte warten");
            System.Threading.Thread.CurrentThread.SetApartmentState(System.Threading.ApartmentState.STA);
            if (folderBrowserDialogResultsAsImages.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            FormText.Show();
            
            for (int i = 0; i < ISearchResults.Count; i++)
            {
                aco.RequestFrames(this.SingleFrameReadyCallback, new ArrayList() { (int)FRAME_TYPE.JPEG, (int)FRAME_TYPE.MPEG4_PFRAME, (int)FRAME_TYPE.MPEG4_IFRAME }, GotoMode.Next, ISearchResults.item(i).timestamp);
                
                DateTime StartDate = DateTime.Now;
                this.WaitForImageAtExport = true;
                while (this.WaitForImageAtExport)
                {
                    Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    DateTime ActDate = DateTime.Now;
                    TimeSpan timeDiff = ActDate.Subtract(StartDate);
                    if (timeDiff.TotalSeconds > 5)
                    {
                        WaitForImageAtExport = false;
                    }
                }
                // The counter shown is the zero-based index of the result just handled.
                FormText.SetLabelText(i.ToString() + " von " + ISearchResults.Count.ToString() + "Bilder exportiert."); 
            }
            FormText.Hide();

        }

        


        /// <summary>
        /// Rebuilds the results list on the UI thread, lists every entry for AnyMotion or when Show
        /// Steps is checked and only the last otherwise, then selects the last node and switches to
        /// the results tab.
        /// </summary>
        private void ShowResultsInTreeView(System.Windows.Forms.TreeView treeview)
        {  
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true.
            try
            {
                if (treeview.InvokeRequired)
                {
                    ShowResultsInTreeViewCallback d = new ShowResultsInTreeViewCallback(ShowResultsInTreeView);
                    treeview.Invoke(d, new object[] { treeview });
                }
                else
                {
                    if (checkBoxShowSteps.Checked | SearchPreferences.Requirement == ISearchApplications.AnyMotion)
                    {
                        treeViewResults.Nodes.Clear();
                        for (int myCount = Math.Min(0, ISearchResults.Count - 1); myCount < ISearchResults.Count; myCount++)
                        {
                            if (!(ISearchResults.item(myCount) == null))
                            {
                                treeViewResults.Nodes.Add(TimeUtils.LongToDateTime(ISearchResults.item(myCount).timestamp).ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss.fff"));
                            }

                        }
                        treeViewResults.Update();
                        if (treeViewResults.Nodes.Count > 0)
                        {
                            // Selecting the node raises treeViewResults_AfterSelect, which loads
                            // that frame.
                            treeViewResults.SelectedNode = treeViewResults.Nodes[treeViewResults.Nodes.Count - 1];
                        }
                    }
                    else
                    {
                        treeViewResults.Nodes.Clear();
                        // Starts at the last index, so 5 results list only index 4.
                        for (int myCount = Math.Max(0, ISearchResults.Count - 1); myCount < ISearchResults.Count; myCount++)
                        {
                            if (!(ISearchResults.item(myCount) == null))
                            {
                                treeViewResults.Nodes.Add(TimeUtils.LongToDateTime(ISearchResults.item(myCount).timestamp).ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss.fff"));
                            }

                        }
                        treeViewResults.Update();
                        if (treeViewResults.Nodes.Count > 0)
                        {
                            treeViewResults.SelectedNode = treeViewResults.Nodes[treeViewResults.Nodes.Count - 1];
                        }
                    }

                    if (!(tabControlISearch.SelectedTab == tabPageResults))
                    {
                        tabControlISearch.SelectedTab = tabPageResults;
                    }
                }
            }
            catch { }
        }

        private delegate void ShowResultsInTreeViewCallback(System.Windows.Forms.TreeView treeview);

        private void showResults()
        {
            ShowResultsInTreeView(treeViewResults);
        }

        private void ToolStripMenuItemCloseISearch_Click(object sender, EventArgs e)
        {
            SSCANCEL = true;
            this.Close();
        }

        private void ToolStripMenuItemManual_Click(object sender, EventArgs e)
        {
            SolneDor.IVS.Utils.UIUtilities.ShowUserManual(showInfoBox);
        }
        /// <summary>
        /// Marshals to the UI thread and shows the message, followed by the description after a
        /// blank line when one is given.
        /// </summary>
        protected void showInfoBox(string msg, string desc)
        {
            if (this.InvokeRequired)
            {
                Globals.Action<string, string> a = new Globals.Action<string, string>(showInfoBox);
                this.Invoke(a, new object[] { msg, desc });
                return;
            }

            string Caption = "";
            string Message = "" + msg;
            if (desc != null && desc != "")
            {
                Message += System.Environment.NewLine + System.Environment.NewLine + desc;
            }
            System.Windows.Forms.MessageBox.Show(Message, Caption);
        }




        #region Another myTime-Classes may be used now

        private void numericUpDownMaxValueJumpSearch_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Once per second, counts ticks while a display request is outstanding. On the third
        /// consecutive one it cancels the request and clears the flag, so timeline moves are
        /// accepted again.
        /// </summary>
        private void timertimeoutImagerequest_Tick(object sender, EventArgs e)
        {
            if (WindInProgress)
            {
                TimeOutRequestCount++;
            }
            else
            {
                TimeOutRequestCount = 0;
            }
            if ((TimeOutRequestCount > 2) & (WindInProgress))
            {
                WindInProgress = false;
                aco.CancelRequest();
            }
            
        }

        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the choice flips; this one sets AnyMotion
        /// whenever the search-all button ends up checked, and the handler below sets SingleEvent
        /// for search-one.
        /// </summary>
        private void radioButtonSearchApplicationSearchOne_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSearchApplicationSearchAll.Checked)
            {
                SearchPreferences.Requirement = ISearchApplications.AnyMotion;
            }
        }

        private void radioButtonSearchApplicationSearchAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSearchApplicationSearchOne.Checked)
            {
                SearchPreferences.Requirement = ISearchApplications.SingleEvent;
            }
        }

        /// <summary>
        /// Validates the times and issues the block request only; no worker threads are started.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            //Eingabetext bei Start-Time-Textfeld Prüfung
            if (!TextBoxTimeIsValid())
            { return; }
            DateTime TextBoxStart = TimeUtils.LongToDateTime(this.SearchStart);
            DateTime TextBoxEnd = TimeUtils.LongToDateTime(this.SearchEnd);
            DateTime RequestedImageDateTime = TimeUtils.LongToDateTime(this.RequestedImageTime);

            RequestFrames();

        }

        private void checkBoxShowEventFoundDialog_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the option straight into the shared configuration; RestartSingleSearch reads
            // it.
            Globals.Configuration.Conf.ISearchEventFoundDialogShowAgain = checkBoxShowEventFoundDialog.Checked;
        }

        private void checkBoxShowMotion_CheckedChanged(object sender, EventArgs e)
        {
            Globals.Configuration.Conf.ISearchShowMotion = checkBoxShowMotion.Checked;
        }

        private void checkBoxSingleSearchLightChanges_CheckedChanged(object sender, EventArgs e)
        {
            Globals.Configuration.Conf.ISearchSingelSearchBadLightMode = checkBoxSingleSearchLightChanges.Checked;
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the timers, menus and image list held by components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires their handlers. The timeout timer starts
        /// enabled at 1000 and timerInit is set to 500; the threshold control allows up to 768 with
        /// 50 as default, dead time up to 120 with 1 as default, and the form opens maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ISearch));
            this.pictureBoxMain = new System.Windows.Forms.PictureBox();
            this.contextMenuStripPictureBoxMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemRegionDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.alleAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alleLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewAOI = new System.Windows.Forms.TreeView();
            this.contextMenuStripTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerLiveTicker = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripTimeLine = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemStartPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEndPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonStartSearch = new System.Windows.Forms.Button();
            this.timerInit = new System.Windows.Forms.Timer(this.components);
            this.numericUpDownThreshold = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDeadTime = new System.Windows.Forms.NumericUpDown();
            this.timerPreview = new System.Windows.Forms.Timer(this.components);
            this.groupBoxFineTuning = new System.Windows.Forms.GroupBox();
            this.numericUpDownMaxValueJumpSearch = new System.Windows.Forms.NumericUpDown();
            this.labelMaxLimitJumpSearch = new System.Windows.Forms.Label();
            this.labelFineFPS = new System.Windows.Forms.Label();
            this.numericUpDownFineSearchFPS = new System.Windows.Forms.NumericUpDown();
            this.labelFineDeadTime = new System.Windows.Forms.Label();
            this.labelFineThreshold = new System.Windows.Forms.Label();
            this.checkBoxShowMotion = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterImages = new System.Windows.Forms.CheckBox();
            this.tabControlISearch = new System.Windows.Forms.TabControl();
            this.tabPageStart = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelISearch = new System.Windows.Forms.Label();
            this.radioButtonSearchApplicationSearchOne = new System.Windows.Forms.RadioButton();
            this.radioButtonSearchApplicationSearchAll = new System.Windows.Forms.RadioButton();
            this.tabPageResults = new System.Windows.Forms.TabPage();
            this.checkBoxShowSteps = new System.Windows.Forms.CheckBox();
            this.buttonExportResultsAsImage = new System.Windows.Forms.Button();
            this.treeViewResults = new System.Windows.Forms.TreeView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.tabPageAOI = new System.Windows.Forms.TabPage();
            this.buttondeleteRegion = new System.Windows.Forms.Button();
            this.labelselectedRegions = new System.Windows.Forms.Label();
            this.tabPageFineTuning = new System.Windows.Forms.TabPage();
            this.groupBoxMethods = new System.Windows.Forms.GroupBox();
            this.checkBoxShowEventFoundDialog = new System.Windows.Forms.CheckBox();
            this.checkBoxSingleSearchLightChanges = new System.Windows.Forms.CheckBox();
            this.checkBoxMJPEGwoDirectX = new System.Windows.Forms.CheckBox();
            this.tabPageDebugMPEG = new System.Windows.Forms.TabPage();
            this.buttonCheckComputer = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonExpertMode = new System.Windows.Forms.Button();
            this.buttonStartWizard = new System.Windows.Forms.Button();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFrom = new System.Windows.Forms.Label();
            this.textBoxEnd = new System.Windows.Forms.TextBox();
            this.textBoxStart = new System.Windows.Forms.TextBox();
            this.saveFileDialogResultsAsImages = new System.Windows.Forms.SaveFileDialog();
            this.directorySearcherDialogResultsAsImages = new System.DirectoryServices.DirectorySearcher();
            this.folderBrowserDialogResultsAsImages = new System.Windows.Forms.FolderBrowserDialog();
            this.paneltimecontrol = new System.Windows.Forms.Panel();
            this.buttonSetEnd = new System.Windows.Forms.Button();
            this.buttonSetStart = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelCamName = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemCloseISearch = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemManual = new System.Windows.Forms.ToolStripMenuItem();
            this.timertimeoutImagerequest = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
            this.contextMenuStripPictureBoxMain.SuspendLayout();
            this.contextMenuStripTreeView.SuspendLayout();
            this.contextMenuStripTimeLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeadTime)).BeginInit();
            this.groupBoxFineTuning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxValueJumpSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFineSearchFPS)).BeginInit();
            this.tabControlISearch.SuspendLayout();
            this.tabPageStart.SuspendLayout();
            this.tabPageResults.SuspendLayout();
            this.tabPageAOI.SuspendLayout();
            this.tabPageFineTuning.SuspendLayout();
            this.groupBoxMethods.SuspendLayout();
            this.tabPageDebugMPEG.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.paneltimecontrol.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxMain
            // 
            this.pictureBoxMain.ContextMenuStrip = this.contextMenuStripPictureBoxMain;
            this.pictureBoxMain.Cursor = System.Windows.Forms.Cursors.Cross;
            resources.ApplyResources(this.pictureBoxMain, "pictureBoxMain");
            this.pictureBoxMain.Name = "pictureBoxMain";
            this.pictureBoxMain.TabStop = false;
            this.pictureBoxMain.MouseLeave += new System.EventHandler(this.pictureBoxMain_MouseLeave);
            this.pictureBoxMain.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pictureBoxMain_PreviewKeyDown);
            this.pictureBoxMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseMove);
            this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseDown);
            this.pictureBoxMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMain_MouseUp);
            // 
            // contextMenuStripPictureBoxMain
            // 
            this.contextMenuStripPictureBoxMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.ToolStripMenuItemRegionDelete,
            this.alleAnzeigenToolStripMenuItem,
            this.alleLöschenToolStripMenuItem});
            this.contextMenuStripPictureBoxMain.Name = "contextMenuStripPictureBoxMain";
            resources.ApplyResources(this.contextMenuStripPictureBoxMain, "contextMenuStripPictureBoxMain");
            this.contextMenuStripPictureBoxMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripPictureBoxMain_ItemClicked);
            this.contextMenuStripPictureBoxMain.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPictureBoxMain_Opening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // ToolStripMenuItemRegionDelete
            // 
            this.ToolStripMenuItemRegionDelete.Name = "ToolStripMenuItemRegionDelete";
            resources.ApplyResources(this.ToolStripMenuItemRegionDelete, "ToolStripMenuItemRegionDelete");
            this.ToolStripMenuItemRegionDelete.Click += new System.EventHandler(this.löschenToolStripMenuItem_Click);
            // 
            // alleAnzeigenToolStripMenuItem
            // 
            this.alleAnzeigenToolStripMenuItem.Name = "alleAnzeigenToolStripMenuItem";
            resources.ApplyResources(this.alleAnzeigenToolStripMenuItem, "alleAnzeigenToolStripMenuItem");
            this.alleAnzeigenToolStripMenuItem.Click += new System.EventHandler(this.alleAnzeigenToolStripMenuItem_Click);
            // 
            // alleLöschenToolStripMenuItem
            // 
            this.alleLöschenToolStripMenuItem.Name = "alleLöschenToolStripMenuItem";
            resources.ApplyResources(this.alleLöschenToolStripMenuItem, "alleLöschenToolStripMenuItem");
            this.alleLöschenToolStripMenuItem.Click += new System.EventHandler(this.alleLöschenToolStripMenuItem_Click);
            // 
            // treeViewAOI
            // 
            this.treeViewAOI.ContextMenuStrip = this.contextMenuStripTreeView;
            resources.ApplyResources(this.treeViewAOI, "treeViewAOI");
            this.treeViewAOI.Name = "treeViewAOI";
            this.treeViewAOI.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAOI_AfterSelect);
            this.treeViewAOI.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewAOI_KeyDown);
            this.treeViewAOI.Click += new System.EventHandler(this.treeViewAOI_Click);
            // 
            // contextMenuStripTreeView
            // 
            this.contextMenuStripTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
            this.contextMenuStripTreeView.Name = "contextMenuStripTreeView";
            resources.ApplyResources(this.contextMenuStripTreeView, "contextMenuStripTreeView");
            this.contextMenuStripTreeView.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripTreeView_ItemClicked);
            this.contextMenuStripTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTreeView_Opening);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // timerLiveTicker
            // 
            this.timerLiveTicker.Interval = 1;
            this.timerLiveTicker.Tick += new System.EventHandler(this.timerLiveTicker_Tick);
            // 
            // contextMenuStripTimeLine
            // 
            this.contextMenuStripTimeLine.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemStartPoint,
            this.toolStripMenuItemEndPoint});
            this.contextMenuStripTimeLine.Name = "contextMenuStripTimeLine";
            resources.ApplyResources(this.contextMenuStripTimeLine, "contextMenuStripTimeLine");
            this.contextMenuStripTimeLine.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTimeLine_Opening);
            // 
            // toolStripMenuItemStartPoint
            // 
            this.toolStripMenuItemStartPoint.Name = "toolStripMenuItemStartPoint";
            resources.ApplyResources(this.toolStripMenuItemStartPoint, "toolStripMenuItemStartPoint");
            // 
            // toolStripMenuItemEndPoint
            // 
            this.toolStripMenuItemEndPoint.Name = "toolStripMenuItemEndPoint";
            resources.ApplyResources(this.toolStripMenuItemEndPoint, "toolStripMenuItemEndPoint");
            // 
            // buttonStartSearch
            // 
            resources.ApplyResources(this.buttonStartSearch, "buttonStartSearch");
            this.buttonStartSearch.Name = "buttonStartSearch";
            this.buttonStartSearch.UseVisualStyleBackColor = true;
            this.buttonStartSearch.Click += new System.EventHandler(this.buttonStartSearch_Click);
            // 
            // timerInit
            // 
            this.timerInit.Interval = 500;
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // numericUpDownThreshold
            // 
            resources.ApplyResources(this.numericUpDownThreshold, "numericUpDownThreshold");
            this.numericUpDownThreshold.Maximum = new decimal(new int[] {
            768,
            0,
            0,
            0});
            this.numericUpDownThreshold.Name = "numericUpDownThreshold";
            this.numericUpDownThreshold.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numericUpDownThreshold.ValueChanged += new System.EventHandler(this.numericUpDownThreshold_ValueChanged);
            // 
            // numericUpDownDeadTime
            // 
            resources.ApplyResources(this.numericUpDownDeadTime, "numericUpDownDeadTime");
            this.numericUpDownDeadTime.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.numericUpDownDeadTime.Name = "numericUpDownDeadTime";
            this.numericUpDownDeadTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDeadTime.ValueChanged += new System.EventHandler(this.numericUpDownDeadTime_ValueChanged);
            // 
            // timerPreview
            // 
            this.timerPreview.Interval = 1000;
            this.timerPreview.Tick += new System.EventHandler(this.timerPreview_Tick);
            // 
            // groupBoxFineTuning
            // 
            this.groupBoxFineTuning.Controls.Add(this.numericUpDownMaxValueJumpSearch);
            this.groupBoxFineTuning.Controls.Add(this.labelMaxLimitJumpSearch);
            this.groupBoxFineTuning.Controls.Add(this.labelFineFPS);
            this.groupBoxFineTuning.Controls.Add(this.numericUpDownFineSearchFPS);
            this.groupBoxFineTuning.Controls.Add(this.labelFineDeadTime);
            this.groupBoxFineTuning.Controls.Add(this.numericUpDownDeadTime);
            this.groupBoxFineTuning.Controls.Add(this.numericUpDownThreshold);
            this.groupBoxFineTuning.Controls.Add(this.labelFineThreshold);
            resources.ApplyResources(this.groupBoxFineTuning, "groupBoxFineTuning");
            this.groupBoxFineTuning.Name = "groupBoxFineTuning";
            this.groupBoxFineTuning.TabStop = false;
            // 
            // numericUpDownMaxValueJumpSearch
            // 
            resources.ApplyResources(this.numericUpDownMaxValueJumpSearch, "numericUpDownMaxValueJumpSearch");
            this.numericUpDownMaxValueJumpSearch.Maximum = new decimal(new int[] {
            -727379969,
            232,
            0,
            0});
            this.numericUpDownMaxValueJumpSearch.Name = "numericUpDownMaxValueJumpSearch";
            this.numericUpDownMaxValueJumpSearch.Value = new decimal(new int[] {
            5000000,
            0,
            0,
            0});
            this.numericUpDownMaxValueJumpSearch.ValueChanged += new System.EventHandler(this.numericUpDownMaxValueJumpSearch_ValueChanged);
            // 
            // labelMaxLimitJumpSearch
            // 
            resources.ApplyResources(this.labelMaxLimitJumpSearch, "labelMaxLimitJumpSearch");
            this.labelMaxLimitJumpSearch.Name = "labelMaxLimitJumpSearch";
            // 
            // labelFineFPS
            // 
            resources.ApplyResources(this.labelFineFPS, "labelFineFPS");
            this.labelFineFPS.Name = "labelFineFPS";
            // 
            // numericUpDownFineSearchFPS
            // 
            this.numericUpDownFineSearchFPS.DecimalPlaces = 1;
            this.numericUpDownFineSearchFPS.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numericUpDownFineSearchFPS, "numericUpDownFineSearchFPS");
            this.numericUpDownFineSearchFPS.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownFineSearchFPS.Name = "numericUpDownFineSearchFPS";
            this.numericUpDownFineSearchFPS.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownFineSearchFPS.ValueChanged += new System.EventHandler(this.numericUpDownFineSearchFPS_ValueChanged);
            // 
            // labelFineDeadTime
            // 
            resources.ApplyResources(this.labelFineDeadTime, "labelFineDeadTime");
            this.labelFineDeadTime.Name = "labelFineDeadTime";
            // 
            // labelFineThreshold
            // 
            resources.ApplyResources(this.labelFineThreshold, "labelFineThreshold");
            this.labelFineThreshold.Name = "labelFineThreshold";
            // 
            // checkBoxShowMotion
            // 
            resources.ApplyResources(this.checkBoxShowMotion, "checkBoxShowMotion");
            this.checkBoxShowMotion.Name = "checkBoxShowMotion";
            this.checkBoxShowMotion.UseVisualStyleBackColor = true;
            this.checkBoxShowMotion.CheckedChanged += new System.EventHandler(this.checkBoxShowMotion_CheckedChanged);
            // 
            // checkBoxFilterImages
            // 
            resources.ApplyResources(this.checkBoxFilterImages, "checkBoxFilterImages");
            this.checkBoxFilterImages.Name = "checkBoxFilterImages";
            this.checkBoxFilterImages.UseVisualStyleBackColor = true;
            // 
            // tabControlISearch
            // 
            this.tabControlISearch.Controls.Add(this.tabPageStart);
            this.tabControlISearch.Controls.Add(this.tabPageResults);
            this.tabControlISearch.Controls.Add(this.tabPageAOI);
            this.tabControlISearch.Controls.Add(this.tabPageFineTuning);
            this.tabControlISearch.Controls.Add(this.tabPageDebugMPEG);
            resources.ApplyResources(this.tabControlISearch, "tabControlISearch");
            this.tabControlISearch.Name = "tabControlISearch";
            this.tabControlISearch.SelectedIndex = 0;
            this.tabControlISearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControlISearch_KeyDown);
            // 
            // tabPageStart
            // 
            this.tabPageStart.Controls.Add(this.label3);
            this.tabPageStart.Controls.Add(this.label2);
            this.tabPageStart.Controls.Add(this.label1);
            this.tabPageStart.Controls.Add(this.labelISearch);
            this.tabPageStart.Controls.Add(this.radioButtonSearchApplicationSearchOne);
            this.tabPageStart.Controls.Add(this.radioButtonSearchApplicationSearchAll);
            resources.ApplyResources(this.tabPageStart, "tabPageStart");
            this.tabPageStart.Name = "tabPageStart";
            this.tabPageStart.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelISearch
            // 
            resources.ApplyResources(this.labelISearch, "labelISearch");
            this.labelISearch.Name = "labelISearch";
            // 
            // radioButtonSearchApplicationSearchOne
            // 
            this.radioButtonSearchApplicationSearchOne.Checked = true;
            resources.ApplyResources(this.radioButtonSearchApplicationSearchOne, "radioButtonSearchApplicationSearchOne");
            this.radioButtonSearchApplicationSearchOne.Name = "radioButtonSearchApplicationSearchOne";
            this.radioButtonSearchApplicationSearchOne.TabStop = true;
            this.radioButtonSearchApplicationSearchOne.UseVisualStyleBackColor = true;
            this.radioButtonSearchApplicationSearchOne.CheckedChanged += new System.EventHandler(this.radioButtonSearchApplicationSearchOne_CheckedChanged);
            // 
            // radioButtonSearchApplicationSearchAll
            // 
            resources.ApplyResources(this.radioButtonSearchApplicationSearchAll, "radioButtonSearchApplicationSearchAll");
            this.radioButtonSearchApplicationSearchAll.Name = "radioButtonSearchApplicationSearchAll";
            this.radioButtonSearchApplicationSearchAll.UseVisualStyleBackColor = true;
            this.radioButtonSearchApplicationSearchAll.CheckedChanged += new System.EventHandler(this.radioButtonSearchApplicationSearchAll_CheckedChanged);
            // 
            // tabPageResults
            // 
            this.tabPageResults.Controls.Add(this.checkBoxShowSteps);
            this.tabPageResults.Controls.Add(this.buttonExportResultsAsImage);
            this.tabPageResults.Controls.Add(this.treeViewResults);
            this.tabPageResults.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.tabPageResults, "tabPageResults");
            this.tabPageResults.Name = "tabPageResults";
            this.tabPageResults.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowSteps
            // 
            resources.ApplyResources(this.checkBoxShowSteps, "checkBoxShowSteps");
            this.checkBoxShowSteps.Name = "checkBoxShowSteps";
            this.checkBoxShowSteps.UseVisualStyleBackColor = true;
            this.checkBoxShowSteps.CheckedChanged += new System.EventHandler(this.checkBoxShowSteps_CheckedChanged);
            // 
            // buttonExportResultsAsImage
            // 
            resources.ApplyResources(this.buttonExportResultsAsImage, "buttonExportResultsAsImage");
            this.buttonExportResultsAsImage.Name = "buttonExportResultsAsImage";
            this.buttonExportResultsAsImage.UseVisualStyleBackColor = true;
            this.buttonExportResultsAsImage.Click += new System.EventHandler(this.buttonExportResultsAsImage_Click);
            // 
            // treeViewResults
            // 
            resources.ApplyResources(this.treeViewResults, "treeViewResults");
            this.treeViewResults.Name = "treeViewResults";
            this.treeViewResults.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewResults_MouseUp);
            this.treeViewResults.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewResults_AfterSelect);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // tabPageAOI
            // 
            this.tabPageAOI.Controls.Add(this.buttondeleteRegion);
            this.tabPageAOI.Controls.Add(this.labelselectedRegions);
            this.tabPageAOI.Controls.Add(this.treeViewAOI);
            resources.ApplyResources(this.tabPageAOI, "tabPageAOI");
            this.tabPageAOI.Name = "tabPageAOI";
            this.tabPageAOI.UseVisualStyleBackColor = true;
            this.tabPageAOI.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // buttondeleteRegion
            // 
            resources.ApplyResources(this.buttondeleteRegion, "buttondeleteRegion");
            this.buttondeleteRegion.Name = "buttondeleteRegion";
            this.buttondeleteRegion.UseVisualStyleBackColor = true;
            this.buttondeleteRegion.Click += new System.EventHandler(this.buttondeleteRegion_Click);
            // 
            // labelselectedRegions
            // 
            resources.ApplyResources(this.labelselectedRegions, "labelselectedRegions");
            this.labelselectedRegions.Name = "labelselectedRegions";
            // 
            // tabPageFineTuning
            // 
            this.tabPageFineTuning.Controls.Add(this.groupBoxMethods);
            this.tabPageFineTuning.Controls.Add(this.groupBoxFineTuning);
            resources.ApplyResources(this.tabPageFineTuning, "tabPageFineTuning");
            this.tabPageFineTuning.Name = "tabPageFineTuning";
            this.tabPageFineTuning.UseVisualStyleBackColor = true;
            this.tabPageFineTuning.Click += new System.EventHandler(this.tabPageFineTuning_Click);
            // 
            // groupBoxMethods
            // 
            this.groupBoxMethods.Controls.Add(this.checkBoxShowEventFoundDialog);
            this.groupBoxMethods.Controls.Add(this.checkBoxSingleSearchLightChanges);
            this.groupBoxMethods.Controls.Add(this.checkBoxShowMotion);
            this.groupBoxMethods.Controls.Add(this.checkBoxMJPEGwoDirectX);
            resources.ApplyResources(this.groupBoxMethods, "groupBoxMethods");
            this.groupBoxMethods.Name = "groupBoxMethods";
            this.groupBoxMethods.TabStop = false;
            // 
            // checkBoxShowEventFoundDialog
            // 
            resources.ApplyResources(this.checkBoxShowEventFoundDialog, "checkBoxShowEventFoundDialog");
            this.checkBoxShowEventFoundDialog.Name = "checkBoxShowEventFoundDialog";
            this.checkBoxShowEventFoundDialog.UseVisualStyleBackColor = true;
            this.checkBoxShowEventFoundDialog.CheckedChanged += new System.EventHandler(this.checkBoxShowEventFoundDialog_CheckedChanged);
            // 
            // checkBoxSingleSearchLightChanges
            // 
            resources.ApplyResources(this.checkBoxSingleSearchLightChanges, "checkBoxSingleSearchLightChanges");
            this.checkBoxSingleSearchLightChanges.Name = "checkBoxSingleSearchLightChanges";
            this.checkBoxSingleSearchLightChanges.UseVisualStyleBackColor = true;
            this.checkBoxSingleSearchLightChanges.CheckedChanged += new System.EventHandler(this.checkBoxSingleSearchLightChanges_CheckedChanged);
            // 
            // checkBoxMJPEGwoDirectX
            // 
            resources.ApplyResources(this.checkBoxMJPEGwoDirectX, "checkBoxMJPEGwoDirectX");
            this.checkBoxMJPEGwoDirectX.Checked = true;
            this.checkBoxMJPEGwoDirectX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMJPEGwoDirectX.Name = "checkBoxMJPEGwoDirectX";
            this.checkBoxMJPEGwoDirectX.UseVisualStyleBackColor = true;
            this.checkBoxMJPEGwoDirectX.CheckedChanged += new System.EventHandler(this.checkBoxMJPEGwoDirectX_CheckedChanged);
            // 
            // tabPageDebugMPEG
            // 
            this.tabPageDebugMPEG.Controls.Add(this.buttonCheckComputer);
            this.tabPageDebugMPEG.Controls.Add(this.buttonTest);
            this.tabPageDebugMPEG.Controls.Add(this.checkBoxFilterImages);
            resources.ApplyResources(this.tabPageDebugMPEG, "tabPageDebugMPEG");
            this.tabPageDebugMPEG.Name = "tabPageDebugMPEG";
            this.tabPageDebugMPEG.UseVisualStyleBackColor = true;
            // 
            // buttonCheckComputer
            // 
            resources.ApplyResources(this.buttonCheckComputer, "buttonCheckComputer");
            this.buttonCheckComputer.Name = "buttonCheckComputer";
            this.buttonCheckComputer.UseVisualStyleBackColor = true;
            this.buttonCheckComputer.Click += new System.EventHandler(this.buttonCheckComputer_Click);
            // 
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.pictureBoxMain);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.panel1.Name = "panel1";
            this.panel1.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.buttonExpertMode);
            this.panel2.Controls.Add(this.buttonStartWizard);
            this.panel2.Controls.Add(this.tabControlISearch);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // buttonExpertMode
            // 
            resources.ApplyResources(this.buttonExpertMode, "buttonExpertMode");
            this.buttonExpertMode.Name = "buttonExpertMode";
            this.buttonExpertMode.UseVisualStyleBackColor = true;
            this.buttonExpertMode.Click += new System.EventHandler(this.buttonExpertMode_Click);
            // 
            // buttonStartWizard
            // 
            resources.ApplyResources(this.buttonStartWizard, "buttonStartWizard");
            this.buttonStartWizard.Name = "buttonStartWizard";
            this.buttonStartWizard.UseVisualStyleBackColor = true;
            this.buttonStartWizard.Click += new System.EventHandler(this.buttonStartWizard_Click);
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.BackColor = System.Drawing.Color.Transparent;
            this.labelTo.Name = "labelTo";
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.BackColor = System.Drawing.Color.Transparent;
            this.labelFrom.Name = "labelFrom";
            // 
            // textBoxEnd
            // 
            resources.ApplyResources(this.textBoxEnd, "textBoxEnd");
            this.textBoxEnd.Name = "textBoxEnd";
            // 
            // textBoxStart
            // 
            resources.ApplyResources(this.textBoxStart, "textBoxStart");
            this.textBoxStart.Name = "textBoxStart";
            // 
            // directorySearcherDialogResultsAsImages
            // 
            this.directorySearcherDialogResultsAsImages.ClientTimeout = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcherDialogResultsAsImages.ServerPageTimeLimit = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcherDialogResultsAsImages.ServerTimeLimit = System.TimeSpan.Parse("-00:00:01");
            // 
            // paneltimecontrol
            // 
            resources.ApplyResources(this.paneltimecontrol, "paneltimecontrol");
            this.paneltimecontrol.BackColor = System.Drawing.SystemColors.ControlLight;
            this.paneltimecontrol.Controls.Add(this.textBoxEnd);
            this.paneltimecontrol.Controls.Add(this.textBoxStart);
            this.paneltimecontrol.Controls.Add(this.labelTo);
            this.paneltimecontrol.Controls.Add(this.buttonSetEnd);
            this.paneltimecontrol.Controls.Add(this.labelFrom);
            this.paneltimecontrol.Controls.Add(this.buttonSetStart);
            this.paneltimecontrol.Controls.Add(this.buttonStartSearch);
            this.paneltimecontrol.Name = "paneltimecontrol";
            this.paneltimecontrol.Resize += new System.EventHandler(this.paneltimecontrol_Resize);
            // 
            // buttonSetEnd
            // 
            this.buttonSetEnd.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonSetEnd, "buttonSetEnd");
            this.buttonSetEnd.FlatAppearance.BorderSize = 0;
            this.buttonSetEnd.Name = "buttonSetEnd";
            this.buttonSetEnd.UseVisualStyleBackColor = false;
            this.buttonSetEnd.Click += new System.EventHandler(this.buttonSetEnd_Click);
            // 
            // buttonSetStart
            // 
            this.buttonSetStart.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonSetStart, "buttonSetStart");
            this.buttonSetStart.FlatAppearance.BorderSize = 0;
            this.buttonSetStart.Name = "buttonSetStart";
            this.buttonSetStart.UseVisualStyleBackColor = false;
            this.buttonSetStart.Click += new System.EventHandler(this.buttonSetStart_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "LastFrame16.gif");
            // 
            // labelCamName
            // 
            resources.ApplyResources(this.labelCamName, "labelCamName");
            this.labelCamName.Name = "labelCamName";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemFile,
            this.ToolStripMenuItemInfo});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // ToolStripMenuItemFile
            // 
            this.ToolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemCloseISearch});
            this.ToolStripMenuItemFile.Name = "ToolStripMenuItemFile";
            resources.ApplyResources(this.ToolStripMenuItemFile, "ToolStripMenuItemFile");
            // 
            // ToolStripMenuItemCloseISearch
            // 
            this.ToolStripMenuItemCloseISearch.Name = "ToolStripMenuItemCloseISearch";
            resources.ApplyResources(this.ToolStripMenuItemCloseISearch, "ToolStripMenuItemCloseISearch");
            this.ToolStripMenuItemCloseISearch.Click += new System.EventHandler(this.ToolStripMenuItemCloseISearch_Click);
            // 
            // ToolStripMenuItemInfo
            // 
            this.ToolStripMenuItemInfo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemManual});
            this.ToolStripMenuItemInfo.Name = "ToolStripMenuItemInfo";
            resources.ApplyResources(this.ToolStripMenuItemInfo, "ToolStripMenuItemInfo");
            // 
            // ToolStripMenuItemManual
            // 
            this.ToolStripMenuItemManual.Name = "ToolStripMenuItemManual";
            resources.ApplyResources(this.ToolStripMenuItemManual, "ToolStripMenuItemManual");
            this.ToolStripMenuItemManual.Click += new System.EventHandler(this.ToolStripMenuItemManual_Click);
            // 
            // timertimeoutImagerequest
            // 
            this.timertimeoutImagerequest.Enabled = true;
            this.timertimeoutImagerequest.Interval = 1000;
            this.timertimeoutImagerequest.Tick += new System.EventHandler(this.timertimeoutImagerequest_Tick);
            // 
            // ISearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.paneltimecontrol);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelCamName);
            this.Controls.Add(this.panel2);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ISearch";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ISearch_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ISearch_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ISearch_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.contextMenuStripPictureBoxMain.ResumeLayout(false);
            this.contextMenuStripTreeView.ResumeLayout(false);
            this.contextMenuStripTimeLine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeadTime)).EndInit();
            this.groupBoxFineTuning.ResumeLayout(false);
            this.groupBoxFineTuning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxValueJumpSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFineSearchFPS)).EndInit();
            this.tabControlISearch.ResumeLayout(false);
            this.tabPageStart.ResumeLayout(false);
            this.tabPageStart.PerformLayout();
            this.tabPageResults.ResumeLayout(false);
            this.tabPageResults.PerformLayout();
            this.tabPageAOI.ResumeLayout(false);
            this.tabPageAOI.PerformLayout();
            this.tabPageFineTuning.ResumeLayout(false);
            this.groupBoxMethods.ResumeLayout(false);
            this.groupBoxMethods.PerformLayout();
            this.tabPageDebugMPEG.ResumeLayout(false);
            this.tabPageDebugMPEG.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.paneltimecontrol.ResumeLayout(false);
            this.paneltimecontrol.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shows the current frame with regions painted on it; its mouse events drive region
        /// drawing.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxMain;
        private System.Windows.Forms.TreeView treeViewAOI;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPictureBoxMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTreeView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.Timer timerLiveTicker;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTimeLine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStartPoint;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEndPoint;
        private System.Windows.Forms.Button buttonStartSearch;
        /// <summary>
        /// One-shot startup timer that ISearch_Load enables.
        /// </summary>
        private System.Windows.Forms.Timer timerInit;
        /// <summary>
        /// Pixel-change threshold passed to the motion test and mirrored into PixelThreshold.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownThreshold;
        private System.Windows.Forms.NumericUpDown numericUpDownDeadTime;
        /// <summary>
        /// Once-per-second preview of the newest result while a search runs.
        /// </summary>
        private System.Windows.Forms.Timer timerPreview;
        private System.Windows.Forms.GroupBox groupBoxFineTuning;
        private System.Windows.Forms.TabControl tabControlISearch;
        private System.Windows.Forms.TabPage tabPageResults;
        private System.Windows.Forms.TabPage tabPageAOI;
        private System.Windows.Forms.TabPage tabPageFineTuning;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TabPage tabPageDebugMPEG;
        private System.Windows.Forms.TreeView treeViewResults;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonStartWizard;
        private System.Windows.Forms.CheckBox checkBoxFilterImages;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.Button buttonCheckComputer;
        private System.Windows.Forms.TextBox textBoxEnd;
        private System.Windows.Forms.TextBox textBoxStart;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelFineDeadTime;
        private System.Windows.Forms.Label labelFineThreshold;
        private System.Windows.Forms.Button buttonExpertMode;
        private System.Windows.Forms.SaveFileDialog saveFileDialogResultsAsImages;
        private System.DirectoryServices.DirectorySearcher directorySearcherDialogResultsAsImages;
        private System.Windows.Forms.Button buttonExportResultsAsImage;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogResultsAsImages;
        private System.Windows.Forms.GroupBox groupBoxMethods;
        private System.Windows.Forms.CheckBox checkBoxMJPEGwoDirectX;
        private System.Windows.Forms.Panel paneltimecontrol;
        private System.Windows.Forms.Button buttonSetStart;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonSetEnd;
        private System.Windows.Forms.Label labelFineFPS;
        /// <summary>
        /// Frames-per-second setting that StartSearch turns into DeltaT.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownFineSearchFPS;
        private System.Windows.Forms.CheckBox checkBoxShowMotion;
        /// <summary>
        /// Difference limit above which compareScene treats a probe as unlike both references.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownMaxValueJumpSearch;
        private System.Windows.Forms.Label labelMaxLimitJumpSearch;
        private System.Windows.Forms.Label labelCamName;
        private System.Windows.Forms.Button buttondeleteRegion;
        private System.Windows.Forms.Label labelselectedRegions;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemRegionDelete;
        private System.Windows.Forms.ToolStripMenuItem alleAnzeigenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alleLöschenToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxShowSteps;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemCloseISearch;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemInfo;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemManual;
        /// <summary>
        /// Watchdog that cancels stuck display requests.
        /// </summary>
        private System.Windows.Forms.Timer timertimeoutImagerequest;
        private System.Windows.Forms.TabPage tabPageStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelISearch;
        private System.Windows.Forms.RadioButton radioButtonSearchApplicationSearchOne;
        private System.Windows.Forms.RadioButton radioButtonSearchApplicationSearchAll;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxSingleSearchLightChanges;
        private System.Windows.Forms.CheckBox checkBoxShowEventFoundDialog;

        #endregion
    }
}
