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
        int AccountContactKey { get; set; }
        IAccount Account { get; set; }
        IIdentity Identity { get; set; }
        IContact Contact { get; set; }
        Result InitializeEntitlementFields();
    }

    public interface IAccountContactCollection : IEnumerable
    {
        int Count { get; }
        Result Add(IAccountContact contact);
        Result LoadAccountContacts(int accountKey);
        Result GetAccountContacts(int identityKey);
    }

    public class AccountContact : BusinessComponent, IAccountContact
    {
        public int AccountContactKey { get; set; }

        public IAccount Account
        {
            get { return GetReference<IAccount>("Account"); }
            set { SetReference("Account", value); }
        }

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

        /// <summary>
        /// Makes the loaded contact of another account ready to join a new one: saved, it becomes a
        /// new link, while its identity, contact and the account it came from stay.
        /// </summary>
        public Result InitializeEntitlementFields()
        {
            AccountContactKey = NullDefault.IntDefault;
            return Result.Success;
        }
    }

    public class AccountContactCollection : BusinessCollection<AccountContact, IAccountContact>, IAccountContactCollection
    {
        public Result LoadAccountContacts(int accountKey)
        {
            return LoadWhere("ACCOUNT = @account", new Dictionary<string, object> { { "account", accountKey } });
        }

        /// <summary>The identity's contacts on accounts.</summary>
        public Result GetAccountContacts(int identityKey)
        {
            return LoadWhere("IDENTITY = @identity", new Dictionary<string, object> { { "identity", identityKey } });
        }
    }

    /// <summary>Who was responsible for an account from a date on.</summary>
    public interface IResponsiblePartyLog : IBusinessComponent
    {
        IIdentity Identity { get; set; }
        string ResponsibleParty { get; }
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

        /// <summary>The name of the responsible party.</summary>
        public string ResponsibleParty
        {
            get { return Identity == null ? string.Empty : Identity.FullName; }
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
