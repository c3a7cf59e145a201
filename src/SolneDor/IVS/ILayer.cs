using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SolneDor.IVS
{
    /// <summary>
    /// Base for overlay controls; selection events and context menu hooks are shared, display and
    /// export behavior comes from subclasses.
    /// </summary>
    public abstract class ILayer : UserControl
    {
        private Action<ILayer> _eventILayerSelected;
        public event Action<ILayer> ILayerSelected
        {
            // Synchronized accessors lock the instance so concurrent subscribe and unsubscribe do
            // not lose handlers in the delegate combine.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _eventILayerSelected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _eventILayerSelected -= value;
            }
        }

        private Action<ILayer> _eventILayerDeselected;
        public event Action<ILayer> ILayerDeselected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _eventILayerDeselected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _eventILayerDeselected -= value;
            }
        }

        /// <summary>
        /// A public field, not an event, so any assignment replaces all earlier handlers.
        /// </summary>
        public CancelEventHandler OnContextMenuOpening;

        public abstract void LayerShow();
        public abstract void LayerHide();

        public abstract void SetArchivePosition(int position);

        /// <summary>
        /// The field is read twice without a local copy, so a handler removed on another thread
        /// between check and call can cause a null call.
        /// </summary>
        protected void fireILayerSelected()
        {
            // Raising without subscribers is a no-op.
            if (_eventILayerSelected != null)
            {
                _eventILayerSelected(this);
            }
        }

        protected void fireILayerDeselected()
        {
            if (_eventILayerDeselected != null)
            {
                _eventILayerDeselected(this);
            }
        }

        public abstract bool ContainerValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets context menu entries for this layer.
        /// </summary>
        /// <returns> A list of context menu entries for this layer. </returns>
        /// <remarks>
        /// This method will be called, whenever the client needs to know the actual context menu entries of a layer (i.e. when
        /// opening a context menu).
        /// </remarks>
        public abstract IEnumerable<ILayerContextMenuItem> GetContextMenuEntries();

        /// <summary>
        /// User selected a context menu entry. Perform its action.
        /// </summary>
        /// <param name="id"> Indicates context menu entry. </param>
        /// <remarks>
        /// This method is called, when a user selected a context menu entry and has to perform its task.
        /// </remarks>
        public abstract void PerformContextMenuAction(ILayerContextMenuItemID id);

        /// <summary>
        /// Can this layer deliver single (JPEG) images at the moment?
        /// </summary>
        /// <returns> 
        /// True, if <see cref="GetSingleImage"/> can be called and returns
        /// a valid result.
        /// </returns>
        /// <remarks>
        /// Implementors: This method should usually return true, iff the camera is currently in archive-mode.
        /// </remarks>
        public virtual bool CanDeliverSingleImages { get { return false; } }

        /// <summary>
        /// Creates a single image (JPEG) from the current view.
        /// </summary>
        /// <returns> Image created or null on failure. </returns>
        /// <remarks>
        /// <para>
        /// This Method may only be called if <see cref="CanDeliverSingleImages"/> returns true.
        /// </para>
        /// <para>
        /// Note for implementors: The created image may have a different dimension compared to the physical control.
        /// </para>
        /// </remarks>
        public virtual Image GetSingleImage()
        {
            // Default implementation intentionally left empty, cause usually the following method is unimplementable. 
            return null;
        }

        /// <summary>
        /// Sets a restriction to the archive for this layer.
        /// The Start is inclusive, the Stop is exclusive.
        /// </summary>
        /// <param name="start"> Start time for archive restriction.</param>
        /// <param name="stop"> Stop time for archive restriction.</param>
        public virtual void SetArchiveRestriction(DateTime start, DateTime stop)
        {
            // Default implementation intentionally left empty, cause usually the following method is unimplementable. 
        }

        /// <summary>
        /// Clears a archive restriction to the archive for this layer.
        /// </summary>
        public virtual void ClearArchiveRestriction()
        {
            // Default implementation intentionally left empty, cause usually the following method is unimplementable. 
        }

        /// <summary>
        /// Perform a export to client operation.
        /// </summary>
        /// <param name="exportDirectory">The destination directory.</param>
        /// <param name="password">The password that should be used for exported archive database.</param>
        /// <param name="start">Start time for exported archive recording. If you want to export standard and alarm recordings provide a time containing seconds only
        /// to fetch the right alarm recordings and allow the further internal calculation to work within a whole second accurrancy.</param>
        /// <param name="stop">Stop time for exported archive recording. If ypu want to export standard and alarm recordings provide a time containing seconds only
        /// to fetch the right alarm recordings and allow the further internal calculation to work within a whole second accurrancy.</param>
        /// <param name="exportStandardRecordings">Whether to export / consider standard recordings.</param>
        /// <param name="exportAlarmRecordings">Whether to export / consider alarm recordings.</param>
        /// <param name="bandwidthLimit">Should be rather obsolete and will probably be discarded in the future.</param>
        /// <param name="onExportEnded">Optional callback, function returns after this one has been called.</param>
        /// <param name="onProgressUpdate">Optional callback, function returns after this one has been called.</param>
        /// <remarks>
        /// You can't cancel export if <paramref name="onExportEnded"/> has been specified and triggered on ResultProcessor or provide an <paramref name="onProgressUpdate"/> callback.
        /// Call <see cref="CancelExportToClient"/> to cancel export process from another thread. If export was cancelled, 
        /// ResultProcessor.GetError() will return <see cref="Error.CANCELLED"/>.
        /// </remarks>
        public abstract void BeginExportToClient(string exportDirectory, string password, DateTime start, DateTime stop, bool exportStandardRecordings, bool exportAlarmRecordings, int bandwidthLimit,
            Action<Error> onExportEnded, Action<float> onProgressUpdate);


        /// <summary>
        /// Cancel <see cref="BeginExportToClient"/>.
        /// </summary>
        public abstract void CancelExportToClient();
    }
}
