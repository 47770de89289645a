// Stand-in for the conferencing web service that SydaTia calls (the appapi/... paths). It is not
// the real service: it keeps one site, its accounts, rooms and contacts from data.json, and the
// meetings, invitations, verification codes and phone bindings in memory, and it answers with the
// same rules the real service applies (see ../../README.md and the design notes).
// Usage: ApiServer.exe <prefix> [data.json], for example ApiServer.exe http://127.0.0.1:5080/
using System;
using System.IO;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: ApiServer.exe <prefix> [data.json]");
                return;
            }

            string dataPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            using (var server = new Server(args[0], dataPath))
            {
                server.Start();
                Console.WriteLine("Listening on " + args[0] + "; press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
