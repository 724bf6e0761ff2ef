// Stand-in for the Billing module's surety bond applet (Welririx.Billing.ManageSuretyBondApplet),
// which is not part of the move-in screens: opened for an account, it lets the clerk enter the
// policy number of a surety bond (src/ManageSuretyBond.aspx), saves the bond for the account and
// closes, handing back the bond's key.
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class ManageSuretyBondApplet : ChildVisualApplet
    {
        public int AccountKey { get; private set; }

        public Result InitView(int accountKey, int suretyBondKey)
        {
            AccountKey = accountKey;
            return OpenModalWindow(PagePath + "/ManageSuretyBond.aspx", 400, 200, "Surety Bond");
        }

        /// <summary>Saves a surety bond with the policy number for the account, and closes with its key.</summary>
        public Result OnClickSave()
        {
            var box = FindControl("ebPolicyNumber") as EditBox;
            string policy = box == null ? string.Empty : box.Text.Trim();
            if (policy.Length == 0) return Page.AddCommand(new CmdSetValidationMsg("ebPolicyNumber", "Enter the policy number."));
            var bond = NewComponent("Welririx.Billing.SuretyBond") as BusinessComponent;
            if (bond == null) return new Result(this, 1, ResultSeverity.Error, "There is no surety bond component.");
            bond.GetType().GetProperty("Account").SetValue(bond, AccountKey, null);
            bond.GetType().GetProperty("PolicyNumber").SetValue(bond, policy, null);
            Result result = bond.Save();
            if (result.IsSuccess) result += CloseView(true, bond.GetProperty("SuretyBondKey"));
            return result;
        }

        public Result OnClickClose()
        {
            return CloseWindow();
        }
    }
}
