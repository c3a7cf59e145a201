using System;
using System.Collections.Generic;
using System.Net;

namespace SolneDor.IVS.Utils
{
    /// <summary> Lists and downloads the files a device keeps on its FTP server. </summary>
    internal interface IFtpHandler
    {
        string GetLastErrorMsg();
        bool IsAvailable();
        bool GetDirectoryListing(out IEnumerable<FtpFileInfo> files, out FtpStatusCode status);
        bool SaveFile(FtpFileInfo file, string localPath, Action<float> updateCallback, out FtpStatusCode status);
    }

    /// <summary> One file of an FTP directory listing. </summary>
    internal class FtpFileInfo
    {
        public string Name;
        /// <summary> Size in bytes, -1 when the listing gave none. </summary>
        public long Size;
        public DateTime Date;
    }
}
