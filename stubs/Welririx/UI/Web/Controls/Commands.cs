// Stand-in for the platform's page commands (Welririx.UI.Web.Controls.Cmd...): what an applet
// asks the browser to do on the page's next render. Each command writes one line of script;
// the message box also writes its box.
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace Welririx.UI.Web.Controls
{
    public abstract class Cmd
    {
        protected static string Js(string text)
        {
            return HttpUtility.JavaScriptStringEncode(text ?? string.Empty, true);
        }

        public abstract void Render(Page page, StringBuilder script, StringBuilder html);
    }

    public class CmdOpenWindow : Cmd
    {
        private readonly string url;
        private readonly int width;
        private readonly int height;
        private readonly string title;

        public CmdOpenWindow(string url, int width, int height, string title)
        {
            this.url = url;
            this.width = width;
            this.height = height;
            this.title = title;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            script.AppendLine("wx.open(" + Js(url) + ", " + width + ", " + height + ", " + Js(title) + ");");
        }
    }

    /// <summary>Closes windows; the window named by target posts back the call.</summary>
    public class CmdCloseWindow : Cmd
    {
        private readonly string[] windowIds;
        private readonly string callId;
        private readonly string targetId;

        public CmdCloseWindow(string[] windowIds, string callId, string targetId)
        {
            this.windowIds = windowIds;
            this.callId = callId;
            this.targetId = targetId;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            script.AppendLine("wx.close([" + string.Join(", ", windowIds.Select(Js)) + "], " + Js(callId) + ", " + Js(targetId) + ");");
        }
    }

    public class CmdOpenChildBrowser : Cmd
    {
        private readonly string url;
        private readonly int width;
        private readonly int height;

        public CmdOpenChildBrowser(string url, int width, int height)
        {
            this.url = url;
            this.width = width;
            this.height = height;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            script.AppendLine("wx.browse(" + Js(url) + ", " + width + ", " + height + ");");
        }
    }

    public class CmdSetControlValue : Cmd
    {
        private readonly string controlId;
        private readonly string value;

        public CmdSetControlValue(string controlId, string value)
        {
            this.controlId = controlId;
            this.value = value;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            var control = page.FindControlById(controlId);
            if (control != null) ControlValues.Set(control, value);
            script.AppendLine("wx.value(" + Js(control == null ? controlId : control.ClientID) + ", " + Js(value) + ");");
        }
    }

    /// <summary>Changes an attribute of a control (enabled, its text, a label's link); the page shows it as changed.</summary>
    public class CmdSetControlAttribute : Cmd
    {
        private readonly string controlId;
        private readonly string attribute;
        private readonly object value;

        public CmdSetControlAttribute(string controlId, string attribute, object value)
        {
            this.controlId = controlId;
            this.attribute = attribute;
            this.value = value;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            var control = page.FindControlById(controlId);
            if (control != null) ControlValues.SetAttribute(control, attribute, value);
        }
    }

    public class CmdSetFocus : Cmd
    {
        private readonly string controlId;

        public CmdSetFocus(string controlId)
        {
            this.controlId = controlId;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            var control = page.FindControlById(controlId);
            script.AppendLine("var f = document.getElementById(" + Js(control == null ? controlId : control.ClientID) + "); if (f && f.focus) f.focus();");
        }
    }

    public class CmdSetValidationMsg : Cmd
    {
        private readonly string controlId;
        private readonly string message;

        public CmdSetValidationMsg(string controlId, string message)
        {
            this.controlId = controlId;
            this.message = message;
        }

        /// <summary>Marks the control and shows the message at the top of the window.</summary>
        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            var control = page.FindControlById(controlId);
            html.Append("<div class=\"wx-validation\">" + HttpUtility.HtmlEncode(message) + "</div>");
            script.AppendLine("wx.validation(" + Js(control == null ? controlId : control.ClientID) + ", " + Js(message) + ");");
        }
    }

    public class CmdShowMessageBox : Cmd
    {
        public enum MessageBoxType
        {
            OKOnly,
            Information,
            Warning,
            Alert,
            Stop,
            Error,
            ERROR,
            MsgBoxError,
            MsgBoxTextWindow,
            YesNo,
            YESNO = YesNo
        }

        [Flags]
        public enum MessageBoxButton
        {
            Ok = 1,
            Yes = 2,
            No = 4,
            Cancel = 8
        }

        private readonly string message;
        private readonly MessageBoxType type;
        private readonly string title;
        private readonly string callId;
        private readonly MessageBoxButton buttons;

        public CmdShowMessageBox(string message, MessageBoxType type, string title, string callId, MessageBoxButton[] buttons)
        {
            this.message = message;
            this.type = type;
            this.title = title;
            this.callId = callId;
            MessageBoxButton chosen = 0;
            foreach (MessageBoxButton button in buttons ?? new MessageBoxButton[0]) chosen |= button;
            if (chosen == 0) chosen = type == MessageBoxType.YesNo ? MessageBoxButton.Yes | MessageBoxButton.No : MessageBoxButton.Ok;
            this.buttons = chosen;
        }

        public override void Render(Page page, StringBuilder script, StringBuilder html)
        {
            html.Append("<div class=\"wx-msgbox wx-" + type.ToString().ToLowerInvariant() + "\">");
            html.Append("<div class=\"wx-msgbox-title\">" + HttpUtility.HtmlEncode(string.IsNullOrEmpty(title) ? type.ToString() : title) + "</div>");
            html.Append("<div class=\"wx-msgbox-text\">" + HttpUtility.HtmlEncode(message).Replace("\n", "<br>") + "</div>");
            foreach (MessageBoxButton button in Enum.GetValues(typeof(MessageBoxButton)))
            {
                if ((buttons & button) == 0) continue;
                string click = callId == null ? "this.parentNode.style.display='none';" : "wx.callback(" + Js(callId) + ", " + Js(button.ToString()) + ");";
                html.Append("<input type=\"button\" class=\"wx-msgbox-button\" value=\"" + button + "\" onclick=\"" + HttpUtility.HtmlAttributeEncode(click) + "\">");
            }
            html.Append("</div>");
        }
    }
}
