/*
 * Holds one movie record on the client and links it to its category and its rental records. The
 * Category reference and the CategoryID foreign key are kept in step. Setting Category copies the
 * key and moves the movie between the old and new category's Movies collections. A loop is avoided
 * because the reference is stored before the new collection's Add calls back into this setter.
 * Field setters validate against the attributes, including the custom MovieValidators checks and
 * the past-date rule, before storing. GetIdentity returns MovieID as the instance's identity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using RIAServices.DomainServices.Validators;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// Our Movie class is used as the entity work unit of our Movies data management application.
    /// We can use the Movie entity to add, remove, update, and track Movie records.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RIAServices.DomainServices"), 
    CustomValidation(typeof(MovieValidators), "RecentMovieCheck")]
    public sealed class Movie : Entity
    {
        /// <summary>
        /// Created on the first read of Category; it resolves the category whose CategoryID matches
        /// this movie's.
        /// </summary>
        private EntityRef<Category> _category;

        private int _categoryID;

        private DateTime _datePublished;

        private string _director;

        private int _movieID;
        
        private EntityCollection<RentalHistory> _rentalHistories;

        private string _title;

        private string _trailerLocation;

        public Movie()
        {
        }

        // The Category-Movie entities have a one-to-many relationship, and I've set the Category to the parent of that asssociation.
        // You don't absolutely have to set a one-to-many association, but doing so will create navigation between the
        // two entities.
        [Association("Category_Movie", "CategoryID", "CategoryID", IsForeignKey=true), XmlIgnore()]
        public Category Category
        {
            get
            {
                if ((this._category == null))
                {
                    this._category = new EntityRef<Category>(this, "Category", this.FilterCategory);
                }
                return this._category.Entity;
            }
            set
            {
                // Reading through the getter also creates _category on first use, so the later
                // _category assignments cannot hit null.
                Category previous = this.Category;
                if ((previous != value))
                {
                    this.ValidateProperty("Category", value);

                    if ((previous != null))
                    {
                        // The reference is cleared before the Remove. When the old category's
                        // detach callback sets Category to null, the getter already returns null,
                        // and that nested call stops at the equality test.
                        this._category.Entity = null;
                        previous.Movies.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.CategoryID = value.CategoryID;
                    }
                    else
                    {
                        // With no category the key falls back to 0.
                        this.CategoryID = default(int);
                    }
                    this._category.Entity = value;
                    if ((value != null))
                    {
                        // Add calls AttachMovies, which assigns Category = value again; previous
                        // now equals value, so that nested call does nothing.
                        value.Movies.Add(this);
                    }

                    this.RaisePropertyChanged("Category");
                }
            }
        }

        [DataMember()]
        [RoundtripOriginal()]
        public int CategoryID
        {
            get
            {
                return this._categoryID;
            }
            set
            {
                if ((this._categoryID != value))
                {
                    this.RaiseDataMemberChanging("CategoryID");
                    this.ValidateProperty("CategoryID", value);
                    this._categoryID = value;
                    this.RaiseDataMemberChanged("CategoryID");
                }
            }
        }

        /// <summary>
        /// DateMustBeInThePast rejects any date after the current local time; the default DateTime
        /// passes.
        /// </summary>
        [DataMember()]
        [DateMustBeInThePast()]
        public DateTime DatePublished
        {
            get
            {
                return this._datePublished;
            }
            set
            {
                if ((this._datePublished != value))
                {
                    this.RaiseDataMemberChanging("DatePublished");
                    this.ValidateProperty("DatePublished", value);
                    this._datePublished = value;
                    this.RaiseDataMemberChanged("DatePublished");
                }
            }
        }

        /// <summary>
        /// Required and a 3 to 50 character length apply, so "Ab" fails and "Abc" passes;
        /// MovieValidators.TrailerAndDirector is also run for this property.
        /// </summary>
        [DataMember(), Required(ErrorMessage="You must provide a director for this movie."), StringLength(50, MinimumLength = 3, ErrorMessage= "You must input between 3 and 50 characters."),
        CustomValidation(typeof(MovieValidators), "TrailerAndDirector")]
        public string Director
        {
            get
            {
                return this._director;
            }
            set
            {
                if ((this._director != value))
                {
                    this.RaiseDataMemberChanging("Director");
                    this.ValidateProperty("Director", value);
                    this._director = value;
                    this.RaiseDataMemberChanged("Director");
                }
            }
        }
        
        [DataMember()]
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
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
                    this.ValidateProperty("MovieID", value);
                    this._movieID = value;
                    this.RaisePropertyChanged("MovieID");
                }
            }
        }

        [Association("Movie_RentalHistory", "MovieID", "MovieID"), XmlIgnore()]
        public EntityCollection<RentalHistory> RentalHistories
        {
            get
            {
                if ((this._rentalHistories == null))
                {
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }

        /// <summary>
        /// Besides the 150-character limit and a required value, MovieValidators.TitleMustBeUnique
        /// is run when the title is set.
        /// </summary>
        [DataMember()]
        [StringLength(150),
        Required(ErrorMessage="You must provide a title for this movie."),
        CustomValidation(typeof(MovieValidators), "TitleMustBeUnique")]
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if ((this._title != value))
                {
                    this.RaiseDataMemberChanging("Title");
                    this.ValidateProperty("Title", value);
                    this._title = value;
                    this.RaiseDataMemberChanged("Title");
                }
            }
        }

        [DataMember(), StringLength(500),
        RegularExpression("^http\\://[a-zA-Z0-9\\-\\.]+\\.[a-zA-Z]{2,3}(/\\S*)?$", ErrorMessage="You must input a valid URL."),
        CustomValidation(typeof(MovieValidators), "TrailerAndDirector")]
        public string TrailerLocation
        {
            get
            {
                return this._trailerLocation;
            }
            set
            {
                if ((this._trailerLocation != value))
                {
                    this.RaiseDataMemberChanging("TrailerLocation");
                    this.ValidateProperty("TrailerLocation", value);
                    this._trailerLocation = value;
                    this.RaiseDataMemberChanged("TrailerLocation");
                }
            }
        }

        private bool FilterCategory(Category entity)
        {
            // With CategoryID 3 the reference resolves to the loaded category whose key is 3, or
            // to null if none is loaded.
            return (entity.CategoryID == this.CategoryID);
        }
        
        private void AttachRentalHistories(RentalHistory entity)
        {
            // Adding a rental to this movie sets its Movie, which also copies MovieID into the
            // record.
            entity.Movie = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity)
        {
            entity.Movie = null;
        }

        private bool FilterRentalHistories(RentalHistory entity)
        {
            return (entity.MovieID == this.MovieID);
        }
        
        /// <summary>
        /// MovieID is what tells two Movie instances apart in the entity set.
        /// </summary>
        public override object GetIdentity()
        {
            return this._movieID;
        }
    }
}
