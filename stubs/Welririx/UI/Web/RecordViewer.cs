// Stand-in for other modules' viewer applets that the move-in screens open by moniker
// (Welririx.Billing.AccountInformationViewerApplet and the like): each opens a window
// (src/RecordViewer.aspx) that shows the record it was opened for, field by field.
using System;
using System.Linq;
using System.Text;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public abstract class RecordViewerApplet : ChildVisualApplet
    {
        /// <summary>The moniker of the component that the viewer shows.</summary>
        protected abstract string ComponentMoniker { get; }

        public BusinessComponent Record { get; private set; }

        public Result InitView(int key)
        {
            Record = NewComponent(ComponentMoniker) as BusinessComponent;
            if (Record == null) return new Result(this, 1, ResultSeverity.Error, "There is no " + ComponentMoniker + ".");
            Record.KeyValue = key;
            Result result = Record.LoadByKey();
            if (result.IsSuccess && result.IsNoDataFound) return new Result(this, 2, ResultSeverity.Error, ComponentMoniker + " " + key + " was not found.");
            if (result.IsSuccess) result += OpenWindow(PagePath + "/RecordViewer.aspx", 600, 500, GetType().Name);
            return result;
        }
    }

    public class RecordViewerPage : Page
    {
        protected Label lblRecord;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var viewer = Window == null ? null : Window.Applet as RecordViewerApplet;
            if (viewer == null || viewer.Record == null) return;
            var html = new StringBuilder("<h2>" + HttpUtility.HtmlEncode(viewer.Record.ToString()) + "</h2><table border=\"1\">");
            foreach (var property in viewer.Record.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(BusinessComponentBase)).OrderBy(p => p.Name))
            {
                object value = property.GetValue(viewer.Record, null);
                if (value is DateTime && (DateTime)value == NullDefault.DateTimeDefault) value = null;
                if (value is BusinessComponentBase || value is System.Collections.IEnumerable && !(value is string)) continue;
                html.Append("<tr><th>" + property.Name + "</th><td>" + HttpUtility.HtmlEncode(Convert.ToString(value)) + "</td></tr>");
            }
            lblRecord.Text = html + "</table>";
        }
    }
}

namespace Welririx.Billing
{
    /// <summary>Stand-in for the Billing module's account viewer: shows the account.</summary>
    public class AccountInformationViewerApplet : Welririx.UI.Web.RecordViewerApplet
    {
        protected override string ComponentMoniker
        {
            get { return "Welririx.Billing.Account"; }
        }
    }
}
