/*
 * Handler that configures nothing and delivers no pixels: SetMediaType reports success without
 * touching the filter, and GetImage reports an empty read.
 */
using System;
using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Klasse für den Emptyfilter (nur für Synchronlauf ohne Videoverarbeitung gedacht)
    /// </summary>
    class ImageHandlerNone : ImageHandler
    {
        #region "--Public--"
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ImageHandlerNone()
            : base()
        {
        }

        public override int SetMediaType(GenericSampleSourceFilterClasses.IGenericSampleConfig psc, int width, int height, int BufferSize)
        {
            return 0;
        }
        #endregion

        #region --callback--
        /// <summary>
        /// Each call writes zero bytes with timestamp 0, keeps Continue true so the stream goes on,
        /// and sets SEIEndMessage true.
        /// </summary>
        internal override  int GetImage(IntPtr ip, int iSize, out int iRead, out bool Continue, out bool SEIEndMessage, out bool SetDiscontinuityExplicit, out long Timestamp)
        {
            Continue = true;
            SEIEndMessage = true;
            SetDiscontinuityExplicit = false;
            iRead = 0;
            Timestamp = 0;
            return 0;
        }
        #endregion

    }
}
