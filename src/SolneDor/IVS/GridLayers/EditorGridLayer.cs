/*
 * Provides an editing grid layer in which the user drags a rectangle across the tiles to select
 * them. AddGridObject builds each tile and routes the tile's mouse events back to this layer,
 * because a press or move over a tile reaches the tile rather than the layer. MouseDown, MouseMove
 * and MouseUp share isDrag, startPoint and theRectangle, all in ParentForm client coordinates.
 * Each move re-highlights the intersecting tiles in blue. MouseUp reports their indices through
 * OnSelectionChanged. Init detaches the base drag-and-drop handlers from this layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;

namespace SolneDor.IVS.GridLayers
{
	[ToolboxItem(false)]
	public class EditorGridLayer : GridLayer
	{
		/// <summary>
		/// Receives indices into gridObjects, in the order the tiles were added to the selection
		/// rather than sorted.
		/// </summary>
		public delegate void SelectionChangedHandler(List<int> selectedElements);

		/// <summary>
		/// Set only by a left-button press on a tile and cleared on every mouse up.
		/// </summary>
		private bool isDrag;
		private Point startPoint;

		public event SelectionChangedHandler OnSelectionChanged;

		/// <summary>
		/// Drag rectangle anchored at startPoint; width and height go negative when dragging up or
		/// left, and it is reset to an empty rectangle on mouse up.
		/// </summary>
		Rectangle theRectangle = new Rectangle(new Point(0, 0), new Size(0, 0));
		/// <summary>
		/// Runs delayedInit now when the container is valid; otherwise it sets doDelayedInit so the
		/// work runs later. The first failing Error is returned.
		/// </summary>
		public override Error Init(IEntity ent)
		{
			Error ret = Error.Unknown;

			ret = this.BaseInit(ent);
			if (ret != Error.OK)
				return ret;

			if (this.ContainerValid)
			{
				ret = this.delayedInit(ent);
				this.doDelayedInit = false;
			}
			else
				this.doDelayedInit = true;

			this.DragOver -= new DragEventHandler(GridLayer_DragOver);
			this.DragEnter -= new DragEventHandler(GridLayer_DragEnter);
			this.DragDrop -= new DragEventHandler(GridLayer_DragDrop);
			this.DragLeave -= new EventHandler(GridLayer_DragLeave);

			return ret;
		}

		/// <summary>
		/// An ID of 0 or a failed lookup yields a null entity, which is still passed to
		/// GridObject.GetInstance. The result is Error.Unknown only when no object is built;
		/// otherwise it is the init result, or the lookup result if init throws.
		/// </summary>
		protected override Error AddGridObject(GridElement gridElement,long position)
		{
			GridObject gObj;
			IEntity ent;
			Error ret = Error.OK;
			if (gridElement.ID != 0)
			{
				ret = CoreServiceHelper.GetIEntityMgrProxy(gridElement.InstallationID).GetEntityByID(gridElement.ID, out ent);

				if (ret != Error.OK)
					ent = null;
			}
			else
				ent = null;

			if (this.ArchivePanelEx != null)
				gObj = GridObject.GetInstance(ent, this.ArchivePanelEx, this.ConfigMode, new GridPosition(this.Form, position));
			else
				gObj = GridObject.GetInstance(ent, this.ArchivePanel, this.ConfigMode, false);

			if (gObj == null)
				return Error.Unknown;

			this.Controls.Add(gObj);

			this.gridObjects.Add(gObj);

			// Init or focus-tile failures are logged, and the tile is still wired up and enabled
			// below.
			try
			{
				// Get current time - will be -1 if no time set, so zero cameras will be initialized in archive mode
				long time = -1;
				if (this.ArchivePanelEx != null)
					time = this.ArchivePanelEx.CurrentArchiveTime;

                var archGridObjEx = gObj as ArchiveCameraGridObjectEx;
				if (archGridObjEx != null && time > 0)
					ret = archGridObjEx.Init(time);
				else
					ret = gObj.Init();

				// Setup selected Tile FocusMode
				GridLayerEntity ent2 = this.Entity as GridLayerEntity;
				// A tile becomes the focus tile only when X, Y, Width and Height all equal a
				// stored focus element. The layer is deselected first.
				foreach (GridElement gt in ent2.FocusTileGridElements)
				{
					if (gt.Height == gridElement.Height && gt.Width == gridElement.Width
						&& gt.X == gridElement.X && gt.Y == gridElement.Y)
					{
						this.LayerDeselect();
						gObj.IsFocusTile = true;
						break;
					}
				}
			}
			catch (Exception tryexc)
			{
				log.Warn(this.Name + "exception initializing gridObject", tryexc);
			}

			gObj.OnObjSelect += new GridObject.ObjSelectHandler(this.Layer_OnGridElemetSelect);
			gObj.OnGridObjectMouseDown += new GridObject.GridObjectMouseDownHandler(this.EditorGridLayer_MouseDown);
			gObj.OnGridObjectMouseUp += new GridObject.GridObjectMouseUpHandler(this.EditorGridLayer_MouseUp);
			gObj.OnGridObjectMouseMove += new GridObject.GridObjectMouseMoveHandler(this.EditorGridLayer_MouseMove);
			gObj.OnGridObjectDoubleClick += this.GridLayer_DoubleClick;

			gObj.OnGridObjectMouseEnter += this.gridObject_OnGridObjectMouseEnter;
			gObj.OnGridObjectMouseLeave += this.gridObject_OnGridObjectMouseLeave;
			gObj.OnChildFlyOutReq += this.OnChildFlyoutReq;
			gObj.OnTempLayerReq += this.OnChildTempLayerReq;
			gObj.OnRemoveFromLayer = this.removeGridObject;

			// Tiles can be removed only from standalone layers that are not predefined.
			gObj.Removable =
				(!this.isPredefinedLayer) &&
				(this.layerParentType == LayerParentType.STANDALONE);

			gObj.MenuItemRemove = this.MenuItemRemoveFromLayer;
			gObj.PreserveAspectRatio = this.PreserveAspectRatio;

			gObj.BorderlessDisplay = this.BorderlessDisplay;
			gObj.AutoHideStatusLine = this.AutoHideStatusLine;

			if (this.alarmCameraIDs != null)
				gObj.SetAlarm(this.alarmInstallationID, this.alarmCameraIDs);

			gObj.CreateDragDropCursor = base.CreateDragDropCursor;
			gObj.DisposeDragDropCursor = base.DisposeDragDropCursor;

			gObj.GiveFeedback += this.GiveFeedbackHandler;

			gObj.Enabled = true;
			return ret;
		}


		void gridObject_OnGridObjectMouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		void gridObject_OnGridObjectMouseEnter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Cross;
		}

		/// <summary>
		/// The editor never shows a context menu.
		/// </summary>
		protected override void onContextMenuOpening(Object sender, CancelEventArgs args)
		{
			args.Cancel = true;
		}

		/// <summary>
		/// Clears the highlight and selection of every tile, then marks only the sender blue.
		/// </summary>
		protected void Layer_OnGridElemetSelect(Object sender, EventArgs e)
		{
			foreach (GridObject g in gridObjects)
			{
				g.BackColor = Color.Empty;
				g.ObjDeselect();
			}
			GridObject sGridObj = (GridObject)sender;
			sGridObj.BackColor = Color.Blue;
		}

		/// <summary>
		/// Both tile-local coordinates are converted through screen space into ParentForm client
		/// space, so presses and moves over different tiles compare in one space. Any button
		/// records the start point, but only the left button starts a drag.
		/// </summary>
		protected void EditorGridLayer_MouseDown(Object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				isDrag = true;
			Control ctrl = (Control)sender;
			startPoint = ctrl.PointToScreen(new Point(e.X, e.Y));
			startPoint = ParentForm.PointToClient(startPoint);
		}

		protected void EditorGridLayer_MouseMove(Object sender, MouseEventArgs e)
		{
			if (isDrag)
			{
				Point endPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
				endPoint = ParentForm.PointToClient(endPoint);
				// Negative values are kept here and normalised in markAndAddGridElementsIntersect.
				int width = endPoint.X - startPoint.X;
				int height = endPoint.Y - startPoint.Y;
				theRectangle = new Rectangle(startPoint.X,startPoint.Y, width , height);
				markAndAddGridElementsIntersect() ;
			}
		}

		void EditorGridLayer_MouseUp(Object sender, MouseEventArgs e)
		{
			isDrag = false;
			// Runs even when no drag took place, so the reported list reflects the current
			// theRectangle.
			List<int> result = markAndAddGridElementsIntersect();
			theRectangle = new Rectangle(0,0,0,0) ;
			if (OnSelectionChanged != null)
				OnSelectionChanged.Invoke(result);

		}

		/// <summary>
		/// A first pass selects tiles that touch the drag rectangle. For example, dragging from
		/// (100,80) to (40,50) gives width -60 and height -30, which normalise to X 40, Y 50, 60 by
		/// 30. Three further passes grow the selection to every tile that overlaps the bounding box
		/// of the selected ones, so the result is a rectangular block.
		/// </summary>
		List<Int32> markAndAddGridElementsIntersect()
		{
			List<Int32> isin = new List<Int32>();
			for (int i = 0; i < this.gridObjects.Count; i++)
			{
				Rectangle rT = gridObjects[i].RectangleToScreen(gridObjects[i].ClientRectangle);
				rT = this.ParentForm.RectangleToClient(rT);
				Rectangle rM = new Rectangle(theRectangle.X, theRectangle.Y, theRectangle.Width, theRectangle.Height);
				
				if (rM.Width < 0)
				{
					rM.Width *= -1;
					rM.X = rM.X - rM.Width ;
				}
				if (rM.Height < 0)
				{
					rM.Height *= -1;
					rM.Y = rM.Y - rM.Height ;
				}
				if (rT.IntersectsWith(rM))
				{
					gridObjects[i].BackColor = Color.Blue;
					isin.Add(i);
				}
				else
				{
					gridObjects[i].BackColor = Color.Empty;
				}

			}
			// Both boxes move only their left and top edges in by 10 pixels, because X+10 with
			// Width-10 keeps the right edge. As a result, a tile that merely shares an edge is not
			// pulled in: box 0..100 becomes 10..100 and does not meet a neighbour at 110..200.
			// Repeating the pass lets the growth spread.
			for (int b = 0; b <= 2; b++)
			{
				int minX = Int32.MaxValue, minY = Int32.MaxValue, maxX = 0, maxY = 0;
				foreach (Int32 a in isin)
				{
					Rectangle r = gridObjects[a].RectangleToScreen(gridObjects[a].ClientRectangle);
					r = this.ParentForm.RectangleToClient(r);

					if (r.Left < minX)
						minX = r.Left;
					if (r.Top < minY)
						minY = r.Top;
					if (r.Right > maxX)
						maxX = r.Right;
					if (r.Bottom > maxY)
						maxY = r.Bottom;
				}
				Rectangle rT = new Rectangle(minX + 10, minY + 10, (maxX - minX) - 10, (maxY - minY) - 10);
				for (int i = 0; i < this.gridObjects.Count; i++)
				{
					Rectangle rM = gridObjects[i].RectangleToScreen(gridObjects[i].ClientRectangle);
					rM = this.ParentForm.RectangleToClient(rM);
					rM.X = rM.X + 10;
					rM.Y = rM.Y + 10;
					rM.Width = rM.Width - 10;
					rM.Height = rM.Height - 10;
					

					if (rM.IntersectsWith(rT))
					{
						gridObjects[i].BackColor = Color.Blue;
						if(!isin.Contains(i))
							 isin.Add(i);
					}
					else
					{
						gridObjects[i].BackColor =Color.Empty;
					}

				}
			}
			return isin;
		}

		/// <summary>
		/// Returns indices into the GridElements of CurrentStateEntity, not into gridObjects, for
		/// every element that the given element intersects.
		/// </summary>
		internal List<Int32> GetGridElementsIntersectWithGridElement(GridElement element)
		{
			List<Int32> isin = new List<Int32>();
			for (int i = 0; i < (this.CurrentStateEntity as GridLayerEntity).GridElements.Count; i++)
			{
				if(element.IntersectWith(((CurrentStateEntity as GridLayerEntity).GridElements[i])))
					isin.Add(i) ;
			}
			return isin;

		}
	}
}
