/*
 * Page class that declares no controls and has an empty Page_Load, leaving all behaviour to the
 * base Welririx Page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security.AntiXss;

using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountInitialDepositConfirmation : Welririx.UI.Web.Controls.Page
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {          
        }
    }
}
