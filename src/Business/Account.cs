using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Property;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.Billing
{
    /// <summary>
    /// The account's status, stored as its one-letter code (A active, F moving in, I inactive, L in
    /// letter status, P previously active, T temporarily active, X transferred); a set of
    /// statuses, such as those still registered at an address, selects accounts.
    /// </summary>
    [Flags]
    public enum AccountStatus
    {
        None = 0,
        Active = 1,
        ACTIVE = Active,
        Future = 2,
        ToMoveIn = Future,
        MovingIn = Future,
        MovedIn = Future,
        Inactive = 4,
        Letter = 8,
        PreviousActive = 16,
        PREVIOUSACTIVE = PreviousActive,
        TemporaryActive = 32,
        TEMPORARYACTIVE = TemporaryActive,
        Transferred = 64,
        Registration = Active | Future | Letter,
        Open = Active | Future | Letter | TemporaryActive,
        ALL = Active | Future | Inactive | Letter | PreviousActive | TemporaryActive | Transferred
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
        string Number { get; set; }
        string Customer { get; set; }
        DateTime OpenDate { get; set; }
        IBusinessType BusinessType { get; set; }
        IAccountClass Class { get; set; }
        IComments Comments { get; set; }
        IResponsiblePartyLog CurrentResponsibleParty { get; }
        decimal DepositDemand { get; set; }
        decimal PropertyBasedDebitBalance { get; set; }
        double AverageUsage { get; set; }
        MoveOutStatus MoveOutStatus { get; set; }
        IAccount MovedOutAccount { get; set; }
        IAccount TransferredTo { get; set; }
        bool HasFinalBill { get; }
        int MaximumOwnersAtAddress { get; }
        int MaximumTenantsAtAddress { get; }
        IDepositChargeCollection DepositCharges { get; }
        Result GetMaxOwnersAndTenantsAtAddress(int addressKey, out int owners, out int tenants);
        Result LoadLatestAccountOnAddress(int addressKey, string occupant);
        Result LoadSecondLatestAccountOnAddress(int addressKey, string occupant);
        Result LoadInitialDepositChargeSetups(ref ILineItemSetupCollection setups);
        Result ManageMoveInAccount(DataTable quantities, IAccountDirectDebit directDebit);
    }

    /// <summary>How an account left its address.</summary>
    public enum MoveOutStatus
    {
        None = 0,
        MovedOut = 1,
        OwnerOccupied = 2
    }

    public interface IAccountCollection : IEnumerable
    {
        int Count { get; }
        IAccount this[int index] { get; }
        int Address { get; set; }
        Result Load();
        Result LoadAccountOnAddress(int addressKey, string occupant, AccountStatus statuses);
        Result LoadAccountForBusinessType(int addressKey, string businessTypeCode);
    }

    public class Account : BusinessComponent, IAccount
    {
        /// <summary>The letter of each status, in the order of the status bits.</summary>
        public const string StatusCodes = "AFILPTX";

        private IAccountServiceCollection accountServices;
        private IBillCollection bills;
        private IAccountContactCollection contacts;
        private IDepositChargeCollection depositCharges;
        private IResponsiblePartyLog responsibleParty;

        public int AccountKey { get; set; }
        public string AccountNumber { get; set; }

        [Column("ACCOUNTSTATUS", Codes = StatusCodes)]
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
            ResetLoaded();
            return base.LoadByKey();
        }

        private void ResetLoaded()
        {
            accountServices = null;
            bills = null;
            contacts = null;
            depositCharges = null;
            responsibleParty = null;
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

        /// <summary>
        /// Saves a new account moving in at its address: the account (its class from the address's
        /// account fields, its business type by code, a number from its key), its contacts with
        /// their identities and contact information, its services starting on the move-in date
        /// each with its move-in request, the quantity and garbage items chosen for them (rows of
        /// FieldKey, ItemKey, FieldType 'Q' or 'G' and NumericTotal) and its direct debit.
        /// </summary>
        public Result ManageMoveInAccount(DataTable quantities, IAccountDirectDebit directDebit)
        {
            Result result = Result.Success;
            var fields = ServerApplication.NewComponent<IAddressAccountFields>(User);
            Result found = fields.LoadAddressAccountFields(Address.AddressKey);
            if (found.IsSuccess && !found.IsNoDataFound && Class.AccountClassKey <= 1) Class = fields.AccountClass;
            result += LoadBusinessTypeByCode();
            if (OpenDate == NullDefault.DateTimeDefault) OpenDate = ServerApplication.GetDateToday();
            if (MoveInDate == NullDefault.DateTimeDefault) MoveInDate = ServerApplication.GetDateToday();
            if (result.IsSuccess) result += Save();
            if (result.IsSuccess && AccountNumber.Trim().Length == 0)
            {
                AccountNumber = AccountKey.ToString("D6");
                result += Save();
            }
            IIdentity responsible = null;
            foreach (AccountContact accountContact in Contacts)
            {
                if (!result.IsSuccess) return result;
                result += accountContact.Identity.Save();
                accountContact.Contact.Identity = accountContact.Identity.IdentityKey;
                result += accountContact.Contact.Save();
                accountContact.Account = this;
                result += accountContact.Save();
                responsible = responsible ?? accountContact.Identity;
            }
            if (result.IsSuccess && responsible != null)
            {
                var log = new ResponsiblePartyLog { User = User, Account = AccountKey, Identity = responsible, EffectiveDate = MoveInDate };
                result += log.Save();
            }
            foreach (AccountService service in AccountServices)
            {
                if (!result.IsSuccess) return result;
                service.Account = this;
                service.Status = AccountServiceStatus.Active;
                service.StartDate = MoveInDate;
                result += service.Save();
                if (result.IsSuccess) result += NewMoveInRequest(service, MoveInDate);
                if (result.IsSuccess && quantities != null) result += SaveChosenItems(service, quantities);
            }
            // A direct debit was chosen when its bank details were given: the account gets its own,
            // on the identity's bank details.
            if (result.IsSuccess && directDebit != null && directDebit.IdentityBankingInformation.BankRoutingNumber.Length > 0)
            {
                IIdentityBanking banking = directDebit.IdentityBankingInformation;
                if (banking.Identity.IdentityKey <= 1 && responsible != null) banking.Identity = responsible;
                result += banking.Save();
                directDebit.IdentityBankingInformation = banking;
                directDebit.AccountDirectDebitKey = NullDefault.IntDefault;
                directDebit.Account = this;
                result += directDebit.Save();
            }
            return result;
        }

        /// <summary>Saves how many of each quantity and garbage item of the service's fields were chosen.</summary>
        private Result SaveChosenItems(AccountService service, DataTable quantities)
        {
            Result result = Result.Success;
            int options = service.ServiceOptions.ServiceOptionsKey;
            var chosen = quantities.Rows.Cast<DataRow>()
                .GroupBy(r => new { Type = Convert.ToString(r["FieldType"]), Field = Converter.CastToInt(r["FieldKey"]), Item = Converter.CastToInt(r["ItemKey"]) });
            foreach (var item in chosen)
            {
                // A number box's row holds how many; each row of a link or radio button is one.
                int count = item.Sum(r => Converter.CastToString(r["EditBoxId"]).Length > 0 ? Converter.CastToInt(r["NumericTotal"]) : 1);
                if (count <= 0) continue;
                if (item.Key.Type == "Q")
                {
                    var field = new QuantityField { User = User, QuantityFieldKey = item.Key.Field };
                    if (field.LoadByKey().IsNoDataFound || field.ServiceOptions != options) continue;
                    result += new AccountQuantityItem { User = User, AccountService = service.AccountServiceKey, QuantityField = item.Key.Field, QuantityItem = item.Key.Item, Quantity = count }.Save();
                }
                else if (item.Key.Type == "G")
                {
                    var field = new GarbageField { User = User, GarbageFieldKey = item.Key.Field };
                    if (field.LoadByKey().IsNoDataFound || field.ServiceOptions != options) continue;
                    result += new AccountGarbageField { User = User, AccountService = service.AccountServiceKey, GarbageField = field, GarbageItem = item.Key.Item, Quantity = count }.Save();
                }
            }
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

        [NotStored]
        public string Number
        {
            get { return AccountNumber; }
            set { AccountNumber = value; }
        }

        public string Customer { get; set; }
        public DateTime OpenDate { get; set; }
        public decimal DepositDemand { get; set; }
        public decimal PropertyBasedDebitBalance { get; set; }

        /// <summary>The account's average usage per bill, in the unit of its deposit charges.</summary>
        public double AverageUsage { get; set; }

        public MoveOutStatus MoveOutStatus { get; set; }

        public IBusinessType BusinessType
        {
            get { return GetReference<IBusinessType>("BusinessType"); }
            set { SetReference("BusinessType", value); }
        }

        public IAccountClass Class
        {
            get { return GetReference<IAccountClass>("Class"); }
            set { SetReference("Class", value); }
        }

        public IComments Comments
        {
            get { return GetReference<IComments>("Comments"); }
            set { SetReference("Comments", value); }
        }

        /// <summary>The account that moved out of the address before this one.</summary>
        public IAccount MovedOutAccount
        {
            get { return GetReference<IAccount>("MovedOutAccount"); }
            set { SetReference("MovedOutAccount", value); }
        }

        /// <summary>The account that this one was transferred to.</summary>
        public IAccount TransferredTo
        {
            get { return GetReference<IAccount>("TransferredTo"); }
            set { SetReference("TransferredTo", value); }
        }

        /// <summary>Who is responsible for the account today.</summary>
        public IResponsiblePartyLog CurrentResponsibleParty
        {
            get { return LoadedOnce(ref responsibleParty, l => l.GetResponsiblePartyLogForAccount(AccountKey, ServerApplication.GetDateToday())); }
        }

        public bool HasFinalBill
        {
            get { return Bills.Cast<IBill>().Any(b => b.IsFinal); }
        }

        /// <summary>The deposit charges of the account; charges added before the account is saved are kept with it.</summary>
        public IDepositChargeCollection DepositCharges
        {
            get { return LoadedOnce(ref depositCharges, c => c.LoadDepositCharges(AccountKey)); }
        }

        public int MaximumOwnersAtAddress
        {
            get
            {
                int owners, tenants;
                GetMaxOwnersAndTenantsAtAddress(Address.AddressKey, out owners, out tenants);
                return owners;
            }
        }

        public int MaximumTenantsAtAddress
        {
            get
            {
                int owners, tenants;
                GetMaxOwnersAndTenantsAtAddress(Address.AddressKey, out owners, out tenants);
                return tenants;
            }
        }

        /// <summary>How many owners and tenants the address allows at once, from its account fields (one each when it has none).</summary>
        public Result GetMaxOwnersAndTenantsAtAddress(int addressKey, out int owners, out int tenants)
        {
            var fields = ServerApplication.NewComponent<IAddressAccountFields>(User);
            Result result = fields.LoadAddressAccountFields(addressKey);
            bool found = result.IsSuccess && !result.IsNoDataFound;
            owners = found ? Math.Max(fields.MaximumOwners, 1) : 1;
            tenants = found ? Math.Max(fields.MaximumTenants, 1) : 1;
            return result;
        }

        /// <summary>Loads the newest account at the address, of the occupant when one is given; none gives IsNoDataFound.</summary>
        public Result LoadLatestAccountOnAddress(int addressKey, string occupant)
        {
            return LoadOnAddress(addressKey, occupant, 0);
        }

        /// <summary>Loads the account at the address before the newest one: the earlier occupant.</summary>
        public Result LoadSecondLatestAccountOnAddress(int addressKey, string occupant)
        {
            return LoadOnAddress(addressKey, occupant, 1);
        }

        private Result LoadOnAddress(int addressKey, string occupant, int skip)
        {
            ResetLoaded();
            return LoadFirst("ADDRESS = @address AND (@occupant = '' OR OCCUPANT = @occupant)", "ACCOUNTKEY DESC OFFSET " + skip,
                new Dictionary<string, object> { { "address", addressKey }, { "occupant", occupant ?? string.Empty } });
        }

        /// <summary>The initial deposit charges that apply to the account's business type.</summary>
        public Result LoadInitialDepositChargeSetups(ref ILineItemSetupCollection setups)
        {
            LoadBusinessTypeByCode();
            return setups.LoadInitialDepositCharges(BusinessType.BusinessTypeKey);
        }

        /// <summary>A business type that the clerk gave only by its code is loaded by it.</summary>
        private Result LoadBusinessTypeByCode()
        {
            string code = BusinessType.Code.Trim();
            return BusinessType.BusinessTypeKey <= 1 && code.Length > 0 ? BusinessType.LoadByCode(code) : Result.Success;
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
        public int Address
        {
            get { return GetFilter<int>("ADDRESS"); }
            set { SetFilter("ADDRESS", value); }
        }

        /// <summary>The accounts at the address in one of the statuses, of the occupant when one is given.</summary>
        public Result LoadAccountOnAddress(int addressKey, string occupant, AccountStatus statuses)
        {
            var codes = new List<string>();
            for (int i = 0; i < Account.StatusCodes.Length; i++)
            {
                if (((int)statuses & (1 << i)) != 0) codes.Add(Account.StatusCodes[i].ToString());
            }
            var parameters = new Dictionary<string, object> { { "address", addressKey }, { "occupant", occupant ?? string.Empty }, { "codes", codes.ToArray() } };
            return LoadWhere("ADDRESS = @address AND (@occupant = '' OR OCCUPANT = @occupant) AND ACCOUNTSTATUS = ANY(@codes)", parameters);
        }

        /// <summary>The accounts at the address of that business type, newest first.</summary>
        public Result LoadAccountForBusinessType(int addressKey, string businessTypeCode)
        {
            SetOrderBy("ACCOUNTKEY DESC");
            return LoadWhere("ADDRESS = @address AND BUSINESSTYPE IN (SELECT BUSINESSTYPEKEY FROM Billing.BUSINESSTYPE WHERE CODE = @code)",
                new Dictionary<string, object> { { "address", addressKey }, { "code", businessTypeCode } });
        }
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
