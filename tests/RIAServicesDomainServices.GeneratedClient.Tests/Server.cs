/*
 * Hosts the server's MovieDomainService inside the test process on a newly created SQLite
 * database, and lets tests block on client operations. The extern alias keeps the server
 * assembly's types apart from the client's same-named RIAServices.DomainServices types.
 */
extern alias server;

using System;
using System.IO;
using System.ServiceModel.DomainServices.Client;
using System.Threading;
using Mono.Data.Sqlite;
using System.ServiceModel.DomainServices.Hosting;

namespace RIAServicesDomainServices.Client.Tests
{
    /// <summary>The server's host in the test process, at the BaseAddress setting, on a fresh database.</summary>
    public sealed class Server : IDisposable
    {
        private readonly DomainServiceHost host;

        public Server()
        {
            // The folder name comes from the AppDomain's name, and DataDirectory is pointed at it;
            // the folder is created before File.Delete, which does nothing for a missing file but
            // throws for a missing folder.
            string dir = Path.Combine(Path.GetTempPath(), "movie-rental-client-tests-" + AppDomain.CurrentDomain.FriendlyName.GetHashCode());
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            string file = Path.Combine(dir, "MovieRentalDB.db");
            File.Delete(file);
            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                // MovieRentalDB.sql from the output folder builds the database in one command on
                // the file just deleted, so every Server starts from only what the script creates.
                using (var command = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MovieRentalDB.sql")), connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            host = new DomainServiceHost(typeof(server::RIAServices.DomainServices.MovieDomainService), new Uri(System.Configuration.ConfigurationManager.AppSettings["BaseAddress"]));
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
        }

        public static T Wait<T>(T operation) where T : OperationBase
        {
            var done = new ManualResetEventSlim();
            operation.Completed += (sender, e) => done.Set();
            // Waits at most 30 seconds for Completed, then throws TimeoutException through the
            // local Assert; the same operation is returned so callers can read HasError.
            Assert(done.Wait(TimeSpan.FromSeconds(30)));
            return operation;
        }

        private static void Assert(bool condition)
        {
            if (!condition) throw new TimeoutException("The operation did not complete.");
        }
    }
}
