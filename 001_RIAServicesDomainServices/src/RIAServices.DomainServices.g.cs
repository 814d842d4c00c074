using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Xml.Serialization;
using System.ServiceModel.DomainServices.Client;

namespace RIAServices.DomainServices {
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Category : Entity {
        
        private int _categoryID;
        
        private string _description;
        
        private EntityCollection<Movie> _movies;
        
        public Category() {
        }
        
        [KeyAttribute()]
        [RoundtripOriginalAttribute()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [DataMemberAttribute()]
        public int CategoryID {
            get {
                return this._categoryID;
            }
            set {
                if ((this._categoryID != value)) {
                    this.ValidateProperty("CategoryID", value);
                    this._categoryID = value;
                    this.RaisePropertyChanged("CategoryID");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(150)]
        public string Description {
            get {
                return this._description;
            }
            set {
                if ((this._description != value)) {
                    this.RaiseDataMemberChanging("Description");
                    this.ValidateProperty("Description", value);
                    this._description = value;
                    this.RaiseDataMemberChanged("Description");
                }
            }
        }
        
        [AssociationAttribute("Category_Movie", "CategoryID", "CategoryID")]
        [XmlIgnoreAttribute()]
        public EntityCollection<Movie> Movies {
            get {
                if ((this._movies == null)) {
                    this._movies = new EntityCollection<Movie>(this, "Movies", this.FilterMovies, this.AttachMovies, this.DetachMovies);
                }
                return this._movies;
            }
        }
        
        private void AttachMovies(Movie entity) {
            entity.Category = this;
        }
        
        private void DetachMovies(Movie entity) {
            entity.Category = null;
        }
        
        private bool FilterMovies(Movie entity) {
            return (entity.CategoryID == this.CategoryID);
        }
        
        public override object GetIdentity() {
            return this._categoryID;
        }
    }
    
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Employee : Entity {
        
        private System.DateTime _dateOfBirth;
        
        private string _email;
        
        private int _employeeID;
        
        private string _firstName;
        
        private string _lastName;
        
        private string _password;
        
        private EntityCollection<RentalHistory> _rentalHistories;
        
        private string _userName;
        
        public Employee() {
        }
        
        [DataMemberAttribute()]
        public System.DateTime DateOfBirth {
            get {
                return this._dateOfBirth;
            }
            set {
                if ((this._dateOfBirth != value)) {
                    this.RaiseDataMemberChanging("DateOfBirth");
                    this.ValidateProperty("DateOfBirth", value);
                    this._dateOfBirth = value;
                    this.RaiseDataMemberChanged("DateOfBirth");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(256)]
        public string Email {
            get {
                return this._email;
            }
            set {
                if ((this._email != value)) {
                    this.RaiseDataMemberChanging("Email");
                    this.ValidateProperty("Email", value);
                    this._email = value;
                    this.RaiseDataMemberChanged("Email");
                }
            }
        }
        
        [KeyAttribute()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [RoundtripOriginalAttribute()]
        [DataMemberAttribute()]
        public int EmployeeID {
            get {
                return this._employeeID;
            }
            set {
                if ((this._employeeID != value)) {
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaisePropertyChanged("EmployeeID");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(256)]
        public string FirstName {
            get {
                return this._firstName;
            }
            set {
                if ((this._firstName != value)) {
                    this.RaiseDataMemberChanging("FirstName");
                    this.ValidateProperty("FirstName", value);
                    this._firstName = value;
                    this.RaiseDataMemberChanged("FirstName");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(256)]
        public string LastName {
            get {
                return this._lastName;
            }
            set {
                if ((this._lastName != value)) {
                    this.RaiseDataMemberChanging("LastName");
                    this.ValidateProperty("LastName", value);
                    this._lastName = value;
                    this.RaiseDataMemberChanged("LastName");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(128)]
        public string Password {
            get {
                return this._password;
            }
            set {
                if ((this._password != value)) {
                    this.RaiseDataMemberChanging("Password");
                    this.ValidateProperty("Password", value);
                    this._password = value;
                    this.RaiseDataMemberChanged("Password");
                }
            }
        }
        
        [AssociationAttribute("Employee_RentalHistory", "EmployeeID", "EmployeeID")]
        [XmlIgnoreAttribute()]
        public EntityCollection<RentalHistory> RentalHistories {
            get {
                if ((this._rentalHistories == null)) {
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(256)]
        public string UserName {
            get {
                return this._userName;
            }
            set {
                if ((this._userName != value)) {
                    this.RaiseDataMemberChanging("UserName");
                    this.ValidateProperty("UserName", value);
                    this._userName = value;
                    this.RaiseDataMemberChanged("UserName");
                }
            }
        }
        
        private void AttachRentalHistories(RentalHistory entity) {
            entity.Employee = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity) {
            entity.Employee = null;
        }
        
        private bool FilterRentalHistories(RentalHistory entity) {
            return (entity.EmployeeID == this.EmployeeID);
        }
        
        public override object GetIdentity() {
            return this._employeeID;
        }
    }
    
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Member : Entity {
        
        private System.DateTime _dateOfBirth;
        
        private string _firstName;
        
        private int _memberID;
        
        private string _name;
        
        private EntityCollection<RentalHistory> _rentalHistories;
        
        public Member() {
        }
        
        [DataMemberAttribute()]
        public System.DateTime DateOfBirth {
            get {
                return this._dateOfBirth;
            }
            set {
                if ((this._dateOfBirth != value)) {
                    this.RaiseDataMemberChanging("DateOfBirth");
                    this.ValidateProperty("DateOfBirth", value);
                    this._dateOfBirth = value;
                    this.RaiseDataMemberChanged("DateOfBirth");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(150)]
        public string FirstName {
            get {
                return this._firstName;
            }
            set {
                if ((this._firstName != value)) {
                    this.RaiseDataMemberChanging("FirstName");
                    this.ValidateProperty("FirstName", value);
                    this._firstName = value;
                    this.RaiseDataMemberChanged("FirstName");
                }
            }
        }
        
        [KeyAttribute()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [RoundtripOriginalAttribute()]
        [DataMemberAttribute()]
        public int MemberID {
            get {
                return this._memberID;
            }
            set {
                if ((this._memberID != value)) {
                    this.ValidateProperty("MemberID", value);
                    this._memberID = value;
                    this.RaisePropertyChanged("MemberID");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute()]
        [StringLengthAttribute(150)]
        public string Name {
            get {
                return this._name;
            }
            set {
                if ((this._name != value)) {
                    this.RaiseDataMemberChanging("Name");
                    this.ValidateProperty("Name", value);
                    this._name = value;
                    this.RaiseDataMemberChanged("Name");
                }
            }
        }
        
        [AssociationAttribute("Member_RentalHistory", "MemberID", "MemberID")]
        [XmlIgnoreAttribute()]
        public EntityCollection<RentalHistory> RentalHistories {
            get {
                if ((this._rentalHistories == null)) {
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }
        
        private void AttachRentalHistories(RentalHistory entity) {
            entity.Member = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity) {
            entity.Member = null;
        }
        
        private bool FilterRentalHistories(RentalHistory entity) {
            return (entity.MemberID == this.MemberID);
        }
        
        public override object GetIdentity() {
            return this._memberID;
        }
    }
    
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    [CustomValidationAttribute(typeof(RIAServices.DomainServices.Validators.MovieValidators), "RecentMovieCheck")]
    public sealed class Movie : Entity {
        
        private EntityRef<Category> _category;
        
        private int _categoryID;
        
        private System.DateTime _datePublished;
        
        private string _director;
        
        private int _movieID;
        
        private EntityCollection<RentalHistory> _rentalHistories;
        
        private string _title;
        
        private string _trailerLocation;
        
        public Movie() {
        }
        
        [AssociationAttribute("Category_Movie", "CategoryID", "CategoryID", IsForeignKey=true)]
        [XmlIgnoreAttribute()]
        public Category Category {
            get {
                if ((this._category == null)) {
                    this._category = new EntityRef<Category>(this, "Category", this.FilterCategory);
                }
                return this._category.Entity;
            }
            set {
                Category previous = this.Category;
                if ((previous != value)) {
                    this.ValidateProperty("Category", value);
                    if ((previous != null)) {
                        this._category.Entity = null;
                        previous.Movies.Remove(this);
                    }
                    if ((value != null)) {
                        this.CategoryID = value.CategoryID;
                    }
                    else {
                        this.CategoryID = 0;
                    }
                    this._category.Entity = value;
                    if ((value != null)) {
                        value.Movies.Add(this);
                    }
                    this.RaisePropertyChanged("Category");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RoundtripOriginalAttribute()]
        public int CategoryID {
            get {
                return this._categoryID;
            }
            set {
                if ((this._categoryID != value)) {
                    this.RaiseDataMemberChanging("CategoryID");
                    this.ValidateProperty("CategoryID", value);
                    this._categoryID = value;
                    this.RaiseDataMemberChanged("CategoryID");
                }
            }
        }
        
        [DataMemberAttribute()]
        [RIAServices.DomainServices.Validators.DateMustBeInThePast()]
        public System.DateTime DatePublished {
            get {
                return this._datePublished;
            }
            set {
                if ((this._datePublished != value)) {
                    this.RaiseDataMemberChanging("DatePublished");
                    this.ValidateProperty("DatePublished", value);
                    this._datePublished = value;
                    this.RaiseDataMemberChanged("DatePublished");
                }
            }
        }
        
        [DataMemberAttribute()]
        [StringLengthAttribute(50, ErrorMessage="You must input between 3 and 50 characters.", MinimumLength=3)]
        [CustomValidationAttribute(typeof(RIAServices.DomainServices.Validators.MovieValidators), "TrailerAndDirector")]
        [RequiredAttribute(ErrorMessage="You must provide a director for this movie.")]
        public string Director {
            get {
                return this._director;
            }
            set {
                if ((this._director != value)) {
                    this.RaiseDataMemberChanging("Director");
                    this.ValidateProperty("Director", value);
                    this._director = value;
                    this.RaiseDataMemberChanged("Director");
                }
            }
        }
        
        [KeyAttribute()]
        [RoundtripOriginalAttribute()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [DataMemberAttribute()]
        public int MovieID {
            get {
                return this._movieID;
            }
            set {
                if ((this._movieID != value)) {
                    this.ValidateProperty("MovieID", value);
                    this._movieID = value;
                    this.RaisePropertyChanged("MovieID");
                }
            }
        }
        
        [AssociationAttribute("Movie_RentalHistory", "MovieID", "MovieID")]
        [XmlIgnoreAttribute()]
        public EntityCollection<RentalHistory> RentalHistories {
            get {
                if ((this._rentalHistories == null)) {
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }
        
        [DataMemberAttribute()]
        [RequiredAttribute(ErrorMessage="You must provide a title for this movie.")]
        [StringLengthAttribute(150)]
        public string Title {
            get {
                return this._title;
            }
            set {
                if ((this._title != value)) {
                    this.RaiseDataMemberChanging("Title");
                    this.ValidateProperty("Title", value);
                    this._title = value;
                    this.RaiseDataMemberChanged("Title");
                }
            }
        }
        
        [DataMemberAttribute()]
        [CustomValidationAttribute(typeof(RIAServices.DomainServices.Validators.MovieValidators), "TrailerAndDirector")]
        [RegularExpressionAttribute("^http\\://[a-zA-Z0-9\\-\\.]+\\.[a-zA-Z]{2,3}(/\\S*)?$", ErrorMessage="You must input a valid URL.")]
        [StringLengthAttribute(500)]
        public string TrailerLocation {
            get {
                return this._trailerLocation;
            }
            set {
                if ((this._trailerLocation != value)) {
                    this.RaiseDataMemberChanging("TrailerLocation");
                    this.ValidateProperty("TrailerLocation", value);
                    this._trailerLocation = value;
                    this.RaiseDataMemberChanged("TrailerLocation");
                }
            }
        }
        
        private bool FilterCategory(Category entity) {
            return (entity.CategoryID == this.CategoryID);
        }
        
        private void AttachRentalHistories(RentalHistory entity) {
            entity.Movie = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity) {
            entity.Movie = null;
        }
        
        private bool FilterRentalHistories(RentalHistory entity) {
            return (entity.MovieID == this.MovieID);
        }
        
        public override object GetIdentity() {
            return this._movieID;
        }
    }
    
    public sealed class MovieDomainContext : DomainContext {
        
        public MovieDomainContext() : 
                this(new WebDomainClient<IMovieDomainServiceContract>(new System.Uri("RIAServices-DomainServices-MovieDomainService.svc", System.UriKind.Relative))) {
        }
        
        public MovieDomainContext(System.Uri serviceUri) : 
                this(new WebDomainClient<IMovieDomainServiceContract>(serviceUri)) {
        }
        
        public MovieDomainContext(DomainClient domainClient) : 
                base(domainClient) {
        }
        
        public EntitySet<Category> Categories {
            get {
                return base.EntityContainer.GetEntitySet<Category>();
            }
        }
        
        public EntitySet<Employee> Employees {
            get {
                return base.EntityContainer.GetEntitySet<Employee>();
            }
        }
        
        public EntitySet<Member> Members {
            get {
                return base.EntityContainer.GetEntitySet<Member>();
            }
        }
        
        public EntitySet<Movie> Movies {
            get {
                return base.EntityContainer.GetEntitySet<Movie>();
            }
        }
        
        public EntitySet<RentalHistory> RentalHistories {
            get {
                return base.EntityContainer.GetEntitySet<RentalHistory>();
            }
        }
        
        public EntityQuery<Category> GetCategoriesQuery() {
            this.ValidateMethod("GetCategoriesQuery", null);
            return base.CreateQuery<Category>("GetCategories", null, false, true);
        }
        
        public EntityQuery<Employee> GetEmployeesQuery() {
            this.ValidateMethod("GetEmployeesQuery", null);
            return base.CreateQuery<Employee>("GetEmployees", null, false, true);
        }
        
        public EntityQuery<Member> GetMembersQuery() {
            this.ValidateMethod("GetMembersQuery", null);
            return base.CreateQuery<Member>("GetMembers", null, false, true);
        }
        
        public EntityQuery<Movie> GetMoviesQuery() {
            this.ValidateMethod("GetMoviesQuery", null);
            return base.CreateQuery<Movie>("GetMovies", null, false, true);
        }
        
        public EntityQuery<RentalHistory> GetRentalHistoriesQuery() {
            this.ValidateMethod("GetRentalHistoriesQuery", null);
            return base.CreateQuery<RentalHistory>("GetRentalHistories", null, false, true);
        }
        
        protected override EntityContainer CreateEntityContainer() {
            return new MovieDomainContextEntityContainer();
        }
        
        [System.ServiceModel.ServiceContractAttribute()]
        public interface IMovieDomainServiceContract {
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetCategories", ReplyAction="http://tempuri.org/MovieDomainService/GetCategoriesResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetCategoriesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetCategories(System.AsyncCallback callback, object asyncState);
            
            QueryResult<Category> EndGetCategories(System.IAsyncResult result);
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetEmployees", ReplyAction="http://tempuri.org/MovieDomainService/GetEmployeesResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetEmployeesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetEmployees(System.AsyncCallback callback, object asyncState);
            
            QueryResult<Employee> EndGetEmployees(System.IAsyncResult result);
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetMembers", ReplyAction="http://tempuri.org/MovieDomainService/GetMembersResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetMembersDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetMembers(System.AsyncCallback callback, object asyncState);
            
            QueryResult<Member> EndGetMembers(System.IAsyncResult result);
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetMovies", ReplyAction="http://tempuri.org/MovieDomainService/GetMoviesResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetMoviesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetMovies(System.AsyncCallback callback, object asyncState);
            
            QueryResult<Movie> EndGetMovies(System.IAsyncResult result);
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/GetRentalHistories", ReplyAction="http://tempuri.org/MovieDomainService/GetRentalHistoriesResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/GetRentalHistoriesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetRentalHistories(System.AsyncCallback callback, object asyncState);
            
            QueryResult<RentalHistory> EndGetRentalHistories(System.IAsyncResult result);
            
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MovieDomainService/SubmitChanges", ReplyAction="http://tempuri.org/MovieDomainService/SubmitChangesResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/MovieDomainService/SubmitChangesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            System.IAsyncResult BeginSubmitChanges(System.Collections.Generic.IEnumerable<ChangeSetEntry> changeSet, System.AsyncCallback callback, object asyncState);
            
            System.Collections.Generic.IEnumerable<ChangeSetEntry> EndSubmitChanges(System.IAsyncResult result);
        }
        
        internal sealed class MovieDomainContextEntityContainer : EntityContainer {
            
            public MovieDomainContextEntityContainer() {
                this.CreateEntitySet<Category>(EntitySetOperations.All);
                this.CreateEntitySet<Employee>(EntitySetOperations.All);
                this.CreateEntitySet<Member>(EntitySetOperations.All);
                this.CreateEntitySet<Movie>(EntitySetOperations.All);
                this.CreateEntitySet<RentalHistory>(EntitySetOperations.All);
            }
        }
    }
}
