// Starts the stand-in broker server: TDBroker.exe [port] [data file].
using System;
using System.IO;

namespace TDBroker
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "broker-data.json");
            var server = new BrokerServer(port, data);
            server.Start();
            Console.WriteLine("Stand-in broker listening on " + server.BaseAddress);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
