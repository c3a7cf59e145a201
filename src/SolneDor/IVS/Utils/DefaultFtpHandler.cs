/*
 * Talks to a video device over FTP through FtpWebRequest. Subclasses supply the remote working
 * directory through FtpPath, and the base class builds each URL from the entity's host and
 * optional credentials. Listing, availability checks and downloads all go through the ref-Stream
 * ftpRequest. That method copies the response body into a caller's stream, reports progress, and
 * turns any exception into ActionAbortedLocalProcessingError plus _lastError. The byte-array
 * overload buffers the body in memory for listings, which fromLine parses line by line into
 * FtpFileInfo entries.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.IO;
using System.Text;

using log4net;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    internal abstract class DefaultFtpHandler : IFtpHandler
    {
        /// <summary>
        /// Name used as the log prefix through getName, which subclasses may override to report
        /// their own name.
        /// </summary>
        private const string _class = "DefaultFtpHandler";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the message of the latest failure, from either SaveFile's name check or an
        /// ftpRequest exception; a later success does not clear it.
        /// </summary>
        protected string _lastError;
        protected VideoServerEntity _vsEntity;
        /// <summary>
        /// Remote directory appended to the host part of every URL. Downloads append the file name
        /// straight after it, so it needs to end with a slash.
        /// </summary>
        protected abstract string FtpPath { get; }


        protected virtual string getName()
        {
            return _class;
        }

        public DefaultFtpHandler(VideoServerEntity entity)
        {
            _vsEntity = entity;
        }

        // IFtpHandler
        public virtual string GetLastErrorMsg()
        {
	        return _lastError;
        }

        /// <summary>
        /// Any status except Undefined or the local-error code counts as reachable. ftpRequest maps
        /// every exception, including FTP error replies that FtpWebRequest raises as WebException,
        /// to ActionAbortedLocalProcessingError, so a failed request means unavailable.
        /// </summary>
        public virtual bool IsAvailable()
        {
            byte[] response;// ignored
            //ping is currently not allowed in basler ftp; so we have to do ftpping 
            //have to use ftpRequest... probably normal ftping would log you out on device ftp (single slot)
            FtpStatusCode responseStatus = ftpRequest(WebRequestMethods.Ftp.ListDirectory
                , createUrl()
               , null
                , out response);
            //Pingable
            return responseStatus != FtpStatusCode.Undefined
                && responseStatus != FtpStatusCode.ActionAbortedLocalProcessingError;
        }

        public bool GetDirectoryListing(out IEnumerable<FtpFileInfo> files, out FtpStatusCode status)
        {
            files = null;
            //create request to folder
            byte[] response;
            status = ftpRequest(WebRequestMethods.Ftp.ListDirectoryDetails
                , createUrl()
                , null
                , out response);
            // Only OpeningData counts as success; otherwise files stays null and status tells the
            // caller why.
            if(status != FtpStatusCode.OpeningData) return false;

            //parse response
            var resultString = Encoding.UTF8.GetString(response);
            var ret = new List<FtpFileInfo>();
            // Splitting on '\n' and trimming '\r' handles both line endings; blank lines yield
            // null from fromLine and are skipped.
            foreach (var line in resultString.Split('\n'))
            {
                var fileInfo = fromLine(line.TrimEnd('\r'));
                if (fileInfo != null) ret.Add(fileInfo);
            }
            files = ret;
            return true;
        }

        public bool SaveFile(FtpFileInfo file, string localPath, Action<float> updateCallback, out FtpStatusCode status)
        {
            status = FtpStatusCode.Undefined;
            if(file == null)return false;
            // Rejects empty names, '.', '..' and anything with a directory part, so the file can
            // only be written directly into localPath and the remote path stays inside FtpPath.
            if (!isPlainFileName(file.Name))
            {
                _lastError = string.Format("Invalid file name: {0}", file.Name);
                _log.ErrorFormat("[{0}.{1}] {2}", getName(), "SaveFile", _lastError);
                return false;
            }
            //copy file from device to pc
            string path = Path.Combine(localPath, file.Name);

            // The local stream goes by ref to ftpRequest, which writes into it but leaves flushing
            // and closing to this method.
            Stream outPut = File.OpenWrite(path);
            status = ftpRequest(WebRequestMethods.Ftp.DownloadFile
                , createUrl() + file.Name
                , updateCallback
                , ref outPut);
            //flush and close stream
            outPut.Flush();
            outPut.Close();
            outPut.Dispose();
            return true;
        }

        protected virtual string createUrl()
        {
            string ftpUrlString;
            if (_vsEntity.UseAuthorization)
            {
                // The host is argument 0 but is placed after the user and password, producing the
                // user:password@host form.
                ftpUrlString = string.Format("ftp://{1}:{2}@{0}",
                    _vsEntity.HardwareHost,
                    _vsEntity.User,
                    _vsEntity.Password);
            }
            else
            {
                ftpUrlString = string.Format("ftp://{0}", _vsEntity.HardwareHost);
            }

            return ftpUrlString + FtpPath;
        }

        protected FtpFileInfo fromLine(string line)
        {
            //We get lines in following format: 
            //-rwxr-xr-x 1 ftp ftp 0 Jan 01 1980 111024_090304_M.mp4
            const int fileInfo_Args_Count = 5;

            // Tokens are taken from the end because name, date and size sit last. Walking
            // backwards and skipping the empty strings left by repeated spaces fills lineAsArr as
            // name, year-or-time, day, month, size.
            string[] fileInfoParts = line.Split(' ');
            //remove spaces
            string[] lineAsArr = new string[fileInfo_Args_Count];

            int length = fileInfoParts.Length;
            int counter = 0;
            for (int i = length - 1; i > 0; i--)
            {
                if (fileInfoParts[i] != "")
                {
                    lineAsArr[counter++] = fileInfoParts[i];
                    if (counter == fileInfo_Args_Count) break;
                }
            }


            FtpFileInfo ret = new FtpFileInfo();
            //parse file name
            ret.Name = lineAsArr[0];

            //parse file size
            long size;
            if (long.TryParse(lineAsArr[4], out size)) { ret.Size = size; }
            else { ret.Size = -1; }

            //parse file modify date
            DateTime date;
            string stringForParse;
            // For the sample line the tokens are the name, "1980", "01", "Jan" and "0", giving
            // size 0 and the date text "Jan 01 1980". A time such as "09:03" in the year slot
            // means the listing omitted the year, so the current year is filled in.
            if (!string.IsNullOrEmpty(lineAsArr[1]) && lineAsArr[1].Contains(":"))
            {
                stringForParse = string.Format("{0} {1} {2} {3}",
                    lineAsArr[3], //Month
                    lineAsArr[2], //Day
                    DateTime.Now.Year.ToString(),
                    lineAsArr[1]); //Time
            }
            else
            {
                stringForParse = string.Format("{0} {1} {2}",
                    lineAsArr[3], //Month
                    lineAsArr[2], //Day
                    lineAsArr[1]); //Year
            }
            if (DateTime.TryParse(stringForParse, out date))
            {
                ret.Date = date;
            }
            else
            {
                // Unparseable dates become DateTime.MinValue instead of dropping the entry.
                ret.Date = DateTime.MinValue;
            }


            // A blank line fills no tokens, so the name is null and the line is dropped.
            if (!string.IsNullOrEmpty(ret.Name)) return ret;
            return null;
        }

        private static bool isPlainFileName(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == "..") return false;
            return Path.GetFileName(name) == name;
        }

        /// <summary>
        /// Replaces everything between the scheme and the last '@' with ***, so log lines show the
        /// host and path but not the user or password; URLs without credentials pass through
        /// unchanged.
        /// </summary>
        private static string hideCredentials(string url)
        {
            if (url == null) return null;
            int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            int at = url.LastIndexOf('@');
            if (schemeEnd < 0 || at < schemeEnd) return url;
            return url.Substring(0, schemeEnd + 3) + "***" + url.Substring(at);
        }

        /// <summary>
        /// Writes the response body into the caller's stream and leaves that stream open. The
        /// returned status is read from the response before the body is copied.
        /// </summary>
        protected FtpStatusCode ftpRequest(string method, string url, Action<float> updateCallback, ref Stream stream)
        {
            FtpStatusCode responseStatus;
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
                request.Method = method;

                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                long responseSize = response.ContentLength;
                responseStatus = response.StatusCode;
                _log.DebugFormat("[{0}.{1}] {2} : {3}", getName(), "ftpRequest", hideCredentials(url), responseStatus);
                Stream resultStream = response.GetResponseStream();
                try
                {
                    // Copies in 32 KB chunks. Progress is the running byte count over
                    // ContentLength, so 16384 of 65536 bytes reports 25.
                    byte[] buffer = new byte[32768];
                    int read;
                    //read response
                    int bytesRead = 0;
                    while ((read = resultStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        //copy result to stream
                        stream.Write(buffer, 0, read);

                        if (updateCallback != null)
                        {
                            bytesRead += read;
                            updateCallback((100.0f * bytesRead) / responseSize);
                        }
                    }
                }
                finally
                {
                    if (resultStream != null) resultStream.Dispose(); // also closes it, according to documentation
                }
                // A final 100 is reported once the body has been fully read.
                if (updateCallback != null) updateCallback(100.0f);
            }
            catch (Exception e)
            {
                _lastError = e.Message;
                string errorString = string.Format("[{0}.{1}] Exception on {2} : {3}", getName(), "ftpRequest", hideCredentials(url), e.Message);
                _log.Error(errorString);
                // Every exception, including FTP error replies, is reported as this status, which
                // IsAvailable treats as unreachable.
                responseStatus = FtpStatusCode.ActionAbortedLocalProcessingError;
            }
            return responseStatus;
        }

        protected FtpStatusCode ftpRequest(string method, string url, Action<float> updateCallback, out byte[] response)
        {
            // The MemoryStream collects the body. Its bytes are returned even when the request
            // fails, so response then holds whatever was read, often nothing.
            Stream stream = new MemoryStream();
            //Some emtpy Response
            response = new byte[0];
            FtpStatusCode result = ftpRequest(method, url, updateCallback, ref stream);
            //Set response
            response = ((MemoryStream)stream).ToArray();
            return result;
        }
    }
}
