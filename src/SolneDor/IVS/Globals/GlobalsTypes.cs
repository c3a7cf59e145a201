using System;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// String resources for the Globals namespace; the look-ups are those of SolneDor.IVS.Constants.
	/// </summary>
	public abstract class Constants : SolneDor.IVS.Constants
	{
		/// <summary> The small logo at the top of a printed report (200x50): a blank placeholder, the art is missing. </summary>
		public static readonly System.Drawing.Image solnedorLogoKlein = new System.Drawing.Bitmap(200, 50);
	}

	/// <summary>
	/// A mouse event on the entity shown under the mouse.
	/// </summary>
	public class EntityMouseEventArgs : EventArgs
	{
		public IEntity Entity;
		public MouseEventArgs MouseArgs;

		public EntityMouseEventArgs(IEntity entity, MouseEventArgs mouseArgs)
		{
			Entity = entity;
			MouseArgs = mouseArgs;
		}
	}

	/// <summary>
	/// The grid object of this entity was selected or deselected.
	/// </summary>
	public class GridObjectSelectionEventArgs : EventArgs
	{
		public IEntity Entity;

		public GridObjectSelectionEventArgs(IEntity entity)
		{
			Entity = entity;
		}
	}

	/// <summary>
	/// A flyout window is requested for this entity, in this size; AlarmArchiveMode and ISearchMode
	/// open it as an alarm archive or an iSearch, over ArchiveTimeFrame.
	/// </summary>
	public class FlyoutEventArgs : EventArgs
	{
		public IEntity Entity;
		public System.Drawing.Size PreferredSize;
		public bool AlarmArchiveMode;
		public bool ISearchMode;
		public long ArchiveTimeFrame;

		public FlyoutEventArgs(IEntity entity, System.Drawing.Size preferredSize)
		{
			Entity = entity;
			PreferredSize = preferredSize;
		}

		public FlyoutEventArgs(IEntity entity, System.Drawing.Size preferredSize, bool alarmArchiveMode, long archiveTimeFrame)
			: this(entity, preferredSize)
		{
			AlarmArchiveMode = alarmArchiveMode;
			ArchiveTimeFrame = archiveTimeFrame;
		}
	}

	/// <summary>
	/// A layer now shows this camera in place of another.
	/// </summary>
	public class CameraChangedEventArgs : EventArgs
	{
		public IEntity Entity;

		public CameraChangedEventArgs(IEntity entity)
		{
			Entity = entity;
		}
	}

	/// <summary>
	/// What a drag carries between the trees, layers and tiles (an entity or a grid object); its full
	/// type name is the data format.
	/// </summary>
	public class DragDropObject
	{
		public long EntityID = -1;
		public Guid InstallationID;
		public string EntityName;
		public EntityType EntityType;
		public object DraggedObject;

		public DragDropObject()
		{
		}

		public DragDropObject(IEntity entity)
		{
			EntityID = entity.ID;
			InstallationID = entity.InstallationID;
			EntityName = entity.Name;
			EntityType = entity.Type;
			DraggedObject = entity;
		}
	}

	/// <summary>
	/// Media (icon) IDs of entity classes, taken from BlobID.
	/// </summary>
	public enum EntityMediaID : long
	{
		Device = BlobID.VideoServer,
		Trigger = BlobID.Trigger,
		TDSI_Device = BlobID.AccessControl,
		TDSI_Trigger = BlobID.TriggerAccessControl,
		SPC_Device = BlobID.IntrusionDetection,
		SPC_Trigger = BlobID.TriggerIntrusionDetectionEvent,
		SPC_Active_Trigger = BlobID.TriggerIntrusionDetectionActive,
		SPC_Inactive_Trigger = BlobID.TriggerIntrusionDetectionInactive,
	}

	/// <summary>
	/// Media IDs of the predefined grid layer images. LAYERIMAGE_CxR is C columns by R rows;
	/// BlobID names rows by columns.
	/// </summary>
	public static class DefaultMediaIDs
	{
		public const long LAYERIMAGE_100 = (long)BlobID.GridLayer1x1;
		public const long LAYERIMAGE_2x1 = (long)BlobID.GridLayer1x2;
		public const long LAYERIMAGE_3x1 = (long)BlobID.GridLayer1x3;
		public const long LAYERIMAGE_1x2 = (long)BlobID.GridLayer2x1;
		public const long LAYERIMAGE_4 = (long)BlobID.GridLayer2x2;
		public const long LAYERIMAGE_6 = (long)BlobID.GridLayer2x3;
		public const long LAYERIMAGE_9 = (long)BlobID.GridLayer3x3;
		public const long LAYERIMAGE_12 = (long)BlobID.GridLayer3x4;
		public const long LAYERIMAGE_15 = (long)BlobID.GridLayer3x5;
		public const long LAYERIMAGE_16 = (long)BlobID.GridLayer4x4;
		public const long LAYERIMAGE_35 = (long)BlobID.GridLayer5x7;
		public const long LAYERIMAGE_1plus2 = (long)BlobID.GridLayer1plus2;
		public const long LAYERIMAGE_1plus3 = (long)BlobID.GridLayer1plus3;
		public const long LAYERIMAGE_1plus5 = (long)BlobID.GridLayer1plus5;
		public const long LAYERIMAGE_1plus6 = (long)BlobID.GridLayer1plus6;
		public const long LAYERIMAGE_1plus8 = (long)BlobID.GridLayer1plus8;
		public const long LAYERIMAGE_1plus12 = (long)BlobID.GridLayer1plus12;
		public const long LAYERIMAGE_2plus8 = (long)BlobID.GridLayer2plus8;
		public const long LAYERIMAGE_4plus9 = (long)BlobID.GridLayer4plus9;
		public const long LAYERIMAGE_CUSTOM = (long)BlobID.GridLayerCustom;
	}

	/// <summary>
	/// Entity types of the layers.
	/// </summary>
	public static class LayerType
	{
		public const EntityType GRID = EntityType.GridLayer;
		public const EntityType ARCHIVE = EntityType.ArchiveLayer;
	}
}

namespace SolneDor.IVS.Utils
{
	public delegate void EntityDelegate(IEntity entity);
}
