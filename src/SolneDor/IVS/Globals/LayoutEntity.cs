using System;
using System.Collections;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// A map layout: a background image with entities placed on it.
	/// </summary>
	[Serializable]
	public class LayoutEntity : Entity
	{
		[XmlElement(typeof(LayoutElement))]
		public ArrayList LayoutElements = new ArrayList();

		public byte[] ImageData;

		public LayoutEntity() : this(EntityType.Layout) { }
		protected LayoutEntity(EntityType type) : base(-1L, "Layout", type, (long)BlobID.Layout) { }

		protected override IEntity createCopy() { return new LayoutEntity(); }
		protected override void doCopy(ref IEntity copy)
		{
			LayoutEntity layout = (LayoutEntity)copy;
			layout.LayoutElements = new ArrayList(LayoutElements);
			layout.ImageData = ImageData == null ? null : (byte[])ImageData.Clone();
			base.doCopy(ref copy);
		}
	}

	/// <summary>
	/// The layout of a video wall screen.
	/// </summary>
	[Serializable]
	public class VideowallScreenLayoutEntity : LayoutEntity
	{
		public VideowallScreenLayoutEntity() : base(EntityType.VideowallLayout) { }
		protected override IEntity createCopy() { return new VideowallScreenLayoutEntity(); }
	}

	/// <summary>
	/// One entity on a layout. X, Y and Size are percent of the layout image width and height.
	/// </summary>
	[Serializable]
	public class LayoutElement
	{
		public long ID = -1;
		public float X;
		public float Y;
		public float Size = 5;
		public float RotationAngle;
		public bool Mirrored;
		public bool ShowLabelAlways;

		public LayoutElement() { }

		public LayoutElement(long id, float x, float y, float size, float rotationAngle)
		{
			ID = id;
			X = x;
			Y = y;
			Size = size;
			RotationAngle = rotationAngle;
		}
	}
}
