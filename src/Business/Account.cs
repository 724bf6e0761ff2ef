using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Property;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.Billing
{
    /// <summary>The account's status, stored as its one-letter code.</summary>
    public enum AccountStatus
    {
        None = 0,
        Active = 'A',
        Future = 'F',
        Inactive = 'I'
    }

    /// <summary>Where the account's move-in stands; accounts on hold with an exception wait on the to-do list.</summary>
    public enum MoveInStatus
    {
        None = 0,
        Active = 1,
        AdminHold = 2,
        OnHold = 3,
        Cancelled = 4
    }

    public enum MoveInExceptionType
    {
        None = 0,
        AdministrationHold = 1
    }

    public interface IAccount : IBusinessComponent
    {
        int AccountKey { get; set; }
        string AccountNumber { get; set; }
        AccountStatus Status { get; set; }
        string Occupant { get; set; }
        DateTime MoveInDate { get; set; }
        MoveInStatus MoveInStatus { get; set; }
        MoveInExceptionType MoveInException { get; set; }
        DateTime MoveInAdministrativeHoldDateTime { get; set; }
        IEmployee MoveInAdministrativeHoldBy { get; set; }
        IAdministrativeHoldReason MoveInAdministrativeHoldReason { get; set; }
        string MoveInExceptionMessage { get; }
        IAddress Address { get; set; }
        decimal PaidDepositDemand { get; set; }
        decimal ActiveBalance { get; set; }
        decimal MAPTotalBalance { get; set; }
        IAccountServiceCollection AccountServices { get; }
        IBillCollection Bills { get; }
        Result ProcessCancelMoveIn(IAccountServiceCollection accountServices);
    }

    public interface IAccountCollection : IEnumerable
    {
        int Count { get; }
        IAccount this[int index] { get; }
        Result Load();
    }

    public class Account : BusinessComponent, IAccount
    {
        private IAccountServiceCollection accountServices;
        private IBillCollection bills;

        public int AccountKey { get; set; }
        public string AccountNumber { get; set; }

        [Column("ACCOUNTSTATUS", AsChar = true)]
        public AccountStatus Status { get; set; }

        public string Occupant { get; set; }
        public DateTime MoveInDate { get; set; }
        public MoveInStatus MoveInStatus { get; set; }
        public MoveInExceptionType MoveInException { get; set; }
        public DateTime MoveInAdministrativeHoldDateTime { get; set; }

        public IEmployee MoveInAdministrativeHoldBy
        {
            get { return GetReference<IEmployee>("MoveInAdministrativeHoldBy"); }
            set { SetReference("MoveInAdministrativeHoldBy", value); }
        }

        public IAdministrativeHoldReason MoveInAdministrativeHoldReason
        {
            get { return GetReference<IAdministrativeHoldReason>("MoveInAdministrativeHoldReason"); }
            set { SetReference("MoveInAdministrativeHoldReason", value); }
        }

        public IAddress Address
        {
            get { return GetReference<IAddress>("Address"); }
            set { SetReference("Address", value); }
        }

        public decimal PaidDepositDemand { get; set; }
        public decimal ActiveBalance { get; set; }
        public decimal MAPTotalBalance { get; set; }

        /// <summary>The account's services, loaded when first asked for; the same objects carry the clerk's choices.</summary>
        public IAccountServiceCollection AccountServices
        {
            get
            {
                if (accountServices == null)
                {
                    accountServices = ServerApplication.NewComponent<IAccountServiceCollection>(User);
                    accountServices.LoadAccountServices(AccountKey, NullDefault.DateTimeDefault);
                }
                return accountServices;
            }
        }

        public IBillCollection Bills
        {
            get
            {
                if (bills == null)
                {
                    bills = ServerApplication.NewComponent<IBillCollection>(User);
                    bills.LoadBills(AccountKey);
                }
                return bills;
            }
        }

        public override Result LoadByKey()
        {
            accountServices = null;
            bills = null;
            return base.LoadByKey();
        }

        /// <summary>
        /// Cancels the account's move-in: each service chosen for cancelling is cancelled today with
        /// its open move-in request or work order, each service chosen for stopping stops tomorrow,
        /// and the account becomes inactive with its move-in cancelled.
        /// </summary>
        public Result ProcessCancelMoveIn(IAccountServiceCollection services)
        {
            Result result = Result.Success;
            DateTime today = ServerApplication.GetDateToday();
            foreach (AccountService service in services)
            {
                if (service.PerformAction == AccountServiceAction.Cancel)
                {
                    service.Status = AccountServiceStatus.Cancelled;
                    service.StopDate = today;
                    result += CancelMoveInRequests(service);
                }
                else if (service.PerformAction == AccountServiceAction.ScheduleStop)
                {
                    service.Status = AccountServiceStatus.Stopped;
                    service.StopDate = today.AddDays(1);
                }
                else
                {
                    continue;
                }
                result += service.Save();
                if (!result.IsSuccess) return result;
            }
            Status = AccountStatus.Inactive;
            MoveInStatus = MoveInStatus.Cancelled;
            MoveInException = MoveInExceptionType.None;
            return result + Save();
        }

        /// <summary>Cancels the service's move-in requests or work orders that are not done yet.</summary>
        private Result CancelMoveInRequests(IAccountService service)
        {
            Result result = Result.Success;
            int requestType = service.ServiceOptions.MoveInRequestType.RequestTypeKey;
            int activity = service.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey;
            if (requestType > 1)
            {
                var requests = ServerApplication.NewComponent<IServiceRequestCollection>(User);
                result += requests.GetAllServiceRequests(AccountKey, Address.AddressKey, 1, requestType);
                foreach (IServiceRequest request in requests)
                {
                    if (request.IsResolved || request.IsCancelled) continue;
                    request.IsCancelled = true;
                    result += request.Save();
                }
            }
            else if (activity > 1)
            {
                var workOrders = ServerApplication.NewComponent<IWorkOrderCollection>(User);
                result += workOrders.GetWorkOrders(Address.AddressKey, 1, activity);
                foreach (IWorkOrder workOrder in workOrders)
                {
                    if (workOrder.IsCompleted || workOrder.IsCancelled) continue;
                    workOrder.IsCancelled = true;
                    result += workOrder.Save();
                }
            }
            return result;
        }

        /// <summary>The text of the account's move-in exception.</summary>
        public string MoveInExceptionMessage
        {
            get
            {
                switch (MoveInException)
                {
                    case MoveInExceptionType.None:
                        return string.Empty;
                    case MoveInExceptionType.AdministrationHold:
                        string reason = MoveInAdministrativeHoldReason.Description.Length > 0
                            ? MoveInAdministrativeHoldReason.Description : MoveInAdministrativeHoldReason.Code;
                        return "Administrative hold placed " + MoveInAdministrativeHoldDateTime.ToShortDateString() + " by " +
                            MoveInAdministrativeHoldBy.Name + (reason.Length > 0 ? ": " + reason : string.Empty);
                    default:
                        return "Move-in exception " + (int)MoveInException;
                }
            }
        }

        public override string ToString()
        {
            return "Account " + AccountNumber + " (key " + AccountKey + ")";
        }
    }

    public class AccountCollection : BusinessCollection<Account, IAccount>, IAccountCollection
    {
    }

    /// <summary>Why a move-in was put on administrative hold.</summary>
    public interface IAdministrativeHoldReason : IBusinessComponent
    {
        string Code { get; set; }
        string Description { get; set; }
    }

    public class AdministrativeHoldReason : BusinessComponent, IAdministrativeHoldReason
    {
        public int AdministrativeHoldReasonKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
