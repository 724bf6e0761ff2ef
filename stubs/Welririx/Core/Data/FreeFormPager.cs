// Stand-in for the platform's SQL pager (Welririx.Core.Data.Paging.FreeFormPager): runs the
// given SELECT, FROM, WHERE and ORDER BY on the user's connection and hands the rows to its
// AfterPage handlers before a grid shows them.
using System;
using System.Data;
using Welririx.Core.Data;

namespace Welririx.Core.Data.Paging
{
    public class PagerEventArgs : EventArgs
    {
        public PagerEventArgs(object pager)
        {
            Pager = pager;
        }

        public object Pager { get; private set; }
    }

    public class FreeFormPager
    {
        private readonly string select;
        private readonly string from;
        private readonly string where;
        private readonly string order;
        private readonly DataProvider provider;

        public FreeFormPager(string select, string from, string where, string order, DataProvider provider)
        {
            this.select = select;
            this.from = from;
            this.where = where;
            this.order = order;
            this.provider = provider ?? new DataProvider();
        }

        public event EventHandler<PagerEventArgs> AfterPage;

        public DataTable DataTable { get; private set; }

        /// <summary>Runs the query; the AfterPage handlers may then fill in the rows.</summary>
        public Result Execute()
        {
            string sql = select + " " + from + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where) + " " + order;
            try
            {
                DataTable = provider.Query(sql, null);
            }
            catch (Exception ex)
            {
                return new Result(this, 1, ResultSeverity.Error, "The pager's query failed.", ex);
            }
            if (AfterPage != null) AfterPage(this, new PagerEventArgs(this));
            return Result.Success;
        }
    }
}
