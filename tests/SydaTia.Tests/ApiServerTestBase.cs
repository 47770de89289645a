using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Tests
{
    /// <summary>
    /// Starts the stand-in web service with its seed data on a free loopback port for each test and
    /// points the program's ServerUrl at it.
    /// </summary>
    public abstract class ApiServerTestBase : IDisposable
    {
        private readonly ApiServer.Server server;

        protected ApiServerTestBase()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ServerUrl = "http://127.0.0.1:" + port;
            server = new ApiServer.Server(ServerUrl + "/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start();
            Properties.Settings.Default.ServerUrl = ServerUrl;
            Properties.Settings.Default.Culture = "en-us";
        }

        protected string ServerUrl { get; private set; }

        public void Dispose()
        {
            server.Dispose();
        }
    }
}
