/*
 * Declares the controls of a web page for modifying a move-in account: a form, a navigation bar,
 * three buttons, group areas, labelled service address and move-in date, and user-control
 * containers. Its load handler is empty.
 */
namespace Welririx.Billing
{
    using System;
    using Welririx.UI.Web.Controls;

    public class ManageModifyMoveInAccount : Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected global::Welririx.UI.Web.Controls.Button btnSpacer;
        protected global::Welririx.UI.Web.Controls.Button btnCancel;
        protected global::Welririx.UI.Web.Controls.Button btnDone;
        protected global::Welririx.UI.Web.Controls.GroupArea gaModifyAccount;
        /// <summary>
        /// Each text template is followed by two labels, one pair for the service address and one
        /// for the move-in date.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.TextTemplate ttServiceAddress;
        protected global::Welririx.UI.Web.Controls.Label lblServiceAddress1;
        protected global::Welririx.UI.Web.Controls.Label lblServiceAddress2;
        protected global::Welririx.UI.Web.Controls.TextTemplate ttMoveInDate;
        protected global::Welririx.UI.Web.Controls.Label lblMoveInDate1;
        protected global::Welririx.UI.Web.Controls.Label lblMoveInDate2;
        /// <summary>
        /// One container for a move-in exception, one for changing the move-in date and two
        /// configurable sections.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.UserControlContainer uccMoveInException;
        protected global::Welririx.UI.Web.Controls.UserControlContainer uccModifyMoveInDate;
        protected global::Welririx.UI.Web.Controls.UserControlContainer uccModifyConfigurableSection1;
        protected global::Welririx.UI.Web.Controls.UserControlContainer uccModifyConfigurableSection2;
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner;
        /// <summary>
        /// The empty body means loading the page sets no control state here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
