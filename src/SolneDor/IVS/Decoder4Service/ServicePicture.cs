/*
 * Base class for the picture targets that receive decoded frames. The Init overloads chain
 * together: the four-argument form stores the RTSP flag, the three-argument form stores the parent
 * entity type, and the two-argument form stores the stream type, the video source and its device
 * definition. Most virtual members return neutral values or do nothing, for subclasses to
 * override. Errors go out through OnError, whose handlers are added and removed under a lock on
 * the instance and called by FireErrorEvent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using SolneDor.IVS.Renderer;
using SolneDor.IVS.PRImageProcessing;
using log4net;
using System.IO;
using System.Reflection;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.Decoder4Service
{
	public class ServicePicture
	{
    protected StreamType streamType;
    protected EntityType parentEntityType;
    /// <summary>
    /// Set by OfflineViewerInit.
    /// </summary>
    public bool ThisIsTheOfflineViewer = false;
    private bool _streamToRTSP;
		public SolneDor.IVS.RTSPServer.RTSPListener							RTSPServer;
    protected bool mpegStreaming = false;

		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		public bool									itsme;
    public bool CancelMultipleFramesRequest;
    public PrMatrixRGB							myImaging;
		public ImageCollection						MyImages;
		public ImageCollection.AddImageArrayCallback  MyAddImageArrayCallback;

    protected bool jpegStreaming = true;
    private RenderModeType renderMode;

    public VideoSourceEntity   TheVideoSource;

    protected DEVICE_DEFINITION deviceDefinition;

    public ServicePicture()
		{
		}

    public virtual float ImageWidth { get { return -1; } }
    public virtual float ImageHeight { get { return -1; } }

    public virtual string StreamFormat { get { return ""; } }

    public virtual bool CanDeliverSingleImages { get { return true; } }

    public virtual RenderModeType RenderMode
    {
        get { return renderMode; }
        set { renderMode = value; }
    }

    public virtual String privacySpecialFeature
    {
      get { return "none"; }
      set { }
    }

    public virtual bool ShowTrackingData
    {
        get { return false; }
        set { }
    }

    public virtual bool ShowRules
    {
        get { return false; }
        set { }
    }

    public virtual bool ShowSymbolic
    {
        get { return false; }
        set { }
    }

    public virtual bool ShowClassification
    {
        get { return false; }
        set { }
    }

    /// <summary>
    /// The stream type is stored before the try block, so it survives any failure. A failed cast to
    /// VideoSourceEntity leaves TheVideoSource and deviceDefinition unchanged, and a failure after
    /// the cast leaves only deviceDefinition unchanged. Every exception is only logged.
    /// </summary>
    public virtual void Init(IEntity entity, StreamType streamType)
    {
        this.streamType = streamType;
        try
        {
            this.TheVideoSource = (VideoSourceEntity)entity;
            EntityType typeCtrl = EntityTypeHelper.GetVideoServerType(entity as VideoSourceEntity);
            this.deviceDefinition = DEFINITIONS.GetDeviceDefinition(typeCtrl);
        }
        catch (Exception e)
        {
            log.Error("Error in ServicePicture.Init: " + e.Message + e.StackTrace);
        }
    }
    public virtual void Init(IEntity entity, StreamType streamType, EntityType parentEntityType)
    {
        // Each overload stores its extra field first and then delegates, so calling the
        // four-argument form sets all fields.
        this.parentEntityType = parentEntityType;
        Init(entity, streamType);
    }

    public virtual void Init(IEntity entity, StreamType streamType, EntityType parentEntityType, Boolean StreamToRTSP)
    {
        _streamToRTSP = StreamToRTSP;
        Init(entity, streamType, parentEntityType);
    }

    /// <summary>
    /// Switches to archive mode without an entity, so TheVideoSource and deviceDefinition stay
    /// unset.
    /// </summary>
    public virtual void OfflineViewerInit()
    {
        this.ThisIsTheOfflineViewer = true;
        this.streamType = StreamType.Archive;
    }
	
    public virtual void Stop()
		{
		}
        
    public virtual void SoftStop()
    {
    }

		public virtual void ClearBuffers()
		{
		}

		//Calbacks from SolneDor Camera.

    public virtual void SetImageData(NewImageEventArgs newImageEventArgs)
    {

		}

    /// <summary>
    /// The base class ignores continueFrame and forwards to the one-argument overload.
    /// </summary>
    public virtual void SetImageData(NewImageEventArgs newImageEventArgs, bool continueFrame)
    {
      this.SetImageData(newImageEventArgs);
    }

    public virtual void SetLastImageData()
    {

		}

		//Collection external callback
		public virtual void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack)
		{
			// Only stores the callback.
			this.MyAddImageArrayCallback  = MyCallBack;
		}

    public virtual Image GetImage()
    {
      return null;
    }

    public virtual void Save(Stream stream)
    {
    }

    #region Events

    //07.01.2008: Den OnError-Handler so umdefinieren, dass der Handler NICHT bei
    //            der Initialisierung der Klasse erstellt wird. Ansonsten wird der
    //            Handler unnötigerweise in jeder abgeleiteten Klasse erstellt, die
    //            dann aber gar nicht benutzt wird.
    public delegate void OnErrorHandler(object sender, SolneDor.IVS.Renderer.ErrorEventArgs args);
    /// <summary>
    /// Add and remove combine into errorHandlers under the instance lock.
    /// </summary>
    public virtual event OnErrorHandler OnError
    {
      add
      {
        lock (this) errorHandlers += value;
      }
      remove
      {
        lock (this) errorHandlers -= value;
      }
    }
    private OnErrorHandler	errorHandlers;
    /// <summary>
    /// Does nothing when no handler is attached; otherwise it wraps the code in an Error and passes
    /// this object as sender.
    /// </summary>
    public void FireErrorEvent(SolneDor.IVS.ErrorCode MyErrorCode)
    {
      if (errorHandlers != null)
      {
        errorHandlers(this, new SolneDor.IVS.Renderer.ErrorEventArgs(new SolneDor.IVS.Error(MyErrorCode)));
      }
    }
    #endregion
	}
}
