using System;
using System.Configuration;
using System.Threading;
using Microsoft.Owin.Hosting;

namespace GradBackend
{
    /// <summary>
    /// Self-hosts the backend at the address of the appSetting BaseAddress.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            var baseAddress = ConfigurationManager.AppSettings["BaseAddress"];

            using (WebApp.Start<Startup>(baseAddress))
            {
                Console.WriteLine("GradBackend listening on " + baseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
