/*
 * Checks what the move-in page shows when opened at an address: the service address line, the
 * current owner, the owner or tenant prompt and the block on a second owner, the tenant's
 * sections, and the error an unknown address key gives. These tests use fixed street names rather
 * than Db.Unique, and OpenMoveIn takes the same path from the start page through Move In as the
 * other move-in tests.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    [Collection("Web")]
    public class MoveInTests
    {
        private readonly WebServer server;

        public MoveInTests(WebServer server)
        {
            this.server = server;
        }

        private static BrowserWindow OpenMoveIn(Browser browser, int address)
        {
            BrowserWindow start = browser.Open("/Default.aspx");
            start.Set("ebAddressKey", address.ToString()).Click("btnMoveIn");
            return browser.Last;
        }

        [Fact]
        public void OpeningAtAnOwnedAddressShowsTheAddressTheOwnerAndTheOccupantPrompt()
        {
            int address = Db.MoveInAddress("Owner Lane");
            // Seeds the current owner whose presence makes the page refuse another owner.
            Db.Occupant(address, "OWNER", "A", "Olive", "Owner");
            var browser = new Browser(server);

            BrowserWindow moveIn = OpenMoveIn(browser, address);

            Assert.Contains("/ManageMoveInAccount.aspx", moveIn.Path);
            Assert.Contains("Service address is 12 Owner Lane, Springfield, ST 12345", moveIn.Text);
            Assert.Contains("Olive Owner is currently the owner.", moveIn.Text);
            Assert.Contains("Is the customer moving in an owner or a tenant? Owner Tenant", moveIn.Text);
            Assert.Contains("This address already has an active owner, so another owner cannot move in.", moveIn.Text);
            Assert.Empty(moveIn.Errors);
        }

        [Fact]
        public void TheTenantLinkShowsTheTenantsMoveIn()
        {
            int address = Db.MoveInAddress("Tenant Lane");
            Db.Occupant(address, "OWNER", "A", "Olive", "Owner");
            var browser = new Browser(server);
            BrowserWindow moveIn = OpenMoveIn(browser, address);

            // Choosing Tenant removes the owner block and shows the date, existing customer and
            // services sections.
            moveIn.Click("lblOccupantPromptTenant");

            Assert.DoesNotContain("another owner cannot move in", moveIn.Text);
            Assert.Contains("On what date is the customer moving in?", moveIn.Text);
            Assert.Contains("Is the caller an existing customer?", moveIn.Text);
            Assert.Contains("PROVIDED SERVICES", moveIn.Text);
            Assert.Contains("Electricity", moveIn.Text);
            Assert.Contains("OPTIONAL SERVICES", moveIn.Text);
            Assert.Empty(moveIn.Errors);
        }

        [Fact]
        public void AnUnknownAddressGivesTheAppletsMessageAndNoWindow()
        {
            var browser = new Browser(server);

            BrowserWindow start = browser.Open("/Default.aspx");
            // The key is expected to match no address, so the move-in window never opens and the
            // error stays on the start window.
            start.Set("ebAddressKey", "987654").Click("btnMoveIn");

            Assert.Single(browser.Windows);
            Assert.Contains(start.Errors, e => e.Contains("Unable to load Address class in InitView()."));
        }
    }
}
