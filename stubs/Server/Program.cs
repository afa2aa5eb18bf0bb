// Starts the web service stand-in: ZalleVexServer.exe [port] (default 80), listening on 127.0.0.1.
using System;
using System.IO;
using System.Threading;

namespace ZalleVexServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 80;
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Service service = new Service(Path.Combine(folder, "Seed.xml"), Path.Combine(folder, "Update"));
            service.Start(port);
            Console.WriteLine("ZalleVex service stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
