/*
 * Adds new grid layers from a config page. addEntity collects a validated name and, for the custom
 * choice, a grid from GridLayerEditor, then starts an asynchronous chain of proxy calls. Each
 * callback begins the next call, and the chain ends in onOperationFinished with the first error or
 * with OK, pairing the earlier startAsyncOperation. The gridLayerEntity field carries the new
 * entity across the callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.GridLayers
{
    [ToolboxItem(false)]
    public partial class GridLayerSummaryConfigLayer : SummaryConfigLayer
    {
        private const string _class = "GridLayerSummaryConfigLayer";
        /// <summary>
        /// Returns the class name, plus the entity name in angle brackets when an entity is set.
        /// </summary>
        protected override string getName()
        {
            return _class + (_entity == null ? "" : "<" + _entity.Name + ">");
        }

        public GridLayerSummaryConfigLayer()
        {
            InitializeComponent();

            AddNewToUserTree = true;
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static IList<EntityID> GetEntityIDsToConfigure()
        {
            return new List<EntityID>(new EntityID[] { EntityID.Layers });
        }

        private GridLayerEntity gridLayerEntity;
        /// <summary>
        /// Re-shows the same dialog until NameValid accepts the name, showing the reason each time.
        /// Cancelling at any point returns with nothing stored.
        /// </summary>
        protected override void addEntity()
        {
            NewGridLayerDialog dialog = new NewGridLayerDialog();
            Boolean lastDataValid;
            
            //Check if entered name for the new gridlayer already exists.
            do
            {
                lastDataValid = true;

                if(dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;
                
                DataValidResult validResult = NameValid(dialog.LayerEntity.Name);
                if (!validResult.IsValid)
                {
                    lastDataValid = false;
                    String format = Constants.GetString(@"ConfigLayer.DataInvalidMsg");
                    showInfo(format, validResult.Message);
                }
            }
            while (!lastDataValid);

            // The custom choice opens the editor in config mode, so the entity gets a new ID on
            // OK, then takes its name from the dialog and MediaID 10050. Cancelling leaves
            // gridLayerEntity null, which ends the method below. MyDispose releases the editor's
            // timer in both cases.
            if (dialog.LayerEntity.ID == GridLayerEntity.LAYER_ID_CUSTOM)
            {
                GridLayerEditor editor = new GridLayerEditor(true);
                if (editor.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    gridLayerEntity = editor.LayerEntity;
                    gridLayerEntity.Name = dialog.LayerName;
                    gridLayerEntity.MediaID = 10050L;
                }
                else
                {
                    gridLayerEntity = null;
                }

                if (editor != null)
                {
                    editor.MyDispose();
                    editor = null;
                }
            }
            else
            {
                gridLayerEntity = dialog.LayerEntity;
            }

            if (gridLayerEntity == null)
                return;

            startAsyncOperation();
            entMgrProxy.BeginSetEntity((Error error) => 
            {
                addGridLayerCallback(error);
            } ,gridLayerEntity);
        }

        /// <summary>
        /// Once the entity is stored, links it in the admin tree under this page's entity; any
        /// error is logged and ends the chain.
        /// </summary>
        private void addGridLayerCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Debug(@"Error adding new gridLayer: " + error);
                onOperationFinished(error);
                return;
            }

            entMgrProxy.BeginSetTreeLocation((Error err) =>
            {
                setAdminTreeLocationCallback(err);
            }, TreeType.Admin, gridLayerEntity.ID, Entity.ID, -1);
        }

        /// <summary>
        /// Next, links the entity in the user tree under parent 0.
        /// </summary>
        private void setAdminTreeLocationCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Debug(@"Error adding admin tree location: " + error);
                onOperationFinished(error);
                return;
            }

            entMgrProxy.BeginSetTreeLocation((Error err) =>
            {
                setUserTreeLocationCallback(err);
            }, TreeType.User, gridLayerEntity.ID, 0L, -1);
        }

        /// <summary>
        /// Final step, which reports either OK or the error.
        /// </summary>
        private void setUserTreeLocationCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Debug(@"Error adding user tree location: " + error);
                onOperationFinished(error);
                return;
            }

            onOperationFinished(error);
        }
    }
}
