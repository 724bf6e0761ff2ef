// Stand-in for the platform's data set pager (Welririx.Core.Data.Paging.DataSetPager): the rows
// that a query gave, as tables.
using System.Data;

namespace Welririx.Core.Data.Paging
{
    public class DataSetPager
    {
        public DataSetPager(DataTable rows)
        {
            Tables = new DataTableCollectionView(rows);
        }

        public DataTableCollectionView Tables { get; private set; }
    }

    public class DataTableCollectionView
    {
        private readonly DataTable[] tables;

        internal DataTableCollectionView(params DataTable[] tables)
        {
            this.tables = tables;
        }

        public DataTable this[int index]
        {
            get { return tables[index]; }
        }
    }
}
