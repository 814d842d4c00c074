// Stand-in for WCF RIA Services' client context (System.ServiceModel.DomainServices.Client):
// loads, submits and invokes over the host's HTTP wire, finishing each operation after the call
// returns, on the SynchronizationContext caught at the call where there is one.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using RiaServices.Wire;

namespace System.ServiceModel.DomainServices.Client
{
    public class DomainOperationException : Exception
    {
        public DomainOperationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The fault that the host answers with when an operation throws.</summary>
    public class DomainServiceFault
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>The entities of a query answer.</summary>
    public class QueryResult<T>
    {
        public IEnumerable<T> RootResults { get; set; }
    }

    public enum EntityOperationType
    {
        Insert,
        Update,
        Delete
    }

    /// <summary>One entity of a submit, with its operation and, for an update, its original values.</summary>
    public class ChangeSetEntry
    {
        public int Id { get; set; }

        public Entity Entity { get; set; }

        public XElement OriginalEntity { get; set; }

        public EntityOperationType Operation { get; set; }
    }

    public abstract class OperationBase
    {
        private EventHandler completed;
        private readonly object gate = new object();

        protected OperationBase(object userState)
        {
            UserState = userState;
        }

        public bool IsComplete { get; private set; }

        public Exception Error { get; private set; }

        public bool HasError
        {
            get { return Error != null; }
        }

        public object UserState { get; private set; }

        /// <summary>Raised when the operation finishes; a handler added afterwards runs at once.</summary>
        public event EventHandler Completed
        {
            add
            {
                lock (gate)
                {
                    if (!IsComplete)
                    {
                        completed += value;
                        return;
                    }
                }
                value(this, EventArgs.Empty);
            }
            remove
            {
                lock (gate) completed -= value;
            }
        }

        /// <summary>
        /// This stub only records the error. In RIA Services, an error that no callback or
        /// Completed handler marks as handled through MarkErrorAsHandled is thrown on completion,
        /// and this stub has no such method.
        /// </summary>
        internal void Complete(Exception error)
        {
            EventHandler handlers;
            lock (gate)
            {
                Error = error;
                IsComplete = true;
                handlers = completed;
            }
            InvokeCallback();
            handlers?.Invoke(this, EventArgs.Empty);
        }

        internal abstract void InvokeCallback();
    }

    public sealed class LoadOperation<TEntity> : OperationBase where TEntity : Entity
    {
        private readonly Action<LoadOperation<TEntity>> callback;

        internal LoadOperation(Action<LoadOperation<TEntity>> callback, object userState)
            : base(userState)
        {
            this.callback = callback;
            Entities = new TEntity[0];
        }

        public IEnumerable<TEntity> Entities { get; internal set; }

        internal override void InvokeCallback()
        {
            callback?.Invoke(this);
        }
    }

    public sealed class SubmitOperation : OperationBase
    {
        private readonly Action<SubmitOperation> callback;

        internal SubmitOperation(Action<SubmitOperation> callback, object userState)
            : base(userState)
        {
            this.callback = callback;
        }

        internal override void InvokeCallback()
        {
            callback?.Invoke(this);
        }
    }

    public class InvokeOperation : OperationBase
    {
        internal InvokeOperation(object userState)
            : base(userState)
        {
        }

        internal Delegate Callback;

        public object Value { get; internal set; }

        internal override void InvokeCallback()
        {
            Callback?.DynamicInvoke(this);
        }
    }

    public sealed class InvokeOperation<TValue> : InvokeOperation
    {
        public InvokeOperation(object userState)
            : base(userState)
        {
        }

        public new TValue Value
        {
            get { return base.Value == null ? default(TValue) : (TValue)base.Value; }
        }
    }

    public sealed class EntityQuery<TEntity> where TEntity : Entity
    {
        internal EntityQuery(string queryName, IDictionary<string, object> parameters)
        {
            QueryName = queryName;
            Parameters = parameters;
        }

        public string QueryName { get; private set; }

        internal IDictionary<string, object> Parameters { get; private set; }
    }

    public abstract class DomainClient
    {
        /// <summary>Sends one operation to the service; a GET without body, a POST with one.</summary>
        internal abstract XElement Send(string operation, IDictionary<string, object> parameters, XElement body);
    }

