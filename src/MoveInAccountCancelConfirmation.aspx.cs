/*
 * Page class with an empty Page_Load, so its behaviour comes from the base Welririx Page and its
 * declared controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountCancelConfirmation : Welririx.UI.Web.Controls.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
