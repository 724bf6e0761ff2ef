// Stand-in for the Property module's address (Welririx.Property.Address): a service address,
// one row of Property.ADDRESS.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
    public interface IAddress : IBusinessComponent
    {
        int AddressKey { get; set; }
        Result AsString(ref string text);
        Result ConvertStreetToContactStrings(ref string line1, ref string line2);
        Result LoadAddressFields(ref AddressFields fields);
    }

    /// <summary>The parts of an address as the country's address format names them (a US city, state and ZIP; a British town, county and post code; ...).</summary>
    public class AddressFields
    {
        public string AddressType { get; set; }
        public string City { get; set; }
        public string CityName { get; set; }
        public string Town { get; set; }
        public string TownShip { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string Province { get; set; }
        public string County { get; set; }
        public string ZIP { get; set; }
        public string PostalCode { get; set; }
        public string PostCode { get; set; }
    }

    public class Address : BusinessComponent, IAddress
    {
        public int AddressKey { get; set; }
        public string StreetNumber { get; set; }
        public string StreetName { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }

        /// <summary>The address on one line: "12 Main Street, Springfield, ST 12345".</summary>
        public Result AsString(ref string text)
        {
            string street = (StreetNumber + " " + StreetName).Trim();
            string place = (State + " " + PostalCode).Trim();
            text = string.Join(", ", new[] { street, City, place }.Where(p => p.Length > 0));
            return Result.Success;
        }

        /// <summary>Loads the address; a key that names no address fails.</summary>
        public override Result LoadByKey()
        {
            Result result = base.LoadByKey();
            return result.IsNoDataFound ? new Result(this, 1, ResultSeverity.Error, "There is no address " + AddressKey + ".") : result;
        }

        /// <summary>The street as the first line of a mailing address; the second line stays empty.</summary>
        public Result ConvertStreetToContactStrings(ref string line1, ref string line2)
        {
            line1 = (StreetNumber + " " + StreetName).Trim();
            line2 = string.Empty;
            return Result.Success;
        }

        /// <summary>The address's parts under the names of the format of the system's culture.</summary>
        public Result LoadAddressFields(ref AddressFields fields)
        {
            string country = ServerApplication.SysConfig.Culture.Name;
            country = country.Length >= 5 ? country.Substring(3, 2).ToUpperInvariant() : "US";
            fields.AddressType = new[] { "CA", "GB", "AU", "NZ", "ZA", "JP" }.Contains(country) ? country + "Address" : "USAddress";
            fields.City = fields.CityName = fields.Town = fields.TownShip = fields.Suburb = City;
            fields.State = fields.Province = fields.County = State;
            fields.ZIP = fields.PostalCode = fields.PostCode = PostalCode;
            return Result.Success;
        }

        public override string ToString()
        {
            string text = string.Empty;
            AsString(ref text);
            return text;
        }
    }
}
