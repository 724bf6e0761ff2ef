/*
 * Runs the modify-move-in screen in a browser and checks the page and the saved rows. Each test
 * builds an account with a responsible party and a contact through the local Account helper and
 * opens the screen with OpenModify. It then types a new date and loads it with the Enter link
 * before Done, the confirmation and save. One test rewrites the shared move-in setup and restores
 * it in a finally block, relying on the Web collection running its tests one at a time. Others
 * cover refused dates, Done before loading, and account states that replace the date entry with an
 * exception.
 */
using System;
using System.Globalization;
using Xunit;

namespace Welririx.Billing.Tests
{
    [Collection("Web")]
    public class ModifyMoveInTests
    {
        /// <summary>
        /// The date box and the Enter link that loads the typed date; the screen wants Enter
        /// clicked before Done.
        /// </summary>
        private const string DateBox = "ebModifyMoveInDate";
        private const string EnterLink = "lblModifyMoveInDate";
        private readonly WebServer server;

        public ModifyMoveInTests(WebServer server)
        {
            this.server = server;
        }

        /// <summary>An account moving in on the date, with its responsible party and contact.</summary>
        private static int Account(string number, int address, DateTime moveInDate)
        {
            // Status F, move-in status 1 and exception 0 at the given move-in date.
            int account = Db.Account(number, "F", 1, 0, moveInDate, address: address);
            int identity = Db.Int("INSERT INTO Resources.IDENTITY (NAME) VALUES ('Pat Tenant') RETURNING IDENTITYKEY");
            // Day phone 555-0100 is the value the first test reads back before changing it.
            int contact = Db.Int("INSERT INTO Resources.CONTACT (DAYPHONE, SEASONALCITY) VALUES ('555-0100', 'Winterville') RETURNING CONTACTKEY");
            Db.Scalar("INSERT INTO Billing.ACCOUNTCONTACT (ACCOUNT, IDENTITY, CONTACT) VALUES (@p0, @p1, @p2)", account, identity, contact);
            // The responsible party takes effect 30 days before the move-in.
            Db.Scalar("INSERT INTO Billing.RESPONSIBLEPARTYLOG (ACCOUNT, IDENTITY, EFFECTIVEDATE) VALUES (@p0, @p1, @p2)", account, identity, moveInDate.AddDays(-30));
            return account;
        }

