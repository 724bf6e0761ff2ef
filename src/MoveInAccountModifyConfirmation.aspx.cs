/*
 * Page class whose Page_Load is empty; its form, navigation bar and buttons get no handling here.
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
    public partial class MoveInAccountModifyConfirmation : Welririx.UI.Web.Controls.Page
    {      
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
