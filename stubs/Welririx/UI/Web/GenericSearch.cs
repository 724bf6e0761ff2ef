// Stand-in for the platform's generic search window (src/GenericSearch.aspx): lists the rows of
// a component's table; selecting one closes the window and hands the grid's state, with that
// row selected, to the applet that opened it.
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public class GenericSearchApplet : ChildVisualApplet
    {
        public const string GridId = "gdSearch";

        public Type Searched { get; private set; }

        /// <summary>The class of the component that holds the end of a property path ("BusinessType.Code" on the account gives BusinessType).</summary>
        public static Type SearchedType(Type type, string path)
        {
            string[] parts = (path ?? string.Empty).Split('.');
            for (int i = 0; type != null && i < parts.Length - 1; i++)
            {
                PropertyInfo property = type.GetProperty(parts[i]);
                type = property == null ? null : BusinessComponentBase.ClassOf(property.PropertyType);
            }
            return type != null && typeof(BusinessComponent).IsAssignableFrom(type) ? type : null;
        }

        public Result InitView(string className)
        {
            Searched = ServerApplication.FindType(className);
            return OpenModalWindow(PagePath + "/GenericSearch.aspx", 600, 400, "Search");
        }

        protected override Result InitialLoad()
        {
            var grid = FindControl(GridId) as Grid;
            if (grid == null || Searched == null) return new Result(this, 1, ResultSeverity.Error, "There is nothing to search.");
            var provider = CurrentUser.GetProvider();
            DataTable rows = provider.Query("SELECT * FROM " + BusinessComponentBase.TableOf(Searched) + " ORDER BY 1", null);
            foreach (PropertyInfo property in Searched.GetProperties().Where(p => p.PropertyType == typeof(string) && rows.Columns.Contains(p.Name.ToUpperInvariant())))
            {
                rows.Columns[property.Name.ToUpperInvariant()].ColumnName = property.Name;
                grid.Columns.Add(new GridColumn(property.Name, property.Name) { ClickRuleId = "OnSelect" });
            }
            return grid.AddData(rows);
        }

        /// <summary>The row clicked is selected: the window closes and hands the grid's state back.</summary>
        public Result OnSelect()
        {
            return CloseView(true, GetControlValueContaining(GridId));
        }
    }
}
