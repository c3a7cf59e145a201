/*
 * Holds everything needed to print one camera image: the image, when it was taken and printed, the
 * installation, camera, user and comment, plus optional extra text rows. Both constructors set the
 * same fields and differ only in where the user name comes from.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// container for printing information
    /// </summary>
    public class PrintingInformation
    {              
        public System.Drawing.Image Image;
        public System.DateTime ImageTimeStamp;
        public Guid InstallationID;
        public long CameraID;
        public string CameraName;
        public System.DateTime PrintTimeStamp;
        public string UserName;
        public string Comment;
        /// <summary>
        /// Neither constructor sets either list, so both may stay null.
        /// </summary>
        public IEnumerable<string> AdditonalInfo1;
        public IEnumerable<string> AdditonalInfo2;

        public PrintingInformation(Image image, DateTime time, Guid installationID, long camID, string camName, string comment)
        {
            Image = image;
            ImageTimeStamp = time;
            InstallationID = installationID;
            CameraID = camID;
            CameraName = camName;
            // Stamped when the object is built, not when the page prints.
            PrintTimeStamp = DateTime.Now;
            // Requires an auth proxy for this installation that exposes UserInfo.
            UserName = CoreServiceHelper.GetIAuthMgrProxy(installationID).UserInfo.Name;
            Comment = comment;           
        }

        public PrintingInformation(Image image, DateTime time, Guid installationID, long camID, string camName, string userName, string comment)
        {
            Image = image;
            ImageTimeStamp = time;
            InstallationID = installationID;
            CameraID = camID;
            CameraName = camName;
            PrintTimeStamp = DateTime.Now;
            UserName = userName;
            Comment = comment;
        }

        #region OVERRIDES
        public override string ToString()
        {
            // Reads Image.Width and Height, so Image must be non-null.
            return CameraName + " ( " + Image.Width + "x" + Image.Height + " )";
        }
        #endregion OVERRIDES
    }
}
