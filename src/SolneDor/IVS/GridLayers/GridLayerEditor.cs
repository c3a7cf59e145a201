/*
 * Runs a two-step wizard dialog that builds a custom grid layer. The first tab sets a count of
 * rows and columns, and the second lets the user join selected cells into one rectangle or split a
 * joined one back. Two EditorGridLayer controls share pLayer: the visible layer holds the edited
 * state, and the hidden OriginalLayer keeps the plain regular grid used to judge and perform
 * splits. Changing either count restarts a one-shot timer whose callback rebuilds both layers,
 * which discards any joins or splits made so far. Callers read LayerEntity after the dialog closes
 * and then call MyDispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridObjects;

namespace SolneDor.IVS.GridLayers
{
    public partial class GridLayerEditor : SolneDor.IVS.Utils.DefaultForm
    {
        /// <summary>
        /// Upper bound on rows times columns; it is also the argument formatted into the warning
        /// label when a change would exceed it.
        /// </summary>
        private const int MAX_GRID_NUMBERS = 64;

        /// <summary>
        /// Current state of the edited layer; the as cast yields null if that state is not a
        /// GridLayerEntity.
        /// </summary>
        public SolneDor.IVS.Globals.GridLayerEntity LayerEntity
        {
            get
            {
                return layer.CurrentStateEntity as GridLayerEntity;
            }
        }

        private EditorGridLayer layer;
        private bool configMode;
        /// <summary>
        /// Indices into the edited layer's GridElements from the last selection event; they are
        /// replaced by reference and go stale after a join or split until the next selection event.
        /// </summary>
        private List<Int32> selectedGridElements = new List<int>();
        /// <summary>
        /// Hidden twin of layer that only ever receives the regular grid from updateLayer; join and
        /// split never touch it, so its elements are the original cells.
        /// </summary>
        private EditorGridLayer OriginalLayer;

        public GridLayerEditor()
            : this(false)
        {
        }

        /// <summary>
        /// One-shot debounce timer; with no synchronizing object its Elapsed event is raised on a
        /// thread-pool thread, which is why updateLayer marshals itself.
        /// </summary>
        private System.Timers.Timer drawDelayed = new System.Timers.Timer();

        public GridLayerEditor(Boolean configMode)
        {
            InitializeComponent();
            this.configMode = configMode;
            bCancel.Text = CommonStrings.Cancel;

            layer = new EditorGridLayer();
            layer.BorderlessDisplay = false;
            layer.Dock = DockStyle.Fill;
            // Starts as a 1 by 1 regular grid with -1 IDs and an empty name, matching the numeric
            // boxes' initial value of 1.
            GridLayerEntity entity = GridLayerEntity.createRegularRowsxColumnsLayer(-1L, String.Empty, -1L, 1, 1);
            layer.Init(entity);
            layer.OnSelectionChanged += new EditorGridLayer.SelectionChangedHandler(layer_OnSelectionChanged);
            pLayer.Controls.Add(layer);
            layer.ContainerValid = true;


            OriginalLayer = new EditorGridLayer();
            OriginalLayer.BorderlessDisplay = false;
            OriginalLayer.Dock = DockStyle.Fill;
            OriginalLayer.Init(entity);
            OriginalLayer.Visible = false;
            pLayer.Controls.Add(OriginalLayer);
            OriginalLayer.ContainerValid = true;

            // AutoReset false makes each Start fire Elapsed once, 200 ms later; the Stop then
            // Start in the ValueChanged handlers restarts that countdown, so a burst of changes
            // yields one rebuild.
            drawDelayed.AutoReset = false;
            drawDelayed.Interval = 200d;
            drawDelayed.Elapsed += new System.Timers.ElapsedEventHandler(drawDelayed_Elapsed);
        }

        /// <summary>
        /// Stops and releases the debounce timer; the null check makes repeated calls harmless.
        /// GridLayerSummaryConfigLayer calls it after ShowDialog returns.
        /// </summary>
        public void MyDispose() {
            if (drawDelayed != null)
            {
                drawDelayed.Stop();
                drawDelayed.Dispose();
                drawDelayed = null;
            }
        }
        private void drawDelayed_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            updateLayer();
        }
        
        /// <summary>
        /// Rebuilds both layers as a fresh regular grid from the rounded counts, wiping joins and
        /// splits. When Utilities reports an invoke is required, it re-enters itself through
        /// Utilities.Invoke and returns.
        /// </summary>
        private void updateLayer()
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new MethodInvoker(updateLayer));
                return;
            }

            Decimal numColumns = Math.Round(nudColumns.Value, 0, MidpointRounding.AwayFromZero);
            Decimal numRows = Math.Round(nudRows.Value, 0, MidpointRounding.AwayFromZero);

            GridLayerEntity entity = GridLayerEntity.createRegularRowsxColumnsLayer(-1L, String.Empty, -1L, (int)numRows, (int)numColumns);
            layer.Update(entity);
            OriginalLayer.Update(entity);
        }
        
        /// <summary>
        /// Split is enabled only when exactly one element is selected and no OriginalLayer element
        /// has its size and position, so original cells cannot be split; Join needs two or more
        /// selected elements.
        /// </summary>
        void layer_OnSelectionChanged(List<Int32> selectedElements)
        {
            if(Utilities.InvokeRequired){
                Utilities.Invoke(new MethodInvoker(delegate { layer_OnSelectionChanged(selectedElements); }));
                return;
            }

            selectedGridElements.Clear();
            selectedGridElements = selectedElements;

            if (selectedGridElements.Count == 1)
            {
                Boolean gridelementFound = false;
                GridElement gridElem = (layer.CurrentStateEntity as GridLayerEntity).GridElements[selectedGridElements[0]];
                foreach (GridElement ge in (OriginalLayer.CurrentStateEntity as GridLayerEntity).GridElements)
                {
                    //Only gridelements with the same dimension and position are equal
                    if(ge.EqualsDimensionAndPosition(gridElem))
                    {
                        gridelementFound = true;
                        break;
                    }
                }
                if (!gridelementFound)
                {
                    bSplit.Enabled = true;
                }
                else
                {
                    bSplit.Enabled = false;
                }
            }
            else
            {
                bSplit.Enabled = false;
            }

            if (selectedGridElements.Count > 1)
            {
                bJoin.Enabled = true;
            }
            else
            {
                bJoin.Enabled = false;
            }
        }

        /// <summary>
        /// Product of rows and columns last accepted. Starting at 0 lets the first change through,
        /// and the handlers use it to ignore the event raised by their own rollback.
        /// </summary>
        private Int32 lastNumberOfGrids = 0;
        private void nudRows_ValueChanged(object sender, EventArgs e)
        {
            Decimal numColumns = Math.Round(nudColumns.Value, 0, MidpointRounding.AwayFromZero);
            Decimal numRows = Math.Round(nudRows.Value, 0, MidpointRounding.AwayFromZero);

            // Example: at 8 by 8 (64), raising columns to 9 gives 72, so the else branch
            // decrements columns to 8. That raises ValueChanged again, which computes 64, matches
            // lastNumberOfGrids and returns here; the outer call then shows the warning.
            if (lastNumberOfGrids == (int)(numColumns * numRows))
                return;

            if ((numColumns * numRows) <= MAX_GRID_NUMBERS)
            {
                lWarningNumberOfGrids.Visible = false;
                lastNumberOfGrids = (int)(numColumns * numRows);
                // Use a timer to debounce extremely quick changes to UpDown. In some cases,
                // there may be multiple UpDownChanged fired off in rapid succession.
                drawDelayed.Stop();
                drawDelayed.Start();
            }
            else
            {
                // Steps the row count back down by one and shows the warning, using the label's
                // current text as the format string for MAX_GRID_NUMBERS.
                nudRows.Value--;
                lWarningNumberOfGrids.Text = string.Format(lWarningNumberOfGrids.Text, MAX_GRID_NUMBERS);
                lWarningNumberOfGrids.Visible = true;
            }
        }

        /// <summary>
        /// Same check as nudRows_ValueChanged, with the rollback applied to the column count.
        /// </summary>
        private void nudColumns_ValueChanged(object sender, EventArgs e)
        {
            Decimal numColumns = Math.Round(nudColumns.Value, 0, MidpointRounding.AwayFromZero);
            Decimal numRows = Math.Round(nudRows.Value, 0, MidpointRounding.AwayFromZero);

            if (lastNumberOfGrids == (int)(numColumns * numRows))
                return;

            if ((numColumns * numRows) <= MAX_GRID_NUMBERS)
            {
                lWarningNumberOfGrids.Visible = false;
                lastNumberOfGrids = (int)(numColumns * numRows);
                // Use a timer to debounce extremely quick changes to UpDown. In some cases,
                // there may be multiple UpDownChanged fired off in rapid succession.
                drawDelayed.Stop();
                drawDelayed.Start();
            }
            else
            {
                nudColumns.Value--;
                lWarningNumberOfGrids.Text = string.Format(lWarningNumberOfGrids.Text, MAX_GRID_NUMBERS);
                lWarningNumberOfGrids.Visible = true;
            }
        }

        /// <summary>
        /// Moves from the count tab to the join and split tab, makes the layer selectable, and
        /// enables OK.
        /// </summary>
        private void bNext_Click(object sender, EventArgs e)
        {
            if (leftWizard.SelectedTab.Name.Equals("gridSettings"))
            {
                leftWizard.SelectTab("mergeSplitGridObjects");
                layer.Enabled = true;
               
                bNext.Enabled = false;
                bBackward.Enabled = true;
                bOK.Enabled = true;
            }
        }
        
        /// <summary>
        /// Reverses bNext_Click and resets every grid object's BackColor to Color.Empty. Joins and
        /// splits stay in layer until a count change rebuilds it.
        /// </summary>
        private void bBackward_Click(object sender, EventArgs e)
        {
            if (leftWizard.SelectedTab.Name.Equals("mergeSplitGridObjects"))
            {
                leftWizard.SelectTab("gridSettings");
                layer.Enabled = false;
                foreach (GridObject gridObj in layer.GridObjects)
                {
                    gridObj.BackColor = System.Drawing.Color.Empty;
                }

                bNext.Enabled = true;
                bBackward.Enabled = false;
                bOK.Enabled = false;
                lWarning.Visible = true;
            }
        }

        /// <summary>
        /// Merges the selected elements into one at their top-left corner. Width sums the selected
        /// elements with Y equal to minY, height sums those with X equal to minX, and the corner
        /// element counts toward both. Example: 50 by 50 cells at (0,0), (50,0), (0,50) and (50,50)
        /// give a 100 by 100 element at (0,0), since (50,50) adds nothing.
        /// </summary>
        private void bJoin_Click(object sender, EventArgs e)
        {
            // The minimum search starts at 100, so an X or Y above 100 never lowers it.
            float minX = 100;
            float minY = 100;
            float width = 0;
            float height = 0;

            foreach (Int32 selectedElement in selectedGridElements)
            {
                GridElement gridElem = (layer.CurrentStateEntity as GridLayerEntity).GridElements[selectedElement];
                //if x is smaller than minimum
                if (minX > gridElem.X)
                {
                    minX = gridElem.X;
                }
                //if y is smaller than minimum 
                if (minY > gridElem.Y)
                {
                    minY = gridElem.Y;
                }
            }

            foreach (Int32 selectedElement in selectedGridElements)
            {
                GridElement gridElem = (layer.CurrentStateEntity as GridLayerEntity).GridElements[selectedElement];
                if (gridElem.X == minX && gridElem.Y == minY)
                {
                    width += gridElem.Width;
                    height += gridElem.Height;
                }
                else if (gridElem.X == minX && gridElem.Y != minY)
                {
                    height += gridElem.Height;
                }
                else if (gridElem.X != minX && gridElem.Y == minY)
                {
                    width += gridElem.Width;
                }
            }

            // Keeps unselected elements in their original order and appends the merged element
            // with Guid.Empty and 0. The selection indices refer to the old list, so Join stays
            // disabled until the selection changes.
            GridLayerEntity entity = (layer.CurrentStateEntity as GridLayerEntity);
            List<SolneDor.IVS.Globals.GridElement> gridElements = new List<GridElement>();
            for (int i = 0; i < entity.GridElements.Count; i++)
            {
                if (!selectedGridElements.Contains(i))
                {
                    gridElements.Add(entity.GridElements[i]);
                }
            }

            GridElement newGridElement = new GridElement(Guid.Empty, 0, minX, minY, width, height);
            gridElements.Add(newGridElement);
            entity.GridElements.Clear();
            entity.GridElements = gridElements;
            bJoin.Enabled = false;

            layer.Update(entity);
        }

        /// <summary>
        /// Replaces a joined element with the OriginalLayer cells that intersect it. Only the first
        /// selected index is read, matching the single selection for which Split is enabled; if no
        /// cells intersect, nothing changes.
        /// </summary>
        private void bSplit_Click(object sender, EventArgs e)
        {
            if(selectedGridElements.Count > 0)
            {
                GridElement gridElem = (layer.CurrentStateEntity as GridLayerEntity).GridElements[selectedGridElements[0]]; //There can be only be one selected gridelement, when splitting gridelements.

                List<Int32> gridElementsFound = OriginalLayer.GetGridElementsIntersectWithGridElement(gridElem);
                
                if(gridElementsFound.Count > 0)
                {
                    GridLayerEntity entity = (layer.CurrentStateEntity as GridLayerEntity);
                    // The cells are appended at the end of the list, so the old selected index no
                    // longer points at them.
                    entity.GridElements.RemoveAt(selectedGridElements[0]);
                    foreach (Int32 index in gridElementsFound)
                    {
                        GridElement foundElement = (OriginalLayer.CurrentStateEntity as GridLayerEntity).GridElements[index];
                        entity.GridElements.Add(foundElement);
                    }

                    layer.Update(entity);
                    bSplit.Enabled = false;
                }
            }
            
        }

        /// <summary>
        /// In config mode, gives the edited entity a new ID and installation ID for the
        /// configuration installation before the dialog closes with OK. The grids built here carry
        /// ID -1.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            if (configMode)
            {
                GridLayerEntity entity = layer.CurrentStateEntity as GridLayerEntity;
                entity.ID = CoreServiceHelper.NextID(CoreServiceHelper.ConfigInstallationID);
                entity.InstallationID = CoreServiceHelper.ConfigInstallationID; 
                layer.Update(entity);
            }
        }
    }
}
