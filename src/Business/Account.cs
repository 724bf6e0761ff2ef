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
        ToMoveIn = Future,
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
        IAccountContactCollection Contacts { get; }
        Result ProcessCancelMoveIn(IAccountServiceCollection accountServices);
        Result ProcessModifyMoveIn(IAccountServiceCollection accountServices, DateTime moveInDate, IContact contact);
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
        private IAccountContactCollection contacts;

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
            get { return LoadedOnce(ref accountServices, c => c.LoadAccountServices(AccountKey, NullDefault.DateTimeDefault)); }
        }

        public IBillCollection Bills
        {
            get { return LoadedOnce(ref bills, c => c.LoadBills(AccountKey)); }
        }

        public IAccountContactCollection Contacts
        {
            get { return LoadedOnce(ref contacts, c => c.LoadAccountContacts(AccountKey)); }
        }

        public override Result LoadByKey()
        {
            accountServices = null;
            bills = null;
            contacts = null;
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

        /// <summary>
        /// Changes the account's move-in: the account moves in on the new date; each service
        /// chosen for rescheduling has its open move-in request moved to that date, each service
        /// to start (or to stop and start again) gets a new move-in request on that date in place of
        /// its open one, each
        /// service not to start is cancelled with its open request; the contact's changes are kept.
        /// </summary>
        public Result ProcessModifyMoveIn(IAccountServiceCollection services, DateTime moveInDate, IContact contact)
        {
            Result result = Result.Success;
            foreach (AccountService service in services)
            {
                switch (service.PerformAction)
                {
                    case AccountServiceAction.Reschedule:
                        result += ChangeOpenMoveInRequests(service, r => r.ScheduledStartDateTime = moveInDate, w => w.ScheduledDateTime = moveInDate);
                        service.StartDate = moveInDate;
                        break;
                    case AccountServiceAction.Start:
                    case AccountServiceAction.StopStart:
                        result += CancelMoveInRequests(service);
                        result += NewMoveInRequest(service, moveInDate);
                        service.StartDate = moveInDate;
                        break;
                    case AccountServiceAction.CancelStart:
                        result += CancelMoveInRequests(service);
                        service.Status = AccountServiceStatus.Cancelled;
                        service.StopDate = ServerApplication.GetDateToday();
                        break;
                    default:
                        continue;
                }
                result += service.Save();
                if (!result.IsSuccess) return result;
            }
            MoveInDate = moveInDate;
            result += Save();
            var changedContact = contact as BusinessComponent;
            if (result.IsSuccess && changedContact != null && contact.ContactKey > 1) result += changedContact.Save();
            return result;
        }

        /// <summary>Cancels the service's move-in requests or work orders that are not done yet.</summary>
        private Result CancelMoveInRequests(IAccountService service)
        {
            return ChangeOpenMoveInRequests(service, r => r.IsCancelled = true, w => w.IsCancelled = true);
        }

        /// <summary>Changes and saves the service's move-in requests (or work orders) that are neither done nor cancelled.</summary>
        private Result ChangeOpenMoveInRequests(IAccountService service, Action<IServiceRequest> changeRequest, Action<IWorkOrder> changeWorkOrder)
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
                    changeRequest(request);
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
                    changeWorkOrder(workOrder);
                    result += workOrder.Save();
                }
            }
            return result;
        }

        /// <summary>A new move-in request (or work order) for the service, scheduled on the date.</summary>
        private Result NewMoveInRequest(IAccountService service, DateTime date)
        {
            if (service.ServiceOptions.MoveInRequestType.RequestTypeKey > 1)
            {
                var request = ServerApplication.NewComponent<IServiceRequest>(User) as ServiceRequest;
                request.Account = AccountKey;
                request.Address = Address;
                request.RequestType = service.ServiceOptions.MoveInRequestType;
                request.ScheduledStartDateTime = date;
                return request.Save();
            }
            if (service.ServiceOptions.MoveInWOActivity.ActivityDefinitionKey > 1)
            {
                var workOrder = ServerApplication.NewComponent<IWorkOrder>(User) as WorkOrder;
                workOrder.Address = Address;
                workOrder.Activity = service.ServiceOptions.MoveInWOActivity;
                workOrder.ScheduledDateTime = date;
                return workOrder.Save();
            }
            return Result.Success;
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
