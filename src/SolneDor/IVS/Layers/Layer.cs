#region Copyright
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using log4net;
using log4net.Config;

#endregion

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// Default layer. Layer is used to visualize entities
    /// You should extend this class when creating a new layer.
    /// </summary>
    [ToolboxItem(false)]
    public class Layer : ILayer
    {
        #region Logging
        /// <summary>
        /// The logger is bound to Layer itself, so derived layers log under this logger too.
        /// getName tells their messages apart.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constants
        /// <summary>
        /// This is used as the control's Name.
        /// </summary>
        private const string _class = "Layer";
        #endregion

        #region Delegates
        /// <summary>
        /// Its signature matches Init so that Init can be invoked asynchronously through
        /// BeginInvoke.
        /// </summary>
        private delegate Error InitDelegate(IEntity entity);
        #endregion
        
        #region Members
        /// <summary>
        /// Needed for Designer
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Entity the layer is associated to
        /// </summary>
        protected IEntity _entity;

        /// <summary>
        /// Flag if the associated entity data is valid
        /// </summary>
        private bool _containerValid;

        /// <summary>
        /// Flag for async delegate invocation (not currently used)
        /// </summary>
        protected bool _performAsync;
        #endregion

        #region Accessors
        
        #region Delegates
        /// <summary>
        /// For accessing the layerbase update delegate
        /// </summary>
        private SolneDor.IVS.Utils.EntityDelegate _update;

        /// <summary>
        /// For accessing the layerbase input delegate
        /// </summary>
        private InputDelegate _input;

        /// <summary>
        /// For accessing the layerbase error delegate
        /// </summary>
        private Globals.ShowErrorDelegate _err;

        /// <summary>
        /// For accessing the layerbase info delegate
        /// </summary>
        private Globals.ShowInfoDelegate _inf;

        /// <summary>
        /// For accessing the layerbase question delegate
        /// </summary>
        private Globals.ShowQuestionDelegate _quest;

        /// <summary>
        /// For accessing the layerbase dialog delegate
        /// </summary>
        private Globals.ShowDialogDelegate _dialog;

        /// <summary>
        /// For accessing the layerbase close delegate
        /// </summary>
        private SolneDor.IVS.Utils.EntityDelegate _closeLayer;

        /// <summary>
        /// Delegate for creating a drag and drop cursor
        /// </summary>
        private global::SolneDor.IVS.Globals.Action<IEntity, Image> _createDDCursor;

        /// <summary>
        /// Delegate for disposing a drag and drop cursor.
        /// </summary>
        private MethodInvoker _disposeDDCursor;

        /// <summary>
        /// Handler for Drag & Drop events
        /// </summary>
        private GiveFeedbackEventHandler _giveFeedback;

        /// <summary>
        /// Additional Infos to add to the print
        /// 
        /// Returns the keys followed by the values
        /// </summary>
        public global::SolneDor.IVS.Globals.Func<IEnumerable<string>[]> GetAdditionalInfosForPrinting;
       

        #endregion

        #endregion

        #region Initialization
        /// <summary>
        /// These stay set after EndInit, and a second BeginInit replaces them.
        /// </summary>
        private Action<Error> _onInit;
        private InitDelegate _init;
        /// <summary>
        /// Default constructor
        /// </summary>
        public Layer()
        {
            //All controls initialized
            this.InitializeComponent();

            //Some initialization work:
            this.MyInitializeComponent();

            // Reading Handle forces the window handle to be created in the constructor, so that
            // later Invoke and InvokeRequired calls against this control have a handle to work
            // with.
            _log.Debug(this.Handle);
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Standard dispose function
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            string methodName = "[" + getName() + ".Dispose]";
            if (this._entity != null)
            {
                _log.Debug(methodName + " Entity = " + _entity.ID + " / " + _entity.Name);
            }
            else
            {
                _log.Warn(methodName + " Entity = null");
            }

            // Designer components are released only on an explicit Dispose, not from the finaliser
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Automatically generated by the designer
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = _class;
            if (!Globals.Configuration.Conf.IsEmbedded)
            {
                this.AllowDrop = true;
                this.Size = new System.Drawing.Size(520, 400);
                this.DragEnter += new System.Windows.Forms.DragEventHandler(this.onDragEnter);
                this.DragDrop += new System.Windows.Forms.DragEventHandler(this.onDragDrop);
                this.DragOver += new System.Windows.Forms.DragEventHandler(this.onDragOver);
            }
        }

        /// <summary>
        /// Overridable layerinit function
        /// </summary>
        protected virtual void MyInitializeComponent()
        {
            _performAsync = false;

            if (ColorBackground != Color.Empty)
            {
                this.BackColor = ColorBackground;
            }
        }

        /// <summary>
        /// Sample implementation: 
        /// Override this function, modify the contructor accordingly and 
        /// create an accessor to modify the background color of your layer.
        /// </summary>
        protected Color ColorBackground = Color.Empty;

        #endregion

        #region Accessors - Vars
        /// <summary>
        /// Layer Accessor.
        /// Return whether the associated entity data is valid
        /// </summary>
        public override bool ContainerValid
        {
            get
            {
                return _containerValid;
            }
            set
            {
                _containerValid = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public bool PerformAsync
        {
            get
            {
                return _performAsync;
            }
        }

        /// <summary>
        /// Layerbase Accessor.
        /// </summary>
        public InputDelegate Input
        {
            get
            {
                return _input;
            }
            set
            {
                _input = value;
            }
        }

        /// <summary>
        /// Layerbase Accessor.
        /// </summary>
        public Globals.ShowErrorDelegate ShowError
        {
            get
            {
                return _err;
            }
            set
            {
                _err = value;
            }
        }

        /// <summary>
        /// Layerbase Accessor.
        /// </summary>
        public Globals.ShowInfoDelegate ShowInfo
        {
            get
            {
                return _inf;
            }
            set
            {
                _inf = value;
            }
        }

        /// <summary>
        /// Layerbase Accessor.
        /// </summary>
        public Globals.ShowQuestionDelegate ShowQuestion
        {
            get
            {
                return _quest;
            }
            set
            {
                _quest = value;
            }
        }

        /// <summary>
        /// Layerbase Accessor.
        /// </summary>
        public Globals.ShowDialogDelegate ShowDialog
        {
            get
            {
                return _dialog;
            }
            set
            {
                _dialog = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public global::SolneDor.IVS.Globals.Action<IEntity, Image> CreateDragDropCursor
        {
            get
            {
                return _createDDCursor;
            }
            set
            {
                _createDDCursor = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public GiveFeedbackEventHandler GiveFeedbackHandler
        {
            get
            {
                return _giveFeedback;
            }
            set
            {
                _giveFeedback = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public MethodInvoker DisposeDragDropCursor
        {
            get
            {
                return _disposeDDCursor;
            }
            set
            {
                _disposeDDCursor = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public SolneDor.IVS.Utils.EntityDelegate EntityUpdated
        {
            get
            {
                return _update;
            }
            set
            {
                _update = value;
            }
        }

        /// <summary>
        /// Layer Accessor.
        /// </summary>
        public SolneDor.IVS.Utils.EntityDelegate CloseLayer
        {
            get
            {
                return _closeLayer;
            }
            set
            {
                _closeLayer = value;
            }
        }

        /// <summary>
        /// Accessor for the layer's entity
        /// </summary>
        public IEntity Entity
        {
            // This only logs a warning on null and still returns null, as it does before Init has
            // completed.
            get
            {
                if (this._entity == null)
                {
                    string methodName = "[" + getName() + ".Entity.get]";
                    _log.Warn(methodName + " entity is null");
                }

                return this._entity;
            }
        }
        #endregion

        #region Init
        /// <summary>
        /// Layer BeginInit
        /// Initialize the layer with an entity and perform the callback
        /// </summary>
        /// <param name="cb">Callback</param>
        /// <param name="entity">Entity of this layer</param>
        public virtual IAsyncResult BeginInit(Action<Error> cb, IEntity entity)
        {
            string methodName = "[" + getName() + ".BeginInit]";
            _log.Debug(methodName);

            this._onInit = cb;

            this._init = new InitDelegate(this.Init);
            // BeginInvoke runs Init on a thread-pool thread, so this returns before _entity is
            // set, and EndInit also runs on that pool thread. Only one BeginInit may be
            // outstanding at a time, because _init and _onInit are overwritten on each call.
            IAsyncResult iar = this._init.BeginInvoke(entity, new AsyncCallback(EndInit), null);
         
            _log.Debug(methodName + " Returning");

            return iar;
        }

        /// <summary>
        /// The Delegate Subroutine which will be called when the Asynchronous Method completes
        /// </summary>
        /// <param name="iar"></param>
        private void EndInit(IAsyncResult iar)
        {
            string methodName = "[" + getName() + ".EndInit]";
            _log.Debug(methodName);

            if (this._init == null)
            {
                _log.Error(methodName + " Could not get function delegate, returning ...");
                return;
            }

            // EndInvoke rethrows any exception thrown by Init here, on the pool thread; it is
            // logged and reported to the callback as a failed initialization.
            _log.Debug(methodName + " Before EndInvoke");

            // Get result
            Error err;
            try
            {
                err = this._init.EndInvoke(iar);
            }
            catch (Exception ex)
            {
                _log.Error(methodName + " " + ex.Message + ex.StackTrace);
                err = Error.Unknown;
            }
            _log.Debug(methodName + " " + err);

            // Invoke Callback:
            if (this._onInit == null)
            {
                _log.Info(methodName + " No Callback");
                return;
            }
            // The callback is marshalled to the UI thread only when its target is an instance of a
            // class derived from Control. Lambdas and static methods have other targets or none,
            // so they run on the pool thread and must not touch controls directly.
            if (this._onInit.Target != null
                && this._onInit.Target.GetType().IsSubclassOf(typeof(Control))
                && ((Control)this._onInit.Target).InvokeRequired)
            {
                ((Control)this._onInit.Target).Invoke(this._onInit, new object[] { err });
                return;
            }
            this._onInit(err);
        }

        /// <summary>
        /// Initializes the layer with its entity
        /// </summary>
        /// <param name="entity">Entity of this layer</param>
        /// <returns>Result of the initialization</returns>
        public virtual Error Init(IEntity entity)
        {
            string methodName = "[" + getName() + ".Init]";
            _log.Debug(methodName + " entity = " + (entity == null ? "null" : entity.ToString()));

            // A null entity leaves any previous _entity untouched and reports ILLEGAL_PARAM to the
            // init callback.
            if (entity == null)
            {
                _log.Warn(methodName + " Entity is null");
                return new Error(ErrorCode.ClientIllegalArgument);
            }

            // This is assigned on the pool thread when started through BeginInit.
            this._entity = entity;
            return Error.OK;
        }

        #endregion

        #region DragDrop Event Handling
        /// <summary>
        /// Drag Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void onDragOver(object sender, DragEventArgs args)
        {
            // Drops are refused by default. These handlers are subscribed in the base constructor,
            // so handlers a derived layer adds to the same events run after them and can set
            // Effect again.
            args.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Drag Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void onDragDrop(object sender, DragEventArgs args)
        {
            args.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Drag Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void onDragEnter(object sender, DragEventArgs args)
        {
            args.Effect = DragDropEffects.None;
        }
        #endregion

        #region Closing

        /// <summary>
        /// Layer Close
        /// Call this function to release the layer from operation
        /// </summary>
        public virtual void LayerClose()
        {
            this.closeLayer();
        }

        /// <summary>
        /// LayerClose goes through here, so overrides can release resources before calling base to
        /// notify the host.
        /// </summary>
        protected virtual void closeLayer()
        {
            this.fireLayerClosed();
        }

        /// <summary>
        /// Notifies the layerbase that this layer was closed
        /// </summary>
        protected virtual void fireLayerClosed()
        {
            string methodName = "[" + getName() + ".fireLayerClosed]";

            // _entity may still be null here if Init never succeeded.
            Globals.Utilities.CallDelegate(methodName, this.CloseLayer, _entity);
        }
        #endregion

        #region Utilities

        /// <summary>
        /// returns the name of the this layer
        /// </summary>
        /// <returns></returns>
        protected virtual string getName()
        {
            // Every log prefix uses this name, for example "Layer<null>" before Init or
            // "Layer<Cam1>" for an entity named Cam1.
            return "Layer<" + ( _entity == null ? "null" : _entity.Name ) + ">";
        }
        /// <summary>
        /// Layer show error function
        /// </summary>
        /// <param name="err">Error</param>
        protected internal void showError(Error err)
        {
            // The text comes from the "Error.Default" resource in this assembly, and the
            // description is empty.
            this.showError(new ResourceManager(Constants.RES_NAME, typeof(Layer).Assembly).GetString("Error.Default"), err, "");
        }

        /// <summary>
        /// Layer show error function
        /// </summary>
        /// <param name="msg">Message text</param>
        /// <param name="err">Error</param>
        /// <param name="desc">Detailed description text</param>
        protected internal void showError(string msg, Error err, string desc)
        {
            string methodName = "[" + getName() + ".showError]";
            Globals.Utilities.CallDelegate(methodName, this.ShowError, msg, err, desc);
        }

        /// <summary>
        /// Layer show info function
        /// </summary>
        /// <param name="msg">Message text</param>
        /// <param name="desc">Detailed description text</param>
        protected internal void showInfo(string msg, string desc)
        {
            string methodName = "[" + getName() + ".showInfo]";
            Globals.Utilities.CallDelegate(methodName, this.ShowInfo, msg, desc);
        }

        /// <summary>
        /// Layer show yes-no-question function
        /// </summary>
        /// <param name="msg">Message text</param>
        /// <param name="desc">Detailed description text</param>
        /// <param name="cancelOption">Whether cancel button should be shown</param>
        protected internal DialogResult showQuestion(string msg, string desc, bool cancelOption)
        {
            string methodName = "[" + getName() + ".showQuestion]";
            // The host's result is cast directly to DialogResult.
            return (DialogResult)Globals.Utilities.CallDelegateWithResult(methodName, this.ShowQuestion, msg, desc, cancelOption);
        }

        /// <summary>
        /// Layer input box function.
        /// Layer shows text input box.
        /// </summary>
        /// <param name="msg1">Message title</param>
        /// <param name="msg2">Message text</param>
        /// <param name="def">Default input text</param>
        protected internal InputResult getInput(string msg1, string msg2, string def)
        {
            string methodName = "[" + getName() + ".getInput]";
            // Because of "as", a result that is not an InputResult comes back as null.
            return Globals.Utilities.CallDelegateWithResult(methodName, this.Input, msg1, msg2, def) as InputResult;
        }

        /// <summary>
        /// Notify layerbase listaccessor about changes to this data
        /// </summary>
        protected void entityUpdated()
        {
            string methodName = "[" + getName() + ".entityUpdated]";
            // The host receives the current _entity, which may be null before Init.
            Globals.Utilities.CallDelegate(methodName, this.EntityUpdated, this._entity);
        }

        /// <summary>
        /// Layer function to start a LayerAsyncOperation
        /// </summary>
        protected void startAsyncOperation()
        {
            Globals.Utilities.StartAsyncOperation();
        }

        protected void endAsyncOperation()
        {
            Globals.Utilities.EndAsyncOperation();
        }

        /// <summary>
        /// Layer delegate function
        /// Layer creates a BitmapCursor and sets it ass the current cursor
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="img"></param>
        protected void createDragDropCursor(IEntity entity, Image img)
        {
            string methodName = "[" + getName() + ".createDragDropCursor]";
            Globals.Utilities.CallDelegate(methodName, this.CreateDragDropCursor, entity, img);
        }

        /// <summary>
        /// Layer delegate function.
        /// Layer disposes BitmapCursor
        /// </summary>
        protected void disposeDragDropCursor()
        {
            string methodName = "[" + getName() + ".disposeDragDropCursor]";
            Globals.Utilities.CallDelegate(methodName, this.DisposeDragDropCursor);
        }

        #region Show/Hide
        /// <summary>
        /// Layer Hide function.
        /// Disable layer, release resources.
        /// </summary>
        public override void LayerHide()
        {
            string methodName = "[" + getName() + ".LayerHide]";
            // _entity may still be null here if Init has not succeeded yet.
            _log.Debug(methodName + " Entity = " + (_entity == null ? "null" : _entity.ID + " / " + _entity.Name));
            _log.Debug(methodName + (Disposing || IsDisposed ? " disposed" : " not disposed"));
            // Once disposal has begun, hiding does nothing.
            if ((Disposing || IsDisposed))
            {
                return;
            }

            this.Enabled = false;
        }

        /// <summary>
        /// Layer Show function.
        /// </summary>
        public override void LayerShow()
        {
            string methodName = "[" + getName() + ".LayerShow]";
            // As in LayerHide, _entity may still be null here.
            _log.Debug(methodName + " Entity = " + (_entity == null ? "null" : _entity.ID + " / " + _entity.Name));
            _log.Debug(methodName + (Disposing || IsDisposed ? " disposed" : " not disposed"));
            if ((Disposing || IsDisposed))
            {
                return;
            }

            // Any exception from enabling is logged and swallowed, so LayerShow never throws it to
            // the caller.
            try
            {
                this.Enabled = true;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #endregion

        #region Overrides
        /// <summary>
        /// Layers without an archive leave the position unchanged.
        /// </summary>
        public override void SetArchivePosition(int position)
        {
        }



        public override IEnumerable<ILayerContextMenuItem> GetContextMenuEntries()
        {
            // A new empty list is returned on every call, never null.
            return new List<ILayerContextMenuItem>();
        }

        public override void PerformContextMenuAction(ILayerContextMenuItemID id)
        {
        }

        public override void BeginExportToClient(String exportDirectory, string password, DateTime start, DateTime stop, bool exportStandardRecordings, bool exportAlarmRecordings, Int32 bandwidthLimit, Action<Error> onExportEnded, Action<float> onProgressUpdate)
        {
            // The other arguments are ignored. The unsupported-export error is reported
            // synchronously on the caller's thread, and with a null callback nothing is reported.
            if (onExportEnded != null)
                onExportEnded(new Error(ErrorCode.ClientNotSupported));
        }

        public override void CancelExportToClient()
        {
        }
        #endregion
    }
}
