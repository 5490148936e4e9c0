using System;
using System.Net;
using System.Threading.Tasks;

namespace SilentImageUtilities
{
    /// <summary>
    /// Talks to the maker's web server.
    /// </summary>
    public static class DownloadManager
    {
        #region Constants

        /// <summary>
        /// The maker's web server.
        /// </summary>
        public const string ServerUrl = "http://maps.trailcam.example/";

        // The check runs on the UI thread, often: a machine without network must get its answer
        // at once, so the name lookup and the request each get a short limit.
        private const int LookupTimeoutMilliseconds = 500;
        private const int RequestTimeoutMilliseconds = 1500;

        #endregion

        #region Public Members

        /// <summary>
        /// Whether the maker's server answers. Nothing is cached: every call asks again, and
        /// gives up after a short time.
        /// </summary>
        public static bool VerifyConnection()
        {
#pragma warning disable CA1031 // Do not catch general exception types
            try
            {
                Uri server = new Uri(ServerUrl);

                // The lookup runs apart so that a resolver that does not answer cannot hold the
                // caller longer than the limit.
                Task<IPAddress[]> lookup = Dns.GetHostAddressesAsync(server.Host);
                if (!lookup.Wait(LookupTimeoutMilliseconds) || lookup.Result.Length == 0)
                {
                    return false;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server);
                request.Method = "HEAD";
                request.Timeout = RequestTimeoutMilliseconds;
                request.ReadWriteTimeout = RequestTimeoutMilliseconds;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // No answer, or an error status (GetResponse throws for those): not connected.
                return false;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        #endregion
    }
}
