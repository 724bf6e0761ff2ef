/*
 * Declares a web page class whose protected fields hold its server controls: a form, a navigation
 * bar, buttons, labels, text templates, group areas and user control containers. Its load handler
 * is empty, so the class adds no logic at load time.
 */
using System;
using System.Web.UI;

namespace Welririx.Billing
{
    public class ManageCancelMoveInAccount : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ASP.NET binds each protected field to the markup control with the same ID, so renaming a
        /// field alone leaves it null.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button btnSpacer;
        protected Welririx.UI.Web.Controls.Button btnCancel;
        protected Welririx.UI.Web.Controls.Button btnDone;
        protected Welririx.UI.Web.Controls.GroupArea gaCancelAccount;
        protected Welririx.UI.Web.Controls.TextTemplate ttServiceAddress;
        protected Welririx.UI.Web.Controls.Label lblServiceAddress1;
        protected Welririx.UI.Web.Controls.Label lblServiceAddress2;
        protected Welririx.UI.Web.Controls.TextTemplate ttMoveInDate;
        protected Welririx.UI.Web.Controls.Label lblMoveInDate1;
        protected Welririx.UI.Web.Controls.Label lblMoveInDate2;
        protected Welririx.UI.Web.Controls.UserControlContainer uccMoveInException;
        protected Welririx.UI.Web.Controls.UserControlContainer uccCancelServices;
        protected Welririx.UI.Web.Controls.GroupArea gaMoveInOwner;

        /// <summary>
        /// Runs on each request, postbacks included; being empty, it sets no control values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
