// Stand-in for an EF6 provider for SQLite: turns the command trees that this program's jobs make
// EF produce into SQLite SQL. Selects with filters, projections, Count, comparisons, ToLower and
// null tests; inserts that read back the identity key; updates; deletes. Every value goes in as
// a parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using Mono.Data.Sqlite;

namespace EntityFramework.Sqlite
{
    internal sealed class SqlGenerator
    {
        private readonly SqliteCommand command;
        private readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        private string dmlTarget;

        private SqlGenerator(SqliteCommand command)
        {
            this.command = command;
        }

        public static string Generate(DbCommandTree tree, SqliteCommand command)
        {
            var generator = new SqlGenerator(command);
            foreach (var parameter in tree.Parameters)
            {
                command.Parameters.Add(new SqliteParameter(parameter.Key, DbTypeOf(parameter.Value)));
            }
            var query = tree as DbQueryCommandTree;
            if (query != null) return generator.Select(query.Query);
            var insert = tree as DbInsertCommandTree;
            if (insert != null) return generator.Insert(insert);
            var update = tree as DbUpdateCommandTree;
            if (update != null) return generator.Update(update);
            var delete = tree as DbDeleteCommandTree;
            if (delete != null) return generator.Delete(delete);
            throw new NotSupportedException("Command tree " + tree.GetType().Name);
        }

        private string Insert(DbInsertCommandTree tree)
        {
            string table = Table(tree.Target);
            dmlTarget = tree.Target.VariableName;
            var sets = tree.SetClauses.Cast<DbSetClause>().ToList();
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", sets.Select(s => Scalar(s.Property)))
                + ") VALUES (" + string.Join(", ", sets.Select(s => Scalar(s.Value))) + ");";
            if (tree.Returning != null)
            {
                sql += " SELECT " + Columns(tree.Returning) + " FROM " + table + " WHERE rowid = last_insert_rowid();";
            }
            return sql;
        }

        private string Update(DbUpdateCommandTree tree)
        {
            string table = Table(tree.Target);
            dmlTarget = tree.Target.VariableName;
            var sets = tree.SetClauses.Cast<DbSetClause>().Select(s => Scalar(s.Property) + " = " + Scalar(s.Value));
            return "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + Scalar(tree.Predicate) + ";";
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            string table = Table(tree.Target);
            dmlTarget = tree.Target.VariableName;
            return "DELETE FROM " + table + " WHERE " + Scalar(tree.Predicate) + ";";
        }

        private static string Table(DbExpressionBinding target)
        {
            return Table(target.Expression);
        }

        private static string Table(DbExpression scan)
        {
            var set = ((DbScanExpression)scan).Target;
            return Quote(set.Table ?? set.Name);
        }

        /// <summary>A relational expression as a complete SELECT.</summary>
        private string Select(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table(e);
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
                case DbExpressionKind.GroupBy:
                    var group = (DbGroupByExpression)e;
                    aliases[group.Input.GroupVariableName] = group.Input.VariableName;
                    var names = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties.Select(p => p.Name).ToList();
                    var columns = group.Keys.Select(Scalar)
                        .Concat(group.Aggregates.Select(Aggregate))
                        .Select((sql, i) => sql + " AS " + Quote(names[i]));
                    string from = "SELECT " + string.Join(", ", columns) + " FROM " + From(group.Input.Expression, group.Input.VariableName);
                    return group.Keys.Count == 0 ? from : from + " GROUP BY " + string.Join(", ", group.Keys.Select(Scalar));
                default:
                    // Sort, Skip, Limit, Join, Distinct and the other relational kinds throw here,
                    // whereas a full EF6 provider translates them, so queries using OrderBy, Take
                    // or joins fail with this generator.
                    throw new NotSupportedException("SQLite stand-in: relational expression " + e.ExpressionKind);
            }
        }

        private string From(DbExpressionBinding binding)
        {
            return From(binding.Expression, binding.VariableName);
        }

        private string From(DbExpression input, string variableName)
        {
            string source = input.ExpressionKind == DbExpressionKind.Scan ? Table(input) : "(" + Select(input) + ")";
            return source + " AS " + Quote(variableName);
        }

        private string Columns(DbExpression projection)
        {
            var instance = (DbNewInstanceExpression)projection;
            var properties = ((StructuralType)instance.ResultType.EdmType).Members;
            return string.Join(", ", instance.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(properties[i].Name)));
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var function = ((DbFunctionAggregate)aggregate).Function;
            // Only Count and BigCount are handled; Sum, Max, Min and Average throw here, unlike a
            // full provider.
            if (function.Name != "Count" && function.Name != "BigCount") throw new NotSupportedException("SQLite stand-in: aggregate " + function.Name);
            return "COUNT(" + Scalar(aggregate.Arguments[0]) + ")";
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)e;
                    var variable = (DbVariableReferenceExpression)property.Instance;
                    if (variable.VariableName == dmlTarget) return Quote(property.Property.Name);
                    string alias;
                    if (!aliases.TryGetValue(variable.VariableName, out alias)) alias = variable.VariableName;
                    return Quote(alias) + "." + Quote(property.Property.Name);
                case DbExpressionKind.Constant:
                    var constant = (DbConstantExpression)e;
                    var parameter = new SqliteParameter("@p" + command.Parameters.Count, DbTypeOf(constant.ResultType));
                    parameter.Value = constant.Value;
                    command.Parameters.Add(parameter);
                    return parameter.ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Equals: return Binary(e, "=");
                case DbExpressionKind.NotEquals: return Binary(e, "<>");
                case DbExpressionKind.GreaterThan: return Binary(e, ">");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, ">=");
                case DbExpressionKind.LessThan: return Binary(e, "<");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, "<=");
                case DbExpressionKind.And: return Binary(e, "AND");
                case DbExpressionKind.Or: return Binary(e, "OR");
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Function:
                    var function = (DbFunctionExpression)e;
                    // ToLower is the only canonical function handled; ToUpper, Trim, Substring and
                    // the date functions throw, where a full provider translates them.
                    if (function.Function.Name != "ToLower") throw new NotSupportedException("SQLite stand-in: function " + function.Function.Name);
                    return "LOWER(" + Scalar(function.Arguments[0]) + ")";
                default:
                    // Arithmetic, Like, Case, Cast, In and the other scalar kinds throw here.
                    throw new NotSupportedException("SQLite stand-in: expression " + e.ExpressionKind);
            }
        }

        private string Binary(DbExpression e, string op)
        {
            var binary = (DbBinaryExpression)e;
            return "(" + Scalar(binary.Left) + " " + op + " " + Scalar(binary.Right) + ")";
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static DbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                // Types other than these four, such as Double, Decimal or Guid, are declared as
                // String instead of their own DbType.
                default: return DbType.String;
            }
        }
    }
}
