// Stand-in for the platform's query builder (Welririx.Core.Data.SqlBuilder): a query on a
// component's table, with the columns and conditions of DBOperativeCollections. The lookup tables
// it is told to add ("Address.StreetType") are not joined: the stand-in's address keeps its parts
// in its own columns.
using System;
using System.Collections.Generic;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
    public class SqlBuilder
    {
        private readonly DataProvider provider;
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
            select = new DBOperativeCollection();
            where = new DBOperativeCollection();
        }

        /// <summary>The first table is the query's; a lookup table of one of its columns ("Address.StreetType") adds nothing.</summary>
        public Result AddTableToQuery(string productFamily, string name)
        {
            if (table == null) table = productFamily + "." + name.ToUpperInvariant();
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
            string condition = where.ToWhere(typeof(object), table, parameters);
            string sql = "SELECT " + (select.Count == 0 ? "*" : select.ToSelect(table)) + " FROM " + table +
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
