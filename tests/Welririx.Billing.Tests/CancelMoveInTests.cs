/*
 * Drives the cancel-move-in screen through a browser against the shared web server, then checks
 * both the page text and the rows left in the database. Each test builds its own account, address
 * and services through Db with unique numbers and opens the cancel window from the start page with
 * OpenCancel. It then clicks through the choices, the confirmation and save. Counting the
 * browser's windows shows whether a screen opened, closed or stayed. The theory rows each put the
 * account into a state whose exception text should replace the service list.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other, and the server given
    /// to the constructor is that collection's shared instance.
    /// </summary>
    [Collection("Web")]
    public class CancelMoveInTests
    {
        private readonly WebServer server;

        public CancelMoveInTests(WebServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Status F, move-in status 1 and exception 0 with a move-in date of tomorrow, which is why
        /// the first test expects the text Moving in tomorrow.
        /// </summary>
        private static int FutureAccount(string number, int address)
        {
            return Db.Account(number, "F", 1, 0, DateTime.Today.AddDays(1), address: address);
        }

        /// <summary>
        /// Types the account key on the start page and clicks the cancel button; the tests treat
        /// the browser's last window as the cancel screen that click opened.
        /// </summary>
        private BrowserWindow OpenCancel(Browser browser, int account)
        {
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebCancelAccountKey", account.ToString()).Click("btnCancelMoveIn");
            return browser.Last;
        }

        [Fact]
        public void CancellingOneServiceAndKeepingTheOtherCancelsTheMoveIn()
        {
            string number = Db.Unique("CM");
            int address = Db.Address("Cancel Street");
            int account = FutureAccount(number, address);
            // Electricity is made with moveOutDiffers true and Water with false, which is what
            // separates the Disconnect text from No action is required in the asserts below.
            int electricity = Db.Service(account, address, Db.ServiceOptions("Electricity", true), DateTime.Today);
            int water = Db.Service(account, address, Db.ServiceOptions("Water", false), DateTime.Today);
            var browser = new Browser(server);

            BrowserWindow cancel = OpenCancel(browser, account);
            Assert.Contains("/ManageCancelMoveInAccount.aspx", cancel.Path);
            Assert.Contains("Service address: 12 Cancel Street, Springfield, ST 12345 Moving in tomorrow", cancel.Text);
            Assert.Contains("Electricity Electricity connect request is pending since today. Cancel the request? Yes No A Disconnect request will be scheduled for tomorrow.", cancel.Text);
            Assert.Contains("Water Water connect request is pending since today. Cancel the request? Yes No No action is required.", cancel.Text);

            // Each row's B4 control is named after its account service key, so the key from
            // Db.Service picks only the Electricity row.
            cancel.Click("lblServiceRequestB4_" + electricity);
            Assert.Contains("Electricity Electricity connect request is pending since today. Cancel the request? Yes No Electricity connect request will be cancelled.", cancel.Text);
            cancel.Click("btnDone");

            BrowserWindow confirmation = browser.Last;
            Assert.Contains("The Electricity connect request for Electricity will be cancelled.", confirmation.Text);
            Assert.DoesNotContain("Water", confirmation.Text);
            confirmation.Click("btnSave");

            Assert.Single(browser.Windows);
            Assert.Contains("ManageCancelMoveInAccountApplet closed and handed back: Account " + number, browser.Last.Text);
            Assert.Equal("I", Db.Scalar("SELECT ACCOUNTSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
            Assert.Equal(4, Db.Int("SELECT MOVEINSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
            Assert.Equal("C", Db.Scalar("SELECT STATUS FROM Billing.ACCOUNTSERVICE WHERE ACCOUNTSERVICEKEY = @p0", electricity));
            Assert.Equal("A", Db.Scalar("SELECT STATUS FROM Billing.ACCOUNTSERVICE WHERE ACCOUNTSERVICEKEY = @p0", water));
            Assert.Equal(1, Db.Int("SELECT COUNT(*) FROM CRM.SERVICEREQUEST WHERE ACCOUNT = @p0 AND ISCANCELLED", account));
        }

        [Fact]
        public void CancelOnTheConfirmationReturnsToTheCancelScreenWithItsChoices()
        {
            int address = Db.Address("Return Street");
            int account = FutureAccount(Db.Unique("CR"), address);
            int gas = Db.Service(account, address, Db.ServiceOptions("Gas", true), DateTime.Today);
            var browser = new Browser(server);
            BrowserWindow cancel = OpenCancel(browser, account);
            cancel.Click("lblServiceRequestB4_" + gas).Click("btnDone");

            // Closing the confirmation leaves the start and cancel windows, and the Gas choice
            // survives a second Done; the account stays F because nothing was saved.
            browser.Last.Click("btnClose");

            Assert.Equal(2, browser.Windows.Count);
            cancel.Click("btnDone");
            Assert.Contains("The Gas connect request for Gas will be cancelled.", browser.Last.Text);
            Assert.Equal("F", Db.Scalar("SELECT ACCOUNTSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
        }

        [Fact]
        public void TheRequestLinkOpensTheRequestOrTheListOfTheServicePositionsRequests()
        {
            int address = Db.Address("Details Street");
            int account = FutureAccount(Db.Unique("CL"), address);
            int single = Db.Service(account, address, Db.ServiceOptions("Gas", true), DateTime.Today);
            int positioned = Db.Service(account, address, Db.ServiceOptions("Heat", true), DateTime.Today);
            // Two positions at the same address make Heat a positioned service while Gas has none;
            // Scalar gives null since this insert returns nothing.
            Db.Scalar("INSERT INTO Billing.ACCOUNTSERVICEPOSITION (ACCOUNTSERVICE, POSITION, ADDRESS) VALUES (@p0, 1, @p1), (@p0, 2, @p1)", positioned, address);
            var browser = new Browser(server);
            BrowserWindow cancel = OpenCancel(browser, account);

            // The B1 link opens a service's single request in the record viewer, but for
            // positioned Heat it opens a list with one Connect Heat row per position.
            cancel.Click("lblServiceRequestB1_" + single);
            Assert.Contains("/RecordViewer.aspx", browser.Last.Path);
            Assert.Contains("ServiceRequest", browser.Last.Text);

            cancel.Click("lblServiceRequestB1_" + positioned);
            Assert.Contains("/MoveInAccountModifyServiceRequests.aspx", browser.Last.Path);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(browser.Last.Text, "Connect Heat").Count);
        }

        [Fact]
        public void AnAccountWithAPaidDepositGetsAWarningAndNoWindow()
        {
            int account = FutureAccount(Db.Unique("CD"), Db.Address("Deposit Street"));
            // A paid deposit of 50 is enough to block the cancel: no second window opens and the
            // refusal appears as a message on the start window.
            Db.Scalar("UPDATE Billing.ACCOUNT SET PAIDDEPOSITDEMAND = 50 WHERE ACCOUNTKEY = @p0", account);
            var browser = new Browser(server);

            BrowserWindow start = OpenCancel(browser, account);

            Assert.Single(browser.Windows);
            Assert.Contains("This account has a paid deposit or a balance, so its move-in cannot be cancelled.", start.Messages);
        }

        /// <summary>
        /// Row one is a hold (move-in status 2, exception 1), row two an active account with an
        /// unpaid bill, row three a balance of 25; each must hide the existing Sewer service and
        /// show no errors.
        /// </summary>
        [Theory]
        [InlineData("F", 2, 1, 0, false, "This move-in was put on administrative hold on")]
        [InlineData("A", 1, 0, 0, true, "Bills have already been created for this account")]
        [InlineData("F", 1, 0, 25, false, "This account already has transactions")]
        public void AnExceptionIsShownInsteadOfTheServices(string status, int moveInStatus, int exception, decimal balance, bool unpaidBill, string text)
        {
            int address = Db.Address("Exception Street");
            int account = FutureAccount(Db.Unique("CE"), address);
            Db.Scalar("UPDATE Billing.ACCOUNT SET ACCOUNTSTATUS = @p0, MOVEINSTATUS = @p1, MOVEINEXCEPTION = @p2, MAPTOTALBALANCE = @p3 WHERE ACCOUNTKEY = @p4",
                status, moveInStatus, exception, balance, account);
            if (unpaidBill) Db.Scalar("INSERT INTO Billing.BILL (ACCOUNT, ISPAID) VALUES (@p0, false)", account);
            Db.Service(account, address, Db.ServiceOptions("Sewer", true), DateTime.Today);

            BrowserWindow cancel = OpenCancel(new Browser(server), account);

            Assert.Contains(text, cancel.Text);
            Assert.DoesNotContain("Sewer", cancel.Text);
            Assert.Empty(cancel.Errors);
        }
    }
}