        private static string Short(DateTime date)
        {
            // Zero-padded month, day and four-digit year with slashes, using the invariant culture
            // so the machine's culture cannot change the text typed into the box.
            return date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        private BrowserWindow OpenModify(Browser browser, int account)
        {
            browser.Open("/Default.aspx").Set("ebModifyAccountKey", account.ToString()).Click("btnModifyMoveIn");
            return browser.Last;
        }

        [Fact]
        public void ANewDateReschedulesThePendingRequestAndIsSaved()
        {
            string number = Db.Unique("MM");
            int address = Db.Address("Modify Street");
            // Move-in three days ahead and the new date twenty days ahead, so the new date always
            // differs from the current one.
            DateTime moveIn = DateTime.Today.AddDays(3), newDate = DateTime.Today.AddDays(20);
            int account = Account(number, address, moveIn);
            int service = Db.Service(account, address, Db.ServiceOptions("Electricity", true), moveIn);
            var browser = new Browser(server);

            BrowserWindow modify = OpenModify(browser, account);
            Assert.Contains("Service address: 12 Modify Street, Springfield, ST 12345 Moving in on", modify.Text);
            // Enter loads the date, after which each pending request is listed with the date it
            // will move to and the contact fields can be edited.
            modify.Set(DateBox, Short(newDate)).Click(EnterLink);
            Assert.Contains("Electricity Electricity connect request It will be moved to " + newDate.ToShortDateString() + ".", modify.Text);
            Assert.Equal("555-0100", modify.Value("ebCIDayPhone"));
            modify.Set("ebCIDayPhone", "555-0199").Click("btnDone");

            BrowserWindow confirmation = browser.Last;
            Assert.Contains("The Electricity connect request for Electricity will be moved to " + newDate.ToShortDateString() + ".", confirmation.Text);
            confirmation.Click("btnSave");

            Assert.Single(browser.Windows);
            Assert.Contains("ManageModifyMoveInAccountApplet closed and handed back: Account " + number, browser.Last.Text);
            // Save writes the new date to the account's move-in date, the request's scheduled
            // start and the account service's start date, and it writes the changed phone to the
            // contact.
            Assert.Equal(newDate, (DateTime)Db.Scalar("SELECT MOVEINDATE FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", account));
            Assert.Equal(newDate, (DateTime)Db.Scalar("SELECT SCHEDULEDSTARTDATETIME FROM CRM.SERVICEREQUEST WHERE ACCOUNT = @p0", account));
            Assert.Equal(newDate, (DateTime)Db.Scalar("SELECT STARTDATE FROM Billing.ACCOUNTSERVICE WHERE ACCOUNTSERVICEKEY = @p0", service));
            Assert.Equal("555-0199", Db.Scalar("SELECT C.DAYPHONE FROM Resources.CONTACT C JOIN Billing.ACCOUNTCONTACT A ON A.CONTACT = C.CONTACTKEY WHERE A.ACCOUNT = @p0", account));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ADoneRequestIsStoppedAndStartedAgainOrNotStarted(bool doNotStart)
        {
            int address = Db.Address("Restart Street");
            // A move-in two days ago whose request was resolved that day counts as a completed
            // request, which the screen offers to stop and start again.
            DateTime moveIn = DateTime.Today.AddDays(-2), newDate = DateTime.Today.AddDays(20);
            int account = Account(Db.Unique("MR"), address, moveIn);
            int service = Db.Service(account, address, Db.ServiceOptions("Water", true), moveIn);
            Db.Scalar("UPDATE CRM.SERVICEREQUEST SET RESOLVEDDATETIME = @p0 WHERE ACCOUNT = @p1", moveIn, account);
            var browser = new Browser(server);
            BrowserWindow modify = OpenModify(browser, account);
            modify.Set(DateBox, Short(newDate)).Click(EnterLink);
            Assert.Contains("Water connect request was completed " + moveIn.ToShortDateString() + ". A Disconnect request will be scheduled for tomorrow and a Water connect request for " + newDate.ToShortDateString() + ". OK Do not stop and restart", modify.Text);

            // The Do not start choice is per account service key; leaving it unclicked keeps the
            // default of stopping and restarting.
            if (doNotStart) modify.Click("lblServiceRequestOptionDoNotStart_" + service);
            modify.Click("btnDone");
            // The confirmation names the disconnect and the new connect only when restarting.
            Assert.Equal(!doNotStart, browser.Last.Text.Contains("A Disconnect request will be scheduled for tomorrow and a Water connect request for " + newDate.ToShortDateString() + " for Water."));
            browser.Last.Click("btnSave");

            // Without restart the service ends C and no request falls on the new date; with
            // restart it stays A with exactly one such request.
            Assert.Equal(doNotStart ? "C" : "A", Db.Scalar("SELECT STATUS FROM Billing.ACCOUNTSERVICE WHERE ACCOUNTSERVICEKEY = @p0", service));
            Assert.Equal(doNotStart ? 0 : 1, Db.Int("SELECT COUNT(*) FROM CRM.SERVICEREQUEST WHERE ACCOUNT = @p0 AND SCHEDULEDSTARTDATETIME = @p1", account, newDate));
        }

        [Fact]
        public void TheSetupDecidesWhichSectionsShowAndWhere()
        {
            int address = Db.Address("Setup Street");
            int account = Account(Db.Unique("MS"), address, DateTime.Today.AddDays(3));
            Db.Service(account, address, Db.ServiceOptions("Sewer", true), DateTime.Today.AddDays(3));
            // The UPDATE has no WHERE, so it changes every setup row seen by all tests: it hides
            // the contact section and puts the services in section 1.
            Db.Scalar("UPDATE Billing.MOVEINSETUP SET SHOWCONFIRMCONTACTINFORMATIONSECTION = false, ORDERFORSERVICESSECTION = 1, ORDERFORCONFIRMCONTACTINFOSECTION = 2");
            BrowserWindow modify;
            try
            {
                modify = OpenModify(new Browser(server), account);
                modify.Set(DateBox, Short(DateTime.Today.AddDays(30))).Click(EnterLink);
            }
            finally
            {
                // Runs even when opening or loading throws, so the contact section and the order 2
                // and 1 are back before any assert runs.
                Db.Scalar("UPDATE Billing.MOVEINSETUP SET SHOWCONFIRMCONTACTINFORMATIONSECTION = true, ORDERFORSERVICESSECTION = 2, ORDERFORCONFIRMCONTACTINFOSECTION = 1");
            }

            Assert.DoesNotContain("Confirm the contact information", modify.Text);
            // With the services ordered first, the services grid is rendered inside configurable
            // section 1.
            Assert.Contains("id=\"uccModifyConfigurableSection1_view_gaModifyServices\"", modify.Html);
            Assert.Contains("Sewer connect request It will be moved to", modify.Text);
        }

        [Theory]
        [InlineData(null, "Enter the new move-in date.")]
        [InlineData(0, "The new move-in date must differ from the current one.")]
        public void AMissingOrUnchangedDateIsRefused(int? daysFromMoveIn, string message)
        {
            DateTime moveIn = DateTime.Today.AddDays(3);
            int account = Account(Db.Unique("MD"), Db.Address("Date Street"), moveIn);
            BrowserWindow modify = OpenModify(new Browser(server), account);

            // null leaves the box empty, and 0 re-enters the current move-in date unchanged.
            modify.Set(DateBox, daysFromMoveIn.HasValue ? Short(moveIn.AddDays(daysFromMoveIn.Value)) : string.Empty).Click(EnterLink);

            // The refusal appears as a validation call on the date box in the page script, and the
            // contact section stays hidden.
            Assert.Contains("wx.validation(\"uccModifyMoveInDate_view_ebModifyMoveInDate\", \"" + message + "\")", modify.Html);
            Assert.DoesNotContain("Confirm the contact information", modify.Text);
        }

        [Fact]
        public void DoneWantsTheNewDateLoadedFirst()
        {
            int account = Account(Db.Unique("ML"), Db.Address("Load Street"), DateTime.Today.AddDays(3));
            var browser = new Browser(server);
            BrowserWindow modify = OpenModify(browser, account);

            // Done without Enter gives only a message and opens no confirmation, so just the start
            // and modify windows exist.
            modify.Set(DateBox, Short(DateTime.Today.AddDays(9))).Click("btnDone");

            Assert.Contains("Click Enter to load the new move-in date before choosing Done.", modify.Messages);
            Assert.Equal(2, browser.Windows.Count);
        }

        [Theory]
        [InlineData("F", 3, 1, false, "This move-in was put on administrative hold on")]
        [InlineData("A", 1, 0, true, "Bills have already been created for this account")]
        public void AnExceptionIsShownInsteadOfTheDateEntry(string status, int moveInStatus, int exception, bool unpaidBill, string text)
        {
            // Row one holds the move-in (status 3, exception 1) and row two is active with an
            // unpaid bill; either one hides the new-date entry.
            int account = Account(Db.Unique("ME"), Db.Address("Hold Street"), DateTime.Today.AddDays(3));
            Db.Scalar("UPDATE Billing.ACCOUNT SET ACCOUNTSTATUS = @p0, MOVEINSTATUS = @p1, MOVEINEXCEPTION = @p2 WHERE ACCOUNTKEY = @p3",
                status, moveInStatus, exception, account);
            if (unpaidBill) Db.Scalar("INSERT INTO Billing.BILL (ACCOUNT, ISPAID) VALUES (@p0, false)", account);

            BrowserWindow modify = OpenModify(new Browser(server), account);

            Assert.Contains(text, modify.Text);
            Assert.DoesNotContain("New move-in date", modify.Text);
        }

        [Fact]
        public void AnActiveAccountWithPaidBillsMayChangeItsDate()
        {
            // Moved in three days ago and active, but with only a paid bill, so unlike the
            // unpaid-bill row the date can still be changed.
            int account = Account(Db.Unique("MP"), Db.Address("Paid Street"), DateTime.Today.AddDays(-3));
            Db.Scalar("UPDATE Billing.ACCOUNT SET ACCOUNTSTATUS = 'A' WHERE ACCOUNTKEY = @p0", account);
            Db.Scalar("INSERT INTO Billing.BILL (ACCOUNT, ISPAID) VALUES (@p0, true)", account);

            BrowserWindow modify = OpenModify(new Browser(server), account);

            Assert.Contains("Moved in on", modify.Text);
            Assert.Contains("New move-in date", modify.Text);
        }
    }
}
