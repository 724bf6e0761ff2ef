/*
 * Lets a user change the move-in date of one account, and decide for each service what happens to
 * its existing move-in service request or work order before the change is processed. InitView
 * loads the account and opens the page. InitialLoad then renders the modify page or the
 * confirmation page, according to the page name saved in applet state, and the click handlers move
 * the user between the two. Components are created once in SetDefaultValues and fetched by ID from
 * the component list, so the methods share one loaded account, a second account that carries the
 * new date, the contact, the setup and the request collections. The per-service move-in requests
 * are gathered into a DataTable cached in state, and each render puts every service into one of
 * five scenarios, which sets its PerformAction. The confirmation page sums up those actions, and
 * continuing passes the services, the new date and the contact to the account's
 * ProcessModifyMoveIn.
 */
using System;
using System.Data;
using System.Resources;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.Core;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Billing;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.CRM;
using Welririx.WorkManagement;
using Welririx.AssetManagement;

namespace Welririx.Billing
{
    /// <summary>
    /// Manage Modify MoveIn Account applet user interface component.
    /// </summary>
    public class ManageModifyMoveInAccountApplet : ChildVisualApplet
    {
        #region Private Enums

        /// <summary>
        /// Specifies the move-in request type.
        /// </summary>
        private enum RequestType
        {
            /// <summary>
            /// Members are written to the MoveInRequestType column as their names and read back
            /// with Enum.Parse, so renaming a member breaks any table already cached in state. None
            /// is what OnClickMoveInRequestDetails keeps when a service has neither request kind
            /// configured.
            /// </summary>
            None, ServiceRequest, WorkOrder
        }

        /// <summary>
        /// Specifies the move-in day.
        /// </summary>
        private enum MoveInDay
        {
            /// <summary>
            /// The member names double as resource string keys, because callers pass
            /// moveInDay.ToString() to LoadLocalString. Yesterday, Today and Tomorrow must each
            /// have a matching localized entry. None means the full date is shown instead of a
            /// relative word.
            /// </summary>
            None, Yesterday, Today, Tomorrow
        }

        /// <summary>
        /// Specifies the modify move-in exception.
        /// </summary>
        private enum ModifyMoveInExceptionType
        {
            /// <summary>
            /// Chooses the text that RenderModifyMoveInException puts in the exception area. None
            /// instead swaps the blank control into that area and leaves the date entry available.
            /// </summary>
            None, AdministrativeHold, BillsAlreadyCreated
        }

        #endregion Private Enums
        #region Private Constants

        // Component IDs
        private const string ACCOUNT = "Account";
        /// <summary>
        /// Each ID is the key under which SetDefaultValues registers a component and under which
        /// later methods fetch it with CompList.GetByID. A mismatched ID makes the lookup return
        /// null, and the method then reports NULLComponent.
        /// </summary>
        private const string CONTACT = "Contact";
        /// <summary>
        /// A second account instance that carries only the newly chosen move-in date. The loaded
        /// account under ACCOUNT keeps the current date, so the two can be compared and both shown
        /// on the confirmation page.
        /// </summary>
        private const string MODIFYACCOUNT = "ModifyAccount";
        private const string MOVEINSETUP = "MoveInSetup";
        /// <summary>
        /// These two collections are filled when a service has several move-in requests and a list
        /// window is opened. The build methods create their own collections, so building the
        /// request table does not disturb these.
        /// </summary>
        private const string SERVICEREQUESTS = "ServiceRequests";
        private const string WORKORDERS = "WorkOrders";


        // Component Class Names
        private const string ACCOUNT_MONIKER = "Welririx.Billing.Account";
        /// <summary>
        /// Class names handed to NewComponent, which creates the business component for the current
        /// user.
        /// </summary>
        private const string CONTACT_MONIKER = "Welririx.Resources.Contact";
        private const string MOVEINHELPS_MONIKER = "Welririx.Billing.MoveInHelpCollection";
        private const string MOVEINSETUP_MONIKER = "Welririx.Billing.MoveInSetup";
        private const string MOVEINSETUPS_MONIKER = "Welririx.Billing.MoveInSetupCollection";

        private const string KNOWLEDGEBASE_MONIKER = "Welririx.CRM.KnowledgeBase";
        private const string SERVICEREQUEST_MONIKER = "Welririx.CRM.ServiceRequest";
        private const string SERVICEREQUESTS_MONIKER = "Welririx.CRM.ServiceRequestCollection";
        private const string WORKORDER_MONIKER = "Welririx.WorkManagement.WorkOrder";
        private const string WORKORDERS_MONIKER = "Welririx.WorkManagement.WorkOrderCollection";
        
        // Web Page Names
        private const string PAGE = "ManageModifyMoveInAccount.aspx";
        /// <summary>
        /// Swapped into a container to empty a section, for example when the contact section is
        /// switched off or no service has a move-in request.
        /// </summary>
        private const string BLANK_PAGE = "MoveInAccountBlank.ascx";
        /// <summary>
        /// Also stored as the page name in state, which is how InitialLoad knows to render the
        /// confirmation content instead of the modify page.
        /// </summary>
        private const string CONFIRMATION_PAGE = "MoveInAccountModifyConfirmation.aspx";
        private const string MOVEINEXCEPTION_PAGE = "MoveInAccountModifyException.ascx";
        private const string SERVICEREQUESTS_PAGE = "MoveInAccountModifyServiceRequests.aspx";
        private const string WORKORDERS_PAGE = "MoveInAccountModifyWorkOrders.aspx";

        // State/Cache Variables
        private const string MOVEINREQUEST_STATEVALUE = "MoveInRequests";
        /// <summary>
        /// Key of the saved page name; InitialLoad compares it against PAGE and CONFIRMATION_PAGE.
        /// The other key holds the cached move-in request DataTable, which is rebuilt only while
        /// that state value is empty.
        /// </summary>
        private const string PAGE_STATEVALUE = "PageName";

        // Page Sizes
        private const int MOVEINACCOUNT_WIDTH       = 870;
        private const int MOVEINACCOUNT_HEIGHT      = 750;
        private const int CONFIRMATION_WIDTH        = 765;
        private const int CONFIRMATION_HEIGHT       = 440;
        /// <summary>
        /// Width given to every text template inside a service's colour group area, so the scenario
        /// texts and option labels of all services wrap at the same width.
        /// </summary>
        private const int SERVICESTEXT_WIDTH        = 739;

        #endregion Private Constants
        #region Result Codes

        /// <summary>
        /// Codes attached to the error Results this applet creates, one per kind of failure. They
        /// let a caller tell a missing component from a failed load, missing data, a missing
        /// control or an unreadable resource string.
        /// </summary>
        public struct ResultCodesApplet
        {
            public static long NULLComponent               = 0;
            public static long FAILEDOperation             = 1;
            public static long FAILEDLoad                  = 2;
            public static long NODATAFound                 = 3;
            public static long NOTFOUNDControl             = 4;
            public static long UNABLEToReadResourceFile    = 5;
        }

        #endregion Result Codes
        #region Page

        /// <summary>
        /// Gets the URL of the aspx page that is served up by the applet
        /// </summary>
        protected override string PageUrl
        {
            // PagePath is the folder of the applet's pages. The same prefix is used for the
            // confirmation page, the list pages and the user-control paths elsewhere.
            get { return PagePath + "/" + PAGE; }
        }

        #endregion

        #region Set Default Values
        /// <summary>
        /// Called by the framework when creating a new applet.
        /// Any component initialization should be done here.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            // Components are created only when the base defaults succeed. A component whose
            // creation returns null is not added, so every later GetByID for it yields null, and
            // the callers report NULLComponent instead of throwing.
            Result result = Result.Success;
            result += base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // The account that InitView loads by key. Its services, bills and contacts are
                // what the page works with.
                IAccount account = ServerApplication.NewComponent(ACCOUNT_MONIKER, base.CurrentUser) as IAccount;
                if (account != null)
                {
                    base.CompList.Add(account, ACCOUNT);
                }

                // A separate instance, not a reference to the first account. Setting its
                // MoveInDate leaves the loaded account's date untouched, which the unchanged-date
                // check and the old-to-new wording on the confirmation page need.
                IAccount modifyAccount = ServerApplication.NewComponent(ACCOUNT_MONIKER, base.CurrentUser) as IAccount;
                if (modifyAccount != null)
                {
                    base.CompList.Add(modifyAccount, MODIFYACCOUNT);
                }

                // The contact that the confirm-contact section edits. RenderModifyContact treats a
                // ContactKey of 1 or less as not yet loaded and loads it then.
                IContact contact = ServerApplication.NewComponent(CONTACT_MONIKER, base.CurrentUser) as IContact;
                if (contact != null)
                {
                    base.CompList.Add(contact, CONTACT);
                }

                // LoadMoveInSetup fills this from the setup collection. Its section orders,
                // interval, help settings and confirmation message drive much of the rendering.
                IMoveInSetup moveInSetup = ServerApplication.NewComponent(MOVEINSETUP_MONIKER, base.CurrentUser) as IMoveInSetup;
                if (moveInSetup != null)
                {
                    base.CompList.Add(moveInSetup, MOVEINSETUP);
                }

                IServiceRequestCollection serviceRequests = ServerApplication.NewComponent(SERVICEREQUESTS_MONIKER, base.CurrentUser) as IServiceRequestCollection;
                if (serviceRequests != null)
                {
                    base.CompList.Add(serviceRequests, SERVICEREQUESTS);
                }

                IWorkOrderCollection workOrders = ServerApplication.NewComponent(WORKORDERS_MONIKER, base.CurrentUser) as IWorkOrderCollection;
                if (workOrders != null)
                {
                    base.CompList.Add(workOrders, WORKORDERS);
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the page name and move-in request state values of the applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // If the page name were not cleared, the next InitialLoad would render whatever page
            // was saved last. If the request table were not cleared, RenderModifyServices would
            // skip rebuilding it and reuse the requests of an earlier account.
            base.CleanUpStateSettings();
            this.ClearStateValue(PAGE_STATEVALUE);
            this.ClearStateValue(MOVEINREQUEST_STATEVALUE);
        }

        /// <summary>
        /// Initialize view
        /// </summary>
        public Result InitView(int accountKey)
        {
            // Entry point for callers. It sets the key on the Account component and loads it. Only
            // after a successful load does it open the applet window and record PAGE, so that
            // InitialLoad renders the modify page.
            Result result = Result.Success;

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;
            if (account != null)
            {
                // The key must be set before LoadByKey, which loads the record for that key.
                account.AccountKey = accountKey;
                result += account.LoadByKey();
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Unable to retrieve the Account component from complist in InitView().");
            }

            if (result.IsSuccess)
            {
                // The plain assignment here replaces the accumulated result. It is reached only
                // when result is already successful, so nothing is lost. The page name is saved
                // whatever OpenWindow returns.
                result = base.OpenWindow(this.PageUrl, MOVEINACCOUNT_WIDTH, MOVEINACCOUNT_HEIGHT);
                base.SaveStateValue(PAGE_STATEVALUE, PAGE);
            }
            return result;
        }

        /// <summary>
        /// Renders page content on the initial load, according to the saved page name. A null name,
        /// or the name of a service request or work order list page, matches neither branch, so
        /// only the base load runs.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result += base.InitialLoad();

            if (result.IsSuccess)
            {
                // Null when no page name was saved, for instance after CleanUpStateSettings.
                object pageName = this.GetStateValue(PAGE_STATEVALUE);

                if (pageName != null)
                {
                    // pageName is typed as object, so Equals compares its string value with the
                    // constant.
                    if (pageName.Equals(PAGE))
                    {
                        result += this.RenderModifyMoveInPage();
                    }
                    else if (pageName.Equals(CONFIRMATION_PAGE))
                    {
                        result += this.RenderConfirmationPage();
                    }
                }
            }

            return result;
        }

        #endregion Set Default Values

        #region Button OnClick Rules
        /// <summary>
        /// Event handler method for the ClearSeasonalAddress button. 
        /// Clears all the contact seasonal address fields to allow the user to 
        /// edit the address.
        /// </summary>
        public Result OnClickClearSeasonalAddress()
        {
            // Clears the seasonal address fields only on the in-memory contact; nothing is saved
            // here. The cleared values travel with the contact component to ProcessModifyMoveIn
            // when the user continues on the confirmation page.
            Result result = Result.Success;

            IContact contact = base.CompList.GetByID(CONTACT) as IContact;

            if (contact != null)
            {
                contact.SeasonalAddressLine1 = NullDefault.StringDefault;
                contact.SeasonalAddressLine2 = NullDefault.StringDefault;
                contact.SeasonalCity = NullDefault.StringDefault;
                contact.SeasonalState = NullDefault.StringDefault;
                contact.SeasonalPostalCode = NullDefault.StringDefault;
                contact.SeasonalCountry = NullDefault.StringDefault;
                contact.SeasonalEveningPhone = NullDefault.StringDefault;
                contact.SeasonalFaxNumber = NullDefault.StringDefault;
                contact.SeasonalEffectiveFrom = NullDefault.DateTimeDefault;
                contact.SeasonalEffectiveTo = NullDefault.DateTimeDefault;
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Contact component is null in OnClickClearSeasonalAddress().");
            }

            return result;
        }

        /// <summary>
        /// Accepts a new move-in date typed into ebModifyMoveInDate. A value equal to
        /// NullDefault.DateTimeDefault shows RequiredMoveInDate, and a value equal to the account's
        /// current date shows InvalidMoveInDate; both appear as validation messages on the date
        /// box. A different date is stored on the modify account, the box is locked, the label
        /// beside it becomes an EnterAnotherDate link, and the contact and services sections are
        /// rendered for that date.
        /// </summary>
        public Result OnClickModifyMoveInDate()
        {
            Result result = Result.Success;

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;

            if (account != null)
            {
                // Reads the value of the control whose name contains ebModifyMoveInDate. A null
                // value is reported as FAILEDOperation and nothing else happens.
                object controlVal = base.GetControlValueContaining("ebModifyMoveInDate");

                if (controlVal != null)
                {
                    DateTime moveInDate = (DateTime)controlVal;

                    if (moveInDate != NullDefault.DateTimeDefault)
                    {
                        // DateTime.CompareTo compares the full value, including the time. Zero
                        // means the user entered the date already on the account.
                        if (moveInDate.CompareTo(account.MoveInDate) != 0)
                        {
                            IAccount modifyAccount = base.CompList.GetByID(MODIFYACCOUNT) as IAccount;

                            if (modifyAccount != null)
                            {
                                // Only the modify account's date changes; the loaded account keeps
                                // the date it was loaded with.
                                modifyAccount.MoveInDate = moveInDate;

                                // Locking the box and relabelling it marks the date as accepted.
                                // OnClickModifyMoveInDone later checks that the label reads
                                // EnterAnotherDate before it opens the confirmation.
                                result += base.SetControlAttribute(base.GetDecoratedName("ebModifyMoveInDate"), "enabled", false);
                                // Points the label's rule at OnClickEnterAnotherDate, so the same
                                // label toggles between accepting a date and reopening the box.
                                result += base.SetControlAttribute(base.GetDecoratedName("lblModifyMoveInDate"), "InfoViewer", "OnClickEnterAnotherDate");
                                if ((result += Page.AddCommand(new CmdSetControlValue("lblModifyMoveInDate", ServerApplication.Strings.LoadLocalString("EnterAnotherDate", this)))).IsSuccess)
                                {
                                    // The original account is passed here. The new date is read
                                    // from the modify account later, in
                                    // RenderModifyServiceMoveInRequest, when each service's
                                    // scenario is chosen.
                                    result += this.RenderConfigurableSections(account);
                                }
                            }
                            else
                            {
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                    "Account component is null in OnClickModifyMoveInDate().");
                            }
                        }
                        else
                        {
                            result += this.DisplayMessage("InvalidMoveInDate", base.GetDecoratedName("ebModifyMoveInDate"));
                        }
                    }
                    else
                    {
                        result += this.DisplayMessage("RequiredMoveInDate", base.GetDecoratedName("ebModifyMoveInDate"));
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
                                "Could not retrieve the move-in date in OnClickModifyMoveInDate().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is null in OnClickModifyMoveInDate().");
            }

            return result;
        }

