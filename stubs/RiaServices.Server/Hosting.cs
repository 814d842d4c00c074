// Stand-in for WCF RIA Services' System.ServiceModel.DomainServices.Hosting: the mark that lets a
// host serve a domain service.
using System;

namespace System.ServiceModel.DomainServices.Hosting
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }
}
