/*
 * Code-behind for the seasonal-address user control, which gives access to its address, phone,
 * fax, effective-date and comment controls by field name. Its only run-time logic wires an empty
 * Page_Load to the Load event during initialization.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class MoveInAccountSeasonalAddress : System.Web.UI.UserControl
    {
        /// <summary>
        /// These protected fields are bound to the controls declared in the markup with matching
        /// IDs.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupArea gaSeasonalAddress;
        protected Welririx.UI.Web.Controls.EditBox ebSAAddress;
        protected Welririx.UI.Web.Controls.EditBox ebSAAddress2;
        protected Welririx.UI.Web.Controls.EditBox ebSACity;
        protected Welririx.UI.Web.Controls.EditBox ebSAState;
        protected Welririx.UI.Web.Controls.EditBox ebSAZip;
        protected Welririx.UI.Web.Controls.EditBox ebSACountry;
        protected Welririx.UI.Web.Controls.Label lblAddCommentsSA;
        protected Welririx.UI.Web.Controls.EditBox ebSADayPhone;
        protected Welririx.UI.Web.Controls.EditBox ebSAEveningPhone;
        protected Welririx.UI.Web.Controls.EditBox ebSAFax;
        protected Welririx.UI.Web.Controls.EditBox ebSAEffectiveFrom;
        protected Welririx.UI.Web.Controls.EditBox ebSAEffectiveTo;
        protected Welririx.UI.Web.Controls.Label lblSAMonthFormat;
        protected Welririx.UI.Web.Controls.UserControlContainer UCCCommentsSA;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
        /// base class finishes initialization.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
