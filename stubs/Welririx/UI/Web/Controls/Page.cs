// Stand-in for the platform's page base (Welririx.UI.Web.Controls.Page). A page that an applet
// opened carries the applet's instance id and its window id in its URL. On each request the
// page builds itself again as the applet left it, runs InitialLoad on the window's first request
// and on a postback the rule of the control that posted, then writes the applet's commands.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public class Page : System.Web.UI.Page
    {
        public const string SourceField = "__WXSOURCE";
        public const string CallbackField = "__WXCALLBACK";
        public const string ArgumentField = "__WXARG";

        private readonly List<Cmd> commands = new List<Cmd>();
        private readonly List<string> errors = new List<string>();
        private bool closed;

        public Window Window { get; private set; }
        internal bool Recording { get; private set; }

        protected Desktop Desktop
        {
            get { return Desktop.Current; }
        }

        /// <summary>The window a page stands for when its URL names none.</summary>
        protected virtual string DefaultWindowId
        {
            get { return null; }
        }

        public Result AddCommand(Cmd command)
        {
            commands.Add(command);
            return Result.Success;
        }

        /// <summary>Shows a failed result on the page.</summary>
        public void Report(Result result)
        {
            if (result != null && !result.IsSuccess) errors.Add(result.Description);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Response.ContentType = "text/html; charset=utf-8";
            string windowId = Request.QueryString["wid"] ?? DefaultWindowId;
            Window = Desktop.FindWindow(windowId);
            closed = windowId != null && Window == null;
            if (Window != null) Window.Replay(this);
            Recording = true;
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);
            if (closed)
            {
                errors.Add("This window has been closed.");
                return;
            }
            if (!IsPostBack)
            {
                if (Window != null && Window.Applet != null && !Window.Loaded)
                {
                    Window.Loaded = true;
                    Report(Window.Applet.RunInitialLoad());
                }
                return;
            }
            if (Window != null && Window.Applet != null) ControlValues.Bind(this, Window.Applet.CompList, true);
            string callback = Request.Form[CallbackField];
            string source = Request.Form[SourceField];
            if (!string.IsNullOrEmpty(callback))
            {
                Report(Desktop.RunCall(callback, Request.Form[ArgumentField]));
            }
            else if (!string.IsNullOrEmpty(source))
            {
                Report(RunRule(FindControl(source) ?? FindControlById(source), Request.Form[ArgumentField]));
            }
        }

        /// <summary>Runs the rule of the control that posted, on the window's applet (or on the page).</summary>
        protected virtual Result RunRule(Control control, string argument)
        {
            if (control is IPostHandler) return ((IPostHandler)control).HandlePost(argument);
            var ruled = control as IRuleControl;
            if (ruled == null || string.IsNullOrEmpty(ruled.Rule)) return Result.Success;
            object target = Window != null && Window.Applet != null ? (object)Window.Applet : this;
            if (Window != null && Window.Applet != null) Window.Applet.VContext.SourceID = control.ID;
            return Rules.Run(target, ruled.Rule, ruled.RuleParameter, null);
        }

        /// <summary>The first control with this id, client id or unique id, anywhere on the page.</summary>
        public Control FindControlById(string id)
        {
            return Search(this, c => c.ID == id) ?? Search(this, c => c.ID != null && (c.ClientID == id || c.UniqueID == id));
        }

        public Control FindControlContaining(string id)
        {
            return Search(this, c => c.ID != null && (c.ID.Contains(id) || c.ClientID.Contains(id)));
        }

        /// <summary>Every control of the type on the page.</summary>
        public List<T> FindControls<T>() where T : Control
        {
            var found = new List<T>();
            Collect(this, found);
            return found;
        }

        private static void Collect<T>(Control parent, List<T> found) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) found.Add((T)child);
                Collect(child, found);
            }
        }

        private static Control Search(Control parent, Func<Control, bool> match)
        {
            foreach (Control child in parent.Controls)
            {
                if (match(child)) return child;
                Control found = Search(child, match);
                if (found != null) return found;
            }
            return null;
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            if (Window != null && Window.Applet != null) ControlValues.Bind(this, Window.Applet.CompList, false);
            if (Form == null) return;
            ClientScript.RegisterHiddenField(SourceField, string.Empty);
            ClientScript.RegisterHiddenField(CallbackField, string.Empty);
            ClientScript.RegisterHiddenField(ArgumentField, string.Empty);
            ClientScript.RegisterClientScriptBlock(typeof(Page), "wx", ClientLibrary(), false);
            var script = new StringBuilder();
            var html = new StringBuilder();
            foreach (string error in errors)
            {
                html.Append("<div class=\"wx-error\">" + HttpUtility.HtmlEncode(error).Replace("\n", "<br>") + "</div>");
            }
            if (closed) script.AppendLine("window.close();");
            foreach (Cmd command in commands)
            {
                command.Render(this, script, html);
            }
            ClientScript.RegisterStartupScript(typeof(Page), "wxCommands", html + "<script type=\"text/javascript\">\n" + script + "</script>", false);
        }

        private string ClientLibrary()
        {
            return "<style type=\"text/css\">" +
                "fieldset.wx-group{border:1px solid #999;margin:4px 0;padding:4px 8px}" +
                "fieldset.wx-group legend{font-weight:bold}" +
                "a.wx-link{color:#0645ad;text-decoration:underline;cursor:pointer}" +
                "input[disabled],.wx-disabled{color:#999;background:#eee}" +
                ".wx-msgbox{border:2px solid #555;background:#ffd;padding:8px;margin:8px 0}" +
                ".wx-msgbox-title{font-weight:bold}.wx-error,.wx-validation{color:#b00;border:1px solid #b00;padding:4px;margin:4px 0}" +
                "</style>\n<script type=\"text/javascript\">\n" +
                "var wx = {\n" +
                " wid: " + HttpUtility.JavaScriptStringEncode(Window == null ? string.Empty : Window.Id, true) + ",\n" +
                " form: function() { return document.forms[0]; },\n" +
                " post: function(source, argument) { var f = wx.form(); f." + SourceField + ".value = source; f." + ArgumentField + ".value = argument || ''; f.submit(); },\n" +
                " callback: function(id, argument) { var f = wx.form(); f." + CallbackField + ".value = id; f." + ArgumentField + ".value = argument || ''; f.submit(); },\n" +
                " open: function(url, width, height, title) { window.open(url, 'wx' + url.replace(/.*wid=/, ''), 'width=' + width + ',height=' + height + ',resizable=yes,scrollbars=yes'); },\n" +
                " browse: function(url, width, height) { window.open(url, '_blank', 'width=' + width + ',height=' + height); },\n" +
                " close: function(ids, callId, target) {\n" +
                "  var closing = [], w = window, called = false;\n" +
                "  while (w) { var own = null; try { own = w.wx; } catch (x) {}\n" +
                "   if (own && ids.indexOf(own.wid) >= 0) closing.push(w);\n" +
                "   if (own && callId && !called && own.wid == target && ids.indexOf(own.wid) < 0) { own.callback(callId); called = true; }\n" +
                "   w = w.opener; }\n" +
                "  for (var i = closing.length - 1; i >= 0; i--) closing[i].close();\n" +
                " },\n" +
                " value: function(id, value) { var e = document.getElementById(id); if (!e) return; if (e.tagName == 'INPUT') e.value = value; else e.innerHTML = value; },\n" +
                " validation: function(id, message) { var e = document.getElementById(id); if (!e) return; e.title = message; e.style.borderColor = 'red'; if (e.focus) e.focus(); }\n" +
                "};\n</script>\n";
        }
    }
}
