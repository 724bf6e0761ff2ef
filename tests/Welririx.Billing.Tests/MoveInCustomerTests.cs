/*
 * Exercises the customer part of a move-in. Each test opens a fresh move-in window at a new
 * address, searches by name, phone or service address, selects a row and checks which customer
 * fields are filled or cleared. Customers come from Db.Customer with unique names, so each search
 * finds only the rows its own test made.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The customer part of moving in: search, select or add, and the customer's sections.</summary>
    [Collection("Web")]
    public class MoveInCustomerTests
    {
        private readonly WebServer server;

        public MoveInCustomerTests(WebServer server)
        {
            this.server = server;
        }

        /// <summary>The move-in window at an empty address, with the caller said to be an existing customer.</summary>
        private BrowserWindow OpenSearch()
        {
            // A unique street keeps other tests' accounts away from this address; the window
            // returned by the lblYes click is where the search happens.
            int address = Db.MoveInAddress(Db.Unique("Search Street"));
            var browser = new Browser(server);
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebAddressKey", address.ToString()).Click("btnMoveIn");
            return browser.Last.Click("lblYes");
        }

        [Fact]
        public void SearchingByLastNameAndSelectingTheCustomerFillsTheirContact()
        {
            string lastName = Db.Unique("Searcher");
            Db.Customer("Sam", lastName, "555-0199", "sam@example.com", Db.Unique("Old Street"));
            BrowserWindow moveIn = OpenSearch();

            moveIn.Set("ebLastName", lastName).Click("lblStartSearch");
            // RowOf gives the row index, or a negative value when the row is absent, and the page
            // text serves as the failure message. The name search lists rows as last name, first
            // name.
            int row = moveIn.RowOf("gdSearchOption", lastName + ", Sam");
            Assert.True(row >= 0, moveIn.Text);
            // Zooming on the select cell picks the customer and fills the name and contact fields
            // from the contact made by Db.Customer.
            moveIn.Zoom("gdSearchOption", row, "gcSelect");

            Assert.Empty(moveIn.Errors);
            Assert.Equal("Sam", moveIn.Value("ebFirst"));
            Assert.Equal(lastName, moveIn.Value("ebLast"));
            Assert.Equal("555-0199", moveIn.Value("ebCIDayPhone"));
            Assert.Equal("sam@example.com", moveIn.Value("ebCIEmail"));
        }

        [Fact]
        public void SearchingByPhoneFindsTheCustomerThroughTheirContact()
        {
            string lastName = Db.Unique("Caller");
            // The last 6 characters of the unique name are GUID hex digits, so Caller-1a2b3c4d
            // gives 555-2b3c4d, a phone no other test customer has.
            string phone = "555-" + lastName.Substring(lastName.Length - 6);
            Db.Customer("Pat", lastName, phone, "pat@example.com", Db.Unique("Old Street"));
            BrowserWindow moveIn = OpenSearch();

            moveIn.Set("ebSearchPhoneTitle", phone).Click("lblStartSearch");

            Assert.Empty(moveIn.Errors);
            Assert.True(moveIn.RowOf("gdSearchOption", lastName + ", Pat") >= 0, moveIn.Text);
        }

        [Fact]
        public void SearchingFindsNothingForAnUnknownNameAndSaysSo()
        {
            BrowserWindow moveIn = OpenSearch();

            moveIn.Set("ebLastName", Db.Unique("Nobody")).Click("lblStartSearch");

            Assert.Contains("Search Results", moveIn.Text);
            Assert.Contains("No rows found.", moveIn.Text);
        }

        [Fact]
        public void LocatingByServiceAddressListsTheCustomersAtThatAddress()
        {
            string street = Db.Unique("Located Street");
            string lastName = Db.Unique("Located");
            Db.Customer("Lee", lastName, "555-0142", "lee@example.com", street);
            BrowserWindow moveIn = OpenSearch();
            // The address search is started from the results of a name search that found nobody.
            moveIn.Set("ebLastName", Db.Unique("Nobody")).Click("lblStartSearch");

            moveIn.Click("lblLocateByServiceAddress").Set("ebAddressSearchStreetName", street).Click("lblStartSearchByAddress");

            Assert.Empty(moveIn.Errors);
            // The address search lists the customer as first name then last name, unlike the name
            // search.
            Assert.True(moveIn.RowOf("gdSearchOption", "Lee " + lastName) >= 0, moveIn.Text);
        }

        [Fact]
        public void AddingANewContactLeavesTheCustomerEmptyWithTheServiceAddress()
        {
            string lastName = Db.Unique("Chosen");
            Db.Customer("Cy", lastName, "555-0177", "cy@example.com", Db.Unique("Old Street"));
            BrowserWindow moveIn = OpenSearch();
            moveIn.Set("ebLastName", lastName).Click("lblStartSearch");
            moveIn.Zoom("gdSearchOption", moveIn.RowOf("gdSearchOption", lastName), "gcSelect");

            // After a customer was selected, this clears the name and phone. The address still
            // starts with 12, as every address made by Db.Address does.
            moveIn.Click("lblAddNewContact");

            Assert.Empty(moveIn.Errors);
            Assert.Equal(string.Empty, moveIn.Value("ebLast"));
            Assert.Equal(string.Empty, moveIn.Value("ebCIDayPhone"));
            Assert.StartsWith("12 ", moveIn.Value("ebCIAddress"));
        }
    }
}
