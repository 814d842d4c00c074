/*
 * Declares two entity classes, Movie and RentalHistory, mapped through their EDM attributes to the
 * MovieRentalDBModel model, plus a nested metadata class on each that carries DataAnnotations
 * rules. Scalar properties keep their values in private fields, and each setter follows the same
 * steps: a partial Changing hook, ReportPropertyChanging, the store through
 * StructuralObject.SetValidValue, ReportPropertyChanged, then a partial Changed hook. Navigation
 * properties store nothing themselves; they read and write through the RelationshipManager, keyed
 * by a relationship name and a role name. Movie's rules point at MovieValidators, including a
 * class-level RecentMovieCheck that runs against the whole Movie object.
 */
namespace RIAServices.DomainServices

{
    using System;

    using System.Data.Entity.Core.Objects.DataClasses;

    using System.ComponentModel;

    using System.Data.Entity.Core.EntityClient;

    using System.ComponentModel.DataAnnotations;

    using System.Xml.Serialization;

    using System.Runtime.Serialization;



    using RIAServices.DomainServices.Validators;

    

    

    /// <summary>

    /// There are no comments for MovieRentalDBModel.Movie in the schema.

    /// </summary>

    [EdmEntityTypeAttribute(NamespaceName="MovieRentalDBModel", Name="Movie")]

    [Serializable()]

    [DataContractAttribute(IsReference=true)]

    [CustomValidation(typeof(MovieValidators), "RecentMovieCheck")]

    [MetadataTypeAttribute(typeof(Movie.MovieMetadata))]

    public partial class Movie : EntityObject

    {
        /// <summary>
        /// Holds no data used at runtime; its properties exist only so validation attributes can be
        /// attached to names matching Movie's properties, which MetadataTypeAttribute on Movie
        /// links together.
        /// </summary>
        internal sealed class MovieMetadata
        {
            /// <summary>
            /// Private so the class is never instantiated; only its attributes are read.
            /// </summary>
            private MovieMetadata()
            {
            }

            public Category Category { get; set; }//Navigation
            public int CategoryID { get; set; }//Int32
            /// <summary>
            /// Fails when the date is later than the current local time at validation.
            /// </summary>
            [RIAServices.DomainServices.Validators.DateMustBeInThePastAttribute()]
            public System.DateTime DatePublished { get; set; }//DateTime
            /// <summary>
            /// Director is required and must be 3 to 50 characters, and it also shares the
            /// TrailerAndDirector rule with TrailerLocation, so the pair is checked whichever of
            /// the two is validated.
            /// </summary>
            [Required( ErrorMessage="You must provide a director for this movie.")]
            [StringLength(50, MinimumLength=3,  ErrorMessage="You must input between 3 and 50 characters.")]
            [CustomValidation(typeof(MovieValidators), "TrailerAndDirector")]
            public string Director { get; set; }//String
            public int MovieID { get; set; }//Int32
            public EntityCollection<RentalHistory> RentalHistories { get; set; }//Navigation
            /// <summary>
            /// Title is required here, and a non-empty title is also checked for uniqueness by
            /// MovieValidators.TitleMustBeUnique, which queries through a MovieDomainService.
            /// </summary>
            [Required( ErrorMessage="You must provide a title for this movie.")]
            [CustomValidation(typeof(MovieValidators), "TitleMustBeUnique")]
            public string Title { get; set; }//String
            
            [CustomValidation(typeof(MovieValidators), "TrailerAndDirector")]
            [RegularExpression("^http\\://[a-zA-Z0-9\\-\\.]+\\.[a-zA-Z]{2,3}(/\\S*)?$", ErrorMessage="You must input a valid URL.")]
            public string TrailerLocation { get; set; }//String
            
        }
        #region Factory Method
    
        /// <summary>
        /// Create a new Movie object.
        /// </summary>
        /// <param name="movieID">Initial value of MovieID.</param>
        /// <param name="title">Initial value of Title.</param>
        /// <param name="director">Initial value of Director.</param>
        /// <param name="categoryID">Initial value of CategoryID.</param>
        /// <param name="datePublished">Initial value of DatePublished.</param>
        public static Movie CreateMovie(global::System.Int32 movieID, global::System.String title, global::System.String director, global::System.Int32 categoryID, global::System.DateTime datePublished)
        {
            // Sets only the properties that cannot be null; TrailerLocation stays null and the
            // navigation properties stay empty. Each assignment runs through the property setters,
            // so the partial hooks and change reports fire here as well.
            Movie movie = new Movie();
            movie.MovieID = movieID;
            movie.Title = title;
            movie.Director = director;
            movie.CategoryID = categoryID;
            movie.DatePublished = datePublished;
            return movie;
        }

