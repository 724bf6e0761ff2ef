/*
 * Models an account's services and the records hanging off them: positions that hold meters or
 * containers, and the garbage and quantity items chosen for a service with their counts. An
 * AccountService loads its positions and garbage items from its own key the first time each is
 * read, so that key must be set first. PerformAction and IsRendered are never stored. The
 * account's cancel and modify move-in steps read PerformAction to decide what happens to each
 * service, then set its Status and dates and save it. The collection selects an account's services
 * by stop date, by whether their options are optional, or by whom the options offer them to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.Billing
{
    /// <summary>What the clerk chose to do with a service on the cancel or modify screen.</summary>
    public enum AccountServiceAction
    {
        /// <summary>
        /// None is the default value, and both the cancel and the modify move-in steps skip a
        /// service left at None. Cancelling reads only Cancel and ScheduleStop, and modifying reads
        /// only the other four actions, so any other action is skipped by that step.
        /// </summary>
        None,
        Cancel,
        ScheduleStop,
        Start,
        StopStart,
        Reschedule,
        CancelStart
    }

    /// <summary>Where a service of an account stands, stored as its one-letter code.</summary>
    public enum AccountServiceStatus
    {
        None = 0,
        /// <summary>
        /// Each value is the character code itself and the STATUS column is stored as a character,
        /// so 'A' in the table reads back as Active. The collection's queries compare STATUS with
        /// 'A' directly, so these codes must stay as they are.
        /// </summary>
        Active = 'A',
        Cancelled = 'C',
        Stopped = 'S'
    }

    /// <summary>The kind of asset that a service position holds.</summary>
    public enum ServiceDefinitionAssetType
    {
        None = 0,
        Meter = 1,
        Container = 2
    }

    public interface IAccountService : IBusinessComponent
    {
        int AccountServiceKey { get; set; }
        IAccount Account { get; set; }
        IServiceOptions ServiceOptions { get; set; }
        AccountServiceStatus Status { get; set; }
        DateTime StartDate { get; set; }
        DateTime StopDate { get; set; }
        IAccountServicePositionCollection AccountServicePositions { get; }
        AccountServiceAction PerformAction { get; set; }
        bool IsRendered { get; set; }
        IAddressService AddressService { get; set; }
        IServiceClass ServiceClass1 { get; set; }
        IServiceClass ServiceClass2 { get; set; }
        double ServiceField1Value { get; set; }
        double ServiceField2Value { get; set; }
        double ServiceField3Value { get; set; }
        double ConsumptionPercentage { get; set; }
        double ImperviousPercentage { get; set; }
        IAccountGarbageFieldCollection AccountGarbageFields { get; }
    }

    public interface IAccountServiceCollection : IEnumerable
    {
        int Count { get; }
        int MaxRecords { get; set; }
        Result Clear();
        Result Add(IAccountService service);
        Result LoadAccountServices(int accountKey, DateTime date);
        Result LoadAccountServices(int accountKey, bool activeOnly, bool optional);
        Result GetAccountBasedServices(IAccount account, string occupant);
    }

    public class AccountService : BusinessComponent, IAccountService
    {
        private IAccountServicePositionCollection positions;
        private IAccountGarbageFieldCollection garbageFields;

        public int AccountServiceKey { get; set; }

        public IAccount Account
        {
            get { return GetReference<IAccount>("Account"); }
            set { SetReference("Account", value); }
        }

        public IServiceOptions ServiceOptions
        {
            get { return GetReference<IServiceOptions>("ServiceOptions"); }
            set { SetReference("ServiceOptions", value); }
        }

        /// <summary>
        /// AsChar stores the value as its character, so Cancelled is kept as 'C' rather than as the
        /// number 67.
        /// </summary>
        [Column("STATUS", AsChar = true)]
        public AccountServiceStatus Status { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime StopDate { get; set; }

        /// <summary>The positions (meters, containers) of the service, loaded when first asked for.</summary>
        public IAccountServicePositionCollection AccountServicePositions
        {
            get { return LoadedOnce(ref positions, c => c.LoadPositions(AccountServiceKey)); }
        }

        public IAddressService AddressService
        {
            get { return GetReference<IAddressService>("AddressService"); }
            set { SetReference("AddressService", value); }
        }

        public IServiceClass ServiceClass1
        {
            get { return GetReference<IServiceClass>("ServiceClass1"); }
            set { SetReference("ServiceClass1", value); }
        }

        public IServiceClass ServiceClass2
        {
            get { return GetReference<IServiceClass>("ServiceClass2"); }
            set { SetReference("ServiceClass2", value); }
        }

        public double ServiceField1Value { get; set; }
        public double ServiceField2Value { get; set; }
        public double ServiceField3Value { get; set; }
        public double ConsumptionPercentage { get; set; }
        public double ImperviousPercentage { get; set; }

        /// <summary>The garbage items chosen for the service, loaded when first asked for.</summary>
        public IAccountGarbageFieldCollection AccountGarbageFields
        {
            get { return LoadedOnce(ref garbageFields, c => c.LoadAccountGarbageFields(AccountServiceKey)); }
        }

        /// <summary>
        /// The clerk's choice lives only on the loaded object. The account sets Status, StartDate
        /// or StopDate from it, and then saves.
        /// </summary>
        [NotStored]
        public AccountServiceAction PerformAction { get; set; }

        [NotStored]
        public bool IsRendered { get; set; }
    }

    public class AccountServiceCollection : BusinessCollection<AccountService, IAccountService>, IAccountServiceCollection
    {
        /// <summary>The services of the account; with a date, those not stopped before it.</summary>
        public Result LoadAccountServices(int accountKey, DateTime date)
        {
            var parameters = new Dictionary<string, object> { { "account", accountKey }, { "date", date } };
            // The stop-date filter is added only when a real date is given. With 1 March, a
            // service stopped on 28 February is left out, while one stopping on 1 March or with no
            // stop date stays in. The null default date, which the account passes, selects every
            // service of the account.
            return LoadWhere("ACCOUNT = @account" + (date != NullDefault.DateTimeDefault ? " AND (STOPDATE IS NULL OR STOPDATE >= @date)" : string.Empty), parameters);
        }

        /// <summary>The account's optional services, or those it was given by default; with activeOnly those not stopped.</summary>
        public Result LoadAccountServices(int accountKey, bool activeOnly, bool optional)
        {
            // The availability value is passed as a parameter, and the choice between = and <> is
            // what turns one query into its opposite.
            var parameters = new Dictionary<string, object> { { "account", accountKey }, { "optional", (int)ServiceAvailability.Optional } };
            // With optional true, only services whose options are Optional are kept; with false,
            // every other availability is kept. With activeOnly, only services with status 'A' are
            // kept, so cancelled and stopped ones drop out together.
            return LoadWhere("ACCOUNT = @account" + (activeOnly ? " AND STATUS = 'A'" : string.Empty) +
                " AND SERVICEOPTIONS IN (SELECT SERVICEOPTIONSKEY FROM Billing.SERVICEOPTIONS WHERE AVAILABILITY " + (optional ? "=" : "<>") + " @optional)", parameters);
        }

        /// <summary>The active services of the account that its service options offer to the occupant (OWNER or TENANT).</summary>
        public Result GetAccountBasedServices(IAccount account, string occupant)
        {
            // Only the exact upper-case "OWNER" and "TENANT" pick their own flag columns. Any
            // other value, such as "Owner" or null, falls through to the builders' flag. The
            // column name placed in the query is always one of these three fixed names.
            string flag = occupant == "OWNER" ? "ISFOROWNERS" : (occupant == "TENANT" ? "ISFORTENANTS" : "ISFORBUILDERS");
            Clear();
            return LoadWhere("ACCOUNT = @account AND STATUS = 'A' AND SERVICEOPTIONS IN (SELECT SERVICEOPTIONSKEY FROM Billing.SERVICEOPTIONS WHERE " + flag + ")",
                new Dictionary<string, object> { { "account", account.AccountKey } });
        }
    }

    /// <summary>A garbage item chosen for an account's service, with how many.</summary>
    public interface IAccountGarbageField : IBusinessComponent
    {
        IGarbageField GarbageField { get; set; }
        int GarbageItem { get; set; }
        int Quantity { get; set; }
    }

    public interface IAccountGarbageFieldCollection : IComponentCollection
    {
        Result LoadAccountGarbageFields(int accountServiceKey);
    }

    public class AccountGarbageField : BusinessComponent, IAccountGarbageField
    {
        public int AccountGarbageFieldKey { get; set; }
        /// <summary>
        /// The owning service's key held as a plain number; the garbage field, by contrast, is a
        /// reference.
        /// </summary>
        public int AccountService { get; set; }

        public IGarbageField GarbageField
        {
            get { return GetReference<IGarbageField>("GarbageField"); }
            set { SetReference("GarbageField", value); }
        }

        /// <summary>
        /// Key of the chosen item within the garbage field. Rows saved by the account's move-in
        /// always carry a Quantity above zero, since items whose count sums to zero or less are
        /// skipped.
        /// </summary>
        public int GarbageItem { get; set; }
        public int Quantity { get; set; }
    }

    public class AccountGarbageFieldCollection : BusinessCollection<AccountGarbageField, IAccountGarbageField>, IAccountGarbageFieldCollection
    {
        public Result LoadAccountGarbageFields(int accountServiceKey)
        {
            // Keys of 1 or less mean no record throughout this code, so they answer NoDataFound at
            // once without a query. The account's services lazily read this collection even before
            // they have a key.
            return accountServiceKey <= 1 ? Result.NoDataFound
                : LoadWhere("ACCOUNTSERVICE = @service", new Dictionary<string, object> { { "service", accountServiceKey } });
        }
    }

    /// <summary>A quantity item chosen for an account's service, with how many.</summary>
    public class AccountQuantityItem : BusinessComponent
    {
        public int AccountQuantityItemKey { get; set; }
        /// <summary>
        /// Key of the owning service. QuantityField and QuantityItem are keys as well, and Quantity
        /// is the number of rows chosen for that field and item, or the sum of a number box's
        /// totals.
        /// </summary>
        public int AccountService { get; set; }
        public int QuantityField { get; set; }
        public int QuantityItem { get; set; }
        public int Quantity { get; set; }
    }

    public interface IAccountServicePosition : IBusinessComponent
    {
        int Position { get; set; }
        ServiceDefinitionAssetType AssetType { get; set; }
        IAddress Address { get; set; }
    }

    public interface IAccountServicePositionCollection : IEnumerable
    {
        int Count { get; }
        Result LoadPositions(int accountServiceKey);
    }

    public class AccountServicePosition : BusinessComponent, IAccountServicePosition
    {
        public int AccountServicePositionKey { get; set; }
        public int AccountService { get; set; }
        public int Position { get; set; }
        public ServiceDefinitionAssetType AssetType { get; set; }

        public IAddress Address
        {
            get { return GetReference<IAddress>("Address"); }
            set { SetReference("Address", value); }
        }
    }

    public class AccountServicePositionCollection : BusinessCollection<AccountServicePosition, IAccountServicePosition>, IAccountServicePositionCollection
    {
        public Result LoadPositions(int accountServiceKey)
        {
            return LoadWhere("ACCOUNTSERVICE = @service", new Dictionary<string, object> { { "service", accountServiceKey } });
        }
    }
}
