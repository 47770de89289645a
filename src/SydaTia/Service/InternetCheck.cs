using System.Net.NetworkInformation;

namespace SydaTia.Service
{
    internal static class InternetCheck
    {
        /// <summary>
        /// True when a network interface other than loopback or tunnel is up.
        /// </summary>
        public static bool IsConnectInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
