namespace SolneDor.IVS.CyreRixs
{
    using System;

    public partial class DShowPicture
    {
        /// <summary>
        /// Dewarps the last warped frame (MyWarpedSample, RGB24 of videowidth x videoheight) into
        /// MyDewarpedSample for a view of destwidth x destheight. A dewarping view (GrandEye or
        /// ImmerVision) is never attached in this repository, so the view is the warped frame
        /// itself at its own size.
        /// </summary>
        private void DoDewarping(int videowidth, int videoheight, int destwidth, int destheight)
        {
            lock (this.MyDewarpedSampleLock)
            {
                byte[] warped = this.MyWarpedSample;
                if (warped.Length != videowidth * videoheight * 3)
                    return;
                if (this.MyDewarpedSample.Length != warped.Length)
                    this.MyDewarpedSample = new byte[warped.Length];
                Buffer.BlockCopy(warped, 0, this.MyDewarpedSample, 0, warped.Length);
                this.DewarpingDestinationWidth = videowidth;
                this.DewarpingDestinationHeight = videoheight;
            }
        }
    }
}
