/*
 * User control that attaches an empty Page_Load to Load during OnInit; its identification fields
 * and containers carry no code-behind logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountCustomerIdentification : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            // Ordered ahead of base.OnInit so the Load handler is registered before base
            // initialization runs.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

    }
}
