using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Billing
{
    /// <summary>An account's direct debit: the bank details it draws on and the day of the month it runs.</summary>
    public interface IAccountDirectDebit : IBusinessComponent
    {
        int AccountDirectDebitKey { get; set; }
        IAccount Account { get; set; }
        IIdentityBanking IdentityBankingInformation { get; set; }
        int DirectDebitCycleDay { get; set; }
        Result Save();
    }

    public interface IAccountDirectDebitCollection : IComponentCollection
    {
        IAccountDirectDebit this[int index] { get; }
        Result LoadAccountDirectDebit(int accountKey);
    }

    public class AccountDirectDebit : BusinessComponent, IAccountDirectDebit
    {
        public int AccountDirectDebitKey { get; set; }

        public IAccount Account
        {
            get { return GetReference<IAccount>("Account"); }
            set { SetReference("Account", value); }
        }

        public IIdentityBanking IdentityBankingInformation
        {
            get { return GetReference<IIdentityBanking>("IdentityBankingInformation"); }
            set { SetReference("IdentityBankingInformation", value); }
        }

        /// <summary>The day of the month the debit runs; 0 runs it on the bill's due date.</summary>
        public int DirectDebitCycleDay { get; set; }
    }

    public class AccountDirectDebitCollection : BusinessCollection<AccountDirectDebit, IAccountDirectDebit>, IAccountDirectDebitCollection
    {
        /// <summary>The account's direct debits, newest first.</summary>
        public Result LoadAccountDirectDebit(int accountKey)
        {
            SetOrderBy("ACCOUNTDIRECTDEBITKEY DESC");
            return LoadWhere("ACCOUNT = @account", new Dictionary<string, object> { { "account", accountKey } });
        }
    }

    /// <summary>How direct debits are set up: up to four days of the month on which they run.</summary>
    public interface IDirectDebitSetup : IBusinessComponent
    {
        int DirectDebitCycle1Day { get; set; }
        int DirectDebitCycle2Day { get; set; }
        int DirectDebitCycle3Day { get; set; }
        int DirectDebitCycle4Day { get; set; }
        Result Load(Welririx.Core.Data.DBOperativeCollection conditions);
    }

    public class DirectDebitSetup : BusinessComponent, IDirectDebitSetup
    {
        public int DirectDebitSetupKey { get; set; }
        public int DirectDebitCycle1Day { get; set; }
        public int DirectDebitCycle2Day { get; set; }
        public int DirectDebitCycle3Day { get; set; }
        public int DirectDebitCycle4Day { get; set; }
    }
}
