// Stand-in for the Resources module's identities and contacts (Welririx.Resources.Identity,
// ContactIdentity, Contact, IdentityAlert, IdentityBanking, Comments): the person or business a
// customer is, with its names, identification, comments, alerts and bank details, and the
// contact information (mailing and seasonal address, phones, e-mail) that belongs to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
    public interface IIdentity : IBusinessComponent
    {
        int IdentityKey { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string FullName { get; }
        string IDLast4 { get; set; }
        string DriverLicenseNumber { get; set; }
        string Comments { get; set; }
        IIdentityAlertCollection Alerts { get; }
        Result GetFullName(out string fullName);
        Result Save();
    }

    public class Identity : BusinessComponent, IIdentity
    {
        private IIdentityAlertCollection alerts;

        [Key]
        public int IdentityKey { get; set; }

        /// <summary>The name of an identity that has no first and last name (a business).</summary>
        public string Name { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string IDLast4 { get; set; }
        public string DriverLicenseNumber { get; set; }
        public string Comments { get; set; }
        public DateTime ExpireDate { get; set; }

        /// <summary>First, middle and last name; the name when those are empty.</summary>
        public string FullName
        {
            get
            {
                string full = string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(n => !string.IsNullOrEmpty(n)));
                return full.Length > 0 ? full : Name;
            }
        }

        public Result GetFullName(out string fullName)
        {
            fullName = FullName;
            return Result.Success;
        }

        /// <summary>The identity's alerts, loaded when first asked for.</summary>
        public IIdentityAlertCollection Alerts
        {
            get { return LoadedOnce(ref alerts, c => c.LoadAlerts(IdentityKey)); }
        }

        public override Result LoadByKey()
        {
            alerts = null;
            return base.LoadByKey();
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    /// <summary>An identity with the contacts that belong to it, as the customer search finds it.</summary>
    public interface IContactIdentity : IIdentity
    {
        string MiddleName { get; set; }
        DateTime ExpireDate { get; set; }
        IContactCollection Contacts { get; }
        string GetPrettyName();
    }

    public interface IContactIdentityCollection : IComponentCollection
    {
        bool AutoPage { get; set; }
        Result Load(Welririx.Core.Data.DBOperativeCollection select, Welririx.Core.Data.DBOperativeCollection where,
            Welririx.Core.Data.DBOperativeCollection order, bool clear, bool readOnly, Welririx.Core.Data.MappingScope scope);
    }

    [Table("Resources", "IDENTITY")]
    public class ContactIdentity : Identity, IContactIdentity
    {
        private IContactCollection contacts;

        public IContactCollection Contacts
        {
            get { return LoadedOnce(ref contacts, c => c.LoadContacts(IdentityKey)); }
        }

        /// <summary>The name as a clerk reads it: "Last, First Middle".</summary>
        public string GetPrettyName()
        {
            string given = string.Join(" ", new[] { FirstName, MiddleName }.Where(n => !string.IsNullOrEmpty(n)));
            if (string.IsNullOrEmpty(LastName)) return given.Length > 0 ? given : Name;
            return given.Length > 0 ? LastName + ", " + given : LastName;
        }
    }

    public class ContactIdentityCollection : BusinessCollection<ContactIdentity, IContactIdentity>, IContactIdentityCollection
    {
    }

    public interface IContact : IBusinessComponent
    {
        int ContactKey { get; set; }
        int Identity { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string DayPhone { get; set; }
        string EveningPhone { get; set; }
        string MobileNumber { get; set; }
        string EMailAddress { get; set; }
        string Comments { get; set; }
        DateTime ExpireDate { get; set; }
        bool IsEffective { get; }
        string SeasonalAddressLine1 { get; set; }
        string SeasonalAddressLine2 { get; set; }
        string SeasonalCity { get; set; }
        string SeasonalState { get; set; }
        string SeasonalPostalCode { get; set; }
        string SeasonalCountry { get; set; }
        string SeasonalDayPhone { get; set; }
        string SeasonalEveningPhone { get; set; }
        string SeasonalFaxNumber { get; set; }
        DateTime SeasonalEffectiveFrom { get; set; }
        DateTime SeasonalEffectiveTo { get; set; }
        string GetAddressString();
        Result IsAddressDifferent(ref bool isDifferent, Welririx.Property.IAddress address);
        Result Load();
        Result Save();
    }

    public interface IContactCollection : IComponentCollection
    {
        Result LoadContacts(int identityKey);
    }

    public class Contact : BusinessComponent, IContact
    {
        public int ContactKey { get; set; }

        /// <summary>The identity the contact belongs to.</summary>
        public int Identity { get; set; }

        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string DayPhone { get; set; }
        public string EveningPhone { get; set; }
        public string FaxNumber { get; set; }
        public string PagerNumber { get; set; }
        public string Pin { get; set; }
        public string MobilePhone { get; set; }
        public string EmailAddress { get; set; }
        public string Comments { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public string SeasonalAddressLine1 { get; set; }
        public string SeasonalAddressLine2 { get; set; }
        public string SeasonalCity { get; set; }
        public string SeasonalState { get; set; }
        public string SeasonalPostalCode { get; set; }
        public string SeasonalCountry { get; set; }
        public string SeasonalDayPhone { get; set; }
        public string SeasonalEveningPhone { get; set; }
        public string SeasonalFaxNumber { get; set; }
        public DateTime SeasonalEffectiveFrom { get; set; }
        public DateTime SeasonalEffectiveTo { get; set; }

        /// <summary>The mobile phone, under the name the move-in screens use.</summary>
        [NotStored]
        [Column("MOBILEPHONE")]
        public string MobileNumber
        {
            get { return MobilePhone; }
            set { MobilePhone = value; }
        }

        string IContact.EMailAddress
        {
            get { return EmailAddress; }
            set { EmailAddress = value; }
        }

        /// <summary>In force from its effective date (if any) up to and including its expiry date (if any).</summary>
        public override bool IsEffective
        {
            get
            {
                DateTime today = ServerApplication.GetDateToday();
                return (EffectiveDate == NullDefault.DateTimeDefault || EffectiveDate.Date <= today) &&
                    (ExpireDate == NullDefault.DateTimeDefault || ExpireDate.Date >= today);
            }
        }

        /// <summary>The mailing address on one line.</summary>
        public string GetAddressString()
        {
            string place = (State + " " + PostalCode).Trim();
            return string.Join(", ", new[] { AddressLine1, AddressLine2, City, place, Country }.Where(p => !string.IsNullOrEmpty(p)));
        }

        /// <summary>Whether the mailing address is not the service address.</summary>
        public Result IsAddressDifferent(ref bool isDifferent, Welririx.Property.IAddress address)
        {
            string line1 = string.Empty, line2 = string.Empty;
            Result result = address.ConvertStreetToContactStrings(ref line1, ref line2);
            var fields = new Welririx.Property.AddressFields();
            result += address.LoadAddressFields(ref fields);
            isDifferent = !Same(AddressLine1, line1) || !Same(AddressLine2, line2) || !Same(City, fields.City) || !Same(PostalCode, fields.PostalCode);
            return result;
        }

        private static bool Same(string left, string right)
        {
            return string.Equals((left ?? string.Empty).Trim(), (right ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public class ContactCollection : BusinessCollection<Contact, IContact>, IContactCollection
    {
        public Result LoadContacts(int identityKey)
        {
            return LoadWhere("IDENTITY = @identity", new Dictionary<string, object> { { "identity", identityKey } });
        }
    }

    /// <summary>What an identity alert says: its text.</summary>
    public interface IAlertDefinition : IBusinessComponent
    {
        string Text { get; set; }
    }

    public class AlertDefinition : BusinessComponent, IAlertDefinition
    {
        public int AlertDefinitionKey { get; set; }
        public string Text { get; set; }
    }

    /// <summary>An alert on an identity (a returned cheque, a debt) between its dates, with text added to it.</summary>
    public interface IIdentityAlert : IBusinessComponent
    {
        IAlertDefinition AlertDefinition { get; set; }
        string AppendedAlertText { get; set; }
        DateTime EffectiveDate { get; set; }
        DateTime ExpireDate { get; set; }
    }

    public interface IIdentityAlertCollection : IComponentCollection
    {
        Result LoadAlerts(int identityKey);
    }

    public class IdentityAlert : BusinessComponent, IIdentityAlert
    {
        public int IdentityAlertKey { get; set; }
        public int Identity { get; set; }

        public IAlertDefinition AlertDefinition
        {
            get { return GetReference<IAlertDefinition>("AlertDefinition"); }
            set { SetReference("AlertDefinition", value); }
        }

        public string AppendedAlertText { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
    }

    public class IdentityAlertCollection : BusinessCollection<IdentityAlert, IIdentityAlert>, IIdentityAlertCollection
    {
        public Result LoadAlerts(int identityKey)
        {
            return LoadWhere("IDENTITY = @identity", new Dictionary<string, object> { { "identity", identityKey } });
        }
    }

    /// <summary>An identity's bank details, which a direct debit draws on.</summary>
    public interface IIdentityBanking : IBusinessComponent
    {
        int IdentityBankingKey { get; set; }
        IIdentity Identity { get; set; }
        string BankRoutingNumber { get; set; }
        string BankAccountNumber { get; set; }
        string BankAccountName { get; set; }
        Result Save();
    }

    public class IdentityBanking : BusinessComponent, IIdentityBanking
    {
        public int IdentityBankingKey { get; set; }

        public IIdentity Identity
        {
            get { return GetReference<IIdentity>("Identity"); }
            set { SetReference("Identity", value); }
        }

        public string BankRoutingNumber { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankAccountName { get; set; }
    }

    /// <summary>Comments kept with a record.</summary>
    public interface IComments : IBusinessComponent
    {
        int CommentsKey { get; set; }
        string Text { get; set; }
    }

    public class Comments : BusinessComponent, IComments
    {
        public int CommentsKey { get; set; }
        public string Text { get; set; }
    }
}
