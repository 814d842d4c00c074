[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmSchemaAttribute()]
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipAttribute("MovieRentalDBModel", "FK_Movie_Category", "Category", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.One, typeof(RIAServices.DomainServices.Category), "Movie", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.Many, typeof(RIAServices.DomainServices.Movie), true)]
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipAttribute("MovieRentalDBModel", "FK_RentalHistory_Employee", "Employee", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.One, typeof(RIAServices.DomainServices.Employee), "RentalHistory", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.Many, typeof(RIAServices.DomainServices.RentalHistory), true)]
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipAttribute("MovieRentalDBModel", "FK_RentalHistory_Member", "Member", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.One, typeof(RIAServices.DomainServices.Member), "RentalHistory", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.Many, typeof(RIAServices.DomainServices.RentalHistory), true)]
[assembly: System.Data.Entity.Core.Objects.DataClasses.EdmRelationshipAttribute("MovieRentalDBModel", "FK_RentalHistory_Movie", "Movie", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.One, typeof(RIAServices.DomainServices.Movie), "RentalHistory", System.Data.Entity.Core.Metadata.Edm.RelationshipMultiplicity.Many, typeof(RIAServices.DomainServices.RentalHistory), true)]

namespace RIAServices.DomainServices {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;


    public class MovieRentalDBEntities : ObjectContext {

        public MovieRentalDBEntities() : base("name=MovieRentalDBEntities", "MovieRentalDBEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public MovieRentalDBEntities(string connectionString) : base(connectionString, "MovieRentalDBEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public MovieRentalDBEntities(EntityConnection connection) : base(connection, "MovieRentalDBEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public ObjectSet<Category> Categories {
            get {
                if ((_Categories == null)) {
                    _Categories = this.CreateObjectSet<Category>("Categories");
                }
                return _Categories;
            }
        }
        private ObjectSet<Category> _Categories;

        public ObjectSet<Employee> Employees {
            get {
                if ((_Employees == null)) {
                    _Employees = this.CreateObjectSet<Employee>("Employees");
                }
                return _Employees;
            }
        }
        private ObjectSet<Employee> _Employees;

        public ObjectSet<Member> Members {
            get {
                if ((_Members == null)) {
                    _Members = this.CreateObjectSet<Member>("Members");
                }
                return _Members;
            }
        }
        private ObjectSet<Member> _Members;

        public ObjectSet<Movie> Movies {
            get {
                if ((_Movies == null)) {
                    _Movies = this.CreateObjectSet<Movie>("Movies");
                }
                return _Movies;
            }
        }
        private ObjectSet<Movie> _Movies;

        public ObjectSet<RentalHistory> RentalHistories {
            get {
                if ((_RentalHistories == null)) {
                    _RentalHistories = this.CreateObjectSet<RentalHistory>("RentalHistories");
                }
                return _RentalHistories;
            }
        }
        private ObjectSet<RentalHistory> _RentalHistories;

        public void AddToCategories(Category category) {
            base.AddObject("Categories", category);
        }

        public void AddToEmployees(Employee employee) {
            base.AddObject("Employees", employee);
        }

        public void AddToMembers(Member member) {
            base.AddObject("Members", member);
        }

        public void AddToMovies(Movie movie) {
            base.AddObject("Movies", movie);
        }

        public void AddToRentalHistories(RentalHistory rentalHistory) {
            base.AddObject("RentalHistories", rentalHistory);
        }
    }
    

    [EdmEntityTypeAttribute(NamespaceName="MovieRentalDBModel", Name="Category")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [MetadataTypeAttribute(typeof(Category.CategoryMetadata))]
    public class Category : EntityObject {

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int CategoryID {
            get {
                return _CategoryID;
            }
            set {
                if (_CategoryID != value) {
                    this.ReportPropertyChanging("CategoryID");
                    _CategoryID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("CategoryID");
                }
            }
        }
        private int _CategoryID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Description {
            get {
                return _Description;
            }
            set {
                this.ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Description");
            }
        }
        private string _Description;
    
        public static Category CreateCategory(int categoryID, string description) {
            Category category = new Category();
            category.CategoryID = categoryID;
            category.Description = description;
            return category;
        }

        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_Movie_Category", "Movie")]
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        public EntityCollection<Movie> Movies {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Movie>("MovieRentalDBModel.FK_Movie_Category", "Movie");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Movie>("MovieRentalDBModel.FK_Movie_Category", "Movie", value);
                }
            }
        }

        # region Nested type: CategoryMetadata
    
        internal sealed class CategoryMetadata {

            private CategoryMetadata() {
            }
    
