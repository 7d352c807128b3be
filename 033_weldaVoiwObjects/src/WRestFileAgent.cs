/*
 * Downloads a file from an absolute URL to a local path through the REST connector. The target
 * folder is created when it is missing; otherwise an existing file is reset to normal attributes
 * so it can be overwritten. The download request then runs, and its returned status code decides
 * success.
 */
using System;
using System.IO;
using System.Linq;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    public class WRestFileAgent : WRestAgentBase, IWRestFileAgent, IDisposable
    {
        private bool disposedValue;

        public static Func<IWRestConnector, IWRestFileAgent> CreateInstance = (c) => { return new WRestFileAgent(c); };

        public WRestFileAgent(IWRestConnector c) : base(c)
        {}

        #region file
        /// <summary>
        /// Download a file from the given URL.
        /// </summary>
        /// <param name="fileUrl">the url of the download file</param>
        /// <param name="localFilePath">path of file to save</param>
        /// <returns>success(HTTP status code is 200) or failure(HTTP status code is not 200)</returns>
        public bool DownloadFile(string fileUrl, string localFilePath)
        {
            Log.TraceEnter(0);

            var success = false;

            // Throws for anything other than a well-formed absolute URI, before any folder is
            // touched.
            if (!Uri.IsWellFormedUriString(fileUrl, UriKind.Absolute))
            {
                throw new ArgumentOutOfRangeException("fileUrl");
            }

            var dirPath = Path.GetDirectoryName(localFilePath);
            // When the folder has just been created, no file can exist in it yet, so the attribute
            // reset is skipped.
            if (!IWorkDirectory.Exists(dirPath))
            {
                IWorkDirectory.CreateDirectory(dirPath);
            }
            else if (IWorkFile.Exists(localFilePath))
            {
                IWorkFile.SetAttributes(localFilePath, FileAttributes.Normal);
            }

            var rsp = new WRestFileDownload() { Connector = RestConnector };
            var responseCode = Convert.ToInt32(rsp.Get(fileUrl, localFilePath));
            PostRequest(rsp);

            // Only exactly 200 counts as success; for example, 206 or 304 returns false.
            success = (responseCode == 200);
            Log.TraceExit($"{success}");
            return success;
        }
        #endregion file

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable Support
    }
}
