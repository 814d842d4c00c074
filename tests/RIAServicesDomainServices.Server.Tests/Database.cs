/*
 * Builds a new SQLite database file for each test from MovieRentalDB.sql and runs
 * MovieDomainService in-process, the way a host would. Reset records the folder in the AppDomain's
 * "DataDirectory" slot. Open reads that slot back, so Reset must run before Scalar or Execute. The
 * query, submit and invoke helpers each create a new service for one operation and dispose of it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.DomainServices.Server;
using Mono.Data.Sqlite;
using RIAServices.DomainServices;

namespace RIAServicesDomainServices.Server.Tests
{
    /// <summary>A fresh database file made from MovieRentalDB.sql, and the service driven as a host drives it.</summary>
    public static class Database
    {
        public static void Reset()
        {
            // The user name in the folder name keeps different accounts on one machine from
            // sharing the file.
            string dir = Path.Combine(Path.GetTempPath(), "movie-rental-tests-" + Environment.UserName);
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            string file = Path.Combine(dir, "MovieRentalDB.db");
            // File.Delete does not fail when the file is absent, and the directory was created
            // above. The script then runs on a new connection that starts with an empty file.
            File.Delete(file);
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MovieRentalDB.sql")));
        }

        public static object Scalar(string sql)
        {
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            {
                // Returns the first column of the first row. SQLite integers come back as long,
                // which is why callers compare counts with 0L and 1L.
                return command.ExecuteScalar();
            }
        }

        public static void Execute(string sql)
        {
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static SqliteConnection Open()
        {
            var dir = (string)AppDomain.CurrentDomain.GetData("DataDirectory");
            var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, "MovieRentalDB.db"));
            connection.Open();
            return connection;
        }

        public static System.Collections.IList Query(string name)
        {
            using (var service = NewService(DomainOperationType.Query))
            {
                return service.Query(name);
            }
        }

        public static ChangeSet Submit(params ChangeSetEntry[] entries)
        {
            // The change set is returned after the submit, so callers can read HasError and each
            // entry's ValidationErrors as the service left them.
            var changeSet = new ChangeSet(entries);
            using (var service = NewService(DomainOperationType.Submit))
            {
                service.Submit(changeSet);
            }
            return changeSet;
        }

        public static object Invoke(string name, IDictionary<string, string> parameters)
        {
            using (var service = NewService(DomainOperationType.Invoke))
            {
                return service.Invoke(name, parameters);
            }
        }

        /// <summary>
        /// The context has no service provider and only names the kind of operation. Initialize
        /// runs before the service is handed out, because every helper calls an operation at once.
        /// </summary>
        private static MovieDomainService NewService(DomainOperationType type)
        {
            var service = new MovieDomainService();
            service.Initialize(new DomainServiceContext(null, type));
            return service;
        }
    }
}
