// Stand-in for the Property module's address search applet (Welririx.Property.AddressSearchApplet):
// a child applet that turns the address search boxes of the page it serves (street number, street
// name, city, postal code) into the select and where collections of an address query.
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Property
{
    public class AddressSearchApplet : ChildVisualApplet
    {
        private static readonly string[][] Boxes =
        {
            new[] { "ebAddressSearchStreetNumber", "Address.StreetNumber" },
            new[] { "ebAddressSearchStreetName", "Address.StreetName" },
            new[] { "ebAddressSearchCity", "Address.City" },
            new[] { "ebAddressSearchPostalCode", "Address.PostalCode" }
        };

        /// <summary>
        /// Selects each address's key (as ADDRKEY) and, for each search box that holds text, the
        /// addresses whose part equals it; with no box filled the where collection stays empty.
        /// </summary>
        public Result GetSearchParams(DBOperativeCollection select, DBOperativeCollection where, bool clear)
        {
            select.Add(new IDOperativeByCommonID("Property", "Address.AddressKey", "ADDRKEY"));
            foreach (string[] box in Boxes)
            {
                var edit = FindControl(box[0]) as EditBox;
                string text = edit == null ? string.Empty : edit.Text.Trim();
                if (text.Length > 0) where.Add(new IDOperativeByCommonID("Property", box[1], ComparisonOperator.Equal, text));
            }
            return where.Count > 0 ? Result.Success : new Result(this, 1, ResultSeverity.Error, "Enter part of the address to search for.");
        }
    }
}
