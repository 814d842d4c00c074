/*
 * Holds one member record on the client with a birth date, FirstName and Name, and the key
 * MemberID. FirstName and Name are both required and at most 150 characters. The setters follow
 * the same pattern as the other entities: skip an unchanged value, validate, store, notify.
 * RentalHistories lists the rental records whose MemberID matches this key. Adding or removing a
 * record sets or clears its Member through the callbacks below, so the record's MemberID follows.
 * GetIdentity supplies the key as the instance's identity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel.DomainServices.Client;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// This Members entity class serves as the entity class by which tracks Member data.  We use this entity to track
    /// and create records for Members, and to update Member info.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RIAServices.DomainServices")]
    public sealed class Member : Entity
    {
        private DateTime _dateOfBirth;

        private string _firstName;

        private int _memberID;

        private string _name;
        
        private EntityCollection<RentalHistory> _rentalHistories;

        public Member()
        {
        }
        
        [DataMember()]
        public DateTime DateOfBirth
        {
            get
            {
                return this._dateOfBirth;
            }
            set
            {
                // An equal value returns early, so assigning the same date again raises no events.
                if ((this._dateOfBirth != value))
                {
                    this.RaiseDataMemberChanging("DateOfBirth");
                    this.ValidateProperty("DateOfBirth", value);
                    this._dateOfBirth = value;
                    this.RaiseDataMemberChanged("DateOfBirth");
                }
            }
        }

        [DataMember()]
        [StringLength(150)]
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
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
        public int MemberID
        {
            get
            {
                return this._memberID;
            }
            set
            {
                // Key setter: validation allows only the initial value, and only a
                // property-changed event follows, not the changing/changed pair used by data
                // members.
                if ((this._memberID != value))
                {
                    this.ValidateProperty("MemberID", value);
                    this._memberID = value;
                    this.RaisePropertyChanged("MemberID");
                }
            }
        }

        [DataMember()]
        [StringLength(150)]
        [Required()]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this.RaiseDataMemberChanging("Name");
                    this.ValidateProperty("Name", value);
                    this._name = value;
                    this.RaiseDataMemberChanged("Name");
                }
            }
        }

        [Association("Member_RentalHistory", "MemberID", "MemberID"), XmlIgnore()]
        public EntityCollection<RentalHistory> RentalHistories
        {
            get
            {
                if ((this._rentalHistories == null))
                {
                    // The three callbacks tie the collection to RentalHistory.Member: the filter
                    // picks records, and attach and detach set or clear their Member.
                    this._rentalHistories = new EntityCollection<RentalHistory>(this, "RentalHistories", this.FilterRentalHistories, this.AttachRentalHistories, this.DetachRentalHistories);
                }
                return this._rentalHistories;
            }
        }
        
        private void AttachRentalHistories(RentalHistory entity)
        {
            entity.Member = this;
        }
        
        private void DetachRentalHistories(RentalHistory entity)
        {
            // Setting the record's Member to null makes its setter reset MemberID to 0, so
            // FilterRentalHistories stops matching it unless this member's key is also 0.
            entity.Member = null;
        }

        private bool FilterRentalHistories(RentalHistory entity)
        {
            // For example, a record with MemberID 12 appears only in the collection of member 12.
            return (entity.MemberID == this.MemberID);
        }
        
        public override object GetIdentity()
        {
            return this._memberID;
        }
    }
}
