/*
 * Runs MovieDomainService behind a real DomainServiceHost on a free loopback port and talks to it
 * over plain HTTP. Each test starts with a reset database and a new host, which Dispose closes.
 * Reads are GET requests and changes are ChangeSet documents sent by POST, and the XML replies are
 * checked element by element. The "Database" collection stops xUnit from running these tests in
 * parallel with ServerTests, since both use the same database file.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.DomainServices.Hosting;
using System.Xml.Linq;
using RIAServices.DomainServices;
using Xunit;

namespace RIAServicesDomainServices.Server.Tests
{
    [Collection("Database")]
    public class HostTests : IDisposable
    {
        private readonly DomainServiceHost host;
        private readonly string service;

        public HostTests()
        {
            Database.Reset();
            // Port 0 makes the system choose a free port. The listener is stopped again so the
            // host can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var baseAddress = new Uri("http://localhost:" + port + "/");
            host = new DomainServiceHost(typeof(MovieDomainService), baseAddress);
            host.Open();
            // The address is the service's full type name with its dots replaced by dashes,
            // followed by ".svc/".
            service = baseAddress + "RIAServices-DomainServices-MovieDomainService.svc/";
        }

        public void Dispose()
        {
            host.Close();
        }

        private XElement Get(string operation)
        {
            using (var client = new WebClient()) return XElement.Parse(client.DownloadString(service + operation));
        }

        private XElement Submit(string entries)
        {
            // The entries are wrapped in one ChangeSet root and posted to SubmitChanges. The reply
            // carries the entries back.
            using (var client = new WebClient()) return XElement.Parse(client.UploadString(service + "SubmitChanges", "<ChangeSet>" + entries + "</ChangeSet>"));
        }

        /// <summary>
        /// Every entry gets Id "1", so each request carries a single entry. The Original element is
        /// written only when an original is given, as it is for updates.
        /// </summary>
        private static string Entry(string operation, string current, string original = null)
        {
            return "<Entry Id=\"1\" Operation=\"" + operation + "\"><Current>" + current + "</Current>"
                + (original == null ? "" : "<Original>" + original + "</Original>") + "</Entry>";
        }

        /// <summary>
        /// {0} takes the category key. No MovieID is sent, so an insert takes its key from the
        /// server.
        /// </summary>
        private const string Movie = "<Movie><Title>Blade Runner</Title><Director>Ridley Scott</Director><CategoryID>{0}</CategoryID><DatePublished>1982-06-25T00:00:00</DatePublished></Movie>";

        [Fact]
        public void AddedCategoryComesBackWithItsKeyAndIsListed()
        {
            Assert.Empty(Get("GetCategories").Elements());
            var answer = Submit(Entry("Insert", "<Category><Description>Drama</Description></Category>"));
            // The reply echoes the inserted category with its new key. "0" would mean no key was
            // assigned.
            string id = answer.Element("Entry").Element("Category").Element("CategoryID").Value;
            Assert.NotEqual("0", id);
            var listed = Get("GetCategories").Element("Category");
            Assert.Equal(id, listed.Element("CategoryID").Value);
            Assert.Equal("Drama", listed.Element("Description").Value);
        }

        [Fact]
        public void MovieIsChangedWithItsOriginalAndDeleted()
        {
            string category = Submit(Entry("Insert", "<Category><Description>Drama</Description></Category>")).Element("Entry").Element("Category").Element("CategoryID").Value;
            var movie = Submit(Entry("Insert", string.Format(Movie, category))).Element("Entry").Element("Movie");
            // The edit is made on a copy, so the unchanged reply can be sent as the Original.
            var changed = new XElement(movie);
            changed.Element("Director").Value = "R. Scott";
            // An entry without an Error element means the update was accepted.
            Assert.Null(Submit(Entry("Update", changed.ToString(), movie.ToString())).Element("Entry").Element("Error"));
            Assert.Equal("R. Scott", Get("GetMovies").Element("Movie").Element("Director").Value);
            Submit(Entry("Delete", changed.ToString()));
            Assert.Empty(Get("GetMovies").Elements());
        }

        [Fact]
        public void TitleAlreadyExistsAnswersOverHttp()
        {
            string category = Submit(Entry("Insert", "<Category><Description>Drama</Description></Category>")).Element("Entry").Element("Category").Element("CategoryID").Value;
            Submit(Entry("Insert", string.Format(Movie, category)));
            // %20 encodes the space. Upper and lower case still match, and -1 excludes no movie.
            Assert.Equal("true", Get("TitleAlreadyExists?title=BLADE%20runner&currentMovieId=-1").Value);
            Assert.Equal("false", Get("TitleAlreadyExists?title=Alien&currentMovieId=-1").Value);
        }

        [Fact]
        public void RefusedMovieComesBackWithItsErrorAndIsNotStored()
        {
            // "Al" is two characters, below the Director length limit. The error comes back on the
            // entry and names the failing member in its Members attribute.
            var answer = Submit(Entry("Insert", string.Format(Movie, 1).Replace("Ridley Scott", "Al")));
            Assert.Equal("You must input between 3 and 50 characters.", answer.Element("Entry").Element("Error").Value);
            Assert.Equal("Director", (string)answer.Element("Entry").Element("Error").Attribute("Members"));
            Assert.Empty(Get("GetMovies").Elements());
        }

        [Fact]
        public void UnknownOperationsAndServicesWithoutClientAccessAreRefused()
        {
            // An unknown operation gets 404. A call missing its currentMovieId parameter fails
            // with 500. A type that is not a domain service is refused when the host is built,
            // before any port is used.
            var unknown = Assert.Throws<WebException>(() => Get("GetNothing"));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)unknown.Response).StatusCode);
            var failing = Assert.Throws<WebException>(() => Get("TitleAlreadyExists?title=Alien"));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)failing.Response).StatusCode);
            Assert.Throws<InvalidOperationException>(() => new DomainServiceHost(typeof(HostTests), new Uri("http://localhost:1/")));
        }
    }
}
