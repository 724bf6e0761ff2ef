// Stand-in for the platform's text helpers (Welririx.Core.EMail, Welririx.UI.Web.Controls.HtmlStrings).
using System.Text.RegularExpressions;

namespace Welririx.Core
{
    public static class EMail
    {
        /// <summary>An address of the form name@domain.tld, without spaces.</summary>
        public static bool IsAddressValid(string address)
        {
            return address != null && Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}

namespace Welririx.UI.Web.Controls
{
    public static class HtmlStrings
    {
        public const string LineBreak = "<br>";
    }
}
