/*
 * Drives the move-in page through a browser against the shared web server and checks the payment
 * choices: a direct debit with its cycle day and bank details, reuse of a returning customer's
 * earlier direct debit, the donation box, and a surety bond that waives the initial deposit. Each
 * test seeds its own address, and most also seed a unique last name, then read the saved rows back
 * with SQL joined on Billing.ACCOUNT.CUSTOMER. Open yields the move-in window and Save walks it
 * through Done and the confirmation, so together they cover the whole path from the start page to
 * the saved account.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The payment part of moving in: direct debit, donation and surety bond.</summary>
    [Collection("Web")]
    public class MoveInPaymentTests
    {
        /// <summary>
        /// Injected by xUnit from the "Web" collection fixture, so every test class in that
        /// collection talks to the same running server.
        /// </summary>
        private readonly WebServer server;

        public MoveInPaymentTests(WebServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Enters the address key on the start page and clicks Move In; the move-in page opens as
        /// another window, and browser.Last is that window.
        /// </summary>
        private static BrowserWindow Open(Browser browser, int address)
        {
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebAddressKey", address.ToString()).Click("btnMoveIn");
            return browser.Last;
        }

        /// <summary>Fills what Done needs, clicks it and continues on the confirmation.</summary>
        private static void Save(Browser browser, BrowserWindow moveIn, string lastName)
        {
            // The move-in date is a week ahead in MM/dd/yyyy. No first name is set, so the queries
            // in these tests match CUSTOMER on the last name alone, while MoveInSaveTests sets one
            // and matches "first last".
            moveIn.Set("ebMoveInDate", DateTime.Today.AddDays(7).ToString("MM/dd/yyyy")).Set("ebLast", lastName).Set("ebCIEmail", "pay@example.com")
                .Click("btnDone");
            // Done opens the confirmation as the newest window, and Continue on it is the step
            // that saves the move-in.
            browser.Last.Click("btContinue");
        }

        [Fact]
        public void DirectDebitYesWithACycleIsSavedWithTheBankDetails()
        {
            string lastName = Db.Unique("Debitor");
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Debit Street")));

            // Picking day 15 and clicking the list makes the page fill in the run text, so day 15
            // reads as "15th of each month" in the raw HTML checked next.
            moveIn.Click("lblDirectDebitYes").Set("ddbDirectDebitCycle", "15").Click("ddbDirectDebitCycle");
            Assert.Matches("edDirectDebitRun\"[^>]*value=\"The direct debit runs on the 15th of each month.\"", moveIn.Html);
            moveIn.Set("ebBankRoutingNumber", "021000021").Set("ebBankAccountNumber", "55501").Set("ebBankAccountName", lastName);
            Save(browser, moveIn, lastName);

            // Both reads go through the account whose CUSTOMER is this test's last name, which
            // keeps rows from other tests sharing the database out of the match.
            Assert.Equal(15, Db.Int("SELECT d.DIRECTDEBITCYCLEDAY FROM Billing.ACCOUNTDIRECTDEBIT d JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = d.ACCOUNT WHERE a.CUSTOMER = @p0", lastName));
            Assert.Equal("55501", Db.Scalar("SELECT b.BANKACCOUNTNUMBER FROM Billing.ACCOUNTDIRECTDEBIT d JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = d.ACCOUNT " +
                "JOIN Resources.IDENTITYBANKING b ON b.IDENTITYBANKINGKEY = d.IDENTITYBANKINGINFORMATION WHERE a.CUSTOMER = @p0", lastName));
        }

        [Fact]
        public void TheDirectDebitOfTheCustomersPreviousAccountCanBeUsedAgain()
        {
            string lastName = Db.Unique("Returning");
            // Seeds an existing customer at another address, then a banking row and a direct debit
            // on cycle day 25 for each account that identity is a contact of; these are the values
            // the page is expected to bring back.
            int identity = Db.Customer("Rae", lastName, "555-0111", "rae@example.com", Db.Unique("Former Street"));
            int banking = Db.Int("INSERT INTO Resources.IDENTITYBANKING (IDENTITY, BANKROUTINGNUMBER, BANKACCOUNTNUMBER) VALUES (@p0, '011000015', '777') RETURNING IDENTITYBANKINGKEY", identity);
            Db.Scalar("INSERT INTO Billing.ACCOUNTDIRECTDEBIT (ACCOUNT, IDENTITYBANKINGINFORMATION, DIRECTDEBITCYCLEDAY) " +
                "SELECT ACCOUNT, @p1, 25 FROM Billing.ACCOUNTCONTACT WHERE IDENTITY = @p0", identity, banking);
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Next Street")));
            // Answering that the caller is an existing customer, searching by last name and
            // selecting the matching row links the move-in to the seeded identity; only then is
            // the previous direct debit chosen.
            moveIn.Click("lblYes").Set("ebLastName", lastName).Click("lblStartSearch");
            moveIn.Zoom("gdSearchOption", moveIn.RowOf("gdSearchOption", lastName), "gcSelect");

            moveIn.Click("lblDirectDebitPrevious");

            // The reused routing number shows in a disabled field, and the seeded cycle day 25 is
            // the selected option.
            Assert.Matches("disabled=\"disabled\" id=\"[^\"]*ebBankRoutingNumber\"[^>]*value=\"011000015\"", moveIn.Html);
            Assert.Matches("<option value=\"25\" selected", moveIn.Html);
        }

        [Fact]
        public void TickingTheDonationOffersTheSetupsAmountAndClearingItTakesItBack()
        {
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Giving Street")));
            moveIn.Click("lblDirectDebitYes");

            // Setting the box and then clicking it posts the change; 5.00 is not seeded here, so
            // it comes from data already in the test database.
            moveIn.Check("includeDonation", true).Click("includeDonation");
            Assert.Equal("5.00", moveIn.Value("donationAmount"));

            // Clearing the box is expected to put 0 back and disable the amount field.
            moveIn.Check("includeDonation", false).Click("includeDonation");
            Assert.Matches("disabled=\"disabled\" id=\"[^\"]*donationAmount\"[^>]*value=\"0\"", moveIn.Html);
        }

        [Fact]
        public void TheSuretyBondHandedBackWaivesTheInitialDeposit()
        {
            string lastName = Db.Unique("Bonded");
            string policy = Db.Unique("SB");
            var browser = new Browser(server);
            // accountClass 3 with the OFFICE business type picked from the popup makes Save land
            // on the initial deposit page rather than close the move-in.
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Trade Street"), accountClass: 3));
            moveIn.Click("ebBusinessType", "popup");
            browser.Last.Zoom("gdSearch", browser.Last.RowOf("gdSearch", "OFFICE"), "Code");
            Save(browser, moveIn, lastName);
            BrowserWindow deposit = browser.Last;
            Assert.Contains("/MoveInAccountInitialDepositConfirmation.aspx", deposit.Path);

            // Yes opens the surety bond entry; the unique policy number saved there is what the
            // waiver text, ISWAIVED and the single SURETYBOND row are checked against.
            deposit.Click("lblYes");
            browser.Last.Set("ebPolicyNumber", policy).Click("btnSave");

            Assert.Contains("Deposit waived due to Surety Bond# " + policy, deposit.Text);
            deposit.Click("btnDone");
            // Done on the deposit page closes it and the move-in, leaving only the start window.
            Assert.Single(browser.Windows);
            Assert.True((bool)Db.Scalar("SELECT c.ISWAIVED FROM Billing.DEPOSITCHARGE c JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = c.ACCOUNT WHERE a.CUSTOMER = @p0", lastName));
            Assert.Equal(1, Db.Int("SELECT COUNT(*) FROM Billing.SURETYBOND b JOIN Billing.ACCOUNT a ON a.ACCOUNTKEY = b.ACCOUNT WHERE a.CUSTOMER = @p0 AND b.POLICYNUMBER = @p1", lastName, policy));
        }
    }
}
