using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Binary data object, which is stored by the core services.
	/// </summary>
	public interface IBlob
	{
		/// <summary> Installation id of the blob. </summary>
		Guid InstallationID { get; }
		/// <summary> Id of the blob. </summary>
		long ID { get; set; }
		/// <summary> Type of the blob. </summary>
		long Type { get; set; }
		/// <summary> Length of the data. </summary>
		int DataLength { get; }
		/// <summary> Returns the data at the specified index. </summary>
		byte[] GetData(int index);
		/// <summary> Sets the data at the specified index. </summary>
		void SetData(int index, byte[] data);
	}

	/// <summary>
	/// Blob, which holds an image.
	/// </summary>
	public interface IImageBlob : IBlob
	{
		/// <summary> Returns the image scaled to the specified size. </summary>
		Image GetImage(int size);
		/// <summary> Returns the image scaled to the specified width and height. </summary>
		Image GetImage(int width, int height);
		/// <summary> Returns the image with an overlay taken from another media. </summary>
		Image GetImageWithOverlay(int size, long mediaIDForOverlay, int overlaySize);
		/// <summary> Returns the image with a centered overlay taken from another media. </summary>
		Image GetImageWithOverlayCentered(int size, long mediaIDForOverlay, int overlaySize);
		/// <summary> Stores the image in the specified format. </summary>
		void SetImage(Image img, ImageFormat format);
		/// <summary> Stores raw image data. </summary>
		bool SetImageData(byte[] data);
		/// <summary> Stores raw image data of the specified size. </summary>
		bool SetImageData(byte[] data, Size size);
	}
}
