/*
 * Holds one rental record on the client that ties a movie to the member and the employee involved,
 * with MovieRentalID as its key. For each of the three links it keeps a lazily created reference
 * and an integer foreign key. The reference setter keeps them in step: it copies the parent's key
 * or 0, and moves the record from the old parent's RentalHistories to the new parent's. It stores
 * the reference before calling Add, so the parent's attach callback finds nothing left to change.
 * The filter methods let each reference resolve its parent by matching keys.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// The RentalHistory entity tracks the Member and Employee that created a rental for a specific Movie.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class RentalHistory : Entity
    {
        /// <summary>
        /// Filled on the first read of Employee; it looks up the employee whose key equals
        /// EmployeeID.
        /// </summary>
        private EntityRef<Employee> _employee;

        private int _employeeID;

        private EntityRef<Member> _member;

        private int _memberID;

        private EntityRef<Movie> _movie;

        private int _movieRentalID;

        private int _movieID;

        public RentalHistory()
        {
        }

        // The RentalHistory-Employee and RentalHistory-Member entities have one-to-many relationships, and I've set the Employee and Member
        // objects to the parents of their respective associations.
        [Association("Employee_RentalHistory", "EmployeeID", "EmployeeID", IsForeignKey=true), XmlIgnore()]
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
                // Going through the getter ensures _employee exists before the assignments below.
                Employee previous = this.Employee;
                if ((previous != value))
                {
                    // Validation runs before any link changes, so a rejected value leaves both the
                    // old reference and the old key in place.
                    this.ValidateProperty("Employee", value);

                    if ((previous != null))
                    {
                        // Clearing the reference first means the old employee's detach callback,
                        // which sets Employee to null, sees null already and returns at once.
                        this._employee.Entity = null;
                        previous.RentalHistories.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.EmployeeID = value.EmployeeID;
                    }
                    else
                    {
                        // Without an employee the key becomes 0; for example, EmployeeID 5 turns
                        // to 0 when Employee is set to null.
                        this.EmployeeID = default(int);
                    }
                    this._employee.Entity = value;
                    if ((value != null))
                    {
                        // AttachRentalHistories sets Employee to this employee again; since the
                        // reference already holds it, that call ends at the equality test.
                        value.RentalHistories.Add(this);
                    }

                    this.RaisePropertyChanged("Employee");
                }
            }
        }

        [DataMember()]
        [RoundtripOriginal()]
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
                    // Unlike the key MovieRentalID, the foreign key is bracketed by the
                    // changing/changed pair, and RoundtripOriginal keeps its old value to send
                    // back with updates.
                    this.RaiseDataMemberChanging("EmployeeID");
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaiseDataMemberChanged("EmployeeID");
                }
            }
        }
        
        [Association("Member_RentalHistory", "MemberID", "MemberID", IsForeignKey=true), XmlIgnore()]
        public Member Member
        {
            get
            {
                if ((this._member == null))
                {
                    // Same lazy pattern as Employee, resolved by FilterMember.
                    this._member = new EntityRef<Member>(this, "Member", this.FilterMember);
                }
                return this._member.Entity;
            }
            set
            {
                Member previous = this.Member;
                if ((previous != value))
                {
                    this.ValidateProperty("Member", value);

                    if ((previous != null))
                    {
                        this._member.Entity = null;
                        previous.RentalHistories.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.MemberID = value.MemberID;
                    }
                    else
                    {
                        // A detached member leaves MemberID at 0.
                        this.MemberID = default(int);
                    }
                    this._member.Entity = value;
                    if ((value != null))
                    {
                        // Adding to the member's collection only after the reference is stored
                        // keeps the member's attach callback from recursing.
                        value.RentalHistories.Add(this);
                    }

                    this.RaisePropertyChanged("Member");
                }
            }
        }

        [DataMember()]
        [RoundtripOriginal()]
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

        // The RentalHistory-Movie entities have a one-to-many relationship, and I've set the Movie to the parent of that asssociation.
        // You don't absolutely have to set a one-to-many association, but doing so will create navigation between the
        // two entities.
        [Association("Movie_RentalHistory", "MovieID", "MovieID", IsForeignKey=true), XmlIgnore()]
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
                Movie previous = this.Movie;
                if ((previous != value))
                {
                    // The Movie link follows the same steps: validate, unlink from the old movie,
                    // copy MovieID, store, link to the new movie, notify.
                    this.ValidateProperty("Movie", value);
    
                    if ((previous != null))
                    {
                        this._movie.Entity = null;
                        previous.RentalHistories.Remove(this);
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
        
        /// <summary>
        /// The key: Editable(false, AllowInitialValue=true) lets validation accept only the first
        /// value, and only a property-changed event is raised.
        /// </summary>
        [DataMember(), Editable(false, AllowInitialValue=true), Key(), RoundtripOriginal()]
        public int MovieRentalID
        {
            get
            {
                return this._movieRentalID;
            }
            set
            {
                if ((this._movieRentalID != value))
                {
                    this.ValidateProperty("MovieRentalID", value);
                    this._movieRentalID = value;
                    this.RaisePropertyChanged("MovieRentalID");
                }
            }
        }

        [DataMember(), RoundtripOriginal()]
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

        private bool FilterEmployee(Employee entity)
        {
            // For EmployeeID 4 this selects the employee whose key is 4; after clearing, the key
            // is 0 and nothing matches unless an employee has key 0.
            return (entity.EmployeeID == this.EmployeeID);
        }
        
        private bool FilterMember(Member entity)
        {
            return (entity.MemberID == this.MemberID);
        }
        
        private bool FilterMovie(Movie entity)
        {
            // Same matching rule as the other two filters, on MovieID.
            return (entity.MovieID == this.MovieID);
        }
        
        public override object GetIdentity()
        {
            // Only the rental's own key defines identity; the three foreign keys play no part.
            return this._movieRentalID;
        }
    }
}
