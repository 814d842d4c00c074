// Stand-in for WCF RIA Services' hosting: serves a domain service over HttpListener at
// <base>/<namespace and type, '.' replaced by '-'>.svc. GET <svc>/<Query> returns entities,
// GET <svc>/<Invoke>?name=value returns the value, POST <svc>/SubmitChanges takes a change set;
// an exception becomes a Fault answer with status 500, an unknown path or operation status 404.
// Close lets the answers in progress be written before it stops the listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel.DomainServices.Server;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using RiaServices.Wire;

namespace System.ServiceModel.DomainServices.Hosting
{
    public class DomainServiceHost
    {
        private readonly Type serviceType;
        private readonly HttpListener listener = new HttpListener();
        private readonly string servicePath;
        private int answering;
        private bool closing;

        public DomainServiceHost(Type domainServiceType, params Uri[] baseAddresses)
        {
            if (!domainServiceType.IsDefined(typeof(EnableClientAccessAttribute), false))
            {
                throw new InvalidOperationException(domainServiceType.FullName + " is not marked EnableClientAccess.");
            }
            serviceType = domainServiceType;
            string name = domainServiceType.FullName.Replace('.', '-') + ".svc";
            foreach (Uri address in baseAddresses)
            {
                string prefix = address.ToString().TrimEnd('/') + "/";
                listener.Prefixes.Add(prefix);
                servicePath = new Uri(new Uri(prefix), name).AbsolutePath;
            }
        }

        public void Open()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Close()
        {
            lock (listener)
            {
                closing = true;
                while (answering > 0) Monitor.Wait(listener);
            }
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (listener)
                {
                    if (closing)
                    {
                        context.Response.Abort();
                        return;
                    }
                    answering++;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status = 200;
            XElement body;
            try
            {
                body = Handle(context.Request);
                if (body == null)
                {
                    status = 404;
                    body = new XElement("Fault", "No operation at " + context.Request.Url.AbsolutePath);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = new XElement("Fault", ex.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away before the answer was written.
            }
            finally
            {
                lock (listener)
                {
                    answering--;
                    Monitor.PulseAll(listener);
                }
            }
        }

        /// <summary>The answer's body, or null when the path names no operation of this service.</summary>
        private XElement Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (!path.StartsWith(servicePath + "/", StringComparison.Ordinal)) return null;
            string operation = path.Substring(servicePath.Length + 1);
            MethodInfo method = serviceType.GetMethod(operation, BindingFlags.Public | BindingFlags.Instance);
            using (var service = (DomainService)Activator.CreateInstance(serviceType))
            {
                if (request.HttpMethod == "POST" && operation == "SubmitChanges")
                {
                    service.Initialize(new DomainServiceContext(null, DomainOperationType.Submit));
                    XElement changes;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) changes = XElement.Parse(reader.ReadToEnd());
                    ChangeSet changeSet = ReadChangeSet(changes);
                    service.Submit(changeSet);
                    return new XElement("ChangeSetResult", changeSet.ChangeSetEntries.Select(e => new XElement("Entry",
                        new XAttribute("Id", e.Id),
                        EntityCodec.Write(e.Entity),
                        e.ValidationErrors.Select(v => new XElement("Error", new XAttribute("Members", string.Join(",", v.MemberNames)), v.ErrorMessage)))));
                }
                // Invoke operations are answered only on GET here, while RIA Services sends an
                // invoke operation with side effects, the default, as a POST.
                if (request.HttpMethod != "GET" || method == null) return null;
                if (method.IsDefined(typeof(InvokeAttribute), false))
                {
                    service.Initialize(new DomainServiceContext(null, DomainOperationType.Invoke));
                    var parameters = request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => request.QueryString[k]);
                    return new XElement("Value", EntityCodec.Format(service.Invoke(operation, parameters)));
                }
                if (method.GetParameters().Length > 0 || !typeof(System.Collections.IEnumerable).IsAssignableFrom(method.ReturnType)) return null;
                service.Initialize(new DomainServiceContext(null, DomainOperationType.Query));
                return new XElement("Entities", service.Query(operation).Cast<object>().Select(EntityCodec.Write));
            }
        }

        private ChangeSet ReadChangeSet(XElement changes)
        {
            return new ChangeSet(changes.Elements("Entry").Select(entry =>
            {
                var operation = (DomainOperation)Enum.Parse(typeof(DomainOperation), (string)entry.Attribute("Operation"));
                XElement current = entry.Element("Current").Elements().Single();
                Type type = EntityType(operation, current.Name.LocalName);
                object entity = Activator.CreateInstance(type);
                EntityCodec.Read(current, entity);
                object original = null;
                XElement originalElement = entry.Element("Original");
                if (originalElement != null)
                {
                    original = Activator.CreateInstance(type);
                    EntityCodec.Read(originalElement.Elements().Single(), original);
                }
                return new ChangeSetEntry((int)entry.Attribute("Id"), entity, original, operation);
            }));
        }

        /// <summary>The entity type that the service's Insert/Update/Delete method for that name takes.</summary>
        private Type EntityType(DomainOperation operation, string typeName)
        {
            // Only the name formed from Insert, Update or Delete plus the element's name is tried,
            // so a service whose change operations follow RIA Services' other naming conventions
            // or attributes gets no entity type here and its change set is refused.
            MethodInfo method = serviceType.GetMethod(operation + typeName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null || method.GetParameters().Length != 1) throw new InvalidOperationException("No " + operation + " operation for " + typeName);
            return method.GetParameters()[0].ParameterType;
        }
    }
}
