#pragma warning disable 1591  //Fehlende XML-Kommentare für öffentliche Member eines sichtbaren Typs

using System;
using SolneDor.IVS;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class VsCPA_ReferenceImage
    {
        public byte[] imageCompressed;
        public long time = -1;

        public VsCPA_ReferenceImage()
        {
            imageCompressed = new byte[0];
        }

        ~VsCPA_ReferenceImage()
        {

        }

        /// <summary>
        /// Only imageCompressed goes into the XML; the Image is rebuilt from it on every read.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Image ReferenceImage
        {
            get
            {
                System.Drawing.Image img = null;

                // An empty array means no stored image, and the getter returns null. Each read
                // decodes a new Image instance.
                if (imageCompressed.Length > 0)
                {
                    // Image.FromStream needs the stream to stay open for as long as the image is
                    // used, so this stream is left open here.
                    Stream memStream = new MemoryStream(imageCompressed);
                    if (memStream != null)
                    {

                        img = System.Drawing.Image.FromStream(memStream);
                    }
                }

                return img;
            }
            set
            {
                MemoryStream ms = new MemoryStream();
                // Whatever the source format, the image is always stored as JPEG. Because JPEG is
                // lossy, reading the image back and setting it again produces different bytes. A
                // null value throws here.
                value.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imageCompressed = ms.ToArray();
                ms.Close();
            }
        }

    };


    /// <summary>
    /// Repraesentiert eine Privacy Maske
    /// </summary>
    [Serializable]
    public class VsPrivacyMask
    {
        /// <summary>
        /// The default colour is opaque black.
        /// </summary>
        private Color maskColor = Color.FromArgb(255, 0, 0, 0);

        /// <summary>
        /// Gibt an oder setzt die statischen Privacy-Bereiche
        /// </summary>
        public UniversalRegionTypeCollection StaticAreas = new UniversalRegionTypeCollection();
        /// <summary>
        /// Gibt an oder setzt, ob die maske einer BW-Videoquelle angepasst werden soll.
        /// </summary>
        public Boolean PrivacyBW = false;
        /// <summary>
        /// Gibt an oder setzt, ob die Maske aktiv ist
        /// </summary>
        public Boolean Enabled;
        public int PrivacyDuration = 1;
        public int PrivacySensibility = 1;
        public int PrivacySize = 1;
        /// <summary>
        /// Gibt an oder setzt den Privacy-Modus
        /// </summary>
        public PrivacyMaskMode Mode;
        /// <summary>
        /// This array is excluded from the XML, from the equality checks and from Copy.
        /// </summary>
        [XmlIgnore]
        public byte[] StaticMaskByteArray;
        public int TransparencyLevel;
        public byte[] ReferenceImage = new byte[0];
        public Int64 ValidFrom;
        public Int64 ValidTill = TimeUtils.MaxAsLong;

        public VsPrivacyMask()
        {

        }

        ~VsPrivacyMask()
        {

        }

        /// <summary>
        /// Farbe der Privacymask
        /// </summary>
        [XmlIgnore]
        public Color MaskColor
        {
            get
            {
                return maskColor;
            }
            set
            {
                maskColor = value;
            }
        }

        /// <summary>
        /// Farbe der Privacymask
        /// </summary>
        public int MaskColorValue
        {
            get
            {
                try
                {
                    // Color.Empty is saved as 0, which reads back as transparent black (ARGB
                    // 0,0,0,0) rather than Empty.
                    if (maskColor != Color.Empty)
                        return maskColor.ToArgb();

                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                try
                {
                    this.maskColor = Color.FromArgb(value);
                }
                catch
                {
                    this.maskColor = Color.Black;
                }
            }
        }


        /// <summary>
        /// Überprüft, ob die Mask gleich zur angegebenen Mask ist.
        /// Es werden ausschließlich die Bereiche geprüft und nicht die Berechtigung, wer die Maske deaktivieren/aktivieren darf.
        /// Ebenso wird die Gültigkeit nicht geprüft.
        /// </summary>
        /// <param name="mask">Die zu vergleichende Maske</param>
        /// <returns>true für gleich, false für ungleich</returns>
        public bool EqualsIgnoreValidDates(VsPrivacyMask mask)
        {
            if (this.Enabled != mask.Enabled)
                return false;

            if (this.Mode != mask.Mode)
                return false;

            if (this.TransparencyLevel != mask.TransparencyLevel)
                return false;

            if (this.MaskColor != mask.MaskColor)
                return false;

            // The counts are compared first so that mask.StaticAreas[i] in the loop below stays in
            // range.
            if (this.StaticAreas.Count != mask.StaticAreas.Count)
                return false;
            
            if (this.PrivacyDuration != mask.PrivacyDuration)
                return false;

            if (this.PrivacySensibility != mask.PrivacySensibility)
                return false;

            if (this.PrivacySize != mask.PrivacySize)
                return false;

            if (this.PrivacyBW != mask.PrivacyBW)
                return false;

            // Areas are compared by position, so the same areas in a different order count as
            // unequal.
            for (int i = 0; i < this.StaticAreas.Count; i++)
            {
                if (!this.StaticAreas[i].Equals(mask.StaticAreas[i]))
                {
                    return false;
                }
            }

            if (!this.ByteArraysEqual(this.ReferenceImage, mask.ReferenceImage))
                return false;

            return true;
        }

        private bool ByteArraysEqual(byte[] b1, byte[] b2)
        {
            // The same reference, including both being null, counts as equal. Only one being null
            // counts as unequal.
            if (b1 == b2) return true;
            if (b1 == null || b2 == null) return false;
            if (b1.Length != b2.Length) return false;
            for (int i = 0; i < b1.Length; i++)
                if (b1[i] != b2[i]) return false;

            return true;
        }

        /// <summary>
        /// Determines whether the specified system.object is equal to the current instance.
        /// </summary>
        /// <param name="obj">System.Object, das mit der aktuellen Instanz verglichen werden soll</param>
        /// <returns>true wenn beide gleich sind</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            VsPrivacyMask mask = obj as VsPrivacyMask;
            if (mask == null)
                return false;

            if (!this.EqualsIgnoreValidDates(mask))
                return false;
          
            if (this.ValidFrom != mask.ValidFrom)
                return false;

            if (this.ValidTill != mask.ValidTill)
                return false;

            

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // The sum is formed as a long and then cast to int, so its high bits are dropped.
            return (int)(this.ValidFrom + this.ValidTill + this.StaticAreas.GetHashCode());
        }

        /// <summary>
        /// Return a string representation of the object.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PrivacyMask {0}, [{1},{2}] [{3},{4}]", Enabled ? "enabled" : "disabled", ValidFrom, ValidTill, TimeUtils.LongToDateTime(ValidFrom), TimeUtils.LongToDateTime(ValidTill));
        }

        /// <summary>
        /// Erstellt eine Kopie der PrivacyMask
        /// </summary>
        protected virtual VsPrivacyMask createCopy()
        {
            return new VsPrivacyMask();
        }

        /// <summary>
        /// Kopiert die Daten der aktuellen PrivacyMask in die angegebene PrivacyMask
        /// </summary>
        /// <param name="vsPrivacyMask">Ziel-PrivacyMask</param>
        protected virtual void doCopy(ref VsPrivacyMask vsPrivacyMask)
        {
            vsPrivacyMask.Enabled = this.Enabled;
            vsPrivacyMask.Mode = this.Mode;
            vsPrivacyMask.TransparencyLevel = this.TransparencyLevel;
            vsPrivacyMask.MaskColor = this.MaskColor;
            // The area collection is cloned so that changing the copy's areas leaves this mask
            // unchanged.
            vsPrivacyMask.StaticAreas = (UniversalRegionTypeCollection)this.StaticAreas.Clone();
            vsPrivacyMask.ValidFrom = this.ValidFrom;
            vsPrivacyMask.ValidTill = this.ValidTill;
            vsPrivacyMask.PrivacyBW = this.PrivacyBW;
            vsPrivacyMask.PrivacyDuration = this.PrivacyDuration;
            vsPrivacyMask.PrivacySensibility = this.PrivacySensibility;
            vsPrivacyMask.PrivacySize = this.PrivacySize;
            // If the source array is null, the target keeps the empty array it was created with,
            // so a copy never holds null here.
            if (this.ReferenceImage != null)
                vsPrivacyMask.ReferenceImage = (byte[])this.ReferenceImage.Clone();
        }

        /// <summary>
        /// Erstellt eine Kopie der Privacymask
        /// </summary>
        public virtual VsPrivacyMask Copy
        {
            get
            {
                VsPrivacyMask vsPrivacyMask = this.createCopy();

                this.doCopy(ref vsPrivacyMask);

                return vsPrivacyMask;
            }
        }
    };
}
