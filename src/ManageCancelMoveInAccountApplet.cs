/*
 * Runs the modal flow that cancels an account's move-in, with a cancel page and a confirmation
 * page chosen by a page name kept in applet state. InitView opens the cancel window only for an
 * account with no paid deposit demand or active balance, and InitialLoad later reads the saved
 * page name to pick a renderer. The cancel page builds a DataTable of move-in service requests or
 * work orders per account service and caches it in state. It renders each service with scenario A,
 * B or C, and each scenario sets the service's PerformAction, which the Yes and No handlers change
 * before re-rendering. The confirmation page lists the services marked Cancel or ScheduleStop, and
 * continuing passes them to ProcessCancelMoveIn; knowledge base help links open browser or text
 * windows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.AssetManagement;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.WorkManagement.Condition;
using Welririx.WorkManagement.Activity;
using Button = Welririx.UI.Web.Controls.Button;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.Billing
{
	/// <summary>
	/// Applet behind the cancel move-in pages. Components are shared between methods through
	/// CompList under the ids below, and values that must survive postbacks (the current page name
	/// and the move-in request table) go through SaveStateValue and GetStateValue.
	/// </summary>
	public class ManageCancelMoveInAccountApplet : ChildVisualApplet
	{
		#region Private Fields
		/// <summary>
		/// CompList ids under which SetDefaultValues registers its components; every later GetByID
		/// lookup must use the same id or it gets null and reports a NULLComponent error.
		/// </summary>
		private const string ACCOUNT						= "Account";
		private const string MOVEINSETUP					= "MoveInSetup";
		private const string SERVICEREQUESTS				= "ServiceRequests";
		private const string WORKORDERS						= "WorkOrders";
		
		/// <summary>
		/// Monikers passed to NewComponent to create each business component; a moniker that
		/// creates nothing makes the following "as" cast yield null.
		/// </summary>
		private const string ACCOUNT_MONIKER				= "Welririx.Billing.Account";
		private const string MOVEINHELPS_MONIKER			= "Welririx.Billing.MoveInHelpCollection";
		private const string MOVEINSETUP_MONIKER			= "Welririx.Billing.MoveInSetup";
		private const string MOVEINSETUPS_MONIKER			= "Welririx.Billing.MoveInSetupCollection";
		private const string KNOWLEDGEBASE_MONIKER			= "Welririx.CRM.KnowledgeBase";
		private const string SERVICEREQUEST_MONIKER			= "Welririx.CRM.ServiceRequest";
		private const string SERVICEREQUESTS_MONIKER		= "Welririx.CRM.ServiceRequestCollection";
		private const string WORKORDER_MONIKER				= "Welririx.WorkManagement.WorkOrder";
		private const string WORKORDERS_MONIKER				= "Welririx.WorkManagement.WorkOrderCollection";
		
		/// <summary>
		/// Page and control file names, joined to PagePath with '/'. PAGE and CONFIRMATION_PAGE are
		/// also the values stored under PAGE_STATEVALUE that InitialLoad compares against.
		/// </summary>
		private const string PAGE							= "ManageCancelMoveInAccount.aspx";
		private const string BLANK_PAGE						= "MoveInAccountBlank.ascx";
		private const string CONFIRMATION_PAGE				= "MoveInAccountCancelConfirmation.aspx";
		private const string MOVEINEXCEPTION_PAGE			= "MoveInAccountModifyException.ascx";
		private const string SERVICEREQUESTS_PAGE			= "MoveInAccountModifyServiceRequests.aspx";
		private const string WORKORDERS_PAGE				= "MoveInAccountModifyWorkOrders.aspx";

		/// <summary>
		/// State keys: MOVEINREQUEST_STATEVALUE holds the cached move-in request DataTable and
		/// PAGE_STATEVALUE the name of the page that was last opened; CleanUpStateSettings clears
		/// both.
		/// </summary>
		private const string MOVEINREQUEST_STATEVALUE		= "MoveInRequests";
		private const string PAGE_STATEVALUE				= "PageName";
		
		/// <summary>
		/// Window sizes passed to OpenWindow and OpenModalWindow, plus the width given to every
		/// text template in the services section.
		/// </summary>
		private const int MOVEINACCOUNT_WIDTH				= 870;
		private const int MOVEINACCOUNT_HEIGHT				= 750;
		private const int CONFIRMATION_WIDTH				= 665;
		private const int CONFIRMATION_HEIGHT				= 440;
		private const int SERVICESTEXT_WIDTH				= 739;
		#endregion

		#region Custom Data Types
		/// <summary>
		/// Codes attached to the error Results this applet raises, so a caller can tell a null
		/// component, a failed operation, a failed load, missing data and a missing control apart.
		/// </summary>
		public struct ResultCodesApplet
		{
			public static long NULLComponent				= 0;
			public static long FAILEDOperation				= 1;
			public static long FAILEDLoad					= 2;
			public static long NODATAFound					= 3;
			public static long NOTFOUNDControl				= 4;
			public static long UNABLEToReadResourceFile		= 5;
		}
		
		/// <summary>
		/// Picks the text that RenderCancelMoveInException shows; None makes it swap in the blank
		/// control instead.
		/// </summary>
		private enum CancelMoveInExceptionType
		{
			None,
			AdministrativeHold,
			BillsAlreadyCreated,
			AlreadyMovedIn,
			HasAccountTransactions
		}
		
		/// <summary>
		/// The member names are also used, through ToString, as the resource string ids
		/// "Yesterday", "Today" and "Tomorrow", so renaming a member changes which localized string
		/// is loaded.
		/// </summary>
		private enum MoveInDay
		{
			None,
			Yesterday,
			Today,
			Tomorrow
		}
		
		/// <summary>
		/// Stored by name in the MoveInRequestType column and read back with Enum.Parse in
		/// RenderCancelMoveInRequest, so renaming a member breaks rows already cached in state.
		/// </summary>
		private enum RequestType
		{
			None,
			ServiceRequest,
			WorkOrder
		}
		#endregion
		
		#region Public Properties
		protected override string PageUrl
		{
			get
			{
				// Absolute path of the cancel page; InitView opens it, and PAGE alone (without the
				// path) is what gets saved as the page name.
				return this.PagePath + '/' + PAGE;
			}
		}
		
		#endregion

		#region Public Methods
		/// <summary>
		/// Sets the default components of the page.
		/// </summary>
		/// <doc-tag>Methods (Protected)</doc-tag>
		protected override Result SetDefaultValues()
		{
			// Calls the base first and creates the components only if it succeeded. A component
			// that cannot be created is skipped without an error here; the methods that later look
			// it up report the NULLComponent error.
			Result result = Result.Success;
			
			result += base.SetDefaultValues();
			
			if(result.IsSuccess)
			{
				// The account is created empty here and filled in by InitView through AccountKey
				// and LoadByKey.
				IAccount account = ServerApplication.NewComponent(ACCOUNT_MONIKER, this.CurrentUser) as IAccount;
				
				if(account != null)
				{
					this.CompList.Add(account, ACCOUNT);
				}			
				
				IMoveInSetup moveInSetup = ServerApplication.NewComponent(MOVEINSETUP_MONIKER, this.CurrentUser) as IMoveInSetup;
				
				if(moveInSetup != null)
				{
					this.CompList.Add(moveInSetup, MOVEINSETUP);
				}
				
				// These two collections are shared holders: the multi-row branches of
				// LoadAccountServiceServiceRequests and LoadAccountServiceWorkOrders refill them
				// for the list pages they open.
				IServiceRequestCollection serviceRequests = ServerApplication.NewComponent(SERVICEREQUESTS_MONIKER, this.CurrentUser) as IServiceRequestCollection;
				
				if(serviceRequests != null)
				{
					this.CompList.Add(serviceRequests, SERVICEREQUESTS);
				}
				
				IWorkOrderCollection workOrders = ServerApplication.NewComponent(WORKORDERS_MONIKER, this.CurrentUser) as IWorkOrderCollection;
				
				if(workOrders != null)
				{
					this.CompList.Add(workOrders, WORKORDERS);
				}				
			}
			
			return result;
		}

		/// <summary>
		/// Cleans up the State of the page.
		/// </summary>
		/// <doc-tag>Methods (Protected)</doc-tag>
		protected override void CleanUpStateSettings()
		{
			// Clearing the cached request table means the next opening rebuilds it from the
			// account's current services instead of reusing rows from an earlier session.
			base.CleanUpStateSettings();
			
			this.ClearStateValue(PAGE_STATEVALUE);
			this.ClearStateValue(MOVEINREQUEST_STATEVALUE);
		}

		/// <summary>
		/// Setup the view.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result InitView(int accountKey)
		{
			// Entry point called with the account key; it loads the account and then either opens
			// the cancel window or shows a warning, so nothing is rendered here directly.
			Result result = Result.Success;
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				// The key is set before LoadByKey because the load reads it from the component.
				account.AccountKey = accountKey;
				result += account.LoadByKey();
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Unable to retrieve the Account component from complist in InitView().");
			}
			
			// The account is dereferenced in this block, so it depends on the error added in the
			// null branch leaving the result unsuccessful.
			if(result.IsSuccess)
			{
				// The cancel window opens only when both PaidDepositDemand and ActiveBalance equal
				// NullDefault.DecimalDefault; any other value of either one shows the
				// BalanceNotZero warning with the Title string as its caption instead.
				if((account.PaidDepositDemand == NullDefault.DecimalDefault) && 
					(account.ActiveBalance == NullDefault.DecimalDefault))
				{
					result += this.OpenWindow(this.PageUrl, MOVEINACCOUNT_WIDTH, MOVEINACCOUNT_HEIGHT);
					// Saved after opening so that the InitialLoad of the new window finds PAGE and
					// renders the cancel page.
					this.SaveStateValue(PAGE_STATEVALUE, PAGE);				
				}
				else
				{
					string message = NullDefault.StringDefault;
					string title = NullDefault.StringDefault;

					result += ServerApplication.Strings.LoadLocalString(ref message, this, "BalanceNotZero");
					result += ServerApplication.Strings.LoadLocalString(ref title, this, "Title");
					
					result += this.OpenMessageBox(message,CmdShowMessageBox.MessageBoxType.Warning,
						title, NullDefault.StringDefault, null, null);
				}
			}
			
		   return result;
		}
		

		/// <summary>
		/// Content of the control gets rendered here.
		/// Users can choose to override this method entirely to create their own rendering.
		/// </summary>
		/// <doc-tag>Methods (Protected)</doc-tag>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			
			result += base.InitialLoad();
			
			if(result.IsSuccess)
			{
				// The page name decides what to render. A null value, or a list page name such as
				// SERVICEREQUESTS_PAGE or WORKORDERS_PAGE, matches neither branch and renders
				// nothing here.
				object pageName = this.GetStateValue(PAGE_STATEVALUE);
				
				if(pageName != null)
				{
					if(pageName.Equals(PAGE))
					{
						result += RenderCancelMoveInPage();
					}
					else if(pageName.Equals(CONFIRMATION_PAGE))
					{
						result += RenderConfirmationPage();
					}
				}
			}
		
			return result;
		}
		
		/// <summary>
		/// Closes the Cancel Move In Account applet.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickCancelMoveInClose()
		{
			Result result = Result.Success;
			
			// Closes the cancel window without running any callback rule or changing the account.
			result += this.CloseModalView();
			
			return result;
		}
		
		/// <summary>
		/// Navigates to the Cancel Confirmation page. 
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickCancelMoveInDone()
		{
			Result result = Result.Success;
			
			// Opens the confirmation window over the cancel window, titled with the
			// ConfirmationTitle resource string.
			result += this.OpenModalWindow(this.PagePath + '/' + CONFIRMATION_PAGE, CONFIRMATION_WIDTH, CONFIRMATION_HEIGHT,
				ServerApplication.Strings.LoadLocalString("ConfirmationTitle", this));
			// Switching the saved page name makes the next InitialLoad render the confirmation
			// page instead of the cancel page.
			this.SaveStateValue(PAGE_STATEVALUE, CONFIRMATION_PAGE);
			
			return result;
		}
		
		/// <summary>
		/// Opens the service request or work order associated with the move-in request.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickMoveInRequestDetails()
		{
			Result result = Result.Success;
			
			// The clicked control's ID ends in "_" plus the account service key; for example
			// "lblServiceRequestB1_42" splits into "lblServiceRequestB1" and "42", giving key 42.
			string[] sourceIDParts = this.VContext.SourceID.Split('_');
			int accountServiceKey = 1;
			RequestType moveInRequestType = RequestType.None;

			if(sourceIDParts.Length > 0)
			{
				accountServiceKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);
			}
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				// Decides the request type with the same precedence as BuildMoveInRequests: a
				// MoveInRequestType key above 1 means service request, else a MoveInWOActivity
				// definition key above 1 means work order. A matching service with neither leaves
				// None, and then nothing opens.
				foreach(IAccountService accountService in account.AccountServices)
				{
					if(accountService.AccountServiceKey.Equals(accountServiceKey))
					{
						if(accountService.ServiceOptions.MoveInRequestType.RequestTypeKey > 1)
						{
							moveInRequestType = RequestType.ServiceRequest;
							break;
						}
						else if(accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey > 1)
						{
							moveInRequestType = RequestType.WorkOrder;							
							break;
						}
						else
						{
							break;
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Account component is null in OnClickMoveInRequestDetails().");
			}

			if(result.IsSuccess)
			{
				// The table is the one RenderCancelServices cached in state; without it there is
				// no way to map the service to request numbers, so an error is raised.
				DataTable moveInRequestDataTable = this.GetStateValue(MOVEINREQUEST_STATEVALUE) as DataTable;

				if(moveInRequestDataTable != null)
				{
					// Returns every row for this service, which is one row per position that had a
					// request, or a single row for a service without positions.
					DataRow[] moveInRequestDataRows = moveInRequestDataTable.Select("AccountServiceKey = " + accountServiceKey);
				
					if((moveInRequestDataRows != null) && (moveInRequestDataRows.Length > 0))
					{
						// With RequestType.None neither branch runs, so the click does nothing
						// even when rows exist.
						if(moveInRequestType == RequestType.ServiceRequest)
						{
							result += LoadAccountServiceServiceRequests(moveInRequestDataRows);
						}
						else if(moveInRequestType == RequestType.WorkOrder)
						{
							result += LoadAccountServiceWorkOrders(moveInRequestDataRows);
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
		
		/// <summary>
		/// Schedules stop on service.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickNoCancelService()
		{
			Result result = Result.Success;
			
			// "No" clears the action to None; the re-render done by UpdateMoveInRequestStatus then
			// lets the scenario methods apply their default action again.
			result += UpdateMoveInRequestStatus(AccountServiceAction.None);
			
			return result;
		}
		
		/// <summary>
		/// Cancels service.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickYesCancelService()
		{
			Result result = Result.Success;
			
			// "Yes" marks the clicked service for cancellation, and the re-render then shows the
			// cancel instructions for it.
			result += UpdateMoveInRequestStatus(AccountServiceAction.Cancel);

			return result;
		}
		
		/// <summary>
		/// Closes the cancel move-in account control.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnCloseCancelMoveInAccount(params object[] account)
		{
			// Its name matches the rule that OnClickContinueConfirmation passes to CloseModalView
			// together with the account or a failure description; it hands the arguments it
			// receives on to CloseModalView with true.
			Result result = Result.Success;
			
			if(account != null && account.Length > 0)
			{
				result += this.CloseModalView(true, account);
			}
			else
			{
				result += this.CloseModalView(true, account);
			}
			
			return result;
		}
		#endregion
		
		#region Private Methods
		/// <summary>
		/// Builds the account service move-in request with position.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildAccountServicePositionServiceRequest(IAccountService accountService,
			IServiceRequestCollection serviceRequests, ref DataTable moveInRequestDataTable)
		{
			// For each position, finds the asset currently at that position, queries the service
			// requests for the account, service address, asset and move-in request type, and adds
			// one row holding the first request found. For example, a service with two positions
			// that both have requests yields two rows with the same AccountServiceKey.
			Result result = Result.Success;
			int assetKey;
			
			foreach(IAccountServicePosition accountServicePosition in accountService.AccountServicePositions)
			{
				assetKey = 1;
				
				// GetAsset returns 1 when there is no Asset Management license or no current
				// asset, and the query then runs with asset key 1.
				result += this.GetAsset(accountServicePosition.Address.AddressKey, accountServicePosition.Position,
					accountServicePosition.AssetType, out assetKey);
				
				if(result.IsSuccess)
				{
					// The collection is reused for every position, so it is cleared before each
					// query; this keeps index 0 from referring to the previous position's
					// requests.
					result += serviceRequests.Clear();
				}
				
				if(result.IsSuccess)
				{
					result += serviceRequests.GetAllServiceRequests(accountService.Account.AccountKey, accountService.Account.Address.AddressKey,
						assetKey, accountService.ServiceOptions.MoveInRequestType.RequestTypeKey);
				}
				
				// Only the first request returned becomes a row, and a position with no requests
				// adds nothing; the work order number column gets 1.
				if(result.IsSuccess && serviceRequests.Count > 0)
				{
					result += BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
						accountService.ServiceOptions.ServiceOptionsKey, serviceRequests[0].ServiceRequestNumber,
						1, RequestType.ServiceRequest);
				}
				
				// The first failure stops the loop; rows already added for earlier positions stay
				// in the table.
				if(!result.IsSuccess)
				{
					break;
				}
			}			

			return result;
		}
		
		/// <summary>
		/// Builds the account service work order with position.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildAccountServicePositionWorkOrder(IAccountService accountService,
			IWorkOrderCollection workOrders, ref DataTable moveInRequestDataTable)
		{
			// Same per-position walk as the service request version, except that the work order
			// query takes the address, asset and move-in activity definition but no account key,
			// and the service request number column gets 1.
			Result result = Result.Success;
			int assetKey;
			
			foreach(IAccountServicePosition accountServicePosition in accountService.AccountServicePositions)
			{
				assetKey = 1;
				
				result += this.GetAsset(accountServicePosition.Address.AddressKey, accountServicePosition.Position,
					accountServicePosition.AssetType, out assetKey);
				
				if(result.IsSuccess)
				{
					result += workOrders.Clear();
				}
				
				if(result.IsSuccess)
				{
					result += workOrders.GetWorkOrders(accountService.Account.Address.AddressKey,
						assetKey, accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey);
				}
				
				if(result.IsSuccess && workOrders.Count > 0)
				{
					result += BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
						accountService.ServiceOptions.ServiceOptionsKey, 1, workOrders[0].WorkOrderNumber,
						RequestType.WorkOrder);
				}
				
				if(!result.IsSuccess)
				{
					break;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds the account service move-in service request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildAccountServiceServiceRequest(IAccountService accountService,
			IServiceRequestCollection serviceRequests, ref DataTable moveInRequestDataTable)
		{
			// Used for a service without positions: a single query with asset key 1, adding at
			// most one row from the first request returned.
			Result result = Result.Success;
			
			result += serviceRequests.Clear();
			
			if(result.IsSuccess)
			{
				result += serviceRequests.GetAllServiceRequests(accountService.Account.AccountKey,
					accountService.Account.Address.AddressKey, 1, accountService.ServiceOptions.MoveInRequestType.RequestTypeKey);
			}
				
			if(result.IsSuccess && serviceRequests.Count > 0)
			{
				result += BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
					accountService.ServiceOptions.ServiceOptionsKey, serviceRequests[0].ServiceRequestNumber,
					1, RequestType.ServiceRequest);
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds the account service move-in work order.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildAccountServiceWorkOrder(IAccountService accountService,
			IWorkOrderCollection workOrders, ref DataTable moveInRequestDataTable)
		{
			// Position-free counterpart for work orders: a single query with asset key 1, adding
			// at most one row from the first work order returned.
			Result result = Result.Success;
			
			result += workOrders.Clear();
			
			if(result.IsSuccess)
			{
				result += workOrders.GetWorkOrders(accountService.Account.Address.AddressKey,
					1, accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey);
			}
			
			if(result.IsSuccess && workOrders.Count > 0)
			{
				result += BuildMoveInRequest(ref moveInRequestDataTable, accountService.AccountServiceKey,
					accountService.ServiceOptions.ServiceOptionsKey, 1, workOrders[0].WorkOrderNumber,
					RequestType.WorkOrder);
			}

			return result;
		}
		
		/// <summary>
		/// Builds the move-in request and stores it in a data table.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildMoveInRequest(ref DataTable moveInRequestDataTable, int accountServiceKey,
			int serviceOptionKey, int serviceRequestNumber, int workOrderNumber, RequestType moveInRequestType)
		{
			Result result = Result.Success;
			
			try
			{
				// The column names must match the schema built in CreateMoveInRequest; a table
				// lacking one of them throws here and becomes a FAILEDOperation error.
				DataRow moveInRequestDataRow = moveInRequestDataTable.NewRow();

				moveInRequestDataRow["AccountServiceKey"] = accountServiceKey;
				moveInRequestDataRow["ServiceOptionKey"] = serviceOptionKey;
				// Callers pass 1 for whichever of the service request number and the work
				// order number does not apply. For example, a service request row holds (service
				// request number, 1) and a work order row holds (1, work order number).
				moveInRequestDataRow["ServiceRequestNumber"] = serviceRequestNumber;
				moveInRequestDataRow["WorkOrderNumber"] = workOrderNumber;
				// Stored as the enum name, for example "ServiceRequest", so
				// RenderCancelMoveInRequest can parse it back.
				moveInRequestDataRow["MoveInRequestType"] = moveInRequestType.ToString();

				moveInRequestDataTable.Rows.Add(moveInRequestDataRow);
				// Commits the new row at once, so the cached table keeps no pending row changes
				// between postbacks.
				moveInRequestDataTable.AcceptChanges();
			}
			catch(Exception ex)
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
					"Could not add move-in request record to the datatable in BuildMoveInRequest().", ex);
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds the move-in requests.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildMoveInRequests(IAccount account, ref DataTable moveInRequestDataTable)
		{
			// Reloads the account's services and adds rows for those that have a move-in request
			// configured. The same AccountServices objects are the ones that rendering, the Yes
			// and No handlers and ProcessCancelMoveIn later read PerformAction from.
			Result result = Result.Success;
			
			result += account.AccountServices.Clear();
			account.AccountServices.MaxRecords = 0;
			
			if(result.IsSuccess)
			{
				// NullDefault.DateTimeDefault is passed as the date argument of
				// LoadAccountServices.
				result += account.AccountServices.LoadAccountServices(account.AccountKey, NullDefault.DateTimeDefault);
			}
			
			if(result.IsSuccess)
			{
				// Unlike the position loops, a failing service does not stop this loop; its error
				// is accumulated and the remaining services are still processed.
				foreach(IAccountService accountService in account.AccountServices)
				{
					// The service request type wins when both are configured; a service with
					// neither a request type key nor an activity definition key above 1 adds no
					// row and is later left out of the services section.
					if(accountService.ServiceOptions.MoveInRequestType.RequestTypeKey > 1)
					{
						result += BuildMoveInServiceRequest(accountService, ref moveInRequestDataTable);
					}
					else if(accountService.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey > 1)
					{
						result += BuildMoveInWorkOrder(accountService, ref moveInRequestDataTable);
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Builds the move-in service request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildMoveInServiceRequest(IAccountService accountService, ref DataTable moveInRequestDataTable)
		{
			Result result = Result.Success;
			
			// A new collection is created for each service, so no query results carry over from
			// one service to the next.
			IServiceRequestCollection serviceRequests = ServerApplication.NewComponent(SERVICEREQUESTS_MONIKER,
				this.CurrentUser) as IServiceRequestCollection;
			
			if(serviceRequests != null)
			{
				// Services with positions search per position asset; those without search once
				// with asset key 1.
				if(accountService.AccountServicePositions.Count > 0)
				{
					result += BuildAccountServicePositionServiceRequest(accountService, serviceRequests, ref moveInRequestDataTable);
				}
				else
				{
					result += BuildAccountServiceServiceRequest(accountService, serviceRequests, ref moveInRequestDataTable);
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
		/// Builds the move-in work order.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result BuildMoveInWorkOrder(IAccountService accountService, ref DataTable moveInRequestDataTable)
		{
			Result result = Result.Success;
			
			IWorkOrderCollection workOrders = ServerApplication.NewComponent(WORKORDERS_MONIKER,
				this.CurrentUser) as IWorkOrderCollection;
			
			if(workOrders != null)
			{
				if(accountService.AccountServicePositions.Count > 0)
				{
					result += BuildAccountServicePositionWorkOrder(accountService, workOrders, ref moveInRequestDataTable);
				}
				else
				{
					result += BuildAccountServiceWorkOrder(accountService, workOrders, ref moveInRequestDataTable);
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
		/// Creates the color group area for a service.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result CreateColorGroupArea(string controlID, string title, ColorGroupArea.TitleBarColor titleBarColor,
			out ColorGroupArea createColorGroupAreaControl)
		{
			Result result = Result.Success;
			
			// Builds the titled box that holds one service's text. A TitleBarColor of None falls
			// back to Gray, and every box gets the same width, border settings and a header button
			// string of "btnLearnMore". The result is always Success.
			createColorGroupAreaControl = new ColorGroupArea();
			createColorGroupAreaControl.ID = controlID;
			createColorGroupAreaControl.Title = title;
			
			if(titleBarColor == ColorGroupArea.TitleBarColor.None)
			{
				titleBarColor = ColorGroupArea.TitleBarColor.Gray;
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
		/// Creates the button.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result CreateButton(string controlID, string buttonText, string clickRuleId, bool validatePageControls, string leftPixs,
			string downImageUrl, string overImageUrl, string upImageUrl, string toolTip, out Button buttonControl)
		{
			Result result = Result.Success;
			
			// Builds a button whose ClickRuleId names the public handler that runs when it is
			// clicked; the result is always Success.
			buttonControl							= new Button();
			buttonControl.ID						= controlID;
			buttonControl.ButtonText				= buttonText;
			buttonControl.ClickRuleId				= clickRuleId;
			buttonControl.ValidatesPageControls		= validatePageControls;
			buttonControl.Style["Left"]				= leftPixs;
			buttonControl.DownImageUrl				= downImageUrl;
			buttonControl.OverImageUrl				= overImageUrl;
			buttonControl.UpImageUrl				= upImageUrl;
			buttonControl.ToolTip					= toolTip;
			
			return result;
		}
		
		/// <summary>
		/// Creates the move in request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result CreateMoveInRequest(out DataTable moveInRequestDataTable)
		{
			Result result = Result.Success;
			
			// The table is assigned before the try block, so the caller gets a non-null table even
			// when adding a column fails and an error is returned.
			moveInRequestDataTable = new DataTable();
			
			try
			{
				// Five columns: the account service key used in every Select filter, the service
				// option key, the two request numbers (1 in whichever one does not apply), and the
				// request type name.
				moveInRequestDataTable.Columns.Add(new DataColumn("AccountServiceKey", typeof(int)));
				moveInRequestDataTable.Columns.Add(new DataColumn("ServiceOptionKey", typeof(int)));
				moveInRequestDataTable.Columns.Add(new DataColumn("ServiceRequestNumber", typeof(int)));
				moveInRequestDataTable.Columns.Add(new DataColumn("WorkOrderNumber", typeof(int)));
				moveInRequestDataTable.Columns.Add(new DataColumn("MoveInRequestType", typeof(string)));
			}
			catch(Exception ex)
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Could not create the move-in requests datatable in CreateMoveInRequest().", ex);
			}
			
			return result;
		}

		/// <summary>
		/// Gets the current asset for the position.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result GetAsset(int addressKey, int position, ServiceDefinitionAssetType assetType, out int assetKey)
		{
			Result result = Result.Success;
			
			// 1 is the result whenever no asset is found: without the Asset Management license, or
			// when GetCurrentAsset reports no data.
			assetKey = 1;
			
			if(this.CurrentUser.HasLicense("Asset Management"))
			{
				ILocationHistory locationHistory = ServerApplication.NewComponent("Welririx.AssetManagement.LocationHistory", 
					this.CurrentUser) as ILocationHistory;
				
				if(locationHistory != null)
				{
					// The asset type enum is cast to its int value for the lookup.
					result += locationHistory.GetCurrentAsset(addressKey, position, (int)assetType);
					
					// Only a successful lookup that found data replaces the default key with the
					// current asset's key.
					if(result.IsSuccess && !(result.IsNoDataFound))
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
		/// Loads the corresponding Service Requests for the account service.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result LoadAccountServiceServiceRequests(DataRow[] moveInRequestDataRows)
		{
			Result result = Result.Success;

			// One row opens the service request viewer child applet directly with that number.
			// Several rows load each request into the shared CompList collection and open the list
			// page instead. For example, a service with three positions that each have a request
			// gives three rows and the list page.
			if(moveInRequestDataRows.Length == 1)
			{
				result += this.CallChildApplet("Welririx.CRM.SRInfoViewerChildApplet", null,
					Converter.CastToInt(moveInRequestDataRows[0]["ServiceRequestNumber"]));
			}
			else
			{
				IServiceRequestCollection serviceRequests = this.CompList.GetByID(SERVICEREQUESTS) as IServiceRequestCollection;
				
				if(serviceRequests != null)
				{
					result += serviceRequests.Clear();
					
					if(result.IsSuccess)
					{
						foreach(DataRow row in moveInRequestDataRows)
						{
							// Each row gets its own loadResult. A missing or failed request adds
							// an error to result, and loadResult is merged in after, so the loop
							// still visits the remaining rows while the list page stays closed.
							Result loadResult = Result.Success;
							IServiceRequest serviceRequest = ServerApplication.NewComponent(SERVICEREQUEST_MONIKER,
								this.CurrentUser) as IServiceRequest;
							
							if(serviceRequest != null)
							{
								serviceRequest.ServiceRequestNumber = Converter.CastToInt(row["ServiceRequestNumber"]);
								loadResult += serviceRequest.LoadByKey();
								
								if(loadResult.IsSuccess)
								{								
									if(!loadResult.IsNoDataFound)
									{
										// Only requests that were found are added; a failed Add is
										// carried in loadResult and merged at the end of the
										// iteration.
										loadResult += serviceRequests.Add(serviceRequest);
									}
									else
									{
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
							
							result += loadResult;
						}
					
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
						"ServiceRequest Collection component is null in LoadAccountServiceServiceRequests().");		
				}
				
				// The list window opens only when every row loaded; any error recorded in the loop
				// keeps it closed.
				if(result.IsSuccess)
				{
					result += this.OpenModalWindow(this.PagePath + '/' + SERVICEREQUESTS_PAGE, 691, 211, 
						ServerApplication.Strings.LoadLocalString("ServiceRequestsTitle", this));
					// The list page name replaces the saved page name; InitialLoad has no branch
					// for it, so it renders nothing on that page.
					this.SaveStateValue(PAGE_STATEVALUE, SERVICEREQUESTS_PAGE);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Loads the corresponding Work Orders for the account service.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result LoadAccountServiceWorkOrders(DataRow[] moveInRequestDataRows)
		{
			Result result = Result.Success;

			// Mirrors the service request version: one row opens the work order viewer applet
			// directly, and several rows fill the shared collection and open the work order list
			// page.
			if(moveInRequestDataRows.Length == 1)
			{
				result += this.CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet", null,
					Converter.CastToInt(moveInRequestDataRows[0]["WorkOrderNumber"]));
			}
			else
			{
				IWorkOrderCollection workOrders = this.CompList.GetByID(WORKORDERS) as IWorkOrderCollection;
				
				if(workOrders != null)
				{
					result += workOrders.Clear();
					
					if(result.IsSuccess)
					{
						foreach(DataRow row in moveInRequestDataRows)
						{
							// Per-row loadResult, merged at the end of each iteration so that
							// every row is still attempted after an error.
							Result loadResult = Result.Success;
							IWorkOrder workOrder = ServerApplication.NewComponent(WORKORDER_MONIKER,
								this.CurrentUser) as IWorkOrder;
							
							if(workOrder != null)
							{
								workOrder.WorkOrderNumber = Converter.CastToInt(row["WorkOrderNumber"]);
								loadResult += workOrder.LoadByKey();
								
								if(loadResult.IsSuccess)
								{								
									if(!loadResult.IsNoDataFound)
									{
										loadResult += workOrders.Add(workOrder);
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
							
							result += loadResult;
						}
					
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
						"WorkOrder Collection component is null in LoadAccountServiceWorkOrders().");		
				}
				
				// Opens the work order list only if all rows loaded without an error.
				if(result.IsSuccess)
				{
					result += this.OpenModalWindow(this.PagePath + '/' + WORKORDERS_PAGE, 692, 211, 
						ServerApplication.Strings.LoadLocalString("WorkOrdersTitle", this));
					this.SaveStateValue(PAGE_STATEVALUE, WORKORDERS_PAGE);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Loads the move in setup.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result LoadMoveInSetup()
		{
			Result result = Result.Success;
			
			// Fills the CompList MoveInSetup component from the first record of the setup
			// collection. Later steps read it from CompList, so RenderCancelMoveInPage loads it
			// before anything else.
			IMoveInSetup moveInSetup = this.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;
			
			if(moveInSetup != null)
			{
				IMoveInSetupCollection moveInSetups = this.NewComponent(MOVEINSETUPS_MONIKER,
					this.CurrentUser) as IMoveInSetupCollection;
				
				if(moveInSetups != null)
				{
					result += moveInSetups.Load();
					
					if(result.IsSuccess)
					{
						// An empty collection is reported as NODATAFound and stops the cancel page
						// from rendering.
						if(moveInSetups.Count > 0)
						{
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
		/// Renders the help links.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelHelpLinks(DynamicGUI dynamicGUI, string textTemplateID, string templateText, MoveInHelpLines moveInHelpLines)
		{
			Result result = Result.Success;
			
			// Appends one placeholder per help record to the heading template and adds a clickable
			// green label for each. The numbering starts at 1 because {0} already holds the
			// heading label, so "{0}" with two help records becomes "{0} {1} {2}".
			IMoveInHelpCollection moveInHelps = this.NewComponent(MOVEINHELPS_MONIKER, this.CurrentUser) as IMoveInHelpCollection;
			
			if(moveInHelps != null)
			{
				result += moveInHelps.LoadMoveInHelp(moveInHelpLines);
			
				if(result.IsSuccess)
				{
					int index = 1;
					
					foreach(IMoveInHelp moveInHelp in moveInHelps)
					{
						templateText += " {" + index + "}";
					
						// The label ID ends in "_" plus the knowledge base key, which is where the
						// parameterless OnClickHelpLink reads the key from.
						result += dynamicGUI.AddLabel("lblHelpLink" + moveInHelp.MoveInHelpKey + "_" + moveInHelp.KnowledgeBase.KnowledgeBaseKey,
							"<font color=Green>" + moveInHelp.HelpLinkText + "</font>", "OnClickHelpLink", true,
							DynamicGUI.ControlAlignment.Center, false, 0, "Help Link", true);
						
						index++;
					}				
				}
				
				// The template text is replaced only when at least one help record was loaded;
				// with none, the original "{0}" template stays as it was.
				if(result.IsSuccess && moveInHelps.Count > 0)
				{
					result += dynamicGUI.SetTextTemplateText(textTemplateID, templateText);
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Null MoveInHelpCollection component in RenderCancelHelpLinks().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in exception.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInException(IAccount account, CancelMoveInExceptionType cancelMoveInExceptionType)
		{
			Result result = Result.Success;
			
			// Any exception type other than None swaps the exception control into
			// uccMoveInException and writes one message label into its group area; None swaps in
			// the blank control so that no earlier message remains.
			if(cancelMoveInExceptionType != CancelMoveInExceptionType.None)
			{
				result += this.SwapView("uccMoveInException", this.PagePath + '/' + MOVEINEXCEPTION_PAGE);
				
				if(result.IsSuccess)
				{
					GroupArea moveInExceptionGroupArea = this.FindControl("gaModifyAccountException") as GroupArea;
					
					if(moveInExceptionGroupArea != null)
					{
						// The group area is cleared first, so a re-render does not stack a second
						// message under the first.
						moveInExceptionGroupArea.Controls.Clear();
						
						DynamicGUI dynamicGUI = new DynamicGUI(moveInExceptionGroupArea);
						
						dynamicGUI.SetToDefaultParent();
						
						result += dynamicGUI.AddTextTemplate("ttCancelMoveInException", "{0}", 800, DynamicGUI.ControlAlignment.Left, true);
						
						if(result.IsSuccess)
						{
							string exceptionText = NullDefault.StringDefault;
							
							if(cancelMoveInExceptionType == CancelMoveInExceptionType.AdministrativeHold)
							{
								string reasonText = NullDefault.StringDefault;
								
								// The hold reason falls back to its code when its description is
								// empty; the hold date, the name of the person who set the hold
								// and the reason fill the AdministrationHold string.
								if(account.MoveInAdministrativeHoldReason.Description.Length > 0)
								{
									reasonText = account.MoveInAdministrativeHoldReason.Description;
								}
								else
								{
									reasonText = account.MoveInAdministrativeHoldReason.Code;	
								}
								
								exceptionText = ServerApplication.Strings.LoadLocalString("AdministrationHold", this,
									account.MoveInAdministrativeHoldDateTime.ToShortDateString(),
									account.MoveInAdministrativeHoldBy.Name, reasonText);
							}
							else if(cancelMoveInExceptionType == CancelMoveInExceptionType.BillsAlreadyCreated)
							{
								exceptionText = ServerApplication.Strings.LoadLocalString("OutstandingBill", this);
							}
							else if(cancelMoveInExceptionType == CancelMoveInExceptionType.HasAccountTransactions)
							{
								exceptionText = ServerApplication.Strings.LoadLocalString("HasAccountTransaction", this);
							}
							else if(cancelMoveInExceptionType == CancelMoveInExceptionType.AlreadyMovedIn)
							{								
								exceptionText = ServerApplication.Strings.LoadLocalString("AlreadyMovedIn", this,
									account.MoveInDate.ToShortDateString());
							}
							
							// The message label is placed inside the one-placeholder template
							// created above.
							dynamicGUI.SetParent("ttCancelMoveInException");
							result += dynamicGUI.AddLabel("lblCancelMoveInException", exceptionText, NullDefault.StringDefault, true,
								DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
							"Could not find the cancel move-in exception grouparea in RenderCancelMoveInException().");
					}
				}
			}
			else
			{
				result += this.SwapView("uccMoveInException", this.PagePath + '/' + BLANK_PAGE);
			}
			
			return result;
		}		
		
		/// <summary>
		/// Renders the cancel move-in page.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInPage()
		{
			// Renders the cancel page in order: move-in setup, service address, move-in date, then
			// either an exception message or the services section. An exception stops the services
			// from rendering and leaves the Done button without its rule.
			Result result = Result.Success;
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				result += LoadMoveInSetup();

				if(result.IsSuccess)
				{
					result += RenderServiceAddress(account);
				}

				if(result.IsSuccess)
				{
					result += RenderMoveInDate(account);
				}

				if(result.IsSuccess)
				{
					// An administrative hold takes precedence: the account must be Future, with
					// move-in status AdminHold and move-in exception AdministrationHold, and all
					// three must hold together.
					if((account.Status == AccountStatus.Future) && (account.MoveInStatus == MoveInStatus.AdminHold) &&
						(account.MoveInException == MoveInExceptionType.AdministrationHold))
					{
						result += RenderCancelMoveInException(account, CancelMoveInExceptionType.AdministrativeHold);
					}
					else
					{
						bool hasActiveBalance = false;
						
						// This check applies only to Future accounts and the unpaid-bill check
						// only to Active ones, so at most one of the two flags can be set for a
						// given account.
						if((account.Status == AccountStatus.Future) && (account.MAPTotalBalance > NullDefault.DecimalDefault))
						{
							hasActiveBalance = true;
						}

						bool billsCreated = false;
						
						// Any single unpaid bill on an Active account sets the flag; for example,
						// three bills with one unpaid still count as bills created.
						if(account.Status == AccountStatus.Active && account.Bills.Count > 0)
						{
							foreach(IBill bill in account.Bills)
							{
								if(!bill.IsPaid)
								{
									billsCreated = true;
								}
							}
						}

						if(billsCreated)
						{
							result += RenderCancelMoveInException(account, CancelMoveInExceptionType.BillsAlreadyCreated);
						}
						else if(hasActiveBalance)
						{
							result += RenderCancelMoveInException(account, CancelMoveInExceptionType.HasAccountTransactions);
						}
						else
						{
							// With no exception, the blank control replaces any earlier message,
							// then the services render and the Done button gets its rule.
							result += RenderCancelMoveInException(account, CancelMoveInExceptionType.None);

							if(result.IsSuccess)
							{
								result += RenderCancelServices(account);
							}
							
							if(result.IsSuccess)
							{
								result += SetCancelMoveInDoneRule();
							}					
						}
					}
				}				
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Unable to retrieve the Account component from complist in RenderCancelMoveInPage().");
			}
				
			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInRequest(IAccountService accountService, DataRow moveInRequestDataRow,
			DynamicGUI dynamicGUI)
		{
			Result result = Result.Success;
			
			IMoveInSetup moveInSetup = this.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;
			
			if(moveInSetup != null)
			{
				// Enum.Parse throws when the stored text is not a RequestType name. Any value
				// other than ServiceRequest is rendered as a work order, using the WorkOrderNumber
				// column.
				RequestType moveInRequestType = (RequestType)Enum.Parse(typeof(RequestType),
					Converter.CastToString(moveInRequestDataRow["MoveInRequestType"]));
				
				if(moveInRequestType == RequestType.ServiceRequest)
				{
					result += RenderCancelMoveInServiceRequest(accountService, moveInSetup,
						Converter.CastToInt(moveInRequestDataRow["ServiceRequestNumber"]), dynamicGUI);
				}
				else
				{
					result += RenderCancelMoveInWorkOrder(accountService, moveInSetup,
						Converter.CastToInt(moveInRequestDataRow["WorkOrderNumber"]), dynamicGUI);
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"MoveInSetup component is null in RenderCancelMoveInRequest().");
			}

			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in request scenario A.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInRequestScenarioA(IAccountService accountService, DateTime resolvedDate, DynamicGUI dynamicGUI)
		{
			// Scenario for a request that is already resolved or completed: it shows the request
			// link, its completion date and what will happen next. The action defaults to
			// ScheduleStop when the move-out request differs from the move-in request.
			Result result = Result.Success;
			int accountServiceKey = accountService.AccountServiceKey;
			string ttMoveInRequestID = "ttServiceRequestA" + accountServiceKey;

			// Three placeholders, filled in order by the link label, the completion text and the
			// instruction text added below.
			result += dynamicGUI.AddTextTemplate(ttMoveInRequestID, "{0} {1} {2}", SERVICESTEXT_WIDTH,
				DynamicGUI.ControlAlignment.Left, true);

			if(result.IsSuccess)
			{
				dynamicGUI.SetParent(ttMoveInRequestID);

				// Clicking the link runs OnClickMoveInRequestDetails, which reads the account
				// service key after the "_" in this label's ID.
				result += dynamicGUI.AddLabel("lblServiceRequestA1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
					"OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Center, true, 0,
					NullDefault.StringDefault, true);
			}

			if(result.IsSuccess)
			{
				string resolvedDateText = NullDefault.StringDefault;
				
				// CompareTo equal to 0 means exact equality; callers pass the date part, so a
				// completion on today's date shows the localized "Today" and any other date shows
				// the short date.
				if(resolvedDate.CompareTo(ServerApplication.GetDateToday()) == 0)
				{
					resolvedDateText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
				}
				else
				{
					resolvedDateText = resolvedDate.ToShortDateString();
				}

				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestA2" + accountServiceKey, ServerApplication.Strings.LoadLocalString("CompletedMoveInRequest",
					this, resolvedDateText), NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}
			
			if(result.IsSuccess)
			{
				string instructionText = NullDefault.StringDefault;
				
				// When the move-in and move-out requests differ, the text announces the move-out
				// request for tomorrow, using the resource id chosen by DetermineResourceString;
				// otherwise it says no action is required.
				if(accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
				{
					string tomorrow = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
					
					instructionText = ServerApplication.Strings.LoadLocalString(DetermineResourceString(accountService, "ScheduleStopRequest"), this,
						accountService.ServiceOptions.MoveOutRequestText, tomorrow);
				}
				else
				{
					instructionText = ServerApplication.Strings.LoadLocalString("NoActionRequired", this);
				}

				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestA3" + accountServiceKey, instructionText, NullDefault.StringDefault, false,
					DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}
			
			// The default applies only while the action is still None, so a value set earlier is
			// kept; if the requests do not differ, the action stays None.
			if(result.IsSuccess && accountService.PerformAction == AccountServiceAction.None &&
				accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
			{
				accountService.PerformAction = AccountServiceAction.ScheduleStop;
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in request scenario B.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInRequestScenarioB(IAccountService accountService, DateTime requestScheduledDate, DynamicGUI dynamicGUI)
		{
			// Scenario for an open request scheduled today or earlier: it shows the link, how long
			// ago it was scheduled, a stop question and Yes and No choices, then instructions that
			// match the current action.
			Result result = Result.Success;
			int accountServiceKey = accountService.AccountServiceKey;
			string ttMoveInRequestID = "ttServiceRequestB" + accountServiceKey;
			
			// Five placeholders, filled in order by the link, the age text, the question, Yes and
			// No.
			result += dynamicGUI.AddTextTemplate(ttMoveInRequestID, "{0} {1} {2} {3} {4}", SERVICESTEXT_WIDTH,
				DynamicGUI.ControlAlignment.Left, true);
				
			if(result.IsSuccess)
			{
				dynamicGUI.SetParent(ttMoveInRequestID);
				
				result += dynamicGUI.AddLabel("lblServiceRequestB1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
					"OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}
			
			if(result.IsSuccess)
			{
				string requestAgeText = NullDefault.StringDefault;
				
				// Yesterday and today get localized words; any other date gets the day count. For
				// example, today the 10th and a schedule on the 7th give Subtract(...).Days of 3,
				// so "3" is passed to DaysAgo.
				if(requestScheduledDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
				{
					requestAgeText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
				}
				else if(requestScheduledDate.CompareTo(ServerApplication.GetDateToday()) == 0)
				{
					requestAgeText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
				}
				else
				{
					requestAgeText = ServerApplication.Strings.LoadLocalString("DaysAgo", this,
						ServerApplication.GetDateToday().Subtract(requestScheduledDate).Days.ToString());
				}

				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestB2_" + accountServiceKey,
					ServerApplication.Strings.LoadLocalString("PendingMoveInRequest", this, requestAgeText), NullDefault.StringDefault, false,
					DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}
			
			if(result.IsSuccess)
			{
				dynamicGUI.SetParent(ttMoveInRequestID);
				
				result += dynamicGUI.AddLabel("lblServiceRequestB3_" + accountServiceKey,
					ServerApplication.Strings.LoadLocalString("StopMoveInRequest", this), NullDefault.StringDefault, false,
					DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}

			if(result.IsSuccess)
			{
				string rule = NullDefault.StringDefault;

				// Yes is clickable only while the action is not Cancel, and No only while it is,
				// so the choice already in effect is shown without a click rule.
				if(accountService.PerformAction != AccountServiceAction.Cancel)
				{
					rule = "OnClickYesCancelService";
				}

				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestB4_" + accountServiceKey,
					ServerApplication.Strings.LoadLocalString("Yes", this), rule, false, DynamicGUI.ControlAlignment.Center, 
					true, 0, NullDefault.StringDefault, true);
			}

			if(result.IsSuccess)
			{
				string rule = NullDefault.StringDefault;
				
				if(accountService.PerformAction == AccountServiceAction.Cancel)
				{
					rule = "OnClickNoCancelService";
				}
				
				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestB5_" + accountServiceKey,
					ServerApplication.Strings.LoadLocalString("No", this), rule, false, DynamicGUI.ControlAlignment.Center, 
					true, 0, NullDefault.StringDefault, true);
			}
			
			if(result.IsSuccess)
			{
				string instructionText = NullDefault.StringDefault;
				
				string ttInstructionText = "ttServiceRequestB1" + accountServiceKey;
				
				// The instruction template goes directly into the service's color group area,
				// whose ID RenderCancelServices builds as "cgaCancelService" plus the key; both
				// must stay in step.
				dynamicGUI.SetParent("cgaCancelService" + accountServiceKey);
				
				// With Cancel, the instructions repeat the request link followed by the cancel
				// text; otherwise they show the schedule-stop or no-action text.
				if(accountService.PerformAction == AccountServiceAction.Cancel)
				{
					result += dynamicGUI.AddTextTemplate(ttInstructionText, "{0} {1}", SERVICESTEXT_WIDTH,
						DynamicGUI.ControlAlignment.Left, true);

					if(result.IsSuccess)
					{
						dynamicGUI.SetParent(ttInstructionText);
	
						result += dynamicGUI.AddLabel("lblServiceRequestB10_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
							"OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
						
						instructionText = ServerApplication.Strings.LoadLocalString("CancelMoveInRequest", this);
						
						dynamicGUI.SetParent(ttInstructionText);

						result += dynamicGUI.AddLabel("lblServiceRequestB11_" + accountServiceKey, instructionText, NullDefault.StringDefault, false,
							DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
					}
				}
				else
				{
					if(accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
					{
						string tomorrow = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
	
						instructionText = ServerApplication.Strings.LoadLocalString(DetermineResourceString(accountService, "ScheduleStopRequest"), this,
							accountService.ServiceOptions.MoveOutRequestText, tomorrow);
					}
					else
					{
						instructionText = ServerApplication.Strings.LoadLocalString("NoActionRequired", this);
					}

					result += dynamicGUI.AddTextTemplate(ttInstructionText, "{0}", SERVICESTEXT_WIDTH,
						DynamicGUI.ControlAlignment.Left, true);
					
					if(result.IsSuccess)
					{
						dynamicGUI.SetParent(ttInstructionText);
					
						result += dynamicGUI.AddLabel("lblServiceRequestB11_" + accountServiceKey, instructionText, NullDefault.StringDefault, false,
							DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
					}
				}				
			}
			
			// After "No" clears the action to None, this default sets ScheduleStop again on the
			// re-render, provided the move-in and move-out requests differ.
			if(result.IsSuccess && accountService.PerformAction == AccountServiceAction.None &&
				accountService.ServiceOptions.IsMoveInRequestDifferentFromMoveOut)
			{
				accountService.PerformAction = AccountServiceAction.ScheduleStop;
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in request scenario C.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInRequestScenarioC(IAccountService accountService, DateTime requestScheduledDate, DynamicGUI dynamicGUI)
		{
			// Scenario for a request scheduled after today: it shows the link and the cancel text,
			// and the action defaults to Cancel. No Yes or No choice is offered here.
			Result result = Result.Success;
			int accountServiceKey = accountService.AccountServiceKey;
			string ttMoveInRequestID = "ttServiceRequestC" + accountServiceKey;

			result += dynamicGUI.AddTextTemplate(ttMoveInRequestID, "{0} {1}", SERVICESTEXT_WIDTH,
				DynamicGUI.ControlAlignment.Left, true);
				
			if(result.IsSuccess)
			{
				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestC1_" + accountServiceKey, accountService.ServiceOptions.MoveInRequestText,
					"OnClickMoveInRequestDetails", false, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}

			if(result.IsSuccess)
			{
				dynamicGUI.SetParent(ttMoveInRequestID);

				result += dynamicGUI.AddLabel("lblServiceRequestC2_" + accountServiceKey,
					ServerApplication.Strings.LoadLocalString("CancelMoveInRequest", this), NullDefault.StringDefault, false,
					DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
			}
			
			// Only a None action is changed, so an action already set is kept.
			if(result.IsSuccess && accountService.PerformAction == AccountServiceAction.None)
			{
				accountService.PerformAction = AccountServiceAction.Cancel;
			}

			return result;
		}
		
		/// <summary>
		/// Determines the resource string to use.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private string DetermineResourceString(IAccountService acctSrv, string resXId)
		{
			// For the two known ids, a MoveOutSrWoConditionFormula handler key above 1 selects the
			// variant with "1" appended; for example, "ScheduleStopRequest" becomes
			// "ScheduleStopRequest1". Every other case returns the id unchanged.
			string resourceString = "";
			switch (resXId)
			{
				case "ScheduleStopRequest":
					if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
						resourceString = "ScheduleStopRequest1";
					else
						resourceString = resXId;
					break;

				case "ConfirmationStopService":
					if (acctSrv.ServiceOptions.MoveOutSrWoConditionFormula.HandlerKey > 1)
						resourceString = "ConfirmationStopService1";
					else
						resourceString = resXId;
					break;
				default:
					resourceString = resXId;
					break;
			}
			return resourceString;
		}
		
		/// <summary>
		/// Renders the cancel move-in service request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInServiceRequest(IAccountService accountService, IMoveInSetup moveInSetup,
			int serviceRequestNumber, DynamicGUI dynamicGUI)
		{
			// Loads the service request and picks the scenario: a resolved request goes to A with
			// its resolved date, and an open one goes to B when its scheduled start date is today
			// or earlier, else to C.
			Result result = Result.Success;
			
			IServiceRequest serviceRequest = ServerApplication.NewComponent(SERVICEREQUEST_MONIKER,
				this.CurrentUser) as IServiceRequest;
			
			if(serviceRequest != null)
			{
				serviceRequest.ServiceRequestNumber = serviceRequestNumber;
				result += serviceRequest.LoadByKey();
				
				if(result.IsSuccess)
				{
					if(!result.IsNoDataFound)
					{
						if(serviceRequest.IsResolved)
						{
							result += RenderCancelMoveInRequestScenarioA(accountService, serviceRequest.ResolvedDateTime.Date, dynamicGUI);
						}
						else
						{
							DateTime scheduledDate = serviceRequest.ScheduledStartDateTime;
							
							// Only the date part is compared, so a request scheduled later today
							// still goes to scenario B.
							if(scheduledDate.Date <= ServerApplication.GetDateToday())
							{
								result += RenderCancelMoveInRequestScenarioB(accountService, serviceRequest.ScheduledStartDateTime.Date, dynamicGUI);
							}
							else
							{
								result += RenderCancelMoveInRequestScenarioC(accountService, serviceRequest.ScheduledStartDateTime.Date, dynamicGUI);
							}
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
							"Could not retrieve ServiceRequest record in RenderCancelMoveInServiceRequest().");
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
						"Load failed for ServiceRequest component in RenderCancelMoveInServiceRequest().");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"ServiceRequest component is null in RenderCancelMoveInServiceRequest().");
			}

			return result;
		}
		
		/// <summary>
		/// Renders the cancel move-in work order.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelMoveInWorkOrder(IAccountService accountService, IMoveInSetup moveInSetup,
			int workOrderNumber, DynamicGUI dynamicGUI)
		{
			// Work order counterpart: a completed order goes to scenario A with its completion
			// date, and an open one goes to B or C by its scheduled date against today.
			Result result = Result.Success;
			
			IWorkOrder workOrder = ServerApplication.NewComponent(WORKORDER_MONIKER,
				this.CurrentUser) as IWorkOrder;
			
			if(workOrder != null)
			{
				workOrder.WorkOrderNumber = workOrderNumber;
				result += workOrder.LoadByKey();
				
				if(result.IsSuccess)
				{
					if(!result.IsNoDataFound)
					{
						if(workOrder.IsCompleted)
						{
							result += RenderCancelMoveInRequestScenarioA(accountService, workOrder.CompletedDateTime.Date, dynamicGUI);
						}
						else
						{
							DateTime scheduledDate = workOrder.ScheduledDateTime;
							
							if(scheduledDate.Date <= ServerApplication.GetDateToday())
							{
								result += RenderCancelMoveInRequestScenarioB(accountService, workOrder.ScheduledDateTime.Date, dynamicGUI);
							}
							else
							{
								result += RenderCancelMoveInRequestScenarioC(accountService, workOrder.ScheduledDateTime.Date, dynamicGUI);
							}
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
							"Could not retrieve WorkOrder record in RenderCancelMoveInWorkOrder().");
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
						"Load failed for WorkOrder component in RenderCancelMoveInWorkOrder().");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"WorkOrder component is null in RenderCancelMoveInWorkOrder().");
			}

			return result;
		}
		
		/// <summary>
		/// Renders the cancel services section.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelServices(IAccount account)
		{
			// Builds the request table only when none is cached, so it is built once per opening
			// and kept until CleanUpStateSettings clears it; Yes and No clicks reuse it.
			Result result = Result.Success;
			
			DataTable moveInRequestDataTable = this.GetStateValue(MOVEINREQUEST_STATEVALUE) as DataTable;

			if(moveInRequestDataTable == null)
			{
				result += CreateMoveInRequest(out moveInRequestDataTable);
	
				if(result.IsSuccess)
				{
					result += BuildMoveInRequests(account, ref moveInRequestDataTable);
				}
				
				// The table is cached only after a fully successful build, so a failed build is
				// retried on the next render.
				if(result.IsSuccess)
				{
					this.SaveStateValue(MOVEINREQUEST_STATEVALUE, moveInRequestDataTable);
				}
			}
			
			if(result.IsSuccess)
			{
				// With no rows (no service has a move-in request), the blank control replaces the
				// services section.
				if(moveInRequestDataTable.Rows.Count > 0)
				{
					result += RenderCancelServicesSection(account, moveInRequestDataTable);
				}
				else
				{
					result += this.SwapView("uccCancelServices", this.PagePath + '/' + BLANK_PAGE);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the cancel services section.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelServices(IAccount account, DataTable moveInRequestDataTable)
		{
			// Clears the services group area and adds one color group area per service that has
			// rows, rendering only the first row's request inside it. The first failure stops the
			// loop.
			Result result = Result.Success;
			
			GroupArea moveInServicesGroupArea = this.FindControl("gaModifyServices") as GroupArea;
			
			if(moveInServicesGroupArea != null)
			{
				moveInServicesGroupArea.Controls.Clear();
				
				DynamicGUI dynamicGUI = new DynamicGUI(moveInServicesGroupArea);
				
				foreach(IAccountService accountService in account.AccountServices)
				{
					int accountServiceKey = accountService.AccountServiceKey;
					
					DataRow[] moveInRequestDataRows = moveInRequestDataTable.Select("AccountServiceKey = " + accountServiceKey);
					
					if(moveInRequestDataRows != null && moveInRequestDataRows.Length > 0)
					{
						ColorGroupArea serviceColorGroupArea = null;

						result += CreateColorGroupArea("cgaCancelService" + accountServiceKey,
							accountService.ServiceOptions.ServiceDefinition.Service,
							(ColorGroupArea.TitleBarColor) accountService.ServiceOptions.TitleBarColor,
							out serviceColorGroupArea);
							
						// The Learn More header button appears only when the service has a move-in
						// knowledge base key above 1. The key travels in ServerRuleParameter,
						// which suits the string overload of OnClickHelpLink.
						if(result.IsSuccess && accountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
						{	
							Button learnMoreButton = null;
							
							result += CreateButton("btnCancelServiceLearnMore" + accountServiceKey, NullDefault.StringDefault,
								"OnClickHelpLink", false, NullDefault.StringDefault,
								"Billing\\Account\\Move In Account\\LearnMore.gif",
								"Billing\\Account\\Move In Account\\LearnMore_mouseover.gif",
								"Billing\\Account\\Move In Account\\LearnMore.gif",
								"Learn More Help Link on this Service",
								out learnMoreButton);
				
							if(result.IsSuccess)
							{
								learnMoreButton.ServerRuleParameter = Converter.CastToString(accountService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);
								serviceColorGroupArea.PositionedControls.Add(learnMoreButton);
								serviceColorGroupArea.HeaderButtons.Add(learnMoreButton.ID);
							}
						}
						
						if(result.IsSuccess)
						{
							// Each box is added at the group area's top level, and the parent then
							// moves into the box so that the scenario templates land inside it.
							dynamicGUI.SetToDefaultParent();
							
							result += dynamicGUI.AddColorGroupArea(serviceColorGroupArea);
							
							dynamicGUI.SetParent(serviceColorGroupArea.ID);
						}
						
						if(result.IsSuccess)
						{
							// When a service has several rows, only the first one decides the
							// scenario and sets the action.
							result += RenderCancelMoveInRequest(accountService, moveInRequestDataRows[0], dynamicGUI);
						}
						
						if(result.IsSuccess)
						{
							accountService.IsRendered = true;
						}
					}
					
					if(!result.IsSuccess)
					{
						break;
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
					"Could not find the cancel services grouparea in RenderCancelServices().");
			}
			
			return result;
		}

		/// <summary>
		/// Renders the cancel services heading.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelServicesHeading()
		{
			Result result = Result.Success;
			
			// Rebuilds the heading with a bold "Services" label in placeholder {0}, then appends
			// the help links for the administration move-in service section.
			GroupArea gaCancelServicesHeading = this.FindControl("gaModifyServicesHeading") as GroupArea;
			
			if(gaCancelServicesHeading != null)
			{
				string templateText = "{0}";
				
				gaCancelServicesHeading.Controls.Clear();
				
				DynamicGUI dynamicGUI = new DynamicGUI(gaCancelServicesHeading);
				
				dynamicGUI.SetToDefaultParent();
				
				result += dynamicGUI.AddTextTemplate("ttCancelServicesHeading", "{0}", 600, DynamicGUI.ControlAlignment.Left, true);
					
				if(result.IsSuccess)
				{
					dynamicGUI.SetParent("ttCancelServicesHeading");
					
					result += dynamicGUI.AddLabel("lblCancelServicesHeading", "<b>" + ServerApplication.Strings.LoadLocalString("Services", this) + "</b>",
						NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
				}

				if(result.IsSuccess)
				{
					result += RenderCancelHelpLinks(dynamicGUI, "ttCancelServicesHeading", templateText, MoveInHelpLines.AdministrationMoveInServiceSection);
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
					"Could not find the cancel services heading grouparea in RenderCancelServicesHeading().");
			}

			return result;
		}
		
		/// <summary>
		/// Renders the move in date.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderMoveInDate(IAccount account)
		{
			Result result = Result.Success;
			
			// Shows the move-in date as "Yesterday", "Today" or "Tomorrow" when it equals one of
			// those dates exactly, else as the long date, in bold inside the MovedInDateText
			// string.
			Label moveInDateLabel = this.FindControl("lblMoveInDate1") as Label;
			
			if(moveInDateLabel != null)
			{
				string moveInDayText = NullDefault.StringDefault;

				if(account.MoveInDate.CompareTo(ServerApplication.GetDateToday().AddDays(-1)) == 0)
				{
					moveInDayText = ServerApplication.Strings.LoadLocalString(MoveInDay.Yesterday.ToString(), this);
				}
				else if(account.MoveInDate.CompareTo(ServerApplication.GetDateToday()) == 0)
				{
					moveInDayText = ServerApplication.Strings.LoadLocalString(MoveInDay.Today.ToString(), this);
				}
				else if(account.MoveInDate.CompareTo(ServerApplication.GetDateToday().AddDays(1)) == 0)
				{
					moveInDayText = ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this);
				}
				else
				{
					moveInDayText = account.MoveInDate.ToLongDateString();
				}
				
				moveInDateLabel.Text = ServerApplication.Strings.LoadLocalString("MovedInDateText", this, "<b>" + moveInDayText + "</b>");
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
					"Could not find the move-in date grouparea in RenderMoveInDate().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the Service address.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderServiceAddress(IAccount account)
		{
			Result result = Result.Success;
			
			Label serviceAddressLabel = this.FindControl("lblServiceAddress2") as Label;
			
			if(serviceAddressLabel != null)
			{
				string serviceAddress = NullDefault.StringDefault;
				
				// AsString writes the formatted address into the ref string; the label changes
				// only if that succeeds.
				result += account.Address.AsString(ref serviceAddress);
				
				if(result.IsSuccess)
				{
					serviceAddressLabel.Text = "<b>" + serviceAddress + "</b>";
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
					"Could not find the move-in service address label in RenderServiceAddress().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the services section.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderCancelServicesSection(IAccount account, DataTable moveInRequestDataTable)
		{
			Result result = Result.Success;
			
			// The services control is swapped in on every call, both on the first render and after
			// each Yes or No click, before the heading and the services are rebuilt.
			result += this.SwapView("uccCancelServices", this.PagePath + '/' + "MoveInAccountModifyServices.ascx");
			
			if(result.IsSuccess)
			{
				result += RenderCancelServicesHeading();
			}
			
			if(result.IsSuccess)
			{
				result += RenderCancelServices(account, moveInRequestDataTable);
			}
			
			return result;
		}

		/// <summary>
		/// Sets the ClickRuleId on the done button.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result SetCancelMoveInDoneRule()
		{
			Result result = Result.Success;
			
			// The Done button has a rule only after the services render without an exception, so
			// the confirmation page can only be reached from that state.
			Button doneButton = this.FindControl("btnDone") as Button;
			
			if(doneButton != null)
			{
				doneButton.ClickRuleId = "OnClickCancelMoveInDone";
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
					"Could not find the done button in SetCancelMoveInDoneRule().");
			}

			return result;
		}
		
		/// <summary>
		/// Updates the move-in request status.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result UpdateMoveInRequestStatus(AccountServiceAction accountServiceAction)
		{
			Result result = Result.Success;

			// Reads the key after the last "_" of the clicked label, for example
			// "lblServiceRequestB4_42" gives 42.
			string[] sourceIDParts = this.VContext.SourceID.Split('_');
			int accountServiceKey = 1;

			if(sourceIDParts.Length > 0)
			{
				accountServiceKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);
			}
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				// Every service with a matching key gets the new action; the loop does not stop at
				// the first match.
				foreach(IAccountService accountService in account.AccountServices)
				{
					if(accountService.AccountServiceKey.Equals(accountServiceKey))
					{
						accountService.PerformAction = accountServiceAction;
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Account component is null in UpdateMoveInRequestStatus().");
			}

			if(result.IsSuccess)
			{
				object moveInRequestData = this.GetStateValue(MOVEINREQUEST_STATEVALUE);
				
				if(moveInRequestData != null)
				{
					// Re-renders from the cached table so the Yes and No labels and the
					// instructions reflect the new action; the scenario defaults only touch
					// actions that are None.
					result += RenderCancelServicesSection(account, moveInRequestData as DataTable);
				}
				else
				{			
					result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
						"Could not retrieve the state value in UpdateMoveInRequestStatus().");
				}
			}

			return result;
		}
		
		/// <summary>
		/// Closes the Confirmation page and returns back to the Cancel Move In Account applet.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickCancelConfirmation()
		{
			Result result = Result.Success;

			// Closes the confirmation view with false and an empty argument array, leaving the
			// account and the chosen actions untouched.
			result += this.CloseView(false, new object[0]);

			return result;
		}
		
		/// <summary>
		/// Validates and proceed with cancelling out the move in request account.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickContinueConfirmation()
		{
			Result result = Result.Success;
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				// Processes the cancellation using the PerformAction values that the scenario
				// methods and the Yes and No handlers set on the account's services.
				result += account.ProcessCancelMoveIn(account.AccountServices);
			
				if(result.IsSuccess)
				{
					// On success, the account is handed to the OnCloseCancelMoveInAccount rule as
					// the view closes.
					result += this.CloseModalView("OnCloseCancelMoveInAccount", account);
				}
				else
				{
					// On failure the message box and close results are added to the failure, and
					// the caller gets the failure text through CloseModalView.
					result += this.OpenMessageBox(result.Description, CmdShowMessageBox.MessageBoxType.Warning,
					                          "Cancel Move-In Account", NullDefault.StringDefault, null, null);
					
					result += this.CloseModalView("OnCloseCancelMoveInAccount", result.Description);
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Account component is null in OnClickContinueConfirmation().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Setup the Cancel Confirmation view.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderConfirmationPage()
		{
			// Builds the confirmation text in order: the move-in date and address, one line per
			// service that will be cancelled or stopped, then the optional setup message.
			Result result = Result.Success;
			
			IAccount account = this.CompList.GetByID(ACCOUNT) as IAccount;
			
			if(account != null)
			{
				GroupArea messagesGroupArea = this.FindControl("gaCancelConfirmationMessage") as GroupArea;
				
				if(messagesGroupArea != null)
				{
					messagesGroupArea.Controls.Clear();
					
					DynamicGUI dynamicGUI = new DynamicGUI(messagesGroupArea);
					
					dynamicGUI.SetToDefaultParent();

					result += RenderConfirmationMoveInDate(dynamicGUI, account);

					if(result.IsSuccess)
					{
						result += RenderConfirmationServices(dynamicGUI, messagesGroupArea.ID, account);
					}
						
					if(result.IsSuccess)
					{
						// The parent is reset because RenderConfirmationServices leaves it on the
						// last service template.
						dynamicGUI.SetParent(messagesGroupArea.ID);

						result += RenderConfirmationMessage(dynamicGUI);
					}			
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error,
						"Could not find the confirmation messages grouparea in RenderConfirmationPage().");
				}				
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Account component is null in RenderConfirmationPage().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the cancel confirmation message.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderConfirmationMessage(DynamicGUI dynamicGUI)
		{
			Result result = Result.Success;
			
			IMoveInSetup moveInSetup = this.CompList.GetByID(MOVEINSETUP) as IMoveInSetup;
			
			if(moveInSetup != null)
			{
				// An empty CancelConfirmationMsg adds nothing, and that is not treated as an
				// error.
				if(moveInSetup.CancelConfirmationMsg.Text.Length > 0)
				{
					result += dynamicGUI.AddTextTemplate("ttCancelConfirmationMessage", "{0}", 540,
						DynamicGUI.ControlAlignment.Center, true);
						
					if(result.IsSuccess)
					{
						dynamicGUI.SetParent("ttCancelConfirmationMessage");
							
						result += dynamicGUI.AddLabel("lblCancelConfirmationMessage", moveInSetup.CancelConfirmationMsg.Text + "<br><br>",
							NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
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
		
		/// <summary>
		/// Renders the cancel confirmation move-in date.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderConfirmationMoveInDate(DynamicGUI dynamicGUI, IAccount account)
		{
			Result result = Result.Success;
			
			string serviceAddress = NullDefault.StringDefault;
			
			// The address is formatted first because the ConfirmationCancelMoveInDate string takes
			// both the bold long move-in date and the address.
			result += account.Address.AsString(ref serviceAddress);
			
			if(result.IsSuccess)
			{
				result += dynamicGUI.AddTextTemplate("ttConfirmationCancelMoveInDate", "{0}", 540,
					DynamicGUI.ControlAlignment.Center, true);
			}
			
			if(result.IsSuccess)
			{
				dynamicGUI.SetParent("ttConfirmationCancelMoveInDate");
				
				string confirmationText = ServerApplication.Strings.LoadLocalString("ConfirmationCancelMoveInDate", this,
					"<b>" + account.MoveInDate.ToLongDateString() + "</b>", serviceAddress);
						
				result += dynamicGUI.AddLabel("lblConfirmationCancelMoveInDate", confirmationText + "<br>", NullDefault.StringDefault, true,
					DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
			}
			
			return result;
		}
		
		/// <summary>
		/// Renders the confirmation move-in request.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderConfirmationMoveInRequest(IAccountService accountService, DynamicGUI dynamicGUI)
		{
			Result result = Result.Success;
			string confirmationText = NullDefault.StringDefault;
			
			// The ScheduleStop text names the move-out request, tomorrow and the service; the
			// Cancel text names the move-in request and the service. Any other action would give a
			// label with only "<br>", though the caller passes only these two actions.
			if(accountService.PerformAction == AccountServiceAction.ScheduleStop)
			{
				confirmationText = ServerApplication.Strings.LoadLocalString(DetermineResourceString(accountService, "ConfirmationStopService"), this,
					accountService.ServiceOptions.MoveOutRequestText,
					ServerApplication.Strings.LoadLocalString(MoveInDay.Tomorrow.ToString(), this),
					accountService.ServiceOptions.ServiceDefinition.Service);
			}
			else if(accountService.PerformAction == AccountServiceAction.Cancel)
			{				
				confirmationText = ServerApplication.Strings.LoadLocalString("ConfirmationCancelService", this,
					accountService.ServiceOptions.MoveInRequestText,
					accountService.ServiceOptions.ServiceDefinition.Service);
			}
			
			result += dynamicGUI.AddLabel("lblConfirmationMoveInRequest_" + accountService.AccountServiceKey,
				confirmationText + "<br>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);

			return result;
		}
		
		/// <summary>
		/// Renders the confirmation services section.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result RenderConfirmationServices(DynamicGUI dynamicGUI, string parentGroupAreaID, IAccount account)
		{
			Result result = Result.Success;
			
			foreach(IAccountService accountService in account.AccountServices)
			{
				// Services whose action is None get no line, so the confirmation lists only what
				// ProcessCancelMoveIn will act on.
				if(accountService.PerformAction == AccountServiceAction.Cancel ||
					accountService.PerformAction == AccountServiceAction.ScheduleStop)
				{
					string textTemplateId = "ttConfirmationService" + accountService.AccountServiceKey;
					
					dynamicGUI.SetParent(parentGroupAreaID);
					
					result += dynamicGUI.AddTextTemplate(textTemplateId, "{0}", 540, DynamicGUI.ControlAlignment.Center, true);
					
					if(result.IsSuccess)
					{
						dynamicGUI.SetParent(textTemplateId);
					
						result += RenderConfirmationMoveInRequest(accountService, dynamicGUI);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// The OnClick rule handler for the generic help button.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickHelpLink()
		{
			Result result = Result.Success;
			// Help link labels end in "_" plus the knowledge base key, for example
			// "lblHelpLink7_15" gives 15. Keys 0 and 1 open nothing.
			string[] sourceIDParts = this.VContext.SourceID.Split('_');
			int knowledgeBaseKey = Converter.CastToInt(sourceIDParts[sourceIDParts.Length - 1]);
			
			if(knowledgeBaseKey != 1 && knowledgeBaseKey != 0)
			{
				result += DisplayKnowledgebaseDetails(knowledgeBaseKey);
			}
			
			return result;
		}

		/// <summary>
		/// The OnClick rule handler for the generic help button.
		/// </summary>
		/// <doc-tag>Methods (Public)</doc-tag>
		public Result OnClickHelpLink(string p_sKnowledgeBaseKey)
		{
			Result result = Result.Success;
			// The key comes in as a string, such as the ServerRuleParameter set on the Learn More
			// button; only key 1 is skipped.
			int knowledgeBaseKey = Converter.CastToInt(p_sKnowledgeBaseKey);
			
			if(knowledgeBaseKey != 1)
			{
				result += DisplayKnowledgebaseDetails(knowledgeBaseKey);
			}
			
			return result;
		}
		
		/// <summary>
		/// Display the knowledgebase details.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result DisplayKnowledgebaseDetails(int p_iKnowledgeBaseKey)
		{
			Result result = Result.Success;
			
			// Loads the knowledge base record by key and opens it; a failed load or missing record
			// becomes an error, and no window opens.
			IKnowledgeBase objKnowledgeBase = this.NewComponent(KNOWLEDGEBASE_MONIKER, this.CurrentUser) as IKnowledgeBase;
			
			if (objKnowledgeBase != null)
			{
				objKnowledgeBase.KnowledgeBaseKey = p_iKnowledgeBaseKey;
				result += objKnowledgeBase.LoadByKey();
				
				if (result.IsSuccess)
				{
					if(!result.IsNoDataFound)
					{
						result += OpenKnowledgeBaseHelpLink(ref objKnowledgeBase);
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NODATAFound, ResultSeverity.Error,
							"No data found for knowledgebase in DisplayKnowledgebaseDetails().");
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
						"Load failed for knowledgebase in DisplayKnowledgebaseDetails().");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Null component for KnowledgeBase in DisplayKnowledgebaseDetails().");
			}

			return result;
		}
		#endregion

		#region Opening Help Link Methods
		/// <summary>
		/// Open the knowledge base help link.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result OpenKnowledgeBaseHelpLink(ref IKnowledgeBase p_objKnowledgeBase)
		{
			Result result = Result.Success;
			// HTTP entries open as they are. File and attachment entries are trimmed and their
			// backslashes turned into forward slashes, so " docs\guide.pdf " becomes
			// "docs/guide.pdf". Memo text is filtered, stored back in Text and shown in a message
			// box. Other types open nothing.
			switch(p_objKnowledgeBase.Type)
			{
				case Welririx.CRM.Type.HTTP:
					result += OpenBrowserWindow(p_objKnowledgeBase.AttachedData);
					break;
				
				case Welririx.CRM.Type.File:
				case Welririx.CRM.Type.Attachment:
					result += OpenBrowserWindow(p_objKnowledgeBase.AttachedData.Trim().Replace("\\", "/"));
					break;
					
				case Welririx.CRM.Type.MemoText:
					p_objKnowledgeBase.Text = p_objKnowledgeBase.GetFilteredText();
					result += OpenTextWindow(p_objKnowledgeBase.Text);
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Opens the browser window.
		/// </summary>
		/// <doc-tag>Methods (Private)</doc-tag>
		private Result OpenBrowserWindow(string p_sKnowledgeBaseURL)
		{
			Result result = Result.Success;
			
			// Adds a command to the page that opens an 800 by 600 child browser window at the
			// given location.
			result += this.Page.AddCommand( new CmdOpenChildBrowser(p_sKnowledgeBaseURL, 800, 600) );
			return result;
		}
		
		/// <summary>
		/// Opens the text window.
		/// </summary> 
		private Result OpenTextWindow(string p_sKnowledgeBaseText)
		{
			Result result = Result.Success;
			
			// Shows the text in an 800 by 600 information message box titled "Move In Account".
			result += this.OpenMessageBox(p_sKnowledgeBaseText, CmdShowMessageBox.MessageBoxType.Information, 800, 600, true, "Move In Account", NullDefault.StringDefault);
			
			return result;
		}
		#endregion
	}
}
