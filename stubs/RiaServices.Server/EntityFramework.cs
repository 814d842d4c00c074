// Stand-in for WCF RIA Services' System.ServiceModel.DomainServices.EntityFramework: a domain
// service over an Entity Framework ObjectContext, and AttachAsModified.
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.ServiceModel.DomainServices.Server;

namespace System.ServiceModel.DomainServices.EntityFramework
{
    public abstract class LinqToEntitiesDomainService<TContext> : DomainService where TContext : ObjectContext, new()
    {
        private TContext objectContext;

        /// <summary>Made on first use, also for a service that was never initialized.</summary>
        protected TContext ObjectContext
        {
            get
            {
                if (objectContext == null) objectContext = CreateObjectContext();
                return objectContext;
            }
        }

        protected virtual TContext CreateObjectContext()
        {
            return new TContext();
        }

        protected override bool PersistChangeSet()
        {
            ObjectContext.SaveChanges();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && objectContext != null) objectContext.Dispose();
            base.Dispose(disposing);
        }
    }

    public static class ObjectContextExtensions
    {
        /// <summary>Attaches current, applies the original values where given and marks it modified.</summary>
        public static void AttachAsModified<T>(this ObjectSet<T> objectSet, T current, T original) where T : class
        {
            objectSet.Attach(current);
            if (original != null) objectSet.ApplyOriginalValues(original);
            objectSet.Context.ObjectStateManager.ChangeObjectState(current, EntityState.Modified);
        }
    }
}
