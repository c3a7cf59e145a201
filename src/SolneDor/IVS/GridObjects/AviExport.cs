using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// Writes the frames of an old-style archive tile's AVI export into a file: a RIFF AVI with one
	/// Motion-JPEG video stream at the given frame rate, each added image scaled to the given size.
	/// </summary>
	public class AviExport
	{
		private FileStream file;
		private BinaryWriter w;
		private int width, height, framerate;
		private long moviStart;
		private readonly List<long> offsets = new List<long>();
		private readonly List<int> sizes = new List<int>();

		/// <param name="hwnd">the window that asked for the export (no codec dialog is shown)</param>
		public Error OpenAvi(IntPtr hwnd, string name, int framerate, int width, int height)
		{
			if (framerate <= 0 || width <= 0 || height <= 0)
				return new Error(ErrorCode.SRPCArgInvalid);
			try
			{
				file = new FileStream(name, FileMode.Create, FileAccess.ReadWrite);
			}
			catch (Exception)
			{
				return Error.Unknown;
			}
			w = new BinaryWriter(file);
			this.framerate = framerate;
			this.width = width;
			this.height = height;
			writeHeaders();
			moviStart = file.Position;
			return Error.OK;
		}

		public Error AddImage(Image image)
		{
			if (w == null || image == null)
				return Error.Unknown;
			byte[] jpeg;
			using (Bitmap frame = new Bitmap(width, height, PixelFormat.Format24bppRgb))
			using (MemoryStream ms = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(frame))
					g.DrawImage(image, 0, 0, width, height);
				frame.Save(ms, ImageFormat.Jpeg);
				jpeg = ms.ToArray();
			}
			offsets.Add(file.Position - (moviStart - 4));
			sizes.Add(jpeg.Length);
			w.Write(Encoding.ASCII.GetBytes("00dc"));
			w.Write(jpeg.Length);
			w.Write(jpeg);
			if (jpeg.Length % 2 == 1)
				w.Write((byte)0);
			return Error.OK;
		}

		public Error CloseAvi()
		{
			if (w == null)
				return Error.Unknown;
			long moviEnd = file.Position;
			w.Write(Encoding.ASCII.GetBytes("idx1"));
			w.Write(offsets.Count * 16);
			for (int i = 0; i < offsets.Count; i++)
			{
				w.Write(Encoding.ASCII.GetBytes("00dc"));
				w.Write(0x10);
				w.Write((int)offsets[i]);
				w.Write(sizes[i]);
			}
			long end = file.Position;
			patch(4, (int)(end - 8));
			patch(moviStart - 8, (int)(moviEnd - moviStart + 4));
			patch(48, offsets.Count);
			patch(140, offsets.Count);
			w.Close();
			w = null;
			file = null;
			return Error.OK;
		}

		private void patch(long at, int value)
		{
			file.Position = at;
			w.Write(value);
			file.Position = file.Length;
		}

		private void fourcc(string s)
		{
			w.Write(Encoding.ASCII.GetBytes(s));
		}

		/// <summary> RIFF/AVI, hdrl with avih (frame count at 48), strl with strh (length at 140) and strf, then the movi list. </summary>
		private void writeHeaders()
		{
			fourcc("RIFF"); w.Write(0); fourcc("AVI ");
			fourcc("LIST"); w.Write(4 + 64 + 12 + 64 + 48); fourcc("hdrl");
			fourcc("avih"); w.Write(56);
			w.Write(1000000 / framerate); w.Write(0); w.Write(0); w.Write(0x10);
			w.Write(0); w.Write(0); w.Write(1); w.Write(0);
			w.Write(width); w.Write(height); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
			fourcc("LIST"); w.Write(4 + 64 + 48); fourcc("strl");
			fourcc("strh"); w.Write(56);
			fourcc("vids"); fourcc("MJPG"); w.Write(0); w.Write(0); w.Write(0);
			w.Write(1); w.Write(framerate); w.Write(0); w.Write(0);
			w.Write(0); w.Write(-1); w.Write(0);
			w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
			fourcc("strf"); w.Write(40);
			w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
			fourcc("MJPG"); w.Write(width * height * 3); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
			fourcc("LIST"); w.Write(0); fourcc("movi");
		}
	}
}
