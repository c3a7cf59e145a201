/*
 * Provides a configuration layer for grid and videowall layers with a single GridLayerConfigPage.
 * dataValid checks the name and then the page. The page's grid layer drag-drop callbacks are
 * forwarded to this layer's own callbacks, and ContainerValid is pushed down to the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;

namespace SolneDor.IVS.GridLayers
{
	[ToolboxItem(false)]
	public class GridLayerConfigLayer : ConfigLayer
	{
		private System.ComponentModel.IContainer components;
		private GridLayerConfigPage gridLayerConfigPage;

		public GridLayerConfigLayer()
		{
			InitializeComponent();
			this.gridLayerConfigPage = new GridLayerConfigPage();
			base.AddConfigPage(gridLayerConfigPage);
		}

		public static IList<EntityType> GetEntityTypesToConfigure()
		{
			List<EntityType> types = new List<EntityType>();
			types.Add(EntityType.GridLayer);
			types.Add(EntityType.VideowallLayer);
			return types;
		}

		#region DragDropFeedback
		/// <summary>
		/// The forwarders read this layer's callbacks at call time, so callbacks assigned here
		/// later still take effect. Each call adds another GiveFeedback subscription.
		/// </summary>
		internal void setDragDropFeedback()
		{
			this.gridLayerConfigPage.gLayer.CreateDragDropCursor = this.onTreeCreateDragDropCursor;
			this.gridLayerConfigPage.gLayer.DisposeDragDropCursor = this.onTreeDisposeDragDropCursor;
			this.gridLayerConfigPage.gLayer.GiveFeedback += this.onTreeGiveFeedback;
		}

		/// <summary>
		/// Does nothing when no callback is set.
		/// </summary>
		private void onTreeCreateDragDropCursor(IEntity entity, Image img)
		{
			if (this.CreateDragDropCursor != null)
				this.CreateDragDropCursor(entity, img);
		}

		private void onTreeDisposeDragDropCursor()
		{
			if (this.DisposeDragDropCursor != null)
				this.DisposeDragDropCursor();
		}

		private void onTreeGiveFeedback(Object sender, GiveFeedbackEventArgs args)
		{
			this.OnGiveFeedback(args);
		}
		#endregion DragDropFeedback

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLayerConfigLayer));
			this.SuspendLayout();
			// 
			// pConfig
			// 
			resources.ApplyResources(this.pConfig, "pConfig");
			// 
			// Caption
			// 
			resources.ApplyResources(this.Caption, "Caption");
			// 
			// GridLayerConfigLayer
			// 
			this.Name = "GridLayerConfigLayer";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}

		/// <summary>
		/// An unmodified layer is valid without any checks. On failure the page is selected so that
		/// the offending input is shown.
		/// </summary>
		protected override DataValidResult dataValid()
		{
			DataValidResult dvr = new DataValidResult(true);
			if (!this.DataModified)
				return dvr;

			dvr = this.NameValid(this.gridLayerConfigPage.tbName.Text);
			if (!dvr.IsValid)
			{
				base.SelectConfigPage(this.gridLayerConfigPage);
				return dvr;
			}

			dvr = this.gridLayerConfigPage.dataValid();
			if (!dvr.IsValid)
			{
				base.SelectConfigPage(this.gridLayerConfigPage);
				return dvr;
			}

			return dvr;
		}

		public override bool ContainerValid
		{
			get
			{
				return base.ContainerValid;
			}
			set
			{
				base.ContainerValid = value;
				// Passes the value read back from the base class rather than the raw value.
				this.gridLayerConfigPage.ContainerValid = base.ContainerValid;
			}
		}
	}
}
