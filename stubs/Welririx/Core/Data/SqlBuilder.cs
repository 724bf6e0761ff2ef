// Stand-in for the platform's query builder (Welririx.Core.Data.SqlBuilder): a query on a
// component's table, with the columns and conditions of DBOperativeCollections; the tables it is
// told to join ("Address.StreetType") join in only when a column or condition names them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
    public class SqlBuilder
    {
        private readonly DataProvider provider;
        private readonly List<string> joins = new List<string>();
        private string table;
        private DBOperativeCollection select = new DBOperativeCollection();
        private DBOperativeCollection where = new DBOperativeCollection();

        public SqlBuilder(DataProvider provider)
        {
            this.provider = provider ?? new DataProvider();
        }

        public void InitializeQuery()
        {
            table = null;
            joins.Clear();
            select = new DBOperativeCollection();
            where = new DBOperativeCollection();
        }

        /// <summary>The first table is the query's; "Table.Reference" joins the table that the reference names.</summary>
        public Result AddTableToQuery(string productFamily, string name)
        {
            if (table == null) table = productFamily + "." + name.ToUpperInvariant();
            else joins.Add(name.Split('.').Last());
            return Result.Success;
        }

        public void SetAllSelectColumns(DBOperativeCollection columns)
        {
            select = columns;
        }

        public void SetAllWhereOperatives(DBOperativeCollection conditions)
        {
            where = conditions;
        }

        public Result ExecuteSql(ref DataSetPager rows)
        {
            if (table == null) return new Result(this, 1, ResultSeverity.Error, "The query has no table.");
            var parameters = new Dictionary<string, object>();
            string alias = table.Substring(table.IndexOf('.') + 1);
            var named = select.OfType<IDOperativeByCommonID>().Concat(where.OfType<IDOperativeByCommonID>()).Select(o => o.Table).ToList();
            string from = table + " " + alias;
            foreach (string join in joins.Where(j => named.Any(n => n.EndsWith("." + j.ToUpperInvariant(), StringComparison.Ordinal))))
            {
                string schema = table.Substring(0, table.IndexOf('.'));
                from += " LEFT JOIN " + schema + "." + join.ToUpperInvariant() + " " + join.ToUpperInvariant() + " ON " + alias + "." + join.ToUpperInvariant() +
                    " = " + join.ToUpperInvariant() + "." + join.ToUpperInvariant() + "KEY";
            }
            string condition = where.ToWhere(typeof(object), alias, parameters);
            string sql = "SELECT " + (select.Count == 0 ? alias + ".*" : select.ToSelect(alias)) + " FROM " + from +
                (condition.Length > 0 ? " WHERE " + condition : string.Empty);
            try
            {
                rows = new DataSetPager(provider.Query(sql, parameters));
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 2, ResultSeverity.Error, "The address search failed.", ex);
            }
        }
    }
}
