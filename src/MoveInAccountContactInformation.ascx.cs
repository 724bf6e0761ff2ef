/*
 * User control that hooks its empty Page_Load to the Load event in OnInit; the contact fields it
 * declares carry no code-behind logic.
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
    public partial class MoveInAccountContactInformation : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit so the Load subscription is in place before base
            // initialization proceeds.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }              
}
