// Stand-in for the platform's grid (Welririx.UI.Web.Controls.Grid, GridColumn, GridState): a
// plain HTML table. Its rows come from a pager (AddData) or from a component collection that
// the applet keeps under ComponentId; a multi-select grid has a tick box per row, and a column
// with a Zoom opens that applet for the row's key. The rows and the ticks live in the window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.BusinessObjectData;
using Welririx.Core.Data.Paging;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control that answers its own postbacks (a grid's zoom).</summary>
    public interface IPostHandler
    {
        Result HandlePost(string argument);
    }

    public class GridColumn : WxControl
    {
        public GridColumn()
            : base(HtmlTextWriterTag.Unknown)
        {
        }

        public GridColumn(string id, string title)
            : this()
        {
            ID = id;
            Title = title;
        }

        public string Title
        {
            get { return Get("Title", string.Empty); }
            set { Set("Title", value); }
        }

        public string DisplayName
        {
            get { return Title; }
            set { Title = value; }
        }

        /// <summary>The rule that a click on a cell of the column runs, with the cell's row selected.</summary>
        public string ClickRuleId
        {
            get { return Get("ClickRuleId", string.Empty); }
            set { Set("ClickRuleId", value); }
        }

        /// <summary>The property of the bound components that the column shows.</summary>
        public string Property
        {
            get { return Get("Property", string.Empty); }
            set { Set("Property", value); }
        }

        public EditBox.TextFormats Format
        {
            get { return Get("Format", EditBox.TextFormats.Normal); }
            set { Set("Format", value); }
        }

        public DataType DataType
        {
            get { return Get("DataType", DataType.Text); }
            set { Set("DataType", value); }
        }

        public bool HideAlways
        {
            get { return Get("HideAlways", false); }
            set { Set("HideAlways", value); }
        }

        public string Zoom
        {
            get { return Get("Zoom", string.Empty); }
            set { Set("Zoom", value); }
        }

        public string ZoomColumn
        {
            get { return Get("ZoomColumn", string.Empty); }
            set { Set("ZoomColumn", value); }
        }

        public int ZoomAccessID
        {
            get { return Get("ZoomAccessID", 0); }
            set { Set("ZoomAccessID", value); }
        }

        internal string Show(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date == NullDefault.DateTimeDefault ? string.Empty : (Format == EditBox.TextFormats.Date ? date.ToShortDateString() : date.ToString());
            }
            return Convert.ToString(value);
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    public class GridColumnCollection : IEnumerable
    {
        private readonly Grid grid;

        internal GridColumnCollection(Grid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return grid.Controls.OfType<GridColumn>().Count(); }
        }

        public GridColumn this[string id]
        {
            get { return grid.Controls.OfType<GridColumn>().FirstOrDefault(c => c.ID == id); }
        }

        public void Add(GridColumn column)
        {
            grid.Controls.Add(column);
        }

        public void Clear()
        {
            grid.Controls.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return grid.Controls.OfType<GridColumn>().GetEnumerator();
        }
    }

    public class GridState
    {
        public class GridCell
        {
            public object Value { get; set; }
        }

        /// <summary>The cells of a row by column id.</summary>
        public class GridCellCollection : Dictionary<string, GridCell>
        {
            public GridCellCollection()
                : base(StringComparer.OrdinalIgnoreCase)
            {
            }

            public GridCell GetByInternalColumnID(string id)
            {
                GridCell cell;
                return TryGetValue(id, out cell) ? cell : new GridCell();
            }
        }

        public class GridRow
        {
            private readonly GridCellCollection cells = new GridCellCollection();

            public GridRow(DataRow row)
            {
                foreach (DataColumn column in row.Table.Columns)
                {
                    cells[column.ColumnName] = new GridCell { Value = row[column] };
                }
            }

            public GridCellCollection Cells
            {
                get { return cells; }
            }
        }

        private DataTable table = new DataTable();

        public GridState()
        {
            Rows = new List<GridRow>();
            SelectedRows = new List<GridRow>();
        }

        public List<GridRow> Rows { get; private set; }
        public List<GridRow> SelectedRows { get; private set; }

        /// <summary>The rows the grid was given, as a view of their table.</summary>
        public DataView Data
        {
            get { return table.DefaultView; }
        }

        /// <summary>The primary key of the first selected row.</summary>
        public object SelectedKey
        {
            get
            {
                if (SelectedRows.Count == 0 || table.PrimaryKey.Length == 0) return null;
                GridCell cell;
                return SelectedRows[0].Cells.TryGetValue(table.PrimaryKey[0].ColumnName, out cell) ? cell.Value : null;
            }
        }

        /// <summary>Shows the table's rows in place of the old ones; no row stays selected.</summary>
        public Result AddData(DataTable rows)
        {
            SetRows(rows);
            return Result.Success;
        }

        public Result ClearData()
        {
            SetRows(new DataTable());
            return Result.Success;
        }

        public Result ClearSelections()
        {
            SelectedRows = new List<GridRow>();
            return Result.Success;
        }

        /// <summary>Runs the pager and takes its rows in place of the old ones; no row stays ticked.</summary>
        public Result AddData(FreeFormPager pager)
        {
            Result result = pager.Execute();
            if (result.IsSuccess) SetRows(pager.DataTable);
            return result;
        }

        internal void SetRows(DataTable rows)
        {
            table = rows;
            Rows = table.Rows.Cast<DataRow>().Select(r => new GridRow(r)).ToList();
            SelectedRows = new List<GridRow>();
        }

        internal void Select(IEnumerable<int> indexes)
        {
            SelectedRows = indexes.Where(i => i >= 0 && i < Rows.Count).Select(i => Rows[i]).ToList();
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class Grid : WxControl, IValueControl, IPostBackDataHandler, IPostHandler
    {
        private GridState localState;

        public Grid()
            : base(HtmlTextWriterTag.Table)
        {
        }

        public GridColumnCollection Columns
        {
            get { return new GridColumnCollection(this); }
        }

        public bool MultiSelect
        {
            get { return Get("MultiSelect", false); }
            set { Set("MultiSelect", value); }
        }

        public bool CanSort
        {
            get { return Get("CanSort", false); }
            set { Set("CanSort", value); }
        }

        public string KeyColumn
        {
            get { return Get("KeyColumn", string.Empty); }
            set { Set("KeyColumn", value); }
        }

        /// <summary>The id under which the applet keeps the component collection that the grid shows.</summary>
        public string ComponentId
        {
            get { return Get("ComponentId", string.Empty); }
            set { Set("ComponentId", value); }
        }

        public GridState State
        {
            get
            {
                var page = Page as Page;
                if (page == null || page.Window == null) return localState ?? (localState = new GridState());
                object state;
                if (!page.Window.Values.TryGetValue(UniqueID, out state))
                {
                    // Rows given before the grid was on the page move into the window.
                    state = localState ?? new GridState();
                    page.Window.Values[UniqueID] = state;
                }
                return (GridState)state;
            }
        }

        public object Value
        {
            get { return State; }
            set { }
        }

        public Result AddData(FreeFormPager pager)
        {
            return State.AddData(pager);
        }

        public Result AddData(DataTable rows)
        {
            return State.AddData(rows);
        }

        private List<GridColumn> Shown
        {
            get { return Controls.OfType<GridColumn>().Where(c => !c.HideAlways).ToList(); }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
            var page = Page as Page;
            if (ComponentId.Length > 0 && page != null && page.Window != null && page.Window.Applet != null)
            {
                var components = page.Window.Applet.CompList.GetByID(ComponentId) as IEnumerable;
                if (components != null) State.SetRows(ToTable(components));
            }
        }

        private DataTable ToTable(IEnumerable components)
        {
            var table = new DataTable();
            var columns = Controls.OfType<GridColumn>().ToList();
            foreach (GridColumn column in columns) table.Columns.Add(column.ID, typeof(object));
            foreach (object component in components)
            {
                var business = component as BusinessComponentBase;
                table.Rows.Add(columns.Select(c => business == null ? null : business.GetProperty(c.Property.Length > 0 ? c.Property : c.ID)).ToArray());
            }
            return table;
        }

        protected override string OwnClass
        {
            get { return "wx-grid"; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<GridColumn> shown = Shown;
            GridState state = State;
            writer.Write("<tr>");
            if (MultiSelect) writer.Write("<th></th>");
            foreach (GridColumn column in shown) writer.Write("<th title=\"" + HttpUtility.HtmlAttributeEncode(column.ToolTip) + "\">" + HttpUtility.HtmlEncode(column.Title) + "</th>");
            writer.Write("</tr>");
            if (state.Rows.Count == 0) writer.Write("<tr><td colspan=\"" + (shown.Count + (MultiSelect ? 1 : 0)) + "\">No rows found.</td></tr>");
            for (int i = 0; i < state.Rows.Count; i++)
            {
                GridState.GridRow row = state.Rows[i];
                writer.Write("<tr>");
                if (MultiSelect)
                {
                    writer.Write("<td><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + i + "\"" + (state.SelectedRows.Contains(row) ? " checked" : string.Empty) + "></td>");
                }
                foreach (GridColumn column in shown)
                {
                    GridState.GridCell cell;
                    string text = HttpUtility.HtmlEncode(row.Cells.TryGetValue(column.ID, out cell) ? column.Show(cell.Value) : string.Empty);
                    if (column.Zoom.Length > 0 || column.ClickRuleId.Length > 0)
                    {
                        text = "<a class=\"wx-link\" href=\"#\" onclick=\"" + HttpUtility.HtmlAttributeEncode(PostScript(this, i + ":" + column.ID)) + "\">" + text + "</a>";
                    }
                    writer.Write("<td>" + text + "</td>");
                }
                writer.Write("</tr>");
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!MultiSelect) return false;
            string[] ticked = postCollection.GetValues(postDataKey) ?? new string[0];
            State.Select(ticked.Select(Converter.CastToInt));
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        /// <summary>A zoom opens the column's applet for the key in the row's zoom column; a column with a rule selects the row and runs it.</summary>
        public Result HandlePost(string argument)
        {
            string[] parts = (argument ?? string.Empty).Split(new[] { ':' }, 2);
            int index = Converter.CastToInt(parts[0]);
            GridColumn column = parts.Length > 1 ? Controls.OfType<GridColumn>().FirstOrDefault(c => c.ID == parts[1]) : null;
            if (column == null || index < 0 || index >= State.Rows.Count) return Result.Success;
            var page = (Page)Page;
            if (column.ClickRuleId.Length > 0)
            {
                State.Select(new[] { index });
                object target = page.Window != null && page.Window.Applet != null ? (object)page.Window.Applet : page;
                return Rules.Run(target, column.ClickRuleId, null, null);
            }
            GridState.GridCell cell;
            object key = State.Rows[index].Cells.TryGetValue(column.ZoomColumn.Length > 0 ? column.ZoomColumn : column.ID, out cell) ? cell.Value : null;
            return Desktop.Current.StartApplet(column.Zoom, page.Window == null ? Desktop.StartWindowId : page.Window.Id, null, new[] { key });
        }
    }
}