        /// <summary>
        /// The Done rule that SetModifyMoveInDoneRuleForException installs while an exception is
        /// shown. It closes the modal view without going to the confirmation page.
        /// </summary>
        public Result OnClickModifyMoveInDoneException()
        {
            Result result = Result.Success;

            result += this.CloseModalView();

            return result;
        }

        /// <summary>
        /// Opens the confirmation window only when a date was entered and accepted. The label text
        /// is the flag: it reads EnterAnotherDate only after OnClickModifyMoveInDate stored a new
        /// date. A date typed but not yet loaded gives the LoadMoveInDate message box, and a box
        /// holding NullDefault.DateTimeDefault gives a validation message on it.
        /// </summary>
        public Result OnClickModifyMoveInDone()
        {
            Result result = Result.Success;

            object controlVal = base.GetControlValueContaining("ebModifyMoveInDate");

            if (controlVal != null)
            {
                DateTime moveInDate = (DateTime)controlVal;

                if (moveInDate != NullDefault.DateTimeDefault)
                {
                    string moveInDateText = null;
                    moveInDateText = (string)base.GetControlValueContaining("lblModifyMoveInDate");

                    // Both sides come from the same resource lookup, so the check does not depend
                    // on the wording of the EnterAnotherDate entry.
                    if (moveInDateText.Equals(ServerApplication.Strings.LoadLocalString("EnterAnotherDate", this)))
                    {
                        // Opened as a modal window with the ConfirmationTitle resource as caption.
                        // The content is built by RenderConfirmationPage, reached through
                        // InitialLoad and the page name saved next.
                        result += base.OpenModalWindow(this.PagePath + "/" + CONFIRMATION_PAGE, CONFIRMATION_WIDTH, CONFIRMATION_HEIGHT, ServerApplication.Strings.LoadLocalString("ConfirmationTitle", this));
                        // Saving CONFIRMATION_PAGE makes InitialLoad of the confirmation window
                        // call RenderConfirmationPage.
                        base.SaveStateValue(PAGE_STATEVALUE, CONFIRMATION_PAGE);
                    }
                    else
                    {
                        // Passing NullDefault.StringDefault as the control ID makes DisplayMessage
                        // open a message box instead of attaching a validation message to a
                        // control.
                        result += this.DisplayMessage("LoadMoveInDate", NullDefault.StringDefault);
                    }
                }
                else
                {
                    result += this.DisplayMessage("EnterAndLoadMoveInDate", base.GetDecoratedName("ebModifyMoveInDate"));
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
                    "Could not retrieve the move-in date in OnClickModifyMoveInDate().");
            }

            return result;
        }

        /// <summary>
        /// Undoes what OnClickModifyMoveInDate set: it unlocks the date box, points the label back
        /// at OnClickModifyMoveInDate and shows the Enter text. The modify account keeps its
        /// previous date, but Done is refused until a date is accepted again, because the label no
        /// longer reads EnterAnotherDate.
        /// </summary>
        public Result OnClickEnterAnotherDate()
        {
            Result result = Result.Success;

            result += base.SetControlAttribute(base.GetDecoratedName("ebModifyMoveInDate"), "enabled", true);
            result += base.SetControlAttribute(base.GetDecoratedName("lblModifyMoveInDate"), "InfoViewer", "OnClickModifyMoveInDate");
            result += base.SetControlValue(base.GetDecoratedName("lblModifyMoveInDate"), ServerApplication.Strings.LoadLocalString("Enter", this));

            return result;
        }

        /// <summary>
        /// Opens the move-in request behind a clicked service label. The account service key is the
        /// part of the source control ID after its last underscore; for example
        /// lblServiceRequestC10_42 gives 42. The service's options decide whether the cached rows
        /// hold service requests or work orders, with the same precedence as BuildMoveInRequests.
        /// </summary>
        public Result OnClickMoveInRequestDetails()
        {
            Result result = Result.Success;

            string[] sourceIDParts = base.VContext.SourceID.Split('_');
            int accountServiceKey = 1;
            RequestType moveInRequestType = RequestType.None;

            // String.Split always returns at least one element, so the last part is always parsed.
            if (sourceIDParts.Length > 0)
            {
                accountServiceKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);
            }

            // The services searched are the ones that BuildMoveInRequests loaded into the account.
            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;

