/*
 * Page class that attaches its empty Page_Load to the Load event during OnInit and otherwise
 * relies on the base Welririx Page.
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
    public partial class MoveInAccountConfirmation : Welririx.UI.Web.Controls.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
                            
        }
    
        protected override void OnInit(EventArgs e)
        {
            // Subscribing before base.OnInit lets the Load handler exist before the base class
            // finishes its init work.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
    }
}
