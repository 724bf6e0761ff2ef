/*
 * Opens the task step page from the start page and checks that it names the Finalize Move-In
 * control and its configuration page, with no errors.
 */
using Xunit;

namespace Welririx.Billing.Tests
{
    [Collection("Web")]
    public class TaskStepTests
    {
        private readonly WebServer server;

        public TaskStepTests(WebServer server)
        {
            this.server = server;
        }

        [Fact]
        public void TheTaskStepShowsTheFinalizeControlAndItsConfiguration()
        {
            var browser = new Browser(server);
            browser.Open("/Default.aspx").Click("btnTaskStep");

            BrowserWindow task = browser.Last;
            Assert.Contains("/TaskStep.aspx", task.Path);
            Assert.Contains("Finalize Move-In", task.Text);
            Assert.Contains("Configuration page: FinalizeMoveInTaskManager.ascx", task.Text);
            Assert.Empty(task.Errors);
        }
    }
}
