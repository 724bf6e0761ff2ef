// Stand-in for the platform's component base (Welririx.Core.Business): the generic work behind
// every business component. A component is one row of the table named after its class
// (Billing.ACCOUNT for Welririx.Billing.Account), one column per stored property named as the
// property in capitals; a property that holds another component stores that component's key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string schema, string name)
        {
            Schema = schema;
            Name = name;
        }

        public string Schema { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>Names the column of a property, or stores an enum as its one-letter code.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool AsChar { get; set; }

        /// <summary>A flags enum stored as one letter: the letter at index i stands for the value 1 &lt;&lt; i.</summary>
        public string Codes { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotStoredAttribute : Attribute
    {
    }

    public interface IBusinessComponent
    {
        Result LoadByKey();
        Result CopyFrom(object source);
        Result Clear();
        object GetProperty(string name);
    }

    public interface IReadOnlyComponent
    {
        DataProvider GetProvider();
    }

    public abstract class BusinessComponentBase
    {
        private IAccessUser user;

        public IAccessUser User
        {
            get { return user ?? AccessUser.Current; }
            set { user = value; }
        }

        protected DataProvider Provider
        {
            get { return User == null ? new DataProvider() : User.GetProvider(); }
        }

        public object GetProperty(string name)
        {
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return property == null ? null : property.GetValue(this, null);
        }

        /// <summary>The class behind a component interface (IContact gives Contact), or the class itself.</summary>
        public static Type ClassOf(Type type)
        {
            return type.IsInterface ? ServerApplication.FindType(type.Namespace + "." + type.Name.Substring(1)) : type;
        }

        public static string TableOf(Type type)
        {
            return BusinessComponent.MappingOf(ClassOf(type)).Table;
        }

        public static string KeyOf(Type type)
        {
            return BusinessComponent.MappingOf(ClassOf(type)).Key.Column;
        }
    }

    public abstract class BusinessComponent : BusinessComponentBase, IBusinessComponent, IComponent
    {
        internal class Field
        {
            public PropertyInfo Property;
            public string Column;
            public bool AsChar;
            public string Codes;
            public bool IsReference;
        }

        internal class Mapping
        {
            public string Table;
            public Field Key;
            public List<Field> Fields = new List<Field>();
        }

        private static readonly Dictionary<Type, Mapping> mappings = new Dictionary<Type, Mapping>();
        private readonly Dictionary<string, int> referenceKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> references = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        protected BusinessComponent()
        {
            ResetValues();
        }

        internal static Mapping MappingOf(Type type)
        {
            lock (mappings)
            {
                Mapping mapping;
                if (mappings.TryGetValue(type, out mapping)) return mapping;
                mapping = new Mapping();
                var table = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute));
                string schema = table != null ? table.Schema : type.Namespace.Substring(type.Namespace.LastIndexOf('.') + 1);
                mapping.Table = schema + "." + (table != null ? table.Name : type.Name.ToUpperInvariant());
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                    if (Attribute.IsDefined(property, typeof(NotStoredAttribute))) continue;
                    if (property.DeclaringType == typeof(BusinessComponent) || property.DeclaringType == typeof(BusinessComponentBase)) continue;
                    Type propertyType = property.PropertyType;
                    bool isReference = typeof(IBusinessComponent).IsAssignableFrom(propertyType) && propertyType.IsInterface;
                    if (!isReference && !IsSimple(propertyType)) continue;
                    var column = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute));
                    var field = new Field
                    {
                        Property = property,
                        Column = column != null ? column.Name : property.Name.ToUpperInvariant(),
                        AsChar = column != null && column.AsChar,
                        Codes = column == null ? null : column.Codes,
                        IsReference = isReference
                    };
                    mapping.Fields.Add(field);
                    if (Attribute.IsDefined(property, typeof(KeyAttribute)) || (mapping.Key == null && property.Name == type.Name + "Key"))
                    {
                        mapping.Key = field;
                    }
                }
                mappings[type] = mapping;
                return mapping;
            }
        }

        private static bool IsSimple(Type type)
        {
            return type.IsEnum || type == typeof(string) || type == typeof(int) || type == typeof(long) || type == typeof(short) ||
                type == typeof(decimal) || type == typeof(double) || type == typeof(bool) || type == typeof(DateTime);
        }

        internal Mapping Map
        {
            get { return MappingOf(GetType()); }
        }

        protected internal int KeyValue
        {
            get { return Converter.CastToInt(Map.Key.Property.GetValue(this, null)); }
            set { Map.Key.Property.SetValue(this, value, null); }
        }

        private void ResetValues()
        {
            foreach (Field field in Map.Fields)
            {
                if (field.IsReference) continue;
                Type type = field.Property.PropertyType;
                field.Property.SetValue(this, type == typeof(string) ? string.Empty : (type.IsValueType ? Activator.CreateInstance(type) : null), null);
            }
            referenceKeys.Clear();
            references.Clear();
        }

        /// <summary>The component that a reference property holds, loaded when first asked for.</summary>
        protected T GetReference<T>(string name) where T : class
        {
            object value;
            if (references.TryGetValue(name, out value)) return (T)value;
            T component = ServerApplication.NewComponent<T>(User);
            int key;
            if (component != null && referenceKeys.TryGetValue(name, out key) && key > 0)
            {
                var business = (BusinessComponent)(object)component;
                business.KeyValue = key;
                business.LoadByKey();
            }
            references[name] = component;
            return component;
        }

        protected void SetReference(string name, object component)
        {
            references[name] = component;
            var business = component as BusinessComponent;
            referenceKeys[name] = business == null ? 0 : business.KeyValue;
        }

        /// <summary>The key that a reference property holds, without loading the component.</summary>
        protected int GetReferenceKey(string name)
        {
            object value;
            if (references.TryGetValue(name, out value) && value is BusinessComponent) return ((BusinessComponent)value).KeyValue;
            int key;
            return referenceKeys.TryGetValue(name, out key) ? key : 0;
        }

        protected void SetReferenceKey(string name, int key)
        {
            references.Remove(name);
            referenceKeys[name] = key;
        }

        internal void Fill(DataRow row)
        {
            foreach (Field field in Map.Fields)
            {
                if (!row.Table.Columns.Contains(field.Column)) continue;
                object value = row[field.Column];
                if (field.IsReference)
                {
                    SetReferenceKey(field.Property.Name, Converter.CastToInt(value));
                    continue;
                }
                field.Property.SetValue(this, FromDatabase(field, value), null);
            }
        }

        private static object FromDatabase(Field field, object value)
        {
            Type type = field.Property.PropertyType;
            if (value == null || value is DBNull)
            {
                if (type == typeof(string)) return string.Empty;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                if (field.Codes != null)
                {
                    int index = field.Codes.IndexOf(Convert.ToString(value), StringComparison.Ordinal);
                    return Enum.ToObject(type, index < 0 ? 0 : 1 << index);
                }
                if (field.AsChar)
                {
                    string code = Convert.ToString(value);
                    return Enum.ToObject(type, code.Length > 0 ? (int)code[0] : 0);
                }
                return Enum.ToObject(type, Convert.ToInt32(value));
            }
            return Convert.ChangeType(value, type);
        }

        private object ToDatabase(Field field)
        {
            if (field.IsReference)
            {
                int key = GetReferenceKey(field.Property.Name);
                return key > 0 ? (object)key : DBNull.Value;
            }
            object value = field.Property.GetValue(this, null);
            if (value is DateTime && (DateTime)value == NullDefault.DateTimeDefault) return DBNull.Value;
            if (value is Enum)
            {
                int number = Convert.ToInt32(value);
                if (field.Codes != null)
                {
                    for (int i = 0; i < field.Codes.Length; i++) if (number == 1 << i) return field.Codes[i].ToString();
                    return DBNull.Value;
                }
                if (field.AsChar) return number == 0 ? (object)DBNull.Value : ((char)number).ToString();
                return number;
            }
            return value ?? DBNull.Value;
        }

        public virtual Result LoadByKey()
        {
            Mapping map = Map;
            try
            {
                DataTable table = Provider.Query("SELECT * FROM " + map.Table + " WHERE " + map.Key.Column + " = @key",
                    new Dictionary<string, object> { { "key", KeyValue } });
                if (table.Rows.Count == 0) return Result.NoDataFound;
                Fill(table.Rows[0]);
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 1, ResultSeverity.Error, "Could not load " + GetType().Name + " " + KeyValue + ".", ex);
            }
        }

        /// <summary>Loads the first row that the condition selects in that order; no row gives IsNoDataFound.</summary>
        protected Result LoadFirst(string condition, string orderBy, IDictionary<string, object> parameters)
        {
            try
            {
                DataTable table = Provider.Query("SELECT * FROM " + Map.Table + " WHERE " + condition + " ORDER BY " + orderBy + " LIMIT 1", parameters);
                if (table.Rows.Count == 0) return Result.NoDataFound;
                Fill(table.Rows[0]);
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 1, ResultSeverity.Error, "Could not load " + GetType().Name + ".", ex);
            }
        }

        /// <summary>Loads the component by its key.</summary>
        public virtual Result Load()
        {
            return LoadByKey();
        }

        /// <summary>Loads the first row that meets the conditions; no row gives IsNoDataFound.</summary>
        public Result Load(DBOperativeCollection conditions)
        {
            var parameters = new Dictionary<string, object>();
            string where = conditions.ToWhere(GetType(), Map.Table, parameters);
            return LoadFirst(where.Length > 0 ? where : "TRUE", Map.Key.Column, parameters);
        }

        /// <summary>The collection in the field, created and loaded the first time it is asked for.</summary>
        protected T LoadedOnce<T>(ref T collection, Func<T, Result> load) where T : class
        {
            if (collection == null)
            {
                collection = ServerApplication.NewComponent<T>(User);
                load(collection);
            }
            return collection;
        }

        /// <summary>Writes the component: a new row when its key is not set, else an update.</summary>
        public virtual Result Save()
        {
            Mapping map = Map;
            var parameters = new Dictionary<string, object>();
            var columns = new List<string>();
            foreach (Field field in map.Fields)
            {
                if (field == map.Key) continue;
                columns.Add(field.Column);
                parameters["p" + columns.Count] = ToDatabase(field);
            }
            try
            {
                if (KeyValue <= 0)
                {
                    string sql = "INSERT INTO " + map.Table + " (" + string.Join(", ", columns) + ") VALUES (" +
                        string.Join(", ", columns.Select((c, i) => "@p" + (i + 1))) + ") RETURNING " + map.Key.Column;
                    KeyValue = Converter.CastToInt(Provider.Scalar(sql, parameters));
                }
                else
                {
                    parameters["key"] = KeyValue;
                    string sql = "UPDATE " + map.Table + " SET " + string.Join(", ", columns.Select((c, i) => c + " = @p" + (i + 1))) +
                        " WHERE " + map.Key.Column + " = @key";
                    Provider.Execute(sql, parameters);
                }
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 2, ResultSeverity.Error, "Could not save " + GetType().Name + ".", ex);
            }
        }

        public virtual Result Delete()
        {
            try
            {
                Provider.Execute("DELETE FROM " + Map.Table + " WHERE " + Map.Key.Column + " = @key",
                    new Dictionary<string, object> { { "key", KeyValue } });
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 3, ResultSeverity.Error, "Could not delete " + GetType().Name + ".", ex);
            }
        }

        public virtual Result CopyFrom(object source)
        {
            var other = source as BusinessComponent;
            if (other == null || other.GetType() != GetType())
            {
                return new Result(this, 4, ResultSeverity.Error, "Cannot copy " + GetType().Name + " from " + (source == null ? "nothing" : source.GetType().Name) + ".");
            }
            foreach (Field field in Map.Fields)
            {
                if (field.IsReference) SetReferenceKey(field.Property.Name, other.GetReferenceKey(field.Property.Name));
                else field.Property.SetValue(this, field.Property.GetValue(other, null), null);
            }
            return Result.Success;
        }

        public virtual Result Clear()
        {
            ResetValues();
            return Result.Success;
        }

        /// <summary>Whether the record is in force today; a record without dates always is.</summary>
        public virtual bool IsEffective
        {
            get { return true; }
        }

        public override string ToString()
        {
            return GetType().Name + " " + KeyValue;
        }
    }

    /// <summary>What every component collection offers: its order, its load and its count.</summary>
    public interface IComponentCollection : IEnumerable
    {
        int Count { get; }
        int MaxRecords { get; set; }
        Result Load();
        Result Clear();
        Result SetOrderBy(string property, OrderByDirection direction);
        Result SetOrderBy(object[] order);
    }

    /// <summary>A list of components of one class, loaded from its table.</summary>
    public abstract class BusinessCollection<TItem, TInterface> : BusinessComponentBase, IComponentCollection
        where TItem : BusinessComponent, TInterface
        where TInterface : class
    {
        private readonly List<TInterface> items = new List<TInterface>();
        private readonly Dictionary<string, object> filters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private string orderBy = string.Empty;

        public int MaxRecords { get; set; }

        /// <summary>Whether a load reads page by page; this stand-in always reads all rows up to MaxRecords.</summary>
        public bool AutoPage { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public TInterface this[int index]
        {
            get { return items[index]; }
        }

        public Result Add(TInterface item)
        {
            items.Add(item);
            return Result.Success;
        }

        public Result Clear()
        {
            items.Clear();
            return Result.Success;
        }

        public Result SetOrderBy(string columns)
        {
            orderBy = columns ?? string.Empty;
            return Result.Success;
        }

        public Result SetOrderBy(string property, OrderByDirection direction)
        {
            return SetOrderBy(property.ToUpperInvariant() + (direction == OrderByDirection.Descending ? " DESC" : string.Empty));
        }

        /// <summary>The order as property and direction pairs.</summary>
        public Result SetOrderBy(object[] order)
        {
            var columns = new List<string>();
            for (int i = 0; i < order.Length; i += 2)
            {
                bool descending = i + 1 < order.Length && Equals(order[i + 1], OrderByDirection.Descending);
                columns.Add(Convert.ToString(order[i]).ToUpperInvariant() + (descending ? " DESC" : string.Empty));
            }
            return SetOrderBy(string.Join(", ", columns));
        }

        /// <summary>Filters the next Load on a column; the value goes in as a parameter.</summary>
        protected void SetFilter(string column, object value)
        {
            filters[column] = value;
        }

        protected T GetFilter<T>(string column)
        {
            object value;
            return filters.TryGetValue(column, out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Loads the rows that meet the where conditions; with select conditions only those columns
        /// are read (distinct when the selection says so).
        /// </summary>
        public Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool readOnly, MappingScope scope)
        {
            if (clear) items.Clear();
            var map = BusinessComponent.MappingOf(typeof(TItem));
            var parameters = new Dictionary<string, object>();
            string condition = where == null ? string.Empty : where.ToWhere(typeof(TItem), "t", parameters);
            string columns = select == null || select.Count == 0 ? "t.*" : select.ToSelect("t");
            string sql = "SELECT " + (select != null && select.IsDistinctSelection ? "DISTINCT " : string.Empty) + columns + " FROM " + map.Table + " t" +
                (condition.Length > 0 ? " WHERE " + condition : string.Empty) + (MaxRecords > 0 ? " LIMIT " + MaxRecords : string.Empty);
            return Read(sql, parameters);
        }

        public Result Load()
        {
            var where = new List<string>();
            var parameters = new Dictionary<string, object>();
            foreach (var filter in filters)
            {
                parameters["f" + where.Count] = filter.Value;
                where.Add(filter.Key + " = @f" + (where.Count));
            }
            return LoadWhere(string.Join(" AND ", where), parameters);
        }

        /// <summary>Adds the rows that the condition selects; no rows gives IsNoDataFound.</summary>
        protected Result LoadWhere(string condition, IDictionary<string, object> parameters)
        {
            var map = BusinessComponent.MappingOf(typeof(TItem));
            string sql = "SELECT * FROM " + map.Table + (string.IsNullOrEmpty(condition) ? string.Empty : " WHERE " + condition) +
                " ORDER BY " + (orderBy.Length > 0 ? orderBy : map.Key.Column) + (MaxRecords > 0 ? " LIMIT " + MaxRecords : string.Empty);
            return Read(sql, parameters);
        }

        private Result Read(string sql, IDictionary<string, object> parameters)
        {
            try
            {
                DataTable table = Provider.Query(sql, parameters);
                foreach (DataRow row in table.Rows)
                {
                    var item = (TItem)ServerApplication.NewComponent(typeof(TItem).FullName, User);
                    item.Fill(row);
                    items.Add(item);
                }
                return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 1, ResultSeverity.Error, "Could not load " + GetType().Name + ".", ex);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
namespace Welririx.Core.Business
{
    /// <summary>A component with dates between which it is in force.</summary>
    public interface IComponent : IBusinessComponent
    {
        bool IsEffective { get; }
    }
}
