using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Billing
{
    /// <summary>A contact of an account: the identity it belongs to and its contact information.</summary>
    public interface IAccountContact : IBusinessComponent
    {
        IIdentity Identity { get; set; }
        IContact Contact { get; set; }
    }

    public interface IAccountContactCollection : IEnumerable
    {
        int Count { get; }
        Result LoadAccountContacts(int accountKey);
    }

    public class AccountContact : BusinessComponent, IAccountContact
    {
        public int AccountContactKey { get; set; }
        public int Account { get; set; }

        public IIdentity Identity
        {
            get { return GetReference<IIdentity>("Identity"); }
            set { SetReference("Identity", value); }
        }

        public IContact Contact
        {
            get { return GetReference<IContact>("Contact"); }
            set { SetReference("Contact", value); }
        }
    }

    public class AccountContactCollection : BusinessCollection<AccountContact, IAccountContact>, IAccountContactCollection
    {
        public Result LoadAccountContacts(int accountKey)
        {
            return LoadWhere("ACCOUNT = @account", new Dictionary<string, object> { { "account", accountKey } });
        }
    }

    /// <summary>Who was responsible for an account from a date on.</summary>
    public interface IResponsiblePartyLog : IBusinessComponent
    {
        IIdentity Identity { get; set; }
        Result GetResponsiblePartyLogForAccount(int accountKey, DateTime date);
    }

    public class ResponsiblePartyLog : BusinessComponent, IResponsiblePartyLog
    {
        public int ResponsiblePartyLogKey { get; set; }
        public int Account { get; set; }
        public DateTime EffectiveDate { get; set; }

        public IIdentity Identity
        {
            get { return GetReference<IIdentity>("Identity"); }
            set { SetReference("Identity", value); }
        }

        /// <summary>Loads the account's latest responsible party that took effect on or before the date.</summary>
        public Result GetResponsiblePartyLogForAccount(int accountKey, DateTime date)
        {
            return LoadFirst("ACCOUNT = @account AND (EFFECTIVEDATE IS NULL OR EFFECTIVEDATE <= @date)",
                "EFFECTIVEDATE DESC NULLS LAST, RESPONSIBLEPARTYLOGKEY DESC",
                new Dictionary<string, object> { { "account", accountKey }, { "date", date } });
        }
    }
}
