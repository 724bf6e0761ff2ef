// Stand-in for the platform's applet bases (Welririx.UI.Web): VisualApplet, ChildVisualApplet
// and ContainedVisualApplet. An applet opens browser windows on its pages, keeps state values
// and components for its instance, and answers the pages' rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web
{
    /// <summary>The name by which an applet or component is created: its class's full name.</summary>
    public class Moniker
    {
        public Moniker(string name)
        {
            MonikerName = name;
        }

        public string MonikerName { get; private set; }

        public static implicit operator Moniker(string name)
        {
            return name == null ? null : new Moniker(name);
        }

        public static implicit operator string(Moniker moniker)
        {
            return moniker == null ? null : moniker.MonikerName;
        }

        public override string ToString()
        {
            return MonikerName;
        }
    }

    /// <summary>A child applet that an applet found or created, to call its methods.</summary>
    public class VisualDelegate
    {
        public VisualDelegate(VisualApplet applet)
        {
            Applet = applet;
        }

        public VisualApplet Applet { get; private set; }
    }

    /// <summary>Where a rule came from: the instance, its moniker and the control that posted.</summary>
    public class ViewContext
    {
        public string InstanceId { get; set; }
        public Moniker Moniker { get; set; }
        public string AppPath { get; set; }
        public string SourceID { get; set; }
    }

    /// <summary>The components that an applet keeps between requests, by id.</summary>
    public class ComponentList
    {
        private readonly Dictionary<string, object> components = new Dictionary<string, object>();

        public void Add(object component, string id)
        {
            components[id] = component;
        }

        public object GetByID(string id)
        {
            object component;
            return components.TryGetValue(id, out component) ? component : null;
        }

        public void Clear()
        {
            components.Clear();
        }
    }

    public abstract class VisualApplet
    {
        private readonly Dictionary<string, object> state = new Dictionary<string, object>();
        private readonly Dictionary<string, VisualApplet> children = new Dictionary<string, VisualApplet>();

        protected VisualApplet()
        {
            VContext = new ViewContext();
            CompList = new ComponentList();
        }

        public ViewContext VContext { get; private set; }
        public ComponentList CompList { get; private set; }

        internal string CallerWindowId { get; set; }
        internal EventDelegate CallerDelegate { get; set; }

        public IAccessUser CurrentUser
        {
            get { return AccessUser.Current; }
        }

        protected StringManager Strings
        {
            get { return ServerApplication.Strings; }
        }

        /// <summary>The applet's text with its {n} places filled.</summary>
        protected Result LoadLocalString(ref string value, string id, params object[] args)
        {
            return ServerApplication.Strings.LoadLocalString(ref value, this, id, args);
        }

        protected string LoadLocalString(string id, params object[] args)
        {
            return ServerApplication.Strings.LoadLocalString(id, this, args);
        }

        /// <summary>The folder of the applet's pages: the web application's root, with no slash at the end.</summary>
        public string PagePath
        {
            get { return (HttpRuntime.AppDomainAppVirtualPath ?? string.Empty).TrimEnd('/'); }
        }

        protected virtual string PageUrl
        {
            get { return PagePath + "/Default.aspx"; }
        }

        internal string ViewUrl
        {
            get { return PageUrl; }
        }

        /// <summary>Whether the applet's changes go to its window on this request; the page always shows them.</summary>
        public bool PerformToWindow { get; set; }

        /// <summary>The page of the request being answered.</summary>
        public Page Page
        {
            get { return HttpContext.Current == null ? null : HttpContext.Current.Handler as Page; }
        }

        private Window CurrentWindow
        {
            get { return Page == null ? null : Page.Window; }
        }

        private string CurrentWindowId
        {
            get { return CurrentWindow == null ? Desktop.StartWindowId : CurrentWindow.Id; }
        }

        private Desktop Desktop
        {
            get { return Desktop.Current; }
        }

        #region Lifecycle
        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        public virtual Result InitView()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        protected virtual void CleanUpStateSettings()
        {
            state.Clear();
        }

        internal Result RunSetDefaultValues()
        {
            return SetDefaultValues();
        }

        internal Result RunInitialLoad()
        {
            return InitialLoad();
        }

        internal void RunCleanUpStateSettings()
        {
            CleanUpStateSettings();
        }
        #endregion

        #region State and components
        public void SaveStateValue(string name, object value)
        {
            state[name] = value;
        }

        public object GetStateValue(string name)
        {
            object value;
            return state.TryGetValue(name, out value) ? value : null;
        }

        public void ClearStateValue(string name)
        {
            state.Remove(name);
        }

        public object NewComponent(string moniker)
        {
            return ServerApplication.NewComponent(moniker, CurrentUser);
        }

        public object NewComponent(string moniker, IAccessUser user)
        {
            return ServerApplication.NewComponent(moniker, user);
        }

        public T NewComponent<T>() where T : class
        {
            return ServerApplication.NewComponent<T>(CurrentUser);
        }
        #endregion

        #region Windows
        public Result OpenWindow(string url, int width, int height)
        {
            return OpenWindow(url, width, height, NullDefault.StringDefault);
        }

        public Result OpenWindow(string url, int width, int height, string title)
        {
            if (Page == null) return new Result(this, 1, ResultSeverity.Error, "There is no page to open a window from.");
            Window window = Desktop.OpenWindow(this, url, CurrentWindowId);
            return Page.AddCommand(new CmdOpenWindow(window.Url, width, height, title));
        }

        public Result OpenModalWindow(string url, int width, int height)
        {
            return OpenWindow(url, width, height);
        }

        public Result OpenModalWindow(string url, int width, int height, string title)
        {
            return OpenWindow(url, width, height, title);
        }

        /// <summary>Closes the current window only.</summary>
        public Result CloseModalView()
        {
            return CloseWindows(false, null);
        }

        public Result CloseWindow()
        {
            return CloseModalView();
        }

        /// <summary>Closes the current window; the window under it posts back and runs the rule with the values.</summary>
        public Result CloseModalView(string rule, params object[] args)
        {
            Window current = CurrentWindow;
            string openerId = current != null && current.Applet == this ? current.OpenerId : CurrentWindowId;
            Window opener = Desktop.FindWindow(openerId);
            object target = opener != null && opener.Applet != null ? (object)opener.Applet : this;
            EventDelegate callback = values => Rules.Run(target, rule, null, values);
            return CloseWindows(false, Desktop.AddCall(openerId, callback, args ?? new object[0]));
        }

        /// <summary>Closes the current window; the window under it runs the rule of the applet with that instance id.</summary>
        public Result CloseModalView(string instanceId, string moniker, string rule, params object[] args)
        {
            return CloseModalView(rule, args);
        }

        /// <summary>Closes the current window, and with true every window of the applet; the caller gets the values.</summary>
        public Result CloseModalView(bool closeAll, params object[] args)
        {
            return CloseView(closeAll, args);
        }

        public Result CloseView(bool closeAll, params object[] args)
        {
            return CloseWindows(closeAll, null, args ?? new object[0]);
        }

        private Result CloseWindows(bool closeAll, PendingCall call, object[] returned = null)
        {
            Page page = Page;
            Window current = CurrentWindow;
            var closing = closeAll ? Desktop.WindowsOf(this).ToList() : new List<Window>();
            if (!closeAll && current != null && current.Applet == this) closing.Add(current);
            bool appletClosed = Desktop.CloseWindows(this, closing);
            if (appletClosed && returned != null)
            {
                string targetId = CallerWindowId ?? Desktop.StartWindowId;
                if (CallerDelegate != null) call = Desktop.AddCall(targetId, CallerDelegate, returned);
                else if (targetId == Desktop.StartWindowId) 
                {
                    Desktop.ReturnToStart(this, returned);
                    call = Desktop.AddCall(targetId, null, returned);
                }
            }
            Result result = Result.Success;
            if (call != null && current != null && call.TargetWindowId == current.Id && !closing.Contains(current))
            {
                // The window that is to be called back is the one answering: run the call now.
                result += Desktop.RunCall(call.Id, null);
                call = null;
            }
            if (page != null)
            {
                result += page.AddCommand(new CmdCloseWindow(closing.Select(w => w.Id).ToArray(), call == null ? null : call.Id,
                    call == null ? null : call.TargetWindowId));
            }
            return result;
        }

        /// <summary>Creates the child applet, runs its InitView with the values, and calls onClose when it closes with a result.</summary>
        public Result CallChildApplet(string moniker, EventDelegate onClose, params object[] args)
        {
            return Desktop.StartApplet(moniker, CurrentWindowId, onClose, args);
        }

        /// <summary>The applet's child of that moniker, created (with its default values) the first time it is asked for.</summary>
        public VisualDelegate FindChild(string moniker)
        {
            VisualApplet child;
            if (!children.TryGetValue(moniker, out child))
            {
                child = Desktop.CreateApplet(moniker, CurrentWindowId, null);
                if (child == null) return null;
                child.RunSetDefaultValues();
                children[moniker] = child;
            }
            return new VisualDelegate(child);
        }

        /// <summary>Calls the child's public method of that name that takes the values.</summary>
        public Result CallChildApplet(VisualDelegate child, string method, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo target = child.Applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (target == null) return new Result(this, 6, ResultSeverity.Error, child.Applet.GetType().Name + " has no " + method + ".");
            try
            {
                return target.Invoke(child.Applet, args) as Result ?? Result.Success;
            }
            catch (TargetInvocationException ex)
            {
                return new Result(this, 7, ResultSeverity.Error, method + " failed.", ex.InnerException);
            }
        }

        /// <summary>
        /// Opens the platform's search window on the component that the posting box shows (its
        /// component and property path): the rows of that component's table; the row chosen goes
        /// back to onClose as the search grid's state.
        /// </summary>
        public Result OpenGenericSearchWindow(EventDelegate onClose, bool singleSelect, bool closeOnSelect)
        {
            var box = FindControl(VContext.SourceID) as EditBox;
            object component = box == null ? null : CompList.GetByID(box.ComponentId);
            Type searched = component == null ? null : GenericSearchApplet.SearchedType(component.GetType(), box.Property);
            if (searched == null) return new Result(this, 8, ResultSeverity.Error, "There is nothing to search for " + VContext.SourceID + ".");
            return Desktop.StartApplet(typeof(GenericSearchApplet).FullName, CurrentWindowId, onClose, new object[] { searched.FullName });
        }
        #endregion

        #region Page and controls
        public Result SwapView(string containerId, string path)
        {
            Page page = Page;
            Control container = page == null ? null : page.FindControlById(containerId);
            if (container == null || page.Window == null)
            {
                return new Result(this, 3, ResultSeverity.Error, "There is no container " + containerId + " to load " + path + " into.");
            }
            page.Window.SwapView(page, container, path);
            return Result.Success;
        }

        public Control FindControl(string id)
        {
            return Page == null ? null : Page.FindControlById(id);
        }

        /// <summary>The id under which the applet finds its control again: the control's client id.</summary>
        public string GetDecoratedName(string id)
        {
            Control control = FindControl(id);
            return control == null ? id : control.ClientID;
        }

        public string GetDecoratorID(string id)
        {
            return GetDecoratedName(id);
        }

        /// <summary>The value of the first control whose id contains the text: a grid gives its GridState.</summary>
        public object GetControlValueContaining(string id)
        {
            Control control = Page == null ? null : Page.FindControlContaining(id);
            return Controls.ControlValues.Get(control);
        }

        public object GetControlValue(string id)
        {
            return Controls.ControlValues.Get(FindControl(id));
        }

        public Result SetControlValueContaining(string id, object value)
        {
            Control control = Page == null ? null : Page.FindControlContaining(id);
            if (control == null) return new Result(this, 4, ResultSeverity.Error, "There is no control " + id + ".");
            Controls.ControlValues.Set(control, value);
            return Result.Success;
        }

        /// <summary>The title of the window.</summary>
        public Result SetViewTabTitle(string title)
        {
            if (Page != null) Page.Title = title;
            return Result.Success;
        }

        /// <summary>Checks the page's required boxes: an empty one gets a message and the check fails.</summary>
        public bool ValidatePageControls()
        {
            if (Page == null) return true;
            bool valid = true;
            foreach (EditBox box in Page.FindControls<EditBox>())
            {
                if (!box.Required || !box.Visible || box.Text.Trim().Length > 0) continue;
                Page.AddCommand(new CmdSetValidationMsg(box.ClientID, (box.Caption.Length > 0 ? box.Caption : box.ID) + " is required."));
                valid = false;
            }
            return valid;
        }

        public Result SetControlValue(string id, object value)
        {
            Control control = FindControl(id);
            if (control == null) return new Result(this, 4, ResultSeverity.Error, "There is no control " + id + ".");
            Controls.ControlValues.Set(control, value);
            return Result.Success;
        }

        /// <summary>Changes an attribute of the control; with no such control on the page there is nothing to change.</summary>
        public Result SetControlAttribute(string id, string attribute, object value)
        {
            Control control = FindControl(id);
            if (control == null) return Result.Success;
            Controls.ControlValues.SetAttribute(control, attribute, value);
            return Result.Success;
        }
        #endregion

        #region Message box
        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
        {
            return OpenMessageBox(message, type, NullDefault.StringDefault, NullDefault.StringDefault, null, null);
        }

        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, string title)
        {
            return OpenMessageBox(message, type, title, NullDefault.StringDefault, null, null);
        }

        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, int width, int height, bool resizable,
            string title, string defaultButton = NullDefault.StringDefault)
        {
            return OpenMessageBox(message, type, title, defaultButton, null, null);
        }

        /// <summary>Shows the message on the window's next render; a button runs onClose with its name.</summary>
        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, string title, string defaultButton,
            EventDelegate onClose, params CmdShowMessageBox.MessageBoxButton[] buttons)
        {
            if (Page == null) return new Result(this, 5, ResultSeverity.Error, "There is no page to show the message on.");
            string callId = onClose == null ? null : Desktop.AddCall(CurrentWindowId, onClose, null).Id;
            return Page.AddCommand(new CmdShowMessageBox(message, type, title, callId, buttons));
        }
        #endregion
    }

    public abstract class ChildVisualApplet : VisualApplet
    {
    }

    /// <summary>An applet whose view is a user control shown inside a host's page (a task step).</summary>
    public abstract class ContainedVisualApplet : VisualApplet
    {
        public object ContainerKey { get; private set; }
        public string ContainerId { get; private set; }

        public virtual Result InitViewEx(object key, string id)
        {
            ContainerKey = key;
            ContainerId = id;
            return Result.Success;
        }
    }
}
