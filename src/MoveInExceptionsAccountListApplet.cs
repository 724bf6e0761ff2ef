/*
 * Lists inactive accounts whose move-in stopped on an exception and lets the user finalize the
 * selected ones from a to-do list grid. InitializeToDoListGrid builds the column layout, and
 * UpdateToDoListGrid refreshes the grid. Both attach the same free-form pager, whose AfterPage
 * handler fills each row's exception text by loading that account. The Finalize command first
 * loads the move-in setup, then the move-out setup. Only if both exist does it run a
 * finalize-move-in for each selected row, and it then requeries the grid. Each step adds its
 * outcome to one Result, which decides whether the following steps run.
 */
namespace Welririx.Billing
{
    using System;
    using System.Data;

    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data.BusinessObjectData;
    using Welririx.Core.Data.Paging;
    using Welririx.Core.Security;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    public class MoveInExceptionsAccountListApplet : VisualApplet, IToDoList
    {
        /// <summary>
        /// Codes attached to the error Results this applet raises: FAILEDLoad when a setup
        /// collection does not load, NULLGridState when no grid state is found for the given id.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const long NULLComponent = 0;
            public const long FAILEDLoad = 1;
            public static long NULLGridState = 2;
        }

        // Private constants (i.e. monikers)...
        private const string m_ACCOUNTSMoniker = "Welririx.Billing.AccountCollection";

        // Public constructor(s)...
        public MoveInExceptionsAccountListApplet()
            : base()
        {}

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result += base.SetDefaultValues();

            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

        #region IToDoList Interface
        /// <summary>
        /// Builds the column set, attaches the pager and leaves the grid multi-select and sortable,
        /// so several accounts can be finalized at once.
        /// </summary>
        public Result InitializeToDoListGrid
            (Grid p_grid,
             IAccessUser p_user,
             System.Collections.Specialized.StringDictionary p_parameters)
        {
            Result result = Result.Success;
            GridColumn column;

            p_grid.ID = "grdExceptionAccounts";
            p_grid.Columns.Clear();
            p_grid.MultiSelect = true;
            p_grid.CanSort = true;

            // The hidden key column is what OnClickFinalizeMoveInAccounts and MoveInGridDelegate
            // read to identify each account.
            column = new GridColumn("gcAccountKey", "Account Key");
            column.Format = EditBox.TextFormats.Integer;
            column.HideAlways = true;
            column.ToolTip = "Account Key";
            p_grid.Columns.Add(column);
            p_grid.KeyColumn = "gcAccountKey";

            // Zooming on the account number opens the account viewer applet, using the hidden
            // gcAccountKey value of the same row.
            column = new GridColumn("gcAccountNumber", "Account #");
            column.Format = EditBox.TextFormats.Character;
            column.Width = System.Web.UI.WebControls.Unit.Pixel(160);
            column.ToolTip = "Customer Account";
            column.ZoomAccessID = 36321;
            column.ZoomColumn = "gcAccountKey";
            column.Zoom = "Welririx.Billing.AccountInformationViewerApplet";
            p_grid.Columns.Add(column);

            column = new GridColumn("gcMoveInDate", "Move In Date");
            column.Format = EditBox.TextFormats.Date;
            column.Width = System.Web.UI.WebControls.Unit.Pixel(80);
            column.ToolTip = "Move In Date";
            p_grid.Columns.Add(column);

            column = new GridColumn("gcOccupantType", "Occupant");
            column.DataType = DataType.Text;
            column.Width = System.Web.UI.WebControls.Unit.Pixel(64);
            column.ToolTip = "Occupant Type";
            p_grid.Columns.Add(column);

            // The query returns an empty string for this column; MoveInGridDelegate fills it after
            // each page loads.
            column = new GridColumn("gcExceptionDesc", "Exception");
            column.DataType = DataType.Text;
            column.Width = System.Web.UI.WebControls.Unit.Pixel(440);
            column.ToolTip = "Exception";
            p_grid.Columns.Add(column);

            // The pager from GetFreeFormPagerForMoveInGrid supplies the rows; its column aliases
            // must match the GridColumn names above.
            result += p_grid.AddData(GetFreeFormPagerForMoveInGrid());
            return result;
        }

