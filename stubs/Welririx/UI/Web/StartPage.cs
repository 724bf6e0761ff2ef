// Stand-in for the platform's desktop start page (the class of src/Default.aspx): its menus call
// the move-in applets. Each entry creates its applet by moniker, runs SetDefaultValues and the
// InitView that takes the entry's inputs; what an applet hands back when it closes is listed.
using System;
using System.Web;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public class StartPage : Page
    {
        public const string MoveInMoniker = "Welririx.Billing.ManageMoveInAccountApplet";
        public const string CancelMoniker = "Welririx.Billing.ManageCancelMoveInAccountApplet";
        public const string ModifyMoniker = "Welririx.Billing.ManageModifyMoveInAccountApplet";
        public const string ToDoListMoniker = "Welririx.Billing.MoveInExceptionsAccountListApplet";
        public const string TaskMoniker = "Welririx.Billing.FinalizeMoveInTaskManagerApplet";

        protected EditBox ebAddressKey;
        protected EditBox ebOccupantType;
        protected EditBox ebCancelAccountKey;
        protected EditBox ebModifyAccountKey;
        protected Button btnMoveIn;
        protected Button btnCancelMoveIn;
        protected Button btnModifyMoveIn;
        protected Button btnToDoList;
        protected Button btnTaskStep;
        protected Label lblReturned;

        protected override string DefaultWindowId
        {
            get { return Desktop.StartWindowId; }
        }

        public Result OnClickMoveIn()
        {
            return ebOccupantType.Text.Trim().Length > 0
                ? Start(MoveInMoniker, ebAddressKey.Text.Trim(), ebOccupantType.Text.Trim())
                : Start(MoveInMoniker, ebAddressKey.Text.Trim());
        }

        public Result OnClickCancelMoveIn()
        {
            return Start(CancelMoniker, ebCancelAccountKey.Text.Trim());
        }

        public Result OnClickModifyMoveIn()
        {
            return Start(ModifyMoniker, ebModifyAccountKey.Text.Trim());
        }

        /// <summary>Opens the to-do list host for the move-in exceptions list.</summary>
        public Result OnClickToDoList()
        {
            return OpenHost(ToDoListMoniker, "ToDoList.aspx", 900, 600, null);
        }

        /// <summary>Opens the task step host, which shows the finalize move-in task step.</summary>
        public Result OnClickTaskStep()
        {
            return OpenHost(TaskMoniker, "TaskStep.aspx", 700, 400, applet =>
                ((ITaskApplet)applet).InitViewEx(NullDefault.IntDefault, "FinalizeMoveIn", NullDefault.StringDefault));
        }

        private Result Start(string moniker, params object[] inputs)
        {
            return Desktop.StartApplet(moniker, Desktop.StartWindowId, null, inputs);
        }

        private Result OpenHost(string moniker, string hostPage, int width, int height, Func<VisualApplet, Result> init)
        {
            VisualApplet applet = Desktop.CreateApplet(moniker, Desktop.StartWindowId, null);
            if (applet == null) return new Result(this, 1, ResultSeverity.Error, "There is no applet " + moniker + " in this build.");
            Result result = applet.RunSetDefaultValues();
            if (result.IsSuccess && init != null) result += init(applet);
            if (result.IsSuccess)
            {
                Window window = Desktop.OpenWindow(applet, applet.PagePath + "/" + hostPage, Desktop.StartWindowId);
                result += AddCommand(new CmdOpenWindow(window.Url, width, height, moniker));
            }
            return result;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Offer(btnMoveIn, MoveInMoniker);
            Offer(btnCancelMoveIn, CancelMoniker);
            Offer(btnModifyMoveIn, ModifyMoniker);
            Offer(btnToDoList, ToDoListMoniker);
            Offer(btnTaskStep, TaskMoniker);
            lblReturned.Text = string.Empty;
            foreach (string returned in Desktop.Returned)
            {
                lblReturned.Text = HttpUtility.HtmlEncode(returned) + "<br>" + lblReturned.Text;
            }
        }

        /// <summary>An entry whose applet is not in this build says so and cannot be clicked.</summary>
        private static void Offer(Button button, string moniker)
        {
            const string notBuilt = " (not in this build yet)";
            bool built = ServerApplication.FindType(moniker) != null;
            button.Enabled = built;
            if (!built && !button.ButtonText.EndsWith(notBuilt, StringComparison.Ordinal)) button.ButtonText += notBuilt;
        }
    }

    /// <summary>Stand-in for the platform's task manager host (the class of src/TaskStep.aspx): shows a task applet's control and its configuration.</summary>
    public class TaskStepPage : Page
    {
        protected UserControlContainer uccTask;
        protected Label lblTaskConfigPageName;
        protected Label lblTaskConfig;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack || Window == null || Window.Loaded || Window.Applet == null) return;
            var task = Window.Applet as ITaskApplet;
            Window.SwapView(this, uccTask, Window.Applet.ViewUrl);
            lblTaskConfigPageName.Text = HttpUtility.HtmlEncode(task == null ? string.Empty : task.TaskConfigPageName);
            lblTaskConfig.Text = HttpUtility.HtmlEncode(task == null ? string.Empty : task.TaskConfig);
        }
    }
}
