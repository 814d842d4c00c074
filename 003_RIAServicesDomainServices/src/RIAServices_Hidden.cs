namespace RIAServices.DomainServices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ServiceModel.DomainServices.Client;
    using System.Windows;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The 'RentalHistory' entity class.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class RentalHistory : Entity
    {
        
        private DateTime? _dateOut;
        
        private DateTime? _dateReturned;
        
        private EntityRef<Employee> _employee;
        
        private int _employeeID;
        
        private EntityRef<Member> _member;
        
        private int _memberID;
        
        private EntityRef<Movie> _movie;
        
        private int _movieID;
        
        private int _rentalHistoryID;

        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? DateOut
        {
            get
            {
                return this._dateOut;
            }
            set
            {
                if ((this._dateOut != value))
                {
                    this.RaiseDataMemberChanging("DateOut");
                    this.ValidateProperty("DateOut", value);
                    this._dateOut = value;
                    this.RaiseDataMemberChanged("DateOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime? DateReturned
        {
            get
            {
                return this._dateReturned;
            }
            set
            {
                if ((this._dateReturned != value))
                {
                    this.RaiseDataMemberChanging("DateReturned");
                    this.ValidateProperty("DateReturned", value);
                    this._dateReturned = value;
                    this.RaiseDataMemberChanged("DateReturned");
                }
            }
        }

        /// <summary>
        /// Gets or sets the entity reference for the Employee navigation property.
        /// </summary>
        [Association("Employee_RentalHistory", "EmployeeID", "EmployeeID", IsForeignKey=true)]
        [XmlIgnore()]
        public Employee Employee
        {
            get
            {
                if ((this._employee == null))
                {
                    this._employee = new EntityRef<Employee>(this, "Employee", this.FilterEmployee);
                }
                return this._employee.Entity;
            }
            set
            {
                // Reading this.Employee creates the EntityRef on demand. _employee is therefore
                // non-null by the time it is dereferenced below.
                Employee previousValue = this.Employee;
                if ((previousValue != value))
                {
                    this.ValidateProperty("Employee", value);
                    if ((previousValue != null))
                    {
                        // The old reference is cleared before it is removed from the old
                        // employee's collection, and the ID is changed before the new reference is
                        // set. This keeps the reference and EmployeeID consistent while both sides
                        // update each other's collections.
                        this._employee.Entity = null;
                        previousValue.RentalHistories.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.EmployeeID = value.EmployeeID;
                    }
                    else
                    {
                        // Clearing the association sets the foreign key to 0, which FilterEmployee
                        // then uses to match.
                        this.EmployeeID = default(int);
                    }
                    this._employee.Entity = value;
                    if ((value != null))
                    {
                        value.RentalHistories.Add(this);
                    }
                    this.RaisePropertyChanged("Employee");
                }
            }
        }
        
        [global::System.ComponentModel.DataAnnotations.RoundtripOriginalAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int EmployeeID
        {
            get
            {
                return this._employeeID;
            }
            set
            {
                if ((this._employeeID != value))
                {
                    this.RaiseDataMemberChanging("EmployeeID");
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaiseDataMemberChanged("EmployeeID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the entity reference for the Member navigation property.
        /// </summary>
        [Association("Member_RentalHistory", "MemberID", "MemberID", IsForeignKey=true)]
        [XmlIgnore()]
        public Member Member
        {
            get
            {
                if ((this._member == null))
                {
                    this._member = new EntityRef<Member>(this, "Member", this.FilterMember);
                }
                return this._member.Entity;
            }
            set
            {
                // Reading this.Member creates the EntityRef on demand, so _member is non-null
                // below. The steps run in the same order as for Employee: detach, set the ID,
                // attach.
                Member previousValue = this.Member;
                if ((previousValue != value))
                {
                    this.ValidateProperty("Member", value);
                    if ((previousValue != null))
                    {
                        this._member.Entity = null;
                        previousValue.RentalHistories.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.MemberID = value.MemberID;
                    }
                    else
                    {
                        this.MemberID = default(int);
                    }
                    this._member.Entity = value;
                    if ((value != null))
                    {
                        value.RentalHistories.Add(this);
                    }
                    this.RaisePropertyChanged("Member");
                }
            }
        }
        
        [global::System.ComponentModel.DataAnnotations.RoundtripOriginalAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MemberID
        {
            get
            {
                return this._memberID;
            }
            set
            {
                if ((this._memberID != value))
                {
                    this.RaiseDataMemberChanging("MemberID");
                    this.ValidateProperty("MemberID", value);
                    this._memberID = value;
                    this.RaiseDataMemberChanged("MemberID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the entity reference for the Movie navigation property.
        /// </summary>
        [Association("Movie_RentalHistory", "MovieID", "MovieID", IsForeignKey=true)]
        [XmlIgnore()]
        public Movie Movie
        {
            get
            {
                if ((this._movie == null))
                {
                    this._movie = new EntityRef<Movie>(this, "Movie", this.FilterMovie);
                }
                return this._movie.Entity;
            }
            set
            {
                // Reading this.Movie creates the EntityRef on demand, so _movie is non-null below.
                // The steps run in the same order as for Employee: detach, set the ID, attach.
                Movie previousValue = this.Movie;
                if ((previousValue != value))
                {
                    this.ValidateProperty("Movie", value);
                    if ((previousValue != null))
                    {
                        this._movie.Entity = null;
                        previousValue.RentalHistories.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.MovieID = value.MovieID;
                    }
                    else
                    {
                        this.MovieID = default(int);
                    }
                    this._movie.Entity = value;
                    if ((value != null))
                    {
                        value.RentalHistories.Add(this);
                    }
                    this.RaisePropertyChanged("Movie");
                }
            }
        }
        
        [global::System.ComponentModel.DataAnnotations.RoundtripOriginalAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MovieID
        {
            get
            {
                return this._movieID;
            }
            set
            {
                if ((this._movieID != value))
                {
                    this.RaiseDataMemberChanging("MovieID");
                    this.ValidateProperty("MovieID", value);
                    this._movieID = value;
                    this.RaiseDataMemberChanged("MovieID");
                }
            }
        }
        
        [global::System.ComponentModel.DataAnnotations.RoundtripOriginalAttribute()]
        [global::System.ComponentModel.DataAnnotations.EditableAttribute(false, AllowInitialValue=true)]
        [global::System.ComponentModel.DataAnnotations.KeyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RentalHistoryID
        {
            get
            {
                return this._rentalHistoryID;
            }
            set
            {
                // This is the key property. It raises only PropertyChanged, not DataMemberChanging
                // or DataMemberChanged, so setting it does not record a data member change.
                if ((this._rentalHistoryID != value))
                {
                    this.ValidateProperty("RentalHistoryID", value);
                    this._rentalHistoryID = value;
                    this.RaisePropertyChanged("RentalHistoryID");
                }
            }
        }
        
        /// <summary>
        /// The EntityRef uses this filter to resolve Employee by matching the current EmployeeID.
        /// Changing EmployeeID directly therefore changes which loaded employee is returned.
        /// </summary>
        private bool FilterEmployee(Employee entity)
        {
            return (entity.EmployeeID == this.EmployeeID);
        }
        
        private bool FilterMember(Member entity)
        {
            return (entity.MemberID == this.MemberID);
        }
        
        private bool FilterMovie(Movie entity)
        {
            return (entity.MovieID == this.MovieID);
        }
        
        /// <summary>
        /// Computes a key that defines this entity's identity.
        /// </summary>
        /// <returns>The entity's key, which is unique within its entity set.</returns>
        public override object GetIdentity()
        {
            // Identity is the key alone. Every unsaved record still holding 0 would share the same
            // identity.
            return this._rentalHistoryID;
        }
    }
}

namespace RIAServices.DomainServices.Validators
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ServiceModel.DomainServices.Client;
    
    
    /// <summary>
    /// Movie Validator class.
    /// </summary>
    public static class MovieValidators
    {
        
        /// <summary>
        /// Validates that the published date is in the past.
        /// </summary>
        /// <param name="publishedDate">The publish date to validate.</param>
        /// <param name="validationContext">The validation context object.</param>
        /// <returns>Instance of a ValidationResult object.</returns>
        public static ValidationResult PublishedDateMustBeInThePast(DateTime publishedDate, ValidationContext validationContext)
        {
            // The date is compared with the local clock including the time of day. A date later
            // today counts as future, but today at midnight does not.
            if ((publishedDate > System.DateTime.Now))
            {
                return new ValidationResult("You cannot input a date that's in the future.", new string[] {
                            validationContext.MemberName});
            }
            return ValidationResult.Success;
        }
        
        /// <summary>
        /// Validates a trailer and director.
        /// </summary>
        /// <param name="trailerOrDirector">The value for trailer or director.</param>
        /// <param name="validationContext">The validation context object.</param>
        /// <returns>Instance of a ValidationResult object.</returns>
        public static ValidationResult TrailerAndDirector(string trailerOrDirector, ValidationContext validationContext)
        {
            // The cast assumes this validator is attached only to Movie members. On any other type
            // it throws InvalidCastException.
            Movie movie =  ((Movie)(validationContext.ObjectInstance));
            string trailer;
            // This validator runs for both TrailerLocation and Director. The value being validated
            // is the proposed new value, which is not yet stored on the entity. The other field is
            // read from the movie as it currently stands.
            if ((validationContext.MemberName == "TrailerLocation"))
            {
                // Null is treated as empty, so a null trailer counts as "no trailer" and a null
                // director counts as "no director".
                trailer = ((trailerOrDirector == null) ? "" : trailerOrDirector);
            }
            else
            {
                trailer = ((movie.TrailerLocation == null) ? "" : movie.TrailerLocation);
            }
            string director;
            if ((validationContext.MemberName == "Director"))
            {
                director = ((trailerOrDirector == null) ? "" : trailerOrDirector);
            }
            else
            {
                director = ((movie.Director == null) ? "" : movie.Director);
            }
            // If there's a trailer, there must be a director.
            if (((trailer.Length > 0) 
                        && (director.Length == 0)))
            {
                // The error is reported against both members, so either field shows it no matter
                // which edit triggered the check.
                return new ValidationResult("If a trailer is available, the director must be filled out.", new string[] {
                                "TrailerLocation",
                                "Director"});
            }
            return ValidationResult.Success;
        }
        
        /// <summary>
        /// Custom validator for a movie. If the movie
        /// was published after 2010-01-01, has a director and title, then
        /// you must fill out a trailer URL.
        /// </summary>
        /// <param name="movie">The movie to validate.</param>
        /// <returns>Instance of a ValidationResult object.</returns>
        public static ValidationResult RecentMovieCheck(Movie movie)
        {
            // We know the movie is not null because this is a MOVIE validator.
            // If we know the director and the title, and the movie is recent,
            // and there is no trailer, then we must return a validation error.
            if (((!string.IsNullOrEmpty(movie.Director) 
                        && !string.IsNullOrEmpty(movie.Title)) 
                        && ((movie.DatePublished > new DateTime(2010, 1, 1)) 
                        && string.IsNullOrEmpty(movie.TrailerLocation))))
            {
                return new ValidationResult("If you know the director and the title, and the movie is recent, you must fill out a location for the trailer.");
            }
            return ValidationResult.Success;
        }
        
        /// <summary>
        /// Custom validator for a title.
        /// Title is invalid if a record with that title already exists.
        /// (It's a bit contrived, but will show how to call an async
        /// operation).
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="validationContext">The validation context object.</param>
        /// <returns>Instance of a ValidationResult object.</returns>
        public static ValidationResult TitleMustBeUnique(string title, ValidationContext validationContext)
        {
            // If the ID is positive, then we can inform the async call
            // to exclude that ID just in case the title didn't change.
            ValidationResult errorResult = new ValidationResult("Title must be unique", new string[] {
                        validationContext.MemberName});
            // Cast the incoming context to a movie.
            Movie movie =  ((Movie)(validationContext.ObjectInstance));
            // If positive, update the excludedID
            int excludedId = -1;
            // A new movie has a MovieID of 0 or less, so -1 is sent and no existing row is
            // excluded. A saved movie sends its own ID so that it does not count as a duplicate of
            // itself.
            if ((movie.MovieID > 0))
            {
                excludedId = movie.MovieID;
            }
            // A fresh context is created on every call, so every edit of the title starts another
            // server round trip.
            MovieDomainContext context = new MovieDomainContext();
            // Call the async operation method
            var ioTitleExists = context.TitleAlreadyExists(title, excludedId);
            // Success is returned at once, so a duplicate title does not fail the synchronous
            // validation pass. The error is added to ValidationErrors later, when the server call
            // completes, and it only appears if the entity is still being shown at that point.
            ioTitleExists.Completed +=
                // If the async operation is success, then
                // check the return result and add a validation error
                // if needed.
                delegate(object send, EventArgs args)
                {
                    // An operation that fails or is cancelled adds no error, so the title is
                    // treated as unique whenever the server check cannot finish.
                    if ((!(ioTitleExists.HasError) 
                                && ioTitleExists.Value))
                    {
                        // Get a reference to the entity that has errors.
                        // We know that validationContext.ObjectInstance
                        // is an Entity. Just need to cast it.
                        Entity entityWithErrors = ((Entity)(validationContext.ObjectInstance));
                        // The same errorResult instance is added on every completed check, so
                        // repeated checks can add repeated errors.
                        entityWithErrors.ValidationErrors.Add(errorResult);
                    }
                };
            // Return success, because the real work
            // is performed once the async call returns.
            return ValidationResult.Success;
        }
    }
}