        private FreeFormPager GetFreeFormPagerForMoveInGrid()
        {
            Result result = Result.Success;

            // gcException has no grid column of its own; it is selected only so the AfterPage
            // handler can read the exception code.
            string sSelectStmt = "SELECT ACCOUNTKEY gcAccountKey,ACCOUNTNUMBER gcAccountNumber,MOVEINDATE gcMoveInDate,OCCUPANT gcOccupantType,MOVEINEXCEPTION gcException,'' gcExceptionDesc";
            string sFromStmt = "FROM Billing.ACCOUNT";
            // Keeps accounts with status 'I', move-in status 3 and a positive exception code, and
            // always leaves out account key 1.
            string sWhereStmt = "ACCOUNTKEY <> 1  AND  NOT(ACCOUNTKEY = 1) AND ACCOUNTSTATUS = 'I' AND MOVEINSTATUS = 3 AND MOVEINEXCEPTION IS NOT NULL AND MOVEINEXCEPTION > 0";
            string sOrderStmt = "ORDER BY MOVEINDATE asc";
            FreeFormPager grdAccountPager = new FreeFormPager(sSelectStmt, sFromStmt, sWhereStmt, sOrderStmt, this.CurrentUser.GetProvider());
            // The handler runs after each page is fetched, so only the rows on the current page
            // get their descriptions filled.
            grdAccountPager.AfterPage += new EventHandler<PagerEventArgs>(this.MoveInGridDelegate);

            return grdAccountPager;
        }

        /// <summary>
        /// For every row on the fetched page, loads the account by gcAccountKey and writes its
        /// move-in exception message into gcExceptionDesc. This costs one account load per row.
        /// </summary>
        private void MoveInGridDelegate(object sender, PagerEventArgs e)
        {
            Result result = Result.Success;
            DataTable dataTable = ((FreeFormPager)e.Pager).DataTable;
            foreach (DataRow row in dataTable.Rows)
            {
                row["gcExceptionDesc"] = this.GetExceptionText(Converter.CastToInt(row["gcAccountKey"]),
                    (MoveInExceptionType)Converter.CastToInt(row["gcException"]));
            }
            // Marks the filled descriptions as the rows' current values, so the table does not
            // hold them as pending changes.
            dataTable.AcceptChanges();
        }

        public Result OnValidate()
        {
            Result result = Result.Success;

            return result;
        }

        /// <summary>
        /// The second argument names OnClickFinalizeMoveInAccounts, so this string and the method
        /// name must change together.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection p_commands)
        {
            Result result = Result.Success;

            p_commands.Add(new MenuCommand("Finalize", "OnClickFinalizeMoveInAccounts"));

            return result;
        }

        /// <summary>
        /// Rebuilds the pager with a fresh query, so a refresh drops accounts that no longer meet
        /// the filter.
        /// </summary>
        public Result UpdateToDoListGrid
            (String p_gridId,
            GridState p_gsState,
            IAccessUser p_user,
            System.Collections.Specialized.StringDictionary p_parameters)
        {
            Result result = Result.Success;

            result += p_gsState.AddData(GetFreeFormPagerForMoveInGrid());

            return result;
        }

