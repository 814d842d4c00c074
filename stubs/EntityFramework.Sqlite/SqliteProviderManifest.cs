// Stand-in for an EF6 provider for SQLite: the provider manifest, mapping the model's types to
// the store types that MovieRentalDB.sql declares (int, integer, bit, datetime, nvarchar).
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Xml;

namespace EntityFramework.Sqlite
{
    public class SqliteProviderManifest : DbXmlEnabledProviderManifest
    {
        public SqliteProviderManifest()
            : base(XmlReader.Create(typeof(SqliteProviderManifest).Assembly.GetManifestResourceStream("SqliteProviderManifest.xml")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(edm, true, false)
                : TypeUsage.CreateDefaultTypeUsage(edm);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            string name;
            switch (kind)
            {
                case PrimitiveTypeKind.Int32: name = "int"; break;
                case PrimitiveTypeKind.Int64: name = "integer"; break;
                case PrimitiveTypeKind.Boolean: name = "bit"; break;
                case PrimitiveTypeKind.DateTime: name = "datetime"; break;
                case PrimitiveTypeKind.String: name = "nvarchar"; break;
                default: throw new NotSupportedException("No SQLite store type for " + kind);
            }
            var store = GetStoreTypes().First(t => t.Name == name);
            return kind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(store, true, false)
                : TypeUsage.CreateDefaultTypeUsage(store);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Returns null for every information type, where a complete provider manifest returns
            // the store schema definition and mapping XML that EF's schema discovery reads.
            return null;
        }
    }
}
