using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    /// <summary>The kind of business an account is for, by its code.</summary>
    public interface IBusinessType : IBusinessComponent
    {
        int BusinessTypeKey { get; set; }
        string Code { get; set; }
        bool AllowInitialDepositChargeOverride { get; set; }
        Result LoadByCode(string code);
    }

    public class BusinessType : BusinessComponent, IBusinessType
    {
        public int BusinessTypeKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool AllowInitialDepositChargeOverride { get; set; }

        public Result LoadByCode(string code)
        {
            return LoadFirst("CODE = @code", "BUSINESSTYPEKEY", new Dictionary<string, object> { { "code", code } });
        }
    }

    /// <summary>The class of an account: whether it is a business, and whether a surety bond may stand in for its deposit.</summary>
    public interface IAccountClass : IBusinessComponent
    {
        int AccountClassKey { get; set; }
        bool IsBusiness { get; set; }
        bool AllowSuretyBond { get; set; }
    }

    public class AccountClass : BusinessComponent, IAccountClass
    {
        public int AccountClassKey { get; set; }
        public string Code { get; set; }
        public bool IsBusiness { get; set; }
        public bool AllowSuretyBond { get; set; }
    }

    /// <summary>What an address lays down for its accounts: their class and how many owners and tenants it allows.</summary>
    public interface IAddressAccountFields : IBusinessComponent
    {
        int AddressAccountFieldsKey { get; set; }
        IAccountClass AccountClass { get; set; }
        int MaximumOwners { get; set; }
        int MaximumTenants { get; set; }
        Result LoadAddressAccountFields(int addressKey);
    }

    public class AddressAccountFields : BusinessComponent, IAddressAccountFields
    {
        public int AddressAccountFieldsKey { get; set; }
        public int Address { get; set; }

        public IAccountClass AccountClass
        {
            get { return GetReference<IAccountClass>("AccountClass"); }
            set { SetReference("AccountClass", value); }
        }

        public int MaximumOwners { get; set; }
        public int MaximumTenants { get; set; }

        /// <summary>The address's account fields; an address without them gives IsNoDataFound.</summary>
        public Result LoadAddressAccountFields(int addressKey)
        {
            return LoadFirst("ADDRESS = @address", "ADDRESSACCOUNTFIELDSKEY", new Dictionary<string, object> { { "address", addressKey } });
        }
    }

    /// <summary>The features of Billing that can be switched on.</summary>
    public enum BillingFeatureSwitches
    {
        None = 0,
        Donation = 1
    }

    public interface IFeatureSwitches : IBusinessComponent
    {
        bool IsActivated { get; set; }
        Result LoadBySwitchType(BillingFeatureSwitches switchType);
    }

    /// <summary>A feature switch; a feature without a row is off.</summary>
    public class FeatureSwitches : BusinessComponent, IFeatureSwitches
    {
        public int FeatureSwitchesKey { get; set; }
        public BillingFeatureSwitches SwitchType { get; set; }
        public bool IsActivated { get; set; }

        public Result LoadBySwitchType(BillingFeatureSwitches switchType)
        {
            Clear();
            return LoadFirst("SWITCHTYPE = @type", "FEATURESWITCHESKEY", new Dictionary<string, object> { { "type", (int)switchType } });
        }
    }

    /// <summary>The donation offered at move-in: its default amount.</summary>
    public interface IDonationSetup : IBusinessComponent
    {
        decimal DonationAmount { get; set; }
        Result GetDonationSetup();
    }

    public class DonationSetup : BusinessComponent, IDonationSetup
    {
        public int DonationSetupKey { get; set; }
        public decimal DonationAmount { get; set; }

        /// <summary>Loads the setup in force: the first row.</summary>
        public Result GetDonationSetup()
        {
            return LoadFirst("TRUE", "DONATIONSETUPKEY", null);
        }
    }

    /// <summary>A surety bond that stands in for an account's deposit.</summary>
    public interface ISuretyBond : IBusinessComponent
    {
        int SuretyBondKey { get; set; }
        string PolicyNumber { get; set; }
        Result Save();
    }

    public class SuretyBond : BusinessComponent, ISuretyBond
    {
        public int SuretyBondKey { get; set; }
        public int Account { get; set; }
        public string PolicyNumber { get; set; }
    }
}
