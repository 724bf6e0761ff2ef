// Stand-in for the platform's dynamic GUI builder (Welririx.UI.Web.Controls.DynamicGUI): adds
// text templates, labels and group areas under a root control, one parent at a time. What it
// adds is written down by the containers, so the page builds it again on the next request.
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public class DynamicGUI
    {
        public enum ControlAlignment
        {
            None,
            NoAlign,
            Left,
            LEFT,
            AlignLeft,
            Center,
            CENTER,
            Right,
            Top,
            Middle,
            AlignMiddle,
            ABSMIDDLE,
            Bottom,
            BottomCenter,
            Full,
            Horizontal,
            Vertical
        }

        private readonly Control root;
        private Control parent;

        public DynamicGUI(Control root)
        {
            this.root = root;
            parent = root;
        }

        public void SetToDefaultParent()
        {
            parent = root;
        }

        /// <summary>Makes the control with this id (the root or one under it) the parent of what is added next.</summary>
        public void SetParent(string id)
        {
            parent = Find(root, id) ?? parent;
        }

        private static Control Find(Control control, string id)
        {
            if (control.ID == id) return control;
            foreach (Control child in control.Controls)
            {
                Control found = Find(child, id);
                if (found != null) return found;
            }
            return null;
        }

        public Result AddTextTemplate(string id, string text, int width)
        {
            return AddTextTemplate(id, text, width, ControlAlignment.None, true);
        }

        public Result AddTextTemplate(string id, string text, int width, bool wrap)
        {
            return AddTextTemplate(id, text, width, ControlAlignment.None, wrap);
        }

        public Result AddTextTemplate(string id, string text, int width, bool wrap, int top, int left)
        {
            return AddTextTemplate(id, text, width, ControlAlignment.None, wrap);
        }

        /// <summary>Adds a text template; the controls added under it fill its {0}, {1}, ... places.</summary>
        public Result AddTextTemplate(string id, string text, int width, ControlAlignment alignment, bool wrap)
        {
            var template = new TextTemplate { ID = id, Text = text };
            if (width > 0) template.Width = Unit.Pixel(width);
            return Add(template);
        }

        public Result SetTextTemplateText(string id, string text)
        {
            var template = Find(root, id) as TextTemplate;
            if (template == null) return new Result(this, 1, ResultSeverity.Error, "There is no text template " + id + ".");
            template.Text = text;
            return Result.Success;
        }

        /// <summary>Adds a label; a label with a rule is a link that runs the rule.</summary>
        public Result AddLabel(string id, string text, string rule, bool bold, ControlAlignment alignment = ControlAlignment.None, bool wrap = false,
            int width = 0, string toolTip = NullDefault.StringDefault, bool visible = true)
        {
            var label = new Label { ID = id, Text = text, InfoViewer = rule ?? string.Empty, ToolTip = toolTip ?? string.Empty, Visible = visible };
            if (width > 0) label.Width = Unit.Pixel(width);
            return Add(label);
        }

        /// <summary>Adds a label of several lines (a note); with a rule it is a link.</summary>
        public Result AddLabel(string id, string text, bool wrap, string toolTip, string rule, bool bold, int width, int left, int top)
        {
            return AddLabel(id, text, rule, bold, ControlAlignment.None, wrap, width, toolTip, true);
        }

        /// <summary>Adds a radio button of the group; a click on it runs the rule.</summary>
        public Result AddRadioButton(string id, string text, int width, bool isChecked, string rule, string group,
            ControlAlignment alignment = ControlAlignment.None, bool visible = true)
        {
            var button = new RadioButton { ID = id, Text = text, Checked = isChecked, ChangeRuleId = rule ?? string.Empty, GroupName = group, Visible = visible };
            if (width > 0) button.Width = Unit.Pixel(width);
            return Add(button);
        }

        /// <summary>Adds a number box that keeps its value within the minimum and maximum; a change runs the rule.</summary>
        public Result AddEditBox(string id, int width, int maxLength, bool visible, string text, bool enabled, EditBox.TextFormats format,
            string minimum, string maximum, string rule, bool required, ControlAlignment alignment, bool wrap)
        {
            var box = new EditBox { ID = id, Text = text ?? string.Empty, MaxLength = maxLength, Visible = visible, Enabled = enabled, Format = format,
                ChangeRuleId = rule ?? string.Empty, Required = required };
            if (minimum.Length > 0) box.Attributes["min"] = minimum;
            if (maximum.Length > 0) box.Attributes["max"] = maximum;
            if (width > 0) box.Width = Unit.Pixel(width);
            return Add(box);
        }

        /// <summary>
        /// Adds an edit box with its caption in front of it; a path ("Account.MoveInDate") binds it
        /// to that property of the component that the applet keeps under the path's first name, and
        /// a popup rule gives it a button that runs the rule (a lookup), even while it is disabled.
        /// </summary>
        public Result AddEditBox(string id, string text, bool required, int maxLength, string componentMoniker, string path,
            EditBox.TextFormats format, bool hasPopup, bool enabled, int width, string mask, string minimum, string maximum, string popupRule,
            string caption, string toolTip, int captionWidth, bool wrap, int left, int top, int row)
        {
            int dot = (path ?? string.Empty).IndexOf('.');
            var box = new EditBox { ID = id, Text = text ?? string.Empty, Required = required, MaxLength = maxLength,
                ComponentId = dot > 0 ? path.Substring(0, dot) : string.Empty, Property = dot > 0 ? path.Substring(dot + 1) : string.Empty,
                Format = format, Enabled = enabled, PopupRuleId = popupRule ?? string.Empty, Caption = caption ?? string.Empty, ToolTip = toolTip ?? string.Empty };
            if (width > captionWidth) box.Width = Unit.Pixel(width - captionWidth);
            return Add(box);
        }

        public Result AddGroupArea(string id, ControlAlignment alignment, bool visible)
        {
            return Add(new GroupArea { ID = id, Visible = visible });
        }

        public Result AddUserContrlContainer(UserControlContainer container)
        {
            return Add(container);
        }

        public Result AddColorGroupArea(ColorGroupArea groupArea)
        {
            return Add(groupArea);
        }

        private Result Add(Control control)
        {
            if (Find(root, control.ID) != null)
            {
                return new Result(this, 2, ResultSeverity.Error, "A control " + control.ID + " is already there.");
            }
            parent.Controls.Add(control);
            return Result.Success;
        }
    }
}
