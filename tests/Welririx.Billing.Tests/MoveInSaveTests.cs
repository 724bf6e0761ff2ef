/*
 * Covers the end of the move-in flow: Done with its validation, the service confirmation and its
 * Cancel, Continue saving the account, contact and service rows, the initial deposit page with
 * recalculated charges, a move-in date changed on the confirmation, and the incorrect address
 * prompt. Most tests first cut the address down to one service with OnlyElectricity so the
 * confirmation text is predictable, then call Open and Done and follow browser.Last to the window
 * each step opens. Window counts tell what is still open: one is the start page alone, two is the
 * start page and the move-in.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The end of moving in: Done, the confirmation, saving, the initial deposit, the move-in date, the incorrect address.</summary>
    [Collection("Web")]
    public class MoveInSaveTests
    {
        private readonly WebServer server;

        public MoveInSaveTests(WebServer server)
        {
            this.server = server;
        }

        private static BrowserWindow Open(Browser browser, int address)
        {
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebAddressKey", address.ToString()).Click("btnMoveIn");
            return browser.Last;
        }

        /// <summary>
        /// Removes every service of the new address except option 2, which the first test's
        /// confirmation text shows as Electricity.
        /// </summary>
        private static int OnlyElectricity(string street)
        {
            int address = Db.MoveInAddress(street);
            Db.Scalar("DELETE FROM Billing.ADDRESSSERVICE WHERE ADDRESS = @p0 AND SERVICEOPTIONS <> 2", address);
            return address;
        }

        private static BrowserWindow Done(Browser browser, BrowserWindow moveIn, string firstName, string lastName)
        {
            // Ten days ahead is the date the first test expects as the service STARTDATE; an empty
            // lastName is passed on unchanged so Done can be refused.
            moveIn.Set("ebMoveInDate", DateTime.Today.AddDays(10).ToString("MM/dd/yyyy")).Set("ebFirst", firstName).Set("ebLast", lastName)
                .Set("ebCIDayPhone", "555-0123").Set("ebCIEmail", "mover@example.com").Click("btnDone");
            return browser.Last;
        }

        [Fact]
        public void MovingANewCustomerInSavesTheAccountItsContactAndService()
        {
            string lastName = Db.Unique("Mover");
            int address = OnlyElectricity(Db.Unique("Save Street"));
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, address);

            BrowserWindow confirmation = Done(browser, moveIn, "Max", lastName);
            Assert.Contains("You will receive Electricity service.", confirmation.Text);
            confirmation.Click("btContinue");

            Assert.Single(browser.Windows);
            // The address is unique to this test, so the one account saved at it is found by
            // ADDRESS.
            int account = Db.Int("SELECT ACCOUNTKEY FROM Billing.ACCOUNT WHERE ADDRESS = @p0", address);
            // The handback shows the key padded to six digits as the account number, then the
            // plain key: key 42 gives "Account 000042 (key 42)".
            Assert.Contains("ManageMoveInAccountApplet closed and handed back: Account " + account.ToString("D6") + " (key " + account + ")", browser.Last.Text);
            // A new move-in is expected to be saved with status "F", CUSTOMER as "first last", the
            // day phone on its contact and the move-in date as the start of option 2.
            Assert.Equal("F", Db.Scalar("SELECT ACCOUNTSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
            Assert.Equal("Max " + lastName, Db.Scalar("SELECT CUSTOMER FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
            Assert.Equal("555-0123", Db.Scalar("SELECT c.DAYPHONE FROM Billing.ACCOUNTCONTACT ac JOIN Resources.CONTACT c ON c.CONTACTKEY = ac.CONTACT WHERE ac.ACCOUNT = @p0", account));
            Assert.Equal(DateTime.Today.AddDays(10), Db.Scalar("SELECT STARTDATE FROM Billing.ACCOUNTSERVICE WHERE ACCOUNT = @p0 AND SERVICEOPTIONS = 2", account));
        }

        [Fact]
        public void DoneRefusesAMoveInWithoutTheCustomersName()
        {
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, OnlyElectricity(Db.Unique("Nameless Street")));

            // The returned window is not used, because a refused Done opens no confirmation.
            Done(browser, moveIn, "Nemo", string.Empty);

            // Two windows mean the confirmation never opened; the refusal comes back as a message
            // on the move-in window.
            Assert.Equal(2, browser.Windows.Count);
            Assert.Contains("Enter the customer's last name.", moveIn.Messages);
        }

        [Fact]
        public void AnAddressWithoutServicesConfirmsWithoutThem()
        {
            int address = Db.MoveInAddress(Db.Unique("Bare Street"));
            // With every address service removed, Done leads to the no-service confirmation page
            // instead of the normal one.
            Db.Scalar("DELETE FROM Billing.ADDRESSSERVICE WHERE ADDRESS = @p0", address);
            var browser = new Browser(server);

            BrowserWindow confirmation = Done(browser, Open(browser, address), "Nia", Db.Unique("Bare"));

            Assert.Contains("/MoveInAccountConfirmationWithNoService.aspx", confirmation.Path);
            Assert.Contains("There is no billable service currently for this owner at this address.", confirmation.Text);
        }

        [Fact]
        public void CancelOnTheConfirmationReturnsToTheMoveInWithWhatWasEntered()
        {
            string lastName = Db.Unique("Undecided");
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, OnlyElectricity(Db.Unique("Return Street")));

            // Cancel closes the confirmation; the move-in still holds the typed last name and no
            // account exists for "Una " + lastName, so nothing was saved.
            Done(browser, moveIn, "Una", lastName).Click("btCancel");

            Assert.Equal(2, browser.Windows.Count);
            Assert.Equal(lastName, moveIn.Value("ebLast"));
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM Billing.ACCOUNT WHERE CUSTOMER = @p0", "Una " + lastName));
        }

        [Fact]
        public void CalculateWorksTheDepositOutFromTheUsageAndItsUnit()
        {
            var browser = new Browser(server);
            // The RETAIL business type on accountClass 3 leads, after Continue, to the initial
            // deposit page with a $220.00 charge.
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Deposit Street"), accountClass: 3));
            moveIn.Click("ebBusinessType", "popup");
            browser.Last.Zoom("gdSearch", browser.Last.RowOf("gdSearch", "RETAIL"), "Code");
            Done(browser, moveIn, "Dee", Db.Unique("Retailer")).Click("btContinue");
            BrowserWindow deposit = browser.Last;
            Assert.Contains("An initial deposit of $220.00 is charged to this account.", deposit.Text);

            // lblModify100 opens the editor for the only charge; usage 2 in MWh with Calculate is
            // expected to give 550, and Done carries that back to the deposit page.
            deposit.Click("lblModify100");
            BrowserWindow modify = browser.Last;
            modify.Set("ebAverageUsage", "2").Set("ddAverageUsageUOM", "MWh").Click("btnCalculate");
            Assert.Matches("id=\"ebAmount\"[^>]*value=\"550", modify.Html);
            modify.Click("btnDone");

            Assert.Contains("An initial deposit of $550.00 is charged to this account.", deposit.Text);
        }

        [Fact]
        public void AModifiedChargeAmongSeveralShowsItsNewAmount()
        {
            string type = Db.Unique("TWO");
            // Seeds a business type that allows overriding the deposit, with two initial deposit
            // charges whose default amount is rate times default value: POWER 0.25 × 800 = $200.00
            // and WATER 0.10 × 500 = $50.00.
            int businessType = Db.Int("INSERT INTO Billing.BUSINESSTYPE (CODE, DESCRIPTION, ALLOWINITIALDEPOSITCHARGEOVERRIDE) VALUES (@p0, 'Two charges', true) RETURNING BUSINESSTYPEKEY", type);
            Db.Scalar("INSERT INTO Billing.LINEITEMSETUP (CODE, BUSINESSTYPE, ISINITIALDEPOSITCHARGE, DEFAULTQUANTITY, RATE, DEFAULTVALUE, UNITOFMEASURE, ROUNDINGDECIMALS) " +
                "VALUES ('POWER', @p0, true, 1, 0.25, 800, 'kWh', 2), ('WATER', @p0, true, 1, 0.10, 500, 'kWh', 2)", businessType);
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, Db.MoveInAddress(Db.Unique("Two Charge Street"), accountClass: 3));
            moveIn.Click("ebBusinessType", "popup");
            browser.Last.Zoom("gdSearch", browser.Last.RowOf("gdSearch", type), "Code");
            Done(browser, moveIn, "Tia", Db.Unique("Twofold")).Click("btContinue");
            BrowserWindow deposit = browser.Last;
            Assert.Contains("WATER : $50.00", deposit.Text);

            // lblModify101 edits the second charge: usage 1000 gives WATER 0.10 × 1000 = $100.00,
            // while POWER keeps $200.00, so only the edited charge changes; editing POWER would
            // have shown $250.00.
            deposit.Click("lblModify101");
            browser.Last.Set("ebAverageUsage", "1000").Click("btnCalculate").Click("btnDone");

            Assert.Contains("POWER : $200.00", deposit.Text);
            Assert.Contains("WATER : $100.00", deposit.Text);
        }

        [Fact]
        public void TheMoveInDateChangedOnTheConfirmationIsTheOneSaved()
        {
            string lastName = Db.Unique("Later");
            DateTime later = DateTime.Today.AddDays(30);
            var browser = new Browser(server);
            BrowserWindow confirmation = Done(browser, Open(browser, OnlyElectricity(Db.Unique("Later Street"))), "Lou", lastName);

            // The change link opens a date window; saving there updates the confirmation, and
            // Continue must save this later date rather than the one Done entered.
            confirmation.Click("lblChangeLink");
            browser.Last.Set("ebNewMoveInDate", later.ToString("MM/dd/yyyy")).Click("btnSave");

            Assert.Contains(later.ToLongDateString(), confirmation.Text);
            confirmation.Click("btContinue");
            Assert.Equal(later, Db.Scalar("SELECT MOVEINDATE FROM Billing.ACCOUNT WHERE CUSTOMER = @p0", "Lou " + lastName));
        }

        [Fact]
        public void AnsweringYesToTheIncorrectAddressClosesTheMoveIn()
        {
            var browser = new Browser(server);
            BrowserWindow moveIn = Open(browser, OnlyElectricity(Db.Unique("Wrong Street")));

            // Press answers the prompt the link raises; Yes closes the move-in, leaving only the
            // start window.
            moveIn.Click("lblIncorrectAddress").Press("Yes");

            Assert.Single(browser.Windows);
        }
    }
}
