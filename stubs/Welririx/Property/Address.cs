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

        public override string ToString()
        {
            string text = string.Empty;
            AsString(ref text);
            return text;
        }
    }
}
