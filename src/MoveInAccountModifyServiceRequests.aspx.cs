/*
 * Page class with an empty Page_Load; its grid and columns are neither filled nor handled here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security.AntiXss;

using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountModifyServiceRequests : Welririx.UI.Web.Controls.Page
    {      
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
 }
