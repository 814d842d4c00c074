/*
 * Hosts MovieDomainService at the appSettings BaseAddress, prints the .svc address clients reach,
 * blocks until Ctrl+C and then closes the host.
 */
using System;
using System.Configuration;
using System.ServiceModel.DomainServices.Hosting;
using System.Threading;

namespace RIAServices.DomainServices
{
    /// <summary>The server's start: serves MovieDomainService at the configured base address until stopped.</summary>
    public static class Program
    {
        public static void Main()
        {
            var baseAddress = new Uri(ConfigurationManager.AppSettings["BaseAddress"]);
            var host = new DomainServiceHost(typeof(MovieDomainService), baseAddress);
            host.Open();
            Console.WriteLine("MovieDomainService listens at " + new Uri(baseAddress, "RIAServices-DomainServices-MovieDomainService.svc"));
            var stopped = new ManualResetEvent(false);
            // Cancelling Ctrl+C keeps the process alive, so Main wakes from the wait and closes
            // the host itself.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.WaitOne();
            host.Close();
        }
    }
}
