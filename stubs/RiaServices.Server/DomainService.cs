// Stand-in for WCF RIA Services' System.ServiceModel.DomainServices.Server: a domain service that
// a host makes per request and drives by operation name (query, submit, invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.ServiceModel.DomainServices.Server
{
    public enum DomainOperation
    {
        None,
        Query,
        Insert,
        Update,
        Delete,
        Invoke
    }

    public enum DomainOperationType
    {
        Query,
        Submit,
        Invoke
    }

    /// <summary>
    /// This attribute has no HasSideEffects property, unlike RIA Services' InvokeAttribute, so
    /// every invoke operation here is treated alike.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InvokeAttribute : Attribute
    {
    }

    public class DomainServiceContext
    {
        public DomainServiceContext(IServiceProvider serviceProvider, DomainOperationType operationType)
        {
            // A null service provider is accepted here, and the host passes one, whereas RIA
            // Services' DomainServiceContext throws ArgumentNullException for it.
            ServiceProvider = serviceProvider;
            OperationType = operationType;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        public DomainOperationType OperationType { get; private set; }
    }

    public class ChangeSetEntry
    {
        public ChangeSetEntry(int id, object entity, object originalEntity, DomainOperation operation)
        {
            Id = id;
            Entity = entity;
            OriginalEntity = originalEntity;
            Operation = operation;
            ValidationErrors = new List<ValidationResult>();
        }

        public int Id { get; private set; }

        public object Entity { get; private set; }

        public object OriginalEntity { get; private set; }

        public DomainOperation Operation { get; private set; }

        public List<ValidationResult> ValidationErrors { get; private set; }
    }

    public sealed class ChangeSet
    {
        public ChangeSet(IEnumerable<ChangeSetEntry> entries)
        {
            ChangeSetEntries = entries.ToList();
        }

        public IList<ChangeSetEntry> ChangeSetEntries { get; private set; }

        public bool HasError
        {
            get { return ChangeSetEntries.Any(e => e.ValidationErrors.Count > 0); }
        }

        /// <summary>The original entity sent with the entry of this entity, or null.</summary>
        public TEntity GetOriginal<TEntity>(TEntity clientEntity) where TEntity : class
        {
            var entry = ChangeSetEntries.FirstOrDefault(e => ReferenceEquals(e.Entity, clientEntity));
            return entry == null ? null : (TEntity)entry.OriginalEntity;
        }
    }

    public abstract class DomainService : IDisposable
    {
        private static readonly HashSet<Type> described = new HashSet<Type>();

        public DomainServiceContext ServiceContext { get; private set; }

        protected ChangeSet ChangeSet { get; private set; }

        public virtual void Initialize(DomainServiceContext context)
        {
            ServiceContext = context;
        }

        /// <summary>Calls the public query method of that name and returns what it yields.</summary>
        public IList Query(string queryName)
        {
            MethodInfo method = GetType().GetMethod(queryName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null || !typeof(IEnumerable).IsAssignableFrom(method.ReturnType))
            {
                throw new InvalidOperationException("No query operation " + queryName + " on " + GetType().Name);
            }
            return ((IEnumerable)Call(method, new object[0])).Cast<object>().ToList();
        }

        /// <summary>Calls the [Invoke] method of that name with the parameters converted to its types.</summary>
        public object Invoke(string operationName, IDictionary<string, string> parameters)
        {
            MethodInfo method = GetType().GetMethod(operationName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null || method.GetCustomAttribute<InvokeAttribute>() == null)
            {
                throw new InvalidOperationException("No invoke operation " + operationName + " on " + GetType().Name);
            }
            object[] values = method.GetParameters().Select(p =>
            {
                string text;
                if (!parameters.TryGetValue(p.Name, out text)) throw new ArgumentException("Missing parameter " + p.Name);
                return Convert.ChangeType(text, p.ParameterType, CultureInfo.InvariantCulture);
            }).ToArray();
            return Call(method, values);
        }

        /// <summary>
        /// Validates the inserted and updated entities; with errors they stay on the entries and
        /// nothing is called. Else runs Insert/Update/Delete by type name and persists.
        /// </summary>
        public virtual bool Submit(ChangeSet changeSet)
        {
            ChangeSet = changeSet;
            foreach (ChangeSetEntry entry in changeSet.ChangeSetEntries)
            {
                if (entry.Operation != DomainOperation.Insert && entry.Operation != DomainOperation.Update) continue;
                Type type = entry.Entity.GetType();
                lock (described)
                {
                    if (described.Add(type))
                    {
                        TypeDescriptor.AddProviderTransparent(new AssociatedMetadataTypeTypeDescriptionProvider(type), type);
                    }
                }
                Validator.TryValidateObject(entry.Entity, new ValidationContext(entry.Entity, null, null), entry.ValidationErrors, true);
            }
            if (changeSet.HasError) return false;

            foreach (ChangeSetEntry entry in changeSet.ChangeSetEntries)
            {
                // Only the exact prefixes Insert, Update and Delete followed by the entity's type
                // name are looked up. RIA Services also accepts the Add and Create, Change and
                // Modify, and Remove prefixes, and methods marked with the Insert, Update or
                // Delete attributes.
                string name = entry.Operation + entry.Entity.GetType().Name;
                MethodInfo method = GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
                if (method == null) throw new InvalidOperationException("No operation " + name + " on " + GetType().Name);
                Call(method, new[] { entry.Entity });
            }
            return PersistChangeSet();
        }

        protected virtual bool PersistChangeSet()
        {
            return true;
        }

        private object Call(MethodInfo method, object[] values)
        {
            try
            {
                return method.Invoke(this, values);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
