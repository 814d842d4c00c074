/*
 * Client-side entity for one rental record. It links an employee, a member and a movie through
 * integer foreign keys, and it holds nullable checkout and return dates. Every scalar setter
 * follows the same order: skip if the value is unchanged, signal that a change is starting,
 * validate, store, then signal that the change is done. The three association setters keep each
 * foreign key in step with its referenced entity and update that entity's RentalHistories
 * collection on both sides. Each EntityRef is created lazily on first read and finds its target
 * with a filter on the stored ID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.DomainServices.Client;
using System.Xml.Serialization;


namespace RIAServices.DomainServices
{
    /// <summary>
    /// Data contract serialization covers only members marked DataMember, so the Employee, Member
    /// and Movie navigation properties are not serialized; only their IDs are.
    /// </summary>
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class RentalHistory : Entity
    {
        
        private System.Nullable<System.DateTime> _dateOut;
        
        private System.Nullable<System.DateTime> _dateReturned;
        
        /// <summary>
        /// Stays null until the Employee property is first read, because the getter creates it
        /// rather than the constructor.
        /// </summary>
        private EntityRef<Employee> _employee;
        
        /// <summary>
        /// Mirrors Employee.EmployeeID and becomes 0 when the employee is cleared.
        /// </summary>
        private int _employeeID;
        
        private EntityRef<Member> _member;
        
        private int _memberID;
        
        private EntityRef<Movie> _movie;
        
        private int _movieID;

        private int _rentalHistoryID;

        /// <summary>
        /// Default constructor
        /// </summary>
		public RentalHistory()
		{
		}

        [DataMember()]
        public System.Nullable<System.DateTime> DateOut
        {
            get
            {
                return this._dateOut;
            }
            set
            {
                // Nullable comparison is lifted, so assigning null when the field is already null
                // does nothing.
                if ((this._dateOut != value))
                {
                    // Changing is raised before validation, so if ValidateProperty throws, the
                    // field keeps its old value even though the Changing notification has already
                    // gone out.
                    this.RaiseDataMemberChanging("DateOut");
                    this.ValidateProperty("DateOut", value);
                    this._dateOut = value;
                    this.RaiseDataMemberChanged("DateOut");
                }
            }
        }
        
        [DataMember()]
        public System.Nullable<System.DateTime> DateReturned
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
        
        [Association("Employee_RentalHistory", "EmployeeID", "EmployeeID", IsForeignKey=true)]
        [XmlIgnore()]
        public Employee Employee
        {
            get
            {
                if ((this._employee == null))
                {
                    // The filter passed here decides which Employee this reference resolves to,
                    // based on the current EmployeeID.
                    this._employee = new EntityRef<Employee>(this, "Employee", this.FilterEmployee);
                }
                return this._employee.Entity;
            }
            set
            {
                // Reading the property here also creates _employee if it does not exist yet, and
                // the later assignments to _employee.Entity rely on that.
                Employee previous = this.Employee;
                if ((previous != value))
                {
                    this.ValidateProperty("Employee", value);
                    // Detaches this record from the old employee's collection before the key
                    // changes, so it never sits in two employees' collections at once.
                    if ((previous != null))
                    {
                        this._employee.Entity = null;
                        previous.RentalHistories.Remove(this);
                    }
                    // For example, moving from employee 3 to employee 7 removes this record from
                    // 3's RentalHistories, sets EmployeeID to 7, points the reference at 7 and
                    // adds the record to 7's RentalHistories.
                    if ((value != null))
                    {
                        this.EmployeeID = value.EmployeeID;
                    }
                    else
                    {
                        this.EmployeeID = 0;
                    }
                    // The reference is set after the key, so the filter and the stored entity
                    // agree when the new entity is added.
                    this._employee.Entity = value;
                    if ((value != null))
                    {
                        value.RentalHistories.Add(this);
                    }
                    // Only PropertyChanged is raised here; the data-member notifications came from
                    // the EmployeeID setter.
                    this.RaisePropertyChanged("Employee");
                }
            }
        }
        
        [RoundtripOriginal()]
        [DataMember()]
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
                // Same sequence as Employee, using MemberID and the member's RentalHistories
                // collection.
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
                        this.MemberID = 0;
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
                // Same sequence as Employee, using MovieID and the movie's RentalHistories
                // collection.
                Movie previous = this.Movie;
                if ((previous != value))
                {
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
                        this.MovieID = 0;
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
        
        [DataMember()]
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
                    this.RaiseDataMemberChanging("MovieID");
                    this.ValidateProperty("MovieID", value);
                    this._movieID = value;
                    this.RaiseDataMemberChanged("MovieID");
                }
            }
        }
        
        [DataMember()]
        [Key()]
        [Editable(false, AllowInitialValue=true)]
        [RoundtripOriginal()]
        public int RentalHistoryID
        {
            get
            {
                return this._rentalHistoryID;
            }
            set
            {
                // Unlike the other scalar setters, the key raises only PropertyChanged, without
                // the Changing/Changed data-member pair.
                if ((this._rentalHistoryID != value))
                {
                    this.ValidateProperty("RentalHistoryID", value);
                    this._rentalHistoryID = value;
                    this.RaisePropertyChanged("RentalHistoryID");
                }
            }
        }
        
        /// <summary>
        /// An Employee matches when its EmployeeID equals this record's current EmployeeID, so
        /// changing the key changes which employee the reference resolves to.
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
        /// The identity is RentalHistoryID boxed as an object, so every record whose key is still
        /// the default 0 shares the same identity.
        /// </summary>
        public override object GetIdentity()
        {
            return this._rentalHistoryID;
        }
    }
}
