/*
 * Hosts a GridLayer in config mode to edit a grid layer entity. InitGUI rebuilds the layer control
 * and fills the icon combo, UpdateGUI copies the entity's name, layout and icon into the controls,
 * and UpdateEntity writes them back, so InitGUI must run first. Edits in the name box, the icon
 * combo or the layer all reach the base modified handler through dataModified.
 */
using System;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridLayers
{
    using SolneDor.IVS.CoreServiceProxies;
    using SolneDor.IVS.Layers;
    using SolneDor.IVS.Utils;
    [System.ComponentModel.ToolboxItem(false)]
    public partial class GridLayerConfigPage : ConfigPage
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public GridLayerConfigPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The value is kept here as well as on the layer, so a layer created later by InitGUI
        /// starts with the current value.
        /// </summary>
        bool _containerValid;
        public bool ContainerValid
        {
            get { return _containerValid; }
            set
            {
                _containerValid = value;
                if (gLayer != null)
                    ((ILayer)gLayer).ContainerValid = value; 
            }
        }

        public override void InitGUI()
        {
            
            // Removing the previous layer first keeps repeated InitGUI calls from stacking layer
            // controls inside pGridLayer.
            if (gLayer != null)
            {
                pGridLayer.Controls.Remove(gLayer);
                gLayer = null;
            }

            gLayer = new GridLayer();
            gLayer.ConfigMode = true;
            gLayer.OnGridLayerChanged += new GridLayerChangedHandler(dataModified);
            pGridLayer.Controls.Add(gLayer);
            ((ILayer)gLayer).ContainerValid = ContainerValid;

            // configure configlayer for this page
            var cl = ConfigLayer as GridLayerConfigLayer;
            cl.setDragDropFeedback();

            foreach (var blobid in entMgrProxy.GetGridLayerBlobIDs())
            {
                // Each combo entry gets the negated blob ID as its entity ID, so UpdateGUI can
                // select by negating MediaID; for example, blob 5 becomes entity -5 with MediaID
                // 5.
                Entity newentity = new Entity(-1 * blobid, "");
                newentity.MediaID = blobid;
                newentity.InstallationID = CoreServiceHelper.ConfigInstallationID;
                cbIcon.AddEntity(newentity);
            }
        }

        public override void UpdateGUI()
        {
            tbName.Text = GlEntity.Name;
            // load layer
            var res = gLayer.Update(GlEntity);
            if (res != Error.OK)
            {
                log.Error(res.ToString());
            }

            // Fallback order: the entity's own icon, then entity -37, then index 1 if neither is
            // in the combo.
            cbIcon.SelectedItem = new Entity(-1 * GlEntity.MediaID, "");
            if (cbIcon.SelectedItem == null)
                cbIcon.SelectedItem = new Entity(-37,"");
            if (cbIcon.SelectedItem == null)
                cbIcon.SelectedIndex = 1;

        }

        public override void UpdateEntity()
        {
            GlEntity.Name = tbName.Text;
            // Layout data is read from the entity held by the layer, which carries the edits made
            // in the grid.
            GlEntity.GridElements = ((GridLayerEntity) gLayer.Entity).GridElements;
            GlEntity.FocusTileGridElements = ((GridLayerEntity)gLayer.Entity).FocusTileGridElements;
            // Needs a selected icon; its MediaID is the blob ID assigned in InitGUI.
            GlEntity.MediaID = cbIcon.SelectedItem.MediaID;
        }

        /// <summary>
        /// Always reports valid; no input is checked.
        /// </summary>
        public override DataValidResult dataValid()
        {
            return new DataValidResult(true);
        }
        private void dataModified(object sender, EventArgs e)
        {
          
            base.modified(sender, e);
        }

        /// <summary>
        /// Does nothing while disabled, and EnabledChanged does nothing while hidden, so the layer
        /// is shown only when the page is both visible and enabled.
        /// </summary>
        private void GridLayerConfigPage_VisibleChanged(object sender, EventArgs e)
        {

            if (gLayer == null)
                return;
            if (Enabled == false)
                return;

            if (Visible == true)
            {
                ((ILayer)gLayer).LayerShow();
            }
            else
            {
                ((ILayer)gLayer).LayerHide();
            }
        }
        private void GridLayerConfigPage_EnabledChanged(object sender, EventArgs e)
        {

            if (gLayer == null)
                return;
            if (Visible == false)
                return;

            if (Enabled == true)
            {
                ((ILayer)gLayer).LayerShow();
            }
            else
            {
                ((ILayer)gLayer).LayerHide();
            }
        }

        /// <summary>
        /// Typed view of the base Entity; the cast throws if Entity holds a different type.
        /// </summary>
        public GridLayerEntity GlEntity
        {
            get
            {
                return (GridLayerEntity)(object)Entity;
            }
        }
    }

     

    
}