            if (account != null)
            {
                foreach (IAccountService accountService in account.AccountServices)
                {
                    if (accountService.AccountServiceKey.Equals(accountServiceKey))
                    {
                        // Only keys above 1 count as configured. A service with neither kind
                        // breaks out with RequestType.None, and then no viewer opens even when
                        // rows exist.
                        if (accountService.ServiceOptions.MoveInRequestType.RequestTypeKey > 1)
                        {
                            moveInRequestType = RequestType.ServiceRequest;
                        }
                        else if (accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey > 1)
                        {
                            moveInRequestType = RequestType.WorkOrder;
                        }
                        else
                        {
                            break;
                        }
                        // The loop stops at the first service whose key matches, whichever branch
                        // was taken.
                        break;
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is null in OnClickMoveInRequestDetails().");
            }

            if (result.IsSuccess)
            {
                // The table exists only after RenderModifyServices has built it and saved it. If
                // state has none, the click is reported as a failed operation.
                DataTable moveInRequestDataTable = (DataTable)this.GetStateValue(MOVEINREQUEST_STATEVALUE);

                if (moveInRequestDataTable != null)
                {
                    // The key is an int, so the filter expression needs no quoting. The rows found
                    // are every request recorded for that service, one per position that had one.
                    DataRow[] moveInRequestDataRows = moveInRequestDataTable.Select("AccountServiceKey = " + accountServiceKey);

                    if (moveInRequestDataRows != null && moveInRequestDataRows.Length > 0)
                    {
                        if (moveInRequestType == RequestType.ServiceRequest)
                        {
                            // With RequestType.None both branches are skipped, and the method
                            // returns Success with nothing opened.
                            result += this.LoadAccountServiceServiceRequests(moveInRequestDataRows);
                        }
                        else if (moveInRequestType == RequestType.WorkOrder)
                        {
                            result += this.LoadAccountServiceWorkOrders(moveInRequestDataRows);
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
                        "Could not retrieve the state value in OnClickMoveInRequestDetails().");
                }
            }

            return result;
        }

        public Result OnClickDoNotStartService()
        {
            Result result = Result.Success;

            // CancelStart is the value that scenarios A and C test as do-not-start chosen. On
            // re-render the OK label gets the handler and the do-not-start label loses it.
            result += this.UpdateMoveInRequestStatus(AccountServiceAction.CancelStart);

            return result;
        }

        public Result OnClickStartService()
        {
            Result result = Result.Success;

            // Start marks a restart by the same request; the confirmation page then uses the
            // ConfirmationSameRestart text.
            result += this.UpdateMoveInRequestStatus(AccountServiceAction.Start);

            return result;
        }

        public Result OnClickStopStartService()
        {
            Result result = Result.Success;

            // StopStart marks separate stop and start requests; the confirmation page then uses
            // the ConfirmationDifferentStopStart text.
            result += this.UpdateMoveInRequestStatus(AccountServiceAction.StopStart);

            return result;
        }

        public Result OnClickRescheduleService()
        {
            Result result = Result.Success;

            // Reschedule comes from the Yes option of scenario C. On re-render the reschedule text
            // is shown and the OK and do-not-start options are left out.
            result += this.UpdateMoveInRequestStatus(AccountServiceAction.Reschedule);

            return result;
        }

        #endregion Button OnClick Rules
        #region Service ServiceRequest Methods

        /// <summary>
        /// Renders the move-in request options for a service that has a service request defined for move-in
        /// </summary>
        private Result RenderModifyServiceServiceRequest(IAccountService accountService, IMoveInSetup moveInSetup,
            int serviceRequestNumber, DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Loads the service request recorded for the service and picks a scenario from its
            // state. Resolved: a resolved date after the new move-in date gives B; otherwise, more
            // than ModifyMaxIntervalForNewRequests days between them gives A, else B. Unresolved
            // and scheduled today or earlier: a new date no later than tomorrow gives D, a date
            // more than the interval ahead of today gives C, else D. Scheduled after today gives
            // E. Example: resolved on the 10th, new date the 20th, interval 7: 10 > 7, so A; with
            // an interval of 14 it is B.
            Result result = Result.Success;
            // A new component per call, so each service's request is loaded on its own.
            IServiceRequest serviceRequest = ServerApplication.NewComponent(SERVICEREQUEST_MONIKER, base.CurrentUser) as IServiceRequest;
            if (serviceRequest != null)
            {
                // The number comes from the ServiceRequestNumber column of the cached row.
                serviceRequest.ServiceRequestNumber = serviceRequestNumber;
                result += serviceRequest.LoadByKey();

                if (result.IsSuccess)
                {
                    // A successful load can still report no data. That case becomes a NODATAFound
                    // error, so no scenario is rendered for a missing record.
                    if (!result.IsNoDataFound)
                    {
                        if (serviceRequest.IsResolved)
                        //Scenario A or B
                        {
                            DateTime resolvedDate = serviceRequest.ResolvedDateTime;

                            // Resolved after the new move-in date, which is too late to restart,
                            // so B.
                            if (resolvedDate.Date > modifiedMoveInDate) //Scenario B
                            {
                                result += this.RenderModifyMoveInRequestScenarioB(accountService, serviceRequest.ResolvedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                            }
                            else
                            {
                                // TimeSpan.Days counts whole days. Only the resolved date is cut
                                // to its date part, so a time on the new move-in date adds at most
                                // a partial day, which is dropped.
                                TimeSpan timeElapsed = modifiedMoveInDate.Subtract(resolvedDate.Date);

                                // The test is strictly greater: exactly the interval in days still
                                // gives B.
                                if (timeElapsed.Days > moveInSetup.ModifyMaxIntervalForNewRequests)
                                {
                                    result += this.RenderModifyMoveInRequestScenarioA(accountService, serviceRequest.ResolvedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                                else
                                {
                                    result += this.RenderModifyMoveInRequestScenarioB(accountService, serviceRequest.ResolvedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                            }
                        }
                        else //Scenario C-E
                        {
                            DateTime scheduledDate = serviceRequest.ScheduledStartDateTime;

                            // The request was due today or earlier and is still open.
                            if (scheduledDate.Date <= ServerApplication.GetDateToday())
                            {
                                // A new date of tomorrow or earlier leaves no time for a new
                                // request, so D whatever the interval.
                                if ((ServerApplication.GetDateToday().AddDays(1)) >= modifiedMoveInDate) //Scenario D
                                {
                                    result += this.RenderModifyMoveInRequestScenarioD(accountService, serviceRequest.ScheduledStartDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                                else if (modifiedMoveInDate.Subtract(ServerApplication.GetDateToday().Date).Days > moveInSetup.ModifyMaxIntervalForNewRequests) //Scenario C
                                {
                                    result += this.RenderModifyMoveInRequestScenarioC(accountService, serviceRequest.ScheduledStartDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                                else
                                {
                                    // Within the interval from today also gives D; exactly the
                                    // interval counts as within.
                                    result += this.RenderModifyMoveInRequestScenarioD(accountService, serviceRequest.ScheduledStartDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                            }
                            else //Scenario E
                            {
                                // Still scheduled in the future, so the request is moved to the
                                // new date.
                                result += this.RenderModifyMoveInRequestScenarioE(accountService, serviceRequest.ScheduledStartDateTime.Date, modifiedMoveInDate, dynamicGUI);
                            }
                        }
                    }
                    else
                    {
                        // The record is missing, so no scenario content is added for this service.
                        result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                            "Could not retrieve ServiceRequest record in RenderModifyServiceServiceRequest().");
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                        "Load failed for ServiceRequest component in RenderModifyServiceServiceRequest().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "ServiceRequest component is null in RenderModifyServiceServiceRequest().");
            }

            return result;
        }

        /// <summary>
        /// Loads ServiceRequests and calls child applet for a single Move-In Request or
        /// loads search window for a collection of Move-In Requests
        /// </summary>
        private Result LoadAccountServiceServiceRequests(DataRow[] moveInRequestDataRows)
        {
            // One row opens the service request viewer child applet directly. Several rows come
            // from services with more than one position. They are loaded into the SERVICEREQUESTS
            // collection, which is cleared first so earlier clicks leave nothing behind, and shown
            // in a modal list window whose name is saved as the page name.
            Result result = Result.Success;

            if (moveInRequestDataRows.Length == 1)
            {
                // The viewer receives the service request number of the single row as its third
                // argument.
                result += base.CallChildApplet(
                    "Welririx.CRM.SRInfoViewerChildApplet", null,
                    Converter.CastToInt(moveInRequestDataRows[0]["ServiceRequestNumber"]));
            }
            else
            {
                IServiceRequestCollection serviceRequests = base.CompList.GetByID(SERVICEREQUESTS) as IServiceRequestCollection;

                if (serviceRequests != null)
                {
                    // Clear must succeed before loading, so the list shows only this service's
                    // requests.
                    if ((result += serviceRequests.Clear()).IsSuccess)
                    {
                        Result subResult = Result.Success;

                        IServiceRequest serviceRequest;

                        foreach (DataRow moveInRequestDataRow in moveInRequestDataRows)
                        {
                            // Reset for each row, so each request's load status is judged on its
                            // own before it is merged into result.
                            subResult = Result.Success;
                            serviceRequest = ServerApplication.NewComponent(SERVICEREQUEST_MONIKER, base.CurrentUser) as IServiceRequest;

                            if (serviceRequest != null)
                            {
                                serviceRequest.ServiceRequestNumber = Converter.CastToInt(moveInRequestDataRow["ServiceRequestNumber"]);
                                subResult += serviceRequest.LoadByKey();

                                if (subResult.IsSuccess)
                                {
                                    if (!subResult.IsNoDataFound)
                                    {
                                        // Only found requests are added. Add's status goes into
                                        // subResult and from there into result.
                                        subResult += serviceRequests.Add(serviceRequest);
                                    }
                                    else
                                    {
                                        // This error, like the two that follow, goes into result,
                                        // and the IsSuccess check before the list window reads
                                        // result.
                                        result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                                            "ServiceRequest record not found in LoadAccountServiceServiceRequests().");
                                    }
                                }
                                else
                                {
                                    result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                                        "ServiceRequest could not be loadded in LoadAccountServiceServiceRequests().");
                                }
                            }
                            else
                            {
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                    "ServiceRequest component is null in LoadAccountServiceServiceRequests().");
                            }

                            result += subResult;
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "ServiceRequest Collection component is null in LoadAccountServiceServiceRequests().");
                }

                if (result.IsSuccess)
                {
                    // The list window gets the ServiceRequestsTitle resource as caption.
                    result += base.OpenModalWindow(this.PagePath + "/" + SERVICEREQUESTS_PAGE, 691, 211,
                        ServerApplication.Strings.LoadLocalString("ServiceRequestsTitle", this));
                    // InitialLoad has no branch for this name, so on that window's load it renders
                    // nothing of its own.
                    base.SaveStateValue(PAGE_STATEVALUE, SERVICEREQUESTS_PAGE);
                }
            }

            return result;
        }

        #endregion ServiceRequest Methods
        #region Service WorkOrder Methods

        /// <summary>
        /// Renders the move-in request options for a service that has job code defined for move-in
        /// </summary>
        private Result RenderModifyServiceWorkOrder(IAccountService accountService, IMoveInSetup moveInSetup,
            int workOrderNumber, DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // The same scenario choice as the service request version. It uses the work order's
            // completion in place of resolution and its ScheduledDateTime in place of
            // ScheduledStartDateTime. Example: not completed, scheduled yesterday, today the 1st,
            // new date the 12th, interval 7: 11 days > 7, so C.
            Result result = Result.Success;
            IWorkOrder workOrder = ServerApplication.NewComponent(WORKORDER_MONIKER, base.CurrentUser) as IWorkOrder;
            if (workOrder != null)
            {
                workOrder.WorkOrderNumber = workOrderNumber;
                result += workOrder.LoadByKey();

                if (result.IsSuccess)
                {
                    if (!result.IsNoDataFound)
                    {
                        if (workOrder.IsCompleted)
                        //Scenario B or A
                        {
                            // The completion date takes the place that the resolved date has for
                            // service requests.
                            DateTime resolvedDate = workOrder.CompletedDateTime;

                            if (resolvedDate.Date > modifiedMoveInDate)
                            {
                                result += this.RenderModifyMoveInRequestScenarioB(accountService, workOrder.CompletedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                            }
                            else
                            {
                                TimeSpan timeElapsed = modifiedMoveInDate.Subtract(resolvedDate.Date);

                                // Strictly greater, as with service requests: exactly the interval
                                // gives B.
                                if (timeElapsed.Days > moveInSetup.ModifyMaxIntervalForNewRequests)
                                {
                                    result += this.RenderModifyMoveInRequestScenarioA(accountService, workOrder.CompletedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                                else
                                {
                                    result += this.RenderModifyMoveInRequestScenarioB(accountService, workOrder.CompletedDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                            }
                        }
                        else
                        //Scenario C-E
                        {
                            DateTime scheduledDate = workOrder.ScheduledDateTime;

                            if (scheduledDate.Date <= ServerApplication.GetDateToday())
                            {
                                if ((ServerApplication.GetDateToday().AddDays(1)) >= modifiedMoveInDate)
                                {
                                    result += this.RenderModifyMoveInRequestScenarioD(accountService, workOrder.ScheduledDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                }
                                else
                                {
                                    if (modifiedMoveInDate.Subtract(ServerApplication.GetDateToday().Date).Days > moveInSetup.ModifyMaxIntervalForNewRequests)
                                    {
                                        result += this.RenderModifyMoveInRequestScenarioC(accountService, workOrder.ScheduledDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                    }
                                    else
                                    {
                                        result += this.RenderModifyMoveInRequestScenarioD(accountService, workOrder.ScheduledDateTime.Date, modifiedMoveInDate, dynamicGUI);
                                    }
                                }
                            }
                            else
                            {
                                result += this.RenderModifyMoveInRequestScenarioE(accountService, workOrder.ScheduledDateTime.Date, modifiedMoveInDate, dynamicGUI);
                            }
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                            "Could not retrieve WorkOrder record in RenderModifyServiceWorkOrder().");
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                        "Load failed for WorkOrder component in RenderModifyServiceWorkOrder().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "WorkOrder component is null in RenderModifyServiceWorkOrder().");
            }

            return result;
        }

        /// <summary>
        /// Loads WorkOrders and calls child applet for a single Move-In Request or
        /// loads search window for a collection of Move-In Requests
        /// </summary>
        private Result LoadAccountServiceWorkOrders(DataRow[] moveInRequestDataRows)
        {
            // One row opens the work order viewer applet with its work order number. Several rows
            // fill the WORKORDERS collection and open the work order list window, the same way the
            // service request version does.
            Result result = Result.Success;

            if (moveInRequestDataRows.Length == 1)
            {
                result += base.CallChildApplet(
                    "Welririx.WorkManagement.WorkOrderViewerApplet", null,
                    Converter.CastToInt(moveInRequestDataRows[0]["WorkOrderNumber"]));
            }
            else
            {
                IWorkOrderCollection workOrders = base.CompList.GetByID(WORKORDERS) as IWorkOrderCollection;

                if (workOrders != null)
                {
                    if ((result += workOrders.Clear()).IsSuccess)
                    {
                        Result subResult = Result.Success;

                        IWorkOrder workOrder;

                        foreach (DataRow moveInRequestDataRow in moveInRequestDataRows)
                        {
                            subResult = Result.Success;
                            workOrder = ServerApplication.NewComponent(WORKORDER_MONIKER, base.CurrentUser) as IWorkOrder;

                            if (workOrder != null)
                            {
                                workOrder.WorkOrderNumber = Converter.CastToInt(moveInRequestDataRow["WorkOrderNumber"]);
                                subResult += workOrder.LoadByKey();

                                if (subResult.IsSuccess)
                                {
                                    if (!subResult.IsNoDataFound)
                                    {
                                        subResult += workOrders.Add(workOrder);
                                    }
                                    else
                                    {
                                        result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                                            "WorkOrder record not found in LoadAccountServiceWorkOrders().");
                                    }
                                }
                                else
                                {
                                    result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                                        "WorkOrder could not be loadded in LoadAccountServiceWorkOrders().");
                                }
                            }
                            else
                            {
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                    "WorkOrder component is null in LoadAccountServiceWorkOrders().");
                            }

                            result += subResult;
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "WorkOrder Collection component is null in LoadAccountServiceWorkOrders().");
                }

                if (result.IsSuccess)
                {
                    result += base.OpenModalWindow(this.PagePath + "/" + WORKORDERS_PAGE, 692, 211,
                        ServerApplication.Strings.LoadLocalString("WorkOrdersTitle", this));
                    base.SaveStateValue(PAGE_STATEVALUE, WORKORDERS_PAGE);
                }
            }

            return result;
        }

        #endregion WorkOrder Methods
        #region Core Methods

        /// <summary>
        /// Loads the MoveInSetup component from the MoveInSetup collection.
        /// </summary>
        private Result LoadMoveInSetup()
        {
            // Copies the first record of a newly loaded setup collection into the MoveInSetup
            // component in the component list. Only index 0 is used, and an empty collection is a
            // NODATAFound error. This runs on every render of the modify page; the services,
            // contact and confirmation code read the setup from the component list afterwards.
            Result result = Result.Success;

            IMoveInSetup moveInSetup = base.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;

            if (moveInSetup != null)
            {
                // A new collection each time; only its first record is kept.
                IMoveInSetupCollection moveInSetups = base.NewComponent(MOVEINSETUPS_MONIKER, base.CurrentUser) as IMoveInSetupCollection;

                if (moveInSetups != null)
                {
                    // Try to load MoveInSetup collection
                    if ((result += moveInSetups.Load()).IsSuccess)
                    {
                        // If the MoveInSetup record exists
                        if (moveInSetups.Count > 0)
                        {
                            // CopyFrom fills the instance already registered under MOVEINSETUP, so
                            // code that fetches it with GetByID sees the loaded values.
                            result += moveInSetup.CopyFrom(moveInSetups[0]);
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                                "Could not find MoveInSetup record in LoadMoveInSetup().");
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                            "Unable to load MoveInSetup Collection in LoadMoveInSetup().");
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "MoveInSetup Collection component is null in LoadMoveInSetup().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "MoveInSetup component is null in LoadMoveInSetup().");
            }

            return result;
        }

        /// <summary>
        /// Renders the configurable sections of the Move In Account applet.  The move-in request
        /// account modification section is not rendered if there are no active services.
        /// </summary>
        private Result RenderConfigurableSections(IAccount account)
        {
            // Fills the two configurable containers in the order the setup gives. The passes run
            // with i = 1 and then 2. A section renders in the pass that matches its configured
            // order, into the container uccModifyConfigurableSection followed by that order.
            // Example: contact order 2 and services order 1 render services into section 1 first.
            // A section whose order lies outside 1 to 2 is not rendered.
            Result result = Result.Success;

            IMoveInSetup moveInSetup = base.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;

            if (moveInSetup != null)
            {
                // Only positions 1 and 2 exist, matching the two configurable containers.
                for (int i = 1; i <= 2; i++)
                {
                    if (result.IsSuccess && i == moveInSetup.OrderForConfirmContactInfoSection)
                    {
                        result += this.RenderModifyContact(account, moveInSetup);
                    }

                    if (result.IsSuccess && i == moveInSetup.OrderForServicesSection)
                    {
                        result += this.RenderModifyServices(account, moveInSetup);
                    }

                    // A failed pass stops the loop, so the second section is not rendered after a
                    // failure.
                    if (!result.IsSuccess)
                    {
                        break;
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "MoveInSetup component is null in RenderConfigurableSections().");
            }

            return result;
        }

        /// <summary>
        /// When the setup switches the contact section off, the blank control fills its slot.
        /// Otherwise the contact is loaded, and its view and heading rendered, only while
        /// ContactKey is 1 or less. On later calls, such as after another date is accepted, the
        /// loaded contact and any edits to it are kept and nothing is swapped.
        /// </summary>
        private Result RenderModifyContact(IAccount account, IMoveInSetup moveInSetup)
        {
            Result result = Result.Success;

            if (moveInSetup.ShowConfirmContactInformationSection)
            {
                IContact contact = base.CompList.GetByID(CONTACT) as IContact;

                if (contact != null)
                {
                    if (contact.ContactKey <= 1)
                    {
                        // Sets the contact key from the account's responsible party and loads the
                        // contact.
                        result += this.LoadAccountContact(account, contact);

                        if (result.IsSuccess)
                        {
                            // For example, order 2 targets uccModifyConfigurableSection2.
                            result += base.SwapView("uccModifyConfigurableSection" + moveInSetup.OrderForConfirmContactInfoSection, this.PagePath + "/MoveInAccountModifyContact.ascx");
                        }

                        if (result.IsSuccess)
                        {
                            result += this.RenderModifyContactHeading();
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "Contact component is null in RenderModifyContact().");
                }
            }
            else
            {
                // The blank control keeps the configured slot empty.
                result += base.SwapView("uccModifyConfigurableSection" + moveInSetup.OrderForConfirmContactInfoSection, this.PagePath + "/" + BLANK_PAGE);
            }

            return result;
        }

        /// <summary>
        /// Renders the modify/verify contact section heading
        /// </summary>
        private Result RenderModifyContactHeading()
        {
            // Rebuilds the contact heading: it clears the group area, adds a "{0}" text template
            // holding the bold heading label, and then lets RenderModifyHelpLinks add help labels
            // and widen the template.
            Result result = Result.Success;
            GroupArea HeadingGroupArea = FindControl("gaConfirmContactInformationHeading") as GroupArea;

            if (HeadingGroupArea != null)
            {
                // Passed by value, so RenderModifyHelpLinks extends its own copy and writes that
                // copy to the template.
                string templateText = "{0}";
                // Clearing first means repeated calls rebuild the heading instead of adding
                // duplicate controls.
                HeadingGroupArea.Controls.Clear();
                DynamicGUI HeadingDynamicGUI = new DynamicGUI(HeadingGroupArea);
                HeadingDynamicGUI.SetToDefaultParent();

                // The heading template is 600 wide and starts with one placeholder, for the
                // heading label.
                result += HeadingDynamicGUI.AddTextTemplate("ttModifyContactHeading", templateText, 600, DynamicGUI.ControlAlignment.Full, true);
                if (result.IsSuccess)
                {
                    // Controls added next go inside the template and fill its placeholders in
                    // order.
                    HeadingDynamicGUI.SetParent("ttModifyContactHeading");
                    result += HeadingDynamicGUI.AddLabel(
                        "lblModifyContactHeading", "<b>" + ServerApplication.Strings.LoadLocalString("ConfirmContactInformation", this) + "</b>",
                        NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Full, false, 0, NullDefault.StringDefault, true);
                }

                if (result.IsSuccess)
                {
                    result += this.RenderModifyHelpLinks(HeadingDynamicGUI, "ttModifyContactHeading", templateText, MoveInHelpLines.Contact);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the contact heading grouparea in RenderModifyContactHeading().");
            }

            return result;
        }

        /// <summary>
        /// Adds one clickable green label per help entry of the given section, and widens the
        /// template text by one placeholder per entry; two entries turn "{0}" into "{0} {1} {2}".
        /// The template text is replaced only when at least one entry exists.
        /// </summary>
        private Result RenderModifyHelpLinks(DynamicGUI dynamicGUI, string textTemplateID, string templateText, MoveInHelpLines moveInHelpLines)
        {
            Result result = Result.Success;

            IMoveInHelpCollection moveInHelps = base.NewComponent(MOVEINHELPS_MONIKER, base.CurrentUser) as IMoveInHelpCollection;

            if (moveInHelps != null)
            {
                // Loads only the help entries for the given section, contact or services.
                result += moveInHelps.LoadMoveInHelp(moveInHelpLines);
                if (result.IsSuccess)
                {
                    // Numbering starts at 1 because {0} holds the heading label.
                    int i = 1;
                    foreach (IMoveInHelp moveInHelp in moveInHelps)
                    {
                        templateText += " {" + i + "}";
                        // The label ID ends in an underscore and the knowledge base key, for
                        // example lblHelpLink5_12. OnClickHelpLink splits it on the last
                        // underscore and gets 12.
                        result += dynamicGUI.AddLabel("lblHelpLink" + moveInHelp.MoveInHelpKey + "_" + moveInHelp.KnowledgeBase.KnowledgeBaseKey,
                            "<font color=Green>" + moveInHelp.HelpLinkText + "</font>",
                            "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Left, false, 0, "Help Link", true);

                        i++;
                    }
                }

                // With no help entries the template keeps its original text.
                if (result.IsSuccess && moveInHelps.Count > 0)
                {
                    result += dynamicGUI.SetTextTemplateText(textTemplateID, templateText);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Null MoveInHelpCollection component in RenderModifyHelpLinks().");
            }

            return result;
        }

        /// <summary>
        /// Renders the new move-in date section of the move-in account applet
        /// </summary>
        private Result RenderModifyMoveInDate(IAccount account)
        {
            // Swaps the date entry control into uccModifyMoveInDate. The handlers work with its
            // ebModifyMoveInDate box and lblModifyMoveInDate label.
            Result result = Result.Success;

            result += base.SwapView("uccModifyMoveInDate", this.PagePath + "/MoveInAccountModifyEnterDate.ascx");

            return result;
        }

        /// <summary>
        /// With None, the exception container is emptied. Otherwise the exception control is
        /// swapped in, and its group area is cleared and filled with one label. The label holds
        /// either the administrative hold text, built from the hold date, the name of who placed
        /// the hold and the reason, or the outstanding bill text. The Done button is then rewired
        /// so that it only closes the view.
        /// </summary>
        private Result RenderModifyMoveInException(ModifyMoveInExceptionType modifyMoveInExceptionType, IAccount account)
        {
            Result result = Result.Success;

            if (modifyMoveInExceptionType != ModifyMoveInExceptionType.None)
            {
                result += base.SwapView("uccMoveInException", this.PagePath + "/" + MOVEINEXCEPTION_PAGE);

                if (result.IsSuccess)
                {
                    GroupArea modifyMoveInExceptionGroupArea = FindControl("gaModifyAccountException") as GroupArea;

                    if (modifyMoveInExceptionGroupArea != null)
                    {
                        // Clearing before adding makes repeated renders replace the text instead
                        // of adding to it.
                        modifyMoveInExceptionGroupArea.Controls.Clear();
                        DynamicGUI modifyMoveInExceptionDynamicGUI = new DynamicGUI(modifyMoveInExceptionGroupArea);
                        modifyMoveInExceptionDynamicGUI.SetToDefaultParent();

                        result += modifyMoveInExceptionDynamicGUI.AddTextTemplate("ttModifyMoveInException", "{0}", 800, DynamicGUI.ControlAlignment.Full, true);

                        if (result.IsSuccess)
                        {
                            string exceptionText = NullDefault.StringDefault;

                            if (modifyMoveInExceptionType == ModifyMoveInExceptionType.AdministrativeHold)
                            {
                                string reasonText = NullDefault.StringDefault;

                                // The description is preferred; an empty description falls back to
                                // the reason code.
                                if (account.MoveInAdministrativeHoldReason.Description.Length > 0)
                                {
                                    reasonText = account.MoveInAdministrativeHoldReason.Description;
                                }
                                else
                                {
                                    reasonText = account.MoveInAdministrativeHoldReason.Code;
                                }

                                // Arguments, in order: the short hold date, the name of who placed
                                // the hold, and the reason text.
                                exceptionText = ServerApplication.Strings.LoadLocalString("AdministrationHold", this,
                                    account.MoveInAdministrativeHoldDateTime.ToShortDateString(), account.MoveInAdministrativeHoldBy.Name, reasonText);
                            }
                            else if (modifyMoveInExceptionType == ModifyMoveInExceptionType.BillsAlreadyCreated)
                            {
                                // The outstanding bill text takes no arguments.
                                exceptionText = ServerApplication.Strings.LoadLocalString("OutstandingBill", this);
                            }
                            
                            modifyMoveInExceptionDynamicGUI.SetParent("ttModifyMoveInException");
                            result += modifyMoveInExceptionDynamicGUI.AddLabel("lblModifyMoveInException", exceptionText,
                                NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Full, false, 0, NullDefault.StringDefault, true);
                        
                            if (result.IsSuccess)
                            {
                                // From here on Done calls OnClickModifyMoveInDoneException and
                                // does not reach the confirmation page.
                                result += this.SetModifyMoveInDoneRuleForException();
                            }
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                            "Could not find the modify move-in exception grouparea in RenderModifyMoveInException().");
                    }
                }
            }
            else
            {
                result += base.SwapView("uccMoveInException", this.PagePath + "/" + BLANK_PAGE);
            }

            return result;
        }

        private Result SetModifyMoveInDoneRuleForException()
        {
            Result result = Result.Success;

            Welririx.UI.Web.Controls.Button moveInDoneButton = FindControl("btnDone") as Welririx.UI.Web.Controls.Button;

            if (moveInDoneButton != null)
            {
                // Replacing ClickRuleId changes what the existing Done button calls; no new button
                // is created.
                moveInDoneButton.ClickRuleId = "OnClickModifyMoveInDoneException";
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the done button in SetModifyMoveInDoneRuleForException().");
            }

            return result;
        }

        /// <summary>
        /// Renders the move-in account page.
        /// </summary>
        private Result RenderModifyMoveInPage()
        {
            // Renders the modify page from top to bottom: setup, service address and current
            // move-in date, then either an exception or the new-date entry. An account still to
            // move in, on hold with an administration hold exception, shows the hold. An active
            // account with at least one unpaid bill shows the outstanding bill exception. Any
            // other account, such as an active one whose three bills are all paid, gets the date
            // entry with the exception area emptied.
            Result result = Result.Success;

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;

            if (account != null)
            {
                // The setup must load before any later step reads it from the component list.
                if ((result += this.LoadMoveInSetup()).IsSuccess)
                {
                    result += this.RenderServiceAddress(account);
                }

                if (result.IsSuccess)
                {
                    result += this.RenderMoveInDate(account);
                }

                if (result.IsSuccess)
                {
                    // All three conditions must hold. A hold with another exception type goes on
                    // to the bill check.
                    if (account.Status == AccountStatus.ToMoveIn &&
                        account.MoveInStatus == MoveInStatus.OnHold &&
                        account.MoveInException == MoveInExceptionType.AdministrationHold)
                    {
                        result += this.RenderModifyMoveInException(ModifyMoveInExceptionType.AdministrativeHold, account);
                    }
                    else
                    {
                        // Other cases, such as an account still to move in without an
                        // administration hold, skip the bill check and go straight to the date
                        // entry.
                        if ((account.Status == AccountStatus.Active) && (account.Bills.Count > 0))
                        {
                            if ((account.Status == AccountStatus.Active) && (account.Bills.Count > 0))
                            {
                                bool outstandingBillExists = false;

                                // Every bill is checked; one unpaid bill is enough to block the
                                // date change.
                                foreach (IBill bill in account.Bills)
                                {
                                    if (!bill.IsPaid)
                                    {
                                        outstandingBillExists = true;
                                    }
                                }

                                if (outstandingBillExists)
                                {
                                    result += this.RenderModifyMoveInException(ModifyMoveInExceptionType.BillsAlreadyCreated, account);
                                }
                                else
                                {
                                    // The None call empties any exception shown earlier before the
                                    // date entry appears.
                                    result += this.RenderModifyMoveInException(ModifyMoveInExceptionType.None, account);
                                    if (result.IsSuccess)
                                    {
                                        result += this.RenderModifyMoveInDate(account);
                                    }
                                }
                            }
                        }
                        else 
                        {
                            result += this.RenderModifyMoveInException(ModifyMoveInExceptionType.None, account);
                            if (result.IsSuccess)
                            {
                                result += this.RenderModifyMoveInDate(account);
                            }
                        }
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Unable to retrieve the Account component from complist in RenderModifyMoveInPage().");
            }

            return result;
        }

        /// <summary>
        /// Renders the current move-in date of the account.
        /// </summary>
        private Result RenderMoveInDate(IAccount account)
        {
            // Builds the current-date text. ToMoveInDateText is used for accounts still to move in
            // and MovedInDateText otherwise. It is followed by a bold relative word when the date
            // equals yesterday, today or tomorrow, or else by the "on" text and the long date.
            // Example: a move-in date of today gives ToMoveInDateText plus a bold Today.
            Result result = Result.Success;
            Welririx.UI.Web.Controls.Label moveInDateLabel = FindControl("lblMoveInDate1") as Welririx.UI.Web.Controls.Label;

            if (moveInDateLabel != null)
            {
                MoveInDay moveInDay = MoveInDay.None;

                // CompareTo needs an exact match, so a stored date that carries a time of day
                // falls through to the long date.
                if (account.MoveInDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
                {
                    moveInDay = MoveInDay.Yesterday;
                }
                else if (account.MoveInDate.CompareTo(ServerApplication.GetDateToday()) == 0)
                {
                    moveInDay = MoveInDay.Today;
                }
                else if (account.MoveInDate.CompareTo(ServerApplication.GetDateToday().AddDays(1)) == 0)
                {
                    moveInDay = MoveInDay.Tomorrow;
                }

                // Only ToMoveIn reads as upcoming; any other status uses the moved-in wording.
                if (account.Status == AccountStatus.ToMoveIn)
                {
                    moveInDateLabel.Text = ServerApplication.Strings.LoadLocalString("ToMoveInDateText", this);
                }
                else
                {
                    moveInDateLabel.Text = ServerApplication.Strings.LoadLocalString("MovedInDateText", this);
                }

                // The "on" text comes before the bold long date only when no relative word
                // applies.
                if (moveInDay == MoveInDay.None)
                {
                    moveInDateLabel.Text += ServerApplication.Strings.LoadLocalString("on", this);
                    moveInDateLabel.Text = moveInDateLabel.Text + "<b>" + account.MoveInDate.ToLongDateString() + "</b>";
                }
                else
                {
                    // The enum member name is the resource key.
                    moveInDateLabel.Text = moveInDateLabel.Text + "<b>" + ServerApplication.Strings.LoadLocalString(moveInDay.ToString(), this) + "</b>";
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the move-in date label in RenderMoveInDate().");
            }

            return result;
        }

        /// <summary>
        /// Renders the service address of the account.
        /// </summary>
        private Result RenderServiceAddress(IAccount account)
        {
            // AsString formats the account's address into the ref string, which is then shown in
            // bold. On failure the label is left as it was.
            Result result = Result.Success;
            Welririx.UI.Web.Controls.Label serviceAddressLabel = FindControl("lblServiceAddress2") as Welririx.UI.Web.Controls.Label;

            if (serviceAddressLabel != null)
            {
                string serviceAddress = NullDefault.StringDefault;

                result += account.Address.AsString(ref serviceAddress);

                if (result.IsSuccess)
                {
                    serviceAddressLabel.Text = "<b>" + serviceAddress + "</b>";
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the service address label in RenderServiceAddress().");
            }

            return result;
        }

        /// <summary>
        /// Renders the widgets for the move-in request options for an account service
        /// </summary>
        private Result RenderModifyServiceMoveInRequest(IAccountService accountService,
            IMoveInSetup moveInSetup, DataRow moveInRequestDataRow, DynamicGUI dynamicGUI)
        {
            // Reads the request kind that the row was built with and routes to the service request
            // or work order renderer; any value other than ServiceRequest takes the work order
            // path. The new move-in date comes from the modify account.
            Result result = Result.Success;
            IAccount modifyAccount = base.CompList.GetByID(MODIFYACCOUNT) as IAccount;

            if (modifyAccount != null)
            {
                // Enum.Parse turns the stored name back into the enum. The row's other number
                // column holds 1 and is not read on that path.
                RequestType moveInRequestType = (RequestType)Enum.Parse(typeof(RequestType), Converter.CastToString(moveInRequestDataRow["MoveInRequestType"]));

                if (moveInRequestType == RequestType.ServiceRequest)
                {
                    result += this.RenderModifyServiceServiceRequest(accountService, moveInSetup,
                        Converter.CastToInt(moveInRequestDataRow["ServiceRequestNumber"]), modifyAccount.MoveInDate, dynamicGUI);
                }
                else
                {
                    result += this.RenderModifyServiceWorkOrder(accountService, moveInSetup,
                        Converter.CastToInt(moveInRequestDataRow["WorkOrderNumber"]), modifyAccount.MoveInDate, dynamicGUI);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is null in RenderModifyServiceMoveInRequest().");
            }

            return result;
        }

        /// <summary>
        /// Builds the move-in request table only when none is cached in state. It then renders the
        /// services section, or the blank control when no service has a request. Because the table
        /// is cached, later calls, such as those from UpdateMoveInRequestStatus, skip
        /// BuildMoveInRequests. They therefore do not reload the account services, and the
        /// PerformAction values already chosen are kept.
        /// </summary>
        private Result RenderModifyServices(IAccount account, IMoveInSetup moveInSetup)
        {
            Result result = Result.Success;

            // The table saved below is found here on later calls, until CleanUpStateSettings
            // clears it.
            DataTable moveInRequestDataTable = (DataTable)this.GetStateValue(MOVEINREQUEST_STATEVALUE);

            if (moveInRequestDataTable == null)
            {
                result += this.CreateMoveInRequest(out moveInRequestDataTable);

                if (result.IsSuccess)
                {
                    // ref lets BuildMoveInRequests add rows to the same table that is saved next.
                    result += this.BuildMoveInRequests(account, ref moveInRequestDataTable);
                }

                if (result.IsSuccess)
                {
                    // Saved only after a successful build, so a failed build runs again on the
                    // next render.
                    this.SaveStateValue(MOVEINREQUEST_STATEVALUE, moveInRequestDataTable);
                }
            }

            if (result.IsSuccess)
            {
                // Services without a request add no rows; when no service has one, the section is
                // emptied.
                if (moveInRequestDataTable.Rows.Count > 0)
                {
                    result += this.RenderModifyServicesSection(account, moveInSetup, moveInRequestDataTable);
                }
                else
                {
                    result += base.SwapView("uccModifyConfigurableSection" + moveInSetup.OrderForServicesSection, this.PagePath + "/" + BLANK_PAGE);
                }
            }

            return result;
        }

        /// <summary>
        /// Renders the services section with its heading and the move-in request options
        /// </summary>
        private Result RenderModifyServicesSection(IAccount account, IMoveInSetup moveInSetup, DataTable moveInRequestDataTable)
        {
            // Swaps the services control into the configured container first, because the heading
            // and service group areas are found inside it.
            Result result = Result.Success;

            result += base.SwapView("uccModifyConfigurableSection" + moveInSetup.OrderForServicesSection, this.PagePath + "/MoveInAccountModifyServices.ascx");

            if (result.IsSuccess)
            {
                // The heading needs gaModifyServicesHeading, which exists only after the swap.
                result += this.RenderModifyServicesHeading();
            }

            if (result.IsSuccess)
            {
                result += this.RenderModifyServices(account, moveInSetup, moveInRequestDataTable);
            }

            return result;
        }

        /// <summary>
        /// Renders the move-in request options for account services
        /// </summary>
        private Result RenderModifyServices(IAccount account, IMoveInSetup moveInSetup, DataTable moveInRequestDataTable)
        {
            // Clears the services group area and adds one colour group area for each account
            // service that has rows, in the order of the account's service collection. Each area
            // gets the service name as title, an optional learn-more button, and the scenario
            // content for the first row of that service. A service rendered without error is
            // flagged IsRendered, and the loop stops at the first failure.
            Result result = Result.Success;
            GroupArea modifyServicesGroupArea = FindControl("gaModifyServices") as GroupArea;

            if (modifyServicesGroupArea != null)
            {
                // Because of this clearing, each re-render, for example after an option click,
                // rebuilds every service area.
                modifyServicesGroupArea.Controls.Clear();
                DynamicGUI modifyServicesDynamicGUI = new DynamicGUI(modifyServicesGroupArea);

                int accountServiceKey;
                DataRow[] moveInRequestDataRows;
                ColorGroupArea modifyColorGroupArea;
                Welririx.UI.Web.Controls.Button modifyLearnMoreButton;

                // Iterating in AccountServices collection to determine the order of services
                foreach (IAccountService accountService in account.AccountServices)
                {
                    accountServiceKey = accountService.AccountServiceKey;
                    // Only the first row drives the scenario, even when several positions produced
                    // rows. The other rows are reached through OnClickMoveInRequestDetails.
                    moveInRequestDataRows = moveInRequestDataTable.Select("AccountServiceKey = " + accountServiceKey);

                    if (moveInRequestDataRows != null && moveInRequestDataRows.Length > 0)
                    {
                        modifyColorGroupArea = null;
                        // The title bar colour number from the service options is cast into the
                        // control's enum. CreateColorGroupArea turns 0 into Blue.
                        result += this.CreateColorGroupArea("cgaModifyService" + accountServiceKey, accountService.ServiceOptions.ServiceDefinition.Service,
                            (ColorGroupArea.TitleBarColor)accountService.ServiceOptions.TitleBarColor, out modifyColorGroupArea);

                        // Only a knowledge base key above 1 gets a learn-more button.
                        if (result.IsSuccess && accountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
                        {
                            modifyLearnMoreButton = null;
                            // The images come from the move-in account image folder, and the
                            // button calls OnClickHelpLink.
                            result += this.CreateButton("btnModifyServiceLearnMore" + accountServiceKey, NullDefault.StringDefault, "OnClickHelpLink",
                                false, NullDefault.StringDefault, "Billing\\Account\\Move In Account\\LearnMore.gif",
                                "Billing\\Account\\Move In Account\\LearnMore_mouseover.gif", "Billing\\Account\\Move In Account\\LearnMore.gif",
                                "Learn More Help Link on this Service", out modifyLearnMoreButton);

                            if (result.IsSuccess)
                            {
                                // The key travels as the button's rule parameter, for the
                                // OnClickHelpLink overload that takes a string.
                                modifyLearnMoreButton.ServerRuleParameter = Converter.CastToString(accountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);
                                modifyColorGroupArea.PositionedControls.Add(modifyLearnMoreButton);
                                modifyColorGroupArea.HeaderButtons.Add(modifyLearnMoreButton.ID);
                            }
                        }

                        if (result.IsSuccess)
                        {
                            // Resetting to the default parent before adding keeps each service
                            // area a sibling inside gaModifyServices, instead of nesting it in the
                            // previous service's area.
                            modifyServicesDynamicGUI.SetToDefaultParent();
                            // The area is added before it becomes the parent, so the scenario
                            // renderer can add templates inside it and return to it by its ID,
                            // cgaModifyService plus the key.
                            result += modifyServicesDynamicGUI.AddColorGroupArea(modifyColorGroupArea);
                            modifyServicesDynamicGUI.SetParent(modifyColorGroupArea.ID);
                        }

                        if (result.IsSuccess)
                        {
                            result += this.RenderModifyServiceMoveInRequest(accountService, moveInSetup, moveInRequestDataRows[0], modifyServicesDynamicGUI);
                        }
                        if (result.IsSuccess)
                        {
                            // Set only after rendering succeeded.
                            accountService.IsRendered = true;
                        }
                    }

                    if (!result.IsSuccess)
                    {
                        break;
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the modify services grouparea in RenderModifyServices().");
            }

            return result;
        }

        /// <summary>
        /// Renders the modify help links services section heading
        /// </summary>
        private Result RenderModifyServicesHeading()
        {
            Result result = Result.Success;
            GroupArea HeadingGroupArea = FindControl("gaModifyServicesHeading") as GroupArea;

            if (HeadingGroupArea != null)
            {
                string templateText = "{0}";
                HeadingGroupArea.Controls.Clear();
                DynamicGUI HeadingDynamicGUI = new DynamicGUI(HeadingGroupArea);
                HeadingDynamicGUI.SetToDefaultParent();

                result += HeadingDynamicGUI.AddTextTemplate("ttModifyServicesHeading", "{0}", 600, DynamicGUI.ControlAlignment.Full, true);
                if (result.IsSuccess)
                {
                    HeadingDynamicGUI.SetParent("ttModifyServicesHeading");
                    result += HeadingDynamicGUI.AddLabel(
                        "lblModifyServicesHeading", "<b>" + ServerApplication.Strings.LoadLocalString("Services", this) + "</b>",
                        NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Full, false, 0, NullDefault.StringDefault, true);
                }

                if (result.IsSuccess)
                {
                    result += this.RenderModifyHelpLinks(HeadingDynamicGUI, "ttModifyServicesHeading", templateText, MoveInHelpLines.Services);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                    "Could not find the modify services heading grouparea in RenderModifyServicesHeading().");
            }

            return result;
        }

        /// <summary>
        /// Render the modify service move-in request scenario where the move-in request has been completed
        /// and there is enough time before the new move-in date to restart the service.
        /// </summary>
        private Result RenderModifyMoveInRequestScenarioA(IAccountService accountService, DateTime resolvedDate,
            DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Scenario A: the request was already completed and there is enough time to restart.
            // It shows the request link, when the request was completed and what will be
            // scheduled, then OK and do-not-start options that toggle the choice. The new date
            // decides how to restart. On or before tomorrow, the service is treated as a single
            // restart; otherwise a service whose move-in request differs from its move-out request
            // is stopped and restarted. Example: differing requests, new date ten days ahead,
            // PerformAction None: the StopStart text is shown, and PerformAction ends as
            // StopStart.
            Result result = Result.Success;

            // The key string ends every control ID created for this service. It keeps the IDs
            // unique across services and lets the handlers recover the key.
            string accountServiceKey = accountService.AccountServiceKey.ToString();
            // A local copy, because a near date overrides it for this render without changing the
            // service options.
            bool isMoveInRequestDifferentFromMoveOut = accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut;

            // Modify the boolean based on ModifyMoveInDate to determine perform action
            string ttServiceRequestAText = "ttServiceRequestA" + accountServiceKey;

            // A near date forces the same-request path and turns an earlier StopStart into Start.
            if (ServerApplication.GetDateToday().AddDays(1) >= modifiedMoveInDate)
            {
                isMoveInRequestDifferentFromMoveOut = false;
                
                if (accountService.PerformAction == AccountServiceAction.StopStart)
                {
                    accountService.PerformAction = AccountServiceAction.Start;
                }
            }
            else
            {
                // A far date turns an earlier Start into StopStart for services with differing
                // requests.
                if (accountService.PerformAction == AccountServiceAction.Start)
                {
                    if (isMoveInRequestDifferentFromMoveOut == true)
                    {
                        accountService.PerformAction = AccountServiceAction.StopStart;
                    }
                }
            }

            // Three placeholders: the request link, the completion text and the scheduled text.
            result += dynamicGUI.AddTextTemplate(ttServiceRequestAText, "{0} {1} {2}", SERVICESTEXT_WIDTH,
                DynamicGUI.ControlAlignment.Full, true);

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestAText);
                result += dynamicGUI.AddLabel("lblServiceRequestA1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                    "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string doneDateText = NullDefault.StringDefault;

                // Relative words are used only for yesterday, today and tomorrow; any other
                // completion date is shown in short form.
                if (resolvedDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
                }
                else if (resolvedDate.CompareTo(ServerApplication.GetDateToday()) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
                }
                else if (resolvedDate.CompareTo(ServerApplication.GetDateToday().AddDays(1)) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
                }
                else
                {
                    doneDateText = resolvedDate.ToShortDateString();
                }

                dynamicGUI.SetParent(ttServiceRequestAText);
                // The CompletedMoveInRequest resource receives the date text as its argument.
                result += dynamicGUI.AddLabel("lblServiceRequestA2" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("CompletedMoveInRequest", this, doneDateText),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string scheduledText = NullDefault.StringDefault;

                if (isMoveInRequestDifferentFromMoveOut)
                {
                    // The stop is always described as tomorrow, and the start carries the new
                    // date.
                    string modifyMoveInDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);

                    scheduledText = ServerApplication.Strings.LoadLocalString(
                        DetermineResourceString(accountService, "ScheduledMoveInOutDifferentRequest"), this,
                        accountService.ServiceOptions.MoveOutRequestText, modifyMoveInDateText,
                        accountService.ServiceOptions.MoveInRequestText, modifiedMoveInDate.ToShortDateString());
                }
                else
                {
                    string modifyMoveInDateText = NullDefault.StringDefault;

                    // For the same request a near date reads as tomorrow, matching the override
                    // above.
                    if (ServerApplication.GetDateToday().AddDays(1) >= modifiedMoveInDate)
                    {
                        modifyMoveInDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
                    }
                    else
                    {
                        modifyMoveInDateText = modifiedMoveInDate.ToShortDateString();
                    }

                    scheduledText = ServerApplication.Strings.LoadLocalString(
                        DetermineResourceString(accountService, "ScheduledMoveInOutSameRequest"), this,
                        accountService.ServiceOptions.MoveInRequestText, modifyMoveInDateText);
                }

                dynamicGUI.SetParent(ttServiceRequestAText);
                result += dynamicGUI.AddLabel("lblServiceRequestA3" + accountServiceKey,
                    scheduledText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                // CancelStart means the user chose not to restart.
                bool doNotStartChosen = (accountService.PerformAction == AccountServiceAction.CancelStart);

                string ttServiceRequestOptions = "ttServiceRequestOptions" + accountServiceKey;

                // Back to the service's colour group area, so the options template sits below the
                // text template instead of inside it.
                dynamicGUI.SetParent("cgaModifyService" + accountServiceKey);
                result += dynamicGUI.AddTextTemplate(ttServiceRequestOptions, "{0} {1}", SERVICESTEXT_WIDTH,
                    DynamicGUI.ControlAlignment.Full, true);

                if (result.IsSuccess)
                {
                    string okRuleId = NullDefault.StringDefault;
                    if (doNotStartChosen)
                    {
                        // OK gets a handler only while do-not-start is chosen, and do-not-start
                        // gets one only while it is not, so each click switches the choice; the
                        // other label gets NullDefault.StringDefault.
                        okRuleId = (isMoveInRequestDifferentFromMoveOut) ? "OnClickStopStartService" : "OnClickStartService";
                    }

                    dynamicGUI.SetParent(ttServiceRequestOptions);
                    result += dynamicGUI.AddLabel("lblServiceRequestOptionOK_" + accountServiceKey,
                        ServerApplication.Strings.LoadLocalString("Ok", this),
                        okRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                }

                if (result.IsSuccess)
                {
                    string doNotStartRuleId = (!doNotStartChosen) ? "OnClickDoNotStartService" : NullDefault.StringDefault;

                    dynamicGUI.SetParent(ttServiceRequestOptions);
                    // The label text follows the same flag: stop and restart for differing
                    // requests, restart alone otherwise.
                    result += dynamicGUI.AddLabel("lblServiceRequestOptionDoNotStart_" + accountServiceKey,
                        ((isMoveInRequestDifferentFromMoveOut) ? ServerApplication.Strings.LoadLocalString("DoNotStopRestart", this)
                        : ServerApplication.Strings.LoadLocalString("DoNotRestart", this)),
                        doNotStartRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                }
            }

            // The default is applied only while nothing is chosen, so a choice made through the
            // options survives re-renders.
            if (result.IsSuccess && accountService.PerformAction == AccountServiceAction.None)
            {
                // Uses the possibly overridden flag, so a near date defaults to Start.
                accountService.PerformAction = (isMoveInRequestDifferentFromMoveOut) ? AccountServiceAction.StopStart : AccountServiceAction.Start;
            }

            return result;
        }

        /// <summary>
        /// Render the modify service move-in request scenario where the move-in request has been completed
        /// and there is insufficient time to restart the service.
        /// </summary>
        private Result RenderModifyMoveInRequestScenarioB(IAccountService accountService, DateTime resolvedDate,
            DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Scenario B: the request was completed, but the new date is too soon after it, or
            // before it, to restart. It shows the request link, the completion date, and an
            // insufficient-time text chosen by whether the move-in and move-out requests differ.
            // No options are offered.
            Result result = Result.Success;

            string accountServiceKey = accountService.AccountServiceKey.ToString();

            string ttServiceRequestBText = "ttServiceRequestB" + accountServiceKey;

            // Three placeholders: the request link, the completion text and the insufficient-time
            // text.
            result += dynamicGUI.AddTextTemplate(ttServiceRequestBText, "{0} {1} {2}", SERVICESTEXT_WIDTH,
                DynamicGUI.ControlAlignment.Full, true);

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestBText);
                result += dynamicGUI.AddLabel("lblServiceRequestB1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                    "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string doneDateText = NullDefault.StringDefault;

                if (resolvedDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
                }
                else if (resolvedDate.CompareTo(ServerApplication.GetDateToday()) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
                }
                else if (resolvedDate.CompareTo(ServerApplication.GetDateToday().AddDays(1)) == 0)
                {
                    doneDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
                }
                else
                {
                    doneDateText = resolvedDate.ToShortDateString();
                }

                dynamicGUI.SetParent(ttServiceRequestBText);
                result += dynamicGUI.AddLabel("lblServiceRequestB2_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("CompletedMoveInRequest", this, doneDateText),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string scheduledText = NullDefault.StringDefault;

                if (accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
                {
                    scheduledText = ServerApplication.Strings.LoadLocalString("ScheduledInsufficientTimeDifferent", this);
                }
                else
                {
                    scheduledText = ServerApplication.Strings.LoadLocalString("ScheduledInsufficientTimeSame", this);
                }

                dynamicGUI.SetParent(ttServiceRequestBText);
                result += dynamicGUI.AddLabel("lblServiceRequestB3_" + accountServiceKey,
                    scheduledText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                // Resetting to None keeps this service off the confirmation page, which lists only
                // Reschedule, StopStart and Start.
                accountService.PerformAction = AccountServiceAction.None;
            }

            return result;
        }

        /// <summary>
        /// Render the modify service move-in request scenario where the move-in request is still pending
        /// and there is enough time before the new move-in date to reschedule or restart the service.
        /// </summary>
        private Result RenderModifyMoveInRequestScenarioC(IAccountService accountService, DateTime requestScheduledDate,
            DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Scenario C: the request is still open and there is enough time before the new date.
            // The user is asked whether to reschedule the request: Yes sets Reschedule, and No
            // goes back to Start or StopStart. While Reschedule is chosen, the reschedule text is
            // shown and the OK and do-not-start options are left out. Otherwise the restart text
            // and those options appear, and a service with no choice yet defaults to StopStart or
            // Start.
            Result result = Result.Success;

            string accountServiceKey = accountService.AccountServiceKey.ToString();
            bool isMoveInRequestDifferentFromMoveOut = accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut;

            string ttServiceRequestCText = "ttServiceRequestC" + accountServiceKey;

            // Five placeholders: the request link, the pending text, the question, Yes and No.
            result += dynamicGUI.AddTextTemplate(ttServiceRequestCText, "{0} {1} {2} {3} {4}", SERVICESTEXT_WIDTH,
                DynamicGUI.ControlAlignment.Full, true);

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestCText);
                result += dynamicGUI.AddLabel("lblServiceRequestC1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                    "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string requestDateText = NullDefault.StringDefault;

                if (requestScheduledDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
                {
                    requestDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
                }
                else if (requestScheduledDate.CompareTo(ServerApplication.GetDateToday()) == 0)
                {
                    requestDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
                }
                else
                {
                    // Days from the scheduled date to today. Yesterday and today are handled
                    // above, so only older dates reach here; a request scheduled five days before
                    // today gives "5".
                    requestDateText = ServerApplication.Strings.LoadLocalString("DaysAgo", this, ServerApplication.GetDateToday().Subtract(requestScheduledDate).Days.ToString());
                }

                dynamicGUI.SetParent(ttServiceRequestCText);
                result += dynamicGUI.AddLabel("lblServiceRequestC2_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("PendingMoveInRequest", this, requestDateText),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestCText);
                // Asks whether to reschedule; the Yes and No labels follow.
                result += dynamicGUI.AddLabel("lblServiceRequestC3_" + accountServiceKey, ServerApplication.Strings.LoadLocalString("StopMoveInRequest", this),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                // Yes has no handler while rescheduling is already chosen.
                string yesRuleId = (accountService.PerformAction == AccountServiceAction.Reschedule) ? NullDefault.StringDefault : "OnClickRescheduleService";

                dynamicGUI.SetParent(ttServiceRequestCText);
                result += dynamicGUI.AddLabel("lblServiceRequestC4_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("Yes", this),
                    yesRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string noRuleId = NullDefault.StringDefault;
                if (accountService.PerformAction == AccountServiceAction.Reschedule)
                {
                    // No gets a handler only while rescheduling is chosen, and it switches back to
                    // the right kind of restart.
                    noRuleId = (isMoveInRequestDifferentFromMoveOut) ? "OnClickStopStartService" : "OnClickStartService";
                }

                dynamicGUI.SetParent(ttServiceRequestCText);
                result += dynamicGUI.AddLabel("lblServiceRequestC5_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("No", this),
                    noRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string scheduledText = NullDefault.StringDefault;

                string ttServiceRequestC11Text = "ttServiceRequestC11" + accountServiceKey;

                // The second template goes under the service area, after the question.
                dynamicGUI.SetParent("cgaModifyService" + accountServiceKey);

                if (accountService.PerformAction == AccountServiceAction.Reschedule)
                {
                    result += dynamicGUI.AddTextTemplate(ttServiceRequestC11Text, "{0} {1}", SERVICESTEXT_WIDTH,
                        DynamicGUI.ControlAlignment.Full, true);

                    if (result.IsSuccess)
                    {
                        dynamicGUI.SetParent(ttServiceRequestC11Text);
                        result += dynamicGUI.AddLabel("lblServiceRequestC10_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                            "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                        // The reschedule text takes the new date.
                        scheduledText = ServerApplication.Strings.LoadLocalString("RescheduleMoveInRequestC", this, modifiedMoveInDate.ToShortDateString());

                        dynamicGUI.SetParent(ttServiceRequestC11Text);
                        result += dynamicGUI.AddLabel("lblServiceRequestC11_" + accountServiceKey,
                            scheduledText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                    }

                }
                else
                {
                    // The same restart wording as scenario A with a far date, with the stop
                    // described as tomorrow.
                    if (isMoveInRequestDifferentFromMoveOut)
                    {
                        string modifyMoveInDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);

                        scheduledText = ServerApplication.Strings.LoadLocalString(
                            DetermineResourceString(accountService, "ScheduledMoveInOutDifferentRequest"), this,
                            accountService.ServiceOptions.MoveOutRequestText, modifyMoveInDateText,
                            accountService.ServiceOptions.MoveInRequestText, modifiedMoveInDate.ToShortDateString());
                    }
                    else
                    {
                        scheduledText = ServerApplication.Strings.LoadLocalString(
                            DetermineResourceString(accountService, "ScheduledMoveInOutSameRequest"), this,
                            accountService.ServiceOptions.MoveInRequestText, modifiedMoveInDate.ToShortDateString());
                    }

                    result += dynamicGUI.AddTextTemplate(ttServiceRequestC11Text, "{0}", SERVICESTEXT_WIDTH,
                        DynamicGUI.ControlAlignment.Full, true);

                    if (result.IsSuccess)
                    {
                        dynamicGUI.SetParent(ttServiceRequestC11Text);
                        result += dynamicGUI.AddLabel("lblServiceRequestC11_" + accountServiceKey,
                            scheduledText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                    }
                }
            }

            // The restart options are hidden while the request is being rescheduled.
            if (result.IsSuccess && accountService.PerformAction != AccountServiceAction.Reschedule)
            {
                bool doNotStartChosen = (accountService.PerformAction == AccountServiceAction.CancelStart);

                string ttServiceRequestOptions = "ttServiceRequestOptions" + accountServiceKey;

                dynamicGUI.SetParent("cgaModifyService" + accountServiceKey);
                result += dynamicGUI.AddTextTemplate(ttServiceRequestOptions, "{0} {1}", SERVICESTEXT_WIDTH,
                    DynamicGUI.ControlAlignment.Full, true);

                if (result.IsSuccess)
                {
                    string okRuleId = NullDefault.StringDefault;
                    if (doNotStartChosen)
                    {
                        okRuleId = (isMoveInRequestDifferentFromMoveOut) ? "OnClickStopStartService" : "OnClickStartService";
                    }

                    dynamicGUI.SetParent(ttServiceRequestOptions);
                    result += dynamicGUI.AddLabel("lblServiceRequestOptionOK_" + accountServiceKey,
                        ServerApplication.Strings.LoadLocalString("Ok", this),
                        okRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                }

                if (result.IsSuccess)
                {
                    string doNotStartRuleId = (!doNotStartChosen) ? "OnClickDoNotStartService" : NullDefault.StringDefault;

                    dynamicGUI.SetParent(ttServiceRequestOptions);
                    result += dynamicGUI.AddLabel("lblServiceRequestOptionDoNotStart_" + accountServiceKey,
                        ((isMoveInRequestDifferentFromMoveOut) ? ServerApplication.Strings.LoadLocalString("DoNotStopRestart", this)
                        : ServerApplication.Strings.LoadLocalString("DoNotRestart", this)),
                        doNotStartRuleId, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                }
            }

            if (result.IsSuccess && accountService.PerformAction == AccountServiceAction.None)
            {
                // As in scenario A, a service with no choice yet defaults to a restart; Reschedule
                // is set only through Yes.
                accountService.PerformAction = (isMoveInRequestDifferentFromMoveOut) ? AccountServiceAction.StopStart : AccountServiceAction.Start;
            }

            return result;
        }

        /// <summary>
        /// Render the modify service move-in request scenario where the move-in request is still pending
        /// and there is insufficient time to resolve a new move-in request.
        /// </summary>
        private Result RenderModifyMoveInRequestScenarioD(IAccountService accountService, DateTime requestScheduledDate,
            DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Scenario D: the request is still open, but there is no time for a new one. It shows
            // the request link, how long ago the request was scheduled and the insufficient-time
            // text. There are no options, and PerformAction is reset to None, so the service is
            // left out of the confirmation.
            Result result = Result.Success;

            string accountServiceKey = accountService.AccountServiceKey.ToString();

            string ttServiceRequestDText = "ttServiceRequestD" + accountServiceKey;

            result += dynamicGUI.AddTextTemplate(ttServiceRequestDText, "{0} {1} {2}", SERVICESTEXT_WIDTH,
                DynamicGUI.ControlAlignment.Full, true);

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestDText);
                result += dynamicGUI.AddLabel("lblServiceRequestD1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                    "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string requestDateText = NullDefault.StringDefault;

                if (requestScheduledDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
                {
                    requestDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
                }
                else if (requestScheduledDate.CompareTo(ServerApplication.GetDateToday()) == 0)
                {
                    requestDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
                }
                else
                {
                    requestDateText = ServerApplication.Strings.LoadLocalString("DaysAgo", this, ServerApplication.GetDateToday().Subtract(requestScheduledDate).Days.ToString());
                }

                dynamicGUI.SetParent(ttServiceRequestDText);
                result += dynamicGUI.AddLabel("lblServiceRequestD2_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("PendingMoveInRequest", this, requestDateText),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string scheduledText = NullDefault.StringDefault;

                if (accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
                {
                    scheduledText = ServerApplication.Strings.LoadLocalString("ScheduledInsufficientTimeDifferent", this);
                }
                else
                {
                    scheduledText = ServerApplication.Strings.LoadLocalString("ScheduledInsufficientTimeSame", this);
                }

                dynamicGUI.SetParent(ttServiceRequestDText);
                result += dynamicGUI.AddLabel("lblServiceRequestD3_" + accountServiceKey,
                    scheduledText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                accountService.PerformAction = AccountServiceAction.None;
            }

            return result;
        }

        /// <summary>
        /// Render the modify service move-in request scenario where the move-in request is scheduled
        /// in the future and will be rescheduled to the new move-in date.
        /// </summary>
        private Result RenderModifyMoveInRequestScenarioE(IAccountService accountService, DateTime requestScheduledDate,
            DateTime modifiedMoveInDate, DynamicGUI dynamicGUI)
        {
            // Scenario E: the request is scheduled after today, so it is simply moved to the new
            // date. It shows the request link and the reschedule text with the new date, or with
            // the Tomorrow text when the new date is tomorrow or earlier. A service with no choice
            // yet gets Reschedule, which the confirmation lists.
            Result result = Result.Success;

            string accountServiceKey = accountService.AccountServiceKey.ToString();

            string ttServiceRequestEText = "ttServiceRequestE" + accountServiceKey;

            result += dynamicGUI.AddTextTemplate(ttServiceRequestEText, "{0} {1}", SERVICESTEXT_WIDTH,
                DynamicGUI.ControlAlignment.Full, true);

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent(ttServiceRequestEText);
                result += dynamicGUI.AddLabel("lblServiceRequestE1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
                    "OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess)
            {
                string modifyMoveInDateText = NullDefault.StringDefault;

                // A new date on or before tomorrow is shown with the Tomorrow resource text.
                if (modifiedMoveInDate <= ServerApplication.GetDateToday().AddDays(1))
                {
                    modifyMoveInDateText = MoveInDay.Tomorrow.ToString().ToLower();
                    modifyMoveInDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
                }
                else
                {
                    modifyMoveInDateText = ServerApplication.Strings.LoadLocalString(modifiedMoveInDate.ToShortDateString());
                    modifyMoveInDateText = modifiedMoveInDate.ToShortDateString();
                }

                dynamicGUI.SetParent(ttServiceRequestEText);
                result += dynamicGUI.AddLabel("lblServiceRequestE2_" + accountServiceKey,
                    ServerApplication.Strings.LoadLocalString("RescheduleMoveInRequestE", this, modifyMoveInDateText),
                    NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
            }

            if (result.IsSuccess && accountService.PerformAction == AccountServiceAction.None)
            {
                // Reschedule is only a default; a choice already made is kept.
                accountService.PerformAction = AccountServiceAction.Reschedule;
            }

            return result;
        }

        /// <summary>
        /// Picks a variant of a resource key, according to whether the move-in and move-out
        /// condition formulas have handler keys above 1. For the different-request keys: both set
        /// gives suffix 1, only move-in gives 2, only move-out gives 3, and neither gives the base
        /// key. The same-request keys get suffix 1 when move-in is set. Any other key, such as
        /// ConfirmationReschedule, is returned unchanged.
        /// </summary>
        private string DetermineResourceString(IAccountService acctSrv, string resXId)
        {
            string resourceString = "";

            switch (resXId)
            {
                case ("ScheduledMoveInOutDifferentRequest"):
                    {
                        // Here "set" means a handler key above 1.
                        if (acctSrv.ServiceOptions.MoveInSrWoConditionFormula.HandlerKey > 1)
                        {
                            if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
                            {
                                resourceString = "ScheduledMoveInOutDifferentRequest1";
                            }
                            else
                            {
                                resourceString = "ScheduledMoveInOutDifferentRequest2";
                            }
                        }
                        else
                       
                        {
                            if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
                            {
                                resourceString = "ScheduledMoveInOutDifferentRequest3";
                            }
                            else
                            {
                                resourceString = resXId;
                            }
                        }
                    }
                    break;
                case ("ScheduledMoveInOutSameRequest"):
                    {
                        if (acctSrv.ServiceOptions.MoveInSrWoConditionFormula.HandlerKey > 1)
                        {
                            resourceString = "ScheduledMoveInOutSameRequest1";
                        }
                        else
                        {
                            resourceString = resXId;
                        }
                    }
                    break;
                case ("ConfirmationDifferentStopStart"):
                    {
                        if (acctSrv.ServiceOptions.MoveInSrWoConditionFormula.HandlerKey > 1)
                        {
                            if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
                            {
                                resourceString = "ConfirmationDifferentStopStart1";
                            }
                            else
                            {
                                resourceString = "ConfirmationDifferentStopStart2";
                            }
                        }
                        else
                        {
                            if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
                            {
                                resourceString = "ConfirmationDifferentStopStart3";
                            }
                            else
                            {
                                resourceString = resXId;
                            }
                        }
                    }
                    break;
                case ("ConfirmationSameRestart"):
                    {
                        if (acctSrv.ServiceOptions.MoveInSrWoConditionFormula.HandlerKey > 1)
                        {
                            resourceString = "ConfirmationSameRestart1";
                        }
                        else
                        {
                            resourceString = resXId;
                        }
                    }
                    break;
                default:
                    {
                        resourceString = resXId;
                    }
                    break;
            }
            return resourceString;
        }

        /// <summary>
        /// Finds the Service Request, if present, for an Account Service Position and records it
        /// </summary>
        /// <param name="accountService"></param>
        /// <param name="serviceRequests"></param>
        /// <param name="moveInRequestDataTable"></param>
        /// <returns>Success or Failure Result</returns>
        private Result BuildAccountServicePositionServiceRequest(IAccountService accountService, IServiceRequestCollection serviceRequests,
            ref DataTable moveInRequestDataTable)
        {
            // For a service with positions. Each position's asset is looked up, the shared
            // collection is cleared and queried by account, address, asset and the service's
            // request type, and the first request found becomes a row, with the service request
            // number and 1 in the work order column. A service with three positions can therefore
            // give up to three rows under one account service key. The loop stops at the first
            // failure.
            Result result = Result.Success;
            int assetKey;

            foreach (IAccountServicePosition accountServicePosition in accountService.AccountServicePositions)
            {
                // Without the Asset Management license, or without a current asset, GetAsset
                // leaves the key at 1.
                assetKey = 1;
                result += this.GetAsset(accountServicePosition.Address.AddressKey, accountServicePosition.Position, accountServicePosition.AssetType, out assetKey);
                
                if (result.IsSuccess)
                {
                    // Clearing before each query keeps requests from an earlier position out of
                    // this position's count and out of index 0.
                    result += serviceRequests.Clear();
                }

                if (result.IsSuccess)
                {
                    // The request type key is the one the service options set for move-in.
                    result += serviceRequests.GetAllServiceRequests(accountService.Account.AccountKey, accountService.Account.Address.AddressKey,
                        assetKey, accountService.ServiceOptions.MoveInRequestType.RequestTypeKey);
                }

                // Only index 0 is recorded, even when several requests match.
                if (result.IsSuccess && serviceRequests.Count > 0)
                {
                    result += this.BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
                        accountService.ServiceOptions.ServiceOptionsKey, serviceRequests[0].ServiceRequestNumber, 1, RequestType.ServiceRequest);
                }

                if (!result.IsSuccess)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the Work Order, if present, for an Account Service Position and records it
        /// </summary>
        /// <param name="accountService"></param>
        /// <param name="workOrders"></param>
        /// <param name="moveInRequestDataTable"></param>
        /// <returns>Success or Failure Result</returns>
        private Result BuildAccountServicePositionWorkOrder(IAccountService accountService, IWorkOrderCollection workOrders,
            ref DataTable moveInRequestDataTable)
        {
            // The work order version queries by address, asset and the move-in activity
            // definition; the account key is not part of this query. The first work order found
            // becomes a row, with 1 in the service request column.
            Result result = Result.Success;
            int assetKey;

            foreach (IAccountServicePosition accountServicePosition in accountService.AccountServicePositions)
            {
                assetKey = 1;
                result += this.GetAsset(accountServicePosition.Address.AddressKey, accountServicePosition.Position, accountServicePosition.AssetType, out assetKey);

                if (result.IsSuccess)
                {
                    result += workOrders.Clear();
                }

                if (result.IsSuccess)
                {
                    result += workOrders.GetWorkOrders(accountService.Account.Address.AddressKey, assetKey,
                        accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey);
                }

                if (result.IsSuccess && workOrders.Count > 0)
                {
                    result += this.BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
                            accountService.ServiceOptions.ServiceOptionsKey, 1, workOrders[0].WorkOrderNumber, RequestType.WorkOrder);
                }

                if (!result.IsSuccess)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the Service Request, if present, for an Account Service that has no Account Service Position and records it
        /// </summary>
        /// <param name="accountService"></param>
        /// <param name="serviceRequests"></param>
        /// <param name="moveInRequestDataTable"></param>
        /// <returns>Success or Failure Result</returns>
        private Result BuildAccountServiceServiceRequest(IAccountService accountService, IServiceRequestCollection serviceRequests,
            ref DataTable moveInRequestDataTable)
        {
            // For a service without positions: a single query with asset key 1, giving at most one
            // row.
            Result result = Result.Success;

            result += serviceRequests.Clear();

            if (result.IsSuccess)
            {
                result += serviceRequests.GetAllServiceRequests(accountService.Account.AccountKey, accountService.Account.Address.AddressKey,
                    1, accountService.ServiceOptions.MoveInRequestType.RequestTypeKey);
            }

            if (result.IsSuccess && serviceRequests.Count > 0)
            {
                result += this.BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
                    accountService.ServiceOptions.ServiceOptionsKey, serviceRequests[0].ServiceRequestNumber, 1, RequestType.ServiceRequest);
            }

            return result;
        }

        /// <summary>
        /// Finds the Work Order, if present, for an Account Service that has no Account Service Position and records it
        /// </summary>
        /// <param name="accountService"></param>
        /// <param name="workOrders"></param>
        /// <param name="moveInRequestDataTable"></param>
        /// <returns>Success or Failure Result</returns>
        private Result BuildAccountServiceWorkOrder(IAccountService accountService, IWorkOrderCollection workOrders,
            ref DataTable moveInRequestDataTable)
        {
            // The work order version for services without positions, also with asset key 1.
            Result result = Result.Success;
            int assetKey = 1;

            result += workOrders.Clear();

            if (result.IsSuccess)
            {
                result += workOrders.GetWorkOrders(accountService.Account.Address.AddressKey, assetKey,
                    accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey);
            }

            if (result.IsSuccess && workOrders.Count > 0)
            {
                result += this.BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
                        accountService.ServiceOptions.ServiceOptionsKey, 1, workOrders[0].WorkOrderNumber, RequestType.WorkOrder);
            }

            return result;
        }

        /// <summary>
        /// Creates and populates the data in the DataTable passed.
        /// </summary>
        private Result BuildMoveInRequest(ref DataTable moveInRequestDataTable, int accountServiceKey, int serviceOptionKey,
            int serviceRequestNumber, int workOrderNumber, RequestType moveInRequestType)
        {
            // Appends one row whose column names must match those that CreateMoveInRequest
            // defines. AcceptChanges marks the table's rows as unchanged.
            Result result = Result.Success;

            try
            {
                // NewRow creates a row with the table's columns; the row belongs to the table only
                // after Rows.Add.
                DataRow dataRow = moveInRequestDataTable.NewRow();
                dataRow["AccountServiceKey"] = accountServiceKey;
                dataRow["ServiceOptionKey"] = serviceOptionKey;
                dataRow["ServiceRequestNumber"] = serviceRequestNumber;
                dataRow["WorkOrderNumber"] = workOrderNumber;
                // Stored as the enum name so that RenderModifyServiceMoveInRequest can turn it
                // back with Enum.Parse.
                dataRow["MoveInRequestType"] = moveInRequestType.ToString();
                moveInRequestDataTable.Rows.Add(dataRow);
                moveInRequestDataTable.AcceptChanges();
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Loads the account services and adds the move-in request of each service to the DataTable.
        /// The move-in request type of a service is determined as follows:
        /// 1. None - No Service Request and Work Order Type Defined
        /// 2. Service Request
        /// 3. Work Order
        /// </summary>
        private Result BuildMoveInRequests(IAccount account, ref DataTable moveInRequestDataTable)
        {
            // Reloads the account's services for today's date and records a move-in request row
            // for each service that has one. Precedence: a request type key above 1 means service
            // requests are searched; otherwise an activity definition key above 1 means work
            // orders are searched; otherwise the service gets no row and does not appear in the
            // services section. Clearing the collection discards any PerformAction set on earlier
            // service objects, which is why this runs only while no table is cached.
            Result result = Result.Success;
            result += account.AccountServices.Clear();
            account.AccountServices.MaxRecords = 0;

            if (result.IsSuccess)
            {
                result += account.AccountServices.LoadAccountServices(account.AccountKey, ServerApplication.GetDateToday());
            }

            if (result.IsSuccess)
            {
                foreach (IAccountService accountService in account.AccountServices)
                {
                    if (accountService.ServiceOptions.MoveInRequestType.RequestTypeKey > 1)
                    {
                        result += this.BuildMoveInServiceRequest(accountService, ref moveInRequestDataTable);
                    }
                    else if (accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey > 1)
                    {
                        result += this.BuildMoveInWorkOrder(accountService, ref moveInRequestDataTable);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the move-in service request for an Account Service
        /// </summary>
        private Result BuildMoveInServiceRequest(IAccountService accountService, ref DataTable moveInRequestDataTable)
        {
            // A new collection per service, separate from the one in the component list used for
            // list windows.
            Result result = Result.Success;
            IServiceRequestCollection serviceRequests = ServerApplication.NewComponent(SERVICEREQUESTS_MONIKER, base.CurrentUser) as IServiceRequestCollection;

            if (serviceRequests != null)
            {
                // Services with positions are searched once per position; the others are searched
                // once.
                if (accountService.AccountServicePositions.Count > 0)
                {
                    result += this.BuildAccountServicePositionServiceRequest(accountService, serviceRequests, ref moveInRequestDataTable);
                }
                else
                {
                    result += this.BuildAccountServiceServiceRequest(accountService, serviceRequests, ref moveInRequestDataTable);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "ServiceRequest Collection component is null in BuildMoveInServiceRequest().");
            }

            return result;
        }

        /// <summary>
        /// Builds the move-in work order for an Account Service
        /// </summary>
        private Result BuildMoveInWorkOrder(IAccountService accountService, ref DataTable moveInRequestDataTable)
        {
            Result result = Result.Success;
            IWorkOrderCollection workOrders = ServerApplication.NewComponent(WORKORDERS_MONIKER, base.CurrentUser) as IWorkOrderCollection;

            if (workOrders != null)
            {
                if (accountService.AccountServicePositions.Count > 0)
                {
                    result += this.BuildAccountServicePositionWorkOrder(accountService, workOrders, ref moveInRequestDataTable);
                }
                else
                {
                    result += this.BuildAccountServiceWorkOrder(accountService, workOrders, ref moveInRequestDataTable);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "WorkOrder Collection component is null in BuildMoveInWorkOrder().");
            }

            return result;
        }

        /// <summary>
        /// Creates a color group area for services
        /// </summary>
        private Result CreateColorGroupArea(string controlID, string title, ColorGroupArea.TitleBarColor titleBarColor, out ColorGroupArea createColorGroupAreaControl)
        {
            // Builds a service's colour group area with fixed styling: grooved border of width 0,
            // 770 pixels wide, following the right edge, with header buttons offset by 2. The
            // control is always returned through the out parameter, and the result is always
            // Success.
            Result result = Result.Success;

            createColorGroupAreaControl = new ColorGroupArea();
            createColorGroupAreaControl.ID = controlID;
            createColorGroupAreaControl.Title = title;
            // None (0) means no colour was configured, so Blue is used.
            if (titleBarColor == ColorGroupArea.TitleBarColor.None)
            {
                titleBarColor = ColorGroupArea.TitleBarColor.Blue;
            }
            createColorGroupAreaControl.TitleColor = titleBarColor;
            createColorGroupAreaControl.BorderStyle = BorderStyle.Groove;
            createColorGroupAreaControl.Width = Unit.Pixel(770);
            createColorGroupAreaControl.BorderWidth = Unit.Pixel(0);
            createColorGroupAreaControl.FollowsRightEdge = true;
            createColorGroupAreaControl.DebugShowTableLines = false;

            createColorGroupAreaControl.HeaderButtonOffset = 2;
            createColorGroupAreaControl.HeaderButtonStrings = "btnLearnMore";

            return result;
        }

        /// <summary>
        /// Creates a button control with a specified style, dimension & position
        /// </summary>
        private Result CreateButton(string controlID, string buttonText, string clickRuleId, bool validatePageControls,
            string leftPixs, string downImageUrl, string overImageUrl, string upImageUrl, string toolTip, out Welririx.UI.Web.Controls.Button buttonControl)
        {
            // Builds an image button; the three image paths cover the pressed, hover and normal
            // states. leftPixs becomes the Left style value, and the learn-more caller passes
            // NullDefault.StringDefault. The result is always Success.
            Result result = Result.Success;

            buttonControl = new Welririx.UI.Web.Controls.Button();
            buttonControl.ID = controlID;
            buttonControl.ButtonText = buttonText;
            buttonControl.ClickRuleId = clickRuleId;
            buttonControl.ValidatesPageControls = validatePageControls;
            buttonControl.Style["Left"] = leftPixs;
            buttonControl.DownImageUrl = downImageUrl;
            buttonControl.OverImageUrl = overImageUrl;
            buttonControl.UpImageUrl = upImageUrl;
            buttonControl.ToolTip = toolTip;

            return result;
        }

        /// <summary>
        /// Creates a DataTable to store account service information that contains a move-in request
        /// </summary>
        private Result CreateMoveInRequest(out DataTable moveInRequestDataTable)
        {
            // Defines the schema of the cached move-in request table. The column names are shared
            // with BuildMoveInRequest, with the AccountServiceKey Select filters and with the code
            // that reads ServiceRequestNumber, WorkOrderNumber and MoveInRequestType, so renaming
            // a column means changing all of them.
            Result result = Result.Success;

            moveInRequestDataTable = new DataTable();

            try
            {
                // The numeric columns are int; the type column holds the enum name as text.
                moveInRequestDataTable.Columns.Add(new DataColumn("AccountServiceKey", typeof(int)));
                moveInRequestDataTable.Columns.Add(new DataColumn("ServiceOptionKey", typeof(int)));
                moveInRequestDataTable.Columns.Add(new DataColumn("ServiceRequestNumber", typeof(int)));
                moveInRequestDataTable.Columns.Add(new DataColumn("WorkOrderNumber", typeof(int)));
                moveInRequestDataTable.Columns.Add(new DataColumn("MoveInRequestType", typeof(String)));
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Displays error messages given the message id.
        /// </summary>
        private Result DisplayMessage(string p_sMsgID, string p_sControlID)
        {
            // Loads the message text by ID. A control ID equal to NullDefault.StringDefault opens
            // an error message box, with the Title resource as caption; any other ID attaches the
            // text as a validation message to that control. A null text, or one no longer than
            // NullDefault.IntDefault, becomes an UNABLEToReadResourceFile error. With no string
            // table at all, the call returns Success and shows nothing.
            Result objResult = Result.Success;

            if (ServerApplication.Strings != null)
            {
                string sErrMsg = NullDefault.StringDefault;

                // LoadLocalString fills sErrMsg through the ref parameter.
                objResult += ServerApplication.Strings.LoadLocalString(ref sErrMsg, this, p_sMsgID);

                if (objResult.IsSuccess && sErrMsg != null && sErrMsg.Length > NullDefault.IntDefault)
                {
                    if (p_sControlID.Equals(NullDefault.StringDefault))
                    {
                        objResult += base.OpenMessageBox(sErrMsg, CmdShowMessageBox.MessageBoxType.MsgBoxError,
                            ServerApplication.Strings.LoadLocalString("Title", this));
                    }
                    else
                    {
                        objResult += base.Page.AddCommand(new CmdSetValidationMsg(p_sControlID, sErrMsg));
                    }
                }
                else
                {
                    objResult += new Result(this, ResultCodesApplet.UNABLEToReadResourceFile, ResultSeverity.Error,
                        "Unable to read resource file in DisplayMessage().");
                }
            }
            return objResult;
        }

        /// <summary>
        /// Retrieves the asset key of the asset that is associated with an account service position
        /// </summary>
        private Result GetAsset(int addressKey, int position, ServiceDefinitionAssetType assetType, out int assetKey)
        {
            // Finds the asset currently at the address and position for the asset type, but only
            // for users with the Asset Management license. In every other case, including when
            // there is no current asset, the key stays 1.
            Result result = Result.Success;
            assetKey = 1;

            if (base.CurrentUser.HasLicense("Asset Management"))
            {
                ILocationHistory locationHistory = ServerApplication.NewComponent("Welririx.AssetManagement.LocationHistory", base.CurrentUser) as ILocationHistory;

                if (locationHistory != null)
                {
                    // The asset type is passed as its int value.
                    result += locationHistory.GetCurrentAsset(addressKey, position, (int)assetType);

                    if (result.IsSuccess && result.IsNoDataFound == false)
                    {
                        assetKey = locationHistory.Asset.AssetKey;
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "LocationHistory component is null in GetAsset().");
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the contact associated with the account.
        /// </summary>
        private Result LoadAccountContact(IAccount account, out int identityKey)
        {
            // Looks up the responsible party of the account as of its move-in date and returns
            // that party's identity key.
            Result result = Result.Success;
            identityKey = NullDefault.IntDefault;

            IResponsiblePartyLog responsiblePartyLog = ServerApplication.NewComponent("Welririx.Billing.ResponsiblePartyLog", base.CurrentUser) as IResponsiblePartyLog;

            if (responsiblePartyLog != null)
            {
                // The move-in date selects the responsible party valid at that date.
                result += responsiblePartyLog.GetResponsiblePartyLogForAccount(account.AccountKey, account.MoveInDate);
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "ResponsiblePartyLog component is null in LoadAccountContact().");
            }

            if (result.IsSuccess)
            {
                identityKey = responsiblePartyLog.Identity.IdentityKey;
            }

            return result;
        }

        /// <summary>
        /// Loads the contact associated with the account.
        /// </summary>
        private Result LoadAccountContact(IAccount account, IContact contact)
        {
            // Finds the account contact whose identity matches the responsible party, sets its
            // contact key on the Contact component and loads it. An identity key of 1 or less
            // means no responsible party, which is reported as NODATAFound.
            Result result = Result.Success;
            int identityKey = NullDefault.IntDefault;

            result += this.LoadAccountContact(account, out identityKey);

            if (result.IsSuccess)
            {
                if (identityKey > 1)
                {
                    // Get the matching contact for this account.
                    foreach (IAccountContact accountContact in account.Contacts)
                    {
                        if (accountContact.Identity.IdentityKey == identityKey)
                        {
                            contact.ContactKey = accountContact.Contact.ContactKey;

                            // The first matching account contact wins.
                            break;
                        }
                    }
                    result += contact.LoadByKey();
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                        "Resposible party is not defined for the account in LoadAccountContact().");
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the action to perform for the account service of the selected option and re-renders the services.
        /// </summary>
        private Result UpdateMoveInRequestStatus(AccountServiceAction accountServiceAction)
        {
            // The shared body of the option handlers. The account service key is the part after
            // the last underscore of the clicked control's ID; for example
            // lblServiceRequestOptionDoNotStart_42 gives 42. The first matching service gets the
            // new PerformAction, and the services section is rendered again from the cached table.
            // The scenario renderers may then adjust the action, as scenario A does for a near
            // date.
            Result result = Result.Success;

            string[] sourceIDParts = base.VContext.SourceID.Split('_');
            int accountServiceKey = 1;

            if (sourceIDParts.Length > 0)
            {
                accountServiceKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);
            }

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;

            if (account != null)
            {
                foreach (IAccountService accountService in account.AccountServices)
                {
                    if (accountService.AccountServiceKey.Equals(accountServiceKey))
                    {
                        accountService.PerformAction = accountServiceAction;
                        break;
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is null in UpdateMoveInRequestStatus().");
            }

            if (result.IsSuccess)
            {
                IMoveInSetup moveInSetup = base.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;

                if (moveInSetup != null)
                {
                    // This overload reuses the cached table, so the account services are not
                    // reloaded and the action just set is kept.
                    result += this.RenderModifyServices(account, moveInSetup);
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                        "MoveInSetup component is null in UpdateMoveInRequestStatus().");
                }
            }

            return result;
        }

        private Result RenderConfirmationPage()
        {
            // Renders the confirmation window. It clears the group area and appends, in order, the
            // old-to-new date sentence, one line per service with an action, and the setup's
            // confirmation message. Both the loaded account and the modify account are needed.
            Result result = Result.Success;

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;
            IAccount modifyAccount = base.CompList.GetByID(MODIFYACCOUNT) as IAccount;

            if(account != null && modifyAccount != null)
            {
                GroupArea modifyConfirmationGroupArea = FindControl("gaModifyConfirmationMessage") as GroupArea;

                if (modifyConfirmationGroupArea != null)
                {
                    modifyConfirmationGroupArea.Controls.Clear();

                    DynamicGUI dynamicGUI = new DynamicGUI(modifyConfirmationGroupArea);
                    dynamicGUI.SetToDefaultParent();
                    // The parent is set to the group area itself, so the first template goes
                    // directly inside it.
                    dynamicGUI.SetParent(modifyConfirmationGroupArea.ID);
                    
                    // The date sentence comes first, so it appears at the top.
                    result += this.RenderConfirmationMoveInDate(dynamicGUI, account, modifyAccount);

                    if (result.IsSuccess)
                    {
                        result += this.RenderConfirmationServices(dynamicGUI, modifyConfirmationGroupArea.ID, account, modifyAccount);
                    }
                    
                    if (result.IsSuccess)
                    {
                        // Reset after the service loop, which leaves the parent on the last
                        // service template.
                        dynamicGUI.SetParent(modifyConfirmationGroupArea.ID);
                        result += this.RenderConfirmationMessage(dynamicGUI);
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
                        "Could not find the confirmation page grouparea in RenderConfirmationPage().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is null in RenderConfirmationPage().");
            }

            return result;
        }

        private Result RenderConfirmationMessage(DynamicGUI dynamicGUI)
        {
            // Adds the setup's confirmation message only when it has text. The setup component was
            // filled by LoadMoveInSetup while the modify page was rendered; here it is only read.
            Result result = Result.Success;
            IMoveInSetup moveInSetup = base.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;

            if (moveInSetup != null)
            {
                if (moveInSetup.ModifyConfirmationMessage.Text.Length > 0)
                {
                    result += dynamicGUI.AddTextTemplate("ttModifyConfirmationMessage", "{0}", 540, DynamicGUI.ControlAlignment.Left, true);

                    if (result.IsSuccess)
                    {
                        dynamicGUI.SetParent("ttModifyConfirmationMessage");

                        // Two line breaks follow the message text.
                        result += dynamicGUI.AddLabel("lblModifyConfirmationMessage", moveInSetup.ModifyConfirmationMessage.Text + "<br><br>",
                            NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Full, true, 0, NullDefault.StringDefault, true);
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "MoveInSetup component is null in RenderConfirmationMessage().");
            }

            return result;
        }

        private Result RenderConfirmationMoveInDate(DynamicGUI dynamicGUI, IAccount account, IAccount modifyAccount)
        {
            Result result = Result.Success;
            // The sentence gets the current date and the new date in bold, followed by the service
            // address, in that order.
            string serviceAddress = NullDefault.StringDefault;

            result += account.Address.AsString(ref serviceAddress);

            if (result.IsSuccess)
            {
                result += dynamicGUI.AddTextTemplate("ttConfirmationModifyMoveInDate", "{0}", 540, DynamicGUI.ControlAlignment.Left, true);
            }

            if (result.IsSuccess)
            {
                dynamicGUI.SetParent("ttConfirmationModifyMoveInDate");
                string confirmationText = ServerApplication.Strings.LoadLocalString("ConfirmationModifyMoveInDate", this,
                    "<b>" + account.MoveInDate.ToLongDateString() + "</b>",
                    "<b>" + modifyAccount.MoveInDate.ToLongDateString() + "</b>", serviceAddress);

                result += dynamicGUI.AddLabel("lblConfirmationModifyMoveInDate", confirmationText + "<br>",
                    NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Full, true, 0, NullDefault.StringDefault, true);
            }

            return result;
        }

        private Result RenderConfirmationServices(DynamicGUI dynamicGUI, string parentGroupAreaID, IAccount account, IAccount modifyAccount)
        {
            // Adds a line only for services whose PerformAction is Reschedule, StopStart or Start.
            // None from scenarios B and D, and the CancelStart choice, add no line. The actions
            // are the ones chosen on the modify page and kept on the account's service objects.
            Result result = Result.Success;
            string ttConfirmationServiceText;

            foreach (IAccountService accountService in account.AccountServices)
            {
                if (accountService.PerformAction == AccountServiceAction.Reschedule ||
                    accountService.PerformAction == AccountServiceAction.StopStart ||
                    accountService.PerformAction == AccountServiceAction.Start)
                {
                    ttConfirmationServiceText = "ttConfirmationService" + accountService.AccountServiceKey;
                    dynamicGUI.SetParent(parentGroupAreaID);
                    // One 540-wide template per listed service. Its ID carries the account service
                    // key, so the IDs stay unique.
                    result += dynamicGUI.AddTextTemplate(ttConfirmationServiceText, "{0}", 540, DynamicGUI.ControlAlignment.Left, true);

                    if (result.IsSuccess)
                    {
                        dynamicGUI.SetParent(ttConfirmationServiceText);
                        result += this.RenderConfirmationMoveInRequest(accountService, modifyAccount, dynamicGUI);
                    }
                }
            }

            return result;
        }

        private Result RenderConfirmationMoveInRequest(IAccountService accountService, IAccount modifyAccount, DynamicGUI dynamicGUI)
        {
            // Picks the confirmation sentence by action: a reschedule with the new date, a stop
            // and start with tomorrow for the stop and the new date for the start, or otherwise a
            // restart by the same request. The restart date reads as tomorrow when the new date is
            // tomorrow or earlier. Each resource key goes through DetermineResourceString;
            // ConfirmationReschedule has no variants there and is used as is.
            Result result = Result.Success;
            string confirmationText = NullDefault.StringDefault;

            if (accountService.PerformAction == AccountServiceAction.Reschedule)
            {
                confirmationText = ServerApplication.Strings.LoadLocalString(
                    DetermineResourceString(accountService, "ConfirmationReschedule"), this,
                    accountService.ServiceOptions.MoveInRequestText,
                    modifyAccount.MoveInDate.ToShortDateString(),
                    accountService.ServiceOptions.ServiceDefinition.Service);
            }
            else if (accountService.PerformAction == AccountServiceAction.StopStart)
            {
                confirmationText = ServerApplication.Strings.LoadLocalString(
                    DetermineResourceString(accountService, "ConfirmationDifferentStopStart"),
                    this, accountService.ServiceOptions.MoveOutRequestText,
                    ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this),
                    accountService.ServiceOptions.MoveInRequestText,
                    modifyAccount.MoveInDate.ToShortDateString(),
                    accountService.ServiceOptions.ServiceDefinition.Service);
            }
            else
            {
                string scheduleDateText = NullDefault.StringDefault;
                // Compares with the date part of the new move-in date.
                if (ServerApplication.GetDateToday().AddDays(1) >= modifyAccount.MoveInDate.Date)
                {
                    scheduleDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
                }
                else
                {
                    scheduleDateText = modifyAccount.MoveInDate.ToShortDateString();
                }

                confirmationText = ServerApplication.Strings.LoadLocalString(
                    DetermineResourceString(accountService, "ConfirmationSameRestart"), this,
                    accountService.ServiceOptions.MoveInRequestText,
                    scheduleDateText, accountService.ServiceOptions.ServiceDefinition.Service);
            }

            // Each line ends with a break, so every service stands on its own line.
            result += dynamicGUI.AddLabel("lblConfirmationMoveInRequest_" + accountService.AccountServiceKey,
                confirmationText + "<br>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

            return result;
        }

        /// <summary>
        /// Closes the confirmation view with false and processes nothing.
        /// </summary>
        public Result OnClickCancelConfirmation()
        {
            Result result = Result.Success;

            result += this.CloseView(false);

            return result;
        }

        /// <summary>
        /// Commits the change. The account's services with their chosen PerformAction values, the
        /// new date from the modify account, and the contact with any cleared seasonal address go
        /// to ProcessModifyMoveIn. On success the modal view closes through
        /// OnCloseModifyMoveInAccount, with the account as argument.
        /// </summary>
        public Result OnClickContinueConfirmation()
        {
            Result result = Result.Success;

            IAccount account = base.CompList.GetByID(ACCOUNT) as IAccount;
            IAccount modifyAccount = base.CompList.GetByID(MODIFYACCOUNT) as IAccount;
            IContact contact = base.CompList.GetByID(CONTACT) as IContact;

            if (account != null && modifyAccount != null && contact != null)
            {
                // Processing runs on the loaded account; the modify account supplies only the
                // date.
                result += account.ProcessModifyMoveIn(account.AccountServices, modifyAccount.MoveInDate, contact);

                if (result.IsSuccess)
                {
                    result += base.CloseModalView("OnCloseModifyMoveInAccount", account);
                }
                else
                {
                    // On failure the message is shown and added to the result. The window still
                    // closes, and the error text goes to the caller.
                    result += base.OpenMessageBox(result.Description, CmdShowMessageBox.MessageBoxType.MsgBoxError, "Modify Move-In Account");
                    result += base.CloseModalView("OnCloseModifyMoveInAccount", result.Description);
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account/Contact component is null in OnClickContinueConfirmation().");
            }

            return result;
        }

        /// <summary>
        /// Closes the modal view with true and forwards whatever arguments it received: the account
        /// on success, or the error text on failure.
        /// </summary>
        public Result OnCloseModifyMoveInAccount(params object[] account)
        {
            Result result = Result.Success;

            if ((account != null) && (account.Length > 0))
            {
                result += this.CloseModalView(true, account);
            }
            else
            {
                result += this.CloseModalView(true, account);
            }

            return result;
        }
        #endregion Core Methods

        #region Help Links

        /// <summary>
        /// Reads the knowledge base key from the clicked help label's ID, after the last
        /// underscore; for example lblHelpLink5_12 gives 12. It opens the entry unless the key is 0
        /// or 1.
        /// </summary>
        public Result OnClickHelpLink()
        {
            Result objResult = Result.Success;
            string[] sourceIDParts = VContext.SourceID.Split('_');
            int knowledgeBaseKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);

            // Both 0 and 1 are skipped here.
            if (knowledgeBaseKey != 1 && knowledgeBaseKey != 0)
            {
                objResult += DisplayKnowledgebaseDetails(knowledgeBaseKey);
            }

            return objResult;
        }

        /// <summary>
        /// The variant that receives the knowledge base key as a string rule parameter, as the
        /// learn-more buttons carry it; only key 1 is skipped.
        /// </summary>
        public Result OnClickHelpLink(string p_sKnowledgeBaseKey)
        {
            Result objResult = Result.Success;

            int knowledgeBaseKey = Converter.CastToInt(p_sKnowledgeBaseKey);
            if (knowledgeBaseKey != 1)
            {
                objResult += DisplayKnowledgebaseDetails(knowledgeBaseKey);
            }
            return objResult;
        }

        private Result DisplayKnowledgebaseDetails(int p_iKnowledgeBaseKey)
        {
            // Loads the knowledge base entry by key and opens it according to its type. A failed
            // load or a missing record becomes an error Result.
            Result objResult = Result.Success;

            IKnowledgeBase objKnowledgeBase = NewComponent(KNOWLEDGEBASE_MONIKER, CurrentUser) as IKnowledgeBase;

            if (objKnowledgeBase != null)
            {
                objKnowledgeBase.KnowledgeBaseKey = p_iKnowledgeBaseKey;
                objResult += objKnowledgeBase.LoadByKey();

                if (objResult.IsSuccess)
                {
                    if (!objResult.IsNoDataFound)
                    {
                        objResult += this.OpenKnowledgeBaseHelpLink(ref objKnowledgeBase);
                    }
                    else
                    {
                        objResult += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
                           "No data found for knowledgebase in DisplayKnowledgebaseDetails().");

                    }
                }
                else
                {
                    objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                       "Load failed for knowledgebase in DisplayKnowledgebaseDetails().");
                }
            }
            else
            {
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Null component for KnowledgeBase in DisplayKnowledgebaseDetails().");
            }

            return objResult;
        }

        private Result OpenKnowledgeBaseHelpLink(ref IKnowledgeBase p_objKnowledgeBase)
        {
            Result objResult = Result.Success;

            // URL entries open their attached data directly. File and file path entries are
            // trimmed and have their backslashes turned into forward slashes, so " docs\help.pdf"
            // becomes "docs/help.pdf". Rich text entries replace Text with the filtered text and
            // show it in a text window. Any other type does nothing and returns Success.
            switch (p_objKnowledgeBase.Type)
            {
                // URL
                case (Welririx.CRM.Type.URL):
                    objResult += this.OpenBrowserWindow(p_objKnowledgeBase.AttachedData);
                    break;
                // File
                case (Welririx.CRM.Type.File):
                case (Welririx.CRM.Type.FilePath):
                    objResult += this.OpenBrowserWindow(p_objKnowledgeBase.AttachedData.Trim().Replace(@"\", "/"));
                    break;
                // Rich Text
                case (Welririx.CRM.Type.RichText):
                    // The filtered text overwrites Text on the component in memory before it is
                    // shown.
                    p_objKnowledgeBase.Text = p_objKnowledgeBase.GetFilteredText();
                    objResult += this.OpenTextWindow(p_objKnowledgeBase.Text);
                    break;
            }
            return objResult;
        }

        private Result OpenBrowserWindow(string p_sKnowledgeBaseURL)
        {
            Result objResult = Result.Success;
            // Opens the address as an 800 by 600 child browser window.
            objResult += Page.AddCommand(new CmdOpenChildBrowser(p_sKnowledgeBaseURL, 800, 600));
            return objResult;
        }

        private Result OpenTextWindow(string p_sKnowledgeBaseText)
        {
            Result objResult = Result.Success;
            // Shows the text in an 800 by 600 text-window message box titled Move In Account.
            objResult += OpenMessageBox(p_sKnowledgeBaseText,
               CmdShowMessageBox.MessageBoxType.MsgBoxTextWindow, 800, 600, true, "Move In Account");
            return objResult;
        }

        #endregion Help Links
    }
}
