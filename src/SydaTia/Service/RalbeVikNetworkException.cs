using System;

namespace SydaTia.Service
{
    /// <summary>
    /// No network, or the web service could not be reached or answered wrongly.
    /// </summary>
    public class RalbeVikNetworkException : Exception
    {
        public RalbeVikNetworkException()
        {
        }

        public RalbeVikNetworkException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The proxy server asked for authentication (HTTP 407).
    /// </summary>
    public class RalbeVikProxyServerException : Exception
    {
    }
}