    /// <summary>
    /// Talks to the host's HTTP wire. A relative service URI resolves against the BaseAddress
    /// appSettings value, as Silverlight resolves it against the page's site.
    /// </summary>
    public class WebDomainClient<TContract> : DomainClient where TContract : class
    {
        public WebDomainClient(Uri serviceUri)
        {
            ServiceUri = serviceUri.IsAbsoluteUri ? serviceUri : new Uri(new Uri(ConfigurationManager.AppSettings["BaseAddress"]), serviceUri);
        }

        public Uri ServiceUri { get; private set; }

        internal override XElement Send(string operation, IDictionary<string, object> parameters, XElement body)
        {
            string query = parameters == null || parameters.Count == 0 ? ""
                : "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(EntityCodec.Format(p.Value) ?? "")));
            string address = ServiceUri.ToString().TrimEnd('/') + "/" + operation + query;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                try
                {
                    return XElement.Parse(body == null ? client.DownloadString(address) : client.UploadString(address, body.ToString()));
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    string text = new IO.StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                    var fault = new DomainServiceFault { ErrorMessage = XElement.Parse(text).Value };
                    throw new DomainOperationException(fault.ErrorMessage);
                }
            }
        }
    }

    public abstract class DomainContext
    {
        private readonly DomainClient domainClient;
        private EntityContainer entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
        }

        public EntityContainer EntityContainer
        {
            get { return entityContainer ?? (entityContainer = CreateEntityContainer()); }
        }

        protected abstract EntityContainer CreateEntityContainer();

        protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
        {
            // hasSideEffects and isComposable are ignored and every query goes out as a GET,
            // whereas RIA Services sends a query with side effects as a POST.
            return new EntityQuery<TEntity>(queryName, parameters);
        }

