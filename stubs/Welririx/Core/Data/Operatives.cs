// Stand-in for the platform's query API (Welririx.Core.Data): a DBOperativeCollection lists the
// columns to select or the conditions to meet, each naming its column by product family and
// common id ("Billing", "DirectDebitSetup.DirectDebitSetupKey") or as a condition on a
// component's properties (x => x.LastName == name). The component base turns them into SQL on
// the component's table, every value a parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Welririx.Core.Data
{
    public enum OrderByDirection
    {
        Ascending,
        Descending
    }

    public enum ComparisonOperator
    {
        Equal,
        EqualTo = Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual
    }

    /// <summary>How deep a load maps the rows: the platform's shallow read fills the selected columns only.</summary>
    public enum MappingScope
    {
        ReadShallow,
        ReadDeep
    }

    /// <summary>The platform's typed nulls: a date compared with TYPED_NULL asks for no date at all.</summary>
    public static class NullDB
    {
        public static class Value
        {
            public const string StringDefault = NullDefault.StringDefault;
            public static readonly DateTime TYPED_NULL = NullDefault.DateTimeDefault;
        }

        public static class Date
        {
            public static readonly DateTime DateTimeDefault = NullDefault.DateTimeDefault;
        }
    }

    /// <summary>A column named by product family and common id ("Table.Column"), with a condition when it filters.</summary>
    public class IDOperativeByCommonID
    {
        public IDOperativeByCommonID(string productFamily, string commonId)
            : this(productFamily, commonId, ComparisonOperator.Equal, null)
        {
        }

        /// <summary>A selected column under another name in the rows.</summary>
        public IDOperativeByCommonID(string productFamily, string commonId, string alias)
            : this(productFamily, commonId, ComparisonOperator.Equal, null)
        {
            Alias = alias;
        }

        public IDOperativeByCommonID(string productFamily, string commonId, ComparisonOperator comparison, object value)
        {
            ProductFamily = productFamily;
            CommonId = commonId;
            Comparison = comparison;
            Value = value;
        }

        public string ProductFamily { get; private set; }
        public string CommonId { get; private set; }
        public ComparisonOperator Comparison { get; private set; }
        public object Value { get; private set; }
        public string Alias { get; private set; }

        /// <summary>The table the id starts from ("Property.ADDRESS").</summary>
        public string Table
        {
            get { return ProductFamily + "." + CommonId.Split('.')[0].ToUpperInvariant(); }
        }

        /// <summary>The column: the second part of the id ("Address.AddressKey" gives ADDRESSKEY).</summary>
        public string Column
        {
            get
            {
                string[] parts = CommonId.Split('.');
                return (parts.Length > 1 ? parts[1] : parts[0]).ToUpperInvariant();
            }
        }

        internal string Condition(string qualifier, IDictionary<string, object> parameters)
        {
            string column = qualifier + Column;
            if (Value == null || Value is DBNull) return column + (Comparison == ComparisonOperator.NotEqual ? " IS NOT NULL" : " IS NULL");
            string name = "o" + parameters.Count;
            parameters[name] = Value;
            return column + " " + Sql.Operator(Comparison) + " @" + name;
        }
    }

    public class DBOperativeCollection : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public bool IsDistinctSelection { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(IDOperativeByCommonID operative)
        {
            items.Add(operative);
        }

        /// <summary>A condition on the component's properties that every row must meet.</summary>
        public void Add<T>(Expression<Func<T, bool>> condition)
        {
            items.Add(condition);
        }

        /// <summary>A search condition; the conditions of a collection all apply together.</summary>
        public void AddSearch<T>(Expression<Func<T, bool>> condition)
        {
            items.Add(condition);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>The WHERE clause on the table of the class (qualified by its alias), values as parameters.</summary>
        public string ToWhere(Type componentType, string alias, IDictionary<string, object> parameters)
        {
            var conditions = new List<string>();
            foreach (object item in items)
            {
                var operative = item as IDOperativeByCommonID;
                if (operative != null) conditions.Add(operative.Condition(alias + ".", parameters));
                else conditions.Add(new ExpressionSql(componentType, alias, parameters).Translate(((LambdaExpression)item).Body));
            }
            return string.Join(" AND ", conditions.Select(c => "(" + c + ")"));
        }

        /// <summary>The selected columns, each under its alias where it has one.</summary>
        public string ToSelect(string alias)
        {
            return string.Join(", ", items.OfType<IDOperativeByCommonID>()
                .Select(o => alias + "." + o.Column + (string.IsNullOrEmpty(o.Alias) ? string.Empty : " AS " + o.Alias)));
        }
    }

    internal static class Sql
    {
        public static string Operator(ComparisonOperator comparison)
        {
            switch (comparison)
            {
                case ComparisonOperator.NotEqual: return "<>";
                case ComparisonOperator.GreaterThan: return ">";
                case ComparisonOperator.GreaterThanOrEqual: return ">=";
                case ComparisonOperator.LessThan: return "<";
                case ComparisonOperator.LessThanOrEqual: return "<=";
                default: return "=";
            }
        }
    }

    /// <summary>
    /// Turns a condition on a component's properties into SQL. A property is the column of that
    /// name; a property that holds a collection, cast to the type of its items, stands for any of
    /// those items, whose table names the owner's table in a column of that name.
    /// </summary>
    internal class ExpressionSql
    {
        private readonly Type componentType;
        private readonly string alias;
        private readonly IDictionary<string, object> parameters;

        public ExpressionSql(Type componentType, string alias, IDictionary<string, object> parameters)
        {
            this.componentType = componentType;
            this.alias = alias;
            this.parameters = parameters;
        }

        public string Translate(Expression expression)
        {
            var binary = expression as BinaryExpression;
            if (binary == null) throw new NotSupportedException("The condition " + expression + " is not supported.");
            switch (binary.NodeType)
            {
                case ExpressionType.OrElse:
                    return "(" + Translate(binary.Left) + " OR " + Translate(binary.Right) + ")";
                case ExpressionType.AndAlso:
                    return "(" + Translate(binary.Left) + " AND " + Translate(binary.Right) + ")";
            }
            ComparisonOperator comparison;
            switch (binary.NodeType)
            {
                case ExpressionType.Equal: comparison = ComparisonOperator.Equal; break;
                case ExpressionType.NotEqual: comparison = ComparisonOperator.NotEqual; break;
                case ExpressionType.GreaterThan: comparison = ComparisonOperator.GreaterThan; break;
                case ExpressionType.GreaterThanOrEqual: comparison = ComparisonOperator.GreaterThanOrEqual; break;
                case ExpressionType.LessThan: comparison = ComparisonOperator.LessThan; break;
                case ExpressionType.LessThanOrEqual: comparison = ComparisonOperator.LessThanOrEqual; break;
                default: throw new NotSupportedException("The operator " + binary.NodeType + " is not supported.");
            }
            return Compare((MemberExpression)Strip(binary.Left), comparison, Evaluate(binary.Right));
        }

        private static Expression Strip(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Convert) expression = ((UnaryExpression)expression).Operand;
            return expression;
        }

        private static object Evaluate(Expression expression)
        {
            object value = Expression.Lambda(Expression.Convert(expression, typeof(object))).Compile().DynamicInvoke();
            return value is DateTime && (DateTime)value == NullDefault.DateTimeDefault ? null : value;
        }

        /// <summary>The column of a property of the class: its name in capitals, or the column its attribute names.</summary>
        private static string ColumnOf(Type type, string property)
        {
            PropertyInfo info = type.GetProperty(property);
            var column = info == null ? null : (Business.ColumnAttribute)Attribute.GetCustomAttribute(info, typeof(Business.ColumnAttribute));
            return column != null ? column.Name : property.ToUpperInvariant();
        }

        private string Compare(MemberExpression member, ComparisonOperator comparison, object value)
        {
            Expression owner = member.Expression;
            Type itemType = owner.NodeType == ExpressionType.Parameter ? componentType : Business.BusinessComponentBase.ClassOf(((UnaryExpression)owner).Type);
            string column = ColumnOf(itemType, member.Member.Name);
            string condition;
            if (value == null) condition = column + (comparison == ComparisonOperator.NotEqual ? " IS NOT NULL" : " IS NULL");
            else
            {
                string name = "x" + parameters.Count;
                parameters[name] = value;
                condition = column + " " + Sql.Operator(comparison) + " @" + name;
            }
            if (owner.NodeType == ExpressionType.Parameter) return alias + "." + condition;
            // ((IContact) x.Contacts).DayPhone: any of the owner's items.
            string ownerTable = Business.BusinessComponentBase.TableOf(componentType);
            string itemTable = Business.BusinessComponentBase.TableOf(itemType);
            string link = ownerTable.Substring(ownerTable.IndexOf('.') + 1);
            return "EXISTS (SELECT 1 FROM " + itemTable + " i WHERE i." + link + " = " + alias + "." + Business.BusinessComponentBase.KeyOf(componentType) +
                " AND i." + condition + ")";
        }
    }
}