        /// <summary>
        /// p_Parameters[0] must hold the grid id; an empty array throws before any check runs.
        /// </summary>
        public Result OnClickFinalizeMoveInAccounts(params object[] p_Parameters)
        {
            Result result = Result.Success;

            GridState grdState = GetControlValueContaining(Converter.CastToString(p_Parameters[0])) as GridState;
            if (grdState != null)
            {
                if (grdState.SelectedRows.Count > 0)
                {
                    // Both loaders set setupsExist to false when their collection is empty; in
                    // that case they show a warning and no account is finalized.
                    bool setupsExist = true;
                    IMoveInSetup moveInSetup = null;
                    IMoveOutSetup moveOutSetup = null;

                    // Load MoveInSetup
                    result += this.LoadMoveInSetup(ref setupsExist, out moveInSetup);

                    // The move-out setup is loaded only when the move-in setup loaded without
                    // error and exists.
                    if (result.IsSuccess)
                    {
                        if (setupsExist)
                        {
                            // Load MoveOutSetup
                            result += this.LoadMoveOutSetup(ref setupsExist, out moveOutSetup);
                        }
                    }

                    if (result.IsSuccess)
                    {
                        if (setupsExist)
                        {
                            foreach (GridState.GridRow row in grdState.SelectedRows)
                            {
                                // Each selected row gets its own run and account component; the
                                // account is loaded by the key taken from the hidden column.
                                IFinalizeMoveInRun finalizeMoveInRun = (this.NewComponent("Welririx.Billing.FinalizeMoveInRun", this.CurrentUser)) as IFinalizeMoveInRun;
                                IAccount account = (this.NewComponent("Welririx.Billing.Account", this.CurrentUser)) as IAccount;
                                account.AccountKey = Converter.CastToInt(row.Cells["gcAccountKey"].Value);

                                result += account.LoadByKey();

                                if (result.IsSuccess)
                                {
                                    // The current user's employee is recorded as the one who
                                    // started the run before FinalizeMoveIn is called.
                                    finalizeMoveInRun.StartBy = this.CurrentUser.Employee;

                                    result += finalizeMoveInRun.FinalizeMoveIn(account, moveInSetup, moveOutSetup);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLGridState, ResultSeverity.Error, "Grid State is NULL in OnClickFinalizeMoveInAccounts().");
            }

            // The grid is requeried only when every step succeeded. With a null grid state the
            // error added above stops this line from running.
            if (result.IsSuccess)
            {
                result += grdState.AddData(this.GetFreeFormPagerForMoveInGrid());
            }

            return result;
        }

        /// <summary>
        /// msgDescLabel starts as the message id and is passed by ref to LoadLocalString, which may
        /// replace it with localized text. The warning box opens only when the text that results is
        /// non-empty.
        /// </summary>
        private Result DisplayMessage(String p_sMsgID)
        {
            Result result = Result.Success;
            string msgDescLabel = p_sMsgID;

            result += Strings.LoadLocalString(ref msgDescLabel, this, p_sMsgID);
            if (result.IsSuccess)
            {
                if ((msgDescLabel != null) && (msgDescLabel.Length > 0))
                {
                    result += OpenMessageBox(msgDescLabel, CmdShowMessageBox.MessageBoxType.Warning, "Move In Account",
                        NullDefault.StringDefault, null, null);
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the account by key and returns its stored move-in exception message; a load
        /// failure goes through Assert.
        /// </summary>
        private String GetExceptionText
            (Int32 accountKey,
             MoveInExceptionType moveInExceptionType)
        {
            IAccount account = this.NewComponent<IAccount>();
            account.AccountKey = accountKey;
            account.LoadByKey().Assert();

            return account.MoveInExceptionMessage;
        }

        /// <summary>
        /// Loads every move-in setup and copies the first one into a new component for the caller.
        /// An empty collection shows the MoveInSetupRequired warning and clears the exists flag. A
        /// failed load adds a FAILEDLoad error.
        /// </summary>
        private Result LoadMoveInSetup
            (ref Boolean p_bMoveInSetupExists,
             out IMoveInSetup p_objMoveInSetup)
        {
            Result result = Result.Success;

            p_objMoveInSetup = (this.NewComponent("Welririx.Billing.MoveInSetup")) as IMoveInSetup;
            IMoveInSetupCollection colMoveInSetups = this.NewComponent<IMoveInSetupCollection>();
            result += colMoveInSetups.Load();
            if (result.IsSuccess)
            {
                if (colMoveInSetups.Count > 0)
                {
                    result += p_objMoveInSetup.CopyFrom(colMoveInSetups[0]);
                }
                else
                {
                    result += this.DisplayMessage("MoveInSetupRequired");
                    p_bMoveInSetupExists = false;
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Could not load MoveInSetupCollection component in LoadMoveInSetup().");
            }

            return result;
        }

        /// <summary>
        /// Works like LoadMoveInSetup for the move-out setup, except that the collection is created
        /// for the current user. An empty collection shows the MoveOutSetupRequired warning.
        /// </summary>
        private Result LoadMoveOutSetup
            (ref Boolean p_bMoveOutSetupExists,
             out IMoveOutSetup p_objMoveOutSetup)
        {
            Result result = Result.Success;

            p_objMoveOutSetup = (this.NewComponent("Welririx.Billing.MoveOutSetup")) as IMoveOutSetup;
            IMoveOutSetupCollection colMoveOutSetups = (this.NewComponent("Welririx.Billing.MoveOutSetupCollection", this.CurrentUser)) as IMoveOutSetupCollection;
            result += colMoveOutSetups.Load();
            if (result.IsSuccess)
            {
                if (colMoveOutSetups.Count > 0)
                {
                    result += p_objMoveOutSetup.CopyFrom(colMoveOutSetups[0]);
                }
                else
                {
                    result += this.DisplayMessage("MoveOutSetupRequired");
                    p_bMoveOutSetupExists = false;
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Could not load MoveOutSetupCollection component in LoadMoveOutSetup().");
            }

            return result;
        }

        /// <summary>
        /// Has no view setup of its own and always returns success.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;

            return result;
        }

        /// <summary>
        /// Adds nothing to the base initial load; the grid is built through the IToDoList methods
        /// instead.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result += base.InitialLoad();

            return result;
        }
		#endregion IToDoList Interface
    }
}