        /// <summary>Checks the values against the validation attributes on that method's parameters.</summary>
        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
            if (parameters == null) return;
            MethodInfo method = GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Count(p => parameters.ContainsKey(p.Name)) == parameters.Count);
            foreach (ParameterInfo parameter in method.GetParameters().Where(p => parameters.ContainsKey(p.Name)))
            {
                var context = new ValidationContext(this, null, null) { MemberName = parameter.Name };
                Validator.ValidateValue(parameters[parameter.Name], context, parameter.GetCustomAttributes<ValidationAttribute>());
            }
        }

        public LoadOperation<TEntity> Load<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity
        {
            return Load(query, null, null);
        }

        public LoadOperation<TEntity> Load<TEntity>(EntityQuery<TEntity> query, Action<LoadOperation<TEntity>> callback, object userState) where TEntity : Entity
        {
            var operation = new LoadOperation<TEntity>(callback, userState);
            EntitySet<TEntity> set = EntityContainer.GetEntitySet<TEntity>();
            Run(operation, () => domainClient.Send(query.QueryName, query.Parameters, null), answer =>
            {
                operation.Entities = answer.Elements().Select(e => (TEntity)set.Merge(e)).ToList();
            });
            return operation;
        }

        public SubmitOperation SubmitChanges()
        {
            return SubmitChanges(null, null);
        }

        /// <summary>
        /// Validates the new and changed entities first (nothing is sent when one fails), then
        /// sends the inserts, updates and deletes and takes back what the server answers.
        /// </summary>
        public SubmitOperation SubmitChanges(Action<SubmitOperation> callback, object userState)
        {
            // There is no pending-submit check here, while RIA Services throws
            // InvalidOperationException when SubmitChanges is called during an earlier submit. In
            // this stub, a second call builds its change set again from the same still-pending
            // entities.
            var operation = new SubmitOperation(callback, userState);
            var entries = new List<ChangeSetEntry>();
            bool valid = true;
            foreach (EntitySet set in EntityContainer.Sets)
            {
                foreach (Entity entity in set.Entities.Where(e => e.EntityState == EntityState.New || e.EntityState == EntityState.Modified))
                {
                    entity.ValidationErrors.Clear();
                    var results = new List<ValidationResult>();
                    if (!Validator.TryValidateObject(entity, new ValidationContext(entity, null, null), results, true))
                    {
                        valid = false;
                        foreach (var result in results) entity.ValidationErrors.Add(result);
                    }
                    entries.Add(new ChangeSetEntry
                    {
                        Id = entries.Count,
                        Entity = entity,
                        Operation = entity.EntityState == EntityState.New ? EntityOperationType.Insert : EntityOperationType.Update,
                        OriginalEntity = entity.EntityState == EntityState.Modified ? Original(entity) : null
                    });
                }
                entries.AddRange(set.Removed.Select(e => new ChangeSetEntry { Id = entries.Count, Entity = e, Operation = EntityOperationType.Delete }));
            }
            if (!valid)
            {
                // A failed validation ends with a DomainOperationException carrying only a
                // message, whereas RIA Services reports it as a SubmitOperationException that
                // lists the entities in error.
                Finish(operation, SynchronizationContext.Current, () => { }, new DomainOperationException("Submit operation failed validation."));
                return operation;
            }
            var changeSet = new XElement("ChangeSet", entries.Select((e, i) => new XElement("Entry",
                new XAttribute("Id", i), new XAttribute("Operation", e.Operation),
                new XElement("Current", EntityCodec.Write(e.Entity)),
                e.OriginalEntity == null ? null : new XElement("Original", e.OriginalEntity))));
            Run(operation, () => domainClient.Send("SubmitChanges", null, changeSet), answer =>
            {
                var errors = answer.Elements("Entry").SelectMany(a => a.Elements("Error").Select(error => new { Entry = entries[(int)a.Attribute("Id")], Error = error })).ToList();
                foreach (var error in errors)
                {
                    error.Entry.Entity.ValidationErrors.Add(new ValidationResult(error.Error.Value, ((string)error.Error.Attribute("Members")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
                }
                if (errors.Count > 0) throw new DomainOperationException("Submit operation failed: " + string.Join("; ", errors.Select(e => e.Error.Value)));
                foreach (XElement result in answer.Elements("Entry"))
                {
                    ChangeSetEntry entry = entries[(int)result.Attribute("Id")];
                    Entity entity = entry.Entity;
                    entity.Original = null;
                    if (entry.Operation == EntityOperationType.Delete)
                    {
                        entity.Set.Removed.Remove(entity);
                        entity.Set = null;
                        entity.EntityState = EntityState.Detached;
                        continue;
                    }
                    entity.SetFromServer(result.Elements().First());
                    entity.EntityState = EntityState.Unmodified;
                }
            });
            return operation;
        }

        private static XElement Original(Entity entity)
        {
            var members = EntityCodec.Members(entity.GetType()).Where(p => p.IsDefined(typeof(RoundtripOriginalAttribute), true));
            return new XElement(entity.GetType().Name, members.Select(p => new XElement(p.Name, EntityCodec.Format(entity.Original[p.Name]))));
        }

        protected InvokeOperation InvokeOperation(string operationName, Type returnType, IDictionary<string, object> parameters, bool hasSideEffects, Action<InvokeOperation> callback, object userState)
        {
            // hasSideEffects is ignored here as well, so every invoke is a GET, whereas RIA
            // Services posts an invoke that has side effects.
            return Invoke(operationName, returnType, parameters, callback, userState);
        }

        protected InvokeOperation<TValue> InvokeOperation<TValue>(string operationName, Type returnType, IDictionary<string, object> parameters, bool hasSideEffects, Action<InvokeOperation<TValue>> callback, object userState)
        {
            return (InvokeOperation<TValue>)Invoke(operationName, returnType, parameters, callback, userState);
        }

        private InvokeOperation Invoke(string operationName, Type returnType, IDictionary<string, object> parameters, Delegate callback, object userState)
        {
            var operation = (InvokeOperation)Activator.CreateInstance(typeof(InvokeOperation<>).MakeGenericType(returnType), userState);
            operation.Callback = callback;
            Run(operation, () => domainClient.Send(operationName, parameters, null), answer =>
            {
                operation.Value = answer.IsEmpty ? null : EntityCodec.Parse(answer.Value, returnType);
            });
            return operation;
        }

        /// <summary>Sends on a worker thread, then takes the answer in and completes where the call was made.</summary>
        private static void Run(OperationBase operation, Func<XElement> send, Action<XElement> takeIn)
        {
            SynchronizationContext caller = SynchronizationContext.Current;
            Task.Run(() =>
            {
                XElement answer = null;
                Exception error = null;
                try
                {
                    answer = send();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                Finish(operation, caller, () => { if (answer != null) takeIn(answer); }, error);
            });
        }

        private static void Finish(OperationBase operation, SynchronizationContext caller, Action takeIn, Exception error)
        {
            SendOrPostCallback complete = _ =>
            {
                try
                {
                    takeIn();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                operation.Complete(error);
            };
            if (caller != null) caller.Post(complete, null);
            else Task.Run(() => complete(null));
        }
    }
}
