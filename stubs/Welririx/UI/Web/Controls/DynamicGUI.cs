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

        public Result AddTextTemplate(string id, string text, int width, ControlAlignment alignment, bool visible)
        {
            var template = new TextTemplate { ID = id, Text = text, Visible = visible };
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
        public Result AddLabel(string id, string text, string rule, bool bold, ControlAlignment alignment, bool wrap, int width,
            string toolTip, bool visible)
        {
            var label = new Label { ID = id, Text = text, InfoViewer = rule ?? string.Empty, ToolTip = toolTip ?? string.Empty, Visible = visible };
            if (width > 0) label.Width = Unit.Pixel(width);
            return Add(label);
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
