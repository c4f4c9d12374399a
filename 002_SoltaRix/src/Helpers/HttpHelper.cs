using LanleVel.Log;
using System;
using System.Linq;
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
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;
                return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }
    }
}
