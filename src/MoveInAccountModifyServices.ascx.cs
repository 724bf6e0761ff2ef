/*
 * User control with two GroupArea sections and an empty Page_Load, adding no behaviour beyond
 * UserControl.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountModifyServices : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

    }              
}
