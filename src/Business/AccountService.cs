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
    }

    public interface IAccountServiceCollection : IEnumerable
    {
        int Count { get; }
        int MaxRecords { get; set; }
        Result Clear();
        Result LoadAccountServices(int accountKey, DateTime date);
    }

    public class AccountService : BusinessComponent, IAccountService
    {
        private IAccountServicePositionCollection positions;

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

        [Column("STATUS", AsChar = true)]
        public AccountServiceStatus Status { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime StopDate { get; set; }

        /// <summary>The positions (meters, containers) of the service, loaded when first asked for.</summary>
        public IAccountServicePositionCollection AccountServicePositions
        {
            get { return LoadedOnce(ref positions, c => c.LoadPositions(AccountServiceKey)); }
        }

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
            return LoadWhere("ACCOUNT = @account" + (date != NullDefault.DateTimeDefault ? " AND (STOPDATE IS NULL OR STOPDATE >= @date)" : string.Empty), parameters);
        }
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
