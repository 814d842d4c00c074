/*
 * Holds one category record on the client, with change notification and validation in the setters,
 * and exposes the movies that point to it. Movies is built on first read as a collection over the
 * loaded Movie entities. It lists the movies whose CategoryID equals this key. Adding or removing
 * a movie goes through AttachMovies or DetachMovies, which set that movie's own Category so both
 * ends of the link agree. GetIdentity gives the key that tells instances apart.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RIAServices.DomainServices
{
    // The Category entity represents a general category/genre of movie which movies may belong to.
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Category : Entity
    {
        private int _categoryID;

        private string _description;
        
        private EntityCollection<Movie> _movies;

        public Category()
        {
        }

        [DataMember()]
        [Editable(false, AllowInitialValue=true)]
        [Key()]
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
                    // Validation runs before the assignment, and Editable(false,
                    // AllowInitialValue=true) lets the key take only its first value.
                    this.ValidateProperty("CategoryID", value);
                    this._categoryID = value;
                    this.RaisePropertyChanged("CategoryID");
                }
            }
        }

        [DataMember()]
        [Required()]
        [StringLength(150)]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                if ((this._description != value))
                {
                    this.RaiseDataMemberChanging("Description");
                    this.ValidateProperty("Description", value);
                    this._description = value;
                    this.RaiseDataMemberChanged("Description");
                }
            }
        }

        [Association("Category_Movie", "CategoryID", "CategoryID"), XmlIgnore()]
        public EntityCollection<Movie> Movies
        {
            get
            {
                if ((this._movies == null))
                {
                    // Created on first read only: the filter decides which movies belong, and the
                    // attach and detach callbacks fix each movie's Category.
                    this._movies = new EntityCollection<Movie>(this, "Movies", this.FilterMovies, this.AttachMovies, this.DetachMovies);
                }
                return this._movies;
            }
        }
        
        private void AttachMovies(Movie entity)
        {
            // Setting the movie's Category also copies this key into its CategoryID, so
            // FilterMovies then matches it.
            entity.Category = this;
        }
        
        private void DetachMovies(Movie entity)
        {
            entity.Category = null;
        }

        private bool FilterMovies(Movie entity)
        {
            return (entity.CategoryID == this.CategoryID);
        }
        
        public override object GetIdentity()
        {
            return this._categoryID;
        }
    }
}
