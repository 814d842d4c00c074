// Stand-in for WCF RIA Services' wire format, compiled into both the client and the server
// stand-ins: an entity travels as an XML element named for its type, with a child element for
// each [DataMember] property of a simple type; navigation members don't travel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace RiaServices.Wire
{
    internal static class EntityCodec
    {
        public static IEnumerable<PropertyInfo> Members(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.IsDefined(typeof(DataMemberAttribute), true) && IsSimple(p.PropertyType) && p.CanWrite);
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }

        public static XElement Write(object entity)
        {
            return new XElement(entity.GetType().Name,
                Members(entity.GetType()).Select(p => new XElement(p.Name, Format(p.GetValue(entity, null)))));
        }

        /// <summary>Sets the entity's members from the element's children; absent ones are left alone.</summary>
        public static void Read(XElement element, object entity)
        {
            foreach (PropertyInfo property in Members(entity.GetType()))
            {
                XElement value = element.Element(property.Name);
                if (value != null) property.SetValue(entity, Parse(value, property.PropertyType), null);
            }
        }

        public static string Format(object value)
        {
            if (value == null) return null;
            if (value is DateTime) return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            if (value is bool) return (bool)value ? "true" : "false";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>An empty element is null; "&lt;X/&gt;" and "&lt;X&gt;&lt;/X&gt;" differ only for strings.</summary>
        public static object Parse(XElement element, Type type)
        {
            if (element.IsEmpty) return null;
            return Parse(element.Value, type);
        }

        public static object Parse(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
