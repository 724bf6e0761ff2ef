// Stand-in for the platform's to-do lists (Welririx.UI.Web): the IToDoList contract, its menu
// commands, and the host page (the class of src/ToDoList.aspx) that shows a to-do applet's grid
// with its commands, runs the chosen command's rule with the grid's id, then refreshes the grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web.Controls
{
    public class MenuCommand
    {
        public MenuCommand(string text, string ruleId)
        {
            Text = text;
            RuleId = ruleId;
        }

        public string Text { get; private set; }
        public string RuleId { get; private set; }
    }

    public class MenuCommandCollection : IEnumerable
    {
        private readonly List<MenuCommand> commands = new List<MenuCommand>();

        public void Add(MenuCommand command)
        {
            commands.Add(command);
        }

        public IEnumerator GetEnumerator()
        {
            return commands.GetEnumerator();
        }
    }
}

namespace Welririx.UI.Web
{
    public interface IToDoList
    {
        Result InitializeToDoListGrid(Grid p_grid, IAccessUser p_user, StringDictionary p_parameters);
        Result PopulateToDoListActionCommands(MenuCommandCollection p_commands);
        Result UpdateToDoListGrid(string p_gridId, GridState p_gsState, IAccessUser p_user, StringDictionary p_parameters);
    }

    public class ToDoListPage : Page
    {
        protected GroupArea gaToDoList;
        protected GroupArea gaCommands;

        private IToDoList ToDoList
        {
            get { return Window == null ? null : Window.Applet as IToDoList; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack || ToDoList == null || Window.Loaded) return;
            Report(Window.Applet.InitView());
            var grid = new Grid();
            Result result = ToDoList.InitializeToDoListGrid(grid, Window.Applet.CurrentUser, new StringDictionary());
            gaToDoList.Controls.Add(grid);
            var commands = new MenuCommandCollection();
            result += ToDoList.PopulateToDoListActionCommands(commands);
            int number = 0;
            foreach (MenuCommand command in commands)
            {
                gaCommands.Controls.Add(new Button
                {
                    ID = "btnCommand" + (++number),
                    ButtonText = command.Text,
                    ClickRuleId = command.RuleId,
                    ServerRuleParameter = grid.ID
                });
            }
            Report(result);
        }

        /// <summary>Runs the command's rule, then has the applet refresh its grid.</summary>
        protected override Result RunRule(System.Web.UI.Control control, string argument)
        {
            var button = control as Button;
            Result result = base.RunRule(control, argument);
            var grid = gaToDoList.Controls.Count > 0 ? gaToDoList.Controls[0] as Grid : null;
            if (button != null && grid != null && ToDoList != null)
            {
                result += ToDoList.UpdateToDoListGrid(grid.ID, grid.State, Window.Applet.CurrentUser, new StringDictionary());
            }
            return result;
        }
    }
}
