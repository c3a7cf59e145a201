// Stand-in core server: the image blobs of the installation (entity images, the disabled and
// unavailable marks, the template the entity proxy copies for an image it cannot find) and the
// entity manager's blob requests GetBlobsByType, GetBlobByID, SetBlob and DeleteBlob. The data
// file lists the blobs (<blobs>); their pictures are blank placeholders of one colour, drawn at
// start-up as PNG in the three data slots of an image blob: native size, 16x16 and 32x32.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> A blob: ID, blob type and its data slots. </summary>
    public class InstBlob
    {
        public long ID;
        public long Type;
        public byte[][] Data;
    }

    public partial class Installation
    {
        public Dictionary<long, InstBlob> Blobs = new Dictionary<long, InstBlob>();

        private static readonly object drawLock = new object();

        /// <summary> Reads the blobs and draws their pictures (size: native pixels; color: ARGB hex). </summary>
        private void readBlobs(XElement blobs)
        {
            if (blobs == null)
                return;
            foreach (XElement b in blobs.Elements("blob"))
            {
                InstBlob blob = new InstBlob();
                blob.ID = (long)b.Attribute("id");
                blob.Type = (long)b.Attribute("type");
                int size = b.Attribute("size") == null ? 48 : (int)b.Attribute("size");
                Color color = Color.FromArgb(int.Parse((string)b.Attribute("color") ?? "FFFFFFFF", NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                blob.Data = new byte[][] { picture(size, color), picture(16, color), picture(32, color) };
                Blobs.Add(blob.ID, blob);
            }
        }

        private static byte[] picture(int size, Color color)
        {
            // GDI+ under Mono is not safe to drive from several threads at once.
            lock (drawLock)
            {
                using (Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppArgb))
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(color);
                    bmp.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }
    }

    public partial class CoreServer
    {
        private void registerBlobHandlers()
        {
            Register("GetBlobsByType", (s, req) =>
            {
                long type = asLong(Arg(req, 0));
                GObject rsp = Reply(req);
                foreach (InstBlob blob in _inst.Blobs.Values)
                {
                    if (blob.Type == type)
                        rsp.AddChild(blobToGObject(Struct("blob"), blob));
                }
                return rsp;
            });
            Register("GetBlobByID", (s, req) =>
            {
                InstBlob blob;
                if (!_inst.Blobs.TryGetValue(asLong(Arg(req, 0)), out blob))
                    throw new ServerError(ErrorCode.EntIDNotFound);
                return blobToGObject(Reply(req), blob);
            });
            Register("SetBlob", (s, req) =>
            {
                // [id, type, data slots]; a NULL slot is stored empty.
                InstBlob blob = new InstBlob();
                blob.ID = asLong(Arg(req, 0));
                blob.Type = asLong(Arg(req, 1));
                List<byte[]> slots = new List<byte[]>();
                foreach (GObject slot in Arg(req, 2).GetChildren())
                    slots.Add(slot.Status[GObject.STATUS.NULL] ? new byte[0] : slot.AsByteArray);
                blob.Data = slots.ToArray();
                lock (_inst)
                    _inst.Blobs[blob.ID] = blob;
                return result(req);
            });
            Register("DeleteBlob", (s, req) =>
            {
                lock (_inst)
                {
                    if (!_inst.Blobs.Remove(asLong(Arg(req, 0))))
                        throw new ServerError(ErrorCode.EntIDNotFound);
                }
                return result(req);
            });
        }

        /// <summary> id, type and the data slots. </summary>
        private static GObject blobToGObject(GObject g, InstBlob blob)
        {
            g.AddChild(new GObject("id", blob.ID));
            g.AddChild(new GObject("type", blob.Type));
            GObject data = Struct("data");
            foreach (byte[] slot in blob.Data)
                data.AddChild(new GObject("slot", slot));
            g.AddChild(data);
            return g;
        }
    }
}
