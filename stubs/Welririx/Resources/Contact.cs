// Stand-in for the Resources module's contact and identity (Welririx.Resources.Contact,
// Identity): a customer's contact information with its seasonal address, and the person or
// business that the contact belongs to.
using System;
using Welririx.Core.Business;

namespace Welririx.Resources
{
    public interface IIdentity : IBusinessComponent
    {
        int IdentityKey { get; set; }
    }

    public class Identity : BusinessComponent, IIdentity
    {
        public int IdentityKey { get; set; }
        public string Name { get; set; }
    }

    public interface IContact : IBusinessComponent
    {
        int ContactKey { get; set; }
        string SeasonalAddressLine1 { get; set; }
        string SeasonalAddressLine2 { get; set; }
        string SeasonalCity { get; set; }
        string SeasonalState { get; set; }
        string SeasonalPostalCode { get; set; }
        string SeasonalCountry { get; set; }
        string SeasonalEveningPhone { get; set; }
        string SeasonalFaxNumber { get; set; }
        DateTime SeasonalEffectiveFrom { get; set; }
        DateTime SeasonalEffectiveTo { get; set; }
    }

    public class Contact : BusinessComponent, IContact
    {
        public int ContactKey { get; set; }
        public string DayPhone { get; set; }
        public string EveningPhone { get; set; }
        public string FaxNumber { get; set; }
        public string PagerNumber { get; set; }
        public string Pin { get; set; }
        public string MobilePhone { get; set; }
        public string EmailAddress { get; set; }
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
    }
}