        #endregion

        #region Primitive Properties
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int32 MovieID
        {
            get
            {
                return _MovieID;
            }
            set
            {
                // Only the key property checks for equality first, so assigning the same MovieID
                // again raises no change notifications; the other setters report a change even
                // when the value is unchanged.
                if (_MovieID != value)
                {
                    // The Changing hook sees the new value while the field still holds the old
                    // one, and ReportPropertyChanging must precede the store so change tracking
                    // can capture the original value.
                    OnMovieIDChanging(value);
                    ReportPropertyChanging("MovieID");
                    // For an Int32 the value is passed back as given; no range check applies.
                    _MovieID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("MovieID");
                    OnMovieIDChanged();
                }
            }
        }
        /// <summary>
        /// Entity key value for Movie; RentalHistory.MovieID refers to it.
        /// </summary>
        private global::System.Int32 _MovieID;
        /// <summary>
        /// Partial methods with no implementation in another part of the class have their calls
        /// dropped, so these hooks cost nothing unless implemented.
        /// </summary>
        partial void OnMovieIDChanging(global::System.Int32 value);
        partial void OnMovieIDChanged();

        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                OnTitleChanging(value);
                ReportPropertyChanging("Title");
                // With isNullable set to false, assigning null throws a ConstraintException here,
                // before any DataAnnotations rule runs.
                _Title = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Title");
                OnTitleChanged();
            }
        }
        private global::System.String _Title;
        partial void OnTitleChanging(global::System.String value);
        partial void OnTitleChanged();

        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Director
        {
            get
            {
                return _Director;
            }
            set
            {
                OnDirectorChanging(value);
                ReportPropertyChanging("Director");
                // Same non-null rule as Title: a null Director is rejected at assignment, while an
                // empty string is stored and left to the Required and StringLength checks.
                _Director = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Director");
                OnDirectorChanged();
            }
        }
        private global::System.String _Director;
        partial void OnDirectorChanging(global::System.String value);
        partial void OnDirectorChanged();

        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public global::System.String TrailerLocation
        {
            get
            {
                return _TrailerLocation;
            }
            set
            {
                OnTrailerLocationChanging(value);
                ReportPropertyChanging("TrailerLocation");
                // isNullable is true, so null is stored; the regex and trailer rules decide
                // whether an empty value is acceptable.
                _TrailerLocation = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("TrailerLocation");
                OnTrailerLocationChanged();
            }
        }
        private global::System.String _TrailerLocation;
        partial void OnTrailerLocationChanging(global::System.String value);
        partial void OnTrailerLocationChanged();

        /// <summary>
        /// Foreign key value for the Category relationship, stored as a plain integer beside the
        /// Category navigation property.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int32 CategoryID
        {
            get
            {
                return _CategoryID;
            }
            set
            {
                OnCategoryIDChanging(value);
                ReportPropertyChanging("CategoryID");
                _CategoryID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CategoryID");
                OnCategoryIDChanged();
            }
        }
        private global::System.Int32 _CategoryID;
        partial void OnCategoryIDChanging(global::System.Int32 value);
        partial void OnCategoryIDChanged();

        /// <summary>
        /// DateTime is a value type, so this property can never be null; a Movie built without
        /// setting it holds DateTime.MinValue.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DatePublished
        {
            get
            {
                return _DatePublished;
            }
            set
            {
                OnDatePublishedChanging(value);
                ReportPropertyChanging("DatePublished");
                _DatePublished = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DatePublished");
                OnDatePublishedChanged();
            }
        }
        private global::System.DateTime _DatePublished;
        partial void OnDatePublishedChanging(global::System.DateTime value);
        partial void OnDatePublishedChanged();
    
        #endregion

    
        #region Navigation Properties
    
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_Movie_Category", "Category")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Category Category
        {
            get
            {
                // Returns the Value of the FK_Movie_Category reference, which is null until the
                // related Category is loaded or attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("MovieRentalDBModel.FK_Movie_Category", "Category").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("MovieRentalDBModel.FK_Movie_Category", "Category").Value = value;
            }
        }
    
        /// <summary>
        /// Exposes the EntityReference itself rather than the Category, giving access to members
        /// such as Load and EntityKey; it is hidden from property browsers.
        /// </summary>
        [DataMemberAttribute()]
        [BrowsableAttribute(false)]
        public EntityReference<Category> CategoryReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Category>("MovieRentalDBModel.FK_Movie_Category", "Category");
            }
            set
            {
                // A null assignment is ignored; a non-null reference is handed to the
                // RelationshipManager to initialize, not copied value by value.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Category>("MovieRentalDBModel.FK_Movie_Category", "Category", value);
                }
            }
        }
    
        /// <summary>
        /// Uses the same FK_RentalHistory_Movie relationship as RentalHistory.Movie, seen from the
        /// opposite role, so both ends describe one association.
        /// </summary>
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Movie", "RentalHistory")]
        [XmlIgnore()]
        [SoapIgnore()]
        public EntityCollection<RentalHistory> RentalHistories
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Movie", "RentalHistory");
            }
            set
            {
                // As with CategoryReference, null is ignored and a supplied collection is passed
                // to InitializeRelatedCollection instead of being merged item by item.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<RentalHistory>("MovieRentalDBModel.FK_RentalHistory_Movie", "RentalHistory", value);
                }
            }
        }
    
        #endregion

    }
    
    /// <summary>
    /// There are no comments for MovieRentalDBModel.RentalHistory in the schema.
    /// </summary>

    [EdmEntityTypeAttribute(NamespaceName="MovieRentalDBModel", Name="RentalHistory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [MetadataTypeAttribute(typeof(RentalHistory.RentalHistoryMetadata))]
    public partial class RentalHistory : EntityObject
    {
        /// <summary>
        /// Has no validation attributes, so RentalHistory gains no extra DataAnnotations rules from
        /// it; it only mirrors the property names.
        /// </summary>
        internal sealed class RentalHistoryMetadata
        {
            private RentalHistoryMetadata()
            {
            }

            public Nullable<System.DateTime> DateOut { get; set; }//Nullable<DateTime>
            public Nullable<System.DateTime> DateReturned { get; set; }//Nullable<DateTime>
            public Employee Employee { get; set; }//Navigation
            public int EmployeeID { get; set; }//Int32
            public Member Member { get; set; }//Navigation
            public int MemberID { get; set; }//Int32
            public Movie Movie { get; set; }//Navigation
            public int MovieID { get; set; }//Int32
            public int RentalHistoryID { get; set; }//Int32
        }
        #region Factory Method
    
        /// <summary>
        /// Create a new RentalHistory object.
        /// </summary>
        /// <param name="rentalHistoryID">Initial value of RentalHistoryID.</param>
        /// <param name="movieID">Initial value of MovieID.</param>
        /// <param name="memberID">Initial value of MemberID.</param>
        /// <param name="employeeID">Initial value of EmployeeID.</param>
        public static RentalHistory CreateRentalHistory(global::System.Int32 rentalHistoryID, global::System.Int32 movieID, global::System.Int32 memberID, global::System.Int32 employeeID)
        {
            // DateOut and DateReturned are nullable and left null, so a new rental history has
            // neither date until they are set.
            RentalHistory rentalhistory = new RentalHistory();
            rentalhistory.RentalHistoryID = rentalHistoryID;
            rentalhistory.MovieID = movieID;
            rentalhistory.MemberID = memberID;
            rentalhistory.EmployeeID = employeeID;
            return rentalhistory;
        }

        #endregion

        #region Primitive Properties
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int32 RentalHistoryID
        {
            get
            {
                return _RentalHistoryID;
            }
            set
            {
                // As with Movie.MovieID, only the key setter skips work when the value is
                // unchanged.
                if (_RentalHistoryID != value)
                {
                    OnRentalHistoryIDChanging(value);
                    ReportPropertyChanging("RentalHistoryID");
                    _RentalHistoryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("RentalHistoryID");
                    OnRentalHistoryIDChanged();
                }
            }
        }
        private global::System.Int32 _RentalHistoryID;
        partial void OnRentalHistoryIDChanging(global::System.Int32 value);
        partial void OnRentalHistoryIDChanged();

        /// <summary>
        /// Nullable, so null means the date has not been recorded.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> DateOut
        {
            get
            {
                return _DateOut;
            }
            set
            {
                OnDateOutChanging(value);
                ReportPropertyChanging("DateOut");
                // SetValidValue accepts a null Nullable<DateTime> without error.
                _DateOut = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateOut");
                OnDateOutChanged();
            }
        }
        private Nullable<global::System.DateTime> _DateOut;
        partial void OnDateOutChanging(Nullable<global::System.DateTime> value);
        partial void OnDateOutChanged();

        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> DateReturned
        {
            get
            {
                return _DateReturned;
            }
            set
            {
                OnDateReturnedChanging(value);
                ReportPropertyChanging("DateReturned");
                _DateReturned = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DateReturned");
                OnDateReturnedChanged();
            }
        }
        private Nullable<global::System.DateTime> _DateReturned;
        partial void OnDateReturnedChanging(Nullable<global::System.DateTime> value);
        partial void OnDateReturnedChanged();

        /// <summary>
        /// Foreign key to Movie.MovieID on the FK_RentalHistory_Movie relationship; unlike Movie's
        /// own key, this setter always reports a change.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int32 MovieID
        {
            get
            {
                return _MovieID;
            }
            set
            {
                OnMovieIDChanging(value);
                ReportPropertyChanging("MovieID");
                _MovieID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MovieID");
                OnMovieIDChanged();
            }
        }
        private global::System.Int32 _MovieID;
        partial void OnMovieIDChanging(global::System.Int32 value);
        partial void OnMovieIDChanged();

        /// <summary>
        /// Foreign key value for the Member relationship, paired with the Member navigation
        /// property below.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int32 MemberID
        {
            get
            {
                return _MemberID;
            }
            set
            {
                OnMemberIDChanging(value);
                ReportPropertyChanging("MemberID");
                _MemberID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MemberID");
                OnMemberIDChanged();
            }
        }
        private global::System.Int32 _MemberID;
        partial void OnMemberIDChanging(global::System.Int32 value);
        partial void OnMemberIDChanged();

        /// <summary>
        /// Foreign key value for the Employee relationship, paired with the Employee navigation
        /// property below.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int32 EmployeeID
        {
            get
            {
                return _EmployeeID;
            }
            set
            {
                OnEmployeeIDChanging(value);
                ReportPropertyChanging("EmployeeID");
                _EmployeeID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("EmployeeID");
                OnEmployeeIDChanged();
            }
        }
        private global::System.Int32 _EmployeeID;
        partial void OnEmployeeIDChanging(global::System.Int32 value);
        partial void OnEmployeeIDChanged();
    
        #endregion

    
        #region Navigation Properties
    
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Employee", "Employee")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Employee Employee
        {
            get
            {
                // Returns the Value of the FK_RentalHistory_Employee reference, null until the
                // Employee is loaded or attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("MovieRentalDBModel.FK_RentalHistory_Employee", "Employee").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("MovieRentalDBModel.FK_RentalHistory_Employee", "Employee").Value = value;
            }
        }
    
        [DataMemberAttribute()]
        [BrowsableAttribute(false)]
        public EntityReference<Employee> EmployeeReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Employee>("MovieRentalDBModel.FK_RentalHistory_Employee", "Employee");
            }
            set
            {
                // A null assignment is ignored, leaving the current reference in place.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Employee>("MovieRentalDBModel.FK_RentalHistory_Employee", "Employee", value);
                }
            }
        }
    
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Member", "Member")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Member Member
        {
            get
            {
                // Like Employee, it reads through the RelationshipManager and returns null until
                // the Member is loaded or attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Member>("MovieRentalDBModel.FK_RentalHistory_Member", "Member").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Member>("MovieRentalDBModel.FK_RentalHistory_Member", "Member").Value = value;
            }
        }
    
        [DataMemberAttribute()]
        [BrowsableAttribute(false)]
        public EntityReference<Member> MemberReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Member>("MovieRentalDBModel.FK_RentalHistory_Member", "Member");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Member>("MovieRentalDBModel.FK_RentalHistory_Member", "Member", value);
                }
            }
        }
    
        /// <summary>
        /// The "Movie" role of FK_RentalHistory_Movie; setting it affects the same association that
        /// Movie.RentalHistories reads from the other end.
        /// </summary>
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MovieRentalDBModel", "FK_RentalHistory_Movie", "Movie")]
        [XmlIgnore()]
        [SoapIgnore()]
        public Movie Movie
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Movie>("MovieRentalDBModel.FK_RentalHistory_Movie", "Movie").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Movie>("MovieRentalDBModel.FK_RentalHistory_Movie", "Movie").Value = value;
            }
        }
    
        [DataMemberAttribute()]
        [BrowsableAttribute(false)]
        public EntityReference<Movie> MovieReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Movie>("MovieRentalDBModel.FK_RentalHistory_Movie", "Movie");
            }
            set
            {
                // A null assignment is ignored; a non-null reference is initialized through the
                // RelationshipManager.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Movie>("MovieRentalDBModel.FK_RentalHistory_Movie", "Movie", value);
                }
            }
        }
    
        #endregion

    }
    

}
