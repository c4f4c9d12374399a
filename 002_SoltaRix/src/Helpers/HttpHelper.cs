using System.Net.NetworkInformation;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Network questions asked before a request goes out.
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// True when a network adapter other than loopback or tunnel is up.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
