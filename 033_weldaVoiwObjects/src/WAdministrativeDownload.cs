using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Base class defining templates for downloading admin configurations 
    /// </summary>
    public abstract class WAdministrativeDownload
    {
        /// <summary>
        /// Used only when a subclass never assigns the interval itself; the constructor always
        /// overwrites it.
        /// </summary>
        private const int DEFAULT_HOURS_TO_DOWNLOAD = 12;

        /// <summary>
        /// Initialize an instance of WAdministrativeDownload
        /// </summary>
        /// <param name="hoursToDownload">The min interval in hours of subsequence downloads since the last download. Specify 0 to 
        /// ignore the time threshold and download as soon as possible
        /// </param>
        protected WAdministrativeDownload(int hoursToDownload)
        {
            this.hoursToDownload = hoursToDownload;
            this.IgnoreTimeThreshold = false;
        }

        public bool IgnoreTimeThreshold { get; set; }

        /// <summary>
        /// The name of mutex shared by other instance downloads of WAdministrativeDownload
        /// </summary>
        protected abstract String MutexName { get; }

        /// <summary>
        /// Check the time the file is last downloaded and compare it with and configurable time threshold 
        /// </summary>
        /// <returns></returns>
        protected bool TimeToDownload(DateTime timeLastDownloaded)
        {
            // Overrides the interval entirely, so every call downloads.
            if (IgnoreTimeThreshold) return true;

            // Uses local time, so a clock or daylight-saving change shifts the interval. For
            // example, a last download 12.5 hours ago with an interval of 12 returns true, while
            // exactly 12 hours returns false. With an interval of 0, any past time qualifies.
            var hoursElapsedSinceLastDownload = (DateTime.Now - timeLastDownloaded).TotalHours;
            return (hoursElapsedSinceLastDownload > hoursToDownload);
        }

        /// <summary>
        /// Commence downloading of the item asynchronously
        /// </summary>
        /// <param name="clientProcId">The process ID of the WorkClient initializing the instance of WAdministrativeDownload</param>
        public async Task DownloadAsync(Int32 clientProcId, WAdministrativeDownloadCookie cookie)
        {
            // Moves the blocking wait and the download onto a pool thread so the caller is not
            // blocked.
            await Task.Run(() => BlockedDownload(clientProcId, cookie));
        }

        /// <summary>
        /// Concrete download actions are performed in this function
        /// </summary>
        /// <param name="clientProcId"></param>
        public abstract void ExecuteDownload(Int32 clientProcId, WAdministrativeDownloadCookie cookie);

        /// <summary>
        /// Block-waiting download action. Will not return until exclusive access granted or time out. 
        /// </summary>
        /// <param name="clientProcId"></param>
        private void BlockedDownload(Int32 clientProcId, WAdministrativeDownloadCookie cookie)
        {
            // Named system semaphore with a single slot, shared by every process that uses the
            // same MutexName. Only one download with that name runs at a time, machine-wide.
            using (var semaphore = new System.Threading.Semaphore(1, 1, MutexName))
            {
                // Tries once without waiting, then waits up to 60 seconds. On timeout the download
                // is skipped silently.
                if (semaphore.WaitOne(0) || semaphore.WaitOne(60000))
                {
                    try
                    {
                        ExecuteDownload(clientProcId, cookie);
                    }
                    catch (Exception e)
                    {
                        // Exceptions are logged and swallowed so that Release below still runs and
                        // the slot is freed.
                        Log.PublishException(ExceptionType.WorkGeneric, e, string.Format("{0}::{1}", MethodBase.GetCurrentMethod().DeclaringType, MethodBase.GetCurrentMethod().Name), 0);
                    }
                    // Must run exactly once per successful WaitOne; a missed release blocks other
                    // instances until the handle closes.
                    semaphore.Release(1);
                }
            }
        }

        private int hoursToDownload = DEFAULT_HOURS_TO_DOWNLOAD; //the number of hours to elapse between two sucessive downloads
    }

    /// <summary>
    /// Cookie class used in WAdministrativeDownload implementations. To be extended if additional parameters are needed. 
    /// </summary>
    public class WAdministrativeDownloadCookie
    {
        public IWWeldaVoServer Server { get; set; }
    }
}
