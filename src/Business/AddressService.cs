using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    /// <summary>
    /// How a service is offered at move-in: provided (started by default for the occupants it is
    /// for), or optional (started when the customer signs up); each under the names the screens use.
    /// </summary>
    public enum ServiceAvailability
    {
        None = 0,
        Default = 1,
        Included = Default,
        Mandatory = Default,
        CalculatedOnSignUpOnlyIfTheOnlyActiveAccount = Default,
        Optional = 2,
        OptionalForSignUp = Optional
    }

    /// <summary>A service offered at an address, to which occupants, with its field values and classes.</summary>
    public interface IAddressService : IBusinessComponent
    {
        int AddressServiceKey { get; set; }
        IServiceOptions ServiceOptions { get; set; }
        IServiceClass ServiceClass1 { get; set; }
        IServiceClass ServiceClass2 { get; set; }
        double ServiceField1Value { get; set; }
        double ServiceField2Value { get; set; }
        double ServiceField3Value { get; set; }
        double ConsumptionPercentage { get; set; }
        double ImperviousPercentage { get; set; }
        string MoveInInstructions { get; set; }
    }

    public interface IAddressServiceCollection : IEnumerable
    {
        int Count { get; }
        int Address { get; set; }
        Result LoadAddressServices();
        Result LoadAddressServices(int addressKey, bool forTenants, bool clear);
    }

    public class AddressService : BusinessComponent, IAddressService
    {
        public int AddressServiceKey { get; set; }
        public int Address { get; set; }

        public IServiceOptions ServiceOptions
        {
            get { return GetReference<IServiceOptions>("ServiceOptions"); }
            set { SetReference("ServiceOptions", value); }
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

        public bool IsForOwners { get; set; }
        public bool IsForTenants { get; set; }
        public bool IsForBuilders { get; set; }
        public double ServiceField1Value { get; set; }
        public double ServiceField2Value { get; set; }
        public double ServiceField3Value { get; set; }
        public double ConsumptionPercentage { get; set; }
        public double ImperviousPercentage { get; set; }
        public string MoveInInstructions { get; set; }
    }

    public class AddressServiceCollection : BusinessCollection<AddressService, IAddressService>, IAddressServiceCollection
    {
        public int Address
        {
            get { return GetFilter<int>("ADDRESS"); }
            set { SetFilter("ADDRESS", value); }
        }

        /// <summary>The services offered at the address set in Address.</summary>
        public Result LoadAddressServices()
        {
            Clear();
            return Load();
        }

        /// <summary>The services offered at the address; with forTenants those offered to tenants.</summary>
        public Result LoadAddressServices(int addressKey, bool forTenants, bool clear)
        {
            if (clear) Clear();
            Address = addressKey;
            return LoadWhere("ADDRESS = @address" + (forTenants ? " AND ISFORTENANTS" : string.Empty),
                new Dictionary<string, object> { { "address", addressKey } });
        }
    }

    /// <summary>A class of a service (its rate class) that an address service hands to the account service.</summary>
    public interface IServiceClass : IBusinessComponent
    {
        int ServiceClassKey { get; set; }
    }

    public class ServiceClass : BusinessComponent, IServiceClass
    {
        public int ServiceClassKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