            public int CategoryID { get; set; }

            public string Description { get; set; }

            public EntityCollection<Movie> Movies { get; set; }
        }

        #endregion
    }
    

    [EdmEntityTypeAttribute(NamespaceName="MovieRentalDBModel", Name="Employee")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [MetadataTypeAttribute(typeof(Employee.EmployeeMetadata))]
    public class Employee : EntityObject {

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int EmployeeID {
            get {
                return _EmployeeID;
            }
            set {
                if (_EmployeeID != value) {
                    this.ReportPropertyChanging("EmployeeID");
                    _EmployeeID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("EmployeeID");
                }
            }
        }
        private int _EmployeeID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string UserName {
            get {
                return _UserName;
            }
            set {
                this.ReportPropertyChanging("UserName");
                _UserName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("UserName");
            }
        }
        private string _UserName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Password {
            get {
                return _Password;
            }
            set {
                this.ReportPropertyChanging("Password");
                _Password = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Password");
            }
        }
        private string _Password;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Email {
            get {
                return _Email;
            }
            set {
                this.ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Email");
            }
        }
        private string _Email;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string FirstName {
            get {
                return _FirstName;
            }
            set {
                this.ReportPropertyChanging("FirstName");
                _FirstName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
            }
        }
        private string _FirstName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string LastName {
            get {
                return _LastName;
            }
            set {
                this.ReportPropertyChanging("LastName");
                _LastName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("LastName");
            }
        }
        private string _LastName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateOfBirth {
            get {
                return _DateOfBirth;
            }
            set {
                this.ReportPropertyChanging("DateOfBirth");
                _DateOfBirth = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateOfBirth");
            }
        }
        private global::System.DateTime _DateOfBirth;
    
        public static Employee CreateEmployee(int employeeID, string userName, string password, string email, string firstName, string lastName, global::System.DateTime dateOfBirth) {
            Employee employee = new Employee();
            employee.EmployeeID = employeeID;
            employee.UserName = userName;
            employee.Password = password;
            employee.Email = email;
            employee.FirstName = firstName;
            employee.LastName = lastName;
            employee.DateOfBirth = dateOfBirth;
            return employee;
        }

        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Employee", "RentalHistory")]
        [SoapIgnoreAttribute()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        public EntityCollection<RentalHistory> RentalHistories {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Employee", "RentalHistory");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Employee", "RentalHistory", value);
                }
            }
        }

        # region Nested type: EmployeeMetadata
    
        internal sealed class EmployeeMetadata {

            private EmployeeMetadata() {
            }
    
            public global::System.DateTime DateOfBirth { get; set; }

            public string Email { get; set; }

            public int EmployeeID { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string Password { get; set; }

            public EntityCollection<RentalHistory> RentalHistories { get; set; }

            public string UserName { get; set; }
        }

        #endregion
    }
    

    [EdmEntityTypeAttribute(NamespaceName="MovieRentalDBModel", Name="Member")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [MetadataTypeAttribute(typeof(Member.MemberMetadata))]
    public class Member : EntityObject {

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int MemberID {
            get {
                return _MemberID;
            }
            set {
                if (_MemberID != value) {
                    this.ReportPropertyChanging("MemberID");
                    _MemberID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("MemberID");
                }
            }
        }
        private int _MemberID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name {
            get {
                return _Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string FirstName {
            get {
                return _FirstName;
            }
            set {
                this.ReportPropertyChanging("FirstName");
                _FirstName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FirstName");
            }
        }
        private string _FirstName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DateOfBirth {
            get {
                return _DateOfBirth;
            }
            set {
                this.ReportPropertyChanging("DateOfBirth");
                _DateOfBirth = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateOfBirth");
            }
        }
        private global::System.DateTime _DateOfBirth;
    
        public static Member CreateMember(int memberID, string name, string firstName, global::System.DateTime dateOfBirth) {
            Member member = new Member();
            member.MemberID = memberID;
            member.Name = name;
            member.FirstName = firstName;
            member.DateOfBirth = dateOfBirth;
            return member;
        }

        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Member", "RentalHistory")]
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        public EntityCollection<RentalHistory> RentalHistories {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Member", "RentalHistory");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Member", "RentalHistory", value);
                }
            }
        }

        # region Nested type: MemberMetadata
    
        internal sealed class MemberMetadata {

            private MemberMetadata() {
            }
    
            public global::System.DateTime DateOfBirth { get; set; }

            public string FirstName { get; set; }

            public int MemberID { get; set; }

            public string Name { get; set; }

            public EntityCollection<RentalHistory> RentalHistories { get; set; }
        }

        #endregion
    }
}
