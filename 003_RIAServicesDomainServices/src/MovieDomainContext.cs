/*
 * Gives client code one object for reaching the movie service. It owns the client-side sets of
 * categories, employees, members, movies and rental histories, builds the named queries that fill
 * them, and sends the title check as a remote call. A query built here is handed to the base
 * class's Load, which sends it through the WebDomainClient over IMovieDomainServiceContract and
 * merges the returned entities into the matching set. The query and operation names passed as
 * strings must match the Begin/End operations declared on the nested contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// This context object encapsulates all of our CRUD (Create, Read, Update, and Delete) operations on our Entities in the database tables.
    /// This does not mean that RIA Services lets us perform any of the CRUD operations directly here - we still need to map for that sort of
    /// thing in the DomainService class.  Instead it mainly serves as an easy interface by which we can pull Entity data from the 
    /// database to the tracking Entity objects.  It uses query methods along with EntitySet objects to generate a list of Entities (e.g:
    /// Movies, Members, Employees, etc..), as and when necessary from the databases.
    /// </summary>
    public sealed class MovieDomainContext : DomainContext
    {
        /// <summary>
        /// The WebDomainClient resolves the relative Uri against the address of the hosting
        /// application.
        /// </summary>
        public MovieDomainContext() : 
                this(new WebDomainClient<IMovieDomainServiceContract>(new Uri("RIAServices-DomainServices-MovieDomainService.svc", UriKind.Relative)))
        {
        }

        /// <summary>
        /// For a service at another address; the same contract is used.
        /// </summary>
        public MovieDomainContext(Uri serviceUri) : 
                this(new WebDomainClient<IMovieDomainServiceContract>(serviceUri))
        {
        }

        /// <summary>
        /// All constructors end here; passing a DomainClient directly lets callers supply the
        /// transport themselves.
        /// </summary>
        public MovieDomainContext(DomainClient domainClient) : 
                base(domainClient)
        {
        }

        public EntitySet<Category> Categories
        {
            get
            {
                // Each set property only looks up the set registered by
                // MovieDomainContextEntityContainer; it creates nothing.
                return base.EntityContainer.GetEntitySet<Category>();
            }
        }

        public EntitySet<Employee> Employees
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Employee>();
            }
        }

        public EntitySet<Member> Members
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Member>();
            }
        }

        public EntitySet<Movie> Movies
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Movie>();
            }
        }

        public EntitySet<RentalHistory> RentalHistories
        {
            get
            {
                return base.EntityContainer.GetEntitySet<RentalHistory>();
            }
        }

        public EntityQuery<Category> GetCategoriesQuery()
        {
            // ValidateMethod checks the call before the query object is built; no parameters are
            // passed for this query.
            this.ValidateMethod("GetCategoriesQuery", null);
            // The arguments are the query name matching BeginGetCategories, no parameters, no side
            // effects, and composable. Because it is composable, callers can add where or order
            // clauses before loading.
            return base.CreateQuery<Category>("GetCategories", null, false, true);
        }

        public EntityQuery<Employee> GetEmployeesQuery()
        {
            this.ValidateMethod("GetEmployeesQuery", null);
            return base.CreateQuery<Employee>("GetEmployees", null, false, true);
        }

        public EntityQuery<Member> GetMembersQuery()
        {
            this.ValidateMethod("GetMembersQuery", null);
            return base.CreateQuery<Member>("GetMembers", null, false, true);
        }

        public EntityQuery<Movie> GetMoviesQuery()
        {
            this.ValidateMethod("GetMoviesQuery", null);
            return base.CreateQuery<Movie>("GetMovies", null, false, true);
        }

        public EntityQuery<RentalHistory> GetRentalHistoriesQuery()
        {
            this.ValidateMethod("GetRentalHistoriesQuery", null);
            // As with the other four queries, nothing is sent until the query is passed to Load.
            return base.CreateQuery<RentalHistory>("GetRentalHistories", null, false, true);
        }

        public InvokeOperation<bool> TitleAlreadyExists(string title, int currentMovieId, Action<InvokeOperation<bool>> callback, Object userState)
        {
            // The dictionary keys must match the parameter names of BeginTitleAlreadyExists, title
            // and currentMovieId, since the values are sent by name.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("title", title);
            parameters.Add("currentMovieId", currentMovieId);
            base.ValidateMethod("TitleAlreadyExists", parameters);
            // The true argument marks the call as having side effects; the result arrives
            // asynchronously and is given to callback with userState once the call completes.
            return this.InvokeOperation("TitleAlreadyExists", typeof(bool), parameters, true, callback, userState);
        }

        // This stub is here so checking a valid title can be done easily.  No callback is necessary.
        public InvokeOperation<bool> TitleAlreadyExists(string title, int currentMovieId)
        {
            // Same request as the overload above but with no callback; the caller reads Value from
            // the returned operation after it completes, for example by handling its Completed
            // event.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("title", title);
            parameters.Add("currentMovieId", currentMovieId);
            this.ValidateMethod("TitleAlreadyExists", parameters);
            return ((InvokeOperation<bool>)(this.InvokeOperation("TitleAlreadyExists", typeof(bool), parameters, true, null, null)));
        }

        protected override EntityContainer CreateEntityContainer()
        {
            // Called by the base class to build the container behind EntityContainer; every set
            // the properties above ask for has to be created in this container.
            return new MovieDomainContextEntityContainer();
        }
        
        /// <summary>
        /// This is an entity container class that contains a list of the entity sets that define the domain.
        /// </summary>
        internal sealed class MovieDomainContextEntityContainer : EntityContainer
        {
            /// <summary>
            /// Every entity type this context loads or submits is registered here; a new entity
            /// type needs its own CreateEntitySet line.
            /// </summary>
            public MovieDomainContextEntityContainer()
            {
                // Each set allows every change: adding, editing and removing.
                this.CreateEntitySet<Category>(EntitySetOperations.All);
                this.CreateEntitySet<Employee>(EntitySetOperations.All);
                this.CreateEntitySet<Member>(EntitySetOperations.All);
                this.CreateEntitySet<Movie>(EntitySetOperations.All);
                this.CreateEntitySet<RentalHistory>(EntitySetOperations.All);
            }
        }

        #region Nested service interface and client

        /// <summary>
        /// In this interface, we have the wrappers for our Begin and End methods for each of our operations.
        /// </summary>
        [ServiceContractAttribute()]
        public interface IMovieDomainServiceContract
        {
            
            /// <summary>
            /// Query operations follow the Begin/End asynchronous pattern and carry WebGet, so they
            /// can be requested with HTTP GET; failures come back as DomainServiceFault.
            /// </summary>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetCategories", ReplyAction="http://tempuri.org/MovieDomainService/GetCategoriesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetCategoriesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            IAsyncResult BeginGetCategories(AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes BeginGetCategories and yields the entities in a QueryResult.
            /// </summary>
            QueryResult<Category> EndGetCategories(IAsyncResult result);
            
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetEmployees", ReplyAction="http://tempuri.org/MovieDomainService/GetEmployeesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetEmployeesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            IAsyncResult BeginGetEmployees(AsyncCallback callback, object asyncState);
            
            QueryResult<Employee> EndGetEmployees(IAsyncResult result);
            
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetMembers", ReplyAction="http://tempuri.org/MovieDomainService/GetMembersResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetMembersDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            IAsyncResult BeginGetMembers(AsyncCallback callback, object asyncState);
            
            QueryResult<Member> EndGetMembers(IAsyncResult result);
            
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetMovies", ReplyAction="http://tempuri.org/MovieDomainService/GetMoviesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetMoviesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            IAsyncResult BeginGetMovies(AsyncCallback callback, object asyncState);
            
            QueryResult<Movie> EndGetMovies(IAsyncResult result);
            
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetRentalHistories", ReplyAction="http://tempuri.org/MovieDomainService/GetRentalHistoriesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetRentalHistoriesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            IAsyncResult BeginGetRentalHistories(AsyncCallback callback, object asyncState);
            
            QueryResult<RentalHistory> EndGetRentalHistories(IAsyncResult result);
            
            /// <summary>
            /// No WebGet here, unlike the queries; title and currentMovieId match the dictionary
            /// keys built in TitleAlreadyExists.
            /// </summary>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/TitleAlreadyExists", ReplyAction="http://tempuri.org/MovieDomainService/TitleAlreadyExistsResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/TitleAlreadyExistsDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            IAsyncResult BeginTitleAlreadyExists(System.String title, System.Int32 currentMovieId, AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Returns the service's answer, which the client exposes as the operation's Value.
            /// </summary>
            bool EndTitleAlreadyExists(IAsyncResult result);
            
            /// <summary>
            /// DomainContext.SubmitChanges sends pending adds, edits and removals as ChangeSetEntry
            /// items through this operation.
            /// </summary>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/SubmitChanges", ReplyAction="http://tempuri.org/MovieDomainService/SubmitChangesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/SubmitChangesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            IAsyncResult BeginSubmitChanges(IEnumerable<ChangeSetEntry> changeSet, AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// The entries come back with the service's result for each change, which the client
            /// applies to its entities.
            /// </summary>
            IEnumerable<ChangeSetEntry> EndSubmitChanges(IAsyncResult result);
        }
        #endregion
    }
}
