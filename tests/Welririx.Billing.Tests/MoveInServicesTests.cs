/*
 * Covers the services section of the move-in page: signing up for optional services, a garbage
 * item and container count, a quantity limit, a service field option, and services brought by a
 * business type. Sign-up radio buttons are named after address service keys, so tests look those
 * keys up by SERVICEOPTIONS first; after saving, they find the account service by customer and
 * option to check what was stored. Each test seeds a fresh address with Db.MoveInAddress and uses
 * its own browser.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The services part of moving in: provided and optional services, their fields, quantities and garbage items, business types.</summary>
    [Collection("Web")]
    public class MoveInServicesTests
    {
        /// <summary>
        /// SERVICEOPTIONS values used by the address and account service queries below.
        /// </summary>
        private const int Electricity = 2, Water = 3, Waste = 4, Internet = 5;
        private readonly WebServer server;

        public MoveInServicesTests(WebServer server)
        {
            this.server = server;
        }

        private BrowserWindow Open(int address, Browser browser)
        {
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebAddressKey", address.ToString()).Click("btnMoveIn");
            return browser.Last;
        }

        /// <summary>
        /// Key of the address's service row for one option; "rbServiceSignup" plus this key is the
        /// id of that service's sign-up button.
        /// </summary>
        private static int AddressService(int address, int options)
        {
            return Db.Int("SELECT ADDRESSSERVICEKEY FROM Billing.ADDRESSSERVICE WHERE ADDRESS = @p0 AND SERVICEOPTIONS = @p1", address, options);
        }

        /// <summary>Fills what Done needs and clicks it: the confirmation window opens.</summary>
        private static BrowserWindow Done(Browser browser, BrowserWindow moveIn, string lastName)
        {
            moveIn.Set("ebMoveInDate", DateTime.Today.AddDays(7).ToString("MM/dd/yyyy")).Set("ebLast", lastName).Set("ebCIEmail", "new@example.com")
                .Click("btnDone");
            return browser.Last;
        }

        /// <summary>
        /// Finds the saved service by CUSTOMER equal to lastName alone, which matches because Done
        /// sets no first name.
        /// </summary>
        private static int AccountService(string lastName, int options)
        {
            return Db.Int("SELECT s.ACCOUNTSERVICEKEY FROM Billing.ACCOUNTSERVICE s JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = s.ACCOUNT " +
                "WHERE a.CUSTOMER = @p0 AND s.SERVICEOPTIONS = @p1", lastName, options);
        }

        [Fact]
        public void SigningUpForAnOptionalServiceWithAContainerIsWhatTheMoveInSaves()
        {
            int address = Db.MoveInAddress(Db.Unique("Service Street"));
            string lastName = Db.Unique("Signer");
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(address, browser);

            // Signs up for Waste and picks its garbage item; the stored GARBAGEITEM is expected to
            // be 3.
            moveIn.Choose("rbServiceSignup" + AddressService(address, Waste)).Click("lblGarbageItem,0,3,2,4");
            BrowserWindow confirmation = Done(browser, moveIn, lastName);

            Assert.Contains("/MoveInAccountConfirmation.aspx", confirmation.Path);
            Assert.Contains("You will receive Electricity, Water and Waste Collection services.", confirmation.Text);
            confirmation.Click("btContinue");
            // Internet was offered but not chosen, so no Internet account service may be saved.
            Assert.Equal(3, Db.Int("SELECT GARBAGEITEM FROM Billing.ACCOUNTGARBAGEFIELD WHERE ACCOUNTSERVICE = @p0", AccountService(lastName, Waste)));
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM Billing.ACCOUNTSERVICE s JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = s.ACCOUNT " +
                "WHERE a.CUSTOMER = @p0 AND s.SERVICEOPTIONS = @p1", lastName, Internet));
        }

        [Fact]
        public void AQuantityBeyondItsMaximumIsRefused()
        {
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(Db.MoveInAddress(Db.Unique("Crowded Street")), browser);

            // Clicking after setting the value triggers validation, and 9 is expected to exceed
            // the allowed maximum.
            moveIn.Set("ebRange1_3_2_1", "9").Click("ebRange1_3_2_1");

            Assert.Contains("The value is above the maximum allowed.", moveIn.Validations);
        }

        [Fact]
        public void AGarbageContainerAddedCanBeCancelled()
        {
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(Db.MoveInAddress(Db.Unique("Bin Street")), browser);

            // One added container shows the Remove link; removing it brings back the initial "Add
            // a container" text.
            moveIn.Click("lblIncrementTextLinks,1,2,4");
            Assert.Contains("Add another container Remove", moveIn.Text);

            moveIn.Click("lblDecrementTextLinks,1,2,4");
            Assert.DoesNotContain("Remove", moveIn.Text);
            Assert.Contains("Add a container", moveIn.Text);
        }

        [Fact]
        public void TheServiceFieldOptionChosenGivesTheServiceItsValue()
        {
            int address = Db.MoveInAddress(Db.Unique("Speed Street"));
            string lastName = Db.Unique("Surfer");
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(address, browser);

            // Choosing the third service field option for Internet is expected to store 45 in
            // SERVICEFIELD1VALUE.
            moveIn.Choose("rbServiceSignup" + AddressService(address, Internet)).Choose("rbServiceField3");
            Done(browser, moveIn, lastName).Click("btContinue");

            Assert.Equal(45, Db.Int("SELECT SERVICEFIELD1VALUE FROM Billing.ACCOUNTSERVICE WHERE ACCOUNTSERVICEKEY = @p0", AccountService(lastName, Internet)));
        }

        [Fact]
        public void ABusinessTypePickedBringsItsServices()
        {
            int address = Db.MoveInAddress(Db.Unique("Trade Street"), accountClass: 3);
            // Seeds an account at the same address with BUSINESSTYPE 3 and an active Internet
            // service; after OFFICE is picked, the page is expected to list Internet under
            // business type services.
            int shop = Db.Int("INSERT INTO Billing.ACCOUNT (ACCOUNTNUMBER, ACCOUNTSTATUS, OCCUPANT, ADDRESS, BUSINESSTYPE) VALUES (@p0, 'P', 'OWNER', @p1, 3) RETURNING ACCOUNTKEY",
                Db.Unique("S"), address);
            Db.Scalar("INSERT INTO Billing.ACCOUNTSERVICE (ACCOUNT, SERVICEOPTIONS, STATUS) VALUES (@p0, @p1, 'A')", shop, Internet);
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(address, browser);

            moveIn.Click("ebBusinessType", "popup");
            BrowserWindow search = browser.Last;
            search.Zoom("gdSearch", search.RowOf("gdSearch", "OFFICE"), "Code");

            // Two windows mean the search popup closed after the pick.
            Assert.Equal(2, browser.Windows.Count);
            Assert.Matches("id=\"ebBusinessType\"[^>]*value=\"OFFICE\"", moveIn.Html);
            Assert.Contains("BUSINESS TYPE SERVICES Internet The router is sent by post.", moveIn.Text);
        }
    }
}
