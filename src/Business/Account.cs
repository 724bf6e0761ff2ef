using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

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
        OnHold = 3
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
    }

    public interface IAccountCollection : IEnumerable
    {
        int Count { get; }
        IAccount this[int index] { get; }
        Result Load();
    }

    public class Account : BusinessComponent, IAccount
    {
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
