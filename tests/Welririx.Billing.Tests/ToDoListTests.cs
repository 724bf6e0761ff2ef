/*
 * Checks the to-do list of exception accounts: which accounts it lists, that finalizing a ticked
 * account removes it and updates its rows, and that a missing move-in or move-out setup stops the
 * finalize with a warning. Accounts are seeded with Db.Account under unique numbers, and each test
 * finds its grid rows by that number.
 */
using System;
using Xunit;

namespace Welririx.Billing.Tests
{
    [Collection("Web")]
    public class ToDoListTests
    {
        private const string Grid = "grdExceptionAccounts";
        private readonly WebServer server;

        public ToDoListTests(WebServer server)
        {
            this.server = server;
        }

        private BrowserWindow OpenList(Browser browser)
        {
            browser.Open("/Default.aspx").Click("btnToDoList");
            return browser.Last;
        }

        [Fact]
        public void FinalizingAnExceptionAccountDropsItFromTheList()
        {
            // The second account is the control: it stays listed while only the ticked first one
            // is finalized.
            string first = Db.Unique("TD1"), second = Db.Unique("TD2");
            int firstKey = Db.Account(first, "I", 3, 1, new DateTime(2026, 1, 5));
            Db.Account(second, "I", 3, 1, new DateTime(2026, 1, 6));
            var browser = new Browser(server);
            BrowserWindow list = OpenList(browser);
            // The row shows the number, the date passed to Db.Account, the occupant and the hold
            // note.
            Assert.Contains(first + " 1/5/2026 TENANT Administrative hold placed 1/6/2026 by Move-In Clerk: Credit check pending", list.Text);
            Assert.Contains(second, list.Text);

            list.Tick(Grid, list.RowOf(Grid, first)).Click("btnCommand1");

            Assert.Empty(list.Errors);
            Assert.DoesNotContain(first, list.Text);
            Assert.Contains(second, list.Text);
            // Finalizing sets status "A", clears MOVEINEXCEPTION and records a FINALIZEMOVEINRUN
            // row with STARTBY 2.
            Assert.Equal("A", Db.Scalar("SELECT ACCOUNTSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", firstKey));
            Assert.Equal(0, Db.Int("SELECT MOVEINEXCEPTION FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", firstKey));
            Assert.Equal(2, Db.Int("SELECT STARTBY FROM Billing.FINALIZEMOVEINRUN WHERE ACCOUNT = @p0", firstKey));
        }

        [Theory]
        [InlineData("MOVEINSETUP", "A move-in setup is required")]
        [InlineData("MOVEOUTSETUP", "A move-out setup is required")]
        public void WithoutASetupAWarningShowsAndNothingIsFinalized(string setup, string warning)
        {
            string number = Db.Unique("TDS");
            int key = Db.Account(number, "I", 3, 1, new DateTime(2026, 1, 7));
            var browser = new Browser(server);
            // The list is opened before the setup table is emptied, so only the finalize runs
            // without it.
            BrowserWindow list = OpenList(browser);
            // The setup table is copied to SAVED plus its name and then emptied; the finally block
            // copies it back and drops the copy even if the click throws, because the other tests
            // share this database.
            Db.Scalar("CREATE TABLE Billing.SAVED" + setup + " AS SELECT * FROM Billing." + setup + "; DELETE FROM Billing." + setup);
            try
            {
                list.Tick(Grid, list.RowOf(Grid, number)).Click("btnCommand1");
            }
            finally
            {
                Db.Scalar("INSERT INTO Billing." + setup + " SELECT * FROM Billing.SAVED" + setup + "; DROP TABLE Billing.SAVED" + setup);
            }

            // The account stays listed with status "I", so nothing was finalized.
            Assert.Contains(list.Messages, m => m.StartsWith(warning));
            Assert.Contains(number, list.Text);
            Assert.Equal("I", Db.Scalar("SELECT ACCOUNTSTATUS FROM Billing.ACCOUNT WHERE ACCOUNTKEY = @p0", key));
        }

        [Fact]
        public void TheListTakesOnlyInactiveAccountsOnHoldWithAnException()
        {
            string listed = Db.Unique("TDL");
            string active = Db.Unique("TDA"), otherStatus = Db.Unique("TDM"), noException = Db.Unique("TDN"), nullException = Db.Unique("TDU"), nullRecord = Db.Unique("TDK");
            var date = new DateTime(2026, 1, 8);
            // Each other account differs from the listed one in a single argument to Db.Account,
            // so each exclusion is checked on its own.
            Db.Account(listed, "I", 3, 1, date);
            Db.Account(active, "A", 3, 1, date);
            Db.Account(otherStatus, "I", 2, 1, date);
            Db.Account(noException, "I", 3, 0, date);
            Db.Account(nullException, "I", 3, null, date);
            // This record is seeded only when no account has key 1; if one already exists,
            // nullRecord is never created and its check below has nothing to find.
            if (Db.Int("SELECT COUNT(*) FROM Billing.ACCOUNT WHERE ACCOUNTKEY = 1") == 0) Db.Account(nullRecord, "I", 3, 1, date, 1);

            BrowserWindow list = OpenList(new Browser(server));

            Assert.Contains(listed, list.Text);
            foreach (string left in new[] { active, otherStatus, noException, nullException, nullRecord })
            {
                Assert.DoesNotContain(left, list.Text);
            }
        }
    }
}
