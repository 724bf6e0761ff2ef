// Stand-in for the platform's desktop (Welririx.UI.Web): what one browser session holds. The
// applets live in the ASP.NET session under their instance id; each browser window that an
// applet opened is a Window here, with the views it swapped in and the controls it added, so
// that the page can be built again on the window's next request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
    public class Desktop
    {
        public const string StartWindowId = "start";
        private const string SessionKey = "Welririx.Desktop";
        private int lastId;

        public Desktop()
        {
            Applets = new Dictionary<string, VisualApplet>();
            Windows = new Dictionary<string, Window>();
            Calls = new Dictionary<string, PendingCall>();
            Returned = new List<string>();
            Windows[StartWindowId] = new Window { Id = StartWindowId };
        }

        public static Desktop Current
        {
            get
            {
                HttpSessionStateBase session = new HttpSessionStateWrapper(HttpContext.Current.Session);
                var desktop = session[SessionKey] as Desktop;
                if (desktop == null)
                {
                    desktop = new Desktop();
                    session[SessionKey] = desktop;
                }
                return desktop;
            }
        }

        public Dictionary<string, VisualApplet> Applets { get; private set; }
        public Dictionary<string, Window> Windows { get; private set; }
        public Dictionary<string, PendingCall> Calls { get; private set; }

        /// <summary>What applets handed back to the start page, newest last.</summary>
        public List<string> Returned { get; private set; }

        public string NextId()
        {
            return (++lastId).ToString();
        }

        public Window FindWindow(string id)
        {
            Window window;
            return id != null && Windows.TryGetValue(id, out window) ? window : null;
        }

        public IEnumerable<Window> WindowsOf(VisualApplet applet)
        {
            return Windows.Values.Where(w => w.Applet == applet).ToList();
        }

        /// <summary>Creates an applet by moniker and registers it; null when the build has no such class.</summary>
        public VisualApplet CreateApplet(string moniker, string callerWindowId, EventDelegate onClose)
        {
            var applet = ServerApplication.NewComponent(moniker) as VisualApplet;
            if (applet == null) return null;
            applet.VContext.InstanceId = NextId();
            applet.VContext.Moniker = moniker;
            applet.VContext.AppPath = applet.PagePath;
            applet.CallerWindowId = callerWindowId;
            applet.CallerDelegate = onClose;
            Applets[applet.VContext.InstanceId] = applet;
            return applet;
        }

        /// <summary>Creates the applet, runs SetDefaultValues and the InitView that takes the values.</summary>
        public Result StartApplet(string moniker, string callerWindowId, EventDelegate onClose, object[] args)
        {
            VisualApplet applet = CreateApplet(moniker, callerWindowId, onClose);
            if (applet == null) return new Result(this, 1, ResultSeverity.Error, "There is no applet " + moniker + " in this build.");
            Result result = applet.RunSetDefaultValues();
            if (result.IsSuccess) result += Rules.InitView(applet, args);
            return result;
        }

        public Window OpenWindow(VisualApplet applet, string url, string openerId)
        {
            var window = new Window { Id = NextId(), Applet = applet, OpenerId = openerId };
            window.Url = url + (url.Contains("?") ? "&" : "?") + "iid=" + applet.VContext.InstanceId + "&wid=" + window.Id;
            Windows[window.Id] = window;
            return window;
        }

        /// <summary>Forgets the windows; an applet left with none closes.</summary>
        public bool CloseWindows(VisualApplet applet, IEnumerable<Window> windows)
        {
            foreach (Window window in windows.ToList())
            {
                Windows.Remove(window.Id);
            }
            if (applet != null && !Windows.Values.Any(w => w.Applet == applet))
            {
                CloseApplet(applet);
                return true;
            }
            return false;
        }

        public void CloseApplet(VisualApplet applet)
        {
            if (!Applets.ContainsKey(applet.VContext.InstanceId)) return;
            Applets.Remove(applet.VContext.InstanceId);
            applet.RunCleanUpStateSettings();
        }

        public PendingCall AddCall(string targetWindowId, EventDelegate target, object[] args)
        {
            var call = new PendingCall { Id = NextId(), TargetWindowId = targetWindowId, Target = target, Args = args };
            Calls[call.Id] = call;
            return call;
        }

        /// <summary>Runs a call back that a window posted; the argument (a button) stands in when the call has none.</summary>
        public Result RunCall(string id, string argument)
        {
            PendingCall call;
            if (!Calls.TryGetValue(id, out call)) return Result.Success;
            Calls.Remove(id);
            if (call.Target == null) return Result.Success;
            object[] args = call.Args ?? (string.IsNullOrEmpty(argument) ? new object[0] : new object[] { argument });
            return call.Target(args) ?? Result.Success;
        }

        /// <summary>Writes down what an applet handed back to the start page.</summary>
        public void ReturnToStart(VisualApplet applet, object[] args)
        {
            string name = applet == null ? "Applet" : applet.GetType().Name;
            string what = args == null || args.Length == 0 ? "nothing" :
                string.Join(", ", args.Select(a => a == null ? "nothing" : Convert.ToString(a)));
            Returned.Add(name + " closed and handed back: " + what);
        }
    }

    public class PendingCall
    {
        public string Id { get; set; }
        public string TargetWindowId { get; set; }
        public EventDelegate Target { get; set; }
        public object[] Args { get; set; }
    }

    /// <summary>One browser window: its applet, its opener, and what the applet did to its page.</summary>
    public class Window
    {
        private readonly List<KeyValuePair<string, string>> views = new List<KeyValuePair<string, string>>();
        private readonly List<ControlRecord> records = new List<ControlRecord>();

        public string Id { get; set; }
        public VisualApplet Applet { get; set; }
        public string OpenerId { get; set; }
        public string Url { get; set; }
        public bool Loaded { get; set; }

        /// <summary>What the window's controls keep between requests (a grid's rows).</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>Loads the user control into the container, now and on every later request.</summary>
        public Control SwapView(Page page, Control container, string path)
        {
            string prefix = container.UniqueID + "_view" + page.IdSeparator;
            views.RemoveAll(v => v.Key == container.UniqueID || v.Key.StartsWith(prefix, StringComparison.Ordinal));
            records.RemoveAll(r => r.ParentId.StartsWith(prefix, StringComparison.Ordinal) || r.ParentId == container.UniqueID + "_view");
            views.Add(new KeyValuePair<string, string>(container.UniqueID, path));
            return LoadView(page, container, path);
        }

        private static Control LoadView(Page page, Control container, string path)
        {
            container.Controls.Clear();
            Control view = page.LoadControl(VirtualPathUtility.ToAppRelative(path));
            view.ID = container.ID + "_view";
            container.Controls.Add(view);
            return view;
        }

        public void RecordAdd(Control parent, Control child, int index)
        {
            records.Add(ControlRecord.Of(parent.UniqueID, child, index));
        }

        /// <summary>The control with the unique id, found by walking the page (a renamed control is found by its new name).</summary>
        private static Control Find(Control parent, string uniqueId)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.ID != null && child.UniqueID == uniqueId) return child;
                if (child.ID == null || uniqueId.StartsWith(child.UniqueID, StringComparison.Ordinal) || !(child is INamingContainer))
                {
                    Control found = Find(child, uniqueId);
                    if (found != null) return found;
                }
            }
            return null;
        }

        /// <summary>A control of the page that was renamed is renamed again on replay.</summary>
        public void RecordRename(string uniqueId, string newId)
        {
            records.Add(new ControlRecord { ParentId = uniqueId, Rename = newId });
        }

        /// <summary>Drops what was added under the container, and clears it again on replay.</summary>
        public void RecordClear(Control parent)
        {
            var removed = new HashSet<string> { parent.UniqueID };
            records.RemoveAll(r =>
            {
                if (!removed.Contains(r.ParentId)) return false;
                r.CollectIds(removed);
                return true;
            });
            records.Add(new ControlRecord { ParentId = parent.UniqueID, IsClear = true });
        }

        /// <summary>
        /// Builds the page again as the applet left it; runs before ViewState and posted data load.
        /// A view or an added control waits until its container is there (a view swapped into a
        /// container that was itself added, a control added into a view), each parent's records in
        /// their order.
        /// </summary>
        public void Replay(Page page)
        {
            var pendingViews = views.ToList();
            var pendingRecords = records.ToList();
            bool progress = true;
            while (progress && (pendingViews.Count > 0 || pendingRecords.Count > 0))
            {
                progress = false;
                foreach (var view in pendingViews.ToList())
                {
                    Control container = Find(page, view.Key);
                    if (container == null) continue;
                    LoadView(page, container, view.Value);
                    pendingViews.Remove(view);
                    progress = true;
                }
                var waiting = new HashSet<string>();
                foreach (ControlRecord record in pendingRecords.ToList())
                {
                    Control parent = waiting.Contains(record.ParentId) ? null : Find(page, record.ParentId);
                    if (parent == null)
                    {
                        waiting.Add(record.ParentId);
                        continue;
                    }
                    if (record.Rename != null) parent.ID = record.Rename;
                    else if (record.IsClear) parent.Controls.Clear();
                    else if (record.Index >= 0 && record.Index <= parent.Controls.Count) parent.Controls.AddAt(record.Index, record.Create());
                    else parent.Controls.Add(record.Create());
                    pendingRecords.Remove(record);
                    progress = true;
                }
            }
        }
    }

    /// <summary>A control that an applet added: its class, id and children; ViewState keeps the rest.</summary>
    public class ControlRecord
    {
        public string ParentId { get; set; }
        public string UniqueId { get; set; }
        public bool IsClear { get; set; }
        public string Rename { get; set; }
        public int Index { get; set; }
        public Type Type { get; set; }
        public string Id { get; set; }
        public string Text { get; set; }
        public List<ControlRecord> Children { get; set; }

        public static ControlRecord Of(string parentId, Control control, int index)
        {
            var record = new ControlRecord
            {
                ParentId = parentId,
                UniqueId = control.UniqueID,
                Index = index,
                Type = control.GetType(),
                Id = control.ID,
                Text = control is LiteralControl ? ((LiteralControl)control).Text : null,
                Children = new List<ControlRecord>()
            };
            foreach (Control child in control.Controls)
            {
                record.Children.Add(Of(control.UniqueID, child, -1));
            }
            return record;
        }

        public void CollectIds(HashSet<string> ids)
        {
            if (UniqueId != null) ids.Add(UniqueId);
            if (Children == null) return;
            foreach (ControlRecord child in Children) child.CollectIds(ids);
        }

        public Control Create()
        {
            Control control = Text != null ? new LiteralControl(Text) : (Control)Activator.CreateInstance(Type);
            if (Id != null) control.ID = Id;
            foreach (ControlRecord child in Children)
            {
                control.Controls.Add(child.Create());
            }
            return control;
        }
    }

    /// <summary>Finds and runs a rule (a public method) of an applet or page by name.</summary>
    public static class Rules
    {
        public static Result Run(object target, string rule, string parameter, object[] args)
        {
            if (target == null || string.IsNullOrEmpty(rule)) return Result.Success;
            MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == rule).ToArray();
            MethodInfo byString = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
            MethodInfo byArray = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[]));
            MethodInfo byNothing = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            object answer;
            try
            {
                if (!string.IsNullOrEmpty(parameter) && byString != null) answer = byString.Invoke(target, new object[] { parameter });
                else if (!string.IsNullOrEmpty(parameter) && byArray != null) answer = byArray.Invoke(target, new object[] { new object[] { parameter } });
                else if (args != null && args.Length > 0 && byArray != null) answer = byArray.Invoke(target, new object[] { args });
                else if (byNothing != null) answer = byNothing.Invoke(target, null);
                else if (byArray != null) answer = byArray.Invoke(target, new object[] { args ?? new object[0] });
                else return new Result(target, 1, ResultSeverity.Error, "There is no rule " + rule + " on " + target.GetType().Name + ".");
            }
            catch (TargetInvocationException ex)
            {
                return new Result(target, 2, ResultSeverity.Error, "Rule " + rule + " failed.", ex.InnerException);
            }
            return answer as Result ?? Result.Success;
        }

        /// <summary>Calls the public InitView overload that takes as many values as are given.</summary>
        public static Result InitView(VisualApplet applet, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo method = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == "InitView" && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                return new Result(applet, 3, ResultSeverity.Error, applet.GetType().Name + " has no InitView with " + args.Length + " values.");
            }
            ParameterInfo[] parameters = method.GetParameters();
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null || type.IsInstanceOfType(args[i])) values[i] = args[i];
                else if (type == typeof(int)) values[i] = Converter.CastToInt(args[i]);
                else if (type.IsEnum) values[i] = Enum.Parse(type, Converter.CastToString(args[i]), true);
                else values[i] = Convert.ChangeType(args[i], type);
            }
            try
            {
                return method.Invoke(applet, values) as Result ?? Result.Success;
            }
            catch (TargetInvocationException ex)
            {
                return new Result(applet, 2, ResultSeverity.Error, "InitView failed.", ex.InnerException);
            }
        }
    }
}
