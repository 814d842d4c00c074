/*
 * Holds one employee record on the client with the key EmployeeID. Name, email, user name and
 * password carry required and length checks, and the birth date has none. Every setter ignores an
 * unchanged value; otherwise it validates first and only then stores and announces the new value.
 * RentalHistories gives the rental records whose EmployeeID equals this key, and the attach and
 * detach callbacks set or clear each record's Employee so both sides agree. GetIdentity hands the
 * key to the entity set for telling instances apart.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// Creating the separate Employee class will allow us to work with our Employee data as its own entity.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Employee : Entity
    {
        private DateTime _dateOfBirth;

        private string _email;

        private int _employeeID;

        private string _firstName;

        private string _lastName;

        private string _password;
        
        private EntityCollection<RentalHistory> _rentalHistories;

        private string _userName;

        public Employee()
        {
        }
        
        /// <summary>
        /// Carries no DataAnnotations checks, so any DateTime is accepted, including the default
        /// minimum value.
        /// </summary>
        [DataMember()]
        public DateTime DateOfBirth
        {
            get
            {
                return this._dateOfBirth;
            }
            set
            {
                if ((this._dateOfBirth != value))
                {
                    // The changing and changed calls bracket the store so change tracking sees the
                    // value both before and after.
                    this.RaiseDataMemberChanging("DateOfBirth");
                    this.ValidateProperty("DateOfBirth", value);
                    this._dateOfBirth = value;
                    this.RaiseDataMemberChanged("DateOfBirth");
                }
            }
        }

        [DataMember()]
        [StringLength(256)]
        [Required()]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if ((this._email != value))
                {
                    this.RaiseDataMemberChanging("Email");
                    // StringLength(256) and Required are enforced here: for example, a
                    // 300-character address, a null or an empty string is rejected before the
                    // field is touched.
                    this.ValidateProperty("Email", value);
                    this._email = value;
                    this.RaiseDataMemberChanged("Email");
                }
            }
        }
        
        [DataMember()]
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
        public int EmployeeID
        {
            get
            {
                return this._employeeID;
            }
            set
            {
                // Key setter: Editable(false, AllowInitialValue=true) lets validation accept only
                // the first value, and only a plain property-changed event is raised, without the
                // changing/changed pair.
                if ((this._employeeID != value))
                {
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaisePropertyChanged("EmployeeID");
                }
            }
        }

        [DataMember()]
        [StringLength(256)]
        [Required()]
        public string FirstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                if ((this._firstName != value))
                {
                    this.RaiseDataMemberChanging("FirstName");
                    this.ValidateProperty("FirstName", value);
                    this._firstName = value;
                    this.RaiseDataMemberChanged("FirstName");
                }
            }
        }

        [DataMember()]
        [StringLength(256)]
        [Required()]
        public string LastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                if ((this._lastName != value))
                {
                    this.RaiseDataMemberChanging("LastName");
                    this.ValidateProperty("LastName", value);
                    this._lastName = value;
                    this.RaiseDataMemberChanged("LastName");
                }
            }
        }

        [DataMember()]
        [StringLength(128)]
        [Required()]
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                if ((this._password != value))
                {
                    this.RaiseDataMemberChanging("Password");
                    // The limit here is 128 characters rather than the 256 of the name fields.
                    this.ValidateProperty("Password", value);
                    this._password = value;
                    this.RaiseDataMemberChanged("Password");
                }
            }
        }

        [Association("Employee_RentalHistory", "EmployeeID", "EmployeeID"), XmlIgnore()]
        public EntityCollection<RentalHistory> RentalHistories
        {
            get
            {
                if ((this._rentalHistories == null))
                {
                    // Built on first read; later reads return the same collection.
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }

        [DataMember()]
        [StringLength(256)]
        [Required()]
        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                if ((this._userName != value))
                {
                    this.RaiseDataMemberChanging("UserName");
                    this.ValidateProperty("UserName", value);
                    this._userName = value;
                    this.RaiseDataMemberChanged("UserName");
                }
            }
        }
        
        private void AttachRentalHistories(RentalHistory entity)
        {
            // Called when a record is added to RentalHistories; going through the record's
            // Employee setter also copies this EmployeeID into the record's foreign key.
            entity.Employee = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity)
        {
            // Clearing the record's Employee also resets its EmployeeID to 0.
            entity.Employee = null;
        }

        private bool FilterRentalHistories(RentalHistory entity)
        {
            // Membership test: a record with EmployeeID 7 belongs to the employee whose key is 7.
            return (entity.EmployeeID == this.EmployeeID);
        }
        
        public override object GetIdentity()
        {
            return this._employeeID;
        }
    }
}
