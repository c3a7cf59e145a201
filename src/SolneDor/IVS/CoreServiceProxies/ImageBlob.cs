/*
 * Keeps one image in several encoded sizes, as a list of byte arrays keyed by pixel size, and
 * exposes them through three slots: 0 for the native image, 1 for 16x16 and 2 for 32x32. SetData
 * and the copy constructor route bytes into the list through SetImageData, which replaces the
 * entry of the same size or appends a new one. The overload without a size decodes the bytes to
 * learn their dimensions. GetData maps a slot back to a stored entry, while GetImage picks the
 * best-fitting entry for a requested size, decodes it and scales it. The overlay methods draw a
 * second image, fetched by ID through ImageBlobHelper for the same installation, on top of
 * GetImage's result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies
{
	public class ImageBlob : IImageBlob, IBlob
	{
		public Guid InstallationID { get; internal set; }

		/// <summary>
		/// One encoded image with its pixel size; the size is the key that SetImageData matches on
		/// and GetData selects by.
		/// </summary>
		private class ImageInfo
		{
			public byte[]			ImageData;
			public System.Drawing.Size	ImageSize;

			public ImageInfo()
			{
				ImageData = new byte[0];
				ImageSize = Size.Empty;
			}

			public ImageInfo(System.Drawing.Size size, byte[] data)
			{
				ImageSize = size;
				this.ImageData = data;
			}
		}

		private const string _class = "ImageBlob";
		private List<ImageInfo> _imageInfos;
		/// <summary>
		/// Slot indexes shared by GetData, SetData and the copy constructor; DataLength reports
		/// these three slots.
		/// </summary>
		private const int INDEX_NATIVE = 0;
		private const int INDEX_16PX = 1;
		private const int INDEX_32PX = 2;

		private long _id;
		private long _type;

        protected virtual String getName()
        {
            return _class + "<" + ID + ">";
        }

        public ImageBlob(Guid installationID)
		{
			_imageInfos = new List<ImageInfo>();
			InstallationID = installationID;
		}

		/// <summary>
		/// Another ImageBlob has its entries copied into new ImageInfo objects that share the same
		/// byte arrays. Any other blob is read slot by slot, skipping empty slots. Slot 0 goes
		/// through the decoding overload, so its bytes must form a readable image.
		/// </summary>
		public ImageBlob(IBlob blob)
			: this(blob.InstallationID)
		{
			ID = blob.ID;
			Type = blob.Type;

			if (blob is ImageBlob)
			{
				foreach (ImageInfo info in ((ImageBlob)blob)._imageInfos)
				{
					_imageInfos.Add(new ImageInfo(info.ImageSize, info.ImageData));
				}
			}
			else
			{
				byte[] data = blob.GetData(INDEX_NATIVE);
				if (data != null && data.Length > 0)
				{
					SetImageData(data);
				}
				data = blob.GetData(INDEX_16PX);
				if (data != null && data.Length > 0)
				{
					SetImageData(data, new Size(16, 16));
				}
				data = blob.GetData(INDEX_32PX);
				if (data != null && data.Length > 0)
				{
					SetImageData(data, new Size(32, 32));
				}
			}
		}

		public long ID
		{
			get { return _id; }
			set { _id = value; }
		}


		public long Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int DataLength
		{
			get { return 3; }
		}

		public byte[] GetData(int index)
		{
			// A matching 16 or 32 entry is preferred; otherwise the first entry that is neither
			// 16 nor 32 square is returned for any index.
			foreach (ImageInfo info in _imageInfos)
			{
				if (index == INDEX_16PX && info.ImageSize == new Size(16, 16))
				{
					return info.ImageData;
				}
				if (index == INDEX_32PX && info.ImageSize == new Size(32, 32))
				{
					return info.ImageData;
				}
			}
			foreach (ImageInfo info in _imageInfos)
			{
				if (info.ImageSize != new Size(16, 16) && info.ImageSize != new Size(32, 32))
				{
					return info.ImageData;
				}
			}
			// Returns an empty array, not null, when nothing matches. For example, with 16x16 and
			// 64x64 entries, index 1 gives the 16x16 data, while index 0 and index 2 both give the
			// 64x64 data.
			return new byte[0];
		}

		/// <summary>
		/// Any index other than 1 or 2 goes through the decoding overload, so its data must be
		/// empty or a readable image.
		/// </summary>
		public void SetData(int index, byte[] data)
		{
			if (index == INDEX_16PX)
			{
				SetImageData(data, new Size(16, 16));
			}
			else if (index == INDEX_32PX)
			{
				SetImageData(data, new Size(32, 32));
			}
			else
			{
				SetImageData(data);
			}
		}

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// loads an image matching the requested size
        /// </summary>
        /// <param name="size">the size of the requested image</param>
        /// <returns>a matching image</returns>
        public System.Drawing.Image GetImage(int size)
        {
            return GetImage(size, size);
        }
		/// <summary>
		/// Picks an entry that covers the request in both dimensions with the smallest summed
		/// excess of width plus height. A 16x16 entry only qualifies when both requested sides are
		/// at most 16. For a 24x24 request with 16x16, 32x32 and 64x64 entries, the 16x16 entry is
		/// skipped, 32x32 gives an excess of 16 and 64x64 gives 80. So 32x32 is decoded and then
		/// scaled down to 24x24.
		/// </summary>
		public System.Drawing.Image GetImage(int width, int height)
		{
			string _method = "["+getName()+".GetImage]";
			Image ret;
			if (_imageInfos.Count == 0)
			{
				ret = new Bitmap(1, 1);
			}
			else
			{
				byte[] data = new byte[0];
				// Starts at the maximum so the first qualifying entry is always taken.
				int diff = Int32.MaxValue;
				byte[] largest = new byte[0];
				int size = 0;
				foreach (ImageInfo imageInfo in _imageInfos)
				{
					int newSize = imageInfo.ImageSize.Height * imageInfo.ImageSize.Width;
					// Tracks the entry with the largest area and non-empty data, as a fallback
					// when nothing covers the request.
					if (newSize > size && imageInfo.ImageData!=null && imageInfo.ImageData.Length>0)
                    {
						size = newSize;
						largest = imageInfo.ImageData;
					}
					if (imageInfo.ImageSize.Width == 16 && imageInfo.ImageSize.Height == 16)
					{
						// if a 16x16 image is available: 
						// only use them if a 16x16 image is requested; 
						// otherwise "ideal size" is better than undersize of this zoom dependent image.
						if (width <= 16 && height <= 16)
						{
							int d = imageInfo.ImageSize.Width - width + imageInfo.ImageSize.Height - height;
							if (d < diff)
							{
								data = imageInfo.ImageData;
								diff = d;
							}
						}
					}
					else if (imageInfo.ImageSize.Width >= width && imageInfo.ImageSize.Height >= height)
					{
						int d = imageInfo.ImageSize.Width - width + imageInfo.ImageSize.Height - height;
						if (d < diff)
						{
							data = imageInfo.ImageData;
							diff = d;
						}
					}
				}
                // No entry covered the request, so the largest image is used and scaled
                // afterwards.
                if (data.Length == 0)
                {
                    data = largest;
                }
                if (data == null || data.Length == 0)
                {
                    ret = new Bitmap(1, 1);
                }
                else
                {
                    ret =  Image.FromStream(new MemoryStream(data));
                }
			}
			// resize image if needed
			if (width > 0 && height > 0 )
			{
				if ((ret.Width != width || ret.Height != height))
				{
					ret = IVS.Globals.ImageHelperClass.ResizeImage(ret, width, height);
				}
			}
			return ret;
		}

        /// <summary>
        /// Works like GetImage, but also merges another image into it, to be used for example for alarm symbols in solnedor tree
        /// </summary>
        /// <param name="size">Size of the returned image</param>
        /// <param name="mediaIDForOverlay">ID of the image, to be merged</param>
        /// <param name="overlaySize">Size of the merged overlay image</param>
        /// <returns>The mix of this image and the requested merge-symbol</returns>
        public Image GetImageWithOverlay(int size, long mediaIDForOverlay, int overlaySize)
        {
            string _method = "[" + getName() + ".GetImageWithOverlay]";
            if (size <= 1)
            {
                return new Bitmap(1, 1);
            }

            

            Image img = GetImage(size);


            Image overlay = ImageBlobHelper.GetImage(InstallationID, mediaIDForOverlay, overlaySize);

            Bitmap ret = new Bitmap(size, size);


            try
            {
                Graphics g = Graphics.FromImage(ret);
                g.DrawImage(img, 0, 0, size, size);
                g.DrawImage(overlay, 0, 0, overlaySize, overlaySize);
            }
            catch(Exception e)
            {
                _log.Error(_method + " " + img + " " + overlay, e);
            }

            return ret;
        }

        public Image GetImageWithOverlayCentered(int size, long mediaIDForOverlay, int overlaySize)
        {
            string _method = "[" + getName() + ".GetImageWithOverlay]";
            if (size <= 1)
            {
                return new Bitmap(1, 1);
            }

            Image img = GetImage(size);
            Image overlay = ImageBlobHelper.GetImage(InstallationID, mediaIDForOverlay, overlaySize);
            Bitmap ret = new Bitmap(size, size);
            // Offsets the overlay so it sits in the middle; for size 32 and overlaySize 12, it is
            // drawn from 10 to 22 on both axes. An overlay larger than the image is drawn from 0.
            int center = (size - overlaySize) / 2;
            if (center < 0)
            {
                center = 0;
            }
            if (center + overlaySize > size)
            {
                center = 0;
            }
            try
            {
                Graphics g = Graphics.FromImage(ret);
                g.DrawImage(img, 0, 0, size, size);
                g.DrawImage(overlay, center,center, overlaySize, overlaySize);
            }
            catch (Exception e)
            {
                _log.Error(_method + " " + img + " " + overlay, e);
            }

            return ret;
        }


        /// <summary>
        /// Re-encodes the image in the given format and stores it under its own pixel size,
        /// replacing any entry of that size.
        /// </summary>
        public void SetImage(Image img, ImageFormat format)
		{	
				MemoryStream ms = new MemoryStream();
				img.Save(ms, format);
				byte[] data = ms.ToArray();
				SetImageData(data, img.Size);
		}	

		/// <summary>
		/// Empty data is stored under the placeholder's 1x2 size, so it does not take the 16x16 or
		/// 32x32 slot. Bytes that cannot be decoded make Image.FromStream throw, and the exception
		/// reaches the caller.
		/// </summary>
		public bool SetImageData(byte[] data)
		{
            Image img;
            if (data.Length == 0)
            {
                //no db-entry available, create new one for videowall/cameragroups
                img = new Bitmap(1, 2);
            }
            else
            {
                img = Image.FromStream(new MemoryStream(data));
                if (img == null)
                    return false;
            }
            int width = img.Width;
            int height = img.Height;
            return SetImageData(data, new Size(width, height));

		}

		/// <summary>
		/// Replaces the data of the entry with an equal size, or appends a new entry, so each size
		/// appears at most once; the result is always true.
		/// </summary>
		public bool SetImageData(byte[] data, Size size)
		{
			bool newInfo = true;

			foreach (ImageInfo info in _imageInfos)
			{
				if (info.ImageSize.Equals(size))
				{
					info.ImageData = data;
					newInfo = false;
					break;
				}
			}

			if (newInfo)
			{
				_imageInfos.Add(new ImageInfo(size, data));
			}

			return true;
		}
    }
}
