// Stand-in for WCF RIA Services' client entities (System.ServiceModel.DomainServices.Client):
// change tracking, validation on set, entity sets, EntityRef and EntityCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using RiaServices.Wire;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>Marks the members whose original values go back to the server with an update.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }
}

namespace System.ServiceModel.DomainServices.Client
{
    public enum EntityState
    {
        Detached,
        Unmodified,
        Modified,
        New,
        Deleted
    }

    [Flags]
    public enum EntitySetOperations
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Remove = 4,
        All = Add | Edit | Remove
    }

    public abstract class Entity : INotifyPropertyChanged
    {
        private readonly List<ValidationResult> validationErrors = new List<ValidationResult>();

        internal EntitySet Set;
        internal bool Building;
        internal Dictionary<string, object> Original;

        public event PropertyChangedEventHandler PropertyChanged;

        public EntityState EntityState { get; internal set; }

        public ICollection<ValidationResult> ValidationErrors
        {
            get { return validationErrors; }
        }

        public virtual object GetIdentity()
        {
            return null;
        }

        /// <summary>Keeps the original values before the first change of a loaded entity.</summary>
        protected void RaiseDataMemberChanging(string propertyName)
        {
            if (Building || EntityState != EntityState.Unmodified || Original != null) return;
            Original = EntityCodec.Members(GetType()).ToDictionary(p => p.Name, p => p.GetValue(this, null));
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            if (!Building && EntityState == EntityState.Unmodified) EntityState = EntityState.Modified;
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Throws ValidationException when the value fails the member's validation attributes, so a
        /// rejected value never reaches the field; a key may be set only while Detached or New.
        /// </summary>
        protected void ValidateProperty(string propertyName, object value)
        {
            if (Building) return;
            PropertyInfo property = GetType().GetProperty(propertyName);
            var editable = property.GetCustomAttribute<EditableAttribute>();
            bool initial = EntityState == EntityState.Detached || EntityState == EntityState.New;
            if (editable != null && !editable.AllowEdit && !(editable.AllowInitialValue && initial))
            {
                var result = new ValidationResult("The " + propertyName + " field cannot be changed.", new[] { propertyName });
                throw new ValidationException(result, null, value);
            }
            Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
        }

        internal void SetFromServer(System.Xml.Linq.XElement element)
        {
            Building = true;
            try
            {
                EntityCodec.Read(element, this);
            }
            finally
            {
                Building = false;
            }
        }
    }

    public abstract class EntitySet : IEnumerable
    {
        internal readonly List<Entity> Entities = new List<Entity>();
        internal readonly List<Entity> Removed = new List<Entity>();
        internal EntityContainer Container;
        internal EntitySetOperations Operations;

        internal abstract Type EntityType { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Entities.ToList().GetEnumerator();
        }

        /// <summary>Merges an entity from a server answer by its identity; a changed local one keeps its values.</summary>
        internal Entity Merge(System.Xml.Linq.XElement element)
        {
            var incoming = (Entity)Activator.CreateInstance(EntityType);
            incoming.SetFromServer(element);
            Entity existing = Entities.FirstOrDefault(e => e.EntityState != EntityState.New && Equals(e.GetIdentity(), incoming.GetIdentity()));
            if (existing == null)
            {
                incoming.Set = this;
                incoming.EntityState = EntityState.Unmodified;
                Entities.Add(incoming);
                return incoming;
            }
            // A Modified local entity keeps every one of its values here, while RIA Services'
            // default load behavior, MergeIntoCurrent, still refreshes the members the client has
            // not changed.
            if (existing.EntityState == EntityState.Unmodified) existing.SetFromServer(element);
            return existing;
        }
    }

    public sealed class EntitySet<TEntity> : EntitySet, IEnumerable<TEntity> where TEntity : Entity
    {
        internal override Type EntityType
        {
            get { return typeof(TEntity); }
        }

        public int Count
        {
            get { return Entities.Count; }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return Entities.Cast<TEntity>().ToList().GetEnumerator();
        }

        public void Add(TEntity entity)
        {
            Require(EntitySetOperations.Add);
            if (Entities.Contains(entity)) return;
            if (Removed.Remove(entity))
            {
                entity.EntityState = entity.Original == null ? EntityState.Unmodified : EntityState.Modified;
            }
            else
            {
                entity.EntityState = EntityState.New;
            }
            entity.Set = this;
            Entities.Add(entity);
        }

        public void Remove(TEntity entity)
        {
            Require(EntitySetOperations.Remove);
            if (!Entities.Remove(entity)) return;
            if (entity.EntityState == EntityState.New)
            {
                entity.EntityState = EntityState.Detached;
                entity.Set = null;
            }
            else
            {
                entity.EntityState = EntityState.Deleted;
                Removed.Add(entity);
            }
        }

        public void Attach(TEntity entity)
        {
            // There is no check that the entity or its identity is already in a set, so it can be
            // added twice, whereas RIA Services' EntitySet.Attach throws InvalidOperationException
            // for an entity that is already attached.
            entity.Set = this;
            entity.EntityState = EntityState.Unmodified;
            Entities.Add(entity);
        }

        public void Detach(TEntity entity)
        {
            Entities.Remove(entity);
            Removed.Remove(entity);
            entity.Set = null;
            entity.EntityState = EntityState.Detached;
        }

        private void Require(EntitySetOperations operation)
        {
            if ((Operations & operation) == 0) throw new InvalidOperationException(typeof(TEntity).Name + " does not support " + operation + ".");
        }
    }

    public class EntityContainer
    {
        internal readonly List<EntitySet> Sets = new List<EntitySet>();

        protected void CreateEntitySet<TEntity>(EntitySetOperations setOperations) where TEntity : Entity
        {
            Sets.Add(new EntitySet<TEntity> { Container = this, Operations = setOperations });
        }

        public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
        {
            var set = (EntitySet<TEntity>)Sets.FirstOrDefault(s => s.EntityType == typeof(TEntity));
            if (set == null) throw new InvalidOperationException("No entity set of " + typeof(TEntity).Name);
            return set;
        }
    }

    /// <summary>
    /// The entity set on it while the filter still accepts it, else the first entity of the
    /// parent's container that the filter accepts, so a changed foreign key is followed.
    /// </summary>
    public sealed class EntityRef<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private TEntity entity;

        public EntityRef(Entity parent, string memberName, Func<TEntity, bool> entityPredicate)
        {
            this.parent = parent;
            filter = entityPredicate;
        }

        public TEntity Entity
        {
            get
            {
                if (entity != null && filter(entity)) return entity;
                if (parent.Set == null) return null;
                return parent.Set.Container.GetEntitySet<TEntity>().FirstOrDefault(filter);
            }
            set
            {
                entity = value;
            }
        }
    }

    /// <summary>
    /// The matching entities of the container's set and those added to it. Add and Remove call
    /// attach and detach, which re-enter; a re-entrant Add or Remove of the same entity does nothing.
    /// </summary>
    public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private readonly Action<TEntity> attach;
        private readonly Action<TEntity> detach;
        private readonly List<TEntity> added = new List<TEntity>();
        private readonly HashSet<TEntity> busy = new HashSet<TEntity>();

        public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> entityPredicate, Action<TEntity> attachAction, Action<TEntity> detachAction)
        {
            this.parent = parent;
            filter = entityPredicate;
            attach = attachAction;
            detach = detachAction;
        }

        public int Count
        {
            get { return this.Count(); }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            IEnumerable<TEntity> stored = parent.Set == null ? Enumerable.Empty<TEntity>() : parent.Set.Container.GetEntitySet<TEntity>();
            return stored.Concat(added.Where(e => e.EntityState != EntityState.Deleted)).Distinct().Where(filter).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TEntity entity)
        {
            if (!busy.Add(entity)) return;
            try
            {
                if (!added.Contains(entity)) added.Add(entity);
                attach(entity);
                if (parent.Set != null && entity.EntityState == EntityState.Detached)
                {
                    parent.Set.Container.GetEntitySet<TEntity>().Add(entity);
                }
            }
            finally
            {
                busy.Remove(entity);
            }
        }

        public void Remove(TEntity entity)
        {
            if (!busy.Add(entity)) return;
            try
            {
                added.Remove(entity);
                detach(entity);
            }
            finally
            {
                busy.Remove(entity);
            }
        }
    }
}
