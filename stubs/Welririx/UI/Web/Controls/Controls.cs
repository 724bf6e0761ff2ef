// Stand-in for the platform's web controls (Welririx.UI.Web.Controls): plain HTML with the ids
// that the code uses. Every property lives in ViewState, tracked from construction, so that a
// control an applet added is built again from its class and id and gets the rest back from
// ViewState; a container writes down the controls an applet adds to it after the page started.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control whose click or change runs a rule of the applet.</summary>
    public interface IRuleControl
    {
        string Rule { get; }
        string RuleParameter { get; }
    }

    /// <summary>Control collection that tells the window what an applet added or cleared.</summary>
    public class RecordingControlCollection : ControlCollection
    {
        public RecordingControlCollection(Control owner)
            : base(owner)
        {
        }

        private Window RecordingWindow
        {
            get
            {
                var page = Owner.Page as Page;
                return page != null && page.Recording ? page.Window : null;
            }
        }

        public override void Add(Control child)
        {
            base.Add(child);
            Window window = RecordingWindow;
            if (window != null) window.RecordAdd(Owner, child, -1);
        }

        public override void AddAt(int index, Control child)
        {
            base.AddAt(index, child);
            Window window = RecordingWindow;
            if (window != null) window.RecordAdd(Owner, child, index);
        }

        public override void Clear()
        {
            base.Clear();
            Window window = RecordingWindow;
            if (window != null) window.RecordClear(Owner);
        }
    }

    public abstract class WxControl : WebControl
    {
        protected WxControl(HtmlTextWriterTag tag)
            : base(tag)
        {
            TrackViewState();
        }

        /// <summary>A control on the page that an applet renames keeps the new name on the window's later requests.</summary>
        public override string ID
        {
            get { return base.ID; }
            set
            {
                var page = Page as Page;
                string old = base.ID != null && page != null && page.Recording && page.Window != null ? UniqueID : null;
                base.ID = value;
                if (old != null && old != UniqueID) page.Window.RecordRename(old, value);
            }
        }

        /// <summary>The control's own class, rendered after the class the applet gave it.</summary>
        protected virtual string OwnClass
        {
            get { return null; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string given = CssClass;
            if (OwnClass != null) CssClass = (given + " " + OwnClass).Trim();
            base.AddAttributesToRender(writer);
            CssClass = given;
        }

        protected T Get<T>(string name, T defaultValue)
        {
            object value = ViewState[name];
            return value == null ? defaultValue : (T)value;
        }

        protected void Set(string name, object value)
        {
            ViewState[name] = value;
        }

        protected override ControlCollection CreateControlCollection()
        {
            return new RecordingControlCollection(this);
        }

        protected static string PostScript(Control control, string argument)
        {
            return "wx.post('" + control.UniqueID + "'" + (argument == null ? string.Empty : ", " + HttpUtility.JavaScriptStringEncode(argument, true)) + "); return false;";
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class GroupArea : WxControl
    {
        public GroupArea()
            : base(HtmlTextWriterTag.Fieldset)
        {
        }

        public string Title
        {
            get { return Get("Title", string.Empty); }
            set { Set("Title", value); }
        }

        public bool FollowsRightEdge
        {
            get { return Get("FollowsRightEdge", false); }
            set { Set("FollowsRightEdge", value); }
        }

        public bool DebugShowTableLines
        {
            get { return Get("DebugShowTableLines", false); }
            set { Set("DebugShowTableLines", value); }
        }

        public int HeaderButtonOffset
        {
            get { return Get("HeaderButtonOffset", 0); }
            set { Set("HeaderButtonOffset", value); }
        }

        public string HeaderButtonStrings
        {
            get { return Get("HeaderButtonStrings", string.Empty); }
            set { Set("HeaderButtonStrings", value); }
        }

        /// <summary>Controls placed on the group area: its children.</summary>
        public ControlCollection PositionedControls
        {
            get { return Controls; }
        }

        /// <summary>Ids of the children shown in the title bar.</summary>
        public StringCollection HeaderButtons
        {
            get
            {
                var buttons = ViewState["HeaderButtons"] as StringCollection;
                if (buttons == null)
                {
                    buttons = new StringCollection();
                    ViewState["HeaderButtons"] = buttons;
                }
                return buttons;
            }
        }

        protected override string OwnClass
        {
            get { return "wx-group"; }
        }

        /// <summary>A group area with no title and nothing in it takes no room.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (Title.Length > 0 || Controls.Cast<Control>().Any(c => c.Visible)) base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var headers = Controls.Cast<Control>().Where(c => c.ID != null && HeaderButtons.Contains(c.ID)).ToList();
            if (Title.Length > 0 || headers.Count > 0)
            {
                writer.Write("<legend>" + Title);
                foreach (Control header in headers) header.RenderControl(writer);
                writer.Write("</legend>");
            }
            foreach (Control child in Controls)
            {
                if (!headers.Contains(child)) child.RenderControl(writer);
            }
        }
    }

    public class ColorGroupArea : GroupArea
    {
        /// <summary>The width of a group area that spans the window.</summary>
        public const int DefaultWidth = 760;

        public enum TitleBarColor
        {
            None,
            Undefined = None,
            Gray,
            Blue,
            Green,
            Red,
            Orange,
            Purple,
            Yellow
        }

        public TitleBarColor TitleColor
        {
            get { return Get("TitleColor", TitleBarColor.None); }
            set { Set("TitleColor", value); }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (TitleColor != TitleBarColor.None) writer.AddStyleAttribute("border-top", "4px solid " + TitleColor.ToString().ToLowerInvariant());
        }
    }

    /// <summary>Text with {0}, {1}, ... places, each filled by the child control of that number; an {img:name} place shows a bullet.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class TextTemplate : WxControl
    {
        public TextTemplate()
            : base(HtmlTextWriterTag.Div)
        {
        }

        public string Text
        {
            get { return Get("Text", string.Empty); }
            set { Set("Text", value); }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var children = Controls.Cast<Control>().Where(c => !(c is LiteralControl)).ToList();
            string text = Text.Length > 0 ? Text : string.Join(" ", children.Select((c, i) => "{" + i + "}"));
            int last = 0;
            foreach (Match place in Regex.Matches(text, @"\{(\d+|img:[^}]*)\}"))
            {
                writer.Write(text.Substring(last, place.Index - last));
                int number;
                if (!int.TryParse(place.Groups[1].Value, out number)) writer.Write("&bull; ");
                else if (number < children.Count) children[number].RenderControl(writer);
                last = place.Index + place.Length;
            }
            writer.Write(text.Substring(last));
        }
    }

    public class Label : WxControl, IRuleControl
    {
        public Label()
            : base(HtmlTextWriterTag.Span)
        {
        }

        /// <summary>The text, written as HTML.</summary>
        public string Text
        {
            get { return Get("Text", string.Empty); }
            set { Set("Text", value); }
        }

        /// <summary>The rule that a click on the label runs; a label with a rule is a link.</summary>
        public string InfoViewer
        {
            get { return Get("InfoViewer", string.Empty); }
            set { Set("InfoViewer", value); }
        }

        public string ServerRuleParameter
        {
            get { return Get("ServerRuleParameter", string.Empty); }
            set { Set("ServerRuleParameter", value); }
        }

        /// <summary>Whether the label's rule can be clicked; a label whose rule is off shows as plain text.</summary>
        public bool InfoViewerEnabled
        {
            get { return Get("InfoViewerEnabled", true); }
            set { Set("InfoViewerEnabled", value); }
        }

        string IRuleControl.Rule
        {
            get { return Enabled && InfoViewerEnabled ? InfoViewer : string.Empty; }
        }

        string IRuleControl.RuleParameter
        {
            get { return ServerRuleParameter; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return InfoViewer.Length > 0 && Enabled && InfoViewerEnabled ? HtmlTextWriterTag.A : HtmlTextWriterTag.Span; }
        }

        protected override string OwnClass
        {
            get { return TagKey == HtmlTextWriterTag.A ? "wx-link" : null; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (TagKey == HtmlTextWriterTag.A)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, PostScript(this, null));
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(Text);
        }
    }

    public class Button : WxControl, IRuleControl
    {
        public Button()
            : base(HtmlTextWriterTag.Input)
        {
        }

        public string ButtonText
        {
            get { return Get("ButtonText", string.Empty); }
            set { Set("ButtonText", value); }
        }

        public string ClickRuleId
        {
            get { return Get("ClickRuleId", string.Empty); }
            set { Set("ClickRuleId", value); }
        }

        public string ServerRuleParameter
        {
            get { return Get("ServerRuleParameter", string.Empty); }
            set { Set("ServerRuleParameter", value); }
        }

        public bool ValidatesPageControls
        {
            get { return Get("ValidatesPageControls", false); }
            set { Set("ValidatesPageControls", value); }
        }

        public string UpImageUrl
        {
            get { return Get("UpImageUrl", string.Empty); }
            set { Set("UpImageUrl", value); }
        }

        public string DownImageUrl
        {
            get { return Get("DownImageUrl", string.Empty); }
            set { Set("DownImageUrl", value); }
        }

        public string OverImageUrl
        {
            get { return Get("OverImageUrl", string.Empty); }
            set { Set("OverImageUrl", value); }
        }

        string IRuleControl.Rule
        {
            get { return Enabled ? ClickRuleId : string.Empty; }
        }

        string IRuleControl.RuleParameter
        {
            get { return ServerRuleParameter; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, ButtonText.Length > 0 ? ButtonText : (ToolTip.Length > 0 ? ToolTip : ID));
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, PostScript(this, null));
        }
    }

    public class EditBox : WxControl, IPostBackDataHandler, IRuleControl
    {
        public enum TextFormats
        {
            Normal,
            Character,
            Integer,
            Numeric,
            Date,
            PhoneNumber
        }

        public EditBox()
            : base(HtmlTextWriterTag.Input)
        {
        }

        public string Text
        {
            get { return Get("Text", string.Empty); }
            set { Set("Text", value); }
        }

        public TextFormats Format
        {
            get { return Get("Format", TextFormats.Normal); }
            set { Set("Format", value); }
        }

        public TextFormats FormatType
        {
            get { return Format; }
            set { Format = value; }
        }

        /// <summary>The text shown in front of the box.</summary>
        public string Caption
        {
            get { return Get("Caption", string.Empty); }
            set { Set("Caption", value); }
        }

        /// <summary>A box that must be filled before the page's controls validate.</summary>
        public bool Required
        {
            get { return Get("Required", false); }
            set { Set("Required", value); }
        }

        public bool ShowPopupWhenDisabled
        {
            get { return Get("ShowPopupWhenDisabled", false); }
            set { Set("ShowPopupWhenDisabled", value); }
        }

        /// <summary>The box's position on a positioned container, as CSS lengths.</summary>
        public string Left
        {
            get { return Get("Left", string.Empty); }
            set { Set("Left", value); }
        }

        public string Top
        {
            get { return Get("Top", string.Empty); }
            set { Set("Top", value); }
        }

        public int MaxLength
        {
            get { return Get("MaxLength", 0); }
            set { Set("MaxLength", value); }
        }

        /// <summary>The id under which the applet keeps the component whose property the box shows and edits.</summary>
        public string ComponentId
        {
            get { return Get("ComponentId", string.Empty); }
            set { Set("ComponentId", value); }
        }

        /// <summary>The property of that component.</summary>
        public string Property
        {
            get { return Get("Property", string.Empty); }
            set { Set("Property", value); }
        }

        /// <summary>The rule that a change of the text runs.</summary>
        public string ChangeRuleId
        {
            get { return Get("ChangeRuleId", string.Empty); }
            set { Set("ChangeRuleId", value); }
        }

        /// <summary>The rule of the box's popup button (a lookup).</summary>
        public string PopupRuleId
        {
            get { return Get("PopupRuleId", string.Empty); }
            set { Set("PopupRuleId", value); }
        }

        string IRuleControl.Rule
        {
            get { return Page != null && Page.Request.Form[Welririx.UI.Web.Controls.Page.ArgumentField] == "popup" ? PopupRuleId : ChangeRuleId; }
        }

        string IRuleControl.RuleParameter
        {
            get { return string.Empty; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The box stays in the flow of the page, after its caption, wherever it was placed.
            Style.Remove("position");
            if (Caption.Length > 0) writer.Write("<label for=\"" + ClientID + "\">" + Caption + "</label> ");
            base.Render(writer);
            if (PopupRuleId.Length > 0 && (Enabled || ShowPopupWhenDisabled))
            {
                writer.Write("<input type=\"button\" id=\"" + ClientID + "_popup\" value=\"...\" onclick=\"" + HttpUtility.HtmlAttributeEncode(PostScript(this, "popup")) + "\">");
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (MaxLength > 0) writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString());
            if (ChangeRuleId.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, PostScript(this, null));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text) return false;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class NavigationBar : WxControl
    {
        public NavigationBar()
            : base(HtmlTextWriterTag.Div)
        {
        }

        protected override string OwnClass
        {
            get { return "wx-nav"; }
        }
    }

    /// <summary>The place into which SwapView loads a user control.</summary>
    public class UserControlContainer : WxControl
    {
        public UserControlContainer()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>The window keeps the view swapped in, so what the container holds is not written down.</summary>
        protected override ControlCollection CreateControlCollection()
        {
            return new ControlCollection(this);
        }

        public bool ResizesToContent
        {
            get { return Get("ResizesToContent", true); }
            set { Set("ResizesToContent", value); }
        }

        /// <summary>A container that resizes to its content has no height of its own.</summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (ResizesToContent) ControlStyle.Height = Unit.Empty;
            base.AddAttributesToRender(writer);
        }

        public bool FollowsBottomEdge
        {
            get { return Get("FollowsBottomEdge", false); }
            set { Set("FollowsBottomEdge", value); }
        }

        public bool FollowsRightEdge
        {
            get { return Get("FollowsRightEdge", false); }
            set { Set("FollowsRightEdge", value); }
        }
    }

    /// <summary>A box that is ticked or not (a radio button, a tick box), with its text after it; a click runs the rule.</summary>
    public abstract class ChoiceControl : WxControl, IPostBackDataHandler, IRuleControl
    {
        protected ChoiceControl()
            : base(HtmlTextWriterTag.Input)
        {
        }

        public string Text
        {
            get { return Get("Text", string.Empty); }
            set { Set("Text", value); }
        }

        public bool Checked
        {
            get { return Get("Checked", false); }
            set { Set("Checked", value); }
        }

        public string ChangeRuleId
        {
            get { return Get("ChangeRuleId", string.Empty); }
            set { Set("ChangeRuleId", value); }
        }

        string IRuleControl.Rule
        {
            get { return Enabled ? ChangeRuleId : string.Empty; }
        }

        string IRuleControl.RuleParameter
        {
            get { return string.Empty; }
        }

        protected abstract string InputType { get; }

        /// <summary>The name the box posts under and the value it posts when ticked.</summary>
        protected abstract string PostName { get; }

        protected abstract string PostValue { get; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<label>");
            base.Render(writer);
            writer.Write(Text + "</label>");
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, InputType);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, PostName);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, PostValue);
            if (Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            if (ChangeRuleId.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClickScript);
        }

        /// <summary>A click posts the form, the box's new state with it.</summary>
        protected virtual string ClickScript
        {
            get { return PostScript(this, null).Replace(" return false;", string.Empty); }
        }

        /// <summary>A box that posted nothing is not ticked.</summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool posted = postCollection.GetValues(PostName) != null && postCollection.GetValues(PostName).Contains(PostValue);
            if (posted == Checked) return false;
            Checked = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }

    /// <summary>A radio button; the buttons of one group post which of them is on.</summary>
    public class RadioButton : ChoiceControl
    {
        public string GroupName
        {
            get { return Get("GroupName", string.Empty); }
            set { Set("GroupName", value); }
        }

        protected override string InputType
        {
            get { return "radio"; }
        }

        protected override string PostName
        {
            get { return GroupName.Length > 0 ? "rb$" + GroupName : UniqueID; }
        }

        protected override string PostValue
        {
            get { return UniqueID; }
        }

        protected override string ClickScript
        {
            get { return "this.checked = true; " + base.ClickScript; }
        }
    }

    /// <summary>A tick box.</summary>
    public class CheckBox : ChoiceControl
    {
        public bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        protected override string InputType
        {
            get { return "checkbox"; }
        }

        protected override string PostName
        {
            get { return UniqueID; }
        }

        protected override string PostValue
        {
            get { return "on"; }
        }
    }

    public class DropDownItem
    {
        public DropDownItem(string text, string value, string toolTip)
        {
            Text = text;
            Value = value;
            ToolTip = toolTip;
        }

        public string Text { get; set; }
        public string Value { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>A drop-down list; the items live in ViewState as text and value pairs.</summary>
    public class DropDownBox : WxControl, IPostBackDataHandler, IRuleControl
    {
        private DropDownItemCollection items;

        public DropDownBox()
            : base(HtmlTextWriterTag.Select)
        {
        }

        public DropDownItemCollection Items
        {
            get { return items ?? (items = new DropDownItemCollection(ViewState)); }
        }

        public string SelectedValue
        {
            get { return Get("SelectedValue", Items.Count > 0 ? Items[0].Value : string.Empty); }
            set { Set("SelectedValue", value); }
        }

        /// <summary>The id under which the applet keeps the component whose property the list shows and sets.</summary>
        public string ComponentId
        {
            get { return Get("ComponentId", string.Empty); }
            set { Set("ComponentId", value); }
        }

        public string Property
        {
            get { return Get("Property", string.Empty); }
            set { Set("Property", value); }
        }

        public string ChangeRuleId
        {
            get { return Get("ChangeRuleId", string.Empty); }
            set { Set("ChangeRuleId", value); }
        }

        string IRuleControl.Rule
        {
            get { return Enabled ? ChangeRuleId : string.Empty; }
        }

        string IRuleControl.RuleParameter
        {
            get { return string.Empty; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (ChangeRuleId.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Onchange, PostScript(this, null));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (DropDownItem item in Items)
            {
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(item.Value) + "\"" + (item.Value == SelectedValue ? " selected" : string.Empty) + ">" +
                    HttpUtility.HtmlEncode(item.Text) + "</option>");
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == SelectedValue) return false;
            SelectedValue = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }

    /// <summary>The items of a drop-down box, kept in its ViewState.</summary>
    public class DropDownItemCollection : System.Collections.IEnumerable
    {
        private readonly StateBag state;

        internal DropDownItemCollection(StateBag state)
        {
            this.state = state;
        }

        private System.Collections.ArrayList Pairs
        {
            get
            {
                var pairs = state["Items"] as System.Collections.ArrayList;
                if (pairs == null)
                {
                    pairs = new System.Collections.ArrayList();
                    state["Items"] = pairs;
                }
                return pairs;
            }
        }

        public int Count
        {
            get { return Pairs.Count; }
        }

        public DropDownItem this[int index]
        {
            get
            {
                var pair = (Pair)Pairs[index];
                return new DropDownItem((string)pair.First, (string)pair.Second, string.Empty);
            }
        }

        public void Add(DropDownItem item)
        {
            Pairs.Add(new Pair(item.Text, item.Value));
            state.SetDirty(true);
        }

        public void Clear()
        {
            Pairs.Clear();
            state.SetDirty(true);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }
    }

    /// <summary>Reads and sets the value and attributes of a control for the applet.</summary>
    public static class ControlValues
    {
        public static object Get(Control control)
        {
            if (control is IValueControl) return ((IValueControl)control).Value;
            if (control is ChoiceControl) return ((ChoiceControl)control).Checked;
            if (control is DropDownBox) return ((DropDownBox)control).SelectedValue;
            var box = control as EditBox;
            if (box != null && box.Format == EditBox.TextFormats.Date) return ToDate(box.Text);
            if (box != null) return box.Text;
            if (control is Label) return ((Label)control).Text;
            if (control is TextTemplate) return ((TextTemplate)control).Text;
            return null;
        }

        public static void Set(Control control, object value)
        {
            string text = value == null ? string.Empty : Convert.ToString(value);
            if (control is IValueControl) ((IValueControl)control).Value = value;
            else if (control is ChoiceControl) ((ChoiceControl)control).Checked = Convert.ToBoolean(value);
            else if (control is DropDownBox) ((DropDownBox)control).SelectedValue = text;
            else if (control is EditBox) ((EditBox)control).Text = text;
            else if (control is Label) ((Label)control).Text = text;
            else if (control is TextTemplate) ((TextTemplate)control).Text = text;
        }

        /// <summary>A date box's text as a date; empty or unreadable text gives the null date.</summary>
        public static DateTime ToDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, out date) ? date : Welririx.Core.NullDefault.DateTimeDefault;
        }

        /// <summary>The property at the end of a path ("Contact.DayPhone") and the component that holds it.</summary>
        private static System.Reflection.PropertyInfo Resolve(ref object component, string path)
        {
            string[] parts = path.Split('.');
            for (int i = 0; component != null && i < parts.Length - 1; i++)
            {
                var step = component.GetType().GetProperty(parts[i]);
                component = step == null ? null : step.GetValue(component, null);
            }
            return component == null ? null : component.GetType().GetProperty(parts[parts.Length - 1]);
        }

        /// <summary>Shows bound components in their edit boxes, or (after a post) takes the edits into the components.</summary>
        public static void Bind(Control parent, Welririx.UI.Web.ComponentList components, bool intoComponents)
        {
            foreach (Control child in parent.Controls)
            {
                var box = child as EditBox;
                var list = child as DropDownBox;
                string componentId = box != null ? box.ComponentId : (list != null ? list.ComponentId : string.Empty);
                object component = componentId.Length == 0 ? null : components.GetByID(componentId);
                var property = component == null ? null : Resolve(ref component, box != null ? box.Property : list.Property);
                if (property != null && intoComponents && property.CanWrite && ((WebControl)child).Enabled)
                {
                    // What was posted into the component; a box left empty gives the property's empty value.
                    string text = box != null ? box.Text : list.SelectedValue;
                    Type type = property.PropertyType;
                    object value = type == typeof(DateTime) ? (object)ToDate(text) : text;
                    try
                    {
                        if (text.Trim().Length == 0 && type != typeof(string)) value = type.IsValueType ? Activator.CreateInstance(type) : null;
                        property.SetValue(component, Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture), null);
                    }
                    catch (FormatException)
                    {
                    }
                }
                else if (property != null && !intoComponents)
                {
                    object value = property.GetValue(component, null);
                    string text = value is DateTime
                        ? ((DateTime)value == Welririx.Core.NullDefault.DateTimeDefault ? string.Empty : ((DateTime)value).ToShortDateString())
                        : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    if (box != null) box.Text = text;
                    // A list keeps its own choice while the component has no value yet.
                    else if (value != null && !value.Equals(property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : string.Empty)) list.SelectedValue = text;
                }
                Bind(child, components, intoComponents);
            }
        }

        public static void SetAttribute(Control control, string attribute, object value)
        {
            var web = control as WebControl;
            if (web == null) return;
            switch (attribute.ToLowerInvariant())
            {
                case "enabled":
                    web.Enabled = Convert.ToBoolean(value);
                    break;
                case "visible":
                    web.Visible = Convert.ToBoolean(value);
                    break;
                case "infoviewer":
                    if (web is Label) ((Label)web).InfoViewer = Convert.ToString(value);
                    else web.Attributes[attribute] = Convert.ToString(value);
                    break;
                case "clickruleid":
                    if (web is Button) ((Button)web).ClickRuleId = Convert.ToString(value);
                    break;
                case "infoviewerenable":
                    if (web is Label) ((Label)web).InfoViewerEnabled = Convert.ToBoolean(value);
                    break;
                case "labelclass":
                    web.CssClass = Convert.ToString(value);
                    break;
                case "textvalue":
                    Set(web, value);
                    break;
                default:
                    web.Attributes[attribute] = Convert.ToString(value);
                    break;
            }
        }
    }

    /// <summary>A control with a value of its own (a grid gives its GridState).</summary>
    public interface IValueControl
    {
        object Value { get; set; }
    }
}
